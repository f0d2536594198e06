using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A role users are given; decides what they may do.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERole
    {
        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsAdministratorBase { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public int SortIndex { get; set; }

        [DataMember]
        public object RoleDetail { get; set; }
        /// <summary>Key of the system administrator role.</summary>
        public const int USER_ROLE_SYSTEM_ADMINISTRATOR = (int)enCERoleDefaults.SystemAdministrator;

        /// <summary>Key of the administrator role.</summary>
        public const int USER_ROLE_ADMINISTRATOR = (int)enCERole.Administrator;

        /// <summary>Key of the general user role.</summary>
        public const int USER_ROLE_USER = (int)enCERoleDefaults.UserDefault;
    }

    /// <summary>
    /// CERole as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERoleJSON : CERole
    {
    }

    /// <summary>
    /// List of CERole.
    /// </summary>
    [Serializable]
    public class CERoles : CEntityListBase<CERole>
    {
    }

    /// <summary>
    /// Columns of CERole, for sorting and filtering.
    /// </summary>
    public enum enColRole
    {
        All,
        RoleID,
        Name,
        IsAdministratorBase,
        IsActive,
        SortIndex
    }

    /// <summary>
    /// Keys of the roles every project has.
    /// </summary>
    public enum enCERole
    {
        SystemAdministrator = 1,
        User = 2,
        Administrator = 3,
        Guest = 4
    }

    /// <summary>
    /// Keys of the base roles, for the front end.
    /// </summary>
    public enum enCERoleBase
    {
        SystemAdministrator = 1,
        User = 2,
        Administrator = 3
    }

    /// <summary>
    /// Roles given by default: the system administrator and the role of a new user.
    /// </summary>
    public enum enCERoleDefaults
    {
        SystemAdministrator = 1,
        UserDefault = 2
    }

    /// <summary>
    /// System role keys; keys below User are administrative.
    /// </summary>
    public enum enCESystemRoleID
    {
        SystemAdministrator = 1,
        User = 2
    }

    /// <summary>
    /// Extra columns of CERole lists (none so far).
    /// </summary>
    public enum enColRoleExt
    {

    }

    /// <summary>
    /// Columns of a role ranking (role key and its rank).
    /// </summary>
    public enum enColRoleRanking
    {
        RoleID,
        Ranking
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Role" table.
    /// </summary>
    public class CSCRole : CSCBase<CSCRole, CERole, CERoles, enColRole>
    {
        /// <summary>The role with this key, or null.</summary>
        public CERole GetByPrimaryKey(int RoleID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(RoleID, DeepLoad);
        }

        /// <summary>The roles that match (IsActive: 1 still given to an active (not deleted) user, 0 given to none, -1 any; Name null: any), sorted and paged.</summary>
        public CERoles GetByForeignKey(int IsActive = -1, string Name = null, enColRole SortColumn = enColRole.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (IsActive == -1)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "Name", Name);
            }

            CERoles inUse = QueryBase("SELECT * FROM \"Role\" r WHERE EXISTS (SELECT 1 FROM \"UserRole\" ur JOIN \"User\" u ON u.\"UserID\" = ur.\"UserID\""
                + " WHERE ur.\"RoleID\" = r.\"RoleID\" AND NOT u.\"IsDeleted\")");
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "Name", Name).Where(r => inUse.Any(u => u.RoleID == r.RoleID) == (IsActive == 1)), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the role; returns it with its key.</summary>
        public CERole Save(CEAppSettings appSettings, CERole item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the roles.</summary>
        public void Delete(CEAppSettings appSettings, CERoles items)
        {
            foreach (CERole item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
