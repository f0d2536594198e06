/*
 * Holds one evidence-market row of an access plan: its primary and secondary comparator products,
 * with a key and plan id. A table client reads a row by key and saves it. The properties are data
 * members, so they travel through data contract serialization, and the column enum lists the same
 * twelve properties in the same order after None. Both client methods pass straight to the CSCBase
 * helpers.
 */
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
    /// Access plan strategy evidence market of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStrategyEvidenceMarket10
    {
        [DataMember]
        public int AccessPlanStrategyEvidenceMarketID { get; set; }

        /// <summary>
        /// Nullable, so a row can hold no primary product id; the Secondary fields below mirror
        /// these Primary ones field for field.
        /// </summary>
        [DataMember]
        public int? PrimaryProductID { get; set; }

        [DataMember]
        public string PrimaryCustomComparatorTreatment { get; set; }

        /// <summary>
        /// Nothing in this file fills the name from the id; it is saved and read as the caller sets
        /// it.
        /// </summary>
        [DataMember]
        public string PrimaryProductIDName { get; set; }

        /// <summary>
        /// Set on its own; no code here ties it to whether SecondaryProductID has a value.
        /// </summary>
        [DataMember]
        public bool HasSecondaryProduct { get; set; }

        [DataMember]
        public int? SecondaryProductID { get; set; }

        [DataMember]
        public string SecondaryCustomComparatorTreatment { get; set; }

        [DataMember]
        public string SecondaryProductIDName { get; set; }

        [DataMember]
        public bool HasCostEffectiveness { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public bool HasCustomPrimaryComparator { get; set; }

        [DataMember]
        public bool HasCustomSecondaryComparator { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanStrategyEvidenceMarket10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanStrategyEvidenceMarket10s : CEntityListBase<CEAccessPlanStrategyEvidenceMarket10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanStrategyEvidenceMarket10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanStrategyEvidenceMarket10
    {
        /// <summary>
        /// Value 0; the other clients in these files pass None as their default sort column.
        /// </summary>
        None,
        AccessPlanStrategyEvidenceMarketID,
        PrimaryProductID,
        PrimaryCustomComparatorTreatment,
        PrimaryProductIDName,
        HasSecondaryProduct,
        SecondaryProductID,
        SecondaryCustomComparatorTreatment,
        SecondaryProductIDName,
        HasCostEffectiveness,
        AccessPlanID,
        HasCustomPrimaryComparator,
        HasCustomSecondaryComparator
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanStrategyEvidenceMarket10" table.
    /// </summary>
    public class CSCAccessPlanStrategyEvidenceMarket10 : CSCBase<CSCAccessPlanStrategyEvidenceMarket10, CEAccessPlanStrategyEvidenceMarket10, CEAccessPlanStrategyEvidenceMarket10s, enColAccessPlanStrategyEvidenceMarket10>
    {
        /// <summary>The access plan strategy evidence market with this key, or null.</summary>
        public CEAccessPlanStrategyEvidenceMarket10 GetByPrimaryKey(int AccessPlanStrategyEvidenceMarketID)
        {
            // Passes false for deep load, where CSCAccessPlanSectionProgress10 lets the caller
            // choose.
            return GetByPrimaryKeyBase(AccessPlanStrategyEvidenceMarketID, false);
        }

        /// <summary>Inserts or updates the access plan strategy evidence market; returns it with its key.</summary>
        public CEAccessPlanStrategyEvidenceMarket10 Save(CEAppSettings appSettings, CEAccessPlanStrategyEvidenceMarket10 item, string comment = "", bool deepSave = false)
        {
            // Unlike the evidence client's Save, no child rows get the plan id first; the caller's
            // deepSave goes on unchanged.
            return SaveBase(item, deepSave);
        }
    }
}
