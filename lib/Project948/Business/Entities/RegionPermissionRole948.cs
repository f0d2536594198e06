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
    /// A role a region permission applies to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegionPermissionRole948
    {
        [DataMember]
        public int RegionPermissionRoleID { get; set; }

        [DataMember]
        public int RegionPermissionID { get; set; }

        [DataMember]
        public int RoleID { get; set; }
    }

    /// <summary>
    /// List of CERegionPermissionRole948.
    /// </summary>
    [Serializable]
    public class CERegionPermissionRole948s : CEntityListBase<CERegionPermissionRole948>
    {
    }

    /// <summary>
    /// Columns of CERegionPermissionRole948, for sorting and filtering.
    /// </summary>
    public enum enColRegionPermissionRole948
    {
        None,
        RegionPermissionRoleID,
        RegionPermissionID,
        RoleID
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "RegionPermissionRole948" table.
    /// </summary>
    public class CSCRegionPermissionRole948 : CSCBase<CSCRegionPermissionRole948, CERegionPermissionRole948, CERegionPermissionRole948s, enColRegionPermissionRole948>
    {
        /// <summary>The region permission roles of RegionPermissionID and RoleID (0: any), sorted and paged.</summary>
        public CERegionPermissionRole948s GetByForeignKey(int RegionPermissionID = 0, int RoleID = 0, int RegionPermissionRoleID = 0, enColRegionPermissionRole948 SortColumn = enColRegionPermissionRole948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "RegionPermissionID", RegionPermissionID, "RoleID", RoleID, "RegionPermissionRoleID", RegionPermissionRoleID);
        }
    }
}
