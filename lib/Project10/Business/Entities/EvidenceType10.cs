using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Evidence type of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEvidenceType10
    {
        [DataMember]
        public int EvidenceTypeID { get; set; }

        [DataMember]
        public string LegendHex { get; set; }
    }

    /// <summary>
    /// List of CEEvidenceType10.
    /// </summary>
    [Serializable]
    public class CEEvidenceType10s : CEntityListBase<CEEvidenceType10>
    {
    }

    /// <summary>
    /// Columns of CEEvidenceType10, for sorting and filtering.
    /// </summary>
    public enum enColEvidenceType10
    {
        None,
        EvidenceTypeID,
        LegendHex
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "EvidenceType10" table.
    /// </summary>
    public class CSCEvidenceType10 : CSCBase<CSCEvidenceType10, CEEvidenceType10, CEEvidenceType10s, enColEvidenceType10>
    {
        /// <summary>The evidence types that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEvidenceType10s GetByForeignKey(enColEvidenceType10 SortColumn = enColEvidenceType10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
