/*
 * Holds the submission status lookup, a key, name and priority, with its list type, sort columns
 * and a client that returns every row sorted and paged through the base.
 * CSCSubmission947.FillNames reads the whole table to turn SubmissionStatusID into a name.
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
    /// SubmissionStatus947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESubmissionStatus947
    {
        /// <summary>
        /// Must be unique across rows: FillNames builds a dictionary on it, which throws on a
        /// repeated key.
        /// </summary>
        [DataMember]
        public int SubmissionStatusID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Priority { get; set; }
    }

    /// <summary>
    /// List of CESubmissionStatus947.
    /// </summary>
    [Serializable]
    public class CESubmissionStatus947s : CEntityListBase<CESubmissionStatus947>
    {
    }

    /// <summary>
    /// Columns of CESubmissionStatus947, for sorting and filtering.
    /// </summary>
    public enum enColSubmissionStatus947
    {
        None,
        SubmissionStatusID,
        Name,
        Priority
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "SubmissionStatus947" table.
    /// </summary>
    public class CSCSubmissionStatus947 : CSCBase<CSCSubmissionStatus947, CESubmissionStatus947, CESubmissionStatus947s, enColSubmissionStatus947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CESubmissionStatus947s GetByForeignKey(enColSubmissionStatus947 SortColumn = enColSubmissionStatus947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // No column and value pairs are passed, so only sorting and paging shape the result.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
