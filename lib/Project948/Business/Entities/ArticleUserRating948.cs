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
    /// The rating a user gave an article.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleUserRating948
    {
        [DataMember]
        public int ArticleUserRatingID { get; set; }

        [DataMember]
        public int ArticleID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public double Rating { get; set; }
    }

    /// <summary>
    /// List of CEArticleUserRating948.
    /// </summary>
    [Serializable]
    public class CEArticleUserRating948s : CEntityListBase<CEArticleUserRating948>
    {
    }

    /// <summary>
    /// Columns of CEArticleUserRating948, for sorting and filtering.
    /// </summary>
    public enum enColArticleUserRating948
    {
        None,
        ArticleUserRatingID,
        ArticleID,
        UserID,
        Rating
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "ArticleUserRating948" table.
    /// </summary>
    public class CSCArticleUserRating948 : CSCBase<CSCArticleUserRating948, CEArticleUserRating948, CEArticleUserRating948s, enColArticleUserRating948>
    {
        /// <summary>The ratings of ArticleID and UserID (0: any), sorted and paged.</summary>
        public CEArticleUserRating948s GetByForeignKey(int ArticleID = 0, int UserID = 0, enColArticleUserRating948 SortColumn = enColArticleUserRating948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ArticleID", ArticleID, "UserID", UserID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEArticleUserRating948 Save(CEAppSettings appSettings, CEArticleUserRating948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CEArticleUserRating948s items)
        {
            foreach (CEArticleUserRating948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
