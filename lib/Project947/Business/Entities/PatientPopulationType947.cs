/*
 * Lookup table of patient population types, each with a sort order, listed in full through its
 * client.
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
    /// PatientPopulationType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPatientPopulationType947
    {
        [DataMember]
        public int PatientPopulationTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// GetByForeignKey does not order by this value by default; callers must pass SortColumn
        /// SortOrder to use it.
        /// </summary>
        [DataMember]
        public int SortOrder { get; set; }
    }

    /// <summary>
    /// List of CEPatientPopulationType947.
    /// </summary>
    [Serializable]
    public class CEPatientPopulationType947s : CEntityListBase<CEPatientPopulationType947>
    {
    }

    /// <summary>
    /// Columns of CEPatientPopulationType947, for sorting and filtering.
    /// </summary>
    public enum enColPatientPopulationType947
    {
        None,
        PatientPopulationTypeID,
        Name,
        SortOrder,
        /// <summary>
        /// NIL has no matching property on CEPatientPopulationType947.
        /// </summary>
        NIL
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "PatientPopulationType947" table.
    /// </summary>
    public class CSCPatientPopulationType947 : CSCBase<CSCPatientPopulationType947, CEPatientPopulationType947, CEPatientPopulationType947s, enColPatientPopulationType947>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEPatientPopulationType947s GetByForeignKey(enColPatientPopulationType947 SortColumn = enColPatientPopulationType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // No filter is passed, so all types are returned. Sorting and paging depend only on
            // the caller's arguments, which default to None and page size 0.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
