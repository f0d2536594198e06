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
    /// Operating costs of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalOperatingCost932
    {
        [DataMember]
        public int HospitalOperatingCostID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public int OperatingCostTypeID { get; set; }
    }

    /// <summary>
    /// List of CEHospitalOperatingCost932.
    /// </summary>
    [Serializable]
    public class CEHospitalOperatingCost932s : CEntityListBase<CEHospitalOperatingCost932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalOperatingCost932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalOperatingCost932
    {
        All,
        HospitalOperatingCostID,
        HospitalID,
        Year,
        OperatingCostTypeID
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalOperatingCost932" table.
    /// </summary>
    public class CSCHospitalOperatingCost932 : CSCBase<CSCHospitalOperatingCost932, CEHospitalOperatingCost932, CEHospitalOperatingCost932s, enColHospitalOperatingCost932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalOperatingCost932s GetByForeignKey(int HospitalID = 0, int Year = 0, int OperatingCostTypeID = 0, enColHospitalOperatingCost932 SortColumn = enColHospitalOperatingCost932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year, "OperatingCostTypeID", OperatingCostTypeID);
        }
    }
}
