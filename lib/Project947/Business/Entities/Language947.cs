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
    /// Language947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CELanguage947
    {
        [DataMember]
        public int LanguageID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CELanguage947.
    /// </summary>
    [Serializable]
    public class CELanguage947s : CEntityListBase<CELanguage947>
    {
    }

    /// <summary>
    /// Columns of CELanguage947, for sorting and filtering.
    /// </summary>
    public enum enColLanguage947
    {
        None,
        LanguageID,
        Name,
        Language947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "Language947" table.
    /// </summary>
    public class CSCLanguage947 : CSCBase<CSCLanguage947, CELanguage947, CELanguage947s, enColLanguage947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CELanguage947s GetByForeignKey(enColLanguage947 SortColumn = enColLanguage947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
