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
    /// A permission that grants a product.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProductPermission948
    {
        [DataMember]
        public int ProductPermissionID { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public int PermissionID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// CEProductPermission948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProductPermission948_JSON : CEProductPermission948
    {
    }

    /// <summary>
    /// List of CEProductPermission948.
    /// </summary>
    [Serializable]
    public class CEProductPermission948s : CEntityListBase<CEProductPermission948>
    {
    }

    /// <summary>
    /// Columns of CEProductPermission948, for sorting and filtering.
    /// </summary>
    public enum enColProductPermission948
    {
        None,
        ProductPermissionID,
        ProductID,
        PermissionID,
        IsActive
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "ProductPermission948" table.
    /// </summary>
    public class CSCProductPermission948 : CSCBase<CSCProductPermission948, CEProductPermission948, CEProductPermission948s, enColProductPermission948>
    {
        /// <summary>The product permissions of ProductID and PermissionID (0: any), sorted and paged.</summary>
        public CEProductPermission948s GetByForeignKey(int ProductID = 0, int PermissionID = 0, enColProductPermission948 SortColumn = enColProductPermission948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ProductID", ProductID, "PermissionID", PermissionID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEProductPermission948 Save(CEAppSettings appSettings, CEProductPermission948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEProductPermission948> items)
        {
            foreach (CEProductPermission948 item in items.ToList())
            {
                DeleteBase(item);
            }
        }
    }
}
