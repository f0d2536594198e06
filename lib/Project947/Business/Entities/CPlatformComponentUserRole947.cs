using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A user role on a platform component in project 947: the platform's combined role (the type the 947 handler
    /// makes EffectivePermissionSummary build) with the role and user it came from.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CPlatformComponentUserRole947 : CPlatformComponentUserRole
    {
        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public int UserID { get; set; }
    }
}
