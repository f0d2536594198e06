using Base.Business.Entities;
using Base.Service.Client;
using Base.Service.Client.Generated;
using Welravia.Library.Utils;
using Welravia.Library.Utils.Collections;
using Welravia.Web;
using Welravia.Web.Base;
using Welravia.Web.Controller.Data;
using Welravia.Web.Controller.DataAccess;
using Welravia.Web.Utils;
using Newtonsoft.Json.Linq;
using Project1010.Business.Entities;
using Project1010.Business.Service;
using Project1010.Service.Client;
using Project1024.Business.Entities;
using Project1024.Business.Service;
using Project1024.Service.Client;
using Project10.Service.Client;
using Project865.Service.Client;
using Project895.Service.Client;
using Project922.Service.Client;
using Project932.Service.Client;
using Project947.Service.Client;
using Project948.Service.Client;
using Project969.Business.Entities;
using Project969.Business.Service;
using Project969.Service.Client;
using Project974.Service.Client;
using Project974.Service.Client.Generated;
using Project984.Data.DataAccess;
using Project984.Service.Client;
using Project993.Service.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebApplication;

namespace Controller
{
    /// <summary>
    /// Represents the base info of the export field value
    /// </summary>
    [Serializable]
    public class CExportFieldValueBase
    {
        public string Label { get; set; }

        public string LinkURL { get; set; }

        public string LinkTooltip { get; set; }

        public string IconFilePath { get; set; }

