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
    /// Access plan payer market of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPayerMarket10
    {
        [DataMember]
        public int AccessPlanPayerMarketID { get; set; }

        [DataMember]
        public int PlanPayerMarketQuestionTypeID { get; set; }

        /// <summary>
        /// Nullable, so a row can hold neither true nor false.
        /// </summary>
        [DataMember]
        public bool? HasExplanation { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanPayerMarket10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPayerMarket10s : CEntityListBase<CEAccessPlanPayerMarket10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPayerMarket10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPayerMarket10
    {
        /// <summary>
        /// None is the default SortColumn and names no property; the other members share their
        /// property's name.
        /// </summary>
        None,
        AccessPlanPayerMarketID,
        PlanPayerMarketQuestionTypeID,
        HasExplanation,
        Description,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPayerMarket10" table.
    /// </summary>
    public class CSCAccessPlanPayerMarket10 : CSCBase<CSCAccessPlanPayerMarket10, CEAccessPlanPayerMarket10, CEAccessPlanPayerMarket10s, enColAccessPlanPayerMarket10>
    {
        /// <summary>Inserts or updates the access plan payer market; returns it with its key.</summary>
        public CEAccessPlanPayerMarket10 Save(CEAppSettings appSettings, CEAccessPlanPayerMarket10 item, string comment = "", bool deepSave = false)
        {
            // Only the item and deepSave reach SaveBase; appSettings and comment stay here.
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan payer markets that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanPayerMarket10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanPayerMarket10 SortColumn = enColAccessPlanPayerMarket10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Each column name is paired with the value after it, in order, so Filter1 filters on
            // PlanPayerMarketQuestionTypeID.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "PlanPayerMarketQuestionTypeID", Filter1);
        }
    }
}
