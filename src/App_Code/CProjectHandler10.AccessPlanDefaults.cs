/*
 * Resets an access plan to its blank form, either the whole plan or one section, by rebuilding
 * each section's child rows against a fixed set of slots. The slots come from enum values,
 * hard-coded lists, or lookups loaded through the service client singletons for risk types,
 * overview categories, patient segment type strategies and products. For each slot, a section
 * reuses the first matching row when the plan is already saved, or creates a new one. It then
 * clears that row's editable fields and writes the rebuilt array back onto the plan, so rows that
 * match no slot are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Project10.Business.Entities;
using Project10.Service.Client;
using Welravia.Web.Utils;

public partial class CProjectHandler10 : CProjectHandlerBase
{
    #region Api

    /// <summary>
    /// Restores default values on item for restoreSection, or for every section when restoreSection
    /// is All. A null item is replaced by a new plan, and because item is passed by ref the
    /// caller's variable sees that replacement. Each section is a separate block that checks the
    /// flag on its own, so a call with All runs every block in the order below.
    /// </summary>
    public CEAccessPlan10 ConfigureAccessPlanDefaults(ref CEAccessPlan10 item, enCESection10 restoreSection = enCESection10.All)
    {
        const enCESection10 allSection = enCESection10.All;
        // isNew is true both for a null argument and for an unsaved plan with ID 0. In either case
        // the existing child arrays are never searched, so every slot in the blocks below is
        // filled with a new object.
        bool isReset = restoreSection == allSection;
        bool isNew = item == null || item.AccessPlanID == 0;
        bool isExisting = !isNew;

        // The plan is created only after isNew has been computed, so a plan made here is always
        // handled as new.
        if (item == null)
        {
            item = new CEAccessPlan10();
        }

        // The plan ID is read on entry, before any section runs. Only the StrategyEvidence block
        // uses it, to stamp the evidence market row with this ID.
        int accessPlanID = item.AccessPlanID;

        // Market details are cleared in place and only for a saved plan; for a new plan this block
        // is skipped. Unlike the other sections, no rows are added or removed here. Cost and
        // growth are nulled on each market cost row, along with the currency and the healthcare
        // characteristic note.
        if (isExisting && (isReset || restoreSection == enCESection10.MarketDetails))
        {
            //Market Cost
            if (item.MarketCosts != null)
            {
                foreach (CEAccessPlanMarketCost10 ampc in item.MarketCosts)
                {
                    ampc.Cost = null;
                    ampc.AnnualGrowth = null;
                }
            }

            if (item.PlanMarketCostCurrency != null)
            {
                item.PlanMarketCostCurrency.CurrencyID = null;
            }

            if (item.MarketNote != null)
            {
                item.MarketNote.HealthcareCharacteristic = null;
            }
        }

        // Builds exactly one population detail per value of enCEPopulationGroup10, in enum order.
        // Rows whose group is not in the enum are not carried into the rebuilt array, and neither
        // are later rows that repeat a group. Example: saved groups {2, 2, 9} with enum values {1,
        // 2} give a new row for 1 and the first row for 2, two entries in all.
        if (isReset || restoreSection == enCESection10.PopulationDetails)
        {
            //add missing population groups
            CEAccessPlanPopulationDetail10s toReturn = new CEAccessPlanPopulationDetail10s();

            CEAccessPlanPopulationDetail10s planPopulationList = new CEAccessPlanPopulationDetail10s();

            // The search list stays empty for a new plan or for a plan with no saved details, so
            // every slot then gets a new object.
            if (isExisting && item.PopulationDetails != null)
                planPopulationList.AddRange(item.PopulationDetails);

            // The foreach unboxes each enum value straight to int, which works only while the
            // enum's underlying type is int.
            foreach (int enumID in Enum.GetValues(typeof(enCEPopulationGroup10)))
            {
                CEAccessPlanPopulationDetail10 populationType = null;

                foreach (CEAccessPlanPopulationDetail10 x in planPopulationList)
                {
                    if (x.PopulationGroupID == enumID)
                    {
                        populationType = x;
                        break;
                    }
                }

                if (populationType == null)
                {
                    populationType = new CEAccessPlanPopulationDetail10();
                }

                // These fields are cleared on reused rows and new rows alike, so a reused row
                // keeps only the fields not listed here.
                populationType.Pct = null;
                populationType.Total = null;
                populationType.IsPrimary = null;
                populationType.IsAvailable = null;

                //match existing item with static list
                populationType.PopulationGroupID = enumID;

                //add it to total list
                toReturn.Add(populationType);
            }

            //assign population list to parameter
            item.PopulationDetails = toReturn.ToArray();

            //assign plan Population Comment
            CEAccessPlanPopulationDetailComment10 apc = null;
            // The saved comment object is reused when there is one, so its other fields stay; only
            // its Name is blanked to an empty string.
            if (isExisting)
            {
                apc = item.PlanPopulationDetailComment;
            }
            if (apc == null)
            {
                apc = new CEAccessPlanPopulationDetailComment10();
            }

            apc.Name = "";
            item.PlanPopulationDetailComment = apc;
        }

        if (isReset || restoreSection == enCESection10.PayerMarkets)
        {
            //add missing payer market questions
            CEAccessPlanPayerMarket10s toReturn = new CEAccessPlanPayerMarket10s();

            CEAccessPlanPayerMarket10s planList = new CEAccessPlanPayerMarket10s();

            if (isExisting && item.PlanPayerMarkets != null)
                planList.AddRange(item.PlanPayerMarkets);

            // Payer market questions use the same slot pattern as population details. The slots
            // here are the int values CUtils.GetEnumValues returns for the question type enum, and
            // HasExplanation and Description are the answers cleared.
            List<int> values = CUtils.GetEnumValues<enCEPlanPayerMarketQuestionType10>();
            foreach (int enumID in values)
            {
                CEAccessPlanPayerMarket10 market = null;

                foreach (CEAccessPlanPayerMarket10 x in planList)
                {
                    if (x.PlanPayerMarketQuestionTypeID == enumID)
                    {
                        market = x;
                        break;
                    }
                }

                if (market == null)
                {
                    market = new CEAccessPlanPayerMarket10();
                }

                market.PlanPayerMarketQuestionTypeID = enumID;
                market.HasExplanation = null;
                market.Description = null;

                //add it to total list
                toReturn.Add(market);
            }

            //assign market list to parameter
            item.PlanPayerMarkets = toReturn.ToArray();

            //add missing payer milestones
            CEAccessPlanPayerMilestone10s payerMilestones = new CEAccessPlanPayerMilestone10s();

            // Payer milestones have no slot template. Every saved row is kept in its current order
            // and reset through its own RestoreDefaults. Nothing is added, so a new plan, or one
            // with no milestones, ends with an empty array.
            CEAccessPlanPayerMilestone10s planPayerMilestoneList = new CEAccessPlanPayerMilestone10s();

            if (isExisting && item.PlanPayerMilestones != null)
                planPayerMilestoneList.AddRange(item.PlanPayerMilestones);

            foreach (CEAccessPlanPayerMilestone10 payerMilestoneItem in planPayerMilestoneList)
            {
                payerMilestoneItem.RestoreDefaults();

                //add it to total list
                payerMilestones.Add(payerMilestoneItem);
            }

            //assign payer milestone list to parameter
            item.PlanPayerMilestones = payerMilestones.ToArray();
        }

        // This section rebuilds four related lists in a fixed order: segment type flags, the
        // single unmet need, the situations tied to it, and the single reference. The unmet need
        // must be chosen before the situations are built, because situation matching compares
        // against its AccessPlanUnmetNeedID.
        if (isReset || restoreSection == enCESection10.HS_Situation)
        {
            // Situation PSTs
            CEAccessPlanSituationPatientSegmentType10s toReturnPST = new CEAccessPlanSituationPatientSegmentType10s();
            // Only these three segment types get a HasPatients flag, which is set to false. Saved
            // rows for any other segment type are dropped from PlanSituationPatientSegmentTypes.
            List<enCEPatientSegmentType10> patientSegmentTypeList = new List<enCEPatientSegmentType10>();
            patientSegmentTypeList.Add(enCEPatientSegmentType10.DM1_Syringe);
            patientSegmentTypeList.Add(enCEPatientSegmentType10.DM1_Population);
            patientSegmentTypeList.Add(enCEPatientSegmentType10.DM1_JaldetiaPenOnly);

            CEAccessPlanSituationPatientSegmentType10s pstListpst = new CEAccessPlanSituationPatientSegmentType10s();
            if (isExisting && item.PlanSituationPatientSegmentTypes != null)
                pstListpst.AddRange(item.PlanSituationPatientSegmentTypes);

            foreach (enCEPatientSegmentType10 patientSegmentTypeEnum in patientSegmentTypeList)
            {
                CEAccessPlanSituationPatientSegmentType10 pst = null;

                foreach (CEAccessPlanSituationPatientSegmentType10 x in pstListpst)
                {
                    if (x.PatientSegmentTypeID == (int)patientSegmentTypeEnum)
                    {
                        pst = x;
                        break;
                    }
                }

                if (pst == null)
                {
                    pst = new CEAccessPlanSituationPatientSegmentType10();
                }

                pst.PatientSegmentTypeID = (int)patientSegmentTypeEnum;
                pst.HasPatients = false;

                //add it to total list
                toReturnPST.Add(pst);
            }
            //assign situation list to parameter
            item.PlanSituationPatientSegmentTypes = toReturnPST.ToArray();

            //add missing unmetneeds
            CEAccessPlanUnmetNeed10s toReturnUMN = new CEAccessPlanUnmetNeed10s();
            // Only the oldest unmet need by DateAdded is kept, and the array is rebuilt with just
            // that row, so any later unmet needs disappear from the plan object. The Any check
            // stops First from throwing on an empty array.
            CEAccessPlanUnmetNeed10 unmetneed = null;
            if (isExisting && item.PlanUnmetNeeds != null && item.PlanUnmetNeeds.Any())
                unmetneed = item.PlanUnmetNeeds.OrderBy(o => o.DateAdded).First();

            if (unmetneed == null)
            {
                unmetneed = new CEAccessPlanUnmetNeed10();
            }

            unmetneed.UnmetNeedTypeID = null;
            // The unmet need's type is cleared, its name is blanked to an empty string rather than
            // null, and it is taken out of the summary.
            unmetneed.Name = "";
            unmetneed.IncludeInSummary = false;

            //add it to total list
            toReturnUMN.Add(unmetneed);

            //assign unmet need list to parameter
            item.PlanUnmetNeeds = toReturnUMN.ToArray();

            // Situations
            List<enCEPatientSegmentType10> sitpatientSegmentTypeList = new List<enCEPatientSegmentType10>();
            // Situations cover five segment types: DM1 and DM2 plus the three used for the flags
            // above.
            sitpatientSegmentTypeList.Add(enCEPatientSegmentType10.DM1);
            sitpatientSegmentTypeList.Add(enCEPatientSegmentType10.DM2);
            sitpatientSegmentTypeList.Add(enCEPatientSegmentType10.DM1_Syringe);
            sitpatientSegmentTypeList.Add(enCEPatientSegmentType10.DM1_Population);
            sitpatientSegmentTypeList.Add(enCEPatientSegmentType10.DM1_JaldetiaPenOnly);

            CEAccessPlanSituation10s toSituationReturn = new CEAccessPlanSituation10s();
            CEAccessPlanSituation10s situations = new CEAccessPlanSituation10s();
            if (isExisting && item.Situations != null)
                situations.AddRange(item.Situations);

            foreach (enCEPatientSegmentType10 patientSegmentTypeEnum in sitpatientSegmentTypeList)
            {
                CEAccessPlanSituation10 situation = null;

                foreach (CEAccessPlanSituation10 o in situations)
                {
                    // A situation is reused only if it matches both the segment type and the unmet
                    // need kept above. Example: with unmet needs 7 (oldest) and 9, a DM2 situation
                    // under 9 is not reused, and the DM2 slot gets the DM2 situation under 7 or a
                    // new object.
                    if (o.PatientSegmentTypeID == (int)patientSegmentTypeEnum && o.AccessPlanUnmetNeedID == unmetneed.AccessPlanUnmetNeedID)
                    {
                        situation = o;
                        break;
                    }
                }

                if (situation == null)
                {
                    situation = new CEAccessPlanSituation10();
                }

                // ReferenceID and Pct are the cleared answers. On a reused row the unmet-need link
                // is not touched, because matching already required it to equal the kept unmet
                // need.
                situation.PatientSegmentTypeID = (int)patientSegmentTypeEnum;
                situation.ReferenceID = null;
                situation.Pct = null;

                //add it to total list
                toSituationReturn.Add(situation);
            }

            //assign situation list to parameter
            item.Situations = toSituationReturn.ToArray();

            // references
            CEAccessPlanReference10s toReturnRef = new CEAccessPlanReference10s();
            CEAccessPlanReference10 reference = null;

            // References follow the same keep-the-oldest rule as unmet needs, leaving one row with
            // a blank Name.
            if (isExisting && item.PlanReferences != null && item.PlanReferences.Any())
                reference = item.PlanReferences.OrderBy(o => o.DateAdded).First();

            if (reference == null)
            {
                reference = new CEAccessPlanReference10();
            }

            reference.Name = "";

            //add it to total list
            toReturnRef.Add(reference);

            //assign reference list to parameter
            item.PlanReferences = toReturnRef.ToArray();
        }

        // Builds one price/RBM row per planner product whose ProductID is also a value of
        // enCEProduct10, in the order PlannerProductsList returns them. If that list is null or
        // empty, the section still runs and sets PlanPriceRbms to an empty array, even for a saved
        // plan.
        if (isReset || restoreSection == enCESection10.PriceRbms)
        {
            //add missing PriceRbmAccess questions
            CEAccessPlanPriceRbmAccess10s priceRbms = new CEAccessPlanPriceRbmAccess10s();

            // PlannerProductsList is a member of this handler and is read once here.
            CEProduct10s productList = PlannerProductsList;

            if (productList != null && productList.Any())
            {
                //sort product list to retain order
                CEAccessPlanPriceRbmAccess10s planList = new CEAccessPlanPriceRbmAccess10s();
                // The enum's int values are collected so that planner products outside the enum
                // can be filtered out below.
                Array arr = Enum.GetValues(typeof(enCEProduct10));
                List<int> _enumProductValues = new List<int>();
                foreach (int v in arr)
                {
                    _enumProductValues.Add(v);
                }

                // Saved rows are sorted by DateAdded, so the oldest row wins when two rows share a
                // ProductID.
                if (isExisting && item.PlanPriceRbms != null)
                    planList.AddRange(item.PlanPriceRbms.OrderBy(o => o.DateAdded));
                foreach (CEProduct10 p in productList.Where(o => _enumProductValues.Any(p => p == o.ProductID)))
                {
                    CEAccessPlanPriceRbmAccess10 priceRbm = null;

                    foreach (CEAccessPlanPriceRbmAccess10 x in planList)
                    {
                        // A saved row with a null ProductID never matches any product, so such
                        // rows are not carried over.
                        if (x.ProductID == p.ProductID && x.ProductID != null)
                        {
                            priceRbm = x;
                            break;
                        }
                    }

                    if (priceRbm == null)
                    {
                        priceRbm = new CEAccessPlanPriceRbmAccess10();
                    }

                    priceRbm.ProductID = p.ProductID;
                    // All pricing, reimbursement, co-pay, strategy and message answers are nulled.
                    // IncludeInSummary is set to false rather than null.
                    priceRbm.CustomProductName = null;
                    priceRbm.ExFactoryPrice = null;
                    priceRbm.NetPrice = null;
                    priceRbm.CommercialCondition = null;
                    priceRbm.AccessCondition = null;
                    priceRbm.PctReimbursed = null;
                    priceRbm.PatientCoPay = null;
                    priceRbm.CommercialStrategy = null;
                    priceRbm.KeyMessage = null;
                    priceRbm.IncludeInSummary = false;

                    //add it to total list
                    priceRbms.Add(priceRbm);
                }
            }

            //assign price rbm list to parameter
            item.PlanPriceRbms = priceRbms.ToArray();
        }

        // Guidelines collapse to a single row, the oldest by DateAdded. Its name and its expected
        // month and year are cleared.
        if (isReset || restoreSection == enCESection10.PriceGuidelines)
        {
            // Price Guideline
            CEAccessPlanPriceGuideline10s toReturnPriceGuild = new CEAccessPlanPriceGuideline10s();

            CEAccessPlanPriceGuideline10 planPriceGuideline = null;

            //sort dates in case multiple exists
            if (isExisting && item.PlanPriceGuidelines != null && item.PlanPriceGuidelines.Any()) { planPriceGuideline = item.PlanPriceGuidelines.OrderBy(o => o.DateAdded).First(); }

            if (planPriceGuideline == null)
            {
                planPriceGuideline = new CEAccessPlanPriceGuideline10();
            }

            planPriceGuideline.Name = null;
            planPriceGuideline.ExpectedDateMonth = null;
            planPriceGuideline.ExpectedDateYear = null;

            //add it to total list
            toReturnPriceGuild.Add(planPriceGuideline);

            //assign price guideline list to parameter
            item.PlanPriceGuidelines = toReturnPriceGuild.ToArray();
        }

        // Builds one risk category per risk type, and each category holds exactly one risk in its
        // own PlanRisks array. If the lookup returns null or nothing, PlanRiskCategories becomes
        // an empty array. item.PlanRisks is read for matching but is not reassigned by this block.
        if (isReset || restoreSection == enCESection10.Risks)
        {
            //add missing risk categories
            CEAccessPlanRiskCategory10s toReturn = new CEAccessPlanRiskCategory10s();

            // The CSCRiskType10 singleton supplies the risk types that define the category slots.
            // It is read even for a new plan.
            CERiskType10s riskTypeList = CSCRiskType10.Instance().GetAll();

            CEAccessPlanRiskCategory10s planCatList = new CEAccessPlanRiskCategory10s();

            CEAccessPlanRisk10s planRiskList = new CEAccessPlanRisk10s();

            if (isExisting)
            {
                if (item.PlanRiskCategories != null)
                    planCatList.AddRange(item.PlanRiskCategories);

                // Saved risks are sorted oldest first, so the earliest risk of a category is the
                // one reused.
                if (item.PlanRisks != null)
                    planRiskList.AddRange(item.PlanRisks.OrderBy(o => o.DateAdded));
            }

            if (riskTypeList != null && riskTypeList.Any())
            {
                foreach (CERiskType10 riskType in riskTypeList)
                {
                    CEAccessPlanRiskCategory10 planCat = null;
                    CEAccessPlanRisk10 planRisk = null;
                    CEAccessPlanRisk10s planRisksForPlanCat = new CEAccessPlanRisk10s();

                    if (isExisting)
                    {
                        foreach (CEAccessPlanRiskCategory10 x in planCatList)
                        {
                            if (x.RiskTypeID == riskType.RiskTypeID)
                            {
                                planCat = x;
                                break;
                            }
                        }

                        // Risks are looked up only for a category whose RiskCategoryID is nonzero.
                        // This means a category with no saved ID is never paired with risks that
                        // also carry 0.
                        if (planCat != null && planCat.RiskCategoryID != 0)
                        {
                            foreach (CEAccessPlanRisk10 x in planRiskList)
                            {
                                if (x.RiskCategoryID == planCat.RiskCategoryID)
                                {
                                    planRisk = x;
                                    break;
                                }
                            }
                        }
                    }

                    if (planCat == null)
                    {
                        planCat = new CEAccessPlanRiskCategory10();
                    }

                    // The category name is blanked and its RiskTypeID is set from the lookup, so
                    // new categories point at the right type. The risk's Issue is blanked and its
                    // probability is cleared.
                    planCat.Name = "";
                    planCat.RiskTypeID = riskType.RiskTypeID;

                    if (planRisk == null)
                    {
                        planRisk = new CEAccessPlanRisk10();
                    }

                    planRisk.Issue = "";
                    planRisk.ProbabilityTypeID = null;

                    //add it to total list
                    planRisksForPlanCat.Add(planRisk);

                    planCat.PlanRisks = planRisksForPlanCat.ToArray();

                    //add it to total list
                    toReturn.Add(planCat);
                }
            }

            //assign risk category list to parameter
            item.PlanRiskCategories = toReturn.ToArray();
        }

        // Resets four single objects rather than lists: ambition price, ambition access, ambition
        // reimbursement and line extension. Each is taken from a saved plan when present,
        // otherwise created, and assigned back, so after this block none of the four is null.
        if (isReset || restoreSection == enCESection10.AmbitionPrice)
        {
            CEAccessPlanAmbitionPrice10 planAmbitionPrice = null;

            if (isExisting)
            {
                planAmbitionPrice = item.AmbitionPrice;
            }

            if (planAmbitionPrice == null)
            {
                planAmbitionPrice = new CEAccessPlanAmbitionPrice10();
            }

            planAmbitionPrice.Conditions = null;
            planAmbitionPrice.Likelihood = null;
            planAmbitionPrice.Price = null;
            planAmbitionPrice.NetPrice = null;
            // Boolean flags go to false and every other ambition price answer to null.
            planAmbitionPrice.IsProductAvailableLaunch = false;
            planAmbitionPrice.ProjectedDiscount = null;
            item.AmbitionPrice = planAmbitionPrice;

            CEAccessPlanAmbitionAccess10 planAmbitionAccess = null;

            if (isExisting)
            {
                planAmbitionAccess = item.AmbitionAccess;
            }

            if (planAmbitionAccess == null)
            {
                planAmbitionAccess = new CEAccessPlanAmbitionAccess10();
            }

            // Treatment type, ambition type and restriction are held separately for T1DM and T2DM,
            // and all six are cleared together with the availability fields and the likelihood.
            planAmbitionAccess.PlanTreatmentTypeIDT1DM = null;
            planAmbitionAccess.PlanAccessAmbitionTypeIDT1DM = null;
            planAmbitionAccess.RestrictionT1DM = null;
            planAmbitionAccess.PlanTreatmentTypeIDT2DM = null;
            planAmbitionAccess.PlanAccessAmbitionTypeIDT2DM = null;
            planAmbitionAccess.RestrictionT2DM = null;
            planAmbitionAccess.IsAvailabilityDependent = false;
            planAmbitionAccess.AvailabilityComments = null;
            planAmbitionAccess.Likelihood = null;
            item.AmbitionAccess = planAmbitionAccess;

            CEAccessPlanAmbitionReimbursement10 planAmbitionReimbursement = null;

            if (isExisting)
            {
                planAmbitionReimbursement = item.AmbitionReimbursement;
            }

            if (planAmbitionReimbursement == null)
            {
                planAmbitionReimbursement = new CEAccessPlanAmbitionReimbursement10();
            }

            planAmbitionReimbursement.PctReimbursedT1DM = null;
            planAmbitionReimbursement.RestrictionT1DM = null;
            planAmbitionReimbursement.PctReimbursedT2DM = null;
            planAmbitionReimbursement.RestrictionT2DM = null;
            planAmbitionReimbursement.Likelihood = null;
            item.AmbitionReimbursement = planAmbitionReimbursement;

            CEAccessPlanLineExtension10 planLineExtension = null;

            if (isExisting && item.PlanLineExtension != null)
            {
                planLineExtension = item.PlanLineExtension;
            }

            if (planLineExtension == null)
            {
                planLineExtension = new CEAccessPlanLineExtension10();
            }

            planLineExtension.RegisterSubtype = null;
            planLineExtension.BuildProductSubtype = null;
            // The line extension Comment is blanked to an empty string, while the two subtype
            // fields go to null.
            planLineExtension.Comment = "";
            item.PlanLineExtension = planLineExtension;
        }

        // Strategies follow the same keep-the-oldest, single-row rule as unmet needs. Issues,
        // objectives and factors are cleared, and the row is left out of the summary.
        if (isReset || restoreSection == enCESection10.Strategies)
        {
            //add missing strategy
            CEAccessPlanStrategy10s strategies = new CEAccessPlanStrategy10s();

            CEAccessPlanStrategy10 strategy = null;

            if (isExisting && item.PlanStrategies != null && item.PlanStrategies.Any())
                strategy = item.PlanStrategies.OrderBy(o => o.DateAdded).First();

            if (strategy == null) { strategy = new CEAccessPlanStrategy10(); }

            strategy.Issues = null;
            strategy.Objectives = null;
            strategy.Factors = null;
            strategy.IncludeInSummary = false;

            //add it to total list
            strategies.Add(strategy);

            //assign strategy list to parameter
            item.PlanStrategies = strategies.ToArray();
        }

        // Builds three question slots, OrderNo 1 to 3, for every overview category returned by the
        // CSCOverviewCategory10 singleton. Each slot reuses the saved row with the same category
        // and order number. A null or empty category list leaves MarketAccessOverviews as an empty
        // array.
        if (isReset || restoreSection == enCESection10.MarketAccessOverviews)
        {
            CEAccessPlanMarketAccessOverview10s toReturn = new CEAccessPlanMarketAccessOverview10s();

            CEOverviewCategory10s categories = CSCOverviewCategory10.Instance().GetAll();

            if (categories != null && categories.Any())
            {
                toReturn = new CEAccessPlanMarketAccessOverview10s();

                CEAccessPlanMarketAccessOverview10s planList = new CEAccessPlanMarketAccessOverview10s();
                if (isExisting && item.MarketAccessOverviews != null)
                    planList.AddRange(item.MarketAccessOverviews);

                foreach (CEOverviewCategory10 category in categories)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        CEAccessPlanMarketAccessOverview10 questionAnswer = null;

                        // OrderNo is 1-based and cast to short to fit the row's OrderNo field.
                        short questionOrder = (short)(i + 1);

                        foreach (CEAccessPlanMarketAccessOverview10 x in planList)
                        {
                            if (x.OverviewCategoryID == category.OverviewCategoryID && x.OrderNo == questionOrder)
                            {
                                questionAnswer = x;
                                break;
                            }
                        }

                        if (questionAnswer == null)
                        {
                            questionAnswer = new CEAccessPlanMarketAccessOverview10();
                        }

                        questionAnswer.Name = "";
                        questionAnswer.OverviewCategoryID = category.OverviewCategoryID;
                        questionAnswer.OrderNo = questionOrder;

                        //add it to total list
                        toReturn.Add(questionAnswer);
                    }
                }
            }

            // The final sort is by OrderNo alone. OrderBy keeps the category order within each
            // number, so categories A and B give A1, B1, A2, B2, A3, B3.
            item.MarketAccessOverviews = toReturn.OrderBy(o => o.OrderNo).ToArray();
        }

        // Value messages collapse to the oldest row. Its name is blanked, its evidence acceptance
        // level, evidence gap and three importance levels are cleared, and it is left out of the
        // summary.
        if (isReset || restoreSection == enCESection10.ValueMessages)
        {
            //add missing value message
            CEAccessPlanValueMessage10s planValueMessageList = new CEAccessPlanValueMessage10s();

            CEAccessPlanValueMessage10 valueMessage = null;

            if (isExisting && item.PlanValueMessages != null && item.PlanValueMessages.Any())
                valueMessage = item.PlanValueMessages.OrderBy(o => o.DateAdded).First();

            if (valueMessage == null) { valueMessage = new CEAccessPlanValueMessage10(); }

            valueMessage.Name = "";
            valueMessage.EvidenceAcceptanceLevelID = null;
            valueMessage.EvidenceGap = null;
            valueMessage.PriceImportanceLevelID = null;
            valueMessage.AccessImportanceLevelID = null;
            valueMessage.ReimbursementImportanceLevelID = null;
            valueMessage.IncludeInSummary = false;

            //add it to total list
            planValueMessageList.Add(valueMessage);

            //assign value message list to parameter
            item.PlanValueMessages = planValueMessageList.ToArray();
        }

        // Builds one scenario and one timeline for each period type value, so the two arrays end
        // with the same length and the same period order. Saved rows are searched directly on the
        // plan's arrays, and the first match by PeriodTypeID wins.
        if (isReset || restoreSection == enCESection10.PeriodScenariosTimeline)
        {
            CEAccessPlanPeriodScenario10s toReturnScenarios = new CEAccessPlanPeriodScenario10s();
            CEAccessPlanPeriodTimeline10s toReturnTimeline = new CEAccessPlanPeriodTimeline10s();

            List<int> values = CUtils.GetEnumValues<enCEPeriodType10>();
            foreach (int enumID in values)
            {
                CEAccessPlanPeriodScenario10 scenario = null;

                if (isExisting && item.PlanPeriodScenarios != null)
                {
                    foreach (CEAccessPlanPeriodScenario10 x in item.PlanPeriodScenarios)
                    {
                        if (x.PeriodTypeID == enumID)
                        {
                            scenario = x;
                            break;
                        }
                    }
                }

                if (scenario == null)
                {
                    scenario = new CEAccessPlanPeriodScenario10();
                }

                scenario.PeriodTypeID = enumID;
                scenario.Issues = null;
                scenario.OccurrenceProbabilityTypeID = null;
                scenario.MarketImpact = null;
                scenario.PriceImpact = null;
                scenario.VolumeImpact = null;
                scenario.UptakeSalesImpact = null;

                toReturnScenarios.Add(scenario);

                //create period Timeline
                CEAccessPlanPeriodTimeline10 timeline = null;

                if (isExisting && item.PlanPeriodTimelines != null)
                {
                    foreach (CEAccessPlanPeriodTimeline10 x in item.PlanPeriodTimelines)
                    {
                        if (x.PeriodTypeID == enumID)
                        {
                            timeline = x;
                            break;
                        }
                    }
                }

                if (timeline == null)
                {
                    timeline = new CEAccessPlanPeriodTimeline10();
                }

                // The period type is written back so that a new timeline carries its slot. The
                // start and end years are cleared.
                timeline.PeriodTypeID = enumID;
                timeline.StartYear = null;
                timeline.EndYear = null;

                toReturnTimeline.Add(timeline);
            }

            //assign scenario and timeline lists to parameter
            item.PlanPeriodScenarios = toReturnScenarios.ToArray();
            item.PlanPeriodTimelines = toReturnTimeline.ToArray();
        }

        // Each Has flag goes to false and its matching text to null, so no price influence,
        // negotiation process, public listing or rebate stays recorded.
        if (isReset || restoreSection == enCESection10.StrategyPrices)
        {
            CEAccessPlanStrategyPrice10 planStrategyPrice = null;

            //strategy price
            if (isExisting && item.PlanStrategyPrice != null)
            {
                planStrategyPrice = item.PlanStrategyPrice;
            }

            if (planStrategyPrice == null)
            {
                planStrategyPrice = new CEAccessPlanStrategyPrice10();
            }

            planStrategyPrice.HasPriceInfluence = false;
            planStrategyPrice.PriceInfluence = null;
            planStrategyPrice.HasNegotiationProcess = false;
            planStrategyPrice.NegotiationProcess = null;
            planStrategyPrice.HasPublicListingMarket = false;
            planStrategyPrice.PublicListingMarket = null;
            planStrategyPrice.HasRebate = false;
            planStrategyPrice.Rebate = null;
            item.PlanStrategyPrice = planStrategyPrice;
        }

        // Exactly two local milestones result: an internal one first, then an external one. Each
        // is the oldest saved row with that IsInternal value, or a new row. Any further local
        // milestones are dropped.
        if (isReset || restoreSection == enCESection10.PlanLocalMilestones)
        {
            //add missing timeline milestones
            CEAccessPlanLocalMilestone10s milestones = new CEAccessPlanLocalMilestone10s();

            CEAccessPlanLocalMilestone10s planMilestoneList = new CEAccessPlanLocalMilestone10s();

            List<bool> values = new List<bool>();
            values.Add(true);
            values.Add(false);

            if (isExisting && item.PlanLocalMilestones != null)
                planMilestoneList.AddRange(item.PlanLocalMilestones.OrderBy(o => o.DateAdded));
            // The IsInternal value is reassigned on every pass, so a new milestone also records
            // which of the two slots it fills.
            foreach (bool isInternal in values)
            {
                CEAccessPlanLocalMilestone10 milestone = null;

                foreach (CEAccessPlanLocalMilestone10 x in planMilestoneList)
                {
                    if (x.IsInternal == isInternal)
                    {
                        milestone = x;
                        break;
                    }
                }

                if (milestone == null)
                {
                    milestone = new CEAccessPlanLocalMilestone10();
                }

                milestone.IsInternal = isInternal;
                milestone.Name = "";
                milestone.ExpectedMonth = null;
                milestone.ExpectedYear = null;
                milestone.MilestoneTypeID = null;

                //add it to total list
                milestones.Add(milestone);
            }

            //assign local milestone list to parameter
            item.PlanLocalMilestones = milestones.ToArray();
        }

        if (isReset || restoreSection == enCESection10.PriceRbmTimeline)
        {
            CEAccessPlanPriceRbmTimeline10 planPriceRbmTimeline = null;

            if (isExisting)
            {
                planPriceRbmTimeline = item.PlanPriceRbmTimeline;
            }

            if (planPriceRbmTimeline == null)
            {
                planPriceRbmTimeline = new CEAccessPlanPriceRbmTimeline10();
            }

            // The timeline is always stamped with the PriceRbm milestone type, even when newly
            // created. Its timeframe, availability month, public price month and comment are what
            // get cleared.
            planPriceRbmTimeline.MilestoneTypeID = (int)enCEMilestoneType10.PriceRbm;
            planPriceRbmTimeline.TimeframeMonth = null;
            planPriceRbmTimeline.TimeframeYear = null;
            planPriceRbmTimeline.MarketAvailabilityMonth = null;
            planPriceRbmTimeline.MarketPublicPriceMonth = null;
            planPriceRbmTimeline.Comment = "";
            item.PlanPriceRbmTimeline = planPriceRbmTimeline;

            //add missing timeline milestones
            CEAccessPlanPriceRbmMilestone10s milestones = new CEAccessPlanPriceRbmMilestone10s();

            CEAccessPlanPriceRbmMilestone10 milestone = null;

            // The price/RBM milestone list collapses to its oldest row, with name, start and end
            // dates and milestone type cleared.
            if (isExisting && item.PlanPriceRbmMilestones != null && item.PlanPriceRbmMilestones.Any())
                milestone = item.PlanPriceRbmMilestones.OrderBy(o => o.DateAdded).First();

            if (milestone == null)
            {
                milestone = new CEAccessPlanPriceRbmMilestone10();
            }

            milestone.Name = "";
            milestone.ExpectedStartMonth = null;
            milestone.ExpectedStartYear = null;
            milestone.ExpectedEndMonth = null;
            milestone.ExpectedEndYear = null;
            milestone.MilestoneTypeID = null;

            //add it to total list
            milestones.Add(milestone);

            //assign price rbm milestone list to parameter
            item.PlanPriceRbmMilestones = milestones.ToArray();
        }

        // Action milestones collapse to the oldest row. Tactics, objective, responsible party,
        // milestone type and the start and end month and year are cleared, and the row is left out
        // of the summary.
        if (isReset || restoreSection == enCESection10.PlanActionMilestones)
        {
            //add missing timeline milestones
            CEAccessPlanActionMilestone10s planActionMilestones = new CEAccessPlanActionMilestone10s();

            CEAccessPlanActionMilestone10 actionMilestone = null;

            if (isExisting && item.PlanActionMilestones != null && item.PlanActionMilestones.Any())
                actionMilestone = item.PlanActionMilestones.OrderBy(o => o.DateAdded).First();

            if (actionMilestone == null)
            {
                actionMilestone = new CEAccessPlanActionMilestone10();
            }

            actionMilestone.Tactics = null;
            actionMilestone.Objective = null;
            actionMilestone.PlanResponsiblePartyID = null;
            actionMilestone.CustomResponsiblePartyName = null;
            actionMilestone.MilestoneTypeID = null;
            actionMilestone.StartMonth = null;
            actionMilestone.StartYear = null;
            actionMilestone.EndMonth = null;
            actionMilestone.EndYear = null;
            actionMilestone.IncludeInSummary = false;

            //add it to total list
            planActionMilestones.Add(actionMilestone);

            //assign action milestone list to parameter
            item.PlanActionMilestones = planActionMilestones.ToArray();
        }

        // Stakeholder milestones also collapse to the oldest row. Here Name and TacticsSubmission
        // become empty strings and the remaining fields become null.
        if (isReset || restoreSection == enCESection10.PlanStakeholderMilestones)
        {
            //add missing timeline milestones
            CEAccessPlanStakeholderMilestone10s planStakeholderMilestones = new CEAccessPlanStakeholderMilestone10s();

            CEAccessPlanStakeholderMilestone10 stakeholderMilestone = null;

            if (isExisting && item.PlanStakeholderMilestones != null && item.PlanStakeholderMilestones.Any())
                stakeholderMilestone = item.PlanStakeholderMilestones.OrderBy(o => o.DateAdded).First();

            if (stakeholderMilestone == null)
            {
                stakeholderMilestone = new CEAccessPlanStakeholderMilestone10();
            }

            stakeholderMilestone.Name = "";
            stakeholderMilestone.TacticsSubmission = "";
            stakeholderMilestone.MilestoneTypeID = null;
            stakeholderMilestone.StartMonth = null;
            stakeholderMilestone.StartYear = null;
            stakeholderMilestone.EndMonth = null;
            stakeholderMilestone.EndYear = null;

            //add it to total list
            planStakeholderMilestones.Add(stakeholderMilestone);

            //assign stakeholder milestone list to parameter
            item.PlanStakeholderMilestones = planStakeholderMilestones.ToArray();
        }

        // First resets the evidence market row. It then rebuilds the evidence grid: one evidence
        // row per patient segment type strategy for each product in a fixed set, each with its
        // detail rows. Evidence references are replaced by an empty array at the end of the block.
        if (isReset || restoreSection == enCESection10.StrategyEvidence)
        {
            CEAccessPlanStrategyEvidenceMarket10 planStrategyEvidenceMarket = null;

            if (isExisting && item.PlanStrategyEvidenceMarket != null)
            {
                planStrategyEvidenceMarket = item.PlanStrategyEvidenceMarket;
            }

            if (planStrategyEvidenceMarket == null)
            {
                planStrategyEvidenceMarket = new CEAccessPlanStrategyEvidenceMarket10();
            }

            // Uses the plan ID captured on entry. Every comparator flag is set to false, and every
            // product ID and custom comparator treatment is set to null.
            planStrategyEvidenceMarket.AccessPlanID = accessPlanID;
            planStrategyEvidenceMarket.HasCostEffectiveness = false;
            planStrategyEvidenceMarket.PrimaryProductID = null;
            planStrategyEvidenceMarket.HasCustomPrimaryComparator = false;
            planStrategyEvidenceMarket.PrimaryCustomComparatorTreatment = null;
            planStrategyEvidenceMarket.HasSecondaryProduct = false;
            planStrategyEvidenceMarket.SecondaryProductID = null;
            planStrategyEvidenceMarket.HasCustomSecondaryComparator = false;
            planStrategyEvidenceMarket.SecondaryCustomComparatorTreatment = null;

            item.PlanStrategyEvidenceMarket = planStrategyEvidenceMarket;

            // Strategy Evidence
            CEAccessPlanStrategyEvidence10s toReturn = new CEAccessPlanStrategyEvidence10s();
            CEAccessPlanStrategyEvidence10s planStrategyEvidenceList = new CEAccessPlanStrategyEvidence10s();
            // enpdCache groups the plan's saved evidence details by StrategyEvidenceID, so each
            // rebuilt evidence row can find its details with one lookup. Example: details with
            // StrategyEvidenceID 4, 4 and 6 give an entry for 4 holding two details and an entry
            // for 6 holding one.
            Dictionary<int, CEAccessPlanStrategyEvidenceDetail10s> enpdCache = new Dictionary<int, CEAccessPlanStrategyEvidenceDetail10s>();

            // The patient segment type strategies from this lookup drive the outer loop of the
            // evidence grid.
            CEPatientSegmentTypeStrategy10s PSTStrategies = CSCPatientSegmentTypeStrategy10.Instance().GetAll();

            CEProduct10s productList = new CEProduct10s();

            if (isExisting && item.PlanStrategyEvidences != null)
                planStrategyEvidenceList.AddRange(item.PlanStrategyEvidences);
            if (isExisting && item.PlanStrategyEvidenceDetails != null)
            {
                foreach (CEAccessPlanStrategyEvidenceDetail10 obj in item.PlanStrategyEvidenceDetails)
                {
                    CEAccessPlanStrategyEvidenceDetail10s cachedPSE = null;

                    if (enpdCache.ContainsKey(obj.StrategyEvidenceID))
                    {
                        cachedPSE = enpdCache[obj.StrategyEvidenceID];
                    }
                    else
                    {
                        cachedPSE = new CEAccessPlanStrategyEvidenceDetail10s();

                        enpdCache[obj.StrategyEvidenceID] = cachedPSE;
                    }

                    cachedPSE.Add(obj);
                }
            }

            // Loads every product and keeps only the six product types listed in PType, in the
            // lookup's order. A null lookup result is treated as an empty list, which leaves the
            // grid with no rows.
            CEProduct10s ProductList = CSCProduct10.Instance().GetAll();

            if (ProductList == null) { ProductList = new CEProduct10s(); }

            List<int> PType = new List<int>();
            PType.Add((int)enCEProduct10.Liraglutide);
            PType.Add((int)enCEProduct10.Insulin_Long_Acting);
            PType.Add((int)enCEProduct10.Insulin_Short_Acting);
            PType.Add((int)enCEProduct10.OAD);
            PType.Add((int)enCEProduct10.Albinterferon_alfa_2b);
            PType.Add((int)enCEProduct10.Insulin_Premix);

            foreach (CEProduct10 prd in ProductList)
            {
                if (PType.Contains(prd.ProductID))
                {
                    productList.Add(prd);
                }
            }

            // Default evidence types per evidence group, held in three maps keyed by the int
            // values of the product classes DM1, DM2 and Other. The DM2 and Other maps hold the
            // same values. The DM1 map differs in having no Direct entries and Planned for weight
            // change.
            Dictionary<enCEPlanEvidenceGroup10, enCEEvidenceType10> defaultEvidence = new Dictionary<enCEPlanEvidenceGroup10, enCEEvidenceType10>();
            Dictionary<int, Dictionary<enCEPlanEvidenceGroup10, enCEEvidenceType10>> defaultDDEvidenceRestore = null;

            defaultDDEvidenceRestore = new Dictionary<int, Dictionary<enCEPlanEvidenceGroup10, enCEEvidenceType10>>();

            defaultEvidence = new Dictionary<enCEPlanEvidenceGroup10, enCEEvidenceType10>();
            defaultEvidence.Add(enCEPlanEvidenceGroup10.Outcomes, enCEEvidenceType10.Non);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.AdverseEvents, enCEEvidenceType10.Non);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.SafetyInPopulations, enCEEvidenceType10.Non);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.HbA1c_ChangeFromBaseline, enCEEvidenceType10.Indirect);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.Weight_ChangeFromBaseline, enCEEvidenceType10.Planned);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.AnciliaryCosts, enCEEvidenceType10.Non);
            defaultDDEvidenceRestore.Add((int)enCEProduct10Class10.DM1, defaultEvidence);

            defaultEvidence = new Dictionary<enCEPlanEvidenceGroup10, enCEEvidenceType10>();
            defaultEvidence.Add(enCEPlanEvidenceGroup10.Outcomes, enCEEvidenceType10.Non);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.AdverseEvents, enCEEvidenceType10.Direct);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.SafetyInPopulations, enCEEvidenceType10.Direct);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.HbA1c_ChangeFromBaseline, enCEEvidenceType10.Indirect);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.Weight_ChangeFromBaseline, enCEEvidenceType10.Indirect);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.AnciliaryCosts, enCEEvidenceType10.Non);
            defaultDDEvidenceRestore.Add((int)enCEProduct10Class10.DM2, defaultEvidence);

            defaultEvidence = new Dictionary<enCEPlanEvidenceGroup10, enCEEvidenceType10>();
            defaultEvidence.Add(enCEPlanEvidenceGroup10.Outcomes, enCEEvidenceType10.Non);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.AdverseEvents, enCEEvidenceType10.Direct);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.SafetyInPopulations, enCEEvidenceType10.Direct);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.HbA1c_ChangeFromBaseline, enCEEvidenceType10.Indirect);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.Weight_ChangeFromBaseline, enCEEvidenceType10.Indirect);
            defaultEvidence.Add(enCEPlanEvidenceGroup10.AnciliaryCosts, enCEEvidenceType10.Non);
            defaultDDEvidenceRestore.Add((int)enCEProduct10Class10.Other, defaultEvidence);

            foreach (CEPatientSegmentTypeStrategy10 pst in PSTStrategies)
            {
                foreach (CEProduct10 prd in productList)
                {
                    CEAccessPlanStrategyEvidence10 planStrategyEvidence = null;

                    foreach (CEAccessPlanStrategyEvidence10 x in planStrategyEvidenceList)
                    {
                        // A saved evidence row matches only when its strategy ID equals this
                        // strategy and its ProductID has a value equal to the product's ID.
                        if (x.PatientSegmentTypeStrategyID == pst.PatientSegmentTypeStrategyID && x.ProductID.HasValue && x.ProductID.HasValue && x.ProductID.Value == prd.ProductID)
                        {
                            planStrategyEvidence = x;
                            break;
                        }
                    }

                    if (planStrategyEvidence == null)
                    {
                        planStrategyEvidence = new CEAccessPlanStrategyEvidence10();
                    }

                    planStrategyEvidence.PatientSegmentTypeStrategyID = pst.PatientSegmentTypeStrategyID;

                    planStrategyEvidence.ProductID = prd.ProductID;
                    planStrategyEvidence.CustomComparatorTreatment = null;

                    CEAccessPlanStrategyEvidenceDetail10s planStrategyEvidenceDetail10s = new CEAccessPlanStrategyEvidenceDetail10s();

                    // Details come from the cache under the evidence row's StrategyEvidenceID.
                    // When nothing is cached under that ID, the row starts with an empty detail
                    // list.
                    if (enpdCache.ContainsKey(planStrategyEvidence.StrategyEvidenceID))
                    {
                        planStrategyEvidenceDetail10s = enpdCache[planStrategyEvidence.StrategyEvidenceID];
                    }

                    // Every detail of the row, local ones included, loses its evidence type and
                    // reference before any defaults are applied.
                    foreach (CEAccessPlanStrategyEvidenceDetail10 enpd in planStrategyEvidenceDetail10s)
                    {
                        enpd.EvidenceTypeID = null;
                        enpd.ReferenceID = null;
                    }

                    // Defaults are written only for the Liraglutide product, and only when the map
                    // has a key equal to the patient segment type strategy ID. Every other product
                    // keeps its details with evidence types cleared.
                    if (prd.ProductID == (int)enCEProduct10.Liraglutide && defaultDDEvidenceRestore.ContainsKey(pst.PatientSegmentTypeStrategyID))
                    {
                        Dictionary<enCEPlanEvidenceGroup10, enCEEvidenceType10> evidenceID = null;

                        evidenceID = defaultDDEvidenceRestore[pst.PatientSegmentTypeStrategyID];

                        foreach (enCEPlanEvidenceGroup10 enumID in evidenceID.Keys)
                        {
                            CEAccessPlanStrategyEvidenceDetail10 planStrategyEvidenceDetail = null;

                            foreach (CEAccessPlanStrategyEvidenceDetail10 x in planStrategyEvidenceDetail10s)
                            {
                                // Only a non-local detail is reused for a group. If none exists, a
                                // new detail is created and appended to the same list, so local
                                // details stay alongside it. Example: with the DM2 map,
                                // AdverseEvents gets Direct and HbA1c change gets Indirect.
                                if (!x.IsLocal && x.PlanEvidenceGroupID == (int)enumID)
                                {
                                    planStrategyEvidenceDetail = x;
                                    break;
                                }
                            }

                            if (planStrategyEvidenceDetail == null)
                            {
                                planStrategyEvidenceDetail = new CEAccessPlanStrategyEvidenceDetail10();

                                planStrategyEvidenceDetail10s.Add(planStrategyEvidenceDetail);
                            }

                            planStrategyEvidenceDetail.PlanEvidenceGroupID = (int)enumID;

                            if (evidenceID.ContainsKey(enumID))
                            {
                                planStrategyEvidenceDetail.EvidenceTypeID = (int)evidenceID[enumID];
                            }
                            else
                            {
                                planStrategyEvidenceDetail.EvidenceTypeID = null;
                            }

                            planStrategyEvidenceDetail.ReferenceID = null;
                        }
                    }

                    // The row's detail array is replaced with the cached list, which now includes
                    // any details added above. item.PlanStrategyEvidenceDetails itself is not
                    // reassigned.
                    planStrategyEvidence.PlanStrategyEvidenceDetails = planStrategyEvidenceDetail10s.ToArray();

                    //add it to total list
                    toReturn.Add(planStrategyEvidence);
                }
            }

            //assign strategy evidence list to parameter
            item.PlanStrategyEvidences = toReturn.ToArray();

            //assign strategy evidence list to parameter
            item.PlanStrategyEvidenceReferences = new CEAccessPlanStrategyEvidenceReference10s().ToArray();
        }

        // NumPayerTypes is cleared, and both detail arrays are replaced with new zero-length
        // arrays, not null. This discards every payer type detail and every detail ambition.
        if (isReset || restoreSection == enCESection10.PayerTypes)
        {
            CEAccessPlanPayerType10 planPayerType = null;

            if (isExisting && item.PlanPayerType != null)
            {
                planPayerType = item.PlanPayerType;
            }

            if (planPayerType == null)
            {
                planPayerType = new CEAccessPlanPayerType10();
            }

            planPayerType.NumPayerTypes = null;
            planPayerType.PayerTypeDetails = new CEAccessPlanPayerTypeDetail10[0];
            planPayerType.PayerTypeDetailAmbitions = new CEAccessPlanPayerTypeDetailAmbition10[0];

            item.PlanPayerType = planPayerType;
        }

        // Only the description is cleared here; the resource allocation object is created first if
        // the plan lacks one.
        if (isReset || restoreSection == enCESection10.ResourceAllocation)
        {
            CEAccessPlanResourceAllocation10 planResourceAllocation = null;

            if (isExisting && item.PlanResourceAllocation != null)
            {
                planResourceAllocation = item.PlanResourceAllocation;
            }

            if (planResourceAllocation == null)
            {
                planResourceAllocation = new CEAccessPlanResourceAllocation10();
            }

            planResourceAllocation.Description = null;
            item.PlanResourceAllocation = planResourceAllocation;
        }

        // Uses the same slot layout as the period scenarios block, one scenario and one timeline
        // per period type value. Here each object is reset through its own RestoreDefaults instead
        // of field by field.
        if (isReset || restoreSection == enCESection10.AlternativePeriodScenariosTimeline)
        {
            CEAccessPlanAlternativePeriodScenario10s toReturnScenarios = new CEAccessPlanAlternativePeriodScenario10s();
            CEAccessPlanAlternativePeriodTimeline10s toReturnTimeline = new CEAccessPlanAlternativePeriodTimeline10s();

            List<int> values = CUtils.GetEnumValues<enCEPeriodType10>();
            foreach (int enumID in values)
            {
                CEAccessPlanAlternativePeriodScenario10 scenario = null;
                if (isExisting && item.PlanAlternativePeriodScenarios != null)
                {
                    foreach (CEAccessPlanAlternativePeriodScenario10 x in item.PlanAlternativePeriodScenarios)
                    {
                        if (x.PeriodTypeID == enumID)
                        {
                            scenario = x;
                            break;
                        }
                    }
                }

                if (scenario == null)
                {
                    scenario = new CEAccessPlanAlternativePeriodScenario10();
                }

                scenario.RestoreDefaults();

                // PeriodTypeID is set after RestoreDefaults, so the slot's period type stays in
                // place whatever that call resets.
                scenario.PeriodTypeID = enumID;

                toReturnScenarios.Add(scenario);

                //create period Timeline
                CEAccessPlanAlternativePeriodTimeline10 timeline = null;

                if (isExisting && item.PlanAlternativePeriodTimelines != null)
                {
                    foreach (CEAccessPlanAlternativePeriodTimeline10 x in item.PlanAlternativePeriodTimelines)
                    {
                        if (x.PeriodTypeID == enumID)
                        {
                            timeline = x;
                            break;
                        }
                    }
                }

                if (timeline == null)
                {
                    timeline = new CEAccessPlanAlternativePeriodTimeline10();
                }

                timeline.RestoreDefaults();

                timeline.PeriodTypeID = enumID;

                toReturnTimeline.Add(timeline);
            }

            //assign scenario and timeline lists to parameter
            item.PlanAlternativePeriodScenarios = toReturnScenarios.ToArray();
            item.PlanAlternativePeriodTimelines = toReturnTimeline.ToArray();
        }

        // Returns the same instance now held in item, so a caller can use either the return value
        // or the ref argument.
        return item;
    }

    #endregion
}
