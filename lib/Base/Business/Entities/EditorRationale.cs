/*
 * Defines the rationale row of the scenario editor, its list type, a column enum and a table
 * client. The client reads one row by key, or filters by classification, scenario group, situation
 * and platform, and saves through the shared base methods. A rationale carries its platform links
 * as a nested CEEditorRationalePlatforms list.
 */
using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Rationale of the scenario editor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorRationale
    {
        [DataMember]
        public int RationaleID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int ScenarioGroupID { get; set; }

        [DataMember]
        public int SituationID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        /// <summary>
        /// RationaleSeqNo is the column that the client's default sort resolves to.
        /// </summary>
        [DataMember]
        public int RationaleSeqNo { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ContentHTML { get; set; }

        [DataMember]
        public object ExtDetail { get; set; }

        /// <summary>
        /// The nested platform links of the rationale, held in the list type declared with
        /// CEEditorRationalePlatform.
        /// </summary>
        [DataMember]
        public CEEditorRationalePlatforms RationalePlatforms { get; set; }
    }

    /// <summary>
    /// List of CEEditorRationale.
    /// </summary>
    [Serializable]
    public class CEEditorRationales : CEntityListBase<CEEditorRationale>
    {
    }

    /// <summary>
    /// Columns of CEEditorRationale.
    /// </summary>
    public enum enColEditorRationale
    {
        None,
        RationaleID,
        ClassificationID,
        ScenarioGroupID,
        SituationID,
        PlatformID,
        RationaleSeqNo,
        Name,
        ContentHTML,
        /// <summary>
        /// RationaleSeqNo_Ascending is not a table column. It is the default sort of
        /// GetByForeignKey, which maps it to RationaleSeqNo before querying.
        /// </summary>
        RationaleSeqNo_Ascending
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorRationale" table.
    /// </summary>
    public class CSCEditorRationale : CSCBase<CSCEditorRationale, CEEditorRationale, CEEditorRationales, enColEditorRationale>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEEditorRationale GetByPrimaryKey(int RationaleID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(RationaleID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorRationales GetByForeignKey(int ClassificationID = 0, int ScenarioGroupID = 0, int SituationID = 0, int PlatformID = 0, enColEditorRationale SortColumn = enColEditorRationale.RationaleSeqNo_Ascending, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The composite default is replaced by RationaleSeqNo, and any other column is passed
            // on unchanged. The enum is boxed into object for the base call.
            object sort = SortColumn == enColEditorRationale.RationaleSeqNo_Ascending ? enColEditorRationale.RationaleSeqNo : SortColumn;
            // Filters are passed as alternating column-name and value arguments, in the same order
            // as the method's parameters.
            return GetByForeignKeyBase(sort, SortAscending, PageSize, PageNum, "ClassificationID", ClassificationID, "ScenarioGroupID", ScenarioGroupID, "SituationID", SituationID, "PlatformID", PlatformID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEEditorRationale Save(CEAppSettings appSettings, CEEditorRationale item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
