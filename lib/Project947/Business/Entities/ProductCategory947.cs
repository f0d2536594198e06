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
    /// ProductCategory947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProductCategory947
    {
        [DataMember]
        public int ProductCategoryID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// CEProductCategory947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProductCategory947_JSON : CEProductCategory947
    {
    }

    /// <summary>
    /// List of CEProductCategory947.
    /// </summary>
    [Serializable]
    public class CEProductCategory947s : CEntityListBase<CEProductCategory947>
    {
    }

    /// <summary>
    /// Columns of CEProductCategory947, for sorting and filtering.
    /// </summary>
    public enum enColProductCategory947
    {
        None,
        ProductCategoryID,
        Name,
        DisplayOrder
    }

    /// <summary>
    /// Extra (computed) columns of CEProductCategory947 lists.
    /// </summary>
    public enum enColProductCategory947Ext
    {

    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "ProductCategory947" table.
    /// </summary>
    public class CSCProductCategory947 : CSCBase<CSCProductCategory947, CEProductCategory947, CEProductCategory947s, enColProductCategory947>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEProductCategory947 GetByPrimaryKey(int ProductCategoryID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ProductCategoryID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEProductCategory947 Save(CEAppSettings appSettings, CEProductCategory947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the items; refuses (InvalidOperationException) while another row refers to one of them.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEProductCategory947> items)
        {
            List<CEProductCategory947> list = items.ToList();
            list.ForEach(o => CSCProject947.EnsureUnused("product category", o.ProductCategoryID, "Product947.ProductCategoryID"));
            list.ForEach(o => DeleteBase(o));
        }
        /// <summary>All rows, sorted and paged.</summary>
        public CEProductCategory947s GetByForeignKey(enColProductCategory947 SortColumn = enColProductCategory947.DisplayOrder, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
