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
    /// Region947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegion947
    {
        [DataMember]
        public int RegionID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public bool IsPublic { get; set; }
    }

    /// <summary>
    /// CERegion947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERegion947_JSON : CERegion947
    {
    }

    /// <summary>
    /// List of CERegion947.
    /// </summary>
    [Serializable]
    public class CERegion947s : CEntityListBase<CERegion947>
    {
    }

    /// <summary>
    /// Columns of CERegion947, for sorting and filtering.
    /// </summary>
    public enum enColRegion947
    {
        None,
        RegionID,
        Name,
        DisplayOrder,
        IsPublic
    }

    /// <summary>
    /// Extra (computed) columns of CERegion947 lists.
    /// </summary>
    public enum enColRegion947Ext
    {

    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "Region947" table.
    /// </summary>
    public class CSCRegion947 : CSCBase<CSCRegion947, CERegion947, CERegion947s, enColRegion947>
    {
        /// <summary>The row with this key, or null.</summary>
        public CERegion947 GetByPrimaryKey(int RegionID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(RegionID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CERegion947 Save(CEAppSettings appSettings, CERegion947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CERegion947 item)
        {
            return DeleteBase(item);
        }
        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CERegion947> items)
        {
            foreach (CERegion947 item in items.ToList())
            {
                DeleteBase(item);
            }
        }
        /// <summary>
        /// The regions that match the filters (null or -1: any): name (exact), display order before (1) or after (0) the
        /// FilterDisplayOrder, publicity, holding the user's primary country, search in the name; sorted and paged.
        /// </summary>
        public CERegion947s GetByForeignKey(string Name = null, int IsFilterPreDisplayOrder = -1, int FilterDisplayOrder = 0, int IsPublic = -1, int IsFilterPrimaryCountry = -1, string Search = null, enColRegion947 SortColumn = enColRegion947.DisplayOrder, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CERegion947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "Name", Name, "IsPublic", IsPublic < 0 ? null : (object)(IsPublic == 1));
            HashSet<int> primary = CSCProject947.RegionCountryIDs(0, -1, IsFilterPrimaryCountry);
            return PageBase(all.Where(o => (IsFilterPreDisplayOrder < 0 || (IsFilterPreDisplayOrder == 1 ? o.DisplayOrder < FilterDisplayOrder : o.DisplayOrder > FilterDisplayOrder))
                && (string.IsNullOrEmpty(Search) || Contains(o.Name, Search))
                && (primary == null || CSCRegionCountry947.Instance().GetByForeignKey(o.RegionID).Any(c => primary.Contains(c.CountryID)))), PageSize, PageNum);
        }

        /// <summary>The regions as GetByForeignKey gives them (the summary carries the same columns).</summary>
        public CERegion947s GetByForeignKeySummary(string Name = null, int IsFilterPreDisplayOrder = -1, int FilterDisplayOrder = 0, int IsPublic = -1, enColRegion947 SortColumn = enColRegion947.DisplayOrder, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKey(Name, IsFilterPreDisplayOrder, FilterDisplayOrder, IsPublic, -1, null, SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
