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
    /// Revenue and income of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalRevenueIncome932
    {
        [DataMember]
        public int HospitalRevenueIncomeID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }
    }

    /// <summary>
    /// List of CEHospitalRevenueIncome932.
    /// </summary>
    [Serializable]
    public class CEHospitalRevenueIncome932s : CEntityListBase<CEHospitalRevenueIncome932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalRevenueIncome932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalRevenueIncome932
    {
        All,
        HospitalRevenueIncomeID,
        HospitalID,
        Year
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalRevenueIncome932" table.
    /// </summary>
    public class CSCHospitalRevenueIncome932 : CSCBase<CSCHospitalRevenueIncome932, CEHospitalRevenueIncome932, CEHospitalRevenueIncome932s, enColHospitalRevenueIncome932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalRevenueIncome932s GetByForeignKey(int HospitalID = 0, int Year = 0, enColHospitalRevenueIncome932 SortColumn = enColHospitalRevenueIncome932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year);
        }
    }
}
