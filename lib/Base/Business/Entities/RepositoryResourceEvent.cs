/*
 * Links repository documents to events and reads those links back for lists. A row holds its own
 * key, the document, event and platform keys, and the document name, file data and event date.
 * GetByForeignKey gets every row that matches the key filters, keeps those whose name or file
 * display name holds the search text, and only then applies the page size and number.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A repository document linked to a Event.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourceEvent : IRepositoryResourceEntityBase
    {
        /// <summary>
        /// Key of the link row, not of the document, which ResourceID carries.
        /// </summary>
        [DataMember]
        public int RepositoryResourceEventID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int EventID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public string ResourceIDName { get; set; }

        [DataMember]
        public int? RepositoryResourceFileID { get; set; }

        /// <summary>
        /// With ResourceIDName, the text GetByForeignKey searches; a match in either keeps the row.
        /// </summary>
        [DataMember]
        public string RepositoryResourceFileDisplayName { get; set; }

        [DataMember]
        public string RepositoryResourceFileExtension { get; set; }

        /// <summary>
        /// Nullable date used as the default sort column.
        /// </summary>
        [DataMember]
        public DateTime? EventDate { get; set; }
    }

    /// <summary>
    /// List of CERepositoryResourceEvent.
    /// </summary>
    [Serializable]
    public class CERepositoryResourceEvents : CEntityListBase<CERepositoryResourceEvent>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResourceEvent, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourceEvent
    {
        /// <summary>
        /// Unlike the enums that start with None, this one gives the key column the value 0.
        /// </summary>
        RepositoryResourceEventID,
        ResourceID,
        EventID,
        PlatformID,
        ResourceIDName,
        RepositoryResourceFileID,
        RepositoryResourceFileDisplayName,
        RepositoryResourceFileExtension,
        EventDate
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResourceEvent" table.
    /// </summary>
    public class CSCRepositoryResourceEvent : CSCBase<CSCRepositoryResourceEvent, CERepositoryResourceEvent, CERepositoryResourceEvents, enColRepositoryResourceEvent>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryResourceEvents GetByForeignKey(int ResourceID = 0, int EventID = 0, int PlatformID = 0, string Search = null, int CanAdmin = -1, enColRepositoryResourceEvent SortColumn = enColRepositoryResourceEvent.EventDate, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Paging after the in-memory search keeps pages full of matching rows; paging in the
            // base query would cut rows before the search, leaving pages short or empty.
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ResourceID", ResourceID, "EventID", EventID, "PlatformID", PlatformID)
                .Where(o => string.IsNullOrEmpty(Search) || Contains(o.ResourceIDName, Search) || Contains(o.RepositoryResourceFileDisplayName, Search)), PageSize, PageNum);
        }
    }
}
