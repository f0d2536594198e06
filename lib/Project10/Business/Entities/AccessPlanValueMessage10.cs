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
    /// Access plan value message of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanValueMessage10
    {
        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public bool IncludeInSummary { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? EvidenceAcceptanceLevelID { get; set; }

        [DataMember]
        public string EvidenceGap { get; set; }

        [DataMember]
        public int? PriceImportanceLevelID { get; set; }

        [DataMember]
        public int? AccessImportanceLevelID { get; set; }

        [DataMember]
        public int? ReimbursementImportanceLevelID { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// CEAccessPlanValueMessage10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanValueMessage10_JSON : CEAccessPlanValueMessage10
    {
    }

    /// <summary>
    /// List of CEAccessPlanValueMessage10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanValueMessage10s : CEntityListBase<CEAccessPlanValueMessage10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanValueMessage10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanValueMessage10
    {
        None,
        ValueMessageID,
        OrderNo,
        IncludeInSummary,
        Name,
        EvidenceAcceptanceLevelID,
        EvidenceGap,
        PriceImportanceLevelID,
        AccessImportanceLevelID,
        ReimbursementImportanceLevelID,
        DateAdded,
        AccessPlanID,
        IsActive
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanValueMessage10" table.
    /// </summary>
    public class CSCAccessPlanValueMessage10 : CSCBase<CSCAccessPlanValueMessage10, CEAccessPlanValueMessage10, CEAccessPlanValueMessage10s, enColAccessPlanValueMessage10>
    {
        /// <summary>The access plan value messages that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanValueMessage10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, int Filter2 = -1, int Filter3 = -1, int Filter4 = -1, int IncludeInSummary = -1, enColAccessPlanValueMessage10 SortColumn = enColAccessPlanValueMessage10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "IncludeInSummary", IncludeInSummary < 0 ? null : (object)(IncludeInSummary == 1));
        }

        /// <summary>Inserts or updates the access plan value message; returns it with its key.</summary>
        public CEAccessPlanValueMessage10 Save(CEAppSettings appSettings, CEAccessPlanValueMessage10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan value message with this key, or null.</summary>
        public CEAccessPlanValueMessage10 GetByPrimaryKey(int AccessPlanValueMessageID)
        {
            return GetByPrimaryKeyBase(AccessPlanValueMessageID, false);
        }

        /// <summary>Deletes the access plan value message; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanValueMessage10 item)
        {
            return DeleteBase(item);
        }
    }
}
