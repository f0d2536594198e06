/*
 * Builds the list of property descriptors for an edit form, chosen by the string key in strParams.
 * A key the first switch knows maps to one entity type. CUtils.GetPropertyDetailListForType builds
 * the starting list for that type. Later steps adjust single entries through findProperty and
 * setPropertyDataType: labels, required flags, maximum lengths and data formats. A key the switch
 * does not know is read as three underscore-separated parts ("Planner", a section converted to
 * enCESection10, and an entity name), which pick a planner entity type, and any other key returns
 * the CPropertyDetails created at the start.
 */
using System;
using Welravia.Library;
using Welravia.Library.Database;
using Welravia.Library.Utils;
using Welravia.Library.Search;
using Welravia.Web;
using Project10.Business.Entities;
using Project10.Service.Client;
using Welravia.Web.Utils;

namespace Project10.Business.Logic
{
    public partial class CProjectHandler10 : CProjectHandlerBase
    {
        #region OneView Component Interface Methods

        /// <summary>
        /// Exact keys are tried first, then the three-part planner format, then the fallback
        /// result; this order decides which branch handles a key that could fit both shapes.
        /// </summary>
        public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
        {
            // The fallback result: a key that matches nothing in either switch returns this newly
            // built instance, so callers get an object rather than null.
            CPropertyDetails propertyDetails = new CPropertyDetails();
            // Starts true, and only the default branch of the first switch clears it. This flag is
            // the only way a key reaches the planner parser below, so a key matched by an exact
            // case is never split, even if it has underscores.
            bool bFound = true;
            // Holds the entry just fetched or retyped, so that several settings can be applied to
            // it in a row; every branch assigns it before use.
            CPropertyDetail oPropDet = null;

            // strParams goes through CLibraryUtils.ForceString before it is matched here and
            // before it is split below; both steps work on this result, not on the raw argument.
            strParams = CLibraryUtils.ForceString(strParams);
            // A C# switch on a string compares ordinally, so these keys must match exactly,
            // including case. For example, "regionedit" misses "RegionEdit", goes to default, and
            // then fails the three-part check, so it gets the fallback.
            switch (strParams)
            {
                case "RegionEdit":
                    // Simple cases like this one return the generated list for the entity type
                    // with no further adjustments.
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CERegion10));
                    break;
                case "CountryEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CECountry10));
                    break;
                case "ProductEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEProduct10));
                    break;
                case "TreatmentEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CETreatment10));
                    break;
                case "StudyTypeEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEStudyType10));
                    break;
                case "PatientPopulationEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEPatientPopulation10));
                    break;
                case "TopicEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CETopic10));
                    break;
                case "PresenterCategoryEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEPresenterCategory10));
                    break;
                case "PlanStatusEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEStatus10));
                    // CanModify and ViewPermissions both get the Logical/LookupValue pair, the
                    // same pair used throughout this method for the ID, month and year fields of
                    // other entities.
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEStatus10>(o => o.CanModify), enCDataFormat.Logical, enCDataFormat.LookupValue);
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEStatus10>(o => o.ViewPermissions), enCDataFormat.Logical, enCDataFormat.LookupValue);
                    break;
                case "SearchTermDictionaryEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CESearchTermDictionary10));
                    break;
                case "ProfileCategoryEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEProfileCategory10));
                    break;
                case "PlannerQuestionEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEQuestion10));
                    // Name gets the String/MultilineTextbox pair, the pair used everywhere in this
                    // method for long free-text fields. The two ID fields below get the lookup
                    // pair.
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEQuestion10>(o => o.Name), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEQuestion10>(o => o.SectionID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEQuestion10>(o => o.GeneralCountryID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                    break;
                case "AccessPlanEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlan10));
                    // findProperty's result is used straight away, so a Name property must exist
                    // in the generated list for CEAccessPlan10. Only its label changes here.
                    findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlan10>(o => o.Name)).DisplayName = "Trademark Name";
                    // The format is set first. The same entry is then fetched again with
                    // findProperty to change its label and validation, rather than using the value
                    // setPropertyDataType returns.
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlan10>(o => o.CountryID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlan10>(o => o.CountryID));
                    oPropDet.DisplayName = "Country";
                    // CountryID and StatusID both become required, with
                    // ExcludeLookupNumericDefault set. PlanTypeID, between them, is handled
                    // differently.
                    oPropDet.Validation.IsRequired = true;
                    oPropDet.Validation.ExcludeLookupNumericDefault = true;
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlan10>(o => o.PlanTypeID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlan10>(o => o.PlanTypeID));
                    oPropDet.DisplayName = "Plan Type (Template)";
                    // Set to false explicitly, so this replaces whatever required flag the
                    // generated list held for PlanTypeID, and ExcludeLookupNumericDefault is left
                    // untouched for it.
                    oPropDet.Validation.IsRequired = false;
                    // StatusID follows the same three steps as CountryID: lookup format, label,
                    // then required with the numeric-default exclusion.
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlan10>(o => o.StatusID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlan10>(o => o.StatusID));
                    oPropDet.DisplayName = "Status";
                    oPropDet.Validation.IsRequired = true;
                    oPropDet.Validation.ExcludeLookupNumericDefault = true;
                    // Only the label of IsArchived changes; its data type and validation stay as
                    // generated.
                    findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlan10>(o => o.IsArchived)).DisplayName = "Is Archived?";
                    break;
                case "PlannerAnswerEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAnswer10));
                    // The length limit is set on the entry from findProperty before
                    // setPropertyDataType is called for the same property name on the next line.
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAnswer10>(o => o.Name));
                    oPropDet.SetValidationMaxLength(1000);
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAnswer10>(o => o.Name), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAnswer10>(o => o.CategoryID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                    // QuestionIDName gets the same treatment as Name above: a 1000-character
                    // limit, then the multiline text format.
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAnswer10>(o => o.QuestionIDName));
                    oPropDet.SetValidationMaxLength(1000);
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAnswer10>(o => o.QuestionIDName), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                    break;
                case "PlannerCategoryEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CECategory10));
                    // Category Name only gets a 100-character limit; its label and format stay as
                    // generated.
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CECategory10>(o => o.Name));
                    oPropDet.SetValidationMaxLength(100);
                    break;

                case "ProfileFieldEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEProfileFieldItem10));
                    // Name gets a label, a 300-character limit and a required flag, in that order,
                    // on the same fetched entry.
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEProfileFieldItem10>(o => o.Name));
                    oPropDet.DisplayName = "Name";
                    oPropDet.SetValidationMaxLength(300);
                    oPropDet.Validation.IsRequired = true;

                    // Description gets a 1500-character limit but no required flag, so it keeps
                    // whatever the generated list set.
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEProfileFieldItem10>(o => o.Description));
                    oPropDet.DisplayName = "Description";
                    oPropDet.SetValidationMaxLength(1500);

                    // ProfileFieldTypeID gets its label and required flag here; its lookup format
                    // is applied only at the end of this case.
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEProfileFieldItem10>(o => o.ProfileFieldTypeID));
                    oPropDet.DisplayName = "Type"; 
                    oPropDet.Validation.IsRequired = true;

                    // IsActive is marked required while IsIncludeChart below only gets a label.
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEProfileFieldItem10>(o => o.IsActive));
                    oPropDet.DisplayName = "Active?";
                    oPropDet.Validation.IsRequired = true;

                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEProfileFieldItem10>(o => o.IsIncludeChart));
                    oPropDet.DisplayName = "Include in Chart?";

                    
                    // Done after the label and required settings on ProfileFieldTypeID above; the
                    // entry this returns is not kept.
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEProfileFieldItem10>(o => o.ProfileFieldTypeID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                    break;

                case "ProfileGroupEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEProfileGroup10));
                    // Group Name takes a 100-character limit and is required.
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEProfileGroup10>(o => o.Name));
                    oPropDet.DisplayName = "Name";
                    oPropDet.SetValidationMaxLength(100);
                    oPropDet.Validation.IsRequired = true;

                    // DisplayOrder is required but no length limit or format change is applied.
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEProfileGroup10>(o => o.DisplayOrder));
                    oPropDet.DisplayName = "Order";
                    oPropDet.Validation.IsRequired = true;

                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEProfileGroup10>(o => o.ProductID));
                    oPropDet.DisplayName = "Product";
                    // DataType is assigned directly instead of through setPropertyDataType, so no
                    // Logical value is passed for ProductID as it is for other lookup fields.
                    oPropDet.DataType = enCDataFormat.LookupValue;
                    break;
                // These ProfileHome_ keys contain an underscore but match exactly here, so they
                // never reach the planner parser. Each takes its generated list unchanged.
                case "ProfileHome_ProfilePrice":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEProfilePrice10));
                    break;
                case "ProfileHome_ProfileReimbursement":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEProfileReimbursement10));
                    break;
                case "ProfileHome_ProfileSubmissionInfo":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEProfileSubmissionInfo10));
                    break;
                case "ProfileHome_ProfileStatus":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEProfileStatus10));
                    break;
                case "ProfileHome_ProfileMarket":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEProfileMarket10));
                    break;
                case "ProfileHome_ProfileRegulation":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEProfileRegulation10));
                    break;

                case "PlanTemplateEdit":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEPlanTemplate10));
                    // Template Name: label, 300-character limit, required, as with
                    // ProfileFieldEdit's Name.
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEPlanTemplate10>(o => o.Name));
                    oPropDet.DisplayName = "Name";
                    oPropDet.SetValidationMaxLength(300);
                    oPropDet.Validation.IsRequired = true;

                    // Description is retyped first. findProperty then fetches the same entry to
                    // set its label and a 1500-character limit.
                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEPlanTemplate10>(o => o.Description),enCDataFormat.String, enCDataFormat.MultilineTextbox);
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEPlanTemplate10>(o => o.Description));
                    oPropDet.DisplayName = "Description";
                    oPropDet.SetValidationMaxLength(1500);

                    break;

                case "ProfileHome_ProfileFieldCountryResult":
                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEProfileFieldCountryResult10));
                    // TextValue gets a 4000-character limit, the same as ResourceAllocation's
                    // Description further down. No other field in this method gets a higher limit.
                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEProfileFieldCountryResult10>(o => o.TextValue));
                    oPropDet.SetValidationMaxLength(4000);
                    break;

                default:
                    // This is the only place bFound becomes false, which sends the key on to the
                    // three-part planner parser.
                    bFound = false;
                    break;
            }

            // The planner parser runs only for keys the first switch did not recognise. Every path
            // through it either replaces propertyDetails or leaves the fallback from the start.
            if (!bFound)
            {
                // The split has no limit, so only keys with exactly two underscores pass the
                // length check. For example, "Planner_X_Strategy" gives 3 parts and is parsed,
                // "Planner_X" gives 2 and "Planner_X_Plan_Note" gives 4, and both of those return
                // the fallback. An entity name containing '_' can therefore never match.
                String[] strArr = strParams.Split('_');              
                if (strArr.Length == 3)
                {
                    // Parts by position: index 0 is the area prefix, index 1 the section, index 2
                    // the entity.
                    String strSection = strArr[0];
                    // The middle part is converted with CUtils.ForceValidEnumValue, with 0 passed
                    // as its second argument. A section value with no case below leaves
                    // propertyDetails as the fallback.
                    enCESection10 eSectionID = CUtils.ForceValidEnumValue<enCESection10>(strArr[1], 0);
                    String strEntity = strArr[2];

                    // Only the "Planner" prefix is handled, compared with invariant culture and
                    // ignoring case, so "PLANNER" works here even though the exact keys above are
                    // case-sensitive.
                    if (strSection.Equals("Planner", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Within each section, the entity part is compared ignoring case. An
                        // entity name listed under a different section does not match, so both the
                        // section and the entity must agree.
                        switch (eSectionID)
                        {
                            // Population section: two entity names, each with its own entity type.
                            case enCESection10.PlanPopulation:
                                if (strEntity.Equals("PopulationDetails", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPopulationDetail10));
                                    // IsAvailable gets the Byte/YesNo pair, the only place this
                                    // pair appears in the method.
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPopulationDetail10>(o => o.IsAvailable), enCDataFormat.Byte, enCDataFormat.YesNo);
                                }
                                else if (strEntity.Equals("PopulationDetailComment", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPopulationDetailComment10));
                                    // Here the entry returned by setPropertyDataType is used
                                    // directly to add the 1500-character limit, so that call must
                                    // return the entry for Name.
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPopulationDetailComment10>(o => o.Name), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                }
                                break;
                            // Market cost section: three entity names; plain MarketCosts takes its
                            // generated list unchanged.
                            case enCESection10.PlannerMarketCosts:
                                if (strEntity.Equals("MarketCosts", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanMarketCost10));
                                }
                                else if (strEntity.Equals("MarketNote", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanMarketNote10));
                                    // HealthcareCharacteristic becomes multiline text, limited to
                                    // 1000 characters.
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanMarketNote10>(o => o.HealthcareCharacteristic), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1000);
                                }
                                else if (strEntity.Equals("MarketCostCurrency", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanMarketCostCurrency10));
                                    // CurrencyID is the only field changed for the currency
                                    // entity, moved to the lookup pair.
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanMarketCostCurrency10>(o => o.CurrencyID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                }
                                break;
                            // Payer market section: payer markets and payer milestones.
                            case enCESection10.PlannerPayerMarket:
                                if (strEntity.Equals("PayerMarkets", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPayerMarket10));
                                    // Description is made multiline and limited to 1500 characters
                                    // through the returned entry.
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPayerMarket10>(o => o.Description), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                }
                                else if (strEntity.Equals("PlanPayerMilestone", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPayerMilestone10));
                                    // StartMonth and StartYear both use the lookup pair, as month
                                    // and year fields do across the planner sections.
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPayerMilestone10>(o => o.StartMonth), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPayerMilestone10>(o => o.StartYear), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    // Description is fetched, and its DataType is then set
                                    // directly to MultilineTextbox instead of through
                                    // setPropertyDataType, followed by a 1500-character limit.
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanPayerMilestone10>(o => o.Description));
                                    oPropDet.DataType = enCDataFormat.MultilineTextbox;
                                    oPropDet.SetValidationMaxLength(1500);
                                }
                                break;
                            // Market overview section: four entity names, two of which take their
                            // generated lists unchanged.
                            case enCESection10.PlannerMarketOverview:
                                if (strEntity.Equals("PlanSituationPatientSegmentType", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanSituationPatientSegmentType10));
                                }
                                else if (strEntity.Equals("PlanReference", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanReference10));
                                }
                                else if (strEntity.Equals("Situations", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanSituation10));
                                    // ReferenceID on situations uses the lookup pair; no other
                                    // field of that entity changes.
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanSituation10>(o => o.ReferenceID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                }                                
                                else if (strEntity.Equals("PlanUnmetNeeds", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanUnmetNeed10));
                                    // Unmet need Name is limited to 500 characters, and
                                    // UnmetNeedTypeID uses the lookup pair.
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanUnmetNeed10>(o => o.Name));
                                    oPropDet.SetValidationMaxLength(500);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanUnmetNeed10>(o => o.UnmetNeedTypeID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                }                               
                                break;
                            // Price and RBM section: one entity name with several text fields.
                            case enCESection10.PlannerPriceRbm:
                                if (strEntity.Equals("PlanPriceRbms", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPriceRbmAccess10));
                                    // oPropDet is reassigned for each of the four text fields;
                                    // each becomes multiline with a 1000-character limit.
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPriceRbmAccess10>(o => o.CommercialCondition), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1000);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPriceRbmAccess10>(o => o.AccessCondition), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1000);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPriceRbmAccess10>(o => o.CommercialStrategy), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1000);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPriceRbmAccess10>(o => o.KeyMessage), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1000);
                                    // CustomProductName (300) and PatientCoPay (200) only get
                                    // length limits and keep their generated format.
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanPriceRbmAccess10>(o => o.CustomProductName));
                                    oPropDet.SetValidationMaxLength(300);
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanPriceRbmAccess10>(o => o.PatientCoPay));
                                    oPropDet.SetValidationMaxLength(200);
                                    // ProductID uses the lookup pair; the returned entry is not
                                    // needed here.
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPriceRbmAccess10>(o => o.ProductID), enCDataFormat.Logical, enCDataFormat.LookupValue);                                
                                }
                                break;
                            case enCESection10.PlannerPricingGuidelines:
                                if (strEntity.Equals("PlanPriceGuidelines", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Guideline Name is multiline with a 1000-character limit. The
                                    // expected month and year use the lookup pair.
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPriceGuideline10));
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPriceGuideline10>(o => o.Name), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1000);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPriceGuideline10>(o => o.ExpectedDateMonth), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPriceGuideline10>(o => o.ExpectedDateYear), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                }
                                break;
                            // Risk section: categories and risks.
                            case enCESection10.PlannerRiskAssessment:
                                if (strEntity.Equals("PlanRiskCategories", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanRiskCategory10));                                    
                                    // Risk category Name is limited to 300 characters with no
                                    // format change.
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanRiskCategory10>(o => o.Name));
                                    oPropDet.SetValidationMaxLength(300);
                                }
                                else if (strEntity.Equals("PlanRisks", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanRisk10));                                    
                                    // Issue becomes multiline with a 1000-character limit, and
                                    // ProbabilityTypeID uses the lookup pair.
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanRisk10>(o => o.Issue), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1000);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanRisk10>(o => o.ProbabilityTypeID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                }
                                break;
                            case enCESection10.MarketAccess:
                                if (strEntity.Equals("MarketAccessOverviews", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Only Name changes for market access overviews: multiline
                                    // text, 1000 characters.
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanMarketAccessOverview10));
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanMarketAccessOverview10>(o => o.Name), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1000);
                                }
                                break;
                            // Lifecycle section: four entity names, each with its own entity type
                            // and text settings.
                            case enCESection10.LifecycleManagement:
                                if (strEntity.Equals("AmbitionPrice", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanAmbitionPrice10));
                                    // Likelihood gets a 300-character limit only. Conditions
                                    // becomes multiline with 1500.
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionPrice10>(o => o.Likelihood));
                                    oPropDet.SetValidationMaxLength(300);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionPrice10>(o => o.Conditions), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);

                                }
                                else if (strEntity.Equals("AmbitionAccess", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // The T1DM and T2DM fields come in pairs that get identical
                                    // settings: custom names 500, restrictions multiline 1500, and
                                    // the four type IDs the lookup pair.
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanAmbitionAccess10));
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionAccess10>(o => o.CustomAccessAmbitionTypeNameT1DM));
                                    oPropDet.SetValidationMaxLength(500);
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionAccess10>(o => o.CustomAccessAmbitionTypeNameT2DM));
                                    oPropDet.SetValidationMaxLength(500); 
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionAccess10>(o => o.RestrictionT1DM), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionAccess10>(o => o.RestrictionT2DM), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                    // AvailabilityComments has no T1DM/T2DM twin and gets the same
                                    // multiline 1500 setting as the restrictions.
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionAccess10>(o => o.AvailabilityComments), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionAccess10>(o => o.PlanTreatmentTypeIDT1DM), enCDataFormat.Logical, enCDataFormat.LookupValue);                                    
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionAccess10>(o => o.PlanTreatmentTypeIDT2DM), enCDataFormat.Logical, enCDataFormat.LookupValue);                                    
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionAccess10>(o => o.PlanAccessAmbitionTypeIDT1DM), enCDataFormat.Logical, enCDataFormat.LookupValue);                                   
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionAccess10>(o => o.PlanAccessAmbitionTypeIDT2DM), enCDataFormat.Logical, enCDataFormat.LookupValue);                                   
                                }
                                else if (strEntity.Equals("AmbitionReimbursement", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanAmbitionReimbursement10));
                                    // Reimbursement ambitions repeat the access pattern for the
                                    // two restriction fields only.
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionReimbursement10>(o => o.RestrictionT1DM), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAmbitionReimbursement10>(o => o.RestrictionT2DM), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                }
                                else if (strEntity.Equals("LineExtension", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanLineExtension10));
                                    // Line extension Comment becomes multiline with a
                                    // 1500-character limit.
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanLineExtension10>(o => o.Comment), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                }
                                break;
                            case enCESection10.JointOperatingPlans:
                                // The three strategy text fields, Issues, Objectives and Factors,
                                // each become multiline with 1500 characters.
                                if (strEntity.Equals("Strategy", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanStrategy10));
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanStrategy10>(o => o.Issues), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanStrategy10>(o => o.Objectives), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanStrategy10>(o => o.Factors), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                }
                                break;
                            case enCESection10.WriteValueMessages:
                                if (strEntity.Equals("ValueMessage", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Value message: two text fields are multiline with 1500, and
                                    // four level IDs use the lookup pair.
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanValueMessage10));

                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanValueMessage10>(o => o.Name), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanValueMessage10>(o => o.EvidenceGap), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanValueMessage10>(o => o.EvidenceAcceptanceLevelID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanValueMessage10>(o => o.PriceImportanceLevelID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanValueMessage10>(o => o.AccessImportanceLevelID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanValueMessage10>(o => o.ReimbursementImportanceLevelID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                }
                                break;
                            // Launch timeline section: one scenario entity and one timeline
                            // entity.
                            case enCESection10.LaunchTimeline:
                                if (strEntity.Equals("PeriodScenario", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPeriodScenario10));
                                    // The property names are gathered first so that the loop below
                                    // applies the same two settings to each one; adding a name to
                                    // this array is enough to give it multiline format and the
                                    // 1500 limit.
                                    String[] strArr3 = { CUtils.GetPropertyName<CEAccessPlanPeriodScenario10>(o => o.Issues),
                                                  CUtils.GetPropertyName<CEAccessPlanPeriodScenario10>(o => o.MarketImpact),
                                                  CUtils.GetPropertyName<CEAccessPlanPeriodScenario10>(o => o.PriceImpact),
                                                  CUtils.GetPropertyName<CEAccessPlanPeriodScenario10>(o => o.VolumeImpact),
                                                  CUtils.GetPropertyName<CEAccessPlanPeriodScenario10>(o => o.UptakeSalesImpact)
                                    };

                                    // For each of the five names, the entry returned by
                                    // setPropertyDataType receives the limit, so every listed
                                    // property must exist in the generated list.
                                    foreach (String strProp in strArr3)
                                    {
                                        oPropDet = setPropertyDataType(ref propertyDetails, strProp, enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                        oPropDet.SetValidationMaxLength(1500);
                                    }
                                    // OccurrenceProbabilityTypeID is handled after the loop
                                    // because it uses the lookup pair instead of text.
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPeriodScenario10>(o => o.OccurrenceProbabilityTypeID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                }
                                else if (strEntity.Equals("PeriodTimeline", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPeriodTimeline10));
                                    // StartYear and EndYear use the lookup pair; the timeline
                                    // entity gets no other changes.
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPeriodTimeline10>(o => o.StartYear), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPeriodTimeline10>(o => o.EndYear), enCDataFormat.Logical, enCDataFormat.LookupValue);

                                }
                                break;
                            // Evidence section: four entity names, each adjusting different
                            // fields.
                            case enCESection10.StrategyEvidence:
                                if (strEntity.Equals("StrategyEvidence", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanStrategyEvidence10));
                                    // CustomComparatorTreatment gets a 500-character limit and no
                                    // format change.
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanStrategyEvidence10>(o => o.CustomComparatorTreatment));
                                    oPropDet.SetValidationMaxLength(500);

                                }
                                else if (strEntity.Equals("StrategyEvidenceDetail", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanStrategyEvidenceDetail10));
                                    // EvidenceTypeID and ReferenceID both use the lookup pair.
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanStrategyEvidenceDetail10>(o => o.EvidenceTypeID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanStrategyEvidenceDetail10>(o => o.ReferenceID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                }
                                else if (strEntity.Equals("StrategyEvidenceMarket", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanStrategyEvidenceMarket10));
                                    // The primary and secondary fields come in pairs: the product
                                    // IDs use the lookup pair and both custom comparator
                                    // treatments are limited to 500 characters.
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanStrategyEvidenceMarket10>(o => o.PrimaryProductID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanStrategyEvidenceMarket10>(o => o.SecondaryProductID), enCDataFormat.Logical, enCDataFormat.LookupValue); 
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanStrategyEvidenceMarket10>(o => o.PrimaryCustomComparatorTreatment));
                                    oPropDet.SetValidationMaxLength(500);
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanStrategyEvidenceMarket10>(o => o.SecondaryCustomComparatorTreatment));
                                    oPropDet.SetValidationMaxLength(500);
                                }
                                else if (strEntity.Equals("PlanStrategyEvidenceReference", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanStrategyEvidenceReference10));
                                    // Reference Name is limited to 500 characters.
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanStrategyEvidenceReference10>(o => o.Name));
                                    oPropDet.SetValidationMaxLength(500);
                                    
                                }
                                break;


                            // Pricing section: one entity name whose four text fields are handled
                            // in a loop.
                            case enCESection10.StrategyPricing:
                                if (strEntity.Equals("StrategyPrice", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanStrategyPrice10));

                                    // Same array-and-loop pattern as the period scenario, here
                                    // with four names.
                                    String[] strArr4 = { CUtils.GetPropertyName<CEAccessPlanStrategyPrice10>(o => o.PriceInfluence),
                                                  CUtils.GetPropertyName<CEAccessPlanStrategyPrice10>(o => o.NegotiationProcess),
                                                  CUtils.GetPropertyName<CEAccessPlanStrategyPrice10>(o => o.PublicListingMarket),
                                                  CUtils.GetPropertyName<CEAccessPlanStrategyPrice10>(o => o.Rebate)
                                    };

                                    // Each name becomes multiline with a 1500-character limit.
                                    foreach (String strProp in strArr4)
                                    {
                                        oPropDet = setPropertyDataType(ref propertyDetails, strProp, enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                        oPropDet.SetValidationMaxLength(1500);
                                    }
                                }
                                break;

                            // Local milestone section: one entity name.
                            case enCESection10.LocalMilestone:
                                if (strEntity.Equals("LocalMilestone", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanLocalMilestone10));

                                    // Month, year and milestone type all use the lookup pair, so
                                    // they share one loop.
                                    String[] strArr5 = { CUtils.GetPropertyName<CEAccessPlanLocalMilestone10>(o => o.ExpectedMonth),
                                                  CUtils.GetPropertyName<CEAccessPlanLocalMilestone10>(o => o.ExpectedYear),
                                                  CUtils.GetPropertyName<CEAccessPlanLocalMilestone10>(o => o.MilestoneTypeID)
                                    };

                                    // oPropDet is assigned on each pass but is not read before
                                    // findProperty replaces it below.
                                    foreach (String strProp in strArr5)
                                    {
                                        oPropDet = setPropertyDataType(ref propertyDetails, strProp, enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    }
                                    // Milestone Name gets a 500-character limit after the loop.
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanLocalMilestone10>(o => o.Name));
                                    oPropDet.SetValidationMaxLength(500);
                                }
                                break;
                            // Price and RBM milestone section: a timeline entity and a milestone
                            // entity.
                            case enCESection10.PriceRbmMilestone:
                                if (strEntity.Equals("PriceRbmTimeline", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPriceRbmTimeline10));
                                    // TimeframeMonth and TimeframeYear use the lookup pair through
                                    // the loop.
                                    String[] strArr5 = { CUtils.GetPropertyName<CEAccessPlanPriceRbmTimeline10>(o => o.TimeframeMonth),
                                                  CUtils.GetPropertyName<CEAccessPlanPriceRbmTimeline10>(o => o.TimeframeYear)
                                                };

                                    foreach (String strProp in strArr5)
                                    {
                                        oPropDet = setPropertyDataType(ref propertyDetails, strProp, enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    }
                                    // Comment becomes multiline with a 1500-character limit.
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPriceRbmTimeline10>(o => o.Comment), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                }
                                else if (strEntity.Equals("PriceRbmMilestone", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPriceRbmMilestone10));
                                    // Expected start and end month and year, plus MilestoneTypeID,
                                    // all use the lookup pair.
                                    String[] strArr5 = { CUtils.GetPropertyName<CEAccessPlanPriceRbmMilestone10>(o => o.ExpectedStartMonth),
                                                  CUtils.GetPropertyName<CEAccessPlanPriceRbmMilestone10>(o => o.ExpectedStartYear),
                                                  CUtils.GetPropertyName<CEAccessPlanPriceRbmMilestone10>(o => o.ExpectedEndMonth),
                                                  CUtils.GetPropertyName<CEAccessPlanPriceRbmMilestone10>(o => o.ExpectedEndYear),
                                                  CUtils.GetPropertyName<CEAccessPlanPriceRbmMilestone10>(o => o.MilestoneTypeID)
                                                };

                                    // One pass per name, each applying the lookup pair.
                                    foreach (String strProp in strArr5)
                                    {
                                        oPropDet = setPropertyDataType(ref propertyDetails, strProp, enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    }
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanLocalMilestone10>(o => o.Name));
                                    oPropDet.SetValidationMaxLength(500);
                                }
                            break;
                        // Action milestone section: six lookup fields and three text fields.
                        case enCESection10.ActionMilestone:
                                if (strEntity.Equals("ActionMilestone", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanActionMilestone10));
                                    // Besides the start and end dates and milestone type,
                                    // PlanResponsiblePartyID also uses the lookup pair.
                                    String[] strArr5 = { CUtils.GetPropertyName<CEAccessPlanActionMilestone10>(o => o.StartMonth),
                                                  CUtils.GetPropertyName<CEAccessPlanActionMilestone10>(o => o.StartYear),
                                                  CUtils.GetPropertyName<CEAccessPlanActionMilestone10>(o => o.EndMonth),
                                                  CUtils.GetPropertyName<CEAccessPlanActionMilestone10>(o => o.EndYear),
                                                  CUtils.GetPropertyName<CEAccessPlanActionMilestone10>(o => o.MilestoneTypeID),
                                                  CUtils.GetPropertyName<CEAccessPlanActionMilestone10>(o => o.PlanResponsiblePartyID)
                                    };

                                    foreach (String strProp in strArr5)
                                    {
                                        oPropDet = setPropertyDataType(ref propertyDetails, strProp, enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    }
                                    // CustomResponsiblePartyName (500) and Objective (1500) only
                                    // get length limits; Tactics is also made multiline.
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanActionMilestone10>(o => o.CustomResponsiblePartyName));
                                    oPropDet.SetValidationMaxLength(500);
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanActionMilestone10>(o => o.Objective));
                                    oPropDet.SetValidationMaxLength(1500);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanActionMilestone10>(o => o.Tactics), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                }
                                break;
                        // Stakeholder milestone section: same date and type fields as the action
                        // milestone, without a responsible party.
                        case enCESection10.StakeholderMilestone:
                                if (strEntity.Equals("StakeholderMilestone", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanStakeholderMilestone10));
                                    String[] strArr5 = { CUtils.GetPropertyName<CEAccessPlanStakeholderMilestone10>(o => o.StartMonth),
                                                  CUtils.GetPropertyName<CEAccessPlanStakeholderMilestone10>(o => o.StartYear),
                                                  CUtils.GetPropertyName<CEAccessPlanStakeholderMilestone10>(o => o.EndMonth),
                                                  CUtils.GetPropertyName<CEAccessPlanStakeholderMilestone10>(o => o.EndYear),
                                                  CUtils.GetPropertyName<CEAccessPlanStakeholderMilestone10>(o => o.MilestoneTypeID)
                                    };

                                    foreach (String strProp in strArr5)
                                    {
                                        oPropDet = setPropertyDataType(ref propertyDetails, strProp, enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    }
                                    // Name is limited to 500 characters, and TacticsSubmission
                                    // becomes multiline with 1500.
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanStakeholderMilestone10>(o => o.Name));
                                    oPropDet.SetValidationMaxLength(500);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanStakeholderMilestone10>(o => o.TacticsSubmission), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                }
                                break;

                        // Resource allocation section: a single text field.
                        case enCESection10.ResourceAllocation:
                                if (strEntity.Equals("ResourceAllocation", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanResourceAllocation10));
                                    // Description becomes multiline with a 4000-character limit.
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanResourceAllocation10>(o => o.Description), enCDataFormat.String, enCDataFormat.MultilineTextbox );
                                    oPropDet.SetValidationMaxLength(4000);
                                }
                                break;

                        // Payer type section: three entity names, two of which take their
                        // generated lists unchanged.
                        case enCESection10.MarketOverviewPayerType:
                                if (strEntity.Equals("PayerType", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPayerType10));
                                }
                                else if (strEntity.Equals("PayerTypeDetail", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPayerTypeDetail10));
                                    // Detail Name gets a 1000-character limit, and Comment becomes
                                    // multiline with 1500.
                                    oPropDet = findProperty(propertyDetails, CUtils.GetPropertyName<CEAccessPlanPayerTypeDetail10>(o => o.Name));
                                    oPropDet.SetValidationMaxLength(1000);
                                    oPropDet = setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanPayerTypeDetail10>(o => o.Comment), enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                    oPropDet.SetValidationMaxLength(1500);
                                }
                                else if (strEntity.Equals("PayerTypeAmbition", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanPayerTypeDetailAmbition10));
                                }
                                break;

                        // Alternative period section: same settings as the launch timeline
                        // section, applied to the alternative entity types.
                        case enCESection10.AlternativePeriod:
                                if (strEntity.Equals("AlternativePeriodScenario", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanAlternativePeriodScenario10));
                                    // The five scenario text fields, as in the period scenario, go
                                    // through the loop below.
                                    String[] strArr3 = { CUtils.GetPropertyName<CEAccessPlanAlternativePeriodScenario10>(o => o.Issues),
                                                  CUtils.GetPropertyName<CEAccessPlanAlternativePeriodScenario10>(o => o.MarketImpact),
                                                  CUtils.GetPropertyName<CEAccessPlanAlternativePeriodScenario10>(o => o.PriceImpact),
                                                  CUtils.GetPropertyName<CEAccessPlanAlternativePeriodScenario10>(o => o.VolumeImpact),
                                                  CUtils.GetPropertyName<CEAccessPlanAlternativePeriodScenario10>(o => o.UptakeSalesImpact)
                                    };

                                    foreach (String strProp in strArr3)
                                    {
                                        // Each name becomes multiline with a 1500-character limit.
                                        oPropDet = setPropertyDataType(ref propertyDetails, strProp, enCDataFormat.String, enCDataFormat.MultilineTextbox);
                                        oPropDet.SetValidationMaxLength(1500);
                                    }
                                    // OccurrenceProbabilityTypeID uses the lookup pair, after the
                                    // loop.
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAlternativePeriodScenario10>(o => o.OccurrenceProbabilityTypeID), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                }
                                else if (strEntity.Equals("AlternativePeriodTimeline", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CEAccessPlanAlternativePeriodTimeline10));
                                    // StartYear and EndYear use the lookup pair, as in the launch
                                    // timeline's timeline entity.
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAlternativePeriodTimeline10>(o => o.StartYear), enCDataFormat.Logical, enCDataFormat.LookupValue);
                                    setPropertyDataType(ref propertyDetails, CUtils.GetPropertyName<CEAccessPlanAlternativePeriodTimeline10>(o => o.EndYear), enCDataFormat.Logical, enCDataFormat.LookupValue);

                                }

                                break;
                    }

                    }
                }
            }

            // Returns either the adjusted list from a matched branch or the fallback instance from
            // the start. Callers cannot tell from the return value alone whether the key was
            // recognised.
            return propertyDetails;
        }

        #endregion
}
}
