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
    /// User slide votes of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserSlideVotes10
    {
        [DataMember]
        public int UserSlideVoteID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int SlideID { get; set; }
    }

    /// <summary>
    /// CEUserSlideVotes10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserSlideVotes10_JSON : CEUserSlideVotes10
    {
    }

    /// <summary>
    /// List of CEUserSlideVotes10.
    /// </summary>
    [Serializable]
    public class CEUserSlideVotes10s : CEntityListBase<CEUserSlideVotes10>
    {
    }

    /// <summary>
    /// Columns of CEUserSlideVotes10, for sorting and filtering.
    /// </summary>
    public enum enColUserSlideVotes10
    {
        None,
        UserSlideVoteID,
        UserID,
        SlideID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "UserSlideVotes10" table.
    /// </summary>
    public class CSCUserSlideVotes10 : CSCBase<CSCUserSlideVotes10, CEUserSlideVotes10, CEUserSlideVotes10s, enColUserSlideVotes10>
    {
        /// <summary>The user slide votess that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEUserSlideVotes10s GetByForeignKey(int UserID = 0, int SlideID = 0, enColUserSlideVotes10 SortColumn = enColUserSlideVotes10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "SlideID", SlideID);
        }

        /// <summary>The user slide votes with this key, or null.</summary>
        public CEUserSlideVotes10 GetByPrimaryKey(int UserSlideVotesID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(UserSlideVotesID, DeepLoad);
        }

        /// <summary>Inserts or updates the user slide votes; returns it with its key.</summary>
        public CEUserSlideVotes10 Save(CEAppSettings appSettings, CEUserSlideVotes10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the user slide votess.</summary>
        public void Delete(CEAppSettings appSettings, CEUserSlideVotes10s items)
        {
            foreach (CEUserSlideVotes10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
