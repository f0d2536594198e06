/*
 * Describes how a set of entities is exposed as an offline table: entity type name, index, sync
 * mode, key and date property names, display groups, and toggle actions that link to other views.
 * COfflineTable<T> builds these from lambda expressions, turning each one into a property name
 * through CUtils.GetPropertyName, so the serializable result holds only names and values.
 * COfflineTableBase.Init resets every member and derives EntityTypeName from the entity type.
 * Groups and toggle actions accumulate in call order, and each toggle action carries pairs that
 * match a property of T to a property of another entity type.
 */
using Welravia.Library.Utils;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Welravia.Web.Utils;

namespace Controller
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class COfflineTableBase
    {
        //alter layout base on group
        //toggle states on action
        [System.Runtime.Serialization.DataMember]
        public string RenderViewID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string DisplayName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string EntityTypeName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string IndexName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public enCOfflineDataSync SyncType { get; set; }
        [System.Runtime.Serialization.DataMember]
        public object PropertyTitle { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string PrimaryKeyProperty { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string PropertyDateAdded { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string PropertyDateModified { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string[] DataAttributePropertyList { get; set; }
        /// <summary>
        /// The lazy getters on Groups and ToggleActions return a list even after the setter is
        /// given null, or after a data contract deserializer creates the object without running its
        /// constructor.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<COfflineTableGroup> Groups
        {
            get
            {
                if (m_groups == null)
                {
                    m_groups = new List<COfflineTableGroup>();
                }
                return m_groups;
            }
            set { m_groups = value; }
        }
        private List<COfflineTableGroup> m_groups;
        [System.Runtime.Serialization.DataMember]
        public List<COfflineTableToggleAction> ToggleActions
        {
            get
            {
                if (m_toggleActions == null)
                {
                    m_toggleActions = new List<COfflineTableToggleAction>();
                }
                return m_toggleActions;
            }
            set { m_toggleActions = value; }
        }
        private List<COfflineTableToggleAction> m_toggleActions;
        
        public COfflineTableBase()
        { Init(null); }

        /// <summary>
        /// Init runs first, so the IndexName, DisplayName and Description set afterwards win.
        /// Because name and desc default to null, omitting them leaves null rather than Init's
        /// empty string.
        /// </summary>
        public COfflineTableBase(Type mType, string mIndexName, string name = null, string desc = null)
        {
            Init(mType);
            IndexName = mIndexName;
            DisplayName = name;
            Description = desc;
        }

        /// <summary>
        /// Resets every member, then fills EntityTypeName. An entity implementing IEntityMetadata
        /// supplies its TypeName, and when that comes out empty the type's FullName is used; a null
        /// type leaves it null. mType needs a public parameterless constructor, because one
        /// instance is created just to read that metadata.
        /// </summary>
        protected virtual void Init(Type mType)
        {
            object mEntityIns = mType != null ? mType.GetConstructor(Type.EmptyTypes).Invoke(null) : null;

            //entity meta
            DisplayName = "";
            Description = "";
            EntityTypeName = null;
            IndexName = "";
            SyncType = enCOfflineDataSync.Update;

            //properties
            PropertyTitle = null;
            PrimaryKeyProperty = null;
            PropertyDateAdded = null;
            PropertyDateModified = null;
            DataAttributePropertyList = null;

            // Fresh lists here discard any groups or actions added before a repeated Init call.
            Groups = new List<COfflineTableGroup>();
            ToggleActions = new List<COfflineTableToggleAction>();

            //render
            RenderViewID = null;

            if (mEntityIns is WebApplication.IEntityMetadata)
            {
                WebApplication.IEntityMetadata entityMeta = mEntityIns as WebApplication.IEntityMetadata;
                EntityTypeName = entityMeta.TypeName;
            }
            if (CLibraryUtils.ForceString(EntityTypeName) == "" && mType != null)
            {
                EntityTypeName = mType.FullName;
            }
        }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class COfflineTable<T> : COfflineTableBase
    {
        /// <summary>
        /// base() has already run Init(null); this second Init(typeof(T)) resets every member again
        /// and fills EntityTypeName for T.
        /// </summary>
        public COfflineTable()
        { Init(typeof(T)); }

        public COfflineTable(string mIndexName, string name = null, string desc = null)
            : base(typeof(T), mIndexName, name, desc)
        {
        }

        /// <summary>
        /// Either expression may be null, which sets the matching property name to null instead of
        /// reading an expression.
        /// </summary>
        public void SetDateProperties(Expression<Func<T,object>> expDateAdded, Expression<Func<T,object>> expDateModified)
        {
            PropertyDateAdded = expDateAdded != null ? CUtils.GetPropertyName<T>(expDateAdded) : null;
            PropertyDateModified = expDateModified != null ? CUtils.GetPropertyName<T>(expDateModified) : null;
        }
        
        /// <summary>
        /// Appends a group keyed by the property name exp selects and the value val. The title
        /// passes through ForceString, and showHeading is stored inverted as IsHideHeading. The
        /// group is returned so the caller can adjust it further.
        /// </summary>
        public COfflineTableGroup AddGroup(string title, Expression<Func<T, object>> exp, object val, bool showHeading = true)
        {
            COfflineTableGroup group = new COfflineTableGroup()
            {
                Heading = CLibraryUtils.ForceString(title),
                IsHideHeading = !showHeading,
                PropertyGroupBy = CUtils.GetPropertyName<T>(exp),
                MatchValue = val
            };
            Groups.Add(group);
            return group;
        }

        /// <summary>
        /// Wraps both expressions in one-element arrays, so this form always passes the length
        /// check, even when either expression is null.
        /// </summary>
        public COfflineTableToggleAction AddToggleAction<RefT>(string refViewID, Expression<Func<T, object>> expDetailPropValue, Expression<Func<RefT, object>> expSearchProp, bool? onSelected = null, string conditionPropName = null)
        {
            return this.AddToggleAction<RefT>(refViewID, new Expression<Func<T, object>>[] { expDetailPropValue }, new Expression<Func<RefT, object>>[] { expSearchProp }, onSelected, conditionPropName);
        }
        /// <summary>
        /// Both arrays null is allowed and yields an action with no selectors. Exactly one null, or
        /// unequal lengths such as two detail expressions against one search expression, throws
        /// ArgumentException before anything is added.
        /// </summary>
        public COfflineTableToggleAction AddToggleAction<RefT>(string refViewID, Expression<Func<T, object>>[] expDetailPropValue, Expression<Func<RefT, object>>[] expSearchProp, bool? onSelected = null, string conditionPropName = null)
        {
            if ((expDetailPropValue == null && expSearchProp != null) 
                || (expDetailPropValue != null && expSearchProp == null)
                || (expDetailPropValue != null && expSearchProp != null && expDetailPropValue.Length != expSearchProp.Length)
                )
            {
                throw new ArgumentException("The value and search property arrays are not of equal length.", "expSearchProp/expDetailPropValue");
            }

            COfflineTableToggleAction toggleAction = new COfflineTableToggleAction()
            {
                IsOnSelected = onSelected,
                ReferenceViewID = refViewID,
                ConditionRequireProperty = conditionPropName
            };
            if (expDetailPropValue != null)
            {
                // Pairs by index: selector i maps the T property from expDetailPropValue[i] to the
                // RefT property from expSearchProp[i], so both arrays must list the pairs in the
                // same order.
                for (int len = 0; len < expDetailPropValue.Length; len++)
                {
                    COfflineTableDetailSelector propSelector = new COfflineTableDetailSelector()
                    {
                        PropertyItemValue = CUtils.GetPropertyName<T>(expDetailPropValue[len]),
                        PropertySearch = CUtils.GetPropertyName<RefT>(expSearchProp[len])
                    };
                    toggleAction.Selectors.Add(propSelector);
                }
            }
            // The action is appended in call order and also returned, so the caller can set
            // further members.
            ToggleActions.Add(toggleAction);
            return toggleAction;
        }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class COfflineTableGroup
    {
        [System.Runtime.Serialization.DataMember]
        public string Heading { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsHideHeading { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string PropertyGroupBy { get; set; }
        [System.Runtime.Serialization.DataMember]
        public object MatchValue { get; set; }
        public COfflineTableGroup()
        { Init(); }
        protected void Init()
        {
            Heading = null;
            IsHideHeading = false;
            PropertyGroupBy = null;
            MatchValue = null;
        }
    }
    
    /// <summary>
    /// Init creates Selectors, which lets AddToggleAction append to it straight after construction.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class COfflineTableToggleAction
    {
        [System.Runtime.Serialization.DataMember]
        public bool? IsOnSelected { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ReferenceViewID { get; set; }
        [System.Runtime.Serialization.DataMember]
        public List<COfflineTableDetailSelector> Selectors { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ConditionRequireProperty { get; set; }
        public COfflineTableToggleAction()
        { Init(); }

        protected void Init()
        {
            IsOnSelected = null;
            ReferenceViewID = null;
            Selectors = new List<COfflineTableDetailSelector>();
            ConditionRequireProperty = null;
        }
    }

    /// <summary>
    /// One pairing of a property name on the table's entity with a property name on the referenced
    /// entity type.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class COfflineTableDetailSelector
    {
        [System.Runtime.Serialization.DataMember]
        public string PropertyItemValue { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string PropertySearch { get; set; }
        public COfflineTableDetailSelector()
        {
            PropertyItemValue = null;
            PropertySearch = null;
        }
    }
}
