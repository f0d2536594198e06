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
    /// Access plan resource allocation of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanResourceAllocation10
    {
        [DataMember]
        public int AccessPlanResourceAllocationID { get; set; }

        /// <summary>The access plan it belongs to (one per plan).</summary>
        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public string Description { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanResourceAllocation10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanResourceAllocation10s : CEntityListBase<CEAccessPlanResourceAllocation10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanResourceAllocation10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanResourceAllocation10
    {
        None,
        AccessPlanResourceAllocationID,
        Description
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanResourceAllocation10" table.
    /// </summary>
    public class CSCAccessPlanResourceAllocation10 : CSCBase<CSCAccessPlanResourceAllocation10, CEAccessPlanResourceAllocation10, CEAccessPlanResourceAllocation10s, enColAccessPlanResourceAllocation10>
    {
        /// <summary>Inserts or updates the access plan resource allocation; returns it with its key.</summary>
        public CEAccessPlanResourceAllocation10 Save(CEAppSettings appSettings, CEAccessPlanResourceAllocation10 item, string comment = "", bool deepSave = false)
        {
            // a new one replaces the plan's stored row
            CEAccessPlanResourceAllocation10 stored = item == null || item.AccessPlanResourceAllocationID != 0 ? null : GetByPrimaryKey(item.AccessPlanID);

            if (stored != null)
            {
                item.AccessPlanResourceAllocationID = stored.AccessPlanResourceAllocationID;
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>The row of the access plan (one per plan), or null.</summary>
        public CEAccessPlanResourceAllocation10 GetByPrimaryKey(int AccessPlanID)
        {
            return AccessPlanID == 0 ? null : GetByForeignKeyBase(null, true, 0, 0, "AccessPlanID", AccessPlanID).FirstOrDefault();
        }
    }
}
