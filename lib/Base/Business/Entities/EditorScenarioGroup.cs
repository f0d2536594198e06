using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Scenario group of the scenario editor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorScenarioGroup
    {
        [DataMember]
        public int GroupID { get; set; }

        [DataMember]
        public int? CategoryID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CEEditorScenarioGroup.
    /// </summary>
    [Serializable]
    public class CEEditorScenarioGroups : CEntityListBase<CEEditorScenarioGroup>
    {
    }

    /// <summary>
    /// Columns of CEEditorScenarioGroup.
    /// </summary>
    public enum enColEditorScenarioGroup
    {
        None,
        GroupID,
        CategoryID,
        Name,
        DisplayOrder,
        NIL
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorScenarioGroup" table.
    /// </summary>
    public class CSCEditorScenarioGroup : CSCBase<CSCEditorScenarioGroup, CEEditorScenarioGroup, CEEditorScenarioGroups, enColEditorScenarioGroup>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEEditorScenarioGroup GetByPrimaryKey(int GroupID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(GroupID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorScenarioGroups GetByForeignKey(int? CategoryID = 0, enColEditorScenarioGroup SortColumn = enColEditorScenarioGroup.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CategoryID", CategoryID);
        }
    }
}
