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
    /// Access plan ambition reimbursement of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanAmbitionReimbursement10
    {
        [DataMember]
        public int AccessPlanAmbitionReimbursementID { get; set; }

        /// <summary>The access plan it belongs to (one per plan).</summary>
        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public double? PctReimbursedT1DM { get; set; }

        [DataMember]
        public double? PctReimbursedT2DM { get; set; }

        [DataMember]
        public string RestrictionT1DM { get; set; }

        [DataMember]
        public string RestrictionT2DM { get; set; }

        [DataMember]
        public string Likelihood { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanAmbitionReimbursement10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanAmbitionReimbursement10s : CEntityListBase<CEAccessPlanAmbitionReimbursement10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanAmbitionReimbursement10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanAmbitionReimbursement10
    {
        None,
        AccessPlanAmbitionReimbursementID,
        PctReimbursedT1DM,
        PctReimbursedT2DM,
        RestrictionT1DM,
        RestrictionT2DM,
        Likelihood
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanAmbitionReimbursement10" table.
    /// </summary>
    public class CSCAccessPlanAmbitionReimbursement10 : CSCBase<CSCAccessPlanAmbitionReimbursement10, CEAccessPlanAmbitionReimbursement10, CEAccessPlanAmbitionReimbursement10s, enColAccessPlanAmbitionReimbursement10>
    {
        /// <summary>The row of the access plan (one per plan), or null.</summary>
        public CEAccessPlanAmbitionReimbursement10 GetByPrimaryKey(int AccessPlanID)
        {
            return AccessPlanID == 0 ? null : GetByForeignKeyBase(null, true, 0, 0, "AccessPlanID", AccessPlanID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the access plan ambition reimbursement; returns it with its key.</summary>
        public CEAccessPlanAmbitionReimbursement10 Save(CEAppSettings appSettings, CEAccessPlanAmbitionReimbursement10 item, string comment = "", bool deepSave = false)
        {
            // a new one replaces the plan's stored row
            CEAccessPlanAmbitionReimbursement10 stored = item == null || item.AccessPlanAmbitionReimbursementID != 0 ? null : GetByPrimaryKey(item.AccessPlanID);

            if (stored != null)
            {
                item.AccessPlanAmbitionReimbursementID = stored.AccessPlanAmbitionReimbursementID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
