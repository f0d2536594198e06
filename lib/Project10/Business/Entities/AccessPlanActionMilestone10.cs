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
    /// Access plan action milestone of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanActionMilestone10
    {
        [DataMember]
        public int ActionMilestoneID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public string Objective { get; set; }

        [DataMember]
        public string Tactics { get; set; }

        [DataMember]
        public int? PlanResponsiblePartyID { get; set; }

        [DataMember]
        public string CustomResponsiblePartyName { get; set; }

        [DataMember]
        public int? MilestoneTypeID { get; set; }

        [DataMember]
        public int? StartMonth { get; set; }

        [DataMember]
        public int? StartYear { get; set; }

        [DataMember]
        public int? EndMonth { get; set; }

        [DataMember]
        public int? EndYear { get; set; }

        [DataMember]
        public bool IncludeInSummary { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// CEAccessPlanActionMilestone10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanActionMilestone10_JSON : CEAccessPlanActionMilestone10
    {
    }

    /// <summary>
    /// List of CEAccessPlanActionMilestone10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanActionMilestone10s : CEntityListBase<CEAccessPlanActionMilestone10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanActionMilestone10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanActionMilestone10
    {
        None,
        ActionMilestoneID,
        OrderNo,
        Objective,
        Tactics,
        PlanResponsiblePartyID,
        CustomResponsiblePartyName,
        MilestoneTypeID,
        StartMonth,
        StartYear,
        EndMonth,
        EndYear,
        IncludeInSummary,
        DateAdded,
        AccessPlanID,
        IsActive
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanActionMilestone10" table.
    /// </summary>
    public class CSCAccessPlanActionMilestone10 : CSCBase<CSCAccessPlanActionMilestone10, CEAccessPlanActionMilestone10, CEAccessPlanActionMilestone10s, enColAccessPlanActionMilestone10>
    {
        /// <summary>The access plan action milestones that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanActionMilestone10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, int Filter2 = -1, int IncludeInSummary = -1, enColAccessPlanActionMilestone10 SortColumn = enColAccessPlanActionMilestone10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "IncludeInSummary", IncludeInSummary < 0 ? null : (object)(IncludeInSummary == 1));
        }

        /// <summary>Inserts or updates the access plan action milestone; returns it with its key.</summary>
        public CEAccessPlanActionMilestone10 Save(CEAppSettings appSettings, CEAccessPlanActionMilestone10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan action milestone with this key, or null.</summary>
        public CEAccessPlanActionMilestone10 GetByPrimaryKey(int AccessPlanActionMilestoneID)
        {
            return GetByPrimaryKeyBase(AccessPlanActionMilestoneID, false);
        }

        /// <summary>Deletes the access plan action milestone; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanActionMilestone10 item)
        {
            return DeleteBase(item);
        }
    }
}
