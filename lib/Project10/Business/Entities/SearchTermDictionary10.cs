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
    /// Search term dictionary of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESearchTermDictionary10
    {
        [DataMember]
        public int TermID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CESearchTermDictionary10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESearchTermDictionary10_JSON : CESearchTermDictionary10
    {
    }

    /// <summary>
    /// List of CESearchTermDictionary10.
    /// </summary>
    [Serializable]
    public class CESearchTermDictionary10s : CEntityListBase<CESearchTermDictionary10>
    {
    }

    /// <summary>
    /// Columns of CESearchTermDictionary10, for sorting and filtering.
    /// </summary>
    public enum enColSearchTermDictionary10
    {
        None,
        TermID,
        Name
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "SearchTermDictionary10" table.
    /// </summary>
    public class CSCSearchTermDictionary10 : CSCBase<CSCSearchTermDictionary10, CESearchTermDictionary10, CESearchTermDictionary10s, enColSearchTermDictionary10>
    {
        /// <summary>The search term dictionary with this key, or null.</summary>
        public CESearchTermDictionary10 GetByPrimaryKey(int TermID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(TermID, DeepLoad);
        }

        /// <summary>The search term dictionarys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CESearchTermDictionary10s GetByForeignKey(enColSearchTermDictionary10 SortColumn = enColSearchTermDictionary10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the search term dictionary; returns it with its key.</summary>
        public CESearchTermDictionary10 Save(CEAppSettings appSettings, CESearchTermDictionary10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the search term dictionarys with their abbreviations.</summary>
        public void Delete(CEAppSettings appSettings, CESearchTermDictionary10s items)
        {
            foreach (CESearchTermDictionary10 item in items)
            {
                CSCSearchTermDictionaryAbbr10.Instance().Delete(appSettings, CSCSearchTermDictionaryAbbr10.Instance().GetByForeignKey(item.TermID));
                DeleteBase(item);
            }
        }
    }
}
