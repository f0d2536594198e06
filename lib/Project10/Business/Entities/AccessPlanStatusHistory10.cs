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
            CEAccessPlanStatusHistory10s retVal = GetByForeignKeyBase(SortColumn, SortAscending, Days == 1 ? 0 : PageSize, PageNum, "AccessPlanID", AccessPlanID, "StatusID", StatusID, "RegionID", RegionID);

            // Days 1: a date range from FromDate up to (not including) lcFilterMaxDate; a bound left at 1900-01-01 is open
            if (Days == 1)
            {
                retVal = PageBase(retVal.Where(o => o.LastUpdated >= FromDate && (lcFilterMaxDate.Year <= 1900 || o.LastUpdated < lcFilterMaxDate)), PageSize, PageNum);
            }

            CEStatus10s statuses = CSCStatus10.Instance().GetAll();
            foreach (CEAccessPlanStatusHistory10 item in retVal)
            {
                CEStatus10 status = statuses.FirstOrDefault(o => o.StatusID == item.StatusID);
                item.StatusIDName = status == null ? null : status.Name;
                item.StatusBannerHex = status == null ? null : status.BannerHex;
                item.StatusIsActive = status != null && status.IsActive;
            }

            return retVal;
        }

        /// <summary>Inserts or updates the status history row; returns it with its key.</summary>
        public CEAccessPlanStatusHistory10 Save(CEAccessPlanStatusHistory10 item)
        {
            return SaveBase(item, false);
        }
    }
}
