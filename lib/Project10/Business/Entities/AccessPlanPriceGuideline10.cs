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
    /// Access plan price guideline of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPriceGuideline10
    {
        [DataMember]
        public int PriceGuidelineID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? ExpectedDateYear { get; set; }

        [DataMember]
        public short? ExpectedDateMonth { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanPriceGuideline10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPriceGuideline10_JSON : CEAccessPlanPriceGuideline10
    {
    }

    /// <summary>
    /// List of CEAccessPlanPriceGuideline10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPriceGuideline10s : CEntityListBase<CEAccessPlanPriceGuideline10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPriceGuideline10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPriceGuideline10
    {
        None,
        PriceGuidelineID,
        Name,
        ExpectedDateYear,
        ExpectedDateMonth,
        DateAdded,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPriceGuideline10" table.
    /// </summary>
    public class CSCAccessPlanPriceGuideline10 : CSCBase<CSCAccessPlanPriceGuideline10, CEAccessPlanPriceGuideline10, CEAccessPlanPriceGuideline10s, enColAccessPlanPriceGuideline10>
    {
        /// <summary>The access plan price guidelines that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanPriceGuideline10s GetByForeignKey(int AccessPlanID = 0, enColAccessPlanPriceGuideline10 SortColumn = enColAccessPlanPriceGuideline10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan price guideline; returns it with its key.</summary>
        public CEAccessPlanPriceGuideline10 Save(CEAppSettings appSettings, CEAccessPlanPriceGuideline10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan price guideline with this key, or null.</summary>
        public CEAccessPlanPriceGuideline10 GetByPrimaryKey(int AccessPlanPriceGuidelineID)
        {
            return GetByPrimaryKeyBase(AccessPlanPriceGuidelineID, false);
        }

        /// <summary>Deletes the access plan price guideline; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanPriceGuideline10 item)
        {
            return DeleteBase(item);
        }
    }
}
