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
    /// A comment of a user on an article; Username is filled for display.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleUserComment948
    {
        [DataMember]
        public int ArticleUserCommentID { get; set; }

        [DataMember]
        public int ArticleID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public bool IsPublic { get; set; }

        [DataMember]
        public DateTime? Date { get; set; }

        [DataMember]
        public string Username { get; set; }
    }

    /// <summary>
    /// CEArticleUserComment948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleUserComment948_JSON : CEArticleUserComment948
    {
    }

    /// <summary>
    /// List of CEArticleUserComment948.
    /// </summary>
    [Serializable]
    public class CEArticleUserComment948s : CEntityListBase<CEArticleUserComment948>
    {
    }

    /// <summary>
    /// Columns of CEArticleUserComment948, for sorting and filtering.
    /// </summary>
    public enum enColArticleUserComment948
    {
        None,
        ArticleUserCommentID,
        ArticleID,
        UserID,
        Comment,
        IsPublic,
        Date,
        Username
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "ArticleUserComment948" table.
    /// </summary>
    public class CSCArticleUserComment948 : CSCBase<CSCArticleUserComment948, CEArticleUserComment948, CEArticleUserComment948s, enColArticleUserComment948>
    {
        /// <summary>The comments of ArticleID and UserID (0: any), sorted and paged.</summary>
        public CEArticleUserComment948s GetByForeignKey(int ArticleID = 0, int UserID = 0, enColArticleUserComment948 SortColumn = enColArticleUserComment948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0, bool DeepLoad = false)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ArticleID", ArticleID, "UserID", UserID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEArticleUserComment948 Save(CEAppSettings appSettings, CEArticleUserComment948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEArticleUserComment948 item)
        {
            return DeleteBase(item);
        }
    }
}
