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
    /// Access plan status history of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStatusHistory10
    {
        [DataMember]
        public int AccessPlanStatusHistoryID { get; set; }

        [DataMember]
        public DateTime LastUpdated { get; set; }

        [DataMember]
        public string PlanCountryName { get; set; }

        [DataMember]
        public string StatusIDName { get; set; }

        [DataMember]
        public bool StatusIsActive { get; set; }

        [DataMember]
        public string UserDisplayName { get; set; }

        [DataMember]
        public int StatusID { get; set; }

        [DataMember]
        public string StatusBannerHex { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public int RegionID { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanStatusHistory10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanStatusHistory10s : CEntityListBase<CEAccessPlanStatusHistory10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanStatusHistory10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanStatusHistory10
    {
        None,
        AccessPlanStatusHistoryID,
        LastUpdated,
        PlanCountryName,
        StatusIDName,
        StatusIsActive,
        UserDisplayName,
        StatusID,
        StatusBannerHex,
        AccessPlanID,
        RegionID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanStatusHistory10" table.
    /// </summary>
    public class CSCAccessPlanStatusHistory10 : CSCBase<CSCAccessPlanStatusHistory10, CEAccessPlanStatusHistory10, CEAccessPlanStatusHistory10s, enColAccessPlanStatusHistory10>
    {
        /// <summary>The access plan status historys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanStatusHistory10s GetByForeignKey(int AccessPlanID = 0, int StatusID = 0, int RegionID = 0, int FilterPlanIsArchived = -1, int Days = 0, DateTime FromDate = default(DateTime), DateTime lcFilterMaxDate = default(DateTime), enColAccessPlanStatusHistory10 SortColumn = enColAccessPlanStatusHistory10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "StatusID", StatusID, "RegionID", RegionID);
        }
    }
}
