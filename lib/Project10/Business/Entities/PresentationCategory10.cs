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
    /// Presentation category of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPresentationCategory10
    {
        [DataMember]
        public int PresentationCategoryID { get; set; }

        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public int PresentationID { get; set; }
    }

    /// <summary>
    /// CEPresentationCategory10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPresentationCategory10_JSON : CEPresentationCategory10
    {
    }

    /// <summary>
    /// List of CEPresentationCategory10.
    /// </summary>
    [Serializable]
    public class CEPresentationCategory10s : CEntityListBase<CEPresentationCategory10>
    {
    }

    /// <summary>
    /// Columns of CEPresentationCategory10, for sorting and filtering.
    /// </summary>
    public enum enColPresentationCategory10
    {
        None,
        PresentationCategoryID,
        CategoryID,
        PresentationID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "PresentationCategory10" table.
    /// </summary>
    public class CSCPresentationCategory10 : CSCBase<CSCPresentationCategory10, CEPresentationCategory10, CEPresentationCategory10s, enColPresentationCategory10>
    {
        /// <summary>The presentation categorys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPresentationCategory10s GetByForeignKey(int PresentationID = 0, int CategoryID = 0, enColPresentationCategory10 SortColumn = enColPresentationCategory10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "PresentationID", PresentationID, "CategoryID", CategoryID);
        }

        /// <summary>The presentation category with this key, or null.</summary>
        public CEPresentationCategory10 GetByPrimaryKey(int PresentationCategoryID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PresentationCategoryID, DeepLoad);
        }

        /// <summary>Inserts or updates the presentation category; returns it with its key.</summary>
        public CEPresentationCategory10 Save(CEAppSettings appSettings, CEPresentationCategory10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the presentation categorys.</summary>
        public void Delete(CEAppSettings appSettings, CEPresentationCategory10s items)
        {
            foreach (CEPresentationCategory10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
