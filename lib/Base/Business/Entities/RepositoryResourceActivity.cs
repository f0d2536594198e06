/*
 * Links repository documents to activities and reads those links back for lists. Each row holds
 * its own key, the document, activity and platform keys, and the document name, file data and
 * activity date that the client uses to search and sort. GetByForeignKey fetches all matching rows
 * unpaged from the base, filters them by search text in memory, then pages what remains.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A repository document linked to a Activity.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourceActivity : IRepositoryResourceEntityBase
    {
        /// <summary>
        /// Key of the link row itself; ResourceID is the key of the linked document.
        /// </summary>
        [DataMember]
        public int RepositoryResourceActivityID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int ActivityID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        /// <summary>
        /// Searched by GetByForeignKey together with RepositoryResourceFileDisplayName; a row
        /// matches when either contains the text.
        /// </summary>
        [DataMember]
        public string ResourceIDName { get; set; }

        [DataMember]
        public int? RepositoryResourceFileID { get; set; }

        [DataMember]
        public string RepositoryResourceFileDisplayName { get; set; }

        [DataMember]
        public string RepositoryResourceFileExtension { get; set; }

        /// <summary>
        /// Nullable, and the default sort column of GetByForeignKey.
        /// </summary>
        [DataMember]
        public DateTime? ActivityDate { get; set; }
    }

    /// <summary>
    /// List of CERepositoryResourceActivity.
    /// </summary>
    [Serializable]
    public class CERepositoryResourceActivitys : CEntityListBase<CERepositoryResourceActivity>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResourceActivity, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourceActivity
    {
        /// <summary>
        /// No None member comes first, so this key column has the value 0; reordering members
        /// renumbers them.
        /// </summary>
        RepositoryResourceActivityID,
        ResourceID,
        ActivityID,
        PlatformID,
        ResourceIDName,
        RepositoryResourceFileID,
        RepositoryResourceFileDisplayName,
        RepositoryResourceFileExtension,
        ActivityDate
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResourceActivity" table.
    /// </summary>
    public class CSCRepositoryResourceActivity : CSCBase<CSCRepositoryResourceActivity, CERepositoryResourceActivity, CERepositoryResourceActivitys, enColRepositoryResourceActivity>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryResourceActivitys GetByForeignKey(int ResourceID = 0, int ActivityID = 0, int PlatformID = 0, string Search = null, int CanAdmin = -1, enColRepositoryResourceActivity SortColumn = enColRepositoryResourceActivity.ActivityDate, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Paging is off (0, 0) in the base query and done by PageBase after the search filter,
            // so each page holds only matching rows; with Search null or empty every row passes. A
            // zero ID filter means any.
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ResourceID", ResourceID, "ActivityID", ActivityID, "PlatformID", PlatformID)
                .Where(o => string.IsNullOrEmpty(Search) || Contains(o.ResourceIDName, Search) || Contains(o.RepositoryResourceFileDisplayName, Search)), PageSize, PageNum);
        }
    }
}
