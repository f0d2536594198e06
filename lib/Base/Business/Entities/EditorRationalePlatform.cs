/*
 * Defines the link row between a rationale and a platform, which also carries classification,
 * scenario group and situation keys and two order fields. The file also declares its list type, a
 * column enum and a table client. The client exposes only GetByForeignKey, which filters on any of
 * the five keys and sorts by PlatformOrder by default.
 */
using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Platform of a rationale.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorRationalePlatform
    {
        [DataMember]
        public int RationalePlatformID { get; set; }

        [DataMember]
        public int RationaleID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int ScenarioGroupID { get; set; }

        [DataMember]
        public int SituationID { get; set; }

        /// <summary>
        /// PlatformOrder is the column that the client's default sort resolves to.
        /// </summary>
        [DataMember]
        public int PlatformOrder { get; set; }

        [DataMember]
        public int RationaleOrder { get; set; }
    }

    /// <summary>
    /// List of CEEditorRationalePlatform.
    /// </summary>
    [Serializable]
    public class CEEditorRationalePlatforms : CEntityListBase<CEEditorRationalePlatform>
    {
    }

    /// <summary>
    /// Columns of CEEditorRationalePlatform.
    /// </summary>
    public enum enColEditorRationalePlatform
    {
        None,
        RationalePlatformID,
        RationaleID,
        PlatformID,
        ClassificationID,
        ScenarioGroupID,
        SituationID,
        PlatformOrder,
        RationaleOrder,
        /// <summary>
        /// This is a composite default sort value, not a column. GetByForeignKey replaces it with
        /// PlatformOrder before calling the base query.
        /// </summary>
        PlatformOrder_RationaleOrder_Ascending
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorRationalePlatform" table.
    /// </summary>
    public class CSCEditorRationalePlatform : CSCBase<CSCEditorRationalePlatform, CEEditorRationalePlatform, CEEditorRationalePlatforms, enColEditorRationalePlatform>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorRationalePlatforms GetByForeignKey(int RationaleID = 0, int PlatformID = 0, int ClassificationID = 0, int ScenarioGroupID = 0, int SituationID = 0, enColEditorRationalePlatform SortColumn = enColEditorRationalePlatform.PlatformOrder_RationaleOrder_Ascending, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // For example, a call with no SortColumn sends PlatformOrder ascending, while passing
            // RationaleOrder sends RationaleOrder unchanged.
            object sort = SortColumn == enColEditorRationalePlatform.PlatformOrder_RationaleOrder_Ascending ? enColEditorRationalePlatform.PlatformOrder : SortColumn;
            // Filter names and values alternate in the argument list, in the same order as the
            // method's parameters.
            return GetByForeignKeyBase(sort, SortAscending, PageSize, PageNum, "RationaleID", RationaleID, "PlatformID", PlatformID, "ClassificationID", ClassificationID, "ScenarioGroupID", ScenarioGroupID, "SituationID", SituationID);
        }
    }
}
