using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A user role on a platform component in project 947.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CPlatformComponentUserRole947
    {
        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public int ComponentID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public int UserID { get; set; }
    }
}
