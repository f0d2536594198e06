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
    /// An article a user marked as favourite.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleUserFavorite948
    {
        [DataMember]
        public int ArticleUserFavoriteID { get; set; }

        [DataMember]
        public int ArticleID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }
    }

    /// <summary>
    /// List of CEArticleUserFavorite948.
    /// </summary>
    [Serializable]
    public class CEArticleUserFavorite948s : CEntityListBase<CEArticleUserFavorite948>
    {
    }

    /// <summary>
    /// Columns of CEArticleUserFavorite948, for sorting and filtering.
    /// </summary>
    public enum enColArticleUserFavorite948
    {
        None,
        ArticleUserFavoriteID,
        ArticleID,
        UserID,
        DateAdded
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "ArticleUserFavorite948" table.
    /// </summary>
    public class CSCArticleUserFavorite948 : CSCBase<CSCArticleUserFavorite948, CEArticleUserFavorite948, CEArticleUserFavorite948s, enColArticleUserFavorite948>
    {
        /// <summary>The favourites of ArticleID and UserID (0: any), sorted and paged.</summary>
        public CEArticleUserFavorite948s GetByForeignKey(int ArticleID = 0, int UserID = 0, enColArticleUserFavorite948 SortColumn = enColArticleUserFavorite948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ArticleID", ArticleID, "UserID", UserID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEArticleUserFavorite948 Save(CEAppSettings appSettings, CEArticleUserFavorite948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CEArticleUserFavorite948s items)
        {
            foreach (CEArticleUserFavorite948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
