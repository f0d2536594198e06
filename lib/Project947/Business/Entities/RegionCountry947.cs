using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// RegionCountry947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegionCountry947
    {
        [DataMember]
        public int RegionCountryID { get; set; }

        [DataMember]
        public int RegionID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CERegionCountry947.
    /// </summary>
    [Serializable]
    public class CERegionCountry947s : CEntityListBase<CERegionCountry947>
    {
    }

    /// <summary>
    /// Columns of CERegionCountry947, for sorting and filtering.
    /// </summary>
    public enum enColRegionCountry947
    {
        None,
        RegionCountryID,
        RegionID,
        CountryID,
        DisplayOrder
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "RegionCountry947" table.
    /// </summary>
    public class CSCRegionCountry947 : CSCBase<CSCRegionCountry947, CERegionCountry947, CERegionCountry947s, enColRegionCountry947>
    {
        /// <summary>The countries of the regions (0 or -1: any), also by the region's publicity and the user's primary country.</summary>
        public CERegionCountry947s GetByForeignKey(int RegionID = 0, int CountryID = 0, int IsPublicRegion = -1, int IsFilterPrimaryCountry = -1, enColRegionCountry947 SortColumn = enColRegionCountry947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CERegionCountry947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "RegionID", RegionID, "CountryID", CountryID);
            HashSet<int> allowed = CSCProject947.RegionCountryIDs(0, IsPublicRegion, IsFilterPrimaryCountry);
            return PageBase(all.Where(o => allowed == null || allowed.Contains(o.CountryID)), PageSize, PageNum);
        }
    }
}
