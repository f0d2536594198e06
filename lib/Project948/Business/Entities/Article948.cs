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
    /// An article (study publication) with its file and summary file in the project folder Article.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticle948
    {
        [DataMember]
        public int ArticleID { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public int GroupType { get; set; }

        [DataMember]
        public int ArticleYear { get; set; }

        [DataMember]
        public string Filename { get; set; }

        [DataMember]
        public string SummaryFilename { get; set; }

        [DataMember]
        public string AllCommenters { get; set; }

        [DataMember]
        public CEArticleUserComment948[] ArticleComments { get; set; }

        [DataMember]
        public CEArticleCountry948[] ArticleCountries { get; set; }
    }

    /// <summary>
    /// CEArticle948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticle948_JSON : CEArticle948
    {
    }

    /// <summary>
    /// List of CEArticle948.
    /// </summary>
    [Serializable]
    public class CEArticle948s : CEntityListBase<CEArticle948>
    {
        /// <summary>Sorts the articles by the column (GroupTypeArticleYear: group type, then year).</summary>
        public void Sort(enColArticle948 column)
        {
            List<CEArticle948> sorted = column == enColArticle948.GroupTypeArticleYear
                ? this.OrderBy(o => o.GroupType).ThenBy(o => o.ArticleYear).ToList()
                : this.OrderBy(o => typeof(CEArticle948).GetProperty(column.ToString())?.GetValue(o, null)).ToList();
            Clear();
            AddRange(sorted);
        }
    }

    /// <summary>
    /// Columns of CEArticle948, for sorting and filtering.
    /// </summary>
    public enum enColArticle948
    {
        None,
        ArticleID,
        Title,
        CategoryID,
        GroupType,
        ArticleYear,
        Filename,
        SummaryFilename,
        AllCommenters,
        GroupTypeArticleYear
    }

    /// <summary>
    /// Extra (derived) columns of CEArticle948 lists.
    /// </summary>
    public enum enColArticle948Ext
    {

    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "Article948" table.
    /// </summary>
    public class CSCArticle948 : CSCBase<CSCArticle948, CEArticle948, CEArticle948s, enColArticle948>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CEArticle948 GetByPrimaryKey(int ArticleID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ArticleID, DeepLoad);
        }

        /// <summary>All articles; with their child lists when DeepLoad.</summary>
        public CEArticle948s GetAll(int AuthUserID, bool DeepLoad)
        {
            CEArticle948s retVal = GetAll();

            if (DeepLoad)
            {
                CEArticle948s loaded = new CEArticle948s();
                loaded.AddRange(retVal.Select(o => GetByPrimaryKey(o.ArticleID, true)));
                loaded.NumItems = loaded.Count;
                retVal = loaded;
            }
            return retVal;
        }

        /// <summary>Inserts or updates the article; with deepSave also its child lists (stored countries not in ArticleCountries are deleted).</summary>
        public CEArticle948 Save(CEAppSettings appSettings, CEArticle948 item, string comment = "", bool deepSave = false)
        {
            CEArticle948 retVal = SaveBase(item, deepSave);

            if (retVal != null && deepSave && item.ArticleCountries != null)
            {
                CEArticleCountry948s stored = CSCArticleCountry948.Instance().GetByForeignKey(retVal.ArticleID, 0);
                CSCArticleCountry948.Instance().Delete(appSettings, stored.Where(o => !item.ArticleCountries.Any(c => c.ArticleCountryID == o.ArticleCountryID)));
            }
            return retVal;
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CEArticle948s items)
        {
            foreach (CEArticle948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
