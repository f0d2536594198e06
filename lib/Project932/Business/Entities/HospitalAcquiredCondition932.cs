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
    /// Hospital-acquired condition rates of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalAcquiredCondition932
    {
        [DataMember]
        public int HospitalAcquiredConditionID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public double? RateMin { get; set; }
    }

    /// <summary>
    /// List of CEHospitalAcquiredCondition932.
    /// </summary>
    [Serializable]
    public class CEHospitalAcquiredCondition932s : CEntityListBase<CEHospitalAcquiredCondition932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalAcquiredCondition932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalAcquiredCondition932
    {
        All,
        HospitalAcquiredConditionID,
        HospitalID,
        Year,
        RateMin
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalAcquiredCondition932" table.
    /// </summary>
    public class CSCHospitalAcquiredCondition932 : CSCBase<CSCHospitalAcquiredCondition932, CEHospitalAcquiredCondition932, CEHospitalAcquiredCondition932s, enColHospitalAcquiredCondition932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalAcquiredCondition932s GetByForeignKey(int HospitalID = 0, int Year = 0, enColHospitalAcquiredCondition932 SortColumn = enColHospitalAcquiredCondition932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year);
        }
    }
}
