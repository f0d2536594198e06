/*
 * Holds the submission type lookup, a key, name and priority, with its list type, sort columns and
 * a client that returns every row sorted and paged through the base. CSCSubmission947.FillNames
 * reads the whole table to turn SubmissionTypeID into a name.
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
    /// SubmissionType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESubmissionType947
    {
        /// <summary>
        /// Must be unique across rows, because FillNames keys a dictionary on it and ToDictionary
        /// throws on a repeat.
        /// </summary>
        [DataMember]
        public int SubmissionTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Priority { get; set; }
    }

    /// <summary>
    /// List of CESubmissionType947.
    /// </summary>
    [Serializable]
    public class CESubmissionType947s : CEntityListBase<CESubmissionType947>
    {
    }

    /// <summary>
    /// Columns of CESubmissionType947, for sorting and filtering.
    /// </summary>
    public enum enColSubmissionType947
    {
        None,
        SubmissionTypeID,
        Name,
        Priority
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "SubmissionType947" table.
    /// </summary>
    public class CSCSubmissionType947 : CSCBase<CSCSubmissionType947, CESubmissionType947, CESubmissionType947s, enColSubmissionType947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CESubmissionType947s GetByForeignKey(enColSubmissionType947 SortColumn = enColSubmissionType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // No column and value pairs follow the paging arguments, so the result depends only on
            // the sort and page settings.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
