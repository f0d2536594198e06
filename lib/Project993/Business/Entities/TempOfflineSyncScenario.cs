using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project993.Business.Entities;

namespace Project993.Business.Entities
{
    /// <summary>
    /// A scenario made offline, with the stored hospital, department and scenario it maps to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETempOfflineSyncScenario993
    {
        [DataMember]
        public int TempOfflineSyncScenarioID { get; set; }

        [DataMember]
        public int TokenID { get; set; }

        [DataMember]
        public int EntityScenarioID { get; set; }

        [DataMember]
        public int EntityHospitalID { get; set; }

        [DataMember]
        public int? EntityDepartmentID { get; set; }

        /// <summary>
        /// A value here is what GetByForeignKey counts as mapped; null means the scenario is not
        /// mapped yet, whatever the department and scenario mappings hold.
        /// </summary>
        [DataMember]
        public int? MappedHospitalID { get; set; }

        [DataMember]
        public int? MappedDepartmentID { get; set; }

        [DataMember]
        public int? MappedScenarioID { get; set; }
    }

    /// <summary>
    /// List of CETempOfflineSyncScenario993.
    /// </summary>
    [Serializable]
    public class CETempOfflineSyncScenario993s : CEntityListBase<CETempOfflineSyncScenario993>
    {
    }

    /// <summary>
    /// Columns of CETempOfflineSyncScenario993, for sorting and filtering.
    /// </summary>
    public enum enColTempOfflineSyncScenario993
    {
        None,
        TempOfflineSyncScenarioID,
        TokenID,
        EntityScenarioID,
        EntityHospitalID,
        EntityDepartmentID,
        MappedHospitalID,
        MappedDepartmentID,
        MappedScenarioID
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "TempOfflineSyncScenario993" table.
    /// </summary>
    public class CSCTempOfflineSyncScenario993 : CSCBase<CSCTempOfflineSyncScenario993, CETempOfflineSyncScenario993, CETempOfflineSyncScenario993s, enColTempOfflineSyncScenario993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CETempOfflineSyncScenario993s GetByForeignKey(int TokenID = 0, int IsMapped = -1, enColTempOfflineSyncScenario993 SortColumn = enColTempOfflineSyncScenario993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // IsMapped (-1 any, 1 mapped, 0 not mapped) is applied to the rows returned for the
            // token, and PageBase pages what is left. So page counts and sizes refer to the
            // filtered rows. Only MappedHospitalID decides whether a row is mapped.
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "TokenID", TokenID).Where(o => IsMapped < 0 || o.MappedHospitalID.HasValue == (IsMapped == 1)), PageSize, PageNum);
        }
    }
}
