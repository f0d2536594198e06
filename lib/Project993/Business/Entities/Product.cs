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
    /// Product used in a cleaning workflow.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProduct993
    {
        [DataMember]
        public int ProductID { get; set; }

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
    /// CEProduct993 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProduct993_JSON : CEProduct993
    {
    }

    /// <summary>
    /// List of CEProduct993.
    /// </summary>
    [Serializable]
    public class CEProduct993s : CEntityListBase<CEProduct993>
    {
    }

    /// <summary>
    /// Columns of CEProduct993, for sorting and filtering.
    /// </summary>
    public enum enColProduct993
    {
        None,
        ProductID,
        Name,
        IsVerified,
        DateAdded,
        DateModified
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "Product993" table.
    /// </summary>
    public class CSCProduct993 : CSCBase<CSCProduct993, CEProduct993, CEProduct993s, enColProduct993>
    {
        /// <summary>The rows of a name (null: any), containing the search text in the name (null: any), verified or not (-1: any), sorted and paged.</summary>
        public CEProduct993s GetByForeignKey(string Name = null, string Search = null, int IsVerified = -1, enColProduct993 SortColumn = enColProduct993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEProduct993s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "Name", Name, "IsVerified", IsVerified < 0 ? null : (object)(IsVerified == 1));
            return PageBase(all.Where(o => string.IsNullOrEmpty(Search) || (o.Name ?? "").IndexOf(Search, StringComparison.OrdinalIgnoreCase) >= 0), PageSize, PageNum);
        }

        /// <summary>The row with this key, or null.</summary>
        public CEProduct993 GetByPrimaryKey(int ProductID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ProductID, DeepLoad);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEProduct993 Save(CEAppSettings appSettings, CEProduct993 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the rows.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEProduct993> items)
        {
            foreach (CEProduct993 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
