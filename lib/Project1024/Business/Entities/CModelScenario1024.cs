using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;

namespace Project1024.Business.Entities
{
    /// <summary>
    /// A model scenario in a 1024 list, with its owner's name and country.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CModelScenario1024 : CEModelScenario
    {
        [DataMember]
        public string UserFullName { get; set; }

        [DataMember]
        public int? CountryID { get; set; }

        /// <summary>True for the owner of the scenario or an administrator.</summary>
        public bool CanEdit(CEUser user)
        {
            return user != null && (user.UserID == UserID || IsAdministrator(user));
        }

        /// <summary>True for the owner of a scenario that is not a default one, or an administrator; when not, throws instead with throwExInsteadBool.</summary>
        public bool CanDelete(CEUser user, bool throwExInsteadBool = false)
        {
            bool retVal = user != null && ((user.UserID == UserID && !IsDefault) || IsAdministrator(user));

            if (!retVal && throwExInsteadBool)
            {
                throw new InvalidOperationException("You are not authorized to delete this scenario.");
            }
            return retVal;
        }

        private static bool IsAdministrator(CEUser user)
        {
            return user.UserRoles != null && CSCRole.Instance().GetAll().Any(r => r.IsAdministratorBase && user.UserRoles.Any(o => o.RoleID == r.RoleID));
        }
    }

    /// <summary>
    /// Columns of CModelScenario1024 lists.
    /// </summary>
    public enum enColModelScenario1024
    {
        None,
        ScenarioID,
        ScenarioName,
        UserFullName,
        CountryID,
        ShareTypeID,
        IsDefault,
        DateModified
    }
}
