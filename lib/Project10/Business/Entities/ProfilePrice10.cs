/*
 * Holds one price row per country, its list and column enum, and a client that reads and saves it.
 * All reads go through GetByForeignKey. It filters by country, and when IsFilterUserPermission is
 * 1 it also keeps only rows whose country is in the list returned for the permission and user.
 * GetByPrimaryKey and Save both take the first row of a country from that method, so saving a new
 * item for a country that already has a row updates that row instead.
 */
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
    /// Profile price of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfilePrice10
    {
        [DataMember]
        public int ProfilePriceID { get; set; }

        [DataMember]
        public string LocalCurrency { get; set; }

        [DataMember]
        public decimal? ExRate { get; set; }

        [DataMember]
        public decimal? DailyPTW01 { get; set; }

        [DataMember]
        public decimal? ApprovedPrice01 { get; set; }

        [DataMember]
        public decimal? DailyPTW02 { get; set; }

        [DataMember]
        public decimal? DailyPTW03 { get; set; }

        [DataMember]
        public decimal? DailyPTW04 { get; set; }

        [DataMember]
        public decimal? GovernmentDiscount { get; set; }

        [DataMember]
        public decimal? NetPrice { get; set; }

        [DataMember]
        public decimal? ApprovedPrice02 { get; set; }

        [DataMember]
        public decimal? ApprovedPrice03 { get; set; }

        [DataMember]
        public decimal? ApprovedPrice04 { get; set; }

        [DataMember]
        public decimal? PackSize { get; set; }

        [DataMember]
        public decimal? PricePerPack { get; set; }

        /// <summary>
        /// Nullable, so a row can leave reimbursement unset rather than false.
        /// </summary>
        [DataMember]
        public bool? Reimbursed { get; set; }

        [DataMember]
        public decimal? PatientCoPay { get; set; }

        [DataMember]
        public string OtherComparatorName { get; set; }

        /// <summary>
        /// The lookup key that GetByPrimaryKey and Save use to find the country's row.
        /// </summary>
        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEProfilePrice10.
    /// </summary>
    [Serializable]
    public class CEProfilePrice10s : CEntityListBase<CEProfilePrice10>
    {
    }

    /// <summary>
    /// Columns of CEProfilePrice10, for sorting and filtering.
    /// </summary>
    public enum enColProfilePrice10
    {
        /// <summary>
        /// None is value 0, the default SortColumn, meaning no sort column is chosen.
        /// </summary>
        None,
        ProfilePriceID,
        LocalCurrency,
        ExRate,
        DailyPTW01,
        ApprovedPrice01,
        DailyPTW02,
        DailyPTW03,
        DailyPTW04,
        GovernmentDiscount,
        NetPrice,
        ApprovedPrice02,
        ApprovedPrice03,
        ApprovedPrice04,
        PackSize,
        PricePerPack,
        Reimbursed,
        PatientCoPay,
        OtherComparatorName,
        CountryID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfilePrice10" table.
    /// </summary>
    public class CSCProfilePrice10 : CSCBase<CSCProfilePrice10, CEProfilePrice10, CEProfilePrice10s, enColProfilePrice10>
    {
        /// <summary>The profile prices that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfilePrice10s GetByForeignKey(int CountryID = 0, int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, enColProfilePrice10 SortColumn = enColProfilePrice10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (IsFilterUserPermission != 1)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CountryID", CountryID);
            }

            // the user's permission: only the rows of the countries the user may view
            CECountry10s countries = CSCCountry10.Instance().GetByForeignKey(1, PermissionID, FilterUserID);
            // Paging is set to 0 here so the permission filter sees every matching row before
            // PageBase pages the rest; paging first could drop permitted rows from a page.
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "CountryID", CountryID).Where(o => countries.Any(c => c.CountryID == o.CountryID)), PageSize, PageNum);
        }

        /// <summary>The row of the country (one per country), or null.</summary>
        public CEProfilePrice10 GetByPrimaryKey(int CountryID, bool DeepLoad = false)
        {
            // With CountryID 0 the country filter is off, so this returns the first row of any
            // country.
            CEProfilePrice10 retVal = GetByForeignKey(CountryID).FirstOrDefault();
            // A deep load fetches the row again by its own key; otherwise the row from the list is
            // returned as is.
            return retVal == null || !DeepLoad ? retVal : GetByPrimaryKeyBase(retVal.ProfilePriceID, true);
        }

        /// <summary>Inserts or updates the row of its country; returns it with its key.</summary>
        public CEProfilePrice10 Save(CEAppSettings appSettings, CEProfilePrice10 item, string comment = "", bool deepSave = false)
        {
            // CountryID 0 is skipped because that lookup would match any country and take another
            // country's key.
            if (item != null && item.ProfilePriceID == 0 && item.CountryID != 0)
            {
                CEProfilePrice10 existing = GetByForeignKey(item.CountryID).FirstOrDefault();
                // For example, if country 7 already has row 42, a new item for country 7 gets key
                // 42 and overwrites it; with no row the key stays 0, as for a new row.
                item.ProfilePriceID = existing == null ? 0 : existing.ProfilePriceID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
