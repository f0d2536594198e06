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
    /// Beds of a type in a hospital in a year; BedTypeIDName is the name of the bed type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalBedDetail932
    {
        [DataMember]
        public int HospitalBedDetailID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public int BedTypeID { get; set; }

        [DataMember]
        public string BedTypeIDName { get; set; }

        [DataMember]
        public int? NumBeds { get; set; }

        [DataMember]
        public bool IsTotal { get; set; }
    }

    /// <summary>
    /// List of CEHospitalBedDetail932.
    /// </summary>
    [Serializable]
    public class CEHospitalBedDetail932s : CEntityListBase<CEHospitalBedDetail932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalBedDetail932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalBedDetail932
    {
        All,
        HospitalBedDetailID,
        HospitalID,
        Year,
        BedTypeID,
        BedTypeIDName,
        NumBeds,
        IsTotal
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalBedDetail932" table.
    /// </summary>
    public class CSCHospitalBedDetail932 : CSCBase<CSCHospitalBedDetail932, CEHospitalBedDetail932, CEHospitalBedDetail932s, enColHospitalBedDetail932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalBedDetail932s GetByForeignKey(int HospitalID = 0, int Year = 0, int BedTypeID = 0, int IsTotal = -1, enColHospitalBedDetail932 SortColumn = enColHospitalBedDetail932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year, "BedTypeID", BedTypeID, "IsTotal", IsTotal);
        }
    }
}
