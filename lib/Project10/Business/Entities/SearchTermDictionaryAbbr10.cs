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
    /// Search term dictionary abbr of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESearchTermDictionaryAbbr10
    {
        [DataMember]
        public int TermAbbrID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int TermID { get; set; }

    }

    /// <summary>
    /// CESearchTermDictionaryAbbr10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESearchTermDictionaryAbbr10_JSON : CESearchTermDictionaryAbbr10
    {
    }

    /// <summary>
    /// List of CESearchTermDictionaryAbbr10.
    /// </summary>
    [Serializable]
    public class CESearchTermDictionaryAbbr10s : CEntityListBase<CESearchTermDictionaryAbbr10>
    {
    }

    /// <summary>
    /// Columns of CESearchTermDictionaryAbbr10, for sorting and filtering.
    /// </summary>
    public enum enColSearchTermDictionaryAbbr10
    {
        None,
        TermAbbrID,
        Name,
        TermID,
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "SearchTermDictionaryAbbr10" table.
    /// </summary>
    public class CSCSearchTermDictionaryAbbr10 : CSCBase<CSCSearchTermDictionaryAbbr10, CESearchTermDictionaryAbbr10, CESearchTermDictionaryAbbr10s, enColSearchTermDictionaryAbbr10>
    {
        /// <summary>The search term dictionary abbrs that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CESearchTermDictionaryAbbr10s GetByForeignKey(int TermID = 0, enColSearchTermDictionaryAbbr10 SortColumn = enColSearchTermDictionaryAbbr10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "TermID", TermID);
        }

        /// <summary>The search term dictionary abbr with this key, or null.</summary>
        public CESearchTermDictionaryAbbr10 GetByPrimaryKey(int SearchTermDictionaryAbbrID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(SearchTermDictionaryAbbrID, DeepLoad);
        }

        /// <summary>Inserts or updates the search term dictionary abbr; returns it with its key.</summary>
        public CESearchTermDictionaryAbbr10 Save(CEAppSettings appSettings, CESearchTermDictionaryAbbr10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the search term dictionary abbrs.</summary>
        public void Delete(CEAppSettings appSettings, CESearchTermDictionaryAbbr10s items)
        {
            foreach (CESearchTermDictionaryAbbr10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
