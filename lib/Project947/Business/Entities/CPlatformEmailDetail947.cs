/*
 * Holds the email address and display name of one user on one platform, for data-contract
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// The e-mail of a platform administrator.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CPlatformEmailDetail947
    {
        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        /// <summary>
        /// The address itself; DisplayName is kept separately.
        /// </summary>
        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string DisplayName { get; set; }
    }
}
