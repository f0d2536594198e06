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
    /// A region: a group of countries, and the permissions given on it (an active one makes its countries those of an active access plan).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegion948
    {
        [DataMember]
        public int RegionID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public CERegionCountry948[] RegionCountries { get; set; }

        [DataMember]
        public CERegionPermission948[] RegionPermissions { get; set; }
    }

    /// <summary>
    /// CERegion948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegion948_JSON : CERegion948
    {
    }

    /// <summary>
    /// List of CERegion948.
    /// </summary>
    [Serializable]
    public class CERegion948s : CEntityListBase<CERegion948>
    {
    }

    /// <summary>
    /// Columns of CERegion948, for sorting and filtering.
    /// </summary>
    public enum enColRegion948
    {
        None,
        RegionID,
        Name,
        DisplayOrder,
        IsActive
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "Region948" table.
    /// </summary>
    public class CSCRegion948 : CSCBase<CSCRegion948, CERegion948, CERegion948s, enColRegion948>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CERegion948 GetByPrimaryKey(int RegionID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(RegionID, DeepLoad);
        }

        /// <summary>
        /// The regions with this name (null: any), with an active permission of PermissionID (0: any), active or not
        /// (IsActive 0/1, -1: any), and when IsFilterDisplayOrder is 1 a display order below (LT) or above (GT)
        /// DisplayOrder; sorted and paged.
        /// </summary>
        public CERegion948s GetByForeignKey(string Name = null, int PermissionID = 0, int IsActive = -1, int IsFilterDisplayOrder = -1, int SearchDisplayOrder = -1, int DisplayOrder = 0, enColRegion948 SortColumn = enColRegion948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CERegion948s retVal = QueryBase("SELECT r.* FROM \"Region948\" r WHERE (@p0 = '' OR lower(r.\"Name\") = lower(@p0))"
                + " AND (@p1 = 0 OR EXISTS (SELECT 1 FROM \"RegionPermission948\" p WHERE p.\"RegionID\" = r.\"RegionID\" AND p.\"PermissionID\" = @p1 AND p.\"IsActive\"))"
                + " AND (@p2 = -1 OR r.\"IsActive\" = (@p2 = 1))"
                + " AND (@p3 <> 1 OR (@p4 = 1 AND r.\"DisplayOrder\" < @p5) OR (@p4 = 2 AND r.\"DisplayOrder\" > @p5)) ORDER BY r.\"RegionID\"",
                Name ?? "", PermissionID, IsActive, IsFilterDisplayOrder, SearchDisplayOrder, DisplayOrder);
            retVal.SetSortedEntityList(o => typeof(CERegion948).GetProperty(SortColumn.ToString())?.GetValue(o, null), retVal, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }

        /// <summary>The regions with a display order below (LT) or above (GT) DisplayOrder (IsFilterDisplayOrder 1), for reordering.</summary>
        public CERegion948s GetByForeignKey(string Name, int PermissionID, int IsActive, int IsFilterDisplayOrder, enCASearchDisplayOrder948 SearchDisplayOrder, int DisplayOrder)
        {
            return GetByForeignKey(Name, PermissionID, IsActive, IsFilterDisplayOrder, (int)SearchDisplayOrder, DisplayOrder);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CERegion948 Save(CEAppSettings appSettings, CERegion948 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.RegionID == 0 && item.DisplayOrder == 0)
            {
                item.DisplayOrder = GetAll().Select(o => o.DisplayOrder).DefaultIfEmpty(0).Max() + 1;
            }

            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CERegion948s items)
        {
            foreach (CERegion948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
