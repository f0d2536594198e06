/*
 * Holds one user search result as a serializable data contract: the user's identity, contact and
 * name fields, the primary country key with its display name, and the institution. All members are
 * plain auto-properties with no logic.
 */
using System;
using System.Runtime.Serialization;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A user found by the 1010 user search.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserSearch1010
    {
        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        /// <summary>
        /// Display name that goes with CountryID; nothing here keeps the two in step, so whoever
        /// fills the object must set both.
        /// </summary>
        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public string Institution { get; set; }
    }
}
