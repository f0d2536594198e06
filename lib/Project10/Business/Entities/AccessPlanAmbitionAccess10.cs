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
    /// Access plan ambition access of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanAmbitionAccess10
    {
        [DataMember]
        public int AccessPlanAmbitionAccessID { get; set; }

        /// <summary>The access plan it belongs to (one per plan).</summary>
        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public int? PlanTreatmentTypeIDT1DM { get; set; }

        [DataMember]
        public int? PlanTreatmentTypeIDT2DM { get; set; }

        [DataMember]
        public string RestrictionT1DM { get; set; }

        [DataMember]
        public string RestrictionT2DM { get; set; }

        [DataMember]
        public int? PlanAccessAmbitionTypeIDT1DM { get; set; }

        [DataMember]
        public int? PlanAccessAmbitionTypeIDT2DM { get; set; }

        [DataMember]
        public string CustomAccessAmbitionTypeNameT1DM { get; set; }

        [DataMember]
        public string CustomAccessAmbitionTypeNameT2DM { get; set; }

        [DataMember]
        public string Likelihood { get; set; }

        [DataMember]
        public bool IsAvailabilityDependent { get; set; }

        [DataMember]
        public string AvailabilityComments { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanAmbitionAccess10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanAmbitionAccess10s : CEntityListBase<CEAccessPlanAmbitionAccess10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanAmbitionAccess10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanAmbitionAccess10
    {
        None,
        AccessPlanAmbitionAccessID,
        PlanTreatmentTypeIDT1DM,
        PlanTreatmentTypeIDT2DM,
        RestrictionT1DM,
        RestrictionT2DM,
        PlanAccessAmbitionTypeIDT1DM,
        PlanAccessAmbitionTypeIDT2DM,
        CustomAccessAmbitionTypeNameT1DM,
        CustomAccessAmbitionTypeNameT2DM,
        Likelihood,
        IsAvailabilityDependent,
        AvailabilityComments
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanAmbitionAccess10" table.
    /// </summary>
    public class CSCAccessPlanAmbitionAccess10 : CSCBase<CSCAccessPlanAmbitionAccess10, CEAccessPlanAmbitionAccess10, CEAccessPlanAmbitionAccess10s, enColAccessPlanAmbitionAccess10>
    {
        /// <summary>The row of the access plan (one per plan), or null.</summary>
        public CEAccessPlanAmbitionAccess10 GetByPrimaryKey(int AccessPlanID)
        {
            return AccessPlanID == 0 ? null : GetByForeignKeyBase(null, true, 0, 0, "AccessPlanID", AccessPlanID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the access plan ambition access; returns it with its key.</summary>
        public CEAccessPlanAmbitionAccess10 Save(CEAppSettings appSettings, CEAccessPlanAmbitionAccess10 item, string comment = "", bool deepSave = false)
        {
            // a new one replaces the plan's stored row
            CEAccessPlanAmbitionAccess10 stored = item == null || item.AccessPlanAmbitionAccessID != 0 ? null : GetByPrimaryKey(item.AccessPlanID);

            if (stored != null)
            {
                item.AccessPlanAmbitionAccessID = stored.AccessPlanAmbitionAccessID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
