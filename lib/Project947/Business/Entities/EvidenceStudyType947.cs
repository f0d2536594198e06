/*
 * Defines the EvidenceStudyType947 lookup row of key and name, its list and column enum, and a
 * client whose one method returns the rows through the shared base, sorted and paged.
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
    /// EvidenceStudyType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEvidenceStudyType947
    {
        [DataMember]
        public int EvidenceStudyTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEEvidenceStudyType947.
    /// </summary>
    [Serializable]
    public class CEEvidenceStudyType947s : CEntityListBase<CEEvidenceStudyType947>
    {
    }

    /// <summary>
    /// Columns of CEEvidenceStudyType947, for sorting and filtering.
    /// </summary>
    public enum enColEvidenceStudyType947
    {
        /// <summary>
        /// Values count from 0 in declaration order, so None, the 0 value, is the default
        /// SortColumn; adding members before the end renumbers those after them.
        /// </summary>
        None,
        EvidenceStudyTypeID,
        Name,
        EvidenceStudyType947
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "EvidenceStudyType947" table.
    /// </summary>
    public class CSCEvidenceStudyType947 : CSCBase<CSCEvidenceStudyType947, CEEvidenceStudyType947, CEEvidenceStudyType947s, enColEvidenceStudyType947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEEvidenceStudyType947s GetByForeignKey(enColEvidenceStudyType947 SortColumn = enColEvidenceStudyType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // No name/value filter pairs follow the paging arguments, so the base applies no
            // column filter and returns rows from the whole table.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
