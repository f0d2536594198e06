using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// User permission role of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPermissionRole10
    {
        [DataMember]
        public int UserPermissionRoleID { get; set; }

        [DataMember]
        public string RoleIDName { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public int UserPermissionID { get; set; }

        [DataMember]
        public int AuthUserID { get; set; }
    }

    /// <summary>
    /// List of CEUserPermissionRole10.
    /// </summary>
    [Serializable]
    public class CEUserPermissionRole10s : CEntityListBase<CEUserPermissionRole10>
    {
    }

    /// <summary>
    /// Columns of CEUserPermissionRole10, for sorting and filtering.
    /// </summary>
    public enum enColUserPermissionRole10
    {
        None,
        UserPermissionRoleID,
        RoleIDName,
        RoleID,
        UserPermissionID,
        AuthUserID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "UserPermissionRole10" table.
    /// </summary>
    public class CSCUserPermissionRole10 : CSCBase<CSCUserPermissionRole10, CEUserPermissionRole10, CEUserPermissionRole10s, enColUserPermissionRole10>
    {
        /// <summary>The user permission roles that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEUserPermissionRole10s GetByForeignKey(int UserPermissionID = 0, int RoleID = 0, int AuthUserID = 0, enColUserPermissionRole10 SortColumn = enColUserPermissionRole10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEUserPermissionRole10s retVal = GetByForeignKeyBase(SortColumn, SortAscending, AuthUserID == 0 ? PageSize : 0, PageNum, "UserPermissionID", UserPermissionID, "RoleID", RoleID);

            // the user is that of the user permission the row belongs to
            if (AuthUserID != 0)
            {
                CEUserPermission10s permissions = CSCUserPermission10.Instance().GetByForeignKey(AuthUserID);
                retVal = PageBase(retVal.Where(o => permissions.Any(p => p.UserPermissionID == o.UserPermissionID)), PageSize, PageNum);
            }

            CERoles roles = CSCRole.Instance().GetAll();
            foreach (CEUserPermissionRole10 item in retVal)
            {
                item.RoleIDName = roles.Where(o => o.RoleID == item.RoleID).Select(o => o.Name).FirstOrDefault();
            }

            return retVal;
        }
    }
}
