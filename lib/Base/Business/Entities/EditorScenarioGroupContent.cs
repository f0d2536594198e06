using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Content of a scenario group for a classification.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorScenarioGroupContent
    {
        [DataMember]
        public int GroupContentID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int ScenarioGroupID { get; set; }

        [DataMember]
        public int EditorGroupID { get; set; }

        [DataMember]
        public string ContentHTML { get; set; }
    }

    /// <summary>
    /// CEEditorScenarioGroupContent as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorScenarioGroupContent_JSON : CEEditorScenarioGroupContent
    {
    }

    /// <summary>
    /// List of CEEditorScenarioGroupContent.
    /// </summary>
    [Serializable]
    public class CEEditorScenarioGroupContents : CEntityListBase<CEEditorScenarioGroupContent>
    {
    }

    /// <summary>
    /// Columns of CEEditorScenarioGroupContent.
    /// </summary>
    public enum enColEditorScenarioGroupContent
    {
        None,
        GroupContentID,
        ClassificationID,
        ScenarioGroupID,
        EditorGroupID,
        ContentHTML,
        NIL
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorScenarioGroupContent" table.
    /// </summary>
    public class CSCEditorScenarioGroupContent : CSCBase<CSCEditorScenarioGroupContent, CEEditorScenarioGroupContent, CEEditorScenarioGroupContents, enColEditorScenarioGroupContent>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorScenarioGroupContents GetByForeignKey(int ClassificationID = 0, int ScenarioGroupID = 0, int EditorGroupID = 0, enColEditorScenarioGroupContent SortColumn = enColEditorScenarioGroupContent.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ClassificationID", ClassificationID, "ScenarioGroupID", ScenarioGroupID, "EditorGroupID", EditorGroupID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEEditorScenarioGroupContent Save(CEAppSettings appSettings, CEEditorScenarioGroupContent item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
