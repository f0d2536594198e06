using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A user taking part in a study.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyUser
    {
        [DataMember]
        public int StudyUserID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public int UserID { get; set; }
        /// <summary>A new, empty study user.</summary>
        public CEStudyUser()
        {
        }

        /// <summary>The given user as a study user.</summary>
        public CEStudyUser(CEUser user)
        {
            UserID = user.UserID;
        }
    }

    /// <summary>
    /// List of CEStudyUser.
    /// </summary>
    [Serializable]
    public class CEStudyUsers : CEntityListBase<CEStudyUser>
    {
    }

    /// <summary>
    /// Columns of CEStudyUser, for sorting and filtering.
    /// </summary>
    public enum enColStudyUser
    {
        StudyUserID,
        StudyID,
        UserID
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "StudyUser" table.
    /// </summary>
    public class CSCStudyUser : CSCBase<CSCStudyUser, CEStudyUser, CEStudyUsers, enColStudyUser>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEStudyUsers GetByForeignKey(int StudyID = 0, int UserID = 0, enColStudyUser SortColumn = enColStudyUser.StudyUserID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "StudyID", StudyID, "UserID", UserID);
        }
    }
}
