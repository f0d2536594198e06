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
    /// Population group of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPopulationGroup10
    {
        [DataMember]
        public int PopulationGroupID { get; set; }

        [DataMember]
        public string PopGroupFilter { get; set; }
    }

    /// <summary>
    /// List of CEPopulationGroup10.
    /// </summary>
    [Serializable]
    public class CEPopulationGroup10s : CEntityListBase<CEPopulationGroup10>
    {
    }

    /// <summary>
    /// Columns of CEPopulationGroup10, for sorting and filtering.
    /// </summary>
    public enum enColPopulationGroup10
    {
        None,
        PopulationGroupID,
        PopGroupFilter
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "PopulationGroup10" table.
    /// </summary>
    public class CSCPopulationGroup10 : CSCBase<CSCPopulationGroup10, CEPopulationGroup10, CEPopulationGroup10s, enColPopulationGroup10>
    {
        /// <summary>The population groups that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPopulationGroup10s GetByForeignKey(enColPopulationGroup10 SortColumn = enColPopulationGroup10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
