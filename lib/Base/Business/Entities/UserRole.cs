using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A role given to a user.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserRole
    {
        [DataMember]
        public int UserRoleID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public string RoleIDName { get; set; }
    }

    /// <summary>
    /// List of CEUserRole.
    /// </summary>
    [Serializable]
    public class CEUserRoles : CEntityListBase<CEUserRole>
    {
    }

    /// <summary>
    /// Columns of CEUserRole, for sorting and filtering.
    /// </summary>
    public enum enColUserRole
    {
        None,
        UserRoleID,
        UserID,
        RoleID
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "UserRole" table.
    /// </summary>
    public class CSCUserRole : CSCBase<CSCUserRole, CEUserRole, CEUserRoles, enColUserRole>
    {
        /// <summary>The user's assignment of the role, or null.</summary>
        public CEUserRole GetByPrimaryKey(int UserID, int RoleID)
        {
            return GetByForeignKey(UserID, RoleID).FirstOrDefault(o => o.UserID == UserID && o.RoleID == RoleID);
        }

        /// <summary>The assignments of a user (0: any) and role (0: any) whose user is deleted or not (IsUserDeleted 0/1, -1 any), sorted and paged.</summary>
        public CEUserRoles GetByForeignKey(int UserID = 0, int RoleID = 0, int IsUserDeleted = -1, enColUserRole SortColumn = enColUserRole.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEnumerable<CEUserRole> items = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "UserID", UserID, "RoleID", RoleID);

            if (IsUserDeleted != -1)
            {
                HashSet<int> userIDs = new HashSet<int>(CSCUser.Instance().GetByForeignKey(IsUserDeleted).Select(o => o.UserID));
                items = items.Where(o => userIDs.Contains(o.UserID));
            }
            CEUserRoles retVal = PageBase(items, PageSize, PageNum);
            Dictionary<int, string> names = CSCRole.Instance().GetAll().ToDictionary(o => o.RoleID, o => o.Name);
            foreach (CEUserRole item in retVal)
            {
                string name;
                item.RoleIDName = names.TryGetValue(item.RoleID, out name) ? name : null;
            }
            return retVal;
        }

        /// <summary>Inserts or updates the assignment; returns it with its key.</summary>
        public CEUserRole Save(CEAppSettings appSettings, CEUserRole item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the assignments.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEUserRole> items)
        {
            foreach (CEUserRole item in items.ToList())
            {
                DeleteBase(item);
            }
        }
    }
}
