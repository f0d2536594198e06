using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project948.Business.Entities;

namespace Project948.Business.Entities
{
    /// <summary>
    /// A country of a region.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegionCountry948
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
    /// List of CERegionCountry948.
    /// </summary>
    [Serializable]
    public class CERegionCountry948s : CEntityListBase<CERegionCountry948>
    {
    }

    /// <summary>
    /// Columns of CERegionCountry948, for sorting and filtering.
    /// </summary>
    public enum enColRegionCountry948
    {
        None,
        RegionCountryID,
        RegionID,
        CountryID,
        DisplayOrder
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "RegionCountry948" table.
    /// </summary>
    public class CSCRegionCountry948 : CSCBase<CSCRegionCountry948, CERegionCountry948, CERegionCountry948s, enColRegionCountry948>
    {
        /// <summary>
        /// The region countries of RegionID and CountryID (0: any), when IsFilterUserPermission is 1 only countries
        /// FilterUserID holds through an active user permission of PermissionID (0: any); sorted and paged.
        /// </summary>
        public CERegionCountry948s GetByForeignKey(int RegionID = 0, int CountryID = 0, int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, enColRegionCountry948 SortColumn = enColRegionCountry948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CERegionCountry948s retVal = QueryBase("SELECT rc.* FROM \"RegionCountry948\" rc WHERE (@p0 = 0 OR rc.\"RegionID\" = @p0) AND (@p1 = 0 OR rc.\"CountryID\" = @p1)"
                + " AND (@p2 <> 1 OR EXISTS (SELECT 1 FROM \"UserPermissionCountry948\" uc JOIN \"UserPermission948\" up ON up.\"UserPermissionID\" = uc.\"UserPermissionID\""
                + " WHERE uc.\"CountryID\" = rc.\"CountryID\" AND up.\"UserID\" = @p4 AND up.\"IsActive\" AND (@p3 = 0 OR up.\"PermissionID\" = @p3))) ORDER BY rc.\"RegionCountryID\"",
                RegionID, CountryID, IsFilterUserPermission, PermissionID, FilterUserID);
            retVal.SetSortedEntityList(o => typeof(CERegionCountry948).GetProperty(SortColumn.ToString())?.GetValue(o, null), retVal, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }
    }
}
