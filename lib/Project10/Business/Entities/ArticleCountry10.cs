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
    /// Article country of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleCountry10
    {
        [DataMember]
        public int ArticleCountryID { get; set; }

        [DataMember]
        public int ArticleID { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEArticleCountry10.
    /// </summary>
    [Serializable]
    public class CEArticleCountry10s : CEntityListBase<CEArticleCountry10>
    {
    }

    /// <summary>
    /// Columns of CEArticleCountry10, for sorting and filtering.
    /// </summary>
    public enum enColArticleCountry10
    {
        None,
        ArticleCountryID,
        ArticleID,
        CountryID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ArticleCountry10" table.
    /// </summary>
    public class CSCArticleCountry10 : CSCBase<CSCArticleCountry10, CEArticleCountry10, CEArticleCountry10s, enColArticleCountry10>
    {
        /// <summary>The article countrys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEArticleCountry10s GetByForeignKey(int ArticleID = 0, int CountryID = 0, enColArticleCountry10 SortColumn = enColArticleCountry10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ArticleID", ArticleID, "CountryID", CountryID);
        }

        /// <summary>The link of the article and country, or null.</summary>
        public CEArticleCountry10 GetByPrimaryKey(int ArticleID, int CountryID, bool DeepLoad = false)
        {
            CEArticleCountry10 retVal = GetByForeignKey(ArticleID, CountryID).FirstOrDefault();
            return retVal == null || !DeepLoad ? retVal : GetByPrimaryKeyBase(retVal.ArticleCountryID, true);
        }
    }
}
