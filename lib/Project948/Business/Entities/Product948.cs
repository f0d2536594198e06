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
    /// A product; ProductPermissions are the permissions that grant it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProduct948
    {
        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public CEProductPermission948[] ProductPermissions { get; set; }
    }

    /// <summary>
    /// CEProduct948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProduct948_JSON : CEProduct948
    {
    }

    /// <summary>
    /// List of CEProduct948.
    /// </summary>
    [Serializable]
    public class CEProduct948s : CEntityListBase<CEProduct948>
    {
    }

    /// <summary>
    /// Columns of CEProduct948, for sorting and filtering.
    /// </summary>
    public enum enColProduct948
    {
        None,
        ProductID,
        Name,
        IsActive,
        DisplayOrder
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "Product948" table.
    /// </summary>
    public class CSCProduct948 : CSCBase<CSCProduct948, CEProduct948, CEProduct948s, enColProduct948>
    {
        /// <summary>
        /// The products with this name (null: any), granted by an active permission PermissionID (0: any), active or not
        /// (IsActive 0/1, -1: any), and when IsFilterDisplayOrder is 1 a display order below (LT) or above (GT)
        /// DisplayOrder; sorted and paged.
        /// </summary>
        public CEProduct948s GetByForeignKey(string Name = null, int PermissionID = 0, int IsActive = -1, int IsFilterDisplayOrder = -1, int SearchDisplayOrder = -1, int DisplayOrder = 0, enColProduct948 SortColumn = enColProduct948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEProduct948s retVal = QueryBase("SELECT p.* FROM \"Product948\" p WHERE (@p0 = '' OR lower(p.\"Name\") = lower(@p0))"
                + " AND (@p1 = 0 OR EXISTS (SELECT 1 FROM \"ProductPermission948\" pp WHERE pp.\"ProductID\" = p.\"ProductID\" AND pp.\"PermissionID\" = @p1 AND pp.\"IsActive\"))"
                + " AND (@p2 = -1 OR p.\"IsActive\" = (@p2 = 1))"
                + " AND (@p3 <> 1 OR (@p4 = 1 AND p.\"DisplayOrder\" < @p5) OR (@p4 = 2 AND p.\"DisplayOrder\" > @p5)) ORDER BY p.\"ProductID\"",
                Name ?? "", PermissionID, IsActive, IsFilterDisplayOrder, SearchDisplayOrder, DisplayOrder);
            retVal.SetSortedEntityList(o => typeof(CEProduct948).GetProperty(SortColumn.ToString())?.GetValue(o, null), retVal, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }

        /// <summary>The products with a display order below (LT) or above (GT) DisplayOrder (IsFilterDisplayOrder 1), for reordering.</summary>
        public CEProduct948s GetByForeignKey(string Name, int PermissionID, int IsActive, int IsFilterDisplayOrder, enCASearchDisplayOrder948 SearchDisplayOrder, int DisplayOrder)
        {
            return GetByForeignKey(Name, PermissionID, IsActive, IsFilterDisplayOrder, (int)SearchDisplayOrder, DisplayOrder);
        }

        /// <summary>The product with this key, or null; with its permissions when DeepLoad.</summary>
        public CEProduct948 GetByPrimaryKey(int ProductID, bool DeepLoad = false)
        {
            CEProduct948 retVal = GetByPrimaryKeyBase(ProductID, DeepLoad);

            if (retVal != null && DeepLoad)
            {
                retVal.ProductPermissions = CSCProductPermission948.Instance().GetByForeignKey(ProductID, 0).ToArray();
            }
            return retVal;
        }

        /// <summary>Inserts or updates the product; with deepSave also its permissions (stored ones not in ProductPermissions are deleted).</summary>
        public CEProduct948 Save(CEAppSettings appSettings, CEProduct948 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.ProductID == 0 && item.DisplayOrder == 0)
            {
                item.DisplayOrder = GetAll().Select(o => o.DisplayOrder).DefaultIfEmpty(0).Max() + 1;
            }

            CEProduct948 retVal = SaveBase(item, false);

            if (retVal != null && deepSave && item.ProductPermissions != null)
            {
                CEProductPermission948s stored = CSCProductPermission948.Instance().GetByForeignKey(retVal.ProductID, 0);
                CSCProductPermission948.Instance().Delete(appSettings, stored.Where(o => !item.ProductPermissions.Any(p => p.ProductPermissionID == o.ProductPermissionID)));

                foreach (CEProductPermission948 permission in item.ProductPermissions)
                {
                    permission.ProductID = retVal.ProductID;
                    CSCProductPermission948.Instance().Save(appSettings, permission, comment);
                }
                retVal.ProductPermissions = CSCProductPermission948.Instance().GetByForeignKey(retVal.ProductID, 0).ToArray();
            }
            return retVal;
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CEProduct948s items)
        {
            foreach (CEProduct948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
