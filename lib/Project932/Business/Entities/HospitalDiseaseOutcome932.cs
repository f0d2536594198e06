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
    /// Disease outcomes of a hospital in a year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalDiseaseOutcome932
    {
        [DataMember]
        public int HospitalDiseaseOutcomeID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public short Year { get; set; }

        [DataMember]
        public int DiseaseStateID { get; set; }
    }

    /// <summary>
    /// List of CEHospitalDiseaseOutcome932.
    /// </summary>
    [Serializable]
    public class CEHospitalDiseaseOutcome932s : CEntityListBase<CEHospitalDiseaseOutcome932>
    {
    }

    /// <summary>
    /// Columns of CEHospitalDiseaseOutcome932, for sorting and filtering.
    /// </summary>
    public enum enColHospitalDiseaseOutcome932
    {
        All,
        HospitalDiseaseOutcomeID,
        HospitalID,
        Year,
        DiseaseStateID
    }

    /// <summary>
    /// Extra (derived) columns of CEHospitalDiseaseOutcome932 lists.
    /// </summary>
    public enum enColHospitalDiseaseOutcome932Ext
    {

    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "HospitalDiseaseOutcome932" table.
    /// </summary>
    public class CSCHospitalDiseaseOutcome932 : CSCBase<CSCHospitalDiseaseOutcome932, CEHospitalDiseaseOutcome932, CEHospitalDiseaseOutcome932s, enColHospitalDiseaseOutcome932>
    {
        /// <summary>The items of the filters (0 or -1: any; Year 0: any), sorted and paged.</summary>
        public CEHospitalDiseaseOutcome932s GetByForeignKey(int HospitalID = 0, int Year = 0, int DiseaseStateID = 0, enColHospitalDiseaseOutcome932 SortColumn = enColHospitalDiseaseOutcome932.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "HospitalID", HospitalID, "Year", Year == 0 ? -1 : Year, "DiseaseStateID", DiseaseStateID);
        }
    }
}
