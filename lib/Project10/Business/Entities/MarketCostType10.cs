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
    /// Market cost type of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEMarketCostType10
    {
        [DataMember]
        public int MarketCostTypeID { get; set; }

        [DataMember]
        public string ChargeTypeFilter { get; set; }
    }

    /// <summary>
    /// List of CEMarketCostType10.
    /// </summary>
    [Serializable]
    public class CEMarketCostType10s : CEntityListBase<CEMarketCostType10>
    {
    }

    /// <summary>
    /// Columns of CEMarketCostType10, for sorting and filtering.
    /// </summary>
    public enum enColMarketCostType10
    {
        None,
        MarketCostTypeID,
        ChargeTypeFilter
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "MarketCostType10" table.
    /// </summary>
    public class CSCMarketCostType10 : CSCBase<CSCMarketCostType10, CEMarketCostType10, CEMarketCostType10s, enColMarketCostType10>
    {
        /// <summary>The market cost types that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEMarketCostType10s GetByForeignKey(enColMarketCostType10 SortColumn = enColMarketCostType10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
