using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Comment of a user on a KOL.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderComment
    {
        [DataMember]
        public int CommentID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public DateTime? PostedOn { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderComment.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderComments : CEntityListBase<CEKeyOpinionLeaderComment>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderComment.
    /// </summary>
    public enum enColKeyOpinionLeaderComment
    {
        None,
        CommentID,
        KeyOpinionLeaderID,
        UserID,
        Comment,
        PostedOn
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderComment" table.
    /// </summary>
    public class CSCKeyOpinionLeaderComment : CSCBase<CSCKeyOpinionLeaderComment, CEKeyOpinionLeaderComment, CEKeyOpinionLeaderComments, enColKeyOpinionLeaderComment>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEKeyOpinionLeaderComments GetByForeignKey(int KeyOpinionLeaderID = 0, int UserID = 0, enColKeyOpinionLeaderComment SortColumn = enColKeyOpinionLeaderComment.CommentID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "KeyOpinionLeaderID", KeyOpinionLeaderID, "UserID", UserID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEKeyOpinionLeaderComment Save(CEAppSettings appSettings, CEKeyOpinionLeaderComment item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEKeyOpinionLeaderComment item)
        {
            return DeleteBase(item);
        }
    }
}
