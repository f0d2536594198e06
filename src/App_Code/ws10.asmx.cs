/*
 * Serves one session-enabled web method that reads an access plan by key and returns it inside a
 * CServiceResult envelope. The plan header is read first. If it has a non-zero key, its country is
 * configured and its reviewers for the current status are attached, and then child collections are
 * filled one section at a time. A section ID of zero runs every section block, while any other
 * value runs only the block whose enum member it matches. Most lookups fall back to a blank entity
 * or empty list when nothing comes back, and any exception is folded into the result object
 * instead of propagating.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Web.Services;
using System.Linq;
using Base.Business.Entities;
using Welravia.Web.Utils;
using Welravia.Library;
using Base.Service.Client;
using Base.Service.Client.Tables.Generated;
using Base.Service.Client.Generated;
using Base.Business.Entities.Tables.Generated;
using Newtonsoft.Json;
using Welravia.Web.Base;

using Project868.Service.Client;
using Project899.Service.Client;
using Project1191.Service.Client;
using Project865.Service.Client;
using Project893.Service.Client;
using Project894.Service.Client;
using Project895.Service.Client;
using Project940.Service.Client;
using Project941.Service.Client;
using Project942.Service.Client;
using Project947.Service.Client;
using Project948.Service.Client;
using Project968.Service.Client;
using Project969.Service.Client;
using Project974.Service.Client;
using Project979.Service.Client;
using Project984.Service.Client;
using Project993.Service.Client;
using Project995.Service.Client;
using Project1005.Service.Client;
using Project1010.Service.Client;
using Project1024.Service.Client;
using Project1047.Service.Client;
using Project10.Business.Entities;
using Project10.Service.Client;
using Project1061.Service.Client;
using Project880.Service.Client;
using Project1104.Service.Client;
using Project1117.Service.Client;
using Project844.Service.Client;
using Project1101.Service.Client;
using Project1122.Service.Client;
using Project1234.Service.Client;
using Project1212.Service.Client;
using Project845.Service.Client;
using Project932.Service.Client;
using Project945.Service.Client;
using Project0.Service.Client;
using Project824.Service.Client;
using Project828.Service.Client;
using Project876.Service.Client;
using Project897.Service.Client;
using Project898.Service.Client;
using Project921.Service.Client;
using Project922.Service.Client;
using Project923.Service.Client;
using Project924.Service.Client;
using Project925.Service.Client;
using Project926.Service.Client;
using Project928.Service.Client;
using Project929.Service.Client;
using Project936.Service.Client;
using Project939.Service.Client;
using Project943.Service.Client;
using Project946.Service.Client;
using Project949.Service.Client;
using Project950.Base;
using Project950.Service.Client;
using Project955.Service.Client;
using Project956.Service.Client;
using Project958.Service.Client;
using Project961.Service.Client;
using Project967.Service.Client;
using Project985.Service.Client;
using Project994.Service.Client;
using Project996.Service.Client;
using Project1003.Service.Client;
using Project1020.Service.Client;
using Project1043.Service.Client;
using Project1046.Service.Client;
using Project1050.Service.Client;
using Project1077.Service.Client;
using Project1082.Service.Client;
using Project1147.Service.Client;
using Project1148.Service.Client;
using Project1208.Service.Client;
using Project1214.Service.Client;
using Project1240.Service.Client;
using Project1252.Service.Client;
using Project1260.Service.Client;
using Project1356.Service.Client;
using Project1369.Service.Client;

public partial class ws10 : CBaseWebService
{
	/// <summary>
	/// DeepLoad is passed straight to the header lookup, and DeepLoadSectionID picks which child
	/// sections are read. The plan, blank or filled, comes back in the envelope's Data.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult PlannerGetAccessPlan(int PlanID, bool DeepLoad, int DeepLoadSectionID)
	{
		// If the envelope from GetServiceResult already reports an error, it is returned as is and
		// no plan data is read.
		CServiceResult lReturnValue = GetServiceResult();
        if (IsServiceResultError(lReturnValue))
            return lReturnValue;

        // Every service-client call sits inside this try. If any lookup throws, the assignment to
        // Data further down is skipped, so a partly loaded plan is never handed back.
        try
        {
            // A missing plan becomes a blank CEAccessPlan10 so nothing below dereferences null.
            // The key used for every child lookup is then taken from the loaded entity rather than
            // from the PlanID argument.
            CEAccessPlan10 lePlan = CSCAccessPlan10.Instance().GetByPrimaryKey(PlanID, DeepLoad) ?? new CEAccessPlan10();
            int PlanIDLocal = lePlan.AccessPlanID;
            // A zero key, as on the blank entity from a failed lookup, skips all loading. The
            // blank entity is still returned as Data, and no error is set.
            if (PlanIDLocal != 0)
            {
                // Zero means load every section. Any other number is converted to enCESection10
                // through its string form, with None as the fallback. No block below tests for
                // None, so an unmatched ID loads only the country and reviewers.
                bool DeepLoadAll = DeepLoadSectionID == 0;
                enCESection10 DeepLoadSectionIDEnum = CUtils.ForceValidEnumValue(DeepLoadSectionID.ToString(), enCESection10.None);
                // The country object is configured in place, and only when the plan carries one.
                if (lePlan.Country != null)
                    configureCountryItem(lePlan.Country);

                // Reviewers are filtered by plan and current StatusID, sorted on DateAdded with
                // the flag set to false. A StatusID of 0 leaves PlanReviewers as the header lookup
                // left it.
                if (lePlan.StatusID != 0)
                {
                    CEAccessPlanReviewer10s lePlanReviewers = CSCAccessPlanReviewer10.Instance().GetByForeignKey(
                        PlanIDLocal, lePlan.StatusID, 0, enColAccessPlanReviewer10.DateAdded, false, 0, 0);
                    lePlan.PlanReviewers = (lePlanReviewers ?? new CEAccessPlanReviewer10s()).ToArray();
                }

                #region Market Access Tab Deep Load
                // The summary tab shares its tables with several dedicated tab blocks further
                // down. Those blocks query the same tables with -1 where this block passes 1.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.MarketAccessSummaryTab)
                {
                    // In load-all mode, this block fills the *Summary members and leaves the full
                    // members to the later tab blocks. When this tab alone is requested, the same
                    // filter-1 rows go into the full members instead. Example: with section 0,
                    // PlanStrategiesSummary gets the filter-1 rows, and PlanStrategies is set
                    // later by the MarketAccessStrategyTab block.
                    bool MarketAccessShortMode = DeepLoadAll ;

                    CEAccessPlanMarketAccessOverview10s leMarketAccessOverviews =
                        CSCAccessPlanMarketAccessOverview10.Instance().GetByForeignKey(PlanIDLocal, 0) ?? new CEAccessPlanMarketAccessOverview10s();
                    // The overviews are sorted in memory by OrderNo. The IndividualPlan block
                    // repeats this exact query, so in load-all mode they are read twice and the
                    // later copy is kept.
                    lePlan.MarketAccessOverviews = leMarketAccessOverviews.OrderBy(o => o.OrderNo).ToArray();


                    // Strategies are read with filter value 1 and ordered by the OrderNo column.
                    CEAccessPlanStrategy10s lePlanStrategies = CSCAccessPlanStrategy10.Instance().GetByForeignKey(
                         PlanIDLocal, 1, enColAccessPlanStrategy10.OrderNo, true, 0, 0) ?? new CEAccessPlanStrategy10s();
                    if (MarketAccessShortMode)
                        lePlan.PlanStrategiesSummary = lePlanStrategies.ToArray();
                    else
                        lePlan.PlanStrategies = lePlanStrategies.ToArray();

                    // The MarketAccessDetailsTab block repeats both ambition lookups. In load-all
                    // mode those later primary-key reads replace these.
                    lePlan.AmbitionAccess = CSCAccessPlanAmbitionAccess10.Instance().GetByPrimaryKey(PlanIDLocal)
                        ?? new CEAccessPlanAmbitionAccess10();

                    lePlan.AmbitionPrice = CSCAccessPlanAmbitionPrice10.Instance().GetByPrimaryKey(PlanIDLocal)
                        ?? new CEAccessPlanAmbitionPrice10();

                    // In load-all mode only PlanPriceRbmsSummary comes from here. PlanPriceRbms
                    // itself is filled by the SituationUnmetNeed block with filter -1.
                    CEAccessPlanPriceRbmAccess10s lePlanPriceRbms = CSCAccessPlanPriceRbmAccess10.Instance().GetByForeignKey(
                        PlanIDLocal, 0, 1, enColAccessPlanPriceRbmAccess10.OrderNo, true, 0, 0) ?? new CEAccessPlanPriceRbmAccess10s();
                    if (MarketAccessShortMode)
                        lePlan.PlanPriceRbmsSummary = lePlanPriceRbms.ToArray();
                    else
                        lePlan.PlanPriceRbms = lePlanPriceRbms.ToArray();

                    // Milestones are ordered chronologically, with a missing year or month mapped
                    // to int.MaxValue so undated rows sort last. Ties are broken by DateAdded.
                    // Example: rows (2024, no month), (2024, 3), (no year, 1) come out as (2024,
                    // 3), (2024, no month), (no year, 1).
                    CEAccessPlanActionMilestone10s lePlanActionMilestones = CSCAccessPlanActionMilestone10.Instance().GetByForeignKey(
                        PlanIDLocal, 0, 0, 1, enColAccessPlanActionMilestone10.OrderNo, true, 0, 0);
                    if (MarketAccessShortMode)
                        lePlan.PlanActionMilestonesSummary = lePlanActionMilestones
                            .OrderBy(o => o.StartYear ?? int.MaxValue)
                            .ThenBy(o2 => o2.StartMonth ?? int.MaxValue)
                            .ThenBy(o3 => o3.DateAdded).ToArray();
                    else
                        lePlan.PlanActionMilestones = lePlanActionMilestones
                            .OrderBy(o => o.StartYear ?? int.MaxValue)
                            .ThenBy(o2 => o2.StartMonth ?? int.MaxValue)
                            .ThenBy(o3 => o3.DateAdded).ToArray();

                    // Value messages are read with filter value 1. The MarketAccessKeyValueTab
                    // block reads the -1 set into PlanValueMessages.
                    CEAccessPlanValueMessage10s lePlanValueMessages = CSCAccessPlanValueMessage10.Instance().GetByForeignKey(
                        PlanIDLocal, 0, 0, 0, 0, 1, enColAccessPlanValueMessage10.OrderNo, true, 0, 0) ?? new CEAccessPlanValueMessage10s();
                    if (MarketAccessShortMode)
                        lePlan.PlanValueMessagesSummary = lePlanValueMessages.ToArray();
                    else
                        lePlan.PlanValueMessages = lePlanValueMessages.ToArray();

                    // In load-all mode only the summary list is set here. PlanUnmetNeeds is then
                    // filled by the SituationReview block with filter -1.
                    CEAccessPlanUnmetNeed10s lePlanUnmetNeeds = CSCAccessPlanUnmetNeed10.Instance().GetByForeignKey(
                        PlanIDLocal, 0, 1, enColAccessPlanUnmetNeed10.OrderNo, true, 0, 0) ?? new CEAccessPlanUnmetNeed10s();
                    if (MarketAccessShortMode)
                        lePlan.PlanUnmetNeedsSummary = lePlanUnmetNeeds.ToArray();
                    else
                        lePlan.PlanUnmetNeeds = lePlanUnmetNeeds.ToArray();

                }
                #endregion


                // Population detail rows are ordered by DisplayOrder. The single comment entity is
                // keyed directly by the plan ID.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.PopulationDetails)
                {
                    CEAccessPlanPopulationDetail10s lePopulationDetails = CSCAccessPlanPopulationDetail10.Instance().GetByForeignKey(
                        PlanIDLocal, 0, enColAccessPlanPopulationDetail10.DisplayOrder, true, 0, 0) ?? new CEAccessPlanPopulationDetail10s();
                    lePlan.PopulationDetails = lePopulationDetails.ToArray();

                    lePlan.PlanPopulationDetailComment = CSCAccessPlanPopulationDetailComment10.Instance().GetByPrimaryKey(PlanIDLocal)
                        ?? new CEAccessPlanPopulationDetailComment10();                        
                }

                // The market details section fills three members: yearly costs, one note and the
                // cost currency.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.MarketDetails)
                {
                    // Costs are ordered by CostYear, and a null list becomes an empty array.
                    CEAccessPlanMarketCost10s marketCosts = CSCAccessPlanMarketCost10.Instance().GetByForeignKey(PlanIDLocal, 0, enColAccessPlanMarketCost10.CostYear, true, 0, 0);
                    lePlan.MarketCosts = (marketCosts ?? new CEAccessPlanMarketCost10s()).ToArray();

                    // Only the first note by OrderNo is kept. A null or empty list yields a blank
                    // note, so MarketNote is never left null by this block.
                    CEAccessPlanMarketNote10s plmList = CSCAccessPlanMarketNote10.Instance().GetByForeignKey(PlanIDLocal, enColAccessPlanMarketNote10.OrderNo, true, 0, 0);
                    if (plmList != null && plmList.Any())
                        lePlan.MarketNote = plmList.First();
                    else
                        lePlan.MarketNote = new CEAccessPlanMarketNote10();

                    // The currency settings are one row per plan, read by primary key.
                    lePlan.PlanMarketCostCurrency = CSCAccessPlanMarketCostCurrency10.Instance().GetByPrimaryKey(PlanIDLocal)
                        ?? new CEAccessPlanMarketCostCurrency10();
                }

                // Payer markets and payer milestones are kept in the order the service returns
                // them, with no in-memory sort.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.PlanPayerMarkets)
                {
                    CEAccessPlanPayerMarket10s leMarkets = CSCAccessPlanPayerMarket10.Instance().GetByForeignKey(PlanIDLocal, 0) ?? new CEAccessPlanPayerMarket10s();
                    lePlan.PlanPayerMarkets = leMarkets.ToArray();

                    CEAccessPlanPayerMilestone10s lePayerMilestones =
                        CSCAccessPlanPayerMilestone10.Instance().GetByForeignKey(PlanIDLocal, 0)
                        ?? new CEAccessPlanPayerMilestone10s();
                    lePlan.PlanPayerMilestones = lePayerMilestones.ToArray();
                }

                // The situation review section loads segment types, stakeholders, unmet needs and
                // references.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.SituationReview)
                {
                    CEAccessPlanSituationPatientSegmentType10s lePlanSituationPatientSegmentTypes =
                        CSCAccessPlanSituationPatientSegmentType10.Instance().GetByForeignKey(PlanIDLocal, 0)
                        ?? new CEAccessPlanSituationPatientSegmentType10s();
                    lePlan.PlanSituationPatientSegmentTypes = lePlanSituationPatientSegmentTypes.ToArray();

                    // Here the plan key is the fourth argument, and the three leading zeros are
                    // passed for the other keys.
                    CEAccessPlanSituation10s leStakeholders = CSCAccessPlanSituation10.Instance().GetByForeignKey(
                         0, 0, 0, PlanIDLocal, enColAccessPlanSituation10.OrderNo, true, 0, 0) ?? new CEAccessPlanSituation10s();
                    lePlan.Situations = leStakeholders.ToArray();

                    // Filter -1 is used here. In load-all mode, this is the list that ends up in
                    // PlanUnmetNeeds, because the summary block writes only PlanUnmetNeedsSummary
                    // then.
                    CEAccessPlanUnmetNeed10s lePlanUnmetNeeds = CSCAccessPlanUnmetNeed10.Instance().GetByForeignKey(
                         PlanIDLocal, 0, -1, enColAccessPlanUnmetNeed10.OrderNo, true, 0, 0) ?? new CEAccessPlanUnmetNeed10s();
                    lePlan.PlanUnmetNeeds = lePlanUnmetNeeds.ToArray();

                    CEAccessPlanReference10s lePlanReferences =
                        CSCAccessPlanReference10.Instance().GetByForeignKey(
                        PlanIDLocal, enColAccessPlanReference10.OrderNo, true, 0, 0) ?? new CEAccessPlanReference10s();
                    lePlan.PlanReferences = lePlanReferences.ToArray();
                }

                // This block is the source of PlanPriceRbms in load-all mode. It reads the -1 set,
                // ordered by OrderNo.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.SituationUnmetNeed)
                {
                    CEAccessPlanPriceRbmAccess10s lePlanPriceRbmAccessList = CSCAccessPlanPriceRbmAccess10.Instance().GetByForeignKey(
                        PlanIDLocal, 0, -1, enColAccessPlanPriceRbmAccess10.OrderNo, true, 0, 0) ?? new CEAccessPlanPriceRbmAccess10s();
                    lePlan.PlanPriceRbms = lePlanPriceRbmAccessList.ToArray();
                }

                // Guidelines are ordered by expected year, then month, then DateAdded. Missing
                // year or month map to short.MaxValue so undated rows go last.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.PriceGuideline)
                {
                    CEAccessPlanPriceGuideline10s lePriceGuidelines = CSCAccessPlanPriceGuideline10.Instance().GetByForeignKey(PlanIDLocal)
                        ?? new CEAccessPlanPriceGuideline10s();
                    lePlan.PlanPriceGuidelines = lePriceGuidelines.OrderBy(o => o.ExpectedDateYear ?? short.MaxValue)
                            .ThenBy(o2 => o2.ExpectedDateMonth ?? short.MaxValue)
                            .ThenBy(o3 => o3.DateAdded).ToArray();
                }

                // Risk categories and risks are loaded separately, both ordered by OrderNo. For
                // risks, the plan key is the third argument.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.Risk)
                {
                    CEAccessPlanRiskCategory10s lePlanRiskCategories = CSCAccessPlanRiskCategory10.Instance().GetByForeignKey(
                        PlanIDLocal, 0, enColAccessPlanRiskCategory10.OrderNo, true, 0, 0) ?? new CEAccessPlanRiskCategory10s();
                    lePlan.PlanRiskCategories = lePlanRiskCategories.ToArray();

                    CEAccessPlanRisk10s lePlanRisks = CSCAccessPlanRisk10.Instance().GetByForeignKey(
                        0, 0, PlanIDLocal, enColAccessPlanRisk10.OrderNo, true, 0, 0) ?? new CEAccessPlanRisk10s();
                    lePlan.PlanRisks = lePlanRisks.ToArray();
                }

                // This is the same overview query as in the summary block. In load-all mode, this
                // later result replaces the earlier one.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.IndividualPlan)
                {
                    CEAccessPlanMarketAccessOverview10s leMarketAccessOverviews =
                        CSCAccessPlanMarketAccessOverview10.Instance().GetByForeignKey(PlanIDLocal, 0) ?? new CEAccessPlanMarketAccessOverview10s();
                    lePlan.MarketAccessOverviews = leMarketAccessOverviews.OrderBy(o => o.OrderNo).ToArray();
                }

                // Ambition price, access and reimbursement are each one row per plan, with a blank
                // entity when absent.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.MarketAccessDetailsTab)
                {
                    lePlan.AmbitionPrice = CSCAccessPlanAmbitionPrice10.Instance().GetByPrimaryKey(PlanIDLocal)
                        ?? new CEAccessPlanAmbitionPrice10();


                    lePlan.AmbitionAccess = CSCAccessPlanAmbitionAccess10.Instance().GetByPrimaryKey(PlanIDLocal)
                        ?? new CEAccessPlanAmbitionAccess10();


                    lePlan.AmbitionReimbursement = CSCAccessPlanAmbitionReimbursement10.Instance().GetByPrimaryKey(PlanIDLocal)
                        ?? new CEAccessPlanAmbitionReimbursement10();


                    // This runs only when this tab alone is requested. In load-all mode it is
                    // skipped, so the SituationUnmetNeed block's list stays in PlanPriceRbms.
                    if (!DeepLoadAll)
	                {
                        CEAccessPlanPriceRbmAccess10s lePlanPriceRbmAccessList = CSCAccessPlanPriceRbmAccess10.Instance().GetByForeignKey(
                            PlanIDLocal, 1, -1);
                        // The member is reset to an empty array first and replaced only when the
                        // lookup returns exactly one row. Example: zero rows or two rows both
                        // leave PlanPriceRbms empty.
                        lePlan.PlanPriceRbms = new CEAccessPlanPriceRbmAccess10[0];
                        if (lePlanPriceRbmAccessList != null)
                            if (lePlanPriceRbmAccessList.Count == 1)
                                lePlan.PlanPriceRbms = lePlanPriceRbmAccessList.ToArray();
	                }

                    // The line extension is a single row keyed by the plan ID.
                    lePlan.PlanLineExtension = CSCAccessPlanLineExtension10.Instance().GetByPrimaryKey(PlanIDLocal)
                        ?? new CEAccessPlanLineExtension10();
                }


                // Filter -1 here fills PlanStrategies. In load-all mode this is its only writer,
                // because the summary block wrote PlanStrategiesSummary.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.MarketAccessStrategyTab)
                {
                    CEAccessPlanStrategy10s lePlanStrategies = CSCAccessPlanStrategy10.Instance().GetByForeignKey(
                        PlanIDLocal, -1, enColAccessPlanStrategy10.OrderNo, true, 0, 0) ?? new CEAccessPlanStrategy10s();
                    lePlan.PlanStrategies = lePlanStrategies.ToArray();
                }

                // Filter -1 value messages go into PlanValueMessages. In load-all mode this is
                // their only writer.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.MarketAccessKeyValueTab)
                {
                    CEAccessPlanValueMessage10s lePlanValueMessages = CSCAccessPlanValueMessage10.Instance().GetByForeignKey(
                        PlanIDLocal, 0, 0, 0, 0, -1, enColAccessPlanValueMessage10.OrderNo, true, 0, 0) ?? new CEAccessPlanValueMessage10s();
                    lePlan.PlanValueMessages = lePlanValueMessages.ToArray();
                }

                // Despite the section name, this block loads period timelines and period
                // scenarios. Action milestones themselves come from the
                // MarketAccessActionMilestonesTab2 block.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.MarketAccessActionMilestonesTab)
                {
                    CEAccessPlanPeriodTimeline10s lePlanPeriodTimelines = CSCAccessPlanPeriodTimeline10.Instance().GetByForeignKey(
                        PlanIDLocal, 0) ?? new CEAccessPlanPeriodTimeline10s();
                    lePlan.PlanPeriodTimelines = lePlanPeriodTimelines.ToArray();


                    CEAccessPlanPeriodScenario10s lePlanPeriodScenarios = CSCAccessPlanPeriodScenario10.Instance().GetByForeignKey(
                        PlanIDLocal, 0, 0, enColAccessPlanPeriodScenario10.OrderNo, true, 0, 0) ?? new CEAccessPlanPeriodScenario10s();
                    lePlan.PlanPeriodScenarios = lePlanPeriodScenarios.ToArray();

                }

                // The evidence tab fills four members: one market-level evidence row plus
                // evidence, detail and reference lists. Each one falls back to blank when nothing
                // is found.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.MarketAccessEvidenceTab)
                {
                    lePlan.PlanStrategyEvidenceMarket = CSCAccessPlanStrategyEvidenceMarket10.Instance().GetByPrimaryKey(PlanIDLocal)
                        ?? new CEAccessPlanStrategyEvidenceMarket10();

                    CEAccessPlanStrategyEvidence10s lePlanStrategyEvidences =
                        CSCAccessPlanStrategyEvidence10.Instance().GetByForeignKey(
                        PlanIDLocal, 0, 0, enColAccessPlanStrategyEvidence10.OrderNo, true, 0, 0) ?? new CEAccessPlanStrategyEvidence10s();
                    lePlan.PlanStrategyEvidences = lePlanStrategyEvidences.ToArray();

                    CEAccessPlanStrategyEvidenceDetail10s lePlanStrategyEvidenceDetails = null;

                    // The plan key is the fifth argument of this lookup, after four zeros.
                    lePlanStrategyEvidenceDetails = CSCAccessPlanStrategyEvidenceDetail10.Instance().GetByForeignKey(
                        0, 0, 0, 0, PlanIDLocal) ?? new CEAccessPlanStrategyEvidenceDetail10s();
                    lePlan.PlanStrategyEvidenceDetails = lePlanStrategyEvidenceDetails.ToArray();

                    CEAccessPlanStrategyEvidenceReference10s lePlanStrategyEvidenceReferences = null;

                    lePlanStrategyEvidenceReferences = CSCAccessPlanStrategyEvidenceReference10.Instance().GetByForeignKey(
                        PlanIDLocal, enColAccessPlanStrategyEvidenceReference10.OrderNo, true, 0, 0) ?? new CEAccessPlanStrategyEvidenceReference10s();
                    lePlan.PlanStrategyEvidenceReferences = lePlanStrategyEvidenceReferences.ToArray();
                }

                // A missing strategy price row is replaced by a blank entity, so PlanStrategyPrice
                // is never null after this block.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.MarketAccessStrategyPriceTab)
                {
                    CEAccessPlanStrategyPrice10 lePlanStrategyPrice =
                        CSCAccessPlanStrategyPrice10.Instance().GetByPrimaryKey(PlanIDLocal);

                    if (lePlanStrategyPrice == null)
                        lePlanStrategyPrice = new CEAccessPlanStrategyPrice10();
                    lePlan.PlanStrategyPrice = lePlanStrategyPrice;
                }

                // Local milestones use the same undated-last ordering as price guidelines, on
                // expected year and month.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.MarketAccessLocalMilestonesTab)
                {
                    CEAccessPlanLocalMilestone10s lePlanLocalMilestones =
                        CSCAccessPlanLocalMilestone10.Instance().GetByForeignKey(PlanIDLocal, 0) ?? new CEAccessPlanLocalMilestone10s();
                    lePlan.PlanLocalMilestones = lePlanLocalMilestones.OrderBy(o => o.ExpectedYear ?? short.MaxValue)
                        .ThenBy(o2 => o2.ExpectedMonth ?? short.MaxValue)
                            .ThenBy(o3 => o3.DateAdded).ToArray();
                }

                // The timeline falls back to a blank entity. Its milestone list is built by
                // getPriceRbmMilestonesOrdered from the same plan key.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.MarketAccessPriceRbmTab)
                {
                    CEAccessPlanPriceRbmTimeline10 lePlanPriceRbmTimeline =
                        CSCAccessPlanPriceRbmTimeline10.Instance().GetByPrimaryKey(PlanIDLocal);
                    if (lePlanPriceRbmTimeline == null)
                        lePlanPriceRbmTimeline = new CEAccessPlanPriceRbmTimeline10();
                    lePlan.PlanPriceRbmTimeline = lePlanPriceRbmTimeline;

                    lePlan.PlanPriceRbmMilestones = getPriceRbmMilestonesOrdered(PlanIDLocal);
                }

                // This block reads the -1 action milestones. In load-all mode it is the only
                // writer of PlanActionMilestones, sorted with the same year, month, DateAdded rule
                // as above.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.MarketAccessActionMilestonesTab2)
                {
                    CEAccessPlanActionMilestone10s lePlanActionMilestones =
                        CSCAccessPlanActionMilestone10.Instance().GetByForeignKey(PlanIDLocal, 0, 0, -1) ?? new CEAccessPlanActionMilestone10s();
                    lePlan.PlanActionMilestones = lePlanActionMilestones
                        .OrderBy(o => o.StartYear ?? int.MaxValue)
                        .ThenBy(o2 => o2.StartMonth ?? int.MaxValue)
                            .ThenBy(o3 => o3.DateAdded).ToArray();
                }

                // Stakeholder milestones are sorted like the action milestones, with a missing
                // year or month placed last.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.StakeholderCommunicationTab)
                {
                    CEAccessPlanStakeholderMilestone10s lePlanStakeholderMilestones =
                        CSCAccessPlanStakeholderMilestone10.Instance().GetByForeignKey(PlanIDLocal, 0) ??
                        new CEAccessPlanStakeholderMilestone10s();
                    lePlan.PlanStakeholderMilestones = lePlanStakeholderMilestones.OrderBy(o => o.StartYear ?? int.MaxValue)
                        .ThenBy(o2 => o2.StartMonth ?? int.MaxValue)
                            .ThenBy(o3 => o3.DateAdded).ToArray();
                }

                // The resource allocation is one row per plan, with a blank entity when absent.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.ResourceAllocationView)
                {
                    lePlan.PlanResourceAllocation =
                        CSCAccessPlanResourceAllocation10.Instance().GetByPrimaryKey(PlanIDLocal) ?? new CEAccessPlanResourceAllocation10();
                }

                // PlanPayerType must be assigned first, with its blank fallback. The two lists
                // below are attached to it, so a null payer type would make those assignments
                // throw.
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.PayerMixView)
                {
                    lePlan.PlanPayerType = CSCAccessPlanPayerType10.Instance().GetByPrimaryKey(PlanIDLocal) ?? new CEAccessPlanPayerType10();

                    // Detail rows are ordered by OrderNo, and a null list becomes an empty array
                    // on the payer type.
                    CEAccessPlanPayerTypeDetail10s lePlanPayerTypeDetailsList =
                        CSCAccessPlanPayerTypeDetail10.Instance().GetByForeignKey(PlanIDLocal, enColAccessPlanPayerTypeDetail10.OrderNo, true, 0, 0);
                    if (lePlanPayerTypeDetailsList == null)
                        lePlanPayerTypeDetailsList = new CEAccessPlanPayerTypeDetail10s();
                    lePlan.PlanPayerType.PayerTypeDetails = lePlanPayerTypeDetailsList.ToArray();

                    // The plan key is the third argument here. A null result becomes an empty
                    // ambition array.
                    CEAccessPlanPayerTypeDetailAmbition10s leAccessPlanPayerTypeDetailAmbition10s =
                        CSCAccessPlanPayerTypeDetailAmbition10.Instance().GetByForeignKey(0, 0, PlanIDLocal, enColAccessPlanPayerTypeDetailAmbition10.OrderNo, true, 0, 0);
                    if (leAccessPlanPayerTypeDetailAmbition10s == null)
                        leAccessPlanPayerTypeDetailAmbition10s = new CEAccessPlanPayerTypeDetailAmbition10s();
                    lePlan.PlanPayerType.PayerTypeDetailAmbitions = leAccessPlanPayerTypeDetailAmbition10s.ToArray();
                }


                // period scenarios
                if (DeepLoadAll || DeepLoadSectionIDEnum == enCESection10.PeriodScenariosTab)
                {
                    // The alternative timelines and scenarios are stored in their own members,
                    // apart from the period timelines and scenarios of the action milestones tab.
                    CEAccessPlanAlternativePeriodTimeline10s lePlanPeriodTimelines = null;


                    lePlanPeriodTimelines = CSCAccessPlanAlternativePeriodTimeline10.Instance().GetByForeignKey(
                        PlanIDLocal, 0) ?? new CEAccessPlanAlternativePeriodTimeline10s();
                    lePlan.PlanAlternativePeriodTimelines = lePlanPeriodTimelines.ToArray();

                    CEAccessPlanAlternativePeriodScenario10s lePlanPeriodScenarios = null;

                    lePlanPeriodScenarios = CSCAccessPlanAlternativePeriodScenario10.Instance().GetByForeignKey(
                        PlanIDLocal, 0, 0, enColAccessPlanAlternativePeriodScenario10.OrderNo, true, 0, 0) ?? new CEAccessPlanAlternativePeriodScenario10s();
                    lePlan.PlanAlternativePeriodScenarios = lePlanPeriodScenarios.ToArray();
                }
            }

            // Data is set only after every selected section loaded without an exception. A plan
            // with key 0 is returned blank.
            lReturnValue.Data = lePlan;

        }
        catch (Exception ex)
        {
            // The exception is recorded on the envelope by ConfigureExceptionResult, and the
            // envelope is still returned below.
            ConfigureExceptionResult(ex, lReturnValue, false, false);
        }
        // The envelope is returned on every path, whether it holds the plan, the early error or
        // the exception details.
        return lReturnValue;
    }
}
