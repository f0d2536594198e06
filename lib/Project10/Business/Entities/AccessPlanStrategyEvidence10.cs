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
    /// Access plan strategy evidence of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStrategyEvidence10
    {
        [DataMember]
        public int StrategyEvidenceID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public int PatientSegmentTypeStrategyID { get; set; }

        [DataMember]
        public int? ProductID { get; set; }

        [DataMember]
        public string CustomComparatorTreatment { get; set; }

        [DataMember]
        public string ProductIDName { get; set; }

        [DataMember]
        public CEAccessPlanStrategyEvidenceDetail10[] PlanStrategyEvidenceDetails { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanStrategyEvidence10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStrategyEvidence10_JSON : CEAccessPlanStrategyEvidence10
    {
    }

    /// <summary>
    /// List of CEAccessPlanStrategyEvidence10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanStrategyEvidence10s : CEntityListBase<CEAccessPlanStrategyEvidence10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanStrategyEvidence10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanStrategyEvidence10
    {
        None,
        StrategyEvidenceID,
        OrderNo,
        PatientSegmentTypeStrategyID,
        ProductID,
        CustomComparatorTreatment,
        ProductIDName,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanStrategyEvidence10" table.
    /// </summary>
    public class CSCAccessPlanStrategyEvidence10 : CSCBase<CSCAccessPlanStrategyEvidence10, CEAccessPlanStrategyEvidence10, CEAccessPlanStrategyEvidence10s, enColAccessPlanStrategyEvidence10>
    {
        /// <summary>The access plan strategy evidences that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanStrategyEvidence10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, int Filter2 = -1, enColAccessPlanStrategyEvidence10 SortColumn = enColAccessPlanStrategyEvidence10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan strategy evidence; returns it with its key.</summary>
        public CEAccessPlanStrategyEvidence10 Save(CEAppSettings appSettings, CEAccessPlanStrategyEvidence10 item, string comment = "", bool deepSave = false)
        {
            // the evidence's details belong to its plan
            foreach (CEAccessPlanStrategyEvidenceDetail10 child in item.PlanStrategyEvidenceDetails ?? new CEAccessPlanStrategyEvidenceDetail10[0])
            {
                child.AccessPlanID = item.AccessPlanID;
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan strategy evidence with this key, or null.</summary>
        public CEAccessPlanStrategyEvidence10 GetByPrimaryKey(int AccessPlanStrategyEvidenceID)
        {
            return GetByPrimaryKeyBase(AccessPlanStrategyEvidenceID, false);
        }

        /// <summary>Deletes the access plan strategy evidence; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanStrategyEvidence10 item)
        {
            return DeleteBase(item);
        }
    }
}
