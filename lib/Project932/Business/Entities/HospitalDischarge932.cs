using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// Discharges of a hospital in a year; the import sums the Medicaid populations of a year (ImportTempMedicaid, IsImportInitMedicaid).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalDischarge932
    {
        [DataMember]
        public int HospitalDischargeID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public double? Medicaid { get; set; }

        [DataMember]
        public double? ImportTempMedicaid { get; set; }

        [DataMember]
        public bool IsImportInitMedicaid { get; set; }
    }

    /// <summary>
    /// List of CEHospitalDischarge932.
    /// </summary>
    [Serializable]
    public class CEHospitalDischarge932s : CEntityListBase<CEHospitalDischarge932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalDischarge932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalDischarge932
    {
        All,
        HospitalDischargeID,
        HospitalID,
        Year,
        Medicaid,
        ImportTempMedicaid,
        IsImportInitMedicaid
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalDischarge932" table.
    /// </summary>
    public class CSCHospitalDischarge932 : CSCBase<CSCHospitalDischarge932, CEHospitalDischarge932, CEHospitalDischarge932s, enColHospitalDischarge932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalDischarge932s GetByForeignKey(int HospitalID = 0, int Year = 0, enColHospitalDischarge932 SortColumn = enColHospitalDischarge932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year);
        }
    }
}
