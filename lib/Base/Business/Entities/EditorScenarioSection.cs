using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Section of the scenario editor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorScenarioSection
    {
        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsEditable { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CEEditorScenarioSection.
    /// </summary>
    [Serializable]
    public class CEEditorScenarioSections : CEntityListBase<CEEditorScenarioSection>
    {
    }

    /// <summary>
    /// Columns of CEEditorScenarioSection.
    /// </summary>
    public enum enColEditorScenarioSection
    {
        None,
        SectionID,
        Name,
        IsEditable,
        DisplayOrder,
        NIL
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorScenarioSection" table.
    /// </summary>
    public class CSCEditorScenarioSection : CSCBase<CSCEditorScenarioSection, CEEditorScenarioSection, CEEditorScenarioSections, enColEditorScenarioSection>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorScenarioSections GetByForeignKey(int IsEditable = -1, enColEditorScenarioSection SortColumn = enColEditorScenarioSection.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "IsEditable", IsEditable < 0 ? null : (object)(IsEditable == 1));
        }
    }
}
