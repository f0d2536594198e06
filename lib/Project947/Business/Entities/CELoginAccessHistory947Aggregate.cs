/*
 * Holds one user's login summary for data-contract serialization: the user's ID, name and email,
 * how many logins there were and the time of the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A user's logins: count and last one.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CELoginAccessHistory947Aggregate
    {
        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public int LoginNum { get; set; }

        /// <summary>
        /// Nullable, unlike the LoginNum count.
        /// </summary>
        [DataMember]
        public DateTime? LastLogin { get; set; }
    }
}
