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
    /// Access plan market cost of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanMarketCost10
    {
        [DataMember]
        public int AccessPlanMarketCostID { get; set; }

        [DataMember]
        public int CostYear { get; set; }

        [DataMember]
        public int MarketCostTypeID { get; set; }

        [DataMember]
        public decimal? Cost { get; set; }

        [DataMember]
        public decimal? AnnualGrowth { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanMarketCost10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanMarketCost10s : CEntityListBase<CEAccessPlanMarketCost10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanMarketCost10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanMarketCost10
    {
        None,
        AccessPlanMarketCostID,
        CostYear,
        MarketCostTypeID,
        Cost,
        AnnualGrowth,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanMarketCost10" table.
    /// </summary>
    public class CSCAccessPlanMarketCost10 : CSCBase<CSCAccessPlanMarketCost10, CEAccessPlanMarketCost10, CEAccessPlanMarketCost10s, enColAccessPlanMarketCost10>
    {
        /// <summary>The access plan market costs that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanMarketCost10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanMarketCost10 SortColumn = enColAccessPlanMarketCost10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan market cost; returns it with its key.</summary>
        public CEAccessPlanMarketCost10 Save(CEAppSettings appSettings, CEAccessPlanMarketCost10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
