using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A repository document linked to a study.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourceStudy : IRepositoryResourceEntityBase
    {
        [DataMember]
        public int RepositoryResourceStudyID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public string ResourceIDName { get; set; }

        [DataMember]
        public int? RepositoryResourceFileID { get; set; }

        [DataMember]
        public string RepositoryResourceFileDisplayName { get; set; }

        [DataMember]
        public string RepositoryResourceFileExtension { get; set; }
    }

    /// <summary>
    /// List of CERepositoryResourceStudy.
    /// </summary>
    [Serializable]
    public class CERepositoryResourceStudys : CEntityListBase<CERepositoryResourceStudy>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResourceStudy, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourceStudy
    {
        _All,
        RepositoryResourceStudyID,
        ResourceID,
        StudyID,
        ResourceIDName,
        RepositoryResourceFileID,
        RepositoryResourceFileDisplayName,
        RepositoryResourceFileExtension
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResourceStudy" table.
    /// </summary>
    public class CSCRepositoryResourceStudy : CSCBase<CSCRepositoryResourceStudy, CERepositoryResourceStudy, CERepositoryResourceStudys, enColRepositoryResourceStudy>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryResourceStudys GetByForeignKey(int ResourceID = 0, int StudyID = 0, string MaxQueryID = null, enColRepositoryResourceStudy SortColumn = enColRepositoryResourceStudy._All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ResourceID", ResourceID, "StudyID", StudyID);
        }
    }
}
