using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project893.Business.Entities;

namespace Project893.Business.Entities
{
    /// <summary>
    /// What a role may do with a permission type (view, edit).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERolePermissionType893
    {
        [DataMember]
        public int RolePermissionTypeID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public int PermissionTypeID { get; set; }

        [DataMember]
        public bool CanView { get; set; }

        [DataMember]
        public bool CanEdit { get; set; }
    }

    /// <summary>
    /// CERolePermissionType893 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERolePermissionType893_JSON : CERolePermissionType893
    {
    }

    /// <summary>
    /// List of CERolePermissionType893.
    /// </summary>
    [Serializable]
    public class CERolePermissionType893s : CEntityListBase<CERolePermissionType893>
    {
    }

    /// <summary>
    /// Columns of CERolePermissionType893.
    /// </summary>
    public enum enColRolePermissionType893
    {
        None,
        RolePermissionTypeID,
        RoleID,
        PermissionTypeID,
        CanView,
        CanEdit
    }
}

namespace Project893.Service.Client
{
    /// <summary>
    /// Client of the "RolePermissionType893" table.
    /// </summary>
    public class CSCRolePermissionType893 : CSCBase<CSCRolePermissionType893, CERolePermissionType893, CERolePermissionType893s, enColRolePermissionType893>
    {
        /// <summary>The permissions of a role and permission type (0: any) whose permission type is disabled or not (FilterIsDisabled 0/1, -1 any), sorted and paged.</summary>
        public CERolePermissionType893s GetByForeignKey(int Role_ID = 0, int PermissionType_ID = 0, int FilterIsDisabled = -1, enColRolePermissionType893 SortColumn = enColRolePermissionType893.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEnumerable<CERolePermissionType893> items = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "RoleID", Role_ID, "PermissionTypeID", PermissionType_ID);

            if (FilterIsDisabled != -1)
            {
                HashSet<int> typeIDs = new HashSet<int>(CSCPermissionType893.Instance().GetByForeignKey(0, FilterIsDisabled).Select(o => o.PermissionTypeID));
                items = items.Where(o => typeIDs.Contains(o.PermissionTypeID));
            }
            return PageBase(items, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the permission (one per role and permission type); returns it with its key.</summary>
        public CERolePermissionType893 Save(CEAppSettings appSettings, CERolePermissionType893 item, string comment = "", bool deepSave = false)
        {
            if (item.RolePermissionTypeID == 0 && item.RoleID != 0 && item.PermissionTypeID != 0)
            {
                CERolePermissionType893 existing = GetByForeignKey(item.RoleID, item.PermissionTypeID).FirstOrDefault();
                item.RolePermissionTypeID = existing != null ? existing.RolePermissionTypeID : 0;
            }
            return SaveBase(item, deepSave);
        }
    }
}
