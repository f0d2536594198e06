/*
 * Holds the few user fields the minimal search returns: ID, username and first and last name.
 * Unlike CUserSummarySearch947, it does not extend CEUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A user found by the minimal user search.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserSummarySearchMinimal947
    {
        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }
    }
}
