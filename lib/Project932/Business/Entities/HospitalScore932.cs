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
    /// A HAC score of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalScore932
    {
        [DataMember]
        public int HospitalScoreID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public int ScoreTypeID { get; set; }

        [DataMember]
        public double? ValueDifference { get; set; }
    }

    /// <summary>
    /// List of CEHospitalScore932.
    /// </summary>
    [Serializable]
    public class CEHospitalScore932s : CEntityListBase<CEHospitalScore932>
    {
        /// <summary>The items grouped by HospitalID.</summary>
        public Dictionary<int, CEHospitalScore932s> ToHospitalLookup()
        {
            Dictionary<int, CEHospitalScore932s> retVal = new Dictionary<int, CEHospitalScore932s>();

            foreach (CEHospitalScore932 item in this)
            {
                if (!retVal.ContainsKey(item.HospitalID))
                {
                    retVal[item.HospitalID] = new CEHospitalScore932s();
                }
                retVal[item.HospitalID].Add(item);
            }
            return retVal;
        }
    }

    /// <summary>
    /// Columns of CEHospitalScore932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalScore932
    {
        All,
        HospitalScoreID,
        HospitalID,
        Year,
        ScoreTypeID,
        ValueDifference
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalScore932" table.
    /// </summary>
    public class CSCHospitalScore932 : CSCBase<CSCHospitalScore932, CEHospitalScore932, CEHospitalScore932s, enColHospitalScore932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalScore932s GetByForeignKey(int HospitalID = 0, int ScoreTypeID = 0, int Year = 0, enColHospitalScore932 SortColumn = enColHospitalScore932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "ScoreTypeID", ScoreTypeID, "Year", Year == 0 ? -1 : Year);
        }
    }
}
