/*
 * Links resources to patient population types. A CERepositoryResourcePatientPopulationType947 row
 * ties one ResourceID to one PatientPopulationTypeID, and the plural class is the list type the
 * client returns. GetByForeignKey forwards both IDs as column-name/value pairs, along with the
 * sort column, direction, page size and page number, to GetByForeignKeyBase, which does all the
 * selecting, sorting and paging. Nothing in this file filters or pages in memory.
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
    /// RepositoryResourcePatientPopulationType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourcePatientPopulationType947
    {
        /// <summary>
        /// Identity of the link row, separate from the resource and population type it joins.
        /// </summary>
        [DataMember]
        public int RepositoryResourcePatientPopulationTypeID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int PatientPopulationTypeID { get; set; }
    }

    /// <summary>
    /// List of CERepositoryResourcePatientPopulationType947.
    /// </summary>
    [Serializable]
    public class CERepositoryResourcePatientPopulationType947s : CEntityListBase<CERepositoryResourcePatientPopulationType947>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResourcePatientPopulationType947, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourcePatientPopulationType947
    {
        /// <summary>
        /// Values are implicit and start at 0 with None, so reordering or inserting members changes
        /// the numbers of the ones that follow.
        /// </summary>
        None,
        RepositoryResourcePatientPopulationTypeID,
        ResourceID,
        PatientPopulationTypeID,
        NIL
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResourcePatientPopulationType947" table.
    /// </summary>
    public class CSCRepositoryResourcePatientPopulationType947 : CSCBase<CSCRepositoryResourcePatientPopulationType947, CERepositoryResourcePatientPopulationType947, CERepositoryResourcePatientPopulationType947s, enColRepositoryResourcePatientPopulationType947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryResourcePatientPopulationType947s GetByForeignKey(int ResourceID = 0, int PatientPopulationTypeID = 0, enColRepositoryResourcePatientPopulationType947 SortColumn = enColRepositoryResourcePatientPopulationType947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The column names are passed as string literals, so they stay as written if a
            // property is renamed.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ResourceID", ResourceID, "PatientPopulationTypeID", PatientPopulationTypeID);
        }
    }
}
