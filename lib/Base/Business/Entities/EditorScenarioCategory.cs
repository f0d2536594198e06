using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Category of scenario groups.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorScenarioCategory
    {
        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public int? ReferenceComponentID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CEEditorScenarioCategory.
    /// </summary>
    [Serializable]
    public class CEEditorScenarioCategorys : CEntityListBase<CEEditorScenarioCategory>
    {
    }

    /// <summary>
    /// Columns of CEEditorScenarioCategory.
    /// </summary>
    public enum enColEditorScenarioCategory
    {
        None,
        CategoryID,
        ReferenceComponentID,
        Name,
        DisplayOrder,
        NIL
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorScenarioCategory" table.
    /// </summary>
    public class CSCEditorScenarioCategory : CSCBase<CSCEditorScenarioCategory, CEEditorScenarioCategory, CEEditorScenarioCategorys, enColEditorScenarioCategory>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorScenarioCategorys GetByForeignKey(int? ReferenceComponentID = 0, enColEditorScenarioCategory SortColumn = enColEditorScenarioCategory.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ReferenceComponentID", ReferenceComponentID);
        }
    }
}
