using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project948.Business.Entities;

namespace Project948.Business.Entities
{
    /// <summary>
    /// A role a user permission applies to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPermissionRole948
    {
        [DataMember]
        public int UserPermissionRoleID { get; set; }

        [DataMember]
        public int UserPermissionID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public int UserID { get; set; }
    }

    /// <summary>
    /// List of CEUserPermissionRole948.
    /// </summary>
    [Serializable]
    public class CEUserPermissionRole948s : CEntityListBase<CEUserPermissionRole948>
    {
    }

    /// <summary>
    /// Columns of CEUserPermissionRole948, for sorting and filtering.
    /// </summary>
    public enum enColUserPermissionRole948
    {
        None,
        UserPermissionRoleID,
        UserPermissionID,
        RoleID,
        UserID
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "UserPermissionRole948" table.
    /// </summary>
    public class CSCUserPermissionRole948 : CSCBase<CSCUserPermissionRole948, CEUserPermissionRole948, CEUserPermissionRole948s, enColUserPermissionRole948>
    {
        /// <summary>The user permission roles of UserPermissionID, RoleID and UserID (0: any), sorted and paged.</summary>
        public CEUserPermissionRole948s GetByForeignKey(int UserPermissionID = 0, int RoleID = 0, int UserID = 0, enColUserPermissionRole948 SortColumn = enColUserPermissionRole948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserPermissionID", UserPermissionID, "RoleID", RoleID, "UserID", UserID);
        }
    }
}
