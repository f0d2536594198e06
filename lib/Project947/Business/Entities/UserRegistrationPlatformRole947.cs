using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// UserRegistrationPlatformRole947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserRegistrationPlatformRole947
    {
        [DataMember]
        public int UserRegistrationPlatformRoleID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }
    }

    /// <summary>
    /// List of CEUserRegistrationPlatformRole947.
    /// </summary>
    [Serializable]
    public class CEUserRegistrationPlatformRole947s : CEntityListBase<CEUserRegistrationPlatformRole947>
    {
    }

    /// <summary>
    /// Columns of CEUserRegistrationPlatformRole947, for sorting and filtering.
    /// </summary>
    public enum enColUserRegistrationPlatformRole947
    {
        None,
        UserRegistrationPlatformRoleID,
        UserID,
        RoleID,
        PlatformID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserRegistrationPlatformRole947" table.
    /// </summary>
    public class CSCUserRegistrationPlatformRole947 : CSCBase<CSCUserRegistrationPlatformRole947, CEUserRegistrationPlatformRole947, CEUserRegistrationPlatformRole947s, enColUserRegistrationPlatformRole947>
    {
        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEUserRegistrationPlatformRole947 item)
        {
            return DeleteBase(item);
        }
        /// <summary>The roles the user asked for at registration, by role and platform (0: any).</summary>
        public CEUserRegistrationPlatformRole947s GetByForeignKey(int UserID = 0, int RoleID = 0, int PlatformID = 0)
        {
            return GetByForeignKeyBase(null, true, 0, 0, "UserID", UserID, "RoleID", RoleID, "PlatformID", PlatformID);
        }
    }
}
