/*
 * Serializable link between a KOL and an activity, plus a client that lists such links. The client
 * filters by KOL and activity ID in the base query, then keeps rows whose display names hold the
 * search text, and only then pages.
 */
using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Link of a KOL to an activity.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderActivity
    {
        [DataMember]
        public int KeyOpinionLeaderActivityID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public string KeyOpinionLeaderIDName { get; set; }

        [DataMember]
        public int ActivityID { get; set; }

        [DataMember]
        public string ActivityIDName { get; set; }

        /// <summary>
        /// Nullable. This is the default sort column of GetByForeignKey.
        /// </summary>
        [DataMember]
        public DateTime? ActivityDate { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderActivity.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderActivitys : CEntityListBase<CEKeyOpinionLeaderActivity>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderActivity.
    /// </summary>
    public enum enColKeyOpinionLeaderActivity
    {
        None,
        KeyOpinionLeaderActivityID,
        KeyOpinionLeaderID,
        KeyOpinionLeaderIDName,
        ActivityID,
        ActivityIDName,
        ActivityDate,
        DisplayOrder
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderActivity" table.
    /// </summary>
    public class CSCKeyOpinionLeaderActivity : CSCBase<CSCKeyOpinionLeaderActivity, CEKeyOpinionLeaderActivity, CEKeyOpinionLeaderActivitys, enColKeyOpinionLeaderActivity>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEKeyOpinionLeaderActivitys GetByForeignKey(int KeyOpinionLeaderID = 0, int ActivityID = 0, string Search = null, enColKeyOpinionLeaderActivity SortColumn = enColKeyOpinionLeaderActivity.ActivityDate, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // A zero ID means no filter on that column. Page size and number are passed as 0 so
            // that the search below runs over all matching rows before paging.
            CEKeyOpinionLeaderActivitys all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "KeyOpinionLeaderID", KeyOpinionLeaderID, "ActivityID", ActivityID);
            // A null or empty Search keeps every row. For example, searching "Smith" keeps a link
            // if either the KOL name or the activity name contains it. PageBase then cuts the
            // requested page from what remains.
            return PageBase(all.Where(o => string.IsNullOrEmpty(Search) || Contains(o.KeyOpinionLeaderIDName, Search) || Contains(o.ActivityIDName, Search)), PageSize, PageNum);
        }
    }
}
