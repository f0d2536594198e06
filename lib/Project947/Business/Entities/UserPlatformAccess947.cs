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
    /// UserPlatformAccess947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPlatformAccess947
    {
        [DataMember]
        public int UserPlatformAccessID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public bool IsAdministrator { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// List of CEUserPlatformAccess947.
    /// </summary>
    [Serializable]
    public class CEUserPlatformAccess947s : CEntityListBase<CEUserPlatformAccess947>
    {
    }

    /// <summary>
    /// Columns of CEUserPlatformAccess947, for sorting and filtering.
    /// </summary>
    public enum enColUserPlatformAccess947
    {
        None,
        UserPlatformAccessID,
        UserID,
        PlatformID,
        IsAdministrator,
        IsActive
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserPlatformAccess947" table.
    /// </summary>
    public class CSCUserPlatformAccess947 : CSCBase<CSCUserPlatformAccess947, CEUserPlatformAccess947, CEUserPlatformAccess947s, enColUserPlatformAccess947>
    {
        /// <summary>The platform access of the user and platform (0: any), as administrator and active (-1: any).</summary>
        public CEUserPlatformAccess947s GetByForeignKey(int UserID = 0, int PlatformID = 0, int IsAdministrator = -1, int IsActive = -1)
        {
            return GetByForeignKeyBase(null, true, 0, 0, "UserID", UserID, "PlatformID", PlatformID, "IsAdministrator", IsAdministrator < 0 ? null : (object)(IsAdministrator == 1), "IsActive", IsActive < 0 ? null : (object)(IsActive == 1));
        }
    }
}
