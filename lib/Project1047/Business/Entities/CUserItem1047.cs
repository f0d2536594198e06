using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;

namespace Project1047.Business.Entities
{
    /// <summary>
    /// A user with the 1047 details.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserItem1047 : CEUser
    {
        [DataMember]
        public CEUserDetail1047 UserDetail { get; set; }

        /// <summary>Loads the user's roles (the first 10) when they are not loaded yet.</summary>
        public void Populate()
        {
            if (UserRoles == null && UserID != 0)
            {
                UserRoles = CSCUserRole.Instance().GetByForeignKey(UserID, PageSize: 10, PageNum: 1).ToArray();
            }
        }
    }

    /// <summary>
    /// Columns of CUserItem1047 lists.
    /// </summary>
    public enum enColCUserItem1047
    {
        None,
        UserID,
        Username,
        Email,
        FirstName,
        LastName,
        IsLocked,
        LastLogin
    }
}
