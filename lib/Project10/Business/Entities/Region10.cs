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
    /// Region of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegion10
    {
        [DataMember]
        public int RegionID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CERegionCountry10[] RegionCountries { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// CERegion10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegion10_JSON : CERegion10
    {
    }

    /// <summary>
    /// List of CERegion10.
    /// </summary>
    [Serializable]
    public class CERegion10s : CEntityListBase<CERegion10>
    {
    }

    /// <summary>
    /// Columns of CERegion10, for sorting and filtering.
    /// </summary>
    public enum enColRegion10
    {
        /// <summary>
        /// Unknown, not None as in the other column enums, is the default SortColumn here.
        /// </summary>
        Unknown,
        RegionID,
        DisplayOrder,
        Name,
        IsActive
    }

    /// <summary>
    /// Extra columns of CERegion10 lists (none so far).
    /// </summary>
    public enum enColRegion10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Region10" table.
    /// </summary>
    public class CSCRegion10 : CSCBase<CSCRegion10, CERegion10, CERegion10s, enColRegion10>
    {
        /// <summary>The region with this key, or null.</summary>
        public CERegion10 GetByPrimaryKey(int RegionID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(RegionID, DeepLoad);
        }

        /// <summary>The regions that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERegion10s GetByForeignKey(string Name = null, int PermissionID = 0, int IsActive = -1, int Filter3 = -1, int Filter4 = -1, int DisplayOrder = 0, int FilterUserID = 0, int IsFilterUserRegionPermission = -1, int IsRequireRegionCountryPermissionExist = -1, int IsFilterAccessPlanPermission = -1, int IsFilterArchivedAccessPlan = -1, enColRegion10 SortColumn = enColRegion10.Unknown, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Either permission filter needs the country check below, which runs in memory after
            // the query.
            bool isFilterCountries = IsFilterUserRegionPermission == 1 || IsFilterAccessPlanPermission == 1;
            // Paging waits (page size 0) while rows are still filtered in memory, since a page cut
            // in the database would be cut again. IsActive below 0 passes null, so that column is
            // not filtered; 1 gives true and any other value false.
            CERegion10s retVal = GetByForeignKeyBase(SortColumn, SortAscending, isFilterCountries || Filter3 == 1 ? 0 : PageSize, PageNum, "Name", Name, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1));

            if (isFilterCountries)
            {
                // the regions holding a country that the user (0: the signed-in user) may view under the permission and/or that has an access plan (archived or not:
                // IsFilterArchivedAccessPlan); a region without countries stays unless IsRequireRegionCountryPermissionExist is 1
                CECountry10s countries = CSCCountry10.Instance().GetByForeignKey(IsFilterUserRegionPermission, PermissionID, FilterUserID, IsFilterAccessPlanPermission, IsFilterArchivedAccessPlan);
                // All region-country links, unfiltered, to match regions with the allowed
                // countries.
                CERegionCountry10s regionCountries = CSCRegionCountry10.Instance().GetByForeignKey();
                // Pages here only when Filter3 is not 1; otherwise the display-order step below
                // does the paging.
                retVal = PageBase(retVal.Where(o => regionCountries.Any(c => c.RegionID == o.RegionID && countries.Any(p => p.CountryID == c.CountryID))
                    || (IsRequireRegionCountryPermissionExist != 1 && !regionCountries.Any(c => c.RegionID == o.RegionID))), Filter3 == 1 ? 0 : PageSize, PageNum);
            }

            // Filter3 1: the regions before (Filter4 1) or after (Filter4 0) the display order, as a move swaps with them
            return Filter3 != 1 ? retVal : PageBase(retVal.Where(o => Filter4 == 1 ? o.DisplayOrder < DisplayOrder : o.DisplayOrder > DisplayOrder), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the region; returns it with its key.</summary>
        public CERegion10 Save(CEAppSettings appSettings, CERegion10 item, string comment = "", bool deepSave = false)
        {
            // A new region with no display order goes last, counting every stored region: with
            // orders 1, 2 and 5 stored it gets 6, and with none stored DefaultIfEmpty makes it 1.
            if (item != null && item.RegionID == 0 && item.DisplayOrder == 0)
            {
                item.DisplayOrder = GetAll().Select(o => o.DisplayOrder).DefaultIfEmpty(0).Max() + 1;
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the regions.</summary>
        public void Delete(CEAppSettings appSettings, CERegion10s items)
        {
            foreach (CERegion10 item in items)
            {
                // The region's country links are removed before the region row, so no
                // RegionCountry10 row is left pointing at a deleted region.
                ScalarBase("DELETE FROM \"RegionCountry10\" WHERE \"RegionID\" = @p0", item.RegionID);
                DeleteBase(item);
            }
        }
    }
}
