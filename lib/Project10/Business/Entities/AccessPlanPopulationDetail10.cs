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
    /// Access plan population detail of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanPopulationDetail10
    {
        [DataMember]
        public int AccessPlanPopulationDetailID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public int PopulationGroupID { get; set; }

        [DataMember]
        public int? Total { get; set; }

        [DataMember]
        public double? Pct { get; set; }

        [DataMember]
        public bool? IsAvailable { get; set; }

        [DataMember]
        public bool? IsPrimary { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// List of CEAccessPlanPopulationDetail10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanPopulationDetail10s : CEntityListBase<CEAccessPlanPopulationDetail10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanPopulationDetail10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanPopulationDetail10
    {
        None,
        AccessPlanPopulationDetailID,
        DisplayOrder,
        PopulationGroupID,
        Total,
        Pct,
        IsAvailable,
        IsPrimary,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanPopulationDetail10" table.
    /// </summary>
    public class CSCAccessPlanPopulationDetail10 : CSCBase<CSCAccessPlanPopulationDetail10, CEAccessPlanPopulationDetail10, CEAccessPlanPopulationDetail10s, enColAccessPlanPopulationDetail10>
    {
        /// <summary>The access plan population details that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanPopulationDetail10s GetByForeignKey(int AccessPlanID = 0, int Filter1 = -1, enColAccessPlanPopulationDetail10 SortColumn = enColAccessPlanPopulationDetail10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }

        /// <summary>Inserts or updates the access plan population detail; returns it with its key.</summary>
        public CEAccessPlanPopulationDetail10 Save(CEAppSettings appSettings, CEAccessPlanPopulationDetail10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
