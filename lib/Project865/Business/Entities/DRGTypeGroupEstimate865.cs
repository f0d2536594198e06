using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project865.Business.Entities;

namespace Project865.Business.Entities
{
    /// <summary>
    /// The estimate of a DRG type group for a facility.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEDRGTypeGroupEstimate865
    {
        [DataMember]
        public int DRGTypeGroupEstimateID { get; set; }

        [DataMember]
        public int DRG_TypeID { get; set; }

        [DataMember]
        public int FacilityID { get; set; }

        [DataMember]
        public string MedicareProviderID { get; set; }
    }

    /// <summary>
    /// List of CEDRGTypeGroupEstimate865.
    /// </summary>
    [Serializable]
    public class CEDRGTypeGroupEstimate865s : CEntityListBase<CEDRGTypeGroupEstimate865>
    {
    }

    /// <summary>
    /// Columns of CEDRGTypeGroupEstimate865, for sorting and filtering.
    /// </summary>
    public enum enColDRGTypeGroupEstimate865
    {
        None,
        DRGTypeGroupEstimateID,
        DRG_TypeID,
        FacilityID,
        MedicareProviderID
    }
}

namespace Project865.Service.Client
{
    /// <summary>
    /// Client of the "DRGTypeGroupEstimate865" table.
    /// </summary>
    public class CSCDRGTypeGroupEstimate865 : CSCBase<CSCDRGTypeGroupEstimate865, CEDRGTypeGroupEstimate865, CEDRGTypeGroupEstimate865s, enColDRGTypeGroupEstimate865>
    {
        /// <summary>The estimate of the DRG type for the Medicare provider, or null.</summary>
        public CEDRGTypeGroupEstimate865 GetByPrimaryKey(int DRG_TypeID, string MedicareProviderID, bool DeepLoad = false)
        {
            return string.IsNullOrEmpty(MedicareProviderID) ? null : GetByForeignKeyBase(null, true, 0, 0, "DRG_TypeID", DRG_TypeID, "MedicareProviderID", MedicareProviderID).FirstOrDefault();
        }

        /// <summary>The estimates of DRG_TypeID and FacilityID (0: any), sorted and paged.</summary>
        public CEDRGTypeGroupEstimate865s GetByForeignKey(int DRG_TypeID = 0, int FacilityID = 0, enColDRGTypeGroupEstimate865 SortColumn = enColDRGTypeGroupEstimate865.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "DRG_TypeID", DRG_TypeID, "FacilityID", FacilityID);
        }
    }
}
