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
    /// Article user rating of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleUserRating10
    {
        [DataMember]
        public int ArticleUserRatingID { get; set; }

        [DataMember]
        public DateTime? AddDate { get; set; }

        [DataMember]
        public double Rating { get; set; }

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
    /// List of CEArticleUserRating10.
    /// </summary>
    [Serializable]
    public class CEArticleUserRating10s : CEntityListBase<CEArticleUserRating10>
    {
    }

    /// <summary>
    /// Columns of CEArticleUserRating10, for sorting and filtering.
    /// </summary>
    public enum enColArticleUserRating10
    {
        None,
        ArticleUserRatingID,
        AddDate,
        Rating,
        ArticleID,
        UserID,
        Article_ID,
        User_ID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ArticleUserRating10" table.
    /// </summary>
    public class CSCArticleUserRating10 : CSCBase<CSCArticleUserRating10, CEArticleUserRating10, CEArticleUserRating10s, enColArticleUserRating10>
    {
        /// <summary>The article user ratings that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEArticleUserRating10s GetByForeignKey(int Article_ID = 0, int User_ID = 0, enColArticleUserRating10 SortColumn = enColArticleUserRating10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ArticleID", Article_ID, "UserID", User_ID);
        }

        /// <summary>Inserts or updates the article user rating; returns it with its key.</summary>
        public CEArticleUserRating10 Save(CEAppSettings appSettings, CEArticleUserRating10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the article user ratings.</summary>
        public void Delete(CEAppSettings appSettings, CEArticleUserRating10s items)
        {
            foreach (CEArticleUserRating10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
