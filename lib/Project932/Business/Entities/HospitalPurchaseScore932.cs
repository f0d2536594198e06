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
    /// Value-based purchasing scores of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalPurchaseScore932
    {
        [DataMember]
        public int HospitalPurchaseScoreID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public double? OverallScore { get; set; }
    }

    /// <summary>
    /// List of CEHospitalPurchaseScore932.
    /// </summary>
    [Serializable]
    public class CEHospitalPurchaseScore932s : CEntityListBase<CEHospitalPurchaseScore932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalPurchaseScore932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalPurchaseScore932
    {
        All,
        HospitalPurchaseScoreID,
        HospitalID,
        Year,
        OverallScore
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalPurchaseScore932" table.
    /// </summary>
    public class CSCHospitalPurchaseScore932 : CSCBase<CSCHospitalPurchaseScore932, CEHospitalPurchaseScore932, CEHospitalPurchaseScore932s, enColHospitalPurchaseScore932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalPurchaseScore932s GetByForeignKey(int HospitalID = 0, int Year = 0, enColHospitalPurchaseScore932 SortColumn = enColHospitalPurchaseScore932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year);
        }
    }
}
