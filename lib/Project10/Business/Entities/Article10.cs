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
    /// Article of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticle10
    {
        [DataMember]
        public int ArticleID { get; set; }

        [DataMember]
        public string Filename { get; set; }

        [DataMember]
        public string Title { get; set; }
    }

    /// <summary>
    /// CEArticle10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticle10_JSON : CEArticle10
    {
    }

    /// <summary>
    /// List of CEArticle10.
    /// </summary>
    [Serializable]
    public class CEArticle10s : CEntityListBase<CEArticle10>
    {
        /// <summary>Sorts the list by the property the column names (ascending; the key order for a column that is no property).</summary>
        public void Sort(enColArticle10 sortColumn)
        {
            global::System.Reflection.PropertyInfo property = typeof(CEArticle10).GetProperty(sortColumn.ToString());
            if (property != null)
            {
                List<CEArticle10> sorted = this.OrderBy(o => property.GetValue(o, null)).ToList();
                Clear();
                AddRange(sorted);
            }
        }
    }

    /// <summary>
    /// Columns of CEArticle10, for sorting and filtering.
    /// </summary>
    public enum enColArticle10
    {
        None,
        ArticleID,
        Filename,
        Title
    }

    /// <summary>
    /// Extra columns of CEArticle10 lists (none so far).
    /// </summary>
    public enum enColArticle10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Article10" table.
    /// </summary>
    public class CSCArticle10 : CSCBase<CSCArticle10, CEArticle10, CEArticle10s, enColArticle10>
    {
        /// <summary>Inserts or updates the article; returns it with its key.</summary>
        public CEArticle10 Save(CEAppSettings appSettings, CEArticle10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The article with this key, or null.</summary>
        public CEArticle10 GetByPrimaryKey(int ArticleID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ArticleID, DeepLoad);
        }

        /// <summary>Deletes the articles.</summary>
        public void Delete(CEAppSettings appSettings, CEArticle10s items)
        {
            foreach (CEArticle10 item in items)
            {
                DeleteBase(item);
            }
        }


        /// <summary>All articles (with their child lists when DeepLoad); AuthUserID is the reader.</summary>
        public CEArticle10s GetAll(int AuthUserID, bool DeepLoad)
        {
            CEArticle10s retVal = GetAll();
            if (DeepLoad)
            {
                CEArticle10s loaded = new CEArticle10s();
                loaded.AddRange(retVal.Select(o => GetByPrimaryKeyBase(o.ArticleID, true)));
                loaded.NumItems = retVal.NumItems;
                retVal = loaded;
            }
            return retVal;
        }
    }
}
