using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Criteria of an editor group in its place.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorGroupCriteria
    {
        [DataMember]
        public int EditorGroupCriteriaID { get; set; }

        [DataMember]
        public int EditorGroupID { get; set; }

        [DataMember]
        public int EditorCriteriaID { get; set; }

        [DataMember]
        public int? EditorForeignTypeID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public CEEditorCriteria TempEditorCriteriaItem { get; set; }
    }

    /// <summary>
    /// CEEditorGroupCriteria as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorGroupCriteria_JSON : CEEditorGroupCriteria
    {
    }

    /// <summary>
    /// List of CEEditorGroupCriteria.
    /// </summary>
    [Serializable]
    public class CEEditorGroupCriterias : CEntityListBase<CEEditorGroupCriteria>
    {
    }

    /// <summary>
    /// Columns of CEEditorGroupCriteria.
    /// </summary>
    public enum enColEditorGroupCriteria
    {
        None,
        EditorGroupCriteriaID,
        EditorGroupID,
        EditorCriteriaID,
        EditorForeignTypeID,
        DisplayOrder,
        DisplayOrderASC_CaseInsensitiveNameASC
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorGroupCriteria" table.
    /// </summary>
    public class CSCEditorGroupCriteria : CSCBase<CSCEditorGroupCriteria, CEEditorGroupCriteria, CEEditorGroupCriterias, enColEditorGroupCriteria>
    {
        /// <summary>The link of the group and criteria, or null.</summary>
        public CEEditorGroupCriteria GetByPrimaryKey(int EditorGroupID, int EditorCriteriaID)
        {
            return GetByForeignKey(EditorGroupID, EditorCriteriaID).FirstOrDefault();
        }

        /// <summary>The criteria of the group, criteria and editor foreign type (0: any), in DisplayOrder unless another column is named.</summary>
        public CEEditorGroupCriterias GetByForeignKey(int EditorGroupID = 0, int EditorCriteriaID = 0, int FilterEditorForeignTypeID = 0, enColEditorGroupCriteria SortColumn = enColEditorGroupCriteria.DisplayOrderASC_CaseInsensitiveNameASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            object sort = SortColumn == enColEditorGroupCriteria.DisplayOrderASC_CaseInsensitiveNameASC ? enColEditorGroupCriteria.DisplayOrder : SortColumn;
            return GetByForeignKeyBase(sort, SortAscending, PageSize, PageNum, "EditorGroupID", EditorGroupID, "EditorCriteriaID", EditorCriteriaID, "EditorForeignTypeID", FilterEditorForeignTypeID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEEditorGroupCriteria Save(CEAppSettings appSettings, CEEditorGroupCriteria item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Saves the new DisplayOrder of each item (1, 2, ... in the order given).</summary>
        public CEEditorGroupCriteria[] SaveReorder(CEAppSettings appSettings, CEEditorGroupCriteria[] items, string comment = "")
        {
            for (int i = 0; i < items.Length; i++)
            {
                CEEditorGroupCriteria stored = GetByPrimaryKey(items[i].EditorGroupID, items[i].EditorCriteriaID) ?? items[i];
                stored.DisplayOrder = i + 1;
                items[i].DisplayOrder = i + 1;
                SaveBase(stored, false);
            }
            return items;
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEEditorGroupCriteria item)
        {
            return DeleteBase(item);
        }
    }
}
