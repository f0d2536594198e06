using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;
using Welravia.Web.Utils;

namespace Project947.Business.Entities
{
    /// <summary>
    /// Country947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECountry947
    {
        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int CurrencyID { get; set; }

        [DataMember]
        public bool IsPrimary { get; set; }

        [IgnoreDataMember]
        public CERegionCountry947[] RegionCountries { get; set; }

        [IgnoreDataMember]
        public string BaseDestinationFolderPath { get; set; }

        /// <summary>Drops the file paths that only the server uses before the item is sent to the browser.</summary>
        public void ClearFileEntityStateForSerialization()
        {
            BaseDestinationFolderPath = null;
        }
    }

    /// <summary>
    /// CECountry947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECountry947_JSON : CECountry947
    {
    }

    /// <summary>
    /// List of CECountry947.
    /// </summary>
    [Serializable]
    public class CECountry947s : CEntityListBase<CECountry947>
    {
    }

    /// <summary>
    /// Columns of CECountry947, for sorting and filtering.
    /// </summary>
    public enum enColCountry947
    {
        None,
        CountryID,
        Name,
        CurrencyID,
        IsPrimary,
        NIL
    }

    /// <summary>
    /// Extra (computed) columns of CECountry947 lists.
    /// </summary>
    public enum enColCountry947Ext
    {

    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "Country947" table.
    /// </summary>
    public class CSCCountry947 : CSCBase<CSCCountry947, CECountry947, CECountry947s, enColCountry947>
    {
        /// <summary>The row with this key, or null.</summary>
        public CECountry947 GetByPrimaryKey(int CountryID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(CountryID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CECountry947 Save(CEAppSettings appSettings, CECountry947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the items; refuses (InvalidOperationException) while another row refers to one of them.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CECountry947> items)
        {
            List<CECountry947> list = items.ToList();
            list.ForEach(o => CSCProject947.EnsureUnused("country", o.CountryID, "RegionCountry947.CountryID", "Customer947.CountryID", "Submission947.CountryID", "Stakeholder947.CountryID", "ProductCountry947.CountryID"));
            list.ForEach(o => DeleteBase(o));
        }
        /// <summary>
        /// The countries that match the filters (0, -1 or null: any): currency, name (exact), search (in the name), having
        /// products, submissions, customers, stakeholder maps or engagement plans, to which the user (0: the signed-in one) has
        /// view or edit access (UserGlobalAccess947, UserCountryAccess947), in the user's primary country, in a region of the
        /// given publicity, sorted and paged.
        /// </summary>
        public CECountry947s GetByForeignKey(int CurrencyID = 0, string Search = null, string Name = null, int IsFilterProductCountryExist = -1, int IsFilterHasSubmission = -1, int IsFilterHasCustomer = -1, int IsFilterHasStakeholderMap = -1, int IsFilterHasEngagementPlan = -1, int IsFilterViewAccess = -1, int IsFilterEditAccess = -1, int UserID = 0, int FilterContextClassificationID = 0, int IsPublicRegion = -1, int IsFilterPrimaryCountry = -1, int FilterContextPlatformID = 0, int IsFilterHasClaim = -1, int CanAdminPermission = -1, enColCountry947 SortColumn = enColCountry947.Name, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CECountry947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "CurrencyID", CurrencyID, "Name", Name);
            HashSet<int> allowed = CSCProject947.RegionCountryIDs(0, IsPublicRegion, IsFilterPrimaryCountry);
            int user = UserID > 0 ? UserID : CUtils.GetUser().AuthUserID;
            return PageBase(all.Where(o => (string.IsNullOrEmpty(Search) || Contains(o.Name, Search))
                && (allowed == null || allowed.Contains(o.CountryID))
                && CSCProject947.HasRow(IsFilterProductCountryExist, "ProductCountry947", "CountryID", o.CountryID)
                && CSCProject947.HasRow(IsFilterHasSubmission, "Submission947", "CountryID", o.CountryID)
                && CSCProject947.HasRow(IsFilterHasCustomer, "Customer947", "CountryID", o.CountryID)
                && CSCProject947.HasRows(IsFilterHasStakeholderMap, "\"StakeholderMap947\" m JOIN \"Stakeholder947\" s ON s.\"StakeholderID\" = m.\"StakeholderID\" WHERE s.\"CountryID\" = @p0", o.CountryID)
                && CSCProject947.HasRows(IsFilterHasEngagementPlan, "\"Stakeholder947\" WHERE \"HasEngagementPlan\" AND \"CountryID\" = @p0", o.CountryID)
                && CSCProject947.HasRows(IsFilterViewAccess, CountryAccessSQL, o.CountryID, user)
                && CSCProject947.HasRows(IsFilterEditAccess, CountryAccessSQL, o.CountryID, user)), PageSize, PageNum);
        }

        /// <summary>The rows that give the user (@p1) access to the country (@p0): global access, or access to that country.</summary>
        private const string CountryAccessSQL = "(SELECT \"UserID\", 0 AS \"CountryID\" FROM \"UserGlobalAccess947\" UNION ALL SELECT \"UserID\", \"CountryID\" FROM \"UserCountryAccess947\") a"
            + " WHERE a.\"UserID\" = @p1 AND a.\"CountryID\" IN (0, @p0)";
    }
}
