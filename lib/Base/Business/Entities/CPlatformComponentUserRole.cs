using System;
using System.Runtime.Serialization;
using Base.Service.Client;

namespace Base.Business.Entities
{
    /// <summary>
    /// A user's effective access to one component of one platform: the roles' component rights combined.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CPlatformComponentUserRole
    {
        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public int ComponentID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>The user role (CERole key) the access gives; null when none.</summary>
        [DataMember]
        public int? UserRoleID { get; set; }

        /// <summary>
        /// Adds what an active role component gives beyond the ranked UserRoleID; the base access holds nothing more.
        /// Project role types override it to sum their own details.
        /// </summary>
        public virtual void MergeUserRole(CEClassificationPlatformRoleComponent component)
        {
        }

        /// <summary>
        /// True when the user role of this access is an administrative role (CERole.IsAdministratorBase).
        /// </summary>
        public bool HasAdminRole()
        {
            bool retVal = false;

            if (UserRoleID.HasValue)
            {
                CERole role = CSCRole.Instance().GetByPrimaryKey(UserRoleID.Value);
                retVal = role != null && role.IsAdministratorBase;
            }

            return retVal;
        }
    }
}
