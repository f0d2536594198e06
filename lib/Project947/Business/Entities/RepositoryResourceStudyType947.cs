/*
 * Links resources to study types. Each CERepositoryResourceStudyType947 row joins one ResourceID
 * to one StudyTypeID, and the plural class is its list. The client's GetByForeignKey does no work
 * of its own: it forwards the two IDs as column-name/value pairs, along with the sort and paging
 * arguments, to GetByForeignKeyBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// RepositoryResourceStudyType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourceStudyType947
    {
        /// <summary>
        /// The key of the link row, not of the resource or the study type.
        /// </summary>
        [DataMember]
        public int RepositoryResourceStudyTypeID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int StudyTypeID { get; set; }
    }

    /// <summary>
    /// List of CERepositoryResourceStudyType947.
    /// </summary>
    [Serializable]
    public class CERepositoryResourceStudyType947s : CEntityListBase<CERepositoryResourceStudyType947>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResourceStudyType947, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourceStudyType947
    {
        /// <summary>
        /// None is 0 and each later member is one higher, so inserting a member changes the values
        /// of those after it.
        /// </summary>
        None,
        RepositoryResourceStudyTypeID,
        ResourceID,
        StudyTypeID,
        NIL
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResourceStudyType947" table.
    /// </summary>
    public class CSCRepositoryResourceStudyType947 : CSCBase<CSCRepositoryResourceStudyType947, CERepositoryResourceStudyType947, CERepositoryResourceStudyType947s, enColRepositoryResourceStudyType947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryResourceStudyType947s GetByForeignKey(int ResourceID = 0, int StudyTypeID = 0, enColRepositoryResourceStudyType947 SortColumn = enColRepositoryResourceStudyType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The column names are literal strings, so renaming ResourceID or StudyTypeID as
            // properties leaves these filters unchanged.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ResourceID", ResourceID, "StudyTypeID", StudyTypeID);
        }
    }
}
