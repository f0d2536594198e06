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
    /// Access plan ambition price of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanAmbitionPrice10
    {
        [DataMember]
        public int AccessPlanAmbitionPriceID { get; set; }

        /// <summary>The access plan it belongs to (one per plan).</summary>
        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public decimal? Price { get; set; }

        [DataMember]
        public decimal? NetPrice { get; set; }

        [DataMember]
        public string Conditions { get; set; }

        [DataMember]
        public string Likelihood { get; set; }

        [DataMember]
        public bool IsProductAvailableLaunch { get; set; }

        [DataMember]
        public double? ProjectedDiscount { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanAmbitionPrice10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanAmbitionPrice10s : CEntityListBase<CEAccessPlanAmbitionPrice10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanAmbitionPrice10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanAmbitionPrice10
    {
        None,
        AccessPlanAmbitionPriceID,
        Price,
        NetPrice,
        Conditions,
        Likelihood,
        IsProductAvailableLaunch,
        ProjectedDiscount
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanAmbitionPrice10" table.
    /// </summary>
    public class CSCAccessPlanAmbitionPrice10 : CSCBase<CSCAccessPlanAmbitionPrice10, CEAccessPlanAmbitionPrice10, CEAccessPlanAmbitionPrice10s, enColAccessPlanAmbitionPrice10>
    {
        /// <summary>The row of the access plan (one per plan), or null.</summary>
        public CEAccessPlanAmbitionPrice10 GetByPrimaryKey(int AccessPlanID)
        {
            return AccessPlanID == 0 ? null : GetByForeignKeyBase(null, true, 0, 0, "AccessPlanID", AccessPlanID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the access plan ambition price; returns it with its key.</summary>
        public CEAccessPlanAmbitionPrice10 Save(CEAppSettings appSettings, CEAccessPlanAmbitionPrice10 item, string comment = "", bool deepSave = false)
        {
            // a new one replaces the plan's stored row
            CEAccessPlanAmbitionPrice10 stored = item == null || item.AccessPlanAmbitionPriceID != 0 ? null : GetByPrimaryKey(item.AccessPlanID);

            if (stored != null)
            {
                item.AccessPlanAmbitionPriceID = stored.AccessPlanAmbitionPriceID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
