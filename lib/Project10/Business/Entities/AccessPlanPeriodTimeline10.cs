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
    /// Access plan period timeline of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPeriodTimeline10
    {
        [DataMember]
        public int AccessPlanPeriodTimelineID { get; set; }

        [DataMember]
        public int PeriodTypeID { get; set; }

        [DataMember]
        public int? StartYear { get; set; }

        [DataMember]
        public int? EndYear { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanPeriodTimeline10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPeriodTimeline10s : CEntityListBase<CEAccessPlanPeriodTimeline10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPeriodTimeline10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPeriodTimeline10
    {
        None,
        AccessPlanPeriodTimelineID,
        PeriodTypeID,
        StartYear,
        EndYear,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPeriodTimeline10" table.
    /// </summary>
    public class CSCAccessPlanPeriodTimeline10 : CSCBase<CSCAccessPlanPeriodTimeline10, CEAccessPlanPeriodTimeline10, CEAccessPlanPeriodTimeline10s, enColAccessPlanPeriodTimeline10>
    {
        /// <summary>The access plan period timelines that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanPeriodTimeline10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanPeriodTimeline10 SortColumn = enColAccessPlanPeriodTimeline10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan period timeline; returns it with its key.</summary>
        public CEAccessPlanPeriodTimeline10 Save(CEAppSettings appSettings, CEAccessPlanPeriodTimeline10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
