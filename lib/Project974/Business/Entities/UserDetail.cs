using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project974.Business.Entities;

namespace Project974.Business.Entities
{
    /// <summary>
    /// Registration detail of a user (one per user): account status, registration and verification codes, and
    /// whether the user receives the registration requests.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail974
    {
        [DataMember]
        public int UserDetailID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int AccountStatusID { get; set; }

        [DataMember]
        public string RegistrationCode { get; set; }

        [DataMember]
        public string VerificationCode { get; set; }

        [DataMember]
        public bool IsReceiveRequests { get; set; }

        /// <summary>The user the detail belongs to, when loaded.</summary>
        [DataMember]
        public CEUser User { get; set; }
    }

    /// <summary>
    /// CEUserDetail974 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail974_JSON : CEUserDetail974
    {
    }

    /// <summary>
    /// List of CEUserDetail974.
    /// </summary>
    [Serializable]
    public class CEUserDetail974s : CEntityListBase<CEUserDetail974>
    {
    }

    /// <summary>
    /// Columns of CEUserDetail974, for sorting and filtering.
    /// </summary>
    public enum enColUserDetail974
    {
        None,
        UserDetailID,
        UserID,
        AccountStatusID,
        RegistrationCode,
        VerificationCode,
        IsReceiveRequests
    }

    /// <summary>
    /// Extra columns of CEUserDetail974 lists (none so far).
    /// </summary>
    public enum enColUserDetail974Ext
    {

    }
}

namespace Project974.Service.Client
{
    /// <summary>
    /// Client of the "UserDetail974" table.
    /// </summary>
    public class CSCUserDetail974 : CSCBase<CSCUserDetail974, CEUserDetail974, CEUserDetail974s, enColUserDetail974>
    {
        /// <summary>The detail of the user (with the user when DeepLoad), or null.</summary>
        public CEUserDetail974 GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            CEUserDetail974 retVal = GetByForeignKeyBase(null, true, 1, 1, "UserID", UserID).FirstOrDefault(o => o.UserID == UserID);

            if (retVal != null && DeepLoad)
            {
                retVal.User = CSCUser.Instance().GetByPrimaryKey(UserID);
            }

            return retVal;
        }

        /// <summary>The details of a user and account status (0: any).</summary>
        public CEUserDetail974s GetByForeignKey(int UserID, int AccountStatusID)
        {
            return GetByForeignKeyBase(null, true, 0, 0, "UserID", UserID, "AccountStatusID", AccountStatusID);
        }

        /// <summary>Inserts or updates the detail (one per user); returns it with its key.</summary>
        public CEUserDetail974 Save(CEAppSettings appSettings, CEUserDetail974 item, string comment = "", bool deepSave = false)
        {
            if (item.UserDetailID == 0)
            {
                CEUserDetail974 existing = GetByPrimaryKey(item.UserID);
                item.UserDetailID = existing != null ? existing.UserDetailID : 0;
            }
            return SaveBase(item, deepSave);
        }
    }
}
