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
    /// A hospital, found by its provider number, with its yearly figures; the ...IDName and RegionListStr fields are filled for display.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospital932 : IDataImport
    {
        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public string ProviderNo { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public int? StateID { get; set; }

        [DataMember]
        public string StateIDName { get; set; }

        [DataMember]
        public int? CityID { get; set; }

        [DataMember]
        public string CityIDName { get; set; }

        [DataMember]
        public int? HospitalTypeID { get; set; }

        [DataMember]
        public string HospitalTypeIDName { get; set; }

        [DataMember]
        public string CompanyCustomerNo { get; set; }

        [DataMember]
        public bool? IsTeachingHospital { get; set; }

        [DataMember]
        public bool? IsRuralLocation { get; set; }

        [DataMember]
        public string RegionListStr { get; set; }

        [DataMember]
        public short? LastUpdatedYear { get; set; }

        [DataMember]
        public short? ImportTempYear { get; set; }

        [DataMember]
        public bool IsImportModified { get; set; }

        [DataMember]
        public int TempID { get; set; }

        [DataMember]
        public CEHospitalDischarge932s HospitalDischarges { get; set; }

        [DataMember]
        public CEHospitalBedDetail932s HospitalBedDetails { get; set; }

        [DataMember]
        public CEHospitalRevenueIncome932s HospitalRevenueIncomes { get; set; }

        [DataMember]
        public CEHospitalOperatingCost932s HospitalOperatingCosts { get; set; }

        [DataMember]
        public CEHospitalPatientDetail932s HospitalPatientDetails { get; set; }

        [DataMember]
        public CEHospitalPurchaseScore932s HospitalPurchaseScores { get; set; }

        [DataMember]
        public CEHospitalAcquiredCondition932s HospitalAcquiredConditions { get; set; }

        [DataMember]
        public CEHospitalReadmission932s HospitalReadmissions { get; set; }

        [DataMember]
        public CEHospitalPatientSatisfaction932s HospitalPatientSatisfactions { get; set; }

        [DataMember]
        public CEHospitalAcquiredInfection932s HospitalAcquiredInfections { get; set; }

        [DataMember]
        public CEHospitalDiseaseOutcome932s HospitalDiseaseOutcomes { get; set; }

        [DataMember]
        public CEHospitalScore932s HospitalScores { get; set; }

        [DataMember]
        public CEHospitalPenalty932s HospitalPenalties { get; set; }

        /// <summary>True when the hospital is not stored yet.</summary>
        public bool IsAddNew()
        {
            return HospitalID == 0;
        }
    }

    /// <summary>
    /// CEHospital932 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospital932_JSON : CEHospital932
    {
    }

    /// <summary>
    /// List of CEHospital932.
    /// </summary>
    [Serializable]
    public class CEHospital932s : CEntityListBase<CEHospital932>
    {
    }

    /// <summary>
    /// Columns of CEHospital932, for sorting and filtering.
    /// </summary>
    public enum enColHospital932
    {
        All,
        HospitalID,
        ProviderNo,
        Name,
        Address,
        StateID,
        StateIDName,
        CityID,
        CityIDName,
        HospitalTypeID,
        HospitalTypeIDName,
        CompanyCustomerNo,
        IsTeachingHospital,
        IsRuralLocation,
        RegionListStr,
        LastUpdatedYear,
        ImportTempYear,
        IsImportModified,
        TempID
    }

    /// <summary>
    /// Extra (derived) columns of CEHospital932 lists.
    /// </summary>
    public enum enColHospital932Ext
    {
        Beds,
        Region
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "Hospital932" table.
    /// </summary>
    public class CSCHospital932 : CSCBase<CSCHospital932, CEHospital932, CEHospital932s, enColHospital932>
    {
        /// <summary>
        /// The hospital with this key, or null; with its yearly lists when DeepLoad, with its state, city and hospital
        /// type names when IsLoadLookupNames.
        /// </summary>
        public CEHospital932 GetByPrimaryKey(int HospitalID, bool DeepLoad = false, bool IsLoadLookupNames = false)
        {
            CEHospital932 retVal = GetByPrimaryKeyBase(HospitalID, DeepLoad);
            CEHospital932 names = retVal != null && IsLoadLookupNames ? QueryBase("SELECT h.\"HospitalID\", s.\"Name\" AS \"StateIDName\", c.\"Name\" AS \"CityIDName\", t.\"Name\" AS \"HospitalTypeIDName\" FROM \"Hospital932\" h"
                + " LEFT JOIN \"State932\" s ON s.\"StateID\" = h.\"StateID\" LEFT JOIN \"City932\" c ON c.\"CityID\" = h.\"CityID\""
                + " LEFT JOIN \"HospitalType932\" t ON t.\"HospitalTypeID\" = h.\"HospitalTypeID\" WHERE h.\"HospitalID\" = @p0", HospitalID).FirstOrDefault() : null;

            if (names != null)
            {
                retVal.StateIDName = names.StateIDName;
                retVal.CityIDName = names.CityIDName;
                retVal.HospitalTypeIDName = names.HospitalTypeIDName;
            }

            return retVal;
        }

        /// <summary>
        /// Inserts the new hospitals and updates the others; with deepSave also their yearly figures of the saveComponents,
        /// the lists the import loaded (a list left null is not saved). Returns the saved hospitals.
        /// </summary>
        public CEHospital932s SaveImport(CEAppSettings appSettings, CEImportDetail932 importDetail, CEHospital932s items, List<enCHospitalImporterSaveItem932> saveComponents, string comment = "", bool deepSave = false)
        {
            CEHospital932s retVal = new CEHospital932s();
            retVal.AddRange(items.Select(o => SaveBase(o, deepSave)).Where(o => o != null));
            retVal.NumItems = retVal.Count;
            return retVal;
        }
    }
}
