using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Access plan strategy evidence detail of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStrategyEvidenceDetail10
    {
        [DataMember]
        public int AccessPlanStrategyEvidenceDetailID { get; set; }

        /// <summary>
        /// Nullable, as is ReferenceID: a detail may have no evidence type or reference.
        /// </summary>
        [DataMember]
        public int? EvidenceTypeID { get; set; }

        [DataMember]
        public int? ReferenceID { get; set; }

        [DataMember]
        public int StrategyEvidenceID { get; set; }

        [DataMember]
        public int PlanEvidenceGroupID { get; set; }

        [DataMember]
        public bool IsLocal { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanStrategyEvidenceDetail10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanStrategyEvidenceDetail10s : CEntityListBase<CEAccessPlanStrategyEvidenceDetail10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanStrategyEvidenceDetail10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanStrategyEvidenceDetail10
    {
        /// <summary>
        /// None is the default SortColumn and names no property.
        /// </summary>
        None,
        AccessPlanStrategyEvidenceDetailID,
        EvidenceTypeID,
        ReferenceID,
        StrategyEvidenceID,
        PlanEvidenceGroupID,
        IsLocal,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanStrategyEvidenceDetail10" table.
    /// </summary>
    public class CSCAccessPlanStrategyEvidenceDetail10 : CSCBase<CSCAccessPlanStrategyEvidenceDetail10, CEAccessPlanStrategyEvidenceDetail10, CEAccessPlanStrategyEvidenceDetail10s, enColAccessPlanStrategyEvidenceDetail10>
    {
        /// <summary>The access plan strategy evidence details that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanStrategyEvidenceDetail10s GetByForeignKey(int Filter0 = -1, int Filter1 = -1, int Filter2 = -1, int Filter3 = -1, int AccessPlanID = 0, enColAccessPlanStrategyEvidenceDetail10 SortColumn = enColAccessPlanStrategyEvidenceDetail10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Filter0 to Filter3 map, in this order, to EvidenceTypeID, ReferenceID,
            // StrategyEvidenceID and PlanEvidenceGroupID; AccessPlanID comes last and defaults to
            // 0, not -1 like the numbered filters.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "EvidenceTypeID", Filter0, "ReferenceID", Filter1, "StrategyEvidenceID", Filter2, "PlanEvidenceGroupID", Filter3, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan strategy evidence detail; returns it with its key.</summary>
        public CEAccessPlanStrategyEvidenceDetail10 Save(CEAppSettings appSettings, CEAccessPlanStrategyEvidenceDetail10 item, string comment = "", bool deepSave = false)
        {
            // Only the item and deepSave reach SaveBase; appSettings and comment stay here.
            return SaveBase(item, deepSave);
        }
    }
}
