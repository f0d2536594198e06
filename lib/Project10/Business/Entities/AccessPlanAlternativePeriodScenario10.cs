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
    /// Access plan alternative period scenario of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanAlternativePeriodScenario10
    {
        [DataMember]
        public int PlanPeriodScenarioID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public int PeriodTypeID { get; set; }

        [DataMember]
        public string Issues { get; set; }

        [DataMember]
        public int? OccurrenceProbabilityTypeID { get; set; }

        [DataMember]
        public string MarketImpact { get; set; }

        [DataMember]
        public string PriceImpact { get; set; }

        [DataMember]
        public string VolumeImpact { get; set; }

        [DataMember]
        public string UptakeSalesImpact { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        /// <summary>Clears what the user entered, keeping the item's keys and kind.</summary>
        public void RestoreDefaults()
        {
            Issues = null;
            OccurrenceProbabilityTypeID = null;
            MarketImpact = null;
            PriceImpact = null;
            VolumeImpact = null;
            UptakeSalesImpact = null;
        }
    }

    /// <summary>
    /// CEAccessPlanAlternativePeriodScenario10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanAlternativePeriodScenario10_JSON : CEAccessPlanAlternativePeriodScenario10
    {
    }

    /// <summary>
    /// List of CEAccessPlanAlternativePeriodScenario10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanAlternativePeriodScenario10s : CEntityListBase<CEAccessPlanAlternativePeriodScenario10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanAlternativePeriodScenario10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanAlternativePeriodScenario10
    {
        None,
        PlanPeriodScenarioID,
        OrderNo,
        PeriodTypeID,
        Issues,
        OccurrenceProbabilityTypeID,
        MarketImpact,
        PriceImpact,
        VolumeImpact,
        UptakeSalesImpact,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanAlternativePeriodScenario10" table.
    /// </summary>
    public class CSCAccessPlanAlternativePeriodScenario10Base : CSCBase<CSCAccessPlanAlternativePeriodScenario10, CEAccessPlanAlternativePeriodScenario10, CEAccessPlanAlternativePeriodScenario10s, enColAccessPlanAlternativePeriodScenario10>
    {
        /// <summary>Inserts or updates the access plan alternative period scenario; returns it with its key.</summary>
        public CEAccessPlanAlternativePeriodScenario10 Save(CEAppSettings appSettings, CEAccessPlanAlternativePeriodScenario10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan alternative period scenario with this key, or null.</summary>
        public CEAccessPlanAlternativePeriodScenario10 GetByPrimaryKey(int AccessPlanAlternativePeriodScenarioID)
        {
            return GetByPrimaryKeyBase(AccessPlanAlternativePeriodScenarioID, false);
        }

        /// <summary>Deletes the access plan alternative period scenario; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanAlternativePeriodScenario10 item)
        {
            return DeleteBase(item);
        }

        /// <summary>The access plan alternative period scenarios that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanAlternativePeriodScenario10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, int Filter2 = -1, enColAccessPlanAlternativePeriodScenario10 SortColumn = enColAccessPlanAlternativePeriodScenario10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }
    }

    /// <summary>
    /// Client of the "AccessPlanAlternativePeriodScenario10" table.
    /// </summary>
    public class CSCAccessPlanAlternativePeriodScenario10 : CSCAccessPlanAlternativePeriodScenario10Base
    {
    }
}
