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
    /// Patient figures of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalPatientDetail932
    {
        [DataMember]
        public int HospitalPatientDetailID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }
    }

    /// <summary>
    /// List of CEHospitalPatientDetail932.
    /// </summary>
    [Serializable]
    public class CEHospitalPatientDetail932s : CEntityListBase<CEHospitalPatientDetail932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalPatientDetail932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalPatientDetail932
    {
        All,
        HospitalPatientDetailID,
        HospitalID,
        Year
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalPatientDetail932" table.
    /// </summary>
    public class CSCHospitalPatientDetail932 : CSCBase<CSCHospitalPatientDetail932, CEHospitalPatientDetail932, CEHospitalPatientDetail932s, enColHospitalPatientDetail932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalPatientDetail932s GetByForeignKey(int HospitalID = 0, int Year = 0, enColHospitalPatientDetail932 SortColumn = enColHospitalPatientDetail932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year);
        }
    }
}
