/*
 * Holds a tender submission with its lookup keys, display names, dates and products, and a client
 * that reads and writes submissions through the CSCBase helpers. GetByForeignKey asks the base for
 * the rows that match the key filters without paging them. It then narrows them in memory by date,
 * by the country set of a region and by the saved filter, and only then pages them, so a page
 * counts only rows that passed every filter. Both readers end in FillNames, which loads the five
 * lookup tables whole and fills the name fields of the returned items. GetByPrimaryKey also
 * attaches the products when asked.
 */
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
    /// Submission947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESubmission947
    {
        [DataMember]
        public int SubmissionID { get; set; }

        [DataMember]
        public int SubmissionTypeID { get; set; }

        /// <summary>
        /// Set by FillNames from SubmissionTypeID after each read in the client below, as are the
        /// other IDName fields.
        /// </summary>
        [DataMember]
        public string SubmissionTypeIDName { get; set; }

        [DataMember]
        public int SubmissionStatusID { get; set; }

        [DataMember]
        public string SubmissionStatusIDName { get; set; }

        [DataMember]
        public int TenderOwnerUserID { get; set; }

        /// <summary>
        /// Set by FillNames; null when TenderOwnerUserID is 0 or the user lookup returns null.
        /// </summary>
        [DataMember]
        public string TenderOwnerDisplayName { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public int CurrencyID { get; set; }

        [DataMember]
        public string CurrencyIDName { get; set; }

        [DataMember]
        public int CustomerID { get; set; }

        [DataMember]
        public string CustomerIDName { get; set; }

        [DataMember]
        public int? ProductTypeID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        /// <summary>
        /// Drives the date-range filter of GetByForeignKey, the day and year matching in
        /// IsFilterValue, and the default sort, newest first.
        /// </summary>
        [DataMember]
        public DateTime SubmissionDate { get; set; }

        [DataMember]
        public DateTime ExpectedDecisionDate { get; set; }

        [DataMember]
        public DateTime ContractStartDate { get; set; }

        [DataMember]
        public DateTime ContractEndDate { get; set; }

        [DataMember]
        public int ContractDurationDays { get; set; }

        [DataMember]
        public bool IsNewAccount { get; set; }

        [DataMember]
        public bool IsRecurringTender { get; set; }

        /// <summary>
        /// Filled only by GetByPrimaryKey with DeepLoad; the list reader leaves it as the base
        /// returned it.
        /// </summary>
        [DataMember]
        public CESubmissionProduct947[] SubmissionProducts { get; set; }

        [DataMember]
        public int StatusID { get; set; }

        [DataMember]
        public string SubmissionDateOriginator { get; set; }

        [DataMember]
        public string NewCustomer { get; set; }

        [DataMember]
        public DateTime? ContractPeriodStartDate { get; set; }

        [DataMember]
        public DateTime? ContractPeriodEndDate { get; set; }

        [DataMember]
        public string ExpectedDecisionDateOriginator { get; set; }

        [DataMember]
        public string RecurringTender { get; set; }
    }

    /// <summary>
    /// CESubmission947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CESubmission947_JSON : CESubmission947
    {
    }

    /// <summary>
    /// List of CESubmission947.
    /// </summary>
    [Serializable]
    public class CESubmission947s : CEntityListBase<CESubmission947>
    {
    }

    /// <summary>
    /// Columns of CESubmission947, for sorting and filtering.
    /// </summary>
    public enum enColSubmission947
    {
        None,
        SubmissionID,
        SubmissionTypeID,
        SubmissionStatusID,
        TenderOwnerUserID,
        CountryID,
        CurrencyID,
        CustomerID,
        ProductTypeID,
        ClassificationID,
        SubmissionDate,
        ExpectedDecisionDate,
        ContractStartDate,
        ContractEndDate,
        ContractDurationDays,
        IsNewAccount,
        IsRecurringTender,
        StatusID,
        SubmissionDateOriginator,
        NewCustomer,
        ContractPeriodStartDate,
        ContractPeriodEndDate,
        ExpectedDecisionDateOriginator,
        RecurringTender,
        Priority
    }

    /// <summary>
    /// Extra (computed) columns of CESubmission947 lists.
    /// </summary>
    public enum enColSubmission947Ext
    {

    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "Submission947" table.
    /// </summary>
    public class CSCSubmission947 : CSCBase<CSCSubmission947, CESubmission947, CESubmission947s, enColSubmission947>
    {
        /// <summary>The submission with this key, or null; with the names of its lookups, and its products when DeepLoad.</summary>
        public CESubmission947 GetByPrimaryKey(int SubmissionID, bool DeepLoad = false)
        {
            // The base's flag is passed as false whatever DeepLoad is; products are attached below
            // from CSCSubmissionProduct947 instead.
            CESubmission947 retVal = GetByPrimaryKeyBase(SubmissionID, false);
            if (retVal != null)
            {
                // Wrapped in an array because FillNames takes a sequence; it still loads all five
                // lookup tables for this one item.
                FillNames(new[] { retVal });
            }
            if (retVal != null && DeepLoad)
            {
                // Only SubmissionID is given, so FilterID stays null and ClassificationID stays 0,
                // and the product reader does not call back into submission filtering; the
                // products come back with their names.
                retVal.SubmissionProducts = CSCSubmissionProduct947.Instance().GetByForeignKey(SubmissionID).ToArray();
            }
            return retVal;
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CESubmission947 Save(CEAppSettings appSettings, CESubmission947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>
        /// The submissions that match the filters (0, -1 or null: any): type, tender owner, country, currency, customer,
        /// status, product type, franchise, submitted between the dates, region (its countries, publicity, the user's primary
        /// country), the selections saved under the temporary filter (see IsFilterValue); with the names of their lookups;
        /// sorted and paged.
        /// </summary>
        public CESubmission947s GetByForeignKey(int SubmissionTypeID = 0, int TenderOwner = 0, int CountryID = 0, int CurrencyID = 0, int CustomerID = 0, int SubmissionStatusID = 0, int? ProductTypeID = 0, int ClassificationID = 0, DateTime? DateFrom = null, DateTime? DateTo = null, int IsPublicRegion = -1, int IsFilterPrimaryCountry = -1, int RegionID = 0, string FilterID = null, int HasExtendedFilters = 0, enColSubmission947 SortColumn = enColSubmission947.SubmissionDate, bool SortAscending = false, int PageSize = 0, int PageNum = 0)
        {
            // Page size and number are passed as 0 here, and paging is done by PageBase below,
            // after the in-memory filters have run; each column-name string pairs with the value
            // that follows it.
            CESubmission947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "SubmissionTypeID", SubmissionTypeID, "TenderOwnerUserID", TenderOwner, "CountryID", CountryID, "CurrencyID", CurrencyID, "CustomerID", CustomerID, "SubmissionStatusID", SubmissionStatusID, "ProductTypeID", ProductTypeID, "ClassificationID", ClassificationID);
            // A null set means no region limit, as the check below shows; otherwise a row's
            // CountryID must be in the set.
            HashSet<int> allowed = CSCProject947.RegionCountryIDs(RegionID, IsPublicRegion, IsFilterPrimaryCountry);
            // Both date bounds are inclusive and compare full DateTime values, so with DateTo at
            // midnight a submission later that same day is left out. IsInFilter gets a callback
            // per row; its Product and Region cases query the store for that row.
            CESubmission947s retVal = PageBase(all.Where(o => (DateFrom == null || o.SubmissionDate >= DateFrom) && (DateTo == null || o.SubmissionDate <= DateTo)
                && (allowed == null || allowed.Contains(o.CountryID)) && CSCProject947.IsInFilter(FilterID, (type, value, text) => IsFilterValue(o, type, value, text))), PageSize, PageNum);
            // Names are filled only for the page that is returned, not for every match.
            FillNames(retVal);
            return retVal;
        }

        /// <summary>
        /// True when the submission holds the filter value of the entity type (enCFilterSubmissionEntityType947): a product,
        /// type, status, region of its country, country, currency, submission year (or day as yyyy-MM-dd), first or last day;
        /// a value of another type is the submission's key.
        /// </summary>
        private static bool IsFilterValue(CESubmission947 item, int EntityTypeID, int? value, string text)
        {
            // Formatted once for the Date and range cases; yyyy-MM-dd is fixed width with zero
            // padding, so ordinal string order below equals date order, e.g. month 05 sorts before
            // month 10.
            string day = item.SubmissionDate.ToString("yyyy-MM-dd");
            switch ((enCFilterSubmissionEntityType947)EntityTypeID)
            {
                // Loads this submission's products on every call, so a product filter costs one
                // product query per submission checked.
                case enCFilterSubmissionEntityType947.Product: return CSCSubmissionProduct947.Instance().GetByForeignKey(item.SubmissionID).Any(o => o.ProductID == value);
                case enCFilterSubmissionEntityType947.SubmissionType: return item.SubmissionTypeID == value;
                case enCFilterSubmissionEntityType947.Status: return item.SubmissionStatusID == value;
                // True when any region linked to the submission's country is the one sought.
                case enCFilterSubmissionEntityType947.Region: return CSCRegionCountry947.Instance().GetByForeignKey(0, item.CountryID).Any(o => o.RegionID == value);
                case enCFilterSubmissionEntityType947.Country: return item.CountryID == value;
                case enCFilterSubmissionEntityType947.Currency: return item.CurrencyID == value;
                // A value selects by year; with no value, text must be the exact day in yyyy-MM-dd
                // form.
                case enCFilterSubmissionEntityType947.Date: return value.HasValue ? item.SubmissionDate.Year == value : day == text;
                // The min and max bounds are both inclusive: a day equal to text passes either
                // case.
                case enCFilterSubmissionEntityType947.DateRangeMin: return string.CompareOrdinal(day, text) >= 0;
                case enCFilterSubmissionEntityType947.DateRangeMax: return string.CompareOrdinal(day, text) <= 0;
                // A null value never matches, since a lifted int comparison with null is false;
                // the same holds in the cases above that compare with value.
                default: return item.SubmissionID == value;
            }
        }

        /// <summary>Sets the names of the submissions' type, status, owner, country, currency and customer.</summary>
        private static void FillNames(IEnumerable<CESubmission947> items)
        {
            // Each table is read whole once per call; ToDictionary throws if a table holds two
            // rows with the same key.
            Dictionary<int, string> types = CSCSubmissionType947.Instance().GetAll().ToDictionary(o => o.SubmissionTypeID, o => o.Name);
            Dictionary<int, string> statuses = CSCSubmissionStatus947.Instance().GetAll().ToDictionary(o => o.SubmissionStatusID, o => o.Name);
            Dictionary<int, string> countries = CSCCountry947.Instance().GetAll().ToDictionary(o => o.CountryID, o => o.Name);
            Dictionary<int, string> currencies = CSCCurrency947.Instance().GetAll().ToDictionary(o => o.CurrencyID, o => o.Name);
            Dictionary<int, string> customers = CSCCustomer947.Instance().GetAll().ToDictionary(o => o.CustomerID, o => o.Name);
            foreach (CESubmission947 item in items)
            {
                // Fetched per item with no cache, so a page of n submissions with owners makes n
                // user queries; key 0 skips the lookup.
                CEUser owner = item.TenderOwnerUserID == 0 ? null : CSCUser.Instance().GetByPrimaryKey(item.TenderOwnerUserID);
                item.TenderOwnerDisplayName = owner == null ? null : owner.GetFullDisplayName();
                item.SubmissionTypeIDName = CSCProject947.NameOf(types, item.SubmissionTypeID);
                item.SubmissionStatusIDName = CSCProject947.NameOf(statuses, item.SubmissionStatusID);
                item.CountryIDName = CSCProject947.NameOf(countries, item.CountryID);
                item.CurrencyIDName = CSCProject947.NameOf(currencies, item.CurrencyID);
                item.CustomerIDName = CSCProject947.NameOf(customers, item.CustomerID);
            }
        }
    }
}
