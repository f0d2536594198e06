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
    /// Access plan period scenario of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPeriodScenario10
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
    }

    /// <summary>
    /// CEAccessPlanPeriodScenario10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPeriodScenario10_JSON : CEAccessPlanPeriodScenario10
    {
    }

    /// <summary>
    /// List of CEAccessPlanPeriodScenario10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPeriodScenario10s : CEntityListBase<CEAccessPlanPeriodScenario10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPeriodScenario10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPeriodScenario10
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
    /// Client of the "AccessPlanPeriodScenario10" table.
    /// </summary>
    public class CSCAccessPlanPeriodScenario10 : CSCBase<CSCAccessPlanPeriodScenario10, CEAccessPlanPeriodScenario10, CEAccessPlanPeriodScenario10s, enColAccessPlanPeriodScenario10>
    {
        /// <summary>The access plan period scenarios that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanPeriodScenario10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, int Filter2 = -1, enColAccessPlanPeriodScenario10 SortColumn = enColAccessPlanPeriodScenario10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan period scenario; returns it with its key.</summary>
        public CEAccessPlanPeriodScenario10 Save(CEAppSettings appSettings, CEAccessPlanPeriodScenario10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan period scenario with this key, or null.</summary>
        public CEAccessPlanPeriodScenario10 GetByPrimaryKey(int AccessPlanPeriodScenarioID)
        {
            return GetByPrimaryKeyBase(AccessPlanPeriodScenarioID, false);
        }

        /// <summary>Deletes the access plan period scenario; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanPeriodScenario10 item)
        {
            return DeleteBase(item);
        }
    }
}
