using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// The platform details of a user.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPlatformDetail932
    {
        [DataMember]
        public int UserPlatformDetailID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }
    }

    /// <summary>
    /// Columns of CEUserPlatformDetail932, for sorting and filtering.
    /// </summary>
    public enum enColUserPlatformDetail932
    {
        None,
        UserPlatformDetailID,
        UserID,
        PlatformID
    }
}
