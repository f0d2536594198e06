using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1024.Business.Entities;

namespace Project1024.Business.Entities
{
    /// <summary>
    /// Project details of a user (one per user): registration data, account status and whether the user receives access requests.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail1024
    {
        [DataMember]
        public int UserDetailID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int AccountStatusID { get; set; }

        [DataMember]
        public string VerificationCode { get; set; }

        [DataMember]
        public string OrganizationName { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public int LanguageID { get; set; }

        [DataMember]
        public bool IsReceiveEmailRequest { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public string LanguageIDName { get; set; }
    }

    /// <summary>
    /// List of CEUserDetail1024.
    /// </summary>
    [Serializable]
    public class CEUserDetail1024s : CEntityListBase<CEUserDetail1024>
    {
    }

    /// <summary>
    /// Columns of CEUserDetail1024.
    /// </summary>
    public enum enColUserDetail1024
    {
        None,
        UserDetailID,
        UserID,
        AccountStatusID,
        OrganizationName,
        CountryID,
        LanguageID,
        IsReceiveEmailRequest
    }

    /// <summary>
    /// Account status of a 1024 user (CEUserDetail1024.AccountStatusID).
    /// </summary>
    public enum enCE1024UserAccountStatus
    {
        None = 0,
        Pending = 1,
        Active = 2,
        Denied = 3
    }
}

namespace Project1024.Service.Client
{
    /// <summary>
    /// Client of the "UserDetail1024" table.
    /// </summary>
    public class CSCUserDetail1024 : CSCBase<CSCUserDetail1024, CEUserDetail1024, CEUserDetail1024s, enColUserDetail1024>
    {
        /// <summary>The detail of the user with its country and language names, or null.</summary>
        public CEUserDetail1024 GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            return QueryBase("SELECT d.*, c.\"CountryName\" AS \"CountryIDName\", l.\"Name\" AS \"LanguageIDName\" FROM \"UserDetail1024\" d"
                + " LEFT JOIN \"Country1024\" c ON c.\"CountryID\" = d.\"CountryID\" LEFT JOIN \"Language1024\" l ON l.\"LanguageID\" = d.\"LanguageID\""
                + " WHERE d.\"UserID\" = @p0", UserID).FirstOrDefault();
        }
    }
}
