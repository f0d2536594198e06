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
        /// <summary>The access plan strategy price with this key, or null.</summary>
        public CEAccessPlanStrategyPrice10 GetByPrimaryKey(int AccessPlanStrategyPriceID)
        {
            return GetByPrimaryKeyBase(AccessPlanStrategyPriceID, false);
        }

        /// <summary>Inserts or updates the access plan strategy price; returns it with its key.</summary>
        public CEAccessPlanStrategyPrice10 Save(CEAppSettings appSettings, CEAccessPlanStrategyPrice10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
