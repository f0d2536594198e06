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
    /// ProductType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProductType947
    {
        [DataMember]
        public int ProductTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int NumSubmissions { get; set; }

        [DataMember]
        public string ProductName { get; set; }
    }

    /// <summary>
    /// CEProductType947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProductType947_JSON : CEProductType947
    {
    }

    /// <summary>
    /// List of CEProductType947.
    /// </summary>
    [Serializable]
    public class CEProductType947s : CEntityListBase<CEProductType947>
    {
    }

    /// <summary>
    /// Columns of CEProductType947, for sorting and filtering.
    /// </summary>
    public enum enColProductType947
    {
        None,
        ProductTypeID,
        Name,
        ProductName,
        NumSubmissions
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "ProductType947" table.
    /// </summary>
    public class CSCProductType947 : CSCBase<CSCProductType947, CEProductType947, CEProductType947s, enColProductType947>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEProductType947 GetByPrimaryKey(int ProductTypeID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ProductTypeID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEProductType947 Save(CEAppSettings appSettings, CEProductType947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the items; refuses (InvalidOperationException) while another row refers to one of them.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEProductType947> items)
        {
            List<CEProductType947> list = items.ToList();
            list.ForEach(o => CSCProject947.EnsureUnused("product type", o.ProductTypeID, "Submission947.ProductTypeID"));
            list.ForEach(o => DeleteBase(o));
        }
        /// <summary>The product types of this name (null: any), each with its number of submissions; sorted (ProductName: by name) and paged.</summary>
        public CEProductType947s GetByForeignKey(string Name = null, enColProductType947 SortColumn = enColProductType947.Name, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEProductType947s retVal = GetByForeignKeyBase(SortColumn == enColProductType947.ProductName ? enColProductType947.Name : SortColumn, SortAscending, PageSize, PageNum, "Name", Name);
            foreach (CEProductType947 item in retVal)
            {
                item.NumSubmissions = CSCSubmission947.Instance().GetByForeignKey(ProductTypeID: item.ProductTypeID).Count;
            }
            return retVal;
        }
    }
}
