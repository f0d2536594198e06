/*
 * Extends the platform user with display strings for role, department, primary and secondary
 * country, and account status, plus platform and classification access, for use in user lists and
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A user with the 947 account fields, for user lists and reports.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserSummary947 : CEUser
    {
        [DataMember]
        public string UserRoleName { get; set; }

        [DataMember]
        public string UserDepartmentName { get; set; }

        [DataMember]
        public string UserPrimaryCountryName { get; set; }

        [DataMember]
        public string UserSecondaryCountryName { get; set; }

        [DataMember]
        public string UserAccountStatusDisplayName { get; set; }

        /// <summary>
        /// A single string, not a list, like UserAccessClassifications below.
        /// </summary>
        [DataMember]
        public string UserAccessPlatforms { get; set; }

        [DataMember]
        public string UserAccessClassifications { get; set; }
    }
}
