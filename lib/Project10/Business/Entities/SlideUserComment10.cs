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
    /// Slide user comment of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESlideUserComment10
    {
        [DataMember]
        public int CommentID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int SlideID { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }

    /// <summary>
    /// CESlideUserComment10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESlideUserComment10_JSON : CESlideUserComment10
    {
    }

    /// <summary>
    /// List of CESlideUserComment10.
    /// </summary>
    [Serializable]
    public class CESlideUserComment10s : CEntityListBase<CESlideUserComment10>
    {
    }

    /// <summary>
    /// Columns of CESlideUserComment10, for sorting and filtering.
    /// </summary>
    public enum enColSlideUserComment10
    {
        None,
        CommentID,
        UserID,
        SlideID,
        Comment
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "SlideUserComment10" table.
    /// </summary>
    public class CSCSlideUserComment10 : CSCBase<CSCSlideUserComment10, CESlideUserComment10, CESlideUserComment10s, enColSlideUserComment10>
    {
        /// <summary>Inserts or updates the slide user comment; returns it with its key.</summary>
        public CESlideUserComment10 Save(CEAppSettings appSettings, CESlideUserComment10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the slide user comments.</summary>
        public void Delete(CEAppSettings appSettings, CESlideUserComment10s items)
        {
            foreach (CESlideUserComment10 item in items)
            {
                DeleteBase(item);
            }
        }

        /// <summary>The slide user comments that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CESlideUserComment10s GetByForeignKey(int UserID = 0, int SlideID = 0, enColSlideUserComment10 SortColumn = enColSlideUserComment10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "SlideID", SlideID);
        }

        /// <summary>The slide user comment with this key, or null.</summary>
        public CESlideUserComment10 GetByPrimaryKey(int SlideUserCommentID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(SlideUserCommentID, DeepLoad);
        }
    }
}
