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
    /// Access plan payer milestone of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPayerMilestone10
    {
        [DataMember]
        public int AccessPlanPayerMilestoneID { get; set; }

        [DataMember]
        public int MilestoneTypeID { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool HasDate { get; set; }

        /// <summary>
        /// Nullable together with StartYear; both are null when there is no date.
        /// </summary>
        [DataMember]
        public int? StartMonth { get; set; }

        [DataMember]
        public int? StartYear { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        /// <summary>Clears what the user entered, keeping the item's keys and kind.</summary>
        public void RestoreDefaults()
        {
            // Only the entered values are cleared; AccessPlanPayerMilestoneID, MilestoneTypeID and
            // AccessPlanID stay, so the item still points at the same row, kind and plan.
            Description = null;
            // HasDate false goes with the null StartMonth and StartYear below, so no date is left
            // behind without its flag.
            HasDate = false;
            StartMonth = null;
            StartYear = null;
        }
    }

    /// <summary>
    /// List of CEAccessPlanPayerMilestone10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPayerMilestone10s : CEntityListBase<CEAccessPlanPayerMilestone10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPayerMilestone10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPayerMilestone10
    {
        /// <summary>
        /// None is the default SortColumn and names no property.
        /// </summary>
        None,
        AccessPlanPayerMilestoneID,
        MilestoneTypeID,
        Description,
        HasDate,
        StartMonth,
        StartYear,
        AccessPlanID
    }

    /// <summary>
    /// Extra columns of CEAccessPlanPayerMilestone10 lists (none so far).
    /// </summary>
    public enum enColAccessPlanPayerMilestone10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPayerMilestone10" table.
    /// </summary>
    public class CSCAccessPlanPayerMilestone10Base : CSCBase<CSCAccessPlanPayerMilestone10, CEAccessPlanPayerMilestone10, CEAccessPlanPayerMilestone10s, enColAccessPlanPayerMilestone10>
    {
        /// <summary>Inserts or updates the access plan payer milestone; returns it with its key.</summary>
        public CEAccessPlanPayerMilestone10 Save(CEAppSettings appSettings, CEAccessPlanPayerMilestone10 item, string comment = "", bool deepSave = false)
        {
            // Only the item and deepSave reach SaveBase; appSettings and comment stay here.
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan payer milestones that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanPayerMilestone10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanPayerMilestone10 SortColumn = enColAccessPlanPayerMilestone10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Each column name is paired with the value after it, in order, so Filter1 filters on
            // MilestoneTypeID.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "MilestoneTypeID", Filter1);
        }
    }

    /// <summary>
    /// Client of the "AccessPlanPayerMilestone10" table.
    /// </summary>
    public class CSCAccessPlanPayerMilestone10 : CSCAccessPlanPayerMilestone10Base
    {
    }
}
