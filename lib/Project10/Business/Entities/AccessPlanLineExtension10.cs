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
    /// Access plan line extension of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanLineExtension10
    {
        [DataMember]
        public int AccessPlanLineExtensionID { get; set; }

        /// <summary>The access plan it belongs to (one per plan).</summary>
        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public int? RegisterSubtype { get; set; }

        [DataMember]
        public int? BuildProductSubtype { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanLineExtension10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanLineExtension10s : CEntityListBase<CEAccessPlanLineExtension10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanLineExtension10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanLineExtension10
    {
        None,
        AccessPlanLineExtensionID,
        RegisterSubtype,
        BuildProductSubtype,
        Comment
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanLineExtension10" table.
    /// </summary>
    public class CSCAccessPlanLineExtension10 : CSCBase<CSCAccessPlanLineExtension10, CEAccessPlanLineExtension10, CEAccessPlanLineExtension10s, enColAccessPlanLineExtension10>
    {
        /// <summary>The row of the access plan (one per plan), or null.</summary>
        public CEAccessPlanLineExtension10 GetByPrimaryKey(int AccessPlanID)
        {
            return AccessPlanID == 0 ? null : GetByForeignKeyBase(null, true, 0, 0, "AccessPlanID", AccessPlanID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the access plan line extension; returns it with its key.</summary>
        public CEAccessPlanLineExtension10 Save(CEAppSettings appSettings, CEAccessPlanLineExtension10 item, string comment = "", bool deepSave = false)
        {
            // a new one replaces the plan's stored row
            CEAccessPlanLineExtension10 stored = item == null || item.AccessPlanLineExtensionID != 0 ? null : GetByPrimaryKey(item.AccessPlanID);

            if (stored != null)
            {
                item.AccessPlanLineExtensionID = stored.AccessPlanLineExtensionID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
