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
    /// Access plan price rbm timeline of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPriceRbmTimeline10
    {
        [DataMember]
        public int AccessPlanPriceRbmTimelineID { get; set; }

        /// <summary>The access plan it belongs to (one per plan).</summary>
        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public int MilestoneTypeID { get; set; }

        [DataMember]
        public int? TimeframeMonth { get; set; }

        [DataMember]
        public int? TimeframeYear { get; set; }

        [DataMember]
        public int? MarketAvailabilityMonth { get; set; }

        [DataMember]
        public int? MarketPublicPriceMonth { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanPriceRbmTimeline10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPriceRbmTimeline10s : CEntityListBase<CEAccessPlanPriceRbmTimeline10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPriceRbmTimeline10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPriceRbmTimeline10
    {
        None,
        AccessPlanPriceRbmTimelineID,
        MilestoneTypeID,
        TimeframeMonth,
        TimeframeYear,
        MarketAvailabilityMonth,
        MarketPublicPriceMonth,
        Comment
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPriceRbmTimeline10" table.
    /// </summary>
    public class CSCAccessPlanPriceRbmTimeline10 : CSCBase<CSCAccessPlanPriceRbmTimeline10, CEAccessPlanPriceRbmTimeline10, CEAccessPlanPriceRbmTimeline10s, enColAccessPlanPriceRbmTimeline10>
    {
        /// <summary>The row of the access plan (one per plan), or null.</summary>
        public CEAccessPlanPriceRbmTimeline10 GetByPrimaryKey(int AccessPlanID)
        {
            return AccessPlanID == 0 ? null : GetByForeignKeyBase(null, true, 0, 0, "AccessPlanID", AccessPlanID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the access plan price rbm timeline; returns it with its key.</summary>
        public CEAccessPlanPriceRbmTimeline10 Save(CEAppSettings appSettings, CEAccessPlanPriceRbmTimeline10 item, string comment = "", bool deepSave = false)
        {
            // a new one replaces the plan's stored row
            CEAccessPlanPriceRbmTimeline10 stored = item == null || item.AccessPlanPriceRbmTimelineID != 0 ? null : GetByPrimaryKey(item.AccessPlanID);

            if (stored != null)
            {
                item.AccessPlanPriceRbmTimelineID = stored.AccessPlanPriceRbmTimelineID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
