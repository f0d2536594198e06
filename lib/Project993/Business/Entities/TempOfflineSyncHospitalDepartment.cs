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
    /// A hospital department made offline, with the stored hospital and department it maps to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETempOfflineSyncHospitalDepartment993
    {
        [DataMember]
        public int TempOfflineSyncHospitalDepartmentID { get; set; }

        [DataMember]
        public int TokenID { get; set; }

        [DataMember]
        public int EntityID { get; set; }

        [DataMember]
        public int EntityHospitalID { get; set; }

        [DataMember]
        public int? EntityDepartmentID { get; set; }

        [DataMember]
        public int? MappedHospitalID { get; set; }

        [DataMember]
        public int? MappedDepartmentID { get; set; }

        /// <summary>True when both the hospital and the department are mapped.</summary>
        public bool IsMapped()
        {
            // A row with only the hospital mapped still counts as unmapped. Both keys are needed
            // before the row can be resolved.
            return MappedHospitalID.HasValue && MappedDepartmentID.HasValue;
        }
    }

    /// <summary>
    /// List of CETempOfflineSyncHospitalDepartment993.
    /// </summary>
    [Serializable]
    public class CETempOfflineSyncHospitalDepartment993s : CEntityListBase<CETempOfflineSyncHospitalDepartment993>
    {
    }

    /// <summary>
    /// Columns of CETempOfflineSyncHospitalDepartment993, for sorting and filtering.
    /// </summary>
    public enum enColTempOfflineSyncHospitalDepartment993
    {
        None,
        TempOfflineSyncHospitalDepartmentID,
        TokenID,
        EntityID,
        EntityHospitalID,
        EntityDepartmentID,
        MappedHospitalID,
        MappedDepartmentID
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "TempOfflineSyncHospitalDepartment993" table.
    /// </summary>
    public class CSCTempOfflineSyncHospitalDepartment993 : CSCBase<CSCTempOfflineSyncHospitalDepartment993, CETempOfflineSyncHospitalDepartment993, CETempOfflineSyncHospitalDepartment993s, enColTempOfflineSyncHospitalDepartment993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any), sorted and paged.</summary>
        public CETempOfflineSyncHospitalDepartment993s GetByForeignKey(int TokenID = 0, int IsMapped = -1, enColTempOfflineSyncHospitalDepartment993 SortColumn = enColTempOfflineSyncHospitalDepartment993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The IsMapped filter runs in memory, so the base query is unpaged and paging follows
            // the filter. IsMapped 1 keeps mapped rows. Any other non-negative value keeps
            // unmapped rows.
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "TokenID", TokenID).Where(o => IsMapped < 0 || o.IsMapped() == (IsMapped == 1)), PageSize, PageNum);
        }
    }
}
