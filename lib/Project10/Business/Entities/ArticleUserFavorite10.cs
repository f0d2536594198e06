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
    /// Article user favorite of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleUserFavorite10
    {
        [DataMember]
        public int ArticleUserFavoriteID { get; set; }

        [DataMember]
        public DateTime? AddDate { get; set; }

        [DataMember]
        public int ArticleID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int Article_ID { get; set; }

        [DataMember]
        public int User_ID { get; set; }
    }

    /// <summary>
    /// List of CEArticleUserFavorite10.
    /// </summary>
    [Serializable]
    public class CEArticleUserFavorite10s : CEntityListBase<CEArticleUserFavorite10>
    {
    }

    /// <summary>
    /// Columns of CEArticleUserFavorite10, for sorting and filtering.
    /// </summary>
    public enum enColArticleUserFavorite10
    {
        None,
        ArticleUserFavoriteID,
        AddDate,
        ArticleID,
        UserID,
        Article_ID,
        User_ID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ArticleUserFavorite10" table.
    /// </summary>
    public class CSCArticleUserFavorite10 : CSCBase<CSCArticleUserFavorite10, CEArticleUserFavorite10, CEArticleUserFavorite10s, enColArticleUserFavorite10>
    {
        /// <summary>The article user favorites that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEArticleUserFavorite10s GetByForeignKey(int Article_ID = 0, int User_ID = 0, enColArticleUserFavorite10 SortColumn = enColArticleUserFavorite10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ArticleID", Article_ID, "UserID", User_ID);
        }

        /// <summary>Inserts or updates the article user favorite; returns it with its key.</summary>
        public CEArticleUserFavorite10 Save(CEAppSettings appSettings, CEArticleUserFavorite10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the article user favorites.</summary>
        public void Delete(CEAppSettings appSettings, CEArticleUserFavorite10s items)
        {
            foreach (CEArticleUserFavorite10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
