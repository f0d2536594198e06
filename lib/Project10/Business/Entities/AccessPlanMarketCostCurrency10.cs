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
    /// Access plan market cost currency of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanMarketCostCurrency10
    {
        [DataMember]
        public int AccessPlanMarketCostCurrencyID { get; set; }

        /// <summary>The access plan it belongs to (one per plan).</summary>
        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public string CurrencyIDName { get; set; }

        [DataMember]
        public int? CurrencyID { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanMarketCostCurrency10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanMarketCostCurrency10s : CEntityListBase<CEAccessPlanMarketCostCurrency10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanMarketCostCurrency10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanMarketCostCurrency10
    {
        None,
        AccessPlanMarketCostCurrencyID,
        CurrencyIDName,
        CurrencyID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanMarketCostCurrency10" table.
    /// </summary>
    public class CSCAccessPlanMarketCostCurrency10 : CSCBase<CSCAccessPlanMarketCostCurrency10, CEAccessPlanMarketCostCurrency10, CEAccessPlanMarketCostCurrency10s, enColAccessPlanMarketCostCurrency10>
    {
        /// <summary>The row of the access plan (one per plan), or null.</summary>
        public CEAccessPlanMarketCostCurrency10 GetByPrimaryKey(int AccessPlanID)
        {
            return AccessPlanID == 0 ? null : GetByForeignKeyBase(null, true, 0, 0, "AccessPlanID", AccessPlanID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the access plan market cost currency; returns it with its key.</summary>
        public CEAccessPlanMarketCostCurrency10 Save(CEAppSettings appSettings, CEAccessPlanMarketCostCurrency10 item, string comment = "", bool deepSave = false)
        {
            // a new one replaces the plan's stored row
            CEAccessPlanMarketCostCurrency10 stored = item == null || item.AccessPlanMarketCostCurrencyID != 0 ? null : GetByPrimaryKey(item.AccessPlanID);

            if (stored != null)
            {
                item.AccessPlanMarketCostCurrencyID = stored.AccessPlanMarketCostCurrencyID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
