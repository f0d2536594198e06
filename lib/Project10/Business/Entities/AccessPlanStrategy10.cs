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
    /// Access plan strategy of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStrategy10
    {
        [DataMember]
        public int StrategyID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public bool IncludeInSummary { get; set; }

        [DataMember]
        public string Issues { get; set; }

        [DataMember]
        public string Objectives { get; set; }

        [DataMember]
        public string Factors { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// CEAccessPlanStrategy10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStrategy10_JSON : CEAccessPlanStrategy10
    {
    }

    /// <summary>
    /// List of CEAccessPlanStrategy10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanStrategy10s : CEntityListBase<CEAccessPlanStrategy10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanStrategy10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanStrategy10
    {
        None,
        StrategyID,
        OrderNo,
        IncludeInSummary,
        Issues,
        Objectives,
        Factors,
        DateAdded,
        AccessPlanID,
        IsActive
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanStrategy10" table.
    /// </summary>
    public class CSCAccessPlanStrategy10 : CSCBase<CSCAccessPlanStrategy10, CEAccessPlanStrategy10, CEAccessPlanStrategy10s, enColAccessPlanStrategy10>
    {
        /// <summary>The access plan strategys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanStrategy10s GetByForeignKey(int AccessPlanID = 0, int IncludeInSummary = -1, enColAccessPlanStrategy10 SortColumn = enColAccessPlanStrategy10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "IncludeInSummary", IncludeInSummary < 0 ? null : (object)(IncludeInSummary == 1));
        }

        /// <summary>Inserts or updates the access plan strategy; returns it with its key.</summary>
        public CEAccessPlanStrategy10 Save(CEAppSettings appSettings, CEAccessPlanStrategy10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan strategy with this key, or null.</summary>
        public CEAccessPlanStrategy10 GetByPrimaryKey(int AccessPlanStrategyID)
        {
            return GetByPrimaryKeyBase(AccessPlanStrategyID, false);
        }

        /// <summary>Deletes the access plan strategy; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanStrategy10 item)
        {
            return DeleteBase(item);
        }
    }
}
