using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Editor criteria.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorCriteria
    {
        [DataMember]
        public int EditorCriteriaID { get; set; }

        [DataMember]
        public int? EditorForeignTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsEditable { get; set; }

        [DataMember]
        public bool CanDelete { get; set; }

        [DataMember]
        public CEEditorCriteriaFiles CriteriaFiles { get; set; }

        [DataMember]
        public CEEditorCriteriaPlatforms CriteriaPlatforms { get; set; }

        [DataMember]
        public CEEditorCriteriaValueMessages CriteriaValueMessages { get; set; }
    }

    /// <summary>
    /// CEEditorCriteria as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorCriteria_JSON : CEEditorCriteria, IFileEntity
    {
        [DataMember]
        public bool IsDeepSaveEditorGroupCriteria { get; set; }

        [IgnoreDataMember]
        public string BaseUploadFolderPath { get; set; }

        [IgnoreDataMember]
        public string BaseDestinationFolderPath { get; set; }

        [IgnoreDataMember]
        public Func<string, string> CalculateMD5 { get; set; }

        /// <summary>The validation errors of the item (a name is required).</summary>
        public List<string> Validate(bool deepSave)
        {
            List<string> retVal = new List<string>();
            if (string.IsNullOrWhiteSpace(Name))
            {
                retVal.Add("Name is required.");
            }
            return retVal;
        }
    }

    /// <summary>
    /// List of CEEditorCriteria.
    /// </summary>
    [Serializable]
    public class CEEditorCriterias : CEntityListBase<CEEditorCriteria>
    {
    }

    /// <summary>
    /// Columns of CEEditorCriteria.
    /// </summary>
    public enum enColEditorCriteria
    {
        None,
        EditorCriteriaID,
        EditorForeignTypeID,
        Name,
        IsEditable,
        CanDelete,
        CaseInsensitiveNameASC
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorCriteria" table.
    /// </summary>
    public class CSCEditorCriteria : CSCBase<CSCEditorCriteria, CEEditorCriteria, CEEditorCriterias, enColEditorCriteria>
    {
        /// <summary>The criteria of the editor foreign type (0: any) and flags (-1: any); FilterEditorGroupID keeps those in the group, FilterPermissionEditorGroupID those the group may use.</summary>
        public CEEditorCriterias GetByForeignKey(int EditorForeignType_ID = 0, int IsEditable = -1, int CanDelete = -1, int FilterEditorGroupID = 0, int FilterPermissionEditorGroupID = 0, enColEditorCriteria SortColumn = enColEditorCriteria.CaseInsensitiveNameASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEEditorCriterias all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "EditorForeignTypeID", EditorForeignType_ID, "IsEditable", IsEditable < 0 ? null : (object)(IsEditable == 1), "CanDelete", CanDelete < 0 ? null : (object)(CanDelete == 1));
            HashSet<int> inGroup = CriteriaIDs("EditorGroupCriteria", FilterEditorGroupID);
            HashSet<int> permitted = CriteriaIDs("EditorGroupForeignPermission", FilterPermissionEditorGroupID);
            return PageBase(all.Where(o => (inGroup == null || inGroup.Contains(o.EditorCriteriaID)) && (permitted == null || permitted.Contains(o.EditorCriteriaID))), PageSize, PageNum);
        }

        /// <summary>The keys of the criteria that the link table lists for the editor group; null for group 0 (any).</summary>
        private HashSet<int> CriteriaIDs(string linkTable, int editorGroupID)
        {
            if (editorGroupID == 0)
            {
                return null;
            }
            CEEditorCriterias linked = QueryBase("SELECT * FROM \"EditorCriteria\" WHERE \"EditorCriteriaID\" IN (SELECT \"EditorCriteriaID\" FROM \"" + linkTable + "\" WHERE \"EditorGroupID\" = @p0)", editorGroupID);
            return new HashSet<int>(linked.Select(o => o.EditorCriteriaID));
        }

        /// <summary>The criteria, or null when FilterEditorGroupID (0: any) does not hold it.</summary>
        public CEEditorCriteria GetByPrimaryKeyForEditorGroup(int EditorCriteriaID, int FilterEditorGroupID = 0, bool DeepLoad = false)
        {
            HashSet<int> inGroup = CriteriaIDs("EditorGroupCriteria", FilterEditorGroupID);
            return inGroup == null || inGroup.Contains(EditorCriteriaID) ? GetByPrimaryKeyBase(EditorCriteriaID, DeepLoad) : null;
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEEditorCriteria Save(CEAppSettings appSettings, CEEditorCriteria item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
