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
    /// Access plan stakeholder milestone of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStakeholderMilestone10
    {
        [DataMember]
        public int StakeholderMilestoneID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string TacticsSubmission { get; set; }

        [DataMember]
        public int? StartMonth { get; set; }

        [DataMember]
        public int? StartYear { get; set; }

        [DataMember]
        public int? EndMonth { get; set; }

        [DataMember]
        public int? EndYear { get; set; }

        [DataMember]
        public int? MilestoneTypeID { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanStakeholderMilestone10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanStakeholderMilestone10_JSON : CEAccessPlanStakeholderMilestone10
    {
    }

    /// <summary>
    /// List of CEAccessPlanStakeholderMilestone10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanStakeholderMilestone10s : CEntityListBase<CEAccessPlanStakeholderMilestone10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanStakeholderMilestone10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanStakeholderMilestone10
    {
        None,
        StakeholderMilestoneID,
        Name,
        TacticsSubmission,
        StartMonth,
        StartYear,
        EndMonth,
        EndYear,
        MilestoneTypeID,
        DateAdded,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanStakeholderMilestone10" table.
    /// </summary>
    public class CSCAccessPlanStakeholderMilestone10 : CSCBase<CSCAccessPlanStakeholderMilestone10, CEAccessPlanStakeholderMilestone10, CEAccessPlanStakeholderMilestone10s, enColAccessPlanStakeholderMilestone10>
    {
        /// <summary>The access plan stakeholder milestones that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanStakeholderMilestone10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanStakeholderMilestone10 SortColumn = enColAccessPlanStakeholderMilestone10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan stakeholder milestone; returns it with its key.</summary>
        public CEAccessPlanStakeholderMilestone10 Save(CEAppSettings appSettings, CEAccessPlanStakeholderMilestone10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan stakeholder milestone with this key, or null.</summary>
        public CEAccessPlanStakeholderMilestone10 GetByPrimaryKey(int AccessPlanStakeholderMilestoneID)
        {
            return GetByPrimaryKeyBase(AccessPlanStakeholderMilestoneID, false);
        }

        /// <summary>Deletes the access plan stakeholder milestone; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanStakeholderMilestone10 item)
        {
            return DeleteBase(item);
        }
    }
}
