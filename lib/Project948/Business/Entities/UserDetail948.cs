using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project948.Business.Entities;

namespace Project948.Business.Entities
{
    /// <summary>
    /// Registration details of a user (one per user); FirstName, LastName and Email are copied from the user for display.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail948
    {
        [DataMember]
        public int UserDetailID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public bool IsApproved { get; set; }

        [DataMember]
        public bool IsRecieveRequests { get; set; }

        [DataMember]
        public bool IsEmailRequest { get; set; }

        [DataMember]
        public string UserEmail { get; set; }

        [DataMember]
        public string RegistrationCode { get; set; }

        [DataMember]
        public string VerificationCode { get; set; }

        [DataMember]
        public DateTime? LastActivated { get; set; }
    }

    /// <summary>
    /// CEUserDetail948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail948_JSON : CEUserDetail948
    {
    }

    /// <summary>
    /// List of CEUserDetail948.
    /// </summary>
    [Serializable]
    public class CEUserDetail948s : CEntityListBase<CEUserDetail948>
    {
    }

    /// <summary>
    /// Columns of CEUserDetail948, for sorting and filtering.
    /// </summary>
    public enum enColUserDetail948
    {
        None,
        UserDetailID,
        UserID,
        FirstName,
        LastName,
        Email,
        IsApproved,
        IsRecieveRequests,
        IsEmailRequest,
        UserEmail,
        RegistrationCode,
        VerificationCode,
        LastActivated
    }

    /// <summary>
    /// Extra (derived) columns of CEUserDetail948 lists.
    /// </summary>
    public enum enColUserDetail948Ext
    {

    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "UserDetail948" table.
    /// </summary>
    public class CSCUserDetail948 : CSCBase<CSCUserDetail948, CEUserDetail948, CEUserDetail948s, enColUserDetail948>
    {
        /// <summary>The detail of the user, or null.</summary>
        public CEUserDetail948 GetByPrimaryKey(int UserID)
        {
            return UserID == 0 ? null : GetByForeignKey(UserID).FirstOrDefault();
        }

        /// <summary>The details of UserID (0: any) that receive registration requests or not (IsRecieveRequests 0/1, -1: any), sorted and paged.</summary>
        public CEUserDetail948s GetByForeignKey(int UserID = 0, int IsRecieveRequests = -1, enColUserDetail948 SortColumn = enColUserDetail948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "IsRecieveRequests", IsRecieveRequests);
        }

        /// <summary>Inserts or updates the detail of item.UserID (one row per user); returns it with its key.</summary>
        public CEUserDetail948 Save(CEAppSettings appSettings, CEUserDetail948 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.UserDetailID == 0)
            {
                CEUserDetail948 stored = GetByPrimaryKey(item.UserID);
                item.UserDetailID = stored == null ? 0 : stored.UserDetailID;
            }
            return SaveBase(item, deepSave);
        }
    }
}
