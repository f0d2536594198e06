using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A platform role (CEClassificationPlatformRole) given to a user.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserClassificationPlatformRole
    {
        [DataMember]
        public int UserClassificationPlatformRoleID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }
        /// <summary>The classification of the role (0 while the user does not have it).</summary>
        [DataMember]
        public int RoleClassificationID
        {
            get { return ClassificationID; }
            set { ClassificationID = value; }
        }
    }

    /// <summary>
    /// List of CEUserClassificationPlatformRole.
    /// </summary>
    [Serializable]
    public class CEUserClassificationPlatformRoles : CEntityListBase<CEUserClassificationPlatformRole>
    {
    }

    /// <summary>
    /// Columns of CEUserClassificationPlatformRole, for sorting and filtering.
    /// </summary>
    public enum enColUserClassificationPlatformRole
    {
        All,
        UserClassificationPlatformRoleID,
        UserID,
        RoleID,
        ClassificationID,
        PlatformID
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "UserClassificationPlatformRole" table.
    /// </summary>
    public class CSCUserClassificationPlatformRole : CSCBase<CSCUserClassificationPlatformRole, CEUserClassificationPlatformRole, CEUserClassificationPlatformRoles, enColUserClassificationPlatformRole>
    {
        /// <summary>The user's assignment of the platform role, or null.</summary>
        public CEUserClassificationPlatformRole GetByPrimaryKey(int UserID, int RoleID)
        {
            return GetByForeignKey(UserID, RoleID).FirstOrDefault();
        }

        /// <summary>The assignments that match (0 or null: any), sorted and paged.</summary>
        public CEUserClassificationPlatformRoles GetByForeignKey(int? UserID = null, int RoleID = 0, int ClassificationID = 0, int PlatformID = 0, enColUserClassificationPlatformRole SortColumn = enColUserClassificationPlatformRole.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID ?? 0, "RoleID", RoleID, "ClassificationID", ClassificationID, "PlatformID", PlatformID);
        }

        /// <summary>Gives the user the platform role in place of the other roles he has on the same classification and platform.</summary>
        public CEUserClassificationPlatformRole ReassignPlatformRole(CEAppSettings appSettings, CEUserClassificationPlatformRole item, string comment = "")
        {
            CEClassificationPlatformRole role = CSCClassificationPlatformRole.Instance().GetByPrimaryKey(item.RoleID);
            if (role != null)
            {
                item.ClassificationID = role.ClassificationID;
                item.PlatformID = role.PlatformID;
            }
            foreach (CEUserClassificationPlatformRole other in GetByForeignKey(item.UserID).Where(o => o.RoleID != item.RoleID
                && o.ClassificationID == item.ClassificationID && o.PlatformID == item.PlatformID))
            {
                DeleteBase(other);
            }
            CEUserClassificationPlatformRole existing = GetByPrimaryKey(item.UserID, item.RoleID);
            item.UserClassificationPlatformRoleID = existing != null ? existing.UserClassificationPlatformRoleID : 0;
            return SaveBase(item, false);
        }

        /// <summary>Removes the platform role from the user.</summary>
        public bool Delete(CEAppSettings appSettings, CEUserClassificationPlatformRole item)
        {
            CEUserClassificationPlatformRole existing = item.UserClassificationPlatformRoleID != 0 ? item : GetByPrimaryKey(item.UserID, item.RoleID);
            return existing != null && DeleteBase(existing);
        }
    }
}
