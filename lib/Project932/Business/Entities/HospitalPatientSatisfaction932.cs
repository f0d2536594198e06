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
    /// Patient satisfaction (HCAHPS) of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalPatientSatisfaction932
    {
        [DataMember]
        public int HospitalPatientSatisfactionID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public double? HCAHPSAboveCommunicationNurses { get; set; }

        [DataMember]
        public double? HCAHPSAboveRecommendHospital { get; set; }
    }

    /// <summary>
    /// List of CEHospitalPatientSatisfaction932.
    /// </summary>
    [Serializable]
    public class CEHospitalPatientSatisfaction932s : CEntityListBase<CEHospitalPatientSatisfaction932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalPatientSatisfaction932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalPatientSatisfaction932
    {
        All,
        HospitalPatientSatisfactionID,
        HospitalID,
        Year,
        HCAHPSAboveCommunicationNurses,
        HCAHPSAboveRecommendHospital
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalPatientSatisfaction932" table.
    /// </summary>
    public class CSCHospitalPatientSatisfaction932 : CSCBase<CSCHospitalPatientSatisfaction932, CEHospitalPatientSatisfaction932, CEHospitalPatientSatisfaction932s, enColHospitalPatientSatisfaction932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalPatientSatisfaction932s GetByForeignKey(int HospitalID = 0, int Year = 0, enColHospitalPatientSatisfaction932 SortColumn = enColHospitalPatientSatisfaction932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year);
        }
    }
}
