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
    /// Access plan price rbm milestone of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPriceRbmMilestone10
    {
        [DataMember]
        public int PriceRbmMilestoneID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? ExpectedStartMonth { get; set; }

        [DataMember]
        public int? ExpectedStartYear { get; set; }

        [DataMember]
        public int? ExpectedEndMonth { get; set; }

        [DataMember]
        public int? ExpectedEndYear { get; set; }

        [DataMember]
        public int? MilestoneTypeID { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanPriceRbmMilestone10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPriceRbmMilestone10_JSON : CEAccessPlanPriceRbmMilestone10
    {
    }

    /// <summary>
    /// List of CEAccessPlanPriceRbmMilestone10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPriceRbmMilestone10s : CEntityListBase<CEAccessPlanPriceRbmMilestone10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPriceRbmMilestone10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPriceRbmMilestone10
    {
        None,
        PriceRbmMilestoneID,
        Name,
        ExpectedStartMonth,
        ExpectedStartYear,
        ExpectedEndMonth,
        ExpectedEndYear,
        MilestoneTypeID,
        DateAdded,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPriceRbmMilestone10" table.
    /// </summary>
    public class CSCAccessPlanPriceRbmMilestone10 : CSCBase<CSCAccessPlanPriceRbmMilestone10, CEAccessPlanPriceRbmMilestone10, CEAccessPlanPriceRbmMilestone10s, enColAccessPlanPriceRbmMilestone10>
    {
        /// <summary>The access plan price rbm milestones that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanPriceRbmMilestone10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanPriceRbmMilestone10 SortColumn = enColAccessPlanPriceRbmMilestone10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan price rbm milestone; returns it with its key.</summary>
        public CEAccessPlanPriceRbmMilestone10 Save(CEAppSettings appSettings, CEAccessPlanPriceRbmMilestone10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan price rbm milestone with this key, or null.</summary>
        public CEAccessPlanPriceRbmMilestone10 GetByPrimaryKey(int AccessPlanPriceRbmMilestoneID)
        {
            return GetByPrimaryKeyBase(AccessPlanPriceRbmMilestoneID, false);
        }

        /// <summary>Deletes the access plan price rbm milestone; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanPriceRbmMilestone10 item)
        {
            return DeleteBase(item);
        }
    }
}
