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
    /// Article user comment of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleUserComment10
    {
        [DataMember]
        public int ArticleUserCommentID { get; set; }

        [DataMember]
        public string AdditionalPermissionUserFilter { get; set; }

        [DataMember]
        public DateTime? Date { get; set; }

        [DataMember]
        public int Article_ID { get; set; }

        [DataMember]
        public int User_ID { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }

    /// <summary>
    /// CEArticleUserComment10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEArticleUserComment10_JSON : CEArticleUserComment10
    {
    }

    /// <summary>
    /// List of CEArticleUserComment10.
    /// </summary>
    [Serializable]
    public class CEArticleUserComment10s : CEntityListBase<CEArticleUserComment10>
    {
    }

    /// <summary>
    /// Columns of CEArticleUserComment10, for sorting and filtering.
    /// </summary>
    public enum enColArticleUserComment10
    {
        None,
        ArticleUserCommentID,
        AdditionalPermissionUserFilter,
        Date,
        Article_ID,
        User_ID,
        Comment
    }

    /// <summary>
    /// Extra columns of CEArticleUserComment10 lists (none so far).
    /// </summary>
    public enum enColArticleUserComment10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ArticleUserComment10" table.
    /// </summary>
    public class CSCArticleUserComment10 : CSCBase<CSCArticleUserComment10, CEArticleUserComment10, CEArticleUserComment10s, enColArticleUserComment10>
    {
        /// <summary>The article user comments that match the filters (0, -1 or null: any), sorted and paged; each with its children when DeepLoad.</summary>
        public CEArticleUserComment10s GetByForeignKey(int Article_ID = 0, int User_ID = 0, enColArticleUserComment10 SortColumn = enColArticleUserComment10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0, bool DeepLoad = false)
        {
            CEArticleUserComment10s retVal = GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "Article_ID", Article_ID, "User_ID", User_ID);

            for (int i = 0; DeepLoad && i < retVal.Count; i++)
            {
                retVal[i] = GetByPrimaryKeyBase(retVal[i].ArticleUserCommentID, true) ?? retVal[i];
            }

            return retVal;
        }

        /// <summary>Inserts or updates the article user comment; returns it with its key.</summary>
        public CEArticleUserComment10 Save(CEAppSettings appSettings, CEArticleUserComment10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the article user comment; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEArticleUserComment10 item)
        {
            return DeleteBase(item);
        }
    }
}
