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
    /// Product permission of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProductPermission10
    {
        [DataMember]
        public int ProductPermissionID { get; set; }

        [DataMember]
        public int PermissionID { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// CEProductPermission10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProductPermission10_JSON : CEProductPermission10
    {
    }

    /// <summary>
    /// List of CEProductPermission10.
    /// </summary>
    [Serializable]
    public class CEProductPermission10s : CEntityListBase<CEProductPermission10>
    {
    }

    /// <summary>
    /// Columns of CEProductPermission10, for sorting and filtering.
    /// </summary>
    public enum enColProductPermission10
    {
        None,
        ProductPermissionID,
        PermissionID,
        ProductID,
        IsActive
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProductPermission10" table.
    /// </summary>
    public class CSCProductPermission10 : CSCBase<CSCProductPermission10, CEProductPermission10, CEProductPermission10s, enColProductPermission10>
    {
        /// <summary>The product permissions that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProductPermission10s GetByForeignKey(int ProductID = 0, int PermissionID = 0, enColProductPermission10 SortColumn = enColProductPermission10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ProductID", ProductID, "PermissionID", PermissionID);
        }

        /// <summary>Inserts or updates the product permission; returns it with its key.</summary>
        public CEProductPermission10 Save(CEAppSettings appSettings, CEProductPermission10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
