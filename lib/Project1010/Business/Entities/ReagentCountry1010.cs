using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// The price of a reagent in a country; DateModified is when the price was last sourced.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEReagentCountry1010
    {
        [DataMember]
        public int ReagentCountryID { get; set; }

        [DataMember]
        public int ReagentID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public decimal Price { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        /// <summary>Import state: the price row is new.</summary>
        [IgnoreDataMember]
        public bool IsAddNew { get; set; }

        /// <summary>Import state: the price row must be saved (or deleted).</summary>
        [IgnoreDataMember]
        public bool IsModified { get; set; }

        /// <summary>Import state: the price row must be deleted.</summary>
        [IgnoreDataMember]
        public bool IsDeleted { get; set; }

        /// <summary>Import state: the reagent the price is for, saved first when new or changed.</summary>
        [IgnoreDataMember]
        public CEReagent1010 TempReagentItem { get; set; }

        /// <summary>True when the other item prices the same reagent (by key, else catalog number) in the same country.</summary>
        public bool IsEqual(CEReagentCountry1010 item)
        {
            bool retVal = item != null && item.CountryID == CountryID;
            if (retVal)
            {
                int reagentID = ReagentID != 0 ? ReagentID : (TempReagentItem != null ? TempReagentItem.ReagentID : 0);
                int otherReagentID = item.ReagentID != 0 ? item.ReagentID : (item.TempReagentItem != null ? item.TempReagentItem.ReagentID : 0);
                retVal = reagentID != 0 || otherReagentID != 0
                    ? reagentID == otherReagentID
                    : TempReagentItem != null && item.TempReagentItem != null && string.Equals(TempReagentItem.Name, item.TempReagentItem.Name, StringComparison.OrdinalIgnoreCase);
            }
            return retVal;
        }
    }

    /// <summary>
    /// List of CEReagentCountry1010.
    /// </summary>
    [Serializable]
    public class CEReagentCountry1010s : CEntityListBase<CEReagentCountry1010>
    {
    }

    /// <summary>
    /// Columns of CEReagentCountry1010.
    /// </summary>
    public enum enColReagentCountry1010
    {
        None,
        ReagentCountryID,
        ReagentID,
        CountryID,
        Price,
        DateModified
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "ReagentCountry1010" table.
    /// </summary>
    public class CSCReagentCountry1010 : CSCBase<CSCReagentCountry1010, CEReagentCountry1010, CEReagentCountry1010s, enColReagentCountry1010>
    {
        /// <summary>
        /// The prices of a reagent in a country (0: any) whose reagent's catalog number contains Search (IsNameSearch 1: equals
        /// it; null: any) and is staged under the import TokenImportID (null: any), sorted and paged.
        /// </summary>
        public CEReagentCountry1010s GetByForeignKey(int ReagentID = 0, int CountryID = 0, string Search = null, string TokenImportID = null, int IsNameSearch = -1, enColReagentCountry1010 SortColumn = enColReagentCountry1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            string sortColumn = SortColumn == enColReagentCountry1010.None ? "ReagentCountryID" : SortColumn.ToString();
            CEReagentCountry1010s all = QueryBase("SELECT p.* FROM \"ReagentCountry1010\" p JOIN \"Reagent1010\" r ON r.\"ReagentID\" = p.\"ReagentID\""
                + " WHERE (@p0 = 0 OR p.\"ReagentID\" = @p0) AND (@p1 = 0 OR p.\"CountryID\" = @p1)"
                + " AND (@p2 = '' OR (@p4 = 1 AND LOWER(r.\"Name\") = LOWER(@p2)) OR (@p4 <> 1 AND r.\"Name\" ILIKE '%' || @p2 || '%'))"
                + " AND (@p3 = '' OR EXISTS (SELECT 1 FROM \"ImportTempDetail1010\" t WHERE t.\"ImportID\" = @p3 AND LOWER(t.\"CatalogNo\") = LOWER(r.\"Name\")))"
                + string.Format(" ORDER BY p.\"{0}\" {1}, p.\"ReagentCountryID\"", sortColumn, SortAscending ? "ASC" : "DESC"),
                ReagentID, CountryID, Search ?? "", TokenImportID ?? "", IsNameSearch);
            return PageBase(all, PageSize, PageNum);
        }

        /// <summary>
        /// Applies the staged prices of an import: of the modified ones deletes those marked deleted and saves the others
        /// (with deepSave first their new or changed reagent), stamping DateModified; returns the prices kept.
        /// </summary>
        public CEReagentCountry1010s SaveAll(CEAppSettings appSettings, CEReagentCountry1010s items, string comment = "", bool deepSave = false)
        {
            CEReagentCountry1010s retVal = new CEReagentCountry1010s();
            foreach (CEReagentCountry1010 item in items)
            {
                if (item.IsModified && item.IsDeleted)
                {
                    DeleteBase(item);
                    continue;
                }
                if (item.IsModified)
                {
                    CEReagent1010 reagent = item.TempReagentItem;
                    if (deepSave && reagent != null && (reagent.ReagentID == 0 || reagent.IsExtDeepSave))
                    {
                        CSCReagent1010.Instance().Save(reagent);
                        reagent.IsExtDeepSave = false;
                    }
                    if (reagent != null && reagent.ReagentID != 0)
                    {
                        item.ReagentID = reagent.ReagentID;
                    }
                    if (item.ReagentID != 0)
                    {
                        item.DateModified = DateTime.Now;
                        SaveBase(item, false);
                        item.IsModified = false;
                        item.IsAddNew = false;
                    }
                }
                retVal.Add(item);
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }
    }
}
