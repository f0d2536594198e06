using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Service.Client;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A user with the 1010 details: detail row, secondary countries and role names.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserItem1010 : CEUser
    {
        [DataMember]
        public CEUserDetail1010 UserDetail { get; set; }

        [DataMember]
        public CEUserCountry1010s UserCountries { get; set; }

        /// <summary>The names of the user's roles.</summary>
        [DataMember]
        public string UserRoleName { get; set; }

        /// <summary>On a deep save: the user lost the company representative role, so customers stop naming the user as theirs.</summary>
        [DataMember]
        public bool IsDeepSaveRemoveUserCompanyRepresentative { get; set; }

        /// <summary>On a deep save with IsDeepSaveRemoveUserCompanyRepresentative: the customers that name the user as theirs no longer do.</summary>
        public override void OnDeepSaved()
        {
            if (IsDeepSaveRemoveUserCompanyRepresentative)
            {
                CSCUserDetail1010.Instance().ClearCompanyRepresentative(UserID);
            }
        }

        /// <summary>Sets the display values: the company representative's name (company: the representative, or null) and the role names.</summary>
        public void Populate(CEUser company)
        {
            if (UserDetail != null)
            {
                UserDetail.BDRepresentative = company != null ? company.GetFullDisplayName() : null;
            }

            if (UserRoles != null)
            {
                Dictionary<int, string> names = CSCRole.Instance().GetAll().ToDictionary(o => o.RoleID, o => o.Name);
                UserRoleName = string.Join(", ", UserRoles.Where(o => names.ContainsKey(o.RoleID)).Select(o => names[o.RoleID]));
            }
        }
    }

    /// <summary>
    /// Columns of CUserItem1010 lists.
    /// </summary>
    public enum enColCUserItem1010
    {
        None,
        UserID,
        Username,
        Email,
        FirstName,
        LastName,
        IsLocked,
        LastLogin
    }
}
