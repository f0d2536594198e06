using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;

namespace Project1024.Business.Entities
{
    /// <summary>
    /// A user with the 1024 details.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserItem1024 : CEUser
    {
        [DataMember]
        public CEUserDetail1024 UserDetail { get; set; }

        /// <summary>Loads the user's roles when they are not loaded yet.</summary>
        public void Populate()
        {
            if (UserRoles == null && UserID != 0)
            {
                UserRoles = CSCUserRole.Instance().GetByForeignKey(UserID).ToArray();
            }
        }
    }

    /// <summary>
    /// Columns of CUserItem1024 lists.
    /// </summary>
    public enum enColCUserItem1024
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
