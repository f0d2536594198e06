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
    /// Access plan alternative period timeline of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanAlternativePeriodTimeline10
    {
        [DataMember]
        public int AccessPlanAlternativePeriodTimelineID { get; set; }

        [DataMember]
        public int PeriodTypeID { get; set; }

        [DataMember]
        public int? StartYear { get; set; }

        [DataMember]
        public int? EndYear { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        /// <summary>Clears what the user entered, keeping the item's keys and kind.</summary>
        public void RestoreDefaults()
        {
            StartYear = null;
            EndYear = null;
        }
    }

    /// <summary>
    /// List of CEAccessPlanAlternativePeriodTimeline10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanAlternativePeriodTimeline10s : CEntityListBase<CEAccessPlanAlternativePeriodTimeline10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanAlternativePeriodTimeline10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanAlternativePeriodTimeline10
    {
        None,
        AccessPlanAlternativePeriodTimelineID,
        PeriodTypeID,
        StartYear,
        EndYear,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanAlternativePeriodTimeline10" table.
    /// </summary>
    public class CSCAccessPlanAlternativePeriodTimeline10Base : CSCBase<CSCAccessPlanAlternativePeriodTimeline10, CEAccessPlanAlternativePeriodTimeline10, CEAccessPlanAlternativePeriodTimeline10s, enColAccessPlanAlternativePeriodTimeline10>
    {
        /// <summary>Inserts or updates the access plan alternative period timeline; returns it with its key.</summary>
        public CEAccessPlanAlternativePeriodTimeline10 Save(CEAppSettings appSettings, CEAccessPlanAlternativePeriodTimeline10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan alternative period timelines that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanAlternativePeriodTimeline10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanAlternativePeriodTimeline10 SortColumn = enColAccessPlanAlternativePeriodTimeline10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }
    }

    /// <summary>
    /// Client of the "AccessPlanAlternativePeriodTimeline10" table.
    /// </summary>
    public class CSCAccessPlanAlternativePeriodTimeline10 : CSCAccessPlanAlternativePeriodTimeline10Base
    {
    }
}
