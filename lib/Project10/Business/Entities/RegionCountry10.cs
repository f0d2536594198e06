using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Region country of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegionCountry10
    {
        [DataMember]
        public int RegionCountryID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public int RegionID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public bool IsRegionActive { get; set; }
    }

    /// <summary>
    /// List of CERegionCountry10.
    /// </summary>
    [Serializable]
    public class CERegionCountry10s : CEntityListBase<CERegionCountry10>
    {
    }

    /// <summary>
    /// Columns of CERegionCountry10, for sorting and filtering.
    /// </summary>
    public enum enColRegionCountry10
    {
        None,
        RegionCountryID,
        DisplayOrder,
        CountryIDName,
        RegionID,
        CountryID,
        IsRegionActive
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "RegionCountry10" table.
    /// </summary>
    public class CSCRegionCountry10 : CSCBase<CSCRegionCountry10, CERegionCountry10, CERegionCountry10s, enColRegionCountry10>
    {
        /// <summary>The region countrys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERegionCountry10s GetByForeignKey(int RegionID = 0, int CountryID = 0, int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, int IsRegionActive = -1, int IsFilterUserRegionPermission = -1, int IsRequireRegionCountryPermissionExist = -1, int IsFilterAccessPlanPermission = -1, int IsFilterArchivedAccessPlan = -1, enColRegionCountry10 SortColumn = enColRegionCountry10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (IsFilterUserPermission != 1)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "RegionID", RegionID, "CountryID", CountryID, "IsRegionActive", IsRegionActive < 0 ? null : (object)(IsRegionActive == 1));
            }

            // the user's permission: only the rows of the countries the user may view
            CECountry10s countries = CSCCountry10.Instance().GetByForeignKey(1, PermissionID, FilterUserID);
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "RegionID", RegionID, "CountryID", CountryID, "IsRegionActive", IsRegionActive < 0 ? null : (object)(IsRegionActive == 1)).Where(o => countries.Any(c => c.CountryID == o.CountryID)), PageSize, PageNum);
        }
    }
}
