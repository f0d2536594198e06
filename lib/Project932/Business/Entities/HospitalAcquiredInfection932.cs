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
    /// Hospital-acquired infection rates of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalAcquiredInfection932
    {
        [DataMember]
        public int HospitalAcquiredInfectionID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public int InfectionTypeID { get; set; }

        [DataMember]
        public double? CentralLineRate { get; set; }
    }

    /// <summary>
    /// List of CEHospitalAcquiredInfection932.
    /// </summary>
    [Serializable]
    public class CEHospitalAcquiredInfection932s : CEntityListBase<CEHospitalAcquiredInfection932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalAcquiredInfection932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalAcquiredInfection932
    {
        All,
        HospitalAcquiredInfectionID,
        HospitalID,
        Year,
        InfectionTypeID,
        CentralLineRate
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalAcquiredInfection932" table.
    /// </summary>
    public class CSCHospitalAcquiredInfection932 : CSCBase<CSCHospitalAcquiredInfection932, CEHospitalAcquiredInfection932, CEHospitalAcquiredInfection932s, enColHospitalAcquiredInfection932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalAcquiredInfection932s GetByForeignKey(int HospitalID = 0, int Year = 0, int InfectionTypeID = 0, enColHospitalAcquiredInfection932 SortColumn = enColHospitalAcquiredInfection932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year, "InfectionTypeID", InfectionTypeID);
        }
    }
}
