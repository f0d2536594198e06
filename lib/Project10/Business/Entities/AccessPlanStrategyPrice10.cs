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
    /// Access plan strategy price of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStrategyPrice10
    {
        [DataMember]
        public int AccessPlanStrategyPriceID { get; set; }

        /// <summary>The access plan it belongs to (one per plan).</summary>
        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public bool HasPriceInfluence { get; set; }

        [DataMember]
        public string PriceInfluence { get; set; }

        [DataMember]
        public bool HasNegotiationProcess { get; set; }

        [DataMember]
        public string NegotiationProcess { get; set; }

        [DataMember]
        public bool HasPublicListingMarket { get; set; }

        [DataMember]
        public string PublicListingMarket { get; set; }

        [DataMember]
        public bool HasRebate { get; set; }

        [DataMember]
        public string Rebate { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanStrategyPrice10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanStrategyPrice10s : CEntityListBase<CEAccessPlanStrategyPrice10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanStrategyPrice10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanStrategyPrice10
    {
        None,
        AccessPlanStrategyPriceID,
        HasPriceInfluence,
        PriceInfluence,
        HasNegotiationProcess,
        NegotiationProcess,
        HasPublicListingMarket,
        PublicListingMarket,
        HasRebate,
        Rebate
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanStrategyPrice10" table.
    /// </summary>
    public class CSCAccessPlanStrategyPrice10 : CSCBase<CSCAccessPlanStrategyPrice10, CEAccessPlanStrategyPrice10, CEAccessPlanStrategyPrice10s, enColAccessPlanStrategyPrice10>
    {
        /// <summary>The row of the access plan (one per plan), or null.</summary>
        public CEAccessPlanStrategyPrice10 GetByPrimaryKey(int AccessPlanID)
        {
            return AccessPlanID == 0 ? null : GetByForeignKeyBase(null, true, 0, 0, "AccessPlanID", AccessPlanID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the access plan strategy price; returns it with its key.</summary>
        public CEAccessPlanStrategyPrice10 Save(CEAppSettings appSettings, CEAccessPlanStrategyPrice10 item, string comment = "", bool deepSave = false)
        {
            // a new one replaces the plan's stored row
            CEAccessPlanStrategyPrice10 stored = item == null || item.AccessPlanStrategyPriceID != 0 ? null : GetByPrimaryKey(item.AccessPlanID);

            if (stored != null)
            {
                item.AccessPlanStrategyPriceID = stored.AccessPlanStrategyPriceID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
