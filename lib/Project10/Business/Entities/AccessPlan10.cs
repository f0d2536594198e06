/*
 * Holds one access plan as a data contract and provides the client that stores and reads it. The
 * plan's sections (markets, risks, strategies, milestones and more) travel with it as nested
 * objects and arrays. On every read through this client, CountryIDName is filled in from the
 * country list. Save first refuses to restore an archived plan into a country that already has an
 * active plan, then saves the plan. After that it writes a status history row when the plan is new
 * or its status changed. The permission-filtered query loads every matching row and pages them in
 * memory, so that paging counts only the plans the user may see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using Welravia.Library.Utils;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;
using Welravia.Web.Utils;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Access plan of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlan10
    {
        /// <summary>
        /// Key of the plan. Save treats 0 as a plan that is not stored yet.
        /// </summary>
        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public CEAccessPlanLineExtension10 PlanLineExtension { get; set; }

        [DataMember]
        public CEAccessPlanAmbitionPrice10 AmbitionPrice { get; set; }

        [DataMember]
        public CEAccessPlanAmbitionAccess10 AmbitionAccess { get; set; }

        [DataMember]
        public CEAccessPlanAmbitionReimbursement10 AmbitionReimbursement { get; set; }

        [DataMember]
        public CEAccessPlanPriceRbmAccess10[] PlanPriceRbms { get; set; }

        [DataMember]
        public CEAccessPlanPopulationDetail10[] PopulationDetails { get; set; }

        [DataMember]
        public CEAccessPlanPopulationDetailComment10 PlanPopulationDetailComment { get; set; }

        [DataMember]
        public CEAccessPlanPayerMarket10[] PlanPayerMarkets { get; set; }

        [DataMember]
        public CEAccessPlanPayerMilestone10[] PlanPayerMilestones { get; set; }

        [DataMember]
        public CEAccessPlanPriceGuideline10[] PlanPriceGuidelines { get; set; }

        [DataMember]
        public CEAccessPlanRiskCategory10[] PlanRiskCategories { get; set; }

        [DataMember]
        public CEAccessPlanRisk10[] PlanRisks { get; set; }

        [DataMember]
        public CEAccessPlanSituationPatientSegmentType10[] PlanSituationPatientSegmentTypes { get; set; }

        [DataMember]
        public CEAccessPlanReference10[] PlanReferences { get; set; }

        [DataMember]
        public CEAccessPlanUnmetNeed10[] PlanUnmetNeeds { get; set; }

        [DataMember]
        public CEAccessPlanSituation10[] Situations { get; set; }

        [DataMember]
        public enCESection10 DeepSaveSection { get; set; }

        [DataMember]
        public bool DeepSaveUserPermissions { get; set; }

        /// <summary>
        /// When true, Save writes a status history row even if StatusID is unchanged.
        /// </summary>
        [DataMember]
        public bool FlagStatusHistoryUpdate { get; set; }

        /// <summary>
        /// Save compares this with the stored plan to detect a status change; 0 never starts a
        /// history row.
        /// </summary>
        [DataMember]
        public int StatusID { get; set; }

        [DataMember]
        public int? PlanTypeID { get; set; }

        [DataMember]
        public CEAccessPlanAlternativePeriodScenario10[] PlanAlternativePeriodScenarios { get; set; }

        [DataMember]
        public CEAccessPlanAlternativePeriodTimeline10[] PlanAlternativePeriodTimelines { get; set; }

        [DataMember]
        public CEAccessPlanMarketAccessOverview10[] MarketAccessOverviews { get; set; }

        [DataMember]
        public CEAccessPlanStrategy10[] PlanStrategiesSummary { get; set; }

        [DataMember]
        public CEAccessPlanActionMilestone10[] PlanActionMilestonesSummary { get; set; }

        [DataMember]
        public CEAccessPlanPriceRbmAccess10[] PlanPriceRbmsSummary { get; set; }

        [DataMember]
        public CEAccessPlanValueMessage10[] PlanValueMessagesSummary { get; set; }

        [DataMember]
        public CEAccessPlanUnmetNeed10[] PlanUnmetNeedsSummary { get; set; }

        [DataMember]
        public CEAccessPlanStrategyEvidenceReference10[] PlanStrategyEvidenceReferences { get; set; }

        [DataMember]
        public CEAccessPlanStrategyEvidenceMarket10 PlanStrategyEvidenceMarket { get; set; }

        [DataMember]
        public CEAccessPlanMarketCostCurrency10 PlanMarketCostCurrency { get; set; }

        [DataMember]
        public CEAccessPlanMarketCost10[] MarketCosts { get; set; }

        [DataMember]
        public CEAccessPlanMarketNote10 MarketNote { get; set; }

        [DataMember]
        public CECountry10 Country { get; set; }

        [DataMember]
        public CEAccessPlanReviewer10[] PlanReviewers { get; set; }

        [DataMember]
        public CEAccessPlanStrategy10[] PlanStrategies { get; set; }

        [DataMember]
        public CEAccessPlanActionMilestone10[] PlanActionMilestones { get; set; }

        [DataMember]
        public CEAccessPlanValueMessage10[] PlanValueMessages { get; set; }

        [DataMember]
        public CEAccessPlanPeriodTimeline10[] PlanPeriodTimelines { get; set; }

        [DataMember]
        public CEAccessPlanPeriodScenario10[] PlanPeriodScenarios { get; set; }

        [DataMember]
        public CEAccessPlanStrategyEvidence10[] PlanStrategyEvidences { get; set; }

        [DataMember]
        public CEAccessPlanStrategyEvidenceDetail10[] PlanStrategyEvidenceDetails { get; set; }

        [DataMember]
        public CEAccessPlanStrategyPrice10 PlanStrategyPrice { get; set; }

        [DataMember]
        public CEAccessPlanLocalMilestone10[] PlanLocalMilestones { get; set; }

        [DataMember]
        public CEAccessPlanPriceRbmTimeline10 PlanPriceRbmTimeline { get; set; }

        [DataMember]
        public CEAccessPlanPriceRbmMilestone10[] PlanPriceRbmMilestones { get; set; }

        [DataMember]
        public CEAccessPlanStakeholderMilestone10[] PlanStakeholderMilestones { get; set; }

        [DataMember]
        public CEAccessPlanResourceAllocation10 PlanResourceAllocation { get; set; }

        [DataMember]
        public CEAccessPlanPayerType10 PlanPayerType { get; set; }

        /// <summary>
        /// Filled by WithCountryNames on every read through this client; null when no country has
        /// CountryID.
        /// </summary>
        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Used by Save for the one-active-plan-per-country check and for the region of the status
        /// history row.
        /// </summary>
        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public bool IsArchived { get; set; }

        [DataMember]
        public bool DeepSaveOverrideSectionSave { get; set; }

        /// <summary>
        /// Together with IsArchived false, marks a restore from the archive, which triggers the
        /// country check in Save.
        /// </summary>
        [DataMember]
        public bool FlagArchiveUpdate { get; set; }
    }

    /// <summary>
    /// CEAccessPlan10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlan10_JSON : CEAccessPlan10
    {
    }

    /// <summary>
    /// List of CEAccessPlan10.
    /// </summary>
    [Serializable]
    public class CEAccessPlan10s : CEntityListBase<CEAccessPlan10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlan10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlan10
    {
        /// <summary>
        /// No sort column.
        /// </summary>
        None,
        AccessPlanID,
        DeepSaveSection,
        DeepSaveUserPermissions,
        FlagStatusHistoryUpdate,
        StatusID,
        PlanTypeID,
        CountryIDName,
        Name,
        CountryID,
        IsArchived,
        DeepSaveOverrideSectionSave,
        FlagArchiveUpdate
    }

    /// <summary>
    /// Extra columns of CEAccessPlan10 lists (none so far).
    /// </summary>
    public enum enColAccessPlan10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlan10" table.
    /// </summary>
    public class CSCAccessPlan10 : CSCBase<CSCAccessPlan10, CEAccessPlan10, CEAccessPlan10s, enColAccessPlan10>
    {
        /// <summary>Inserts or updates the access plan; returns it with its key.</summary>
        public CEAccessPlan10 Save(CEAppSettings appSettings, CEAccessPlan10 item, string comment = "", bool deepSave = false)
        {
            // Loads the stored copy before saving, since after SaveBase it would already hold the
            // new status and no change could be seen.
            CEAccessPlan10 stored = item == null || item.AccessPlanID == 0 ? null : GetByPrimaryKey(item.AccessPlanID);
            // Example: stored StatusID 2 and posted 3 gives true; a plan with key 0 has no stored
            // copy, so it also gives true.
            bool isStatusChange = item != null && (item.FlagStatusHistoryUpdate || stored == null || stored.StatusID != item.StatusID);

            // a plan restored from the archive may not stand beside another active plan of its country
            if (item != null && item.FlagArchiveUpdate && !item.IsArchived && item.CountryID != 0
                && GetByForeignKey(null, item.CountryID, 0, -1, 0, 0, 0).Any(o => o.AccessPlanID != item.AccessPlanID))
            {
                // Reached when the country has a non-archived plan other than this one. The lookup
                // passes IsArchived 0, which filters on IsArchived false, and -1 for the
                // permission flag, so every plan counts whatever the user's rights.
                // MultipleActivePlanNotAllowed lets the caller tell this case from other errors.
                // Nothing has been saved at this point.
                throw new CExceptionAccessPlanArchive10("An active Market Access Plan already exists for the specified country.") { MultipleActivePlanNotAllowed = true };
            }

            // deepSave is passed through unchanged; retVal carries the key that a new plan got.
            CEAccessPlan10 retVal = SaveBase(item, deepSave);

            // a new plan or a new status starts a row of the plan's status history
            if (retVal != null && isStatusChange && retVal.StatusID != 0)
            {
                // Only used for the display name in the history row; a missing user leaves the
                // name null.
                CEUser user = CSCUser.Instance().GetByPrimaryKey(CUtils.GetUser().AuthUserID);
                // Takes the first region linked to the country; RegionID is 0 when the country has
                // none.
                CERegionCountry10 region = CSCRegionCountry10.Instance().GetByForeignKey(0, retVal.CountryID).FirstOrDefault();
                CSCAccessPlanStatusHistory10.Instance().Save(new CEAccessPlanStatusHistory10
                {
                    AccessPlanID = retVal.AccessPlanID,
                    StatusID = retVal.StatusID,
                    RegionID = region == null ? 0 : region.RegionID,
                    PlanCountryName = GetByPrimaryKey(retVal.AccessPlanID).CountryIDName,
                    LastUpdated = DateTime.Now,
                    UserDisplayName = user == null ? null : user.GetFullDisplayName()
                });
            }

            // Returns the saved plan from SaveBase, not a reloaded copy, so its CountryIDName is
            // whatever the caller posted.
            return retVal;
        }

        /// <summary>The access plan with this key, or null.</summary>
        public CEAccessPlan10 GetByPrimaryKey(int AccessPlanID, bool DeepLoad = false)
        {
            // DeepLoad is passed to the base lookup unchanged.
            CEAccessPlan10 retVal = GetByPrimaryKeyBase(AccessPlanID, DeepLoad);
            // Wraps the single plan in a one-item list so the same name lookup serves both single
            // and list reads.
            return retVal == null ? null : WithCountryNames(new CEAccessPlan10s { retVal })[0];
        }

        /// <summary>The plans with the names of their countries (CountryIDName).</summary>
        private static CEAccessPlan10s WithCountryNames(CEAccessPlan10s plans)
        {
            // Loads all countries once per call and matches them in memory, instead of running one
            // lookup per plan.
            CECountry10s countries = CSCCountry10.Instance().GetAll();

            foreach (CEAccessPlan10 plan in plans)
            {
                // Leaves CountryIDName null when no country has the plan's CountryID.
                plan.CountryIDName = countries.Where(o => o.CountryID == plan.CountryID).Select(o => o.Name).FirstOrDefault();
            }

            return plans;
        }

        /// <summary>The access plans that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlan10s GetByForeignKey(int? PlanTypeID = null, int CountryID = 0, int StatusID = 0, int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, int IsArchived = -1, enColAccessPlan10 SortColumn = enColAccessPlan10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // For any value other than 1, the database does the filtering and the paging, and no
            // permission check applies.
            if (IsFilterUserPermission != 1)
            {
                // IsArchived -1 (or any negative) becomes null, meaning any; 1 becomes true; 0 and
                // any other value become false.
                return WithCountryNames(GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "PlanTypeID", PlanTypeID, "CountryID", CountryID, "StatusID", StatusID, "IsArchived", IsArchived < 0 ? null : (object)(IsArchived == 1)));
            }

            // the user's permission: only the plans of the countries the user may view
            CECountry10s countries = CSCCountry10.Instance().GetByForeignKey(1, PermissionID, FilterUserID);
            // Loads every matching row unpaged (0, 0), so that paging runs after the permission
            // filter. Paging first would let a page come back short or miss plans the user may
            // see.
            CEAccessPlan10s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "PlanTypeID", PlanTypeID, "CountryID", CountryID, "StatusID", StatusID, "IsArchived", IsArchived < 0 ? null : (object)(IsArchived == 1));
            // Example: with 30 matching plans, 12 of them in the user's countries, PageSize 10 and
            // PageNum 2, PageBase gets the 12 permitted plans before it takes the page.
            return WithCountryNames(PageBase(all.Where(o => countries.Any(c => c.CountryID == o.CountryID)), PageSize, PageNum));
        }

        /// <summary>Deletes the access plans.</summary>
        public void Delete(CEAppSettings appSettings, CEAccessPlan10s items)
        {
            // Deletes one at a time; an exception from DeleteBase stops the loop, and the items
            // before it stay deleted.
            foreach (CEAccessPlan10 item in items)
            {
                // The bool that DeleteBase returns is not passed on to the caller.
                DeleteBase(item);
            }
        }
    }
}
