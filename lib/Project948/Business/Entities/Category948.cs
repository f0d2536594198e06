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
    /// An article category.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECategory948
    {
        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CECategory948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECategory948_JSON : CECategory948
    {
    }

    /// <summary>
    /// List of CECategory948.
    /// </summary>
    [Serializable]
    public class CECategory948s : CEntityListBase<CECategory948>
    {
    }

    /// <summary>
    /// Columns of CECategory948, for sorting and filtering.
    /// </summary>
    public enum enColCategory948
    {
        None,
        CategoryID,
        Name
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "Category948" table.
    /// </summary>
    public class CSCCategory948 : CSCBase<CSCCategory948, CECategory948, CECategory948s, enColCategory948>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CECategory948 GetByPrimaryKey(int CategoryID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(CategoryID, DeepLoad);
        }

        /// <summary>The categories with this name (null: any), sorted and paged.</summary>
        public CECategory948s GetByForeignKey(string Name = null, enColCategory948 SortColumn = enColCategory948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "Name", Name);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CECategory948 Save(CEAppSettings appSettings, CECategory948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CECategory948s items)
        {
            foreach (CECategory948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
