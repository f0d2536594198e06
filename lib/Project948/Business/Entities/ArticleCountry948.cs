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
    /// A country an article applies to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleCountry948
    {
        [DataMember]
        public int ArticleCountryID { get; set; }

        [DataMember]
        public int ArticleID { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEArticleCountry948.
    /// </summary>
    [Serializable]
    public class CEArticleCountry948s : CEntityListBase<CEArticleCountry948>
    {
    }

    /// <summary>
    /// Columns of CEArticleCountry948, for sorting and filtering.
    /// </summary>
    public enum enColArticleCountry948
    {
        None,
        ArticleCountryID,
        ArticleID,
        CountryID
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "ArticleCountry948" table.
    /// </summary>
    public class CSCArticleCountry948 : CSCBase<CSCArticleCountry948, CEArticleCountry948, CEArticleCountry948s, enColArticleCountry948>
    {
        /// <summary>The article country of ArticleID and CountryID, or null.</summary>
        public CEArticleCountry948 GetByPrimaryKey(int ArticleID, int CountryID, bool DeepLoad = false)
        {
            return ArticleID == 0 || CountryID == 0 ? null : GetByForeignKey(ArticleID, CountryID).FirstOrDefault();
        }

        /// <summary>The article countries of ArticleID and CountryID (0: any), sorted and paged.</summary>
        public CEArticleCountry948s GetByForeignKey(int ArticleID = 0, int CountryID = 0, enColArticleCountry948 SortColumn = enColArticleCountry948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ArticleID", ArticleID, "CountryID", CountryID);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEArticleCountry948> items)
        {
            foreach (CEArticleCountry948 item in items.ToList())
            {
                DeleteBase(item);
            }
        }
    }
}
