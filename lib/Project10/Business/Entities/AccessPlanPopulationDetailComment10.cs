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
    /// Access plan population detail comment of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPopulationDetailComment10
    {
        [DataMember]
        public int AccessPlanPopulationDetailCommentID { get; set; }

        /// <summary>The access plan it belongs to (one per plan).</summary>
        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanPopulationDetailComment10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPopulationDetailComment10s : CEntityListBase<CEAccessPlanPopulationDetailComment10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPopulationDetailComment10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPopulationDetailComment10
    {
        None,
        AccessPlanPopulationDetailCommentID,
        Name
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPopulationDetailComment10" table.
    /// </summary>
    public class CSCAccessPlanPopulationDetailComment10 : CSCBase<CSCAccessPlanPopulationDetailComment10, CEAccessPlanPopulationDetailComment10, CEAccessPlanPopulationDetailComment10s, enColAccessPlanPopulationDetailComment10>
    {
        /// <summary>Inserts or updates the access plan population detail comment; returns it with its key.</summary>
        public CEAccessPlanPopulationDetailComment10 Save(CEAppSettings appSettings, CEAccessPlanPopulationDetailComment10 item, string comment = "", bool deepSave = false)
        {
            // a new one replaces the plan's stored row
            CEAccessPlanPopulationDetailComment10 stored = item == null || item.AccessPlanPopulationDetailCommentID != 0 ? null : GetByPrimaryKey(item.AccessPlanID);

            if (stored != null)
            {
                item.AccessPlanPopulationDetailCommentID = stored.AccessPlanPopulationDetailCommentID;
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>The row of the access plan (one per plan), or null.</summary>
        public CEAccessPlanPopulationDetailComment10 GetByPrimaryKey(int AccessPlanID)
        {
            return AccessPlanID == 0 ? null : GetByForeignKeyBase(null, true, 0, 0, "AccessPlanID", AccessPlanID).FirstOrDefault();
        }
    }
}
