using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project984.Business.Entities;

namespace Project984.Business.Entities
{
    /// <summary>
    /// Registration and activation details of a user (one row per user).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail984
    {
        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int? CountryID { get; set; }

        [DataMember]
        public int AccountStatusID { get; set; }

        [DataMember]
        public bool IsReceiveRequests { get; set; }

        [DataMember]
        public string RegistrationCode { get; set; }

        [DataMember]
        public string VerificationCode { get; set; }

        [DataMember]
        public DateTime? LastActivated { get; set; }
    }

    /// <summary>
    /// CEUserDetail984 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail984_JSON : CEUserDetail984
    {
    }

    /// <summary>
    /// List of CEUserDetail984.
    /// </summary>
    [Serializable]
    public class CEUserDetail984s : CEntityListBase<CEUserDetail984>
    {
    }

    /// <summary>
    /// Columns of CEUserDetail984, for sorting and filtering.
    /// </summary>
    public enum enColUserDetail984
    {
        None,
        UserID,
        CountryID,
        AccountStatusID,
        IsReceiveRequests,
        RegistrationCode,
        VerificationCode,
        LastActivated
    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "UserDetail984" table.
    /// </summary>
    public class CSCUserDetail984 : CSCBase<CSCUserDetail984, CEUserDetail984, CEUserDetail984s, enColUserDetail984>
    {
        /// <summary>The row with this key (with its child lists when DeepLoad), or null.</summary>
        public CEUserDetail984 GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(UserID, DeepLoad);
        }

        /// <summary>Inserts or updates the row of this UserID (a key the caller gives); returns it.</summary>
        public CEUserDetail984 Save(CEAppSettings appSettings, CEUserDetail984 item, string comment = "", bool deepSave = false)
        {
            ScalarBase("INSERT INTO \"UserDetail984\" (\"UserID\") VALUES (@p0) ON CONFLICT DO NOTHING", item.UserID);
            return SaveBase(item, deepSave);
        }
    }
}
