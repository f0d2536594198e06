/*
 * Serializable link between a KOL and an event, plus a client that lists such links. The base
 * query filters by KOL and event ID and sorts by event date by default. Rows are then narrowed by
 * the search text over both display names, and only then paged.
 */
using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Link of a KOL to an event.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderEvent
    {
        [DataMember]
        public int KeyOpinionLeaderEventID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public string KeyOpinionLeaderIDName { get; set; }

        [DataMember]
        public int EventID { get; set; }

        [DataMember]
        public string EventIDName { get; set; }

        /// <summary>
        /// Nullable. This is the default sort column of GetByForeignKey.
        /// </summary>
        [DataMember]
        public DateTime? EventDate { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderEvent.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderEvents : CEntityListBase<CEKeyOpinionLeaderEvent>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderEvent.
    /// </summary>
    public enum enColKeyOpinionLeaderEvent
    {
        None,
        KeyOpinionLeaderEventID,
        KeyOpinionLeaderID,
        KeyOpinionLeaderIDName,
        EventID,
        EventIDName,
        EventDate,
        DisplayOrder
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderEvent" table.
    /// </summary>
    public class CSCKeyOpinionLeaderEvent : CSCBase<CSCKeyOpinionLeaderEvent, CEKeyOpinionLeaderEvent, CEKeyOpinionLeaderEvents, enColKeyOpinionLeaderEvent>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEKeyOpinionLeaderEvents GetByForeignKey(int KeyOpinionLeaderID = 0, int EventID = 0, string Search = null, enColKeyOpinionLeaderEvent SortColumn = enColKeyOpinionLeaderEvent.EventDate, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // A zero KOL or event ID means no filter on that column. Paging is held back here so
            // that the search counts before PageBase.
            CEKeyOpinionLeaderEvents all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "KeyOpinionLeaderID", KeyOpinionLeaderID, "EventID", EventID);
            // With an empty Search every row passes. Otherwise a row passes if its KOL name or
            // event name contains Search, and PageBase pages the survivors.
            return PageBase(all.Where(o => string.IsNullOrEmpty(Search) || Contains(o.KeyOpinionLeaderIDName, Search) || Contains(o.EventIDName, Search)), PageSize, PageNum);
        }
    }
}
