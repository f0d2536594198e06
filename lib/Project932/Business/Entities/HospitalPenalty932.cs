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
    /// A HAC penalty of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalPenalty932
    {
        [DataMember]
        public int HospitalPenaltyID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public bool? Excluded { get; set; }

        [DataMember]
        public double? NetFinalPayRate { get; set; }

        [DataMember]
        public double? NetPayBonus { get; set; }
    }

    /// <summary>
    /// List of CEHospitalPenalty932.
    /// </summary>
    [Serializable]
    public class CEHospitalPenalty932s : CEntityListBase<CEHospitalPenalty932>
    {
        /// <summary>The items grouped by HospitalID.</summary>
        public Dictionary<int, CEHospitalPenalty932s> ToHospitalLookup()
        {
            Dictionary<int, CEHospitalPenalty932s> retVal = new Dictionary<int, CEHospitalPenalty932s>();

            foreach (CEHospitalPenalty932 item in this)
            {
                if (!retVal.ContainsKey(item.HospitalID))
                {
                    retVal[item.HospitalID] = new CEHospitalPenalty932s();
                }
                retVal[item.HospitalID].Add(item);
            }
            return retVal;
        }
    }

    /// <summary>
    /// Columns of CEHospitalPenalty932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalPenalty932
    {
        All,
        HospitalPenaltyID,
        HospitalID,
        Year,
        Excluded,
        NetFinalPayRate,
        NetPayBonus
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalPenalty932" table.
    /// </summary>
    public class CSCHospitalPenalty932 : CSCBase<CSCHospitalPenalty932, CEHospitalPenalty932, CEHospitalPenalty932s, enColHospitalPenalty932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalPenalty932s GetByForeignKey(int HospitalID = 0, int Year = 0, int Excluded = -1, enColHospitalPenalty932 SortColumn = enColHospitalPenalty932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year, "Excluded", Excluded);
        }
    }
}
