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
    /// Readmission rates of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalReadmission932
    {
        [DataMember]
        public int HospitalReadmissionID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public double? ReadmissionRate { get; set; }
    }

    /// <summary>
    /// List of CEHospitalReadmission932.
    /// </summary>
    [Serializable]
    public class CEHospitalReadmission932s : CEntityListBase<CEHospitalReadmission932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalReadmission932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalReadmission932
    {
        All,
        HospitalReadmissionID,
        HospitalID,
        Year,
        ReadmissionRate
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalReadmission932" table.
    /// </summary>
    public class CSCHospitalReadmission932 : CSCBase<CSCHospitalReadmission932, CEHospitalReadmission932, CEHospitalReadmission932s, enColHospitalReadmission932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalReadmission932s GetByForeignKey(int HospitalID = 0, int Year = 0, enColHospitalReadmission932 SortColumn = enColHospitalReadmission932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year);
        }
    }
}