        public bool IsIconRounded { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CExportFieldValueBase"/> class.
        /// </summary>
        public CExportFieldValueBase()
        {
            Label = "";
            LinkURL = null;
            // This default tooltip is set even when there is no link.
            LinkTooltip = "View Details";
            IconFilePath = null;
            IsIconRounded = false;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has link.
        /// </summary>
        public bool HasLink
        {
            get
            {
                // A link exists only when the URL, after CUtils.ForceString, is non-empty. The
                // default null URL therefore has no link.
                return CUtils.ForceString(LinkURL) != "";
            }
        }


        #region Methods - Icon

        /// <summary>
        /// Determines whether this instance has icon.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance has icon; otherwise, <c>false</c>.
        /// </returns>
        public bool HasIcon()
        {
            // IconFilePath must be a path on the server's file system, not a URL. The disk is
            // checked on every call, and File.Exists returns false rather than throwing for an
            // invalid or inaccessible path.
            return CUtils.ForceString(IconFilePath) != "" && System.IO.File.Exists(IconFilePath);
        }

        #endregion

    }


    /// <summary>
    /// Class CRatingGroup.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CRatingGroup
    {
        #region Instance Properties

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the attributes.
        /// </summary>
        /// <value>
        /// The attributes.
        /// </value>
        [DataMember]
        public Dictionary<string, object> Attributes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the rated average.
        /// </summary>
        /// <value>
        /// The rated average.
        /// </value>
        [DataMember]
        public decimal? RatedAverage { get; set; }

        /// <summary>
        /// Gets or sets the num ratings.
        /// </summary>
        /// <value>
        /// The num ratings.
        /// </value>
        [DataMember]
        public int? NumRatings { get; set; }

        /// <summary>
        /// Gets or sets the user value of the rated.
        /// </summary>
        /// <value>The user value of the rated.</value>
        [DataMember]
        public short? UserRatedValue { get; set; }

        /// <summary>
        /// Gets or sets the date when the user rated.
        /// </summary>
        /// <value>
        /// The user rated date.
        /// </value>
        [DataMember]
        public DateTime? UserRatedDate { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CRatingGroup" /> class.
        /// </summary>
        public CRatingGroup()
        {
            Init();
        }

        /// <summary>
        /// Initializes the default values.
        /// </summary>
        protected void Init()
        {
            Title = "";
            Attributes = new Dictionary<string, object>();
            // A new group is active unless it is turned off explicitly.
            IsActive = true;
            // Rating figures start as null rather than 0, so "not set" stays distinct from a zero
            // value.
            RatedAverage = null;
            NumRatings = null;
            UserRatedValue = null;
            UserRatedDate = null;
        }
        #endregion

    }


    /// <summary>
    /// Class CRatingGroups.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CRatingGroups : List<CRatingGroup>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CRatingGroups" /> class.
        /// </summary>
        public CRatingGroups() : base() { }
        #endregion
    }


    /// <summary>
    /// Class CRatingLevelBreakdown.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CRatingLevelBreakdown
    {
        #region Instance Properties

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>
        /// The level.
        /// </value>
        [DataMember]
        public int Level { get; set; }

        /// <summary>
        /// Gets or sets the num ratings.
        /// </summary>
        /// <value>
        /// The num ratings.
        /// </value>
        [DataMember]
        public int? NumRatings { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CRatingLevelBreakdown" /> class.
        /// </summary>
        public CRatingLevelBreakdown() { }


        /// <summary>
        /// Initializes the default values.
        /// </summary>
        protected void Init()
        {
            Level = 0;
            NumRatings = null;
        }
        #endregion
    }


    /// <summary>
    /// Class CRatingLevelBreakdowns.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CRatingLevelBreakdowns : List<CRatingLevelBreakdown>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CRatingLevelBreakdowns" /> class.
        /// </summary>
        public CRatingLevelBreakdowns() : base() { }
        #endregion

    }
    /// <summary>
    /// Represents the editor group for the cache system
    /// </summary>
    public class CEditorGroupCacheDetail
    {

        public int PlatformID { get; set; }
        public int ClassificationID { get; set; }
        public int ComponentID { get; set; }

        public CEditorGroupCacheDetail()
        {
        }
    }

    /// <summary>
    /// Dictionary hash-map used for caching user access rights
    /// </summary>
    public class CLookupUserPlatformAccess : Dictionary<string, Base.Business.Entities.CPlatformComponentUserRole>
    {
        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="CLookupUserPlatformAccess"/> class.
        /// </summary>
        public CLookupUserPlatformAccess() : base() { }


        /// <summary>
        /// Initializes a new instance of the <see cref="CLookupUserPlatformAccess" /> class.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <param name="classificationID">The classification identifier.</param>
        /// <param name="platformID">The platform identifier.</param>
        public CLookupUserPlatformAccess(int userID, int classificationID, int platformID) : base()
        {
            // This constructor calls the role service and the permission summary immediately.
            Load(userID, classificationID, platformID);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Fills the roles.
        /// </summary>
        /// <param name="userID">ID of the user.</param>
        /// <param name="classificationID">ID of the classification.</param>
        /// <param name="platformID">ID of the platform.</param>
        public void Load(int userID, int classificationID, int platformID)
        {
            // load the platform component rights
            CEUserClassificationPlatformRoles effRoles = null;

            // only load the permissions if there is a user
            if (userID != 0)
            {
                // With user ID 0 no roles are fetched, and the lookup is filled from the summary
                // of an empty role set.
                effRoles = CSCUserClassificationPlatformRole.Instance().GetByForeignKey(userID, 0, classificationID, platformID);
            }

            if (effRoles == null)
            {
                effRoles = new CEUserClassificationPlatformRoles();
            }

            // Both the role fetch and the summary run before the existing entries are cleared. If
            // either throws, the previous contents remain.
            var lstCPE = CAppManager.ProjectHandler.EffectivePermissionSummary(effRoles.ToArray());

            if (lstCPE == null)
            {
                lstCPE = new CPlatformComponentUserRoles();
            }

            // load the given roles
            Clear();
            foreach (var cpe in lstCPE)
            {
                if (cpe.IsActive)
                {
                    // Inactive roles are skipped. The indexer assignment means a later role for
                    // the same platform and component replaces the earlier one instead of
                    // throwing.
                    this[GetKey(cpe.PlatformID, cpe.ComponentID)] = cpe;
                }
            }
        }
        #endregion


        public string GetKey(int platformID, int componentID)
        {
            // For platform 3 and component 12 the key is "3_12".
            return string.Format("{0}_{1}", platformID, componentID);
        }

        public bool HasEntry(int platformID, int componentID)
        {
            string entryKey = GetKey(platformID, componentID);
            return ContainsKey(entryKey);
        }

        public CPlatformComponentUserRole GetEntry(int platformID, int componentID)
        {
            string entryKey = GetKey(platformID, componentID);
            // The indexer throws KeyNotFoundException for a missing pair, so check HasEntry first.
            return this[entryKey];
        }
    }


    /// <summary>
    /// Rendering option for reference components
    /// </summary>
    [Serializable]
    public class CRefComponentRenderOption
    {
        /// <summary>
        /// The component ID for the reference item
        /// </summary>
        [DataMember]
        public int ComponentID { get; set; }

        /// <summary>
        /// The reference item anonymous object
        /// </summary>
        [DataMember]
        public CEntityModificationList Data { get; set; }

        /// <summary>
        /// The custom property path title
        /// </summary>
        [DataMember]
        public string PropertyTitle { get; set; }

        /// <summary>
        /// The custom property path description
        /// </summary>
        [DataMember]
        public string PropertyDescription { get; set; }

        /// <summary>
        /// The property path for reference components
        /// </summary>
        [DataMember]
        public string[] PropertyDataAttributeList { get; set; }

        /// <summary>
        /// Determines if the render option is a button format
        /// </summary>
        [DataMember]
        public bool IsButtonFormat { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRefComponentRenderOption"/> class.
        /// </summary>
        public CRefComponentRenderOption()
        {
            ComponentID = 0;
            // Data starts as an empty list, never null.
            Data = new CEntityModificationList();
            PropertyTitle = null;
            PropertyDescription = null;
            PropertyDataAttributeList = null;
            // Button format is the default. Set it false to get the other rendering.
            IsButtonFormat = true;
        }
    }


    /// <summary>
    /// Represents the filter detail
    /// </summary>
    [Serializable]
    [DataContract]
    public class CFilterGroupDetail
    {
        /// <summary>
        /// The ID for the type of the entity
        /// </summary>
        [DataMember]
        public int EntityTypeID { get; set; }

        /// <summary>
        /// The autorized name to match in the predefined list
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The Filter group title
        /// </summary>
        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// The Filter group CSS class
        /// Used to render bottom bars separators
        /// </summary>
        [DataMember]
        public string CssClass { get; set; }

        /// <summary>
        /// Determines whether this filter is a text input
        /// If True, then Options won't be used
        /// </summary>
        [DataMember]
        public bool IsTextInput { get; set; }

        /// <summary>
        /// The property path description
        /// </summary>
        [DataMember]
        public string PropertyPathDescription { get; set; }

        /// <summary>
        /// The Filter group option which can be a CFilterGroupItems as object
        /// </summary>
        [DataMember]
        public object Options { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CFilterGroupDetail"/> class.
        /// </summary>
        public CFilterGroupDetail()
        {
            Init();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CFilterGroupDetail"/> class.
        /// </summary>
        /// <param name="mEntityTypeID">The entity type ID.</param>
        public CFilterGroupDetail(int mEntityTypeID)
        {
            Init();
            EntityTypeID = mEntityTypeID;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CFilterGroupDetail"/> class.
        /// </summary>
        /// <param name="mEntityTypeID">The entity type ID.</param>
        /// <param name="mName">The m name.</param>
        /// <param name="mTitle">The title.</param>
        /// <param name="mOptions">The m options.</param>
        public CFilterGroupDetail(int mEntityTypeID, string mName, string mTitle, object mOptions = null)
        {
            // The Options value is not type-checked. Both CFilterGroupItems and any other object
            // are accepted.
            Init();
            EntityTypeID = mEntityTypeID;
            Name = mName;
            Title = mTitle;
            Options = mOptions;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CFilterGroupDetail"/> class.
        /// </summary>
        /// <param name="mEntityTypeID">The entity type ID.</param>
        /// <param name="mName">The m name.</param>
        /// <param name="mTitle">The title.</param>
        /// <param name="mCssClass">The m CSS class.</param>
        public CFilterGroupDetail(int mEntityTypeID, string mName, string mTitle, string mCssClass)
        {
            // A string fourth argument binds to this overload rather than the Options overload,
            // and so does a literal null. So (1, "n", "t", "x") sets CssClass, not Options. With
            // only three arguments the Options overload is used.
            Init();
            EntityTypeID = mEntityTypeID;
            Name = mName;
            Title = mTitle;
            CssClass = mCssClass;
        }



        /// <summary>
        /// Initializes the default values.
        /// </summary>
        protected void Init()
        {
            EntityTypeID = 0;
            Name = "";
            Title = "";
            CssClass = "";
            IsTextInput = false;
            PropertyPathDescription = null;
            Options = null;
        }
    }


    /// <summary>
    /// Represents the collection of filter details
    /// </summary>
    [Serializable]
    public class CFilterGroupDetails : List<CFilterGroupDetail>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CFilterGroupDetails"/> class.
        /// </summary>
        public CFilterGroupDetails() : base() { }
    }


    /// <summary>
    /// Represents the fiter group item
    /// </summary>
    [Serializable]
    [DataContract]
    public class CFilterGroupItem
    {
        /// <summary>
        /// The text to display
        /// </summary>
        [DataMember]
        public string Text { get; set; }


        /// <summary>
        /// The value to use.
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CFilterGroupItem"/> class.
        /// </summary>
        public CFilterGroupItem()
        {
            Init();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CFilterGroupItem"/> class.
        /// </summary>
        /// <param name="mText">The m text.</param>
        /// <param name="mValue">The m value.</param>
        public CFilterGroupItem(string mText, object mValue)
        {
            Init();
            Text = mText;
            Value = mValue;
        }



        /// <summary>
        /// Initializes the default values.
        /// </summary>
        protected void Init()
        {
            Text = "";
            Value = null;
        }
        #endregion
    }


    /// <summary>
    /// Class CFilterGroupItems.
    /// </summary>
    [Serializable]
    public class CFilterGroupItems : List<CFilterGroupItem>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CFilterGroupItems" /> class.
        /// </summary>
        public CFilterGroupItems() : base() { }
        #endregion
    }


    /// <summary>
    /// Represents the rendering field base for a field editor. 
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEditorRenderField
    {
        /// <summary>
        /// Static or flag enum identifier
        /// </summary>
        [DataMember]
        public string FieldID { get; set; }


        /// <summary>
        /// The data type of the editor of the field
        /// Check enCEEditorDataType for available values
        /// </summary>
        [DataMember]
        public int EditorDataTypeID { get; set; }


        /// <summary>
        /// The property path of the editor field
        /// The path can be empty, in this case the only renderer will be the label
        /// </summary>
        [DataMember]
        public string PropertyPath { get; set; }


        /// <summary>
        /// The title of the editor field
        /// </summary>
        [DataMember]
        public string Title { get; set; }


        /// <summary>
        /// Determines whether the editor field is required
        /// </summary>
        [DataMember]
        public bool IsRequired { get; set; }


        /// <summary>
        /// Determines whether the editor is a divider of can have a instance of the editor
        /// </summary>
        [DataMember]
        public bool IsDivider { get; set; }


        /// <summary>
        /// The advanced options to render, these options can vary in deffererent
        /// datatypes display
        /// </summary>
        [DataMember]
        public object Options { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CEditorRenderField"/> class.
        /// </summary>
        public CEditorRenderField()
        {
            Init();
        }


        /// <summary>
        /// Initializes the default values.
        /// </summary>
        protected void Init()
        {
            FieldID = "";
            // A field with no explicit type renders as a text field.
            EditorDataTypeID = (int)enCEEditorDataType.TextField;
            PropertyPath = null;
            Title = "";
            IsRequired = false;
            IsDivider = false;
            Options = null;
        }

        /// <summary>
        /// Translates the enum value to a text value
        /// </summary>
        /// <param name="val">The enum value.</param>
        /// <returns>System.String.</returns>
        /// <exception cref="System.ArgumentException">Enum type is required</exception>
        public static string SortEnum<T>(T val)
        {
            // T cannot be restricted to enums in the signature, so the check happens at run time.
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("Enum type is required");
            }

            // An enum Color with member Red gives "Color.Red". A value with no named member, such
            // as combined flags, gives "Color.", because Enum.GetName returns null and the format
            // prints null as empty.
            return string.Format("{0}.{1}", typeof(T).Name, Enum.GetName(typeof(T), val));
        }


        /// <summary>
        /// Gets the attributes from a simple key-value pair as string.
        /// </summary>
        /// <param name="arrKeyValue">The array key value.</param>
        /// <returns>The routing map attributes</returns>
        public static Dictionary<string, string> GetAttributes(params string[] arrKeyValue)
        {
            var attrb = new Dictionary<string, string>();
            // The arguments must come in key, value pairs. An odd count throws
            // IndexOutOfRangeException on the last key, and a repeated key makes Dictionary.Add
            // throw.
            for (var i = 0; i < arrKeyValue.Length; i = i + 2)
            {
                attrb.Add(arrKeyValue[i], arrKeyValue[i + 1]);
            }

            return attrb;
        }

        /// <summary>
        /// Used to instance a rendering editor field.
        /// </summary>
        /// <param name="mTitle">The title.</param>
        /// <param name="mPropertyPath">The property path to handle in the editor.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="mRequired">if set to <c>true</c> [m required].</param>
        /// <param name="options">The options.</param>
        /// <param name="fieldID">The m field identifier.</param>
        /// <returns>CEditorRenderField.</returns>
        public static CEditorRenderField InstanceFromField<T>(string mTitle, Expression<Func<T, object>> mPropertyPath, enCEEditorDataType dataType, bool mRequired = false, object options = null, string fieldID = null) where T: class
        {
            // Fields built through this overload are never dividers.
            var field = CEditorRenderField.InstanceFromField(mTitle, CUtils.GetPropertyPath<T>(mPropertyPath), dataType, mRequired, false, options, fieldID);
            return field;
        }

        /// <summary>
        /// Used to instance a rendering editor field.
        /// </summary>
        /// <param name="mTitle">The title.</param>
        /// <param name="mPropertyPath">The property path to handle in the editor.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="required">if set to <c>true</c> [required].</param>
        /// <param name="divider">if set to <c>true</c> [divider].</param>
        /// <param name="mOptions">The options.</param>
        /// <param name="mFieldID">The field identifier.</param>
        /// <returns>CEditorRenderField.</returns>
        public static CEditorRenderField InstanceFromField(string mTitle, string mPropertyPath, enCEEditorDataType dataType, bool @required = false, bool divider = false, object mOptions = null, string mFieldID = null)
        {
            // The initializer runs after the constructor's Init. An unspecified field ID therefore
            // leaves FieldID null rather than "", and a null title leaves Title null.
            var field = new CEditorRenderField
            {
                FieldID = mFieldID,
                Title = mTitle,
                PropertyPath = mPropertyPath,
                EditorDataTypeID = (int)dataType,
                IsRequired = @required,
                IsDivider = divider,
                Options = mOptions,
            };

            return field;
        }


        /// <summary>
        /// Used to instance a drop down CEditorRenderField.
        /// </summary>
        /// <typeparam name="TBridge">The type of the T bridge.</typeparam>
        /// <typeparam name="TLookup">The type of the T lookup.</typeparam>
        /// <param name="mTitle">The m title.</param>
        /// <param name="mPropertyPath">The m property path.</param>
        /// <param name="propertyPathText">The property path text.</param>
        /// <param name="propertyPathValue">The property path value.</param>
        /// <param name="propertyBridgePathValue">The property bridge path value.</param>
        /// <param name="listData">The m list data.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="mRequired">if set to <c>true</c> [m required].</param>
        /// <param name="isListBoxPopup">if set to <c>true</c> [is_popup_list_box].</param>
        /// <param name="mAttributes">The m attributes.</param>
        /// <returns>CEditorRenderField.</returns>
        public static CEditorRenderField InstanceFieldDropdown<TBridge, TLookup>(string mTitle, string mPropertyPath, Expression<Func<TLookup, object>> propertyPathText, Expression<Func<TLookup, object>> propertyPathValue, Expression<Func<TBridge, object>> propertyBridgePathValue, object listData = null, enCEEditorDataType dataType = enCEEditorDataType.DropdownField, bool mRequired = false, bool isListBoxPopup = false, object mAttributes = null, bool includeBlank = true) where TBridge: class  where TLookup:class
        {
            // ajust the data type if empty
            if (isListBoxPopup)
            {
                // A list-box popup always uses ListBoxPopup, whatever dataType was passed.
                dataType = enCEEditorDataType.ListBoxPopup;
            }

            // Options is an anonymous object, so its member names are reachable only through
            // reflection or serialization. This overload uses pPropertyText and pPropertyValue,
            // while the single-type overload uses pPropertyTextPath and pPropertyValuePath.
            // pEntityName is the bridge type's name without its namespace. No field ID is passed,
            // so FieldID stays null.
            var field = CEditorRenderField.InstanceFromField(mTitle, mPropertyPath, dataType, mRequired, false, new
            {
                pPropertyText = CUtils.GetPropertyPath<TLookup>(propertyPathText),
                pPropertyValue = CUtils.GetPropertyPath<TLookup>(propertyPathValue),
                pPropertyBridge = propertyBridgePathValue != null ? CUtils.GetPropertyPath<TBridge>(propertyBridgePathValue) : null,
                pListData = listData,
                pEntityName = typeof(TBridge).Name,
                pIsListBoxPopup = isListBoxPopup,
                pAttributes = mAttributes,
                pIncludeBlank = includeBlank,
            });

            return field;
        }


        /// <summary>
        /// Used to instance a drop down CEditorRenderField.
        /// </summary>
        /// <typeparam name="TLookup">The type of the T lookup.</typeparam>
        /// <param name="mTitle">The m title.</param>
        /// <param name="mPropertyPath">The m property path.</param>
        /// <param name="propertyPathText">The property path text.</param>
        /// <param name="propertyPathValue">The property path value.</param>
        /// <param name="propertyPathBridgeText">The property path bridge text.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="className">Name of the class.</param>
        /// <param name="listData">The m list data.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="mRequired">if set to <c>true</c> [m required].</param>
        /// <param name="fieldID">The field identifier.</param>
        /// <param name="hasDefault">Indicates to have a default option</param>
        /// <param name="labelDefaultText">The default display dialog</param>
        /// <returns>CEditorRenderField.</returns>
        public static CEditorRenderField InstanceFieldDropdown<TLookup>(string mTitle, string mPropertyPath, Expression<Func<TLookup, object>> propertyPathText, Expression<Func<TLookup, object>> propertyPathValue, string propertyPathBridgeText = null, string assemblyName = null, string className = null, object listData = null, enCEEditorDataType dataType = enCEEditorDataType.DropdownField, bool mRequired = false, string fieldID = null, bool? hasDefault = null, string labelDefaultText = null) where TLookup : class
        {
            // Unlike the bridge overload, this one forwards the field ID and records the assembly
            // and class names instead of an entity name.
            var field = CEditorRenderField.InstanceFromField(mTitle, mPropertyPath, dataType, mRequired, false, new
            {
                pPropertyTextPath = CUtils.GetPropertyPath<TLookup>(propertyPathText),
                pPropertyValuePath = CUtils.GetPropertyPath<TLookup>(propertyPathValue),
                pPropertyBridgeTextPath = propertyPathBridgeText,
                pListData = listData,
                pHasDefault = hasDefault,
                pDefaultText = labelDefaultText,
                pAssemblyName = assemblyName,
                pClassName = className
            }, fieldID);

            return field;
        }


        /// <summary>
        /// Instances a editor render field as a divider
        /// </summary>
        /// <returns>CEditorRenderField.</returns>
        public static CEditorRenderField InstanceDivider()
        {
            // A divider keeps the Init defaults, with an empty title and a null property path.
            var field = new CEditorRenderField() { IsDivider = true };
            return field;
        }
    }


    /// <summary>
    /// Represents the collection of a render fields
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEditorRenderFields : List<CEditorRenderField>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CEditorRenderFields"/> class.
        /// </summary>
        public CEditorRenderFields() : base() { }

        /// <summary>
        /// Adds the field to the collection.
        /// </summary>
        /// <param name="mTitle">The title.</param>
        /// <param name="mPropertyPath">The property path to handle in the editor.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="mRequired">if set to <c>true</c> [m required].</param>
        /// <param name="options">The options.</param>
        /// <param name="fieldID">The field identifier.</param>
        /// <returns>CEditorRenderField.</returns>
        public CEditorRenderField AddField<T>(string mTitle, Expression<Func<T, object>> mPropertyPath, enCEEditorDataType dataType = enCEEditorDataType.TextField, bool mRequired = false, object optionsIn = null, string fieldID = null) where T: class
        {
            // Like the static builder, this overload always adds a non-divider field.
            var field = this.AddField(mTitle, CUtils.GetPropertyPath<T>(mPropertyPath), dataType, mRequired, false, optionsIn, fieldID);
            return field;
        }

        /// <summary>
        /// Adds the field to the collection.
        /// </summary>
        /// <param name="mTitle">The title.</param>
        /// <param name="mPropertyPath">The property path to handle in the editor.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="required">if set to <c>true</c> [required].</param>
        /// <param name="divider">if set to <c>true</c> [divider].</param>
        /// <param name="mOptions">The options.</param>
        /// <param name="mFieldID">The field identifier.</param>
        /// <returns>CEditorRenderField.</returns>
        public CEditorRenderField AddField(string mTitle, string mPropertyPath, enCEEditorDataType dataType = enCEEditorDataType.TextField, bool @required = false, bool divider = false, object mOptions = null, string mFieldID = null)
        {
            var field = CEditorRenderField.InstanceFromField(mTitle, mPropertyPath, dataType, @required, divider, mOptions, mFieldID);
            // The added instance is returned, so callers can adjust it after it is in the list.
            base.Add(field);
            return field;
        }


        /// <summary>
        /// Used to add (instance) a drop down CEditorRenderField to the collection.
        /// </summary>
        /// <typeparam name="TBridge">The type of the t bridge.</typeparam>
        /// <typeparam name="TLookup">The type of the t lookup.</typeparam>
        /// <param name="mTitle">The m title.</param>
        /// <param name="mPropertyPath">The m property path.</param>
        /// <param name="propertyPathText">The property path text.</param>
        /// <param name="propertyPathValue">The property path value.</param>
        /// <param name="propertyBridgePathValue">The property bridge path value.</param>
        /// <param name="listData">The m list data.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="mRequired">if set to <c>true</c> [m required].</param>
        /// <param name="isListBoxPopup">if set to <c>true</c> [is_popup_list_box].</param>
        /// <param name="Attributes">The attributes.</param>
        /// <returns>CEditorRenderField.</returns>
        public CEditorRenderField AddDropdown<TBridge, TLookup>(string mTitle, string mPropertyPath, Expression<Func<TLookup, object>> propertyPathText, Expression<Func<TLookup, object>> propertyPathValue, Expression<Func<TBridge, object>> propertyBridgePathValue = null, object listData = null, enCEEditorDataType dataType = enCEEditorDataType.DropdownField, bool mRequired = false, bool isListBoxPopup = false, object Attributes = null, bool includeBlank = true) where TBridge: class where TLookup : class
        {
            var field = CEditorRenderField.InstanceFieldDropdown(mTitle, mPropertyPath, propertyPathText, propertyPathValue, propertyBridgePathValue, listData, dataType, mRequired, isListBoxPopup, Attributes, includeBlank);
            base.Add(field);
            return field;
        }


        /// <summary>
        /// Used to add (instance) a drop down CEditorRenderField to the collection.
        /// </summary>
        /// <typeparam name="TLookup">The type of the t lookup.</typeparam>
        /// <param name="mTitle">The m title.</param>
        /// <param name="mPropertyPath">The m property path.</param>
        /// <param name="propertyPathText">The property path text.</param>
        /// <param name="propertyPathValue">The property path value.</param>
        /// <param name="propertyBridgePathText">The property bridge path text.</param>
        /// <param name="classType">Type of the class.</param>
        /// <param name="listData">The m list data.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="mRequired">if set to <c>true</c> [m required].</param>
        /// <param name="fieldID">The field identifier.</param>
        /// <param name="hasDefault">Indicates to have a default option</param>
        /// <param name="labelDefaultText">The default display dialog</param>
        /// <returns>CEditorRenderField.</returns>
        public CEditorRenderField AddDropdown<TLookup>(string mTitle, string mPropertyPath, Expression<Func<TLookup, object>> propertyPathText, Expression<Func<TLookup, object>> propertyPathValue, string propertyBridgePathText = null, Type classType = null, object listData = null, enCEEditorDataType dataType = enCEEditorDataType.DropdownField, bool mRequired = false, string fieldID = null, bool? hasDefault = null, string labelDefaultText = null) where TLookup : class
        {
            // The class type is reduced to its assembly full name and type full name strings. Both
            // are null when no type is given.
            var field = CEditorRenderField.InstanceFieldDropdown(mTitle, mPropertyPath, propertyPathText, propertyPathValue, propertyBridgePathText, (classType != null && classType.Assembly != null) ? classType.Assembly.FullName : null, classType != null ? classType.FullName : null, listData, dataType, mRequired, fieldID, hasDefault, labelDefaultText);
            base.Add(field);
            return field;
        }


        /// <summary>
        /// Adds a divider to the editor render fields
        /// </summary>
        /// <returns>CEditorRenderField.</returns>
        public CEditorRenderField AddDivider()
        {
            var field = CEditorRenderField.InstanceDivider();
            base.Add(field);
            return field;
        }
    }



    


    /// <summary>
    /// Authentication state of a controller method attribute request.
    /// It is used by the authentication at the controller level. Mostly delete and
    /// save operations.
    /// </summary>
    public class CAttributeAuthenticationRequestState
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the attribute of the given authentication request state.
        /// </summary>
        public CAttributeControllerBase Attribute { get; set; }

        /// <summary>
        /// Gets or sets the classification ID.
        /// </summary>
        /// <value>The classification ID.</value>
        public int ClassificationID { get; private set; }

        /// <summary>
        /// Gets or sets the component ID.
        /// </summary>
        /// <value>The component ID.</value>
        public int ComponentID { get; private set; }

        /// <summary>
        /// Gets or sets the authentication user ID.
        /// </summary>
        /// <value>The authentication user ID.</value>
        public int AuthUserID { get; set; }

        /// <summary>
        /// Gets or sets the effective permission summary.
        /// </summary>
        /// <value>The effective permission summary.</value>
        public CPlatformComponentUserRoles EffectivePermissionSummary { get; set; }

        /// <summary>
        /// Gets or sets the data item.
        /// </summary>
        /// <value>The data item.</value>
        public string DataItemRawStr { get; set; }

        /// <summary>
        /// Gets or sets the data item.
        /// </summary>
        public object DataItem { get; set; }


        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public object Identifier { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has item identifier.
        /// </summary>
        public bool HasItemID
        {
            get
            {
                // Any Identifier for which ForceInt gives 0 counts as having no item, and the
                // access checks then treat the request as a new entity.
                return ItemID != 0;
            }
        }

        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        public int ItemID
        {
            get
            {
                return CUtils.ForceInt(Identifier);
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CAttributeAuthenticationRequestState"/> class.
        /// </summary>
        public CAttributeAuthenticationRequestState()
        {
            // Starts valid. The checks in Authenticate and CanPerformAction set it false
            // explicitly before evaluating.
            IsValid = true;
            Attribute = null;
            DataItem = null;
            DataItemRawStr = null;
            Identifier = null;
            // Starts as an empty list, not null, so a state that never receives a summary matches
            // no role.
            EffectivePermissionSummary = new CPlatformComponentUserRoles();
            ClassificationID = 0;
            ComponentID = 0;
            AuthUserID = 0;
        }



        /// <summary>
        /// Initializes a new instance of the <see cref="CAttributeAuthenticationRequestState"/> class.
        /// </summary>
        /// <param name="mClassificationID">The m classification ID.</param>
        /// <param name="mComponentID">The m component ID.</param>
        public CAttributeAuthenticationRequestState(int mClassificationID, int mComponentID) : this()
        {
            // Classification and component have private setters, so they can be set only through
            // this constructor.
            ClassificationID = mClassificationID;
            ComponentID = mComponentID;
        }
    }


    /// <summary>
    /// Controller attribute validating the user access to a classification component.
    /// </summary>
    public class CAttributeClassificationComponentUserAccess : CAttributeControllerBase
    {
        /// <summary>
        /// Gets or sets the action.
        /// This action determines to pick or not the authentication toke from the passed
        /// arguments.
        /// </summary>
        /// <value>The action.</value>
        public enCAttributeActionType Action { get; set; }


        /// <summary>
        /// Gets or sets the data item.
        /// </summary>
        /// <value>The data item.</value>
        public Type EntityType { get; set; }


        /// <summary>
        /// Gets or sets the data item.
        /// </summary>
        /// <value>The data item.</value>
        public string PropertyPathIdentifier { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is unspecified platform.
        /// If this property is set to true the security is going to iterate over all the 
        /// user permissions platifoms for the given classification and specific component
        /// in order to determine whether the method call is allowed or not based in the availability
        /// of the user platform permissions for the given test
        /// This is used in cases like CreateNewFile where the user must be able to create a new
        /// file and send it to some platforms. In those cases we don't have the platform ID available.
        /// The file will be created regardless of the platform ID, but then the Save method will
        /// be called to move the file for the given platform IDs which can be many, therefore this 
        /// type of authentication must be used in cases like creating and saving in done in diferente 
        /// calls.
        /// </summary>
        /// <value><c>true</c> if this instance is unspecified platform; otherwise, <c>false</c>.</value>
        public bool IsUnspecifiedPlatform { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="CAttributeClassificationComponentUserAccess"/> class.
        /// </summary>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="propPath">The property path.</param>
        public CAttributeClassificationComponentUserAccess(enCAttributeActionType actionType, Type itemType = null, object propPath = null)
        {
            Action = actionType;
            EntityType = itemType;
            // Any object is stored in its string form, so an enum member becomes its member name.
            // Null stays null, which later makes Save, Delete and LoadItem fail.
            PropertyPathIdentifier = propPath == null ? null : string.Format("{0}", propPath);
            // Off by default, so the any-platform admin fallback in CanPerformAction applies only
            // where it is switched on explicitly.
            IsUnspecifiedPlatform = false;
        }


        /// <summary>
        /// Determines whether this instance can perform the specified action.
        /// </summary>
        /// <param name="requestState">State of the request.</param>
        /// <param name="listItemPlatformID">The list item platform ID.</param>
        /// <param name="listItemUserID">The list item user ID.</param>
        public void CanPerformAction(CAttributeAuthenticationRequestState requestState, List<int> listItemPlatformID = null, List<int> listItemUserID = null)
        {
            // Only adds rights, never removes them, once IsValid is set false below. The first
            // grant comes from roles for the component on the item's platforms. The next comes
            // from the caller being one of the item's users. The last, for IsUnspecifiedPlatform
            // attributes, comes from an admin role for the component on any platform. An existing
            // item (non-zero ID) under Save or Delete passes the role step only if a matched role
            // is active and has an admin role.
            if(listItemPlatformID == null)
            {
                listItemPlatformID = new List<int>();
            }

            if (listItemUserID == null)
            {
                listItemUserID = new List<int>();
            }

            // Only Save, Delete and LoadItem are evaluated. For any other action IsValid keeps the
            // value it came in with.
            switch (Action)
            {
                case enCAttributeActionType.Save:
                case enCAttributeActionType.Delete:
                case enCAttributeActionType.LoadItem:
                    {
                            // An Identifier that CUtils.ForceInt turns into 0 counts as a new
                            // entity.
                            var isLoad = Action == enCAttributeActionType.LoadItem;
                            var isNewEntity = !requestState.HasItemID;

                        // Loading with no item ID is always allowed, before any role is looked at.
                        if (isLoad && isNewEntity)
                            {
                                requestState.IsValid = true;
                                return;
                            }

                            requestState.IsValid = false;

                            // can perform read operation always
                            if (requestState.EffectivePermissionSummary != null)
                            {
                                // create the list of roles valid for this test
                                var listRoles = new CPlatformComponentUserRoles();

                                // For each platform, at most one role is added, namely the first
                                // active role matching that platform and the request's component.
                                foreach (var platformID in listItemPlatformID)
                                {
                                    foreach (var role in requestState.EffectivePermissionSummary)
                                    {
                                        // if the role is active and has the platform and the component we are looking for
                                        // we append the role to the list of valid roles for the test
                                        if (role.IsActive && role.PlatformID == platformID && role.ComponentID == requestState.ComponentID)
                                        {
                                            listRoles.Add(role);
                                            break;
                                        }
                                    }

                                    // for loading an specific item, the user needs to have rights on the platform
                                    // from what it is trying to access
                                    if (isLoad && listRoles.Any())
                                    {
                                        // For LoadItem a single matching role is enough, so the
                                        // scan stops at the first platform that yields one.
                                        break;
                                    }
                                }

                                // validate the list of valid roles based on what is trying to be tested
                                if (isLoad)
                                {
                                    if (isNewEntity)
                                    {
                                        requestState.IsValid = listItemPlatformID.Any() && listRoles.Count() == listItemPlatformID.Count;
                                    }
                                    else
                                    {
                                        // Loading an existing item needs a role on at least one of
                                        // the item's platforms. An empty platform list leaves it
                                        // invalid here, and only the fallbacks below can grant
                                        // access.
                                        requestState.IsValid = listRoles.Any();
                                    }
                                }
                                else if (isNewEntity)
                                {
                                    // A new Save or Delete needs a role on every listed platform.
                                    // With platforms [2, 5] and a role only for 2, the result is
                                    // invalid. An empty platform list passes, because the loop
                                    // never runs.
                                    requestState.IsValid = true;
                                    foreach (var platformID in listItemPlatformID)
                                    {
                                        var isValidPlatform = false;
                                        foreach (var role in listRoles)
                                        {
                                            if (role.IsActive && role.PlatformID == platformID)
                                            {
                                                isValidPlatform = true;
                                                break;
                                            }
                                        }

                                        // it is a new entry, therefore if there is an invalid platform
                                        // we automatically declare the roles as being invalid
                                        if (!isValidPlatform)
                                        {
                                            requestState.IsValid = false;
                                            break;
                                        }
                                    }
                                }
                                else if (!isNewEntity)
                                {
                                    // if it is not new, then what really matter is if there is at least one
                                    // active role with the administrator privilege
                                    requestState.IsValid = listRoles.Any(o => o.IsActive && o.HasAdminRole());
                                }
                            }

                            // there are not roles or the roles are not valid, then we ensure the user created this entity
                            if (!requestState.IsValid)
                            {
                                // This falls back to ownership. The request passes when AuthUserID
                                // appears in listItemUserID, whatever the roles said.
                                requestState.IsValid = listItemUserID.Any(o => o == requestState.AuthUserID);
                            }

                            // this evaluation is specific to some cases where there is a platform agnostic tool
                            // then we check if the user has an admin rol in some platform that has the same component
                            // because the availability of the classification must exist
                            if (!requestState.IsValid && requestState.Attribute != null && requestState.Attribute is CAttributeClassificationComponentUserAccess)
                            {
                                // This applies only when the state's Attribute is an access
                                // attribute with IsUnspecifiedPlatform set. Then any active admin
                                // role for the component on any platform grants access, and the
                                // item's platforms are ignored.
                                var attributeRoleCheck = (CAttributeClassificationComponentUserAccess)requestState.Attribute;
                                if (attributeRoleCheck.IsUnspecifiedPlatform && requestState.EffectivePermissionSummary != null)
                                {
                                    foreach (var role in requestState.EffectivePermissionSummary)
                                    {
                                        if (role.IsActive && role.ComponentID == requestState.ComponentID && role.HasAdminRole())
                                        {
                                            requestState.IsValid = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
            }
        }



        /// <summary>
        /// Authenticates the controller method call for the given classification and component.
        /// The result is saved in a <see cref="CAttributeAuthenticationRequestState"/>
        /// </summary>
        /// <param name="param">The attribute parameter.</param>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        public override void Authenticate(CControllerAttributeParam param)
        {
            // let the base do what is needed
            base.Authenticate(param);

            // get the controller instance
            var instance = param.ControllerInstance;
            var authUserID = instance.AuthUserID;

            // get the classificationID and the component id name
            var classID = param.GetArgumentValue<int>("ClassificationID", 0);
            var compID = param.GetArgumentValue<int>("ComponentID", 0);

            // create the eff perm cache using the user and component
            var cacheEffPerm = string.Format("CLASS_PLATFORM_ROLE_{0}_{1}_{2}_{3}_", typeof(CAttributeClassificationComponentUserAccess).Name, instance.AuthUserID, classID, compID);

            // create authentication state
            var state = new CAttributeAuthenticationRequestState(classID, compID) { Attribute = this, AuthUserID = authUserID };
            // A zero classification or component skips the permission lookup entirely. The state
            // still reaches AuthenticateAttribute as invalid.
            if (classID == 0 || compID == 0)
            {
                state.IsValid = false;
            }

            if (state.IsValid)
            {
                // load the possible cached effective permissions
                var key_EffectivePermissions = cacheEffPerm + "EffectivePermissions";
                // For user 7, classification 2 and component 15 the key is
                // "CLASS_PLATFORM_ROLE_CAttributeClassificationComponentUserAccess_7_2_15_EffectivePermissions".
                // The summary is therefore cached separately for each user, classification and
                // component.
                var permRoles = CCacheManager.GetCacheItem(key_EffectivePermissions) as CPlatformComponentUserRoles;

                // determine if there is a cache
                if (permRoles == null)
                {
                    // load the current user class platform roles
                    CEUserClassificationPlatformRoles roles = null;
                    if (authUserID != 0)
                    {
                        // A user ID of 0 skips the service call, and the summary is then built
                        // from an empty role set. The platform is passed as 0 here, unlike the
                        // platform-specific call in CLookupUserPlatformAccess.Load.
                        roles = CSCUserClassificationPlatformRole.Instance().GetByForeignKey(authUserID, 0, classID, 0);
                    }

                    // make sure the employee classification platform roles are null
                    if (roles == null)
                    {
                        roles = new CEUserClassificationPlatformRoles();
                    }

                    // load the actual user roles
                    permRoles = CAppManager.ProjectHandler.EffectivePermissionSummary(roles.ToArray());

                    // save the result into the cache without any time limit
                    CCacheManager.SetAbsoluteCacheItem(key_EffectivePermissions, permRoles);
                }

                // IMPORTANT: Set the new effective permissions to the state object. This should be the default behavior
                state.EffectivePermissionSummary = permRoles;

                // initialize is as invalid
                state.IsValid = false;

                // evaluate based on the given roles
                foreach (var role in permRoles)
                {
                    // The platform is not considered at this step. Any active role for the
                    // component on any platform lets the request continue.
                    if (role.IsActive && role.ComponentID == compID)
                    {
                        state.IsValid = true;
                        break;
                    }
                }
            }


            // Any action other than Save, Delete or LoadItem keeps the result of the
            // component-role check alone.
            if (state.IsValid)
            {
                // get the parameter value as cached as well as
                switch (Action)
                {
                    case enCAttributeActionType.Save:
                    case enCAttributeActionType.Delete:
                    case enCAttributeActionType.LoadItem:
                        {
                            // Set the item to be used in the authentication
                            if (EntityType != null && PropertyPathIdentifier != null)
                            {
                                // try to get the property path segments
                                var key_PropertyPath = cacheEffPerm + string.Format("{0}_{1}", EntityType.Name, PropertyPathIdentifier);
                                // The key carries the user, classification and component prefix,
                                // so the path segments are parsed and cached once per combination,
                                // not once per entity type. A path that yields no segments is
                                // cached as an empty list.
                                var properties = CCacheManager.GetCacheItem(key_PropertyPath) as List<PropertyInfo>;

                                // determine if there are cached segments
                                if (properties == null)
                                {
                                    // parse the property paths to get a list of the segments
                                    properties = CUtils.GetPropertyPathSegments(EntityType, PropertyPathIdentifier);

                                    // make sure there are segments
                                    if (properties == null)
                                    {
                                        properties = new List<PropertyInfo>();
                                    }

                                    // cache the result property paths
                                    CCacheManager.SetAbsoluteCacheItem(key_PropertyPath, properties);
                                }

                                // for the load item, we retrieve the item ID
                                if (Action == enCAttributeActionType.LoadItem)
                                {
                                    state.DataItem = null;
                                    state.DataItemRawStr = null;
                                    // LoadItem reads the "ItemID" argument. A missing argument
                                    // gives 0, which counts as no item.
                                    state.Identifier = param.GetArgumentValue<int>("ItemID", 0);
                                }
                                else
                                {
                                    state.DataItemRawStr = param.GetArgumentValue<string>("Item", null);
                                    state.DataItem = param.GetDeserializedValueJSON(EntityType, "Item", null);
                                    // Save and Delete deserialize the "Item" argument as
                                    // EntityType and read the identifier through the cached
                                    // property path.
                                    state.Identifier = CUtils.GetPropertyPathSegmentsValue(properties, state.DataItem);
                                }

                                // make sure there is a given item
                                if (!state.HasItemID)
                                {
                                    // Without an item ID, LoadItem and Save (creating a new item)
                                    // pass and Delete fails.
                                    state.IsValid = Action == enCAttributeActionType.LoadItem || Action == enCAttributeActionType.Save;
                                }
                                else
                                {
                                    state.IsValid = true;
                                }
                            }
                            else
                            {
                                // For these three actions, an attribute without both EntityType
                                // and PropertyPathIdentifier always rejects the call.
                                state.IsValid = false;
                            }
                        }
                        break;
                }
            }

            // allow the controller to extend the authentication
            param.ControllerInstance.AuthenticateAttribute(state);

            // evaluate if the request was still valid the method was called
            if (!state.IsValid)
            {
                // AuthenticateAttribute runs even when the state is already invalid and may change
                // IsValid either way. Only its final value decides whether the call is refused.
                throw new UnauthorizedAccessException();
            }
        }
    }



    /// <summary>
    /// Sets the parameter to populate wheter already given as a controller in the method call or extracted
    /// from the anonymous ouput of a method in the controller. This parameters are automatically expected
    /// in the given method
    /// </summary>
    public class CAttributePopulateParameter : System.Attribute
    {
        /// <summary>
        /// Gets or sets the type of the param.
        /// </summary>
        /// <value>The type of the param.</value>
        public enCAttributeEditorComponentParamType ParamType { get; set; }

        /// <summary>
        /// Gets or sets the component ID.
        /// </summary>
        /// <value>
        /// The component identifier.
        /// </value>
        public int ComponentID { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CAttributePopulateParameter"/> class.
        /// </summary>
        public CAttributePopulateParameter()
        {
            Init();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CAttributePopulateParameter"/> class.
        /// </summary>
        /// <param name="mParamType">Type of the m param.</param>
        public CAttributePopulateParameter(enCAttributeEditorComponentParamType mParamType)
        {
            Init();
            ParamType = mParamType;
        }


        /// <summary>
        /// Initializes the default values.
        /// </summary>
        protected void Init()
        {
            // A parameterless attribute has type None, so Apply writes a null argument unless
            // ParamType is set.
            ParamType = enCAttributeEditorComponentParamType.None;
            ComponentID = 0;
        }


        /// <summary>
        /// Applies the specified me.
        /// </summary>
        /// <param name="param">The param.</param>
        /// <param name="methodParam">The method parameter.</param>
        /// <param name="val">The value.</param>
        public virtual void Apply(CControllerAttributeParam param, ParameterInfo methodParam, object val = null)
        {
            // With no parameter object, nothing is applied.
            if (param != null)
            {
                // argument to be passed when invoking the controller
                JToken jsonData = null;

                // process the data
                switch (ParamType)
                {
                    case enCAttributeEditorComponentParamType.CanAdmin:
                    case enCAttributeEditorComponentParamType.EditorGroupClassificationID:
                    case enCAttributeEditorComponentParamType.EditorGroupComponentID:
                    case enCAttributeEditorComponentParamType.EditorGroupPlatformID:

                        // For these four parameter types, the supplied value is converted to JSON
                        // and passed as the argument.
                        jsonData = JToken.FromObject(val);
                        break;

                    default:

                        break;
                }

                // The entry is keyed by the method parameter's name and overwrites any argument
                // already given under that name. For every other parameter type, including the
                // default None, the argument is set to null.
                param.Arguments[methodParam.Name] = jsonData;
            }
        }
    }
}
