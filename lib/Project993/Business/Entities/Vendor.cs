using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project993.Business.Entities;

namespace Project993.Business.Entities
{
    /// <summary>
    /// Vendor of products.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEVendor993
    {
        [DataMember]
        public int VendorID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsVerified { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }
    }

    /// <summary>
    /// CEVendor993 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEVendor993_JSON : CEVendor993
    {
    }

    /// <summary>
    /// List of CEVendor993.
    /// </summary>
    [Serializable]
    public class CEVendor993s : CEntityListBase<CEVendor993>
    {
    }

    /// <summary>
    /// Columns of CEVendor993, for sorting and filtering.
    /// </summary>
    public enum enColVendor993
    {
        None,
        VendorID,
        Name,
        IsVerified,
        DateAdded,
        DateModified
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "Vendor993" table.
    /// </summary>
    public class CSCVendor993 : CSCBase<CSCVendor993, CEVendor993, CEVendor993s, enColVendor993>
    {
        /// <summary>The rows of a name (null: any), containing the search text in the name (null: any), verified or not (-1: any), sorted and paged.</summary>
        public CEVendor993s GetByForeignKey(string Name = null, string Search = null, int IsVerified = -1, enColVendor993 SortColumn = enColVendor993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEVendor993s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "Name", Name, "IsVerified", IsVerified < 0 ? null : (object)(IsVerified == 1));
            return PageBase(all.Where(o => string.IsNullOrEmpty(Search) || (o.Name ?? "").IndexOf(Search, StringComparison.OrdinalIgnoreCase) >= 0), PageSize, PageNum);
        }

        /// <summary>The row with this key, or null.</summary>
        public CEVendor993 GetByPrimaryKey(int VendorID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(VendorID, DeepLoad);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEVendor993 Save(CEAppSettings appSettings, CEVendor993 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the rows.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEVendor993> items)
        {
            foreach (CEVendor993 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
