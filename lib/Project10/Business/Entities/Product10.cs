using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;
using WebApplication.Base;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Product of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProduct10
    {
        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public string Undefined { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CEProductPermission10[] ProductPermissions { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// CEProduct10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProduct10_JSON : CEProduct10
    {
    }

    /// <summary>
    /// List of CEProduct10.
    /// </summary>
    [Serializable]
    public class CEProduct10s : CEntityListBase<CEProduct10>
    {
    }

    /// <summary>
    /// Columns of CEProduct10, for sorting and filtering.
    /// </summary>
    public enum enColProduct10
    {
        Unknown,
        ProductID,
        DisplayOrder,
        Undefined,
        Name,
        IsActive
    }

    /// <summary>
    /// Extra columns of CEProduct10 lists (none so far).
    /// </summary>
    public enum enColProduct10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Product10" table.
    /// </summary>
    public class CSCProduct10 : CSCBase<CSCProduct10, CEProduct10, CEProduct10s, enColProduct10>
    {
        /// <summary>The products that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProduct10s GetByForeignKey(string Name = null, int PermissionID = 0, int IsActive = -1, int Filter3 = -1, int Filter4 = -1, int Filter5 = -1, enColProduct10 SortColumn = enColProduct10.Unknown, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (PermissionID == 0)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "Name", Name, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1));
            }

            // a permission: only the products granted to it
            CEProductPermission10s granted = CSCProductPermission10.Instance().GetByForeignKey(0, PermissionID);
            CEProduct10s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "Name", Name, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1));
            return PageBase(all.Where(o => granted.Any(p => p.ProductID == o.ProductID && p.IsActive)), PageSize, PageNum);
        }

        /// <summary>
        /// The products of the name (null: any) next to a display order: those it is greater than (GreaterThan: the
        /// products before it) or less than (LessThan: the products after it), sorted.
        /// </summary>
        public CEProduct10s GetByForeignKey(string Name, int PermissionID, enColProduct10 SortColumn, enMExpression SortExpression, enWExpression DisplayOrderExpression, int DisplayOrder)
        {
            CEProduct10s all = GetByForeignKey(Name, PermissionID, -1, -1, -1, -1, SortColumn, SortExpression == enMExpression.Ascending);
            return PageBase(all.Where(o => DisplayOrderExpression == enWExpression.GreaterThan ? o.DisplayOrder < DisplayOrder : o.DisplayOrder > DisplayOrder), 0, 0);
        }

        /// <summary>The product with this key, or null.</summary>
        public CEProduct10 GetByPrimaryKey(int ProductID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ProductID, DeepLoad);
        }

        /// <summary>Inserts or updates the product; returns it with its key.</summary>
        public CEProduct10 Save(CEAppSettings appSettings, CEProduct10 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.ProductID == 0 && item.DisplayOrder == 0)
            {
                item.DisplayOrder = GetAll().Select(o => o.DisplayOrder).DefaultIfEmpty(0).Max() + 1;
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the products.</summary>
        public void Delete(CEAppSettings appSettings, CEProduct10s items)
        {
            foreach (CEProduct10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
