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
    /// Job access plan of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEJobAccessPlan10
    {
        [DataMember]
        public int JobAccessPlanID { get; set; }

        [DataMember]
        public double? CalculatedProgressPct { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// List of CEJobAccessPlan10.
    /// </summary>
    [Serializable]
    public class CEJobAccessPlan10s : CEntityListBase<CEJobAccessPlan10>
    {
    }

    /// <summary>
    /// Columns of CEJobAccessPlan10, for sorting and filtering.
    /// </summary>
    public enum enColJobAccessPlan10
    {
        None,
        JobAccessPlanID,
        CalculatedProgressPct,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "JobAccessPlan10" table.
    /// </summary>
    public class CSCJobAccessPlan10 : CSCBase<CSCJobAccessPlan10, CEJobAccessPlan10, CEJobAccessPlan10s, enColJobAccessPlan10>
    {
        /// <summary>The job access plans that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEJobAccessPlan10s GetByForeignKey(int AccessPlanID = 0, enColJobAccessPlan10 SortColumn = enColJobAccessPlan10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the job access plan; returns it with its key.</summary>
        public CEJobAccessPlan10 Save(CEJobAccessPlan10 item)
        {
            return SaveBase(item, false);
        }
    }
}
