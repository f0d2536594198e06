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
    /// Access plan local milestone of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanLocalMilestone10
    {
        [DataMember]
        public int LocalMilestoneID { get; set; }

        [DataMember]
        public bool IsInternal { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? ExpectedMonth { get; set; }

        [DataMember]
        public int? ExpectedYear { get; set; }

        [DataMember]
        public int? MilestoneTypeID { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanLocalMilestone10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanLocalMilestone10_JSON : CEAccessPlanLocalMilestone10
    {
    }

    /// <summary>
    /// List of CEAccessPlanLocalMilestone10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanLocalMilestone10s : CEntityListBase<CEAccessPlanLocalMilestone10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanLocalMilestone10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanLocalMilestone10
    {
        None,
        LocalMilestoneID,
        IsInternal,
        Name,
        ExpectedMonth,
        ExpectedYear,
        MilestoneTypeID,
        DateAdded,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanLocalMilestone10" table.
    /// </summary>
    public class CSCAccessPlanLocalMilestone10 : CSCBase<CSCAccessPlanLocalMilestone10, CEAccessPlanLocalMilestone10, CEAccessPlanLocalMilestone10s, enColAccessPlanLocalMilestone10>
    {
        /// <summary>The access plan local milestones that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanLocalMilestone10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanLocalMilestone10 SortColumn = enColAccessPlanLocalMilestone10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan local milestone; returns it with its key.</summary>
        public CEAccessPlanLocalMilestone10 Save(CEAppSettings appSettings, CEAccessPlanLocalMilestone10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan local milestone with this key, or null.</summary>
        public CEAccessPlanLocalMilestone10 GetByPrimaryKey(int AccessPlanLocalMilestoneID)
        {
            return GetByPrimaryKeyBase(AccessPlanLocalMilestoneID, false);
        }

        /// <summary>Deletes the access plan local milestone; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanLocalMilestone10 item)
        {
            return DeleteBase(item);
        }
    }
}
