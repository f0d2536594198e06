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
    /// Category of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECategory10
    {
        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CECategory10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECategory10_JSON : CECategory10
    {
    }

    /// <summary>
    /// List of CECategory10.
    /// </summary>
    [Serializable]
    public class CECategory10s : CEntityListBase<CECategory10>
    {
    }

    /// <summary>
    /// Columns of CECategory10, for sorting and filtering.
    /// </summary>
    public enum enColCategory10
    {
        None,
        CategoryID,
        Name
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Category10" table.
    /// </summary>
    public class CSCCategory10 : CSCBase<CSCCategory10, CECategory10, CECategory10s, enColCategory10>
    {
        /// <summary>The categorys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CECategory10s GetByForeignKey(string Name = null, enColCategory10 SortColumn = enColCategory10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "Name", Name);
        }

        /// <summary>The category with this key, or null.</summary>
        public CECategory10 GetByPrimaryKey(int CategoryID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(CategoryID, DeepLoad);
        }

        /// <summary>Inserts or updates the category; returns it with its key.</summary>
        public CECategory10 Save(CEAppSettings appSettings, CECategory10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the categorys.</summary>
        public void Delete(CEAppSettings appSettings, CECategory10s items)
        {
            foreach (CECategory10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
