/*
 * Links repository documents to key opinion leaders and reads those links back for lists. A row
 * holds its own key, the document, leader and platform keys, the document name and file data, and
 * FullName. GetByForeignKey loads all rows matching the key filters unpaged, keeps those whose
 * document name, file display name or FullName holds the search text, and then pages the rest.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A repository document linked to a KeyOpinionLeader.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourceKeyOpinionLeader : IRepositoryResourceEntityBase
    {
        /// <summary>
        /// Key of the link row; the linked document's key is ResourceID.
        /// </summary>
        [DataMember]
        public int RepositoryResourceKeyOpinionLeaderID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public string ResourceIDName { get; set; }

        [DataMember]
        public int? RepositoryResourceFileID { get; set; }

        [DataMember]
        public string RepositoryResourceFileDisplayName { get; set; }

        [DataMember]
        public string RepositoryResourceFileExtension { get; set; }

        /// <summary>
        /// Third search target besides the document name and file display name, and the default
        /// sort column; this entity has no date field.
        /// </summary>
        [DataMember]
        public string FullName { get; set; }
    }

    /// <summary>
    /// List of CERepositoryResourceKeyOpinionLeader.
    /// </summary>
    [Serializable]
    public class CERepositoryResourceKeyOpinionLeaders : CEntityListBase<CERepositoryResourceKeyOpinionLeader>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResourceKeyOpinionLeader, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourceKeyOpinionLeader
    {
        /// <summary>
        /// Starts at this key column with the value 0, as there is no None member; reordering
        /// renumbers the columns.
        /// </summary>
        RepositoryResourceKeyOpinionLeaderID,
        ResourceID,
        KeyOpinionLeaderID,
        PlatformID,
        ResourceIDName,
        RepositoryResourceFileID,
        RepositoryResourceFileDisplayName,
        RepositoryResourceFileExtension,
        FullName
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResourceKeyOpinionLeader" table.
    /// </summary>
    public class CSCRepositoryResourceKeyOpinionLeader : CSCBase<CSCRepositoryResourceKeyOpinionLeader, CERepositoryResourceKeyOpinionLeader, CERepositoryResourceKeyOpinionLeaders, enColRepositoryResourceKeyOpinionLeader>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryResourceKeyOpinionLeaders GetByForeignKey(int ResourceID = 0, int KeyOpinionLeaderID = 0, int PlatformID = 0, string Search = null, int CanAdmin = -1, enColRepositoryResourceKeyOpinionLeader SortColumn = enColRepositoryResourceKeyOpinionLeader.FullName, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Order of steps: the base query sorts with paging off, the Where drops rows not
            // matching Search (null or empty keeps all), and PageBase pages the rows left. A 0 key
            // filter means any.
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ResourceID", ResourceID, "KeyOpinionLeaderID", KeyOpinionLeaderID, "PlatformID", PlatformID)
                .Where(o => string.IsNullOrEmpty(Search) || Contains(o.ResourceIDName, Search) || Contains(o.RepositoryResourceFileDisplayName, Search) || Contains(o.FullName, Search)), PageSize, PageNum);
        }
    }
}
