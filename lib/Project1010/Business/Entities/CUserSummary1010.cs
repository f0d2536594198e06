/*
 * Carries one row of a user list as a serializable data contract, along with an enum naming that
 * row's columns. The enum covers the scalar fields, but it lists the country only as
 * UserCountryIDName and leaves out UserCountryID and AditionalCountriesNames.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A row of the 1010 user list: the user, primary country, institution and the names of the secondary countries.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserSummary1010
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
        public bool IsLocked { get; set; }

        [DataMember]
        public int UserCountryID { get; set; }

        [DataMember]
        public string UserCountryIDName { get; set; }

        [DataMember]
        public string Institution { get; set; }

        [DataMember]
        public int AccountStatusID { get; set; }

        /// <summary>
        /// Holds names only, with no country keys. The property has no initializer, so it stays
        /// null until something assigns it.
        /// </summary>
        [DataMember]
        public List<string> AditionalCountriesNames { get; set; }
    }

    /// <summary>
    /// Columns of CUserSummary1010 lists.
    /// </summary>
    public enum enColCUserSummary1010
    {
        /// <summary>
        /// None has value 0, the enum's default, so an unset column variable equals None.
        /// </summary>
        None,
        UserID,
        Username,
        Email,
        FirstName,
        LastName,
        IsLocked,
        UserCountryIDName,
        Institution,
        AccountStatusID
    }
}
