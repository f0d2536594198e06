using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Content of a scenario section of a scenario group for a classification.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorScenarioGroupSectionContent
    {
        [DataMember]
        public int GroupSectionContentID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int ScenarioGroupID { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public string ContentHTML { get; set; }
    }

    /// <summary>
    /// CEEditorScenarioGroupSectionContent as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorScenarioGroupSectionContent_JSON : CEEditorScenarioGroupSectionContent
    {
    }

    /// <summary>
    /// List of CEEditorScenarioGroupSectionContent.
    /// </summary>
    [Serializable]
    public class CEEditorScenarioGroupSectionContents : CEntityListBase<CEEditorScenarioGroupSectionContent>
    {
    }

    /// <summary>
    /// Columns of CEEditorScenarioGroupSectionContent.
    /// </summary>
    public enum enColEditorScenarioGroupSectionContent
    {
        None,
        GroupSectionContentID,
        ClassificationID,
        ScenarioGroupID,
        SectionID,
        ContentHTML
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorScenarioGroupSectionContent" table.
    /// </summary>
    public class CSCEditorScenarioGroupSectionContent : CSCBase<CSCEditorScenarioGroupSectionContent, CEEditorScenarioGroupSectionContent, CEEditorScenarioGroupSectionContents, enColEditorScenarioGroupSectionContent>
    {
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEEditorScenarioGroupSectionContent Save(CEAppSettings appSettings, CEEditorScenarioGroupSectionContent item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
