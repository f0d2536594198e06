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
    /// Access plan payer type of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPayerType10
    {
        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public int? NumPayerTypes { get; set; }

        [DataMember]
        public CEAccessPlanPayerTypeDetail10[] PayerTypeDetails { get; set; }

        [DataMember]
        public CEAccessPlanPayerTypeDetailAmbition10[] PayerTypeDetailAmbitions { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanPayerType10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPayerType10s : CEntityListBase<CEAccessPlanPayerType10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPayerType10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPayerType10
    {
        None,
        AccessPlanID,
        NumPayerTypes
    }

    /// <summary>
    /// Extra columns of CEAccessPlanPayerType10 lists (none so far).
    /// </summary>
    public enum enColAccessPlanPayerType10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPayerType10" table.
    /// </summary>
    public class CSCAccessPlanPayerType10 : CSCBase<CSCAccessPlanPayerType10, CEAccessPlanPayerType10, CEAccessPlanPayerType10s, enColAccessPlanPayerType10>
    {
        /// <summary>Inserts or updates the payer type of its access plan (the AccessPlanID the caller gives); returns it.</summary>
        public CEAccessPlanPayerType10 Save(CEAppSettings appSettings, CEAccessPlanPayerType10 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.AccessPlanID != 0)
            {
                ScalarBase("INSERT INTO \"AccessPlanPayerType10\" (\"AccessPlanID\") VALUES (@p0) ON CONFLICT DO NOTHING", item.AccessPlanID);
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan payer type with this key, or null.</summary>
        public CEAccessPlanPayerType10 GetByPrimaryKey(int AccessPlanID)
        {
            return GetByPrimaryKeyBase(AccessPlanID, false);
        }
    }
}
