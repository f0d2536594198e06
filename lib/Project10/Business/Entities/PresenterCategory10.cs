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
    /// Presenter category of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPresenterCategory10
    {
        [DataMember]
        public int PresenterCategoryID { get; set; }

        [DataMember]
        public int CategoryID { get; set; }
    }

    /// <summary>
    /// CEPresenterCategory10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPresenterCategory10_JSON : CEPresenterCategory10
    {
    }

    /// <summary>
    /// List of CEPresenterCategory10.
    /// </summary>
    [Serializable]
    public class CEPresenterCategory10s : CEntityListBase<CEPresenterCategory10>
    {
    }

    /// <summary>
    /// Columns of CEPresenterCategory10, for sorting and filtering.
    /// </summary>
    public enum enColPresenterCategory10
    {
        None,
        PresenterCategoryID,
        CategoryID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "PresenterCategory10" table.
    /// </summary>
    public class CSCPresenterCategory10 : CSCBase<CSCPresenterCategory10, CEPresenterCategory10, CEPresenterCategory10s, enColPresenterCategory10>
    {
        /// <summary>The presenter categorys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPresenterCategory10s GetByForeignKey(enColPresenterCategory10 SortColumn = enColPresenterCategory10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>The presenter category with this key, or null.</summary>
        public CEPresenterCategory10 GetByPrimaryKey(int PresenterCategoryID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PresenterCategoryID, DeepLoad);
        }

        /// <summary>Inserts or updates the presenter category; returns it with its key.</summary>
        public CEPresenterCategory10 Save(CEAppSettings appSettings, CEPresenterCategory10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the presenter categorys.</summary>
        public void Delete(CEAppSettings appSettings, CEPresenterCategory10s items)
        {
            foreach (CEPresenterCategory10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
