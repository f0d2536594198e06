/*
 * Links a platform and a role to a role component. Its client lists these links filtered by
 * platform and by role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// PlatformRoleComponentDetail947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPlatformRoleComponentDetail947
    {
        [DataMember]
        public int PlatformRoleComponentDetailID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        /// <summary>
        /// GetByForeignKey takes no filter for this column; callers read it from the rows matched
        /// by platform and role.
        /// </summary>
        [DataMember]
        public int RoleComponentID { get; set; }
    }

    /// <summary>
    /// List of CEPlatformRoleComponentDetail947.
    /// </summary>
    [Serializable]
    public class CEPlatformRoleComponentDetail947s : CEntityListBase<CEPlatformRoleComponentDetail947>
    {
    }

    /// <summary>
    /// Columns of CEPlatformRoleComponentDetail947, for sorting and filtering.
    /// </summary>
    public enum enColPlatformRoleComponentDetail947
    {
        /// <summary>
        /// Every stored property has a member here, so any of them can serve as the sort column.
        /// </summary>
        None,
        PlatformRoleComponentDetailID,
        PlatformID,
        RoleID,
        RoleComponentID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "PlatformRoleComponentDetail947" table.
    /// </summary>
    public class CSCPlatformRoleComponentDetail947 : CSCBase<CSCPlatformRoleComponentDetail947, CEPlatformRoleComponentDetail947, CEPlatformRoleComponentDetail947s, enColPlatformRoleComponentDetail947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPlatformRoleComponentDetail947s GetByForeignKey(int PlatformID = 0, int RoleID = 0, enColPlatformRoleComponentDetail947 SortColumn = enColPlatformRoleComponentDetail947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Both filters go to the query in one call, so PlatformID and RoleID narrow the result
            // together. Rows for one platform across all roles come from passing RoleID at its
            // default of 0.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "PlatformID", PlatformID, "RoleID", RoleID);
        }
    }
}
