/*
 * Exposes session-enabled web methods that load, save and delete profile scenarios and the parts
 * of an access plan: market costs, population details, situations, unmet needs, market notes,
 * price reimbursement access, price guidelines, risk categories, risks, market access overviews
 * and ambition prices. Every method follows one pattern. It obtains a CServiceResult and returns
 * it early if it already carries an error. It then calls the matching singleton service client,
 * puts the outcome in result.Data, and turns any exception from the try block into an error result
 * instead of letting it propagate. Some methods run business checks before the service call:
 * scenario ownership, caps on summary items and on risks per category, unique products per plan,
 * and keeping at least one risk in a category.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Data.SqlTypes;

using Welravia.Library.DAConfig;
using Welravia.Library.SessionContext;

using System.Web.Script.Serialization;
using System.Web.Script.Services;


using Newtonsoft.Json;
using Welravia.Web.Utils;
using System.Linq;
using Project10.Business.Entities;
using Project10.Service.Client;
using WebApplication.Base;

public partial class ws10 : CBaseWebService
{
    #region ProfileScenarioDetail Methods

    /// <summary>
    /// Returns one page of the signed-in user's profile scenarios for a base scenario and temp
    /// flag, sorted by SortColumn in the requested direction.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileScenarioDetailGetByForeignKey(
        int UserID,
        int? BasedOnScenarioID,
        int IsTemp,
        enColProfileScenarioDetail10 SortColumn,
        bool SortAscending,
        int PageSize,
        int PageNum
        )
    {
        // GetServiceResult supplies the response object. If IsServiceResultError already reports a
        // problem, that result is returned untouched and no service call is made. Every method
        // below opens with this same pair.
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;
        try
        {
            CServiceDataEnumerable profileScenarioDetailS = new CServiceDataEnumerable();
            CEProfileScenarioDetail10s profileScenarioDetails = new CEProfileScenarioDetail10s();

            // The lookup is keyed on AuthUserID from the session, so only the signed-in user's
            // scenarios are listed. BasedOnScenarioID, IsTemp, sorting and paging are passed
            // through as received.
            profileScenarioDetails = CSCProfileScenarioDetail10.Instance().GetByForeignKey(
                AuthUserID,
                BasedOnScenarioID,
                IsTemp,
                SortColumn,
                SortAscending,
                PageSize,
                PageNum
                );

            // A null reply from the service becomes an empty collection, so the client receives an
            // empty list rather than null data.
            if (profileScenarioDetails == null) profileScenarioDetails = new CEProfileScenarioDetail10s();

            // The collection is wrapped in a CServiceDataEnumerable before it is placed in
            // result.Data.
            profileScenarioDetailS.SetValue(profileScenarioDetails);
            result.Data = profileScenarioDetailS;
        }
        catch (Exception ex)
        {
            // Any failure is written into the result by ConfigureExceptionResult, and the same
            // result object is still returned to the caller.
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }

    /// <summary>
    /// Loads one profile scenario, either by its id or, when the id is 0 and IsTemp is 1, the
    /// signed-in user's temp scenario.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileScenarioDetailGetByPrimaryKey(
        int ScenarioID,
        int IsTemp,
        bool DeepLoad
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;
        try
        {
            CEProfileScenarioDetail10 scenario = null;

            // A nonzero ScenarioID takes priority over IsTemp and is loaded directly with the
            // requested DeepLoad.
            if (ScenarioID != 0)
            {
                scenario = CSCProfileScenarioDetail10.Instance()
                            .GetByPrimaryKey(
                                ScenarioID,
                                DeepLoad
                            );
            }
            else if (IsTemp == 1 && AuthUserID != 0)
            {
                // With ScenarioID 0, IsTemp 1 and a signed-in user, this fetches page 1 with a
                // page size of 1. The page holds the user's temp scenarios under base scenario 0,
                // sorted by ScenarioID ascending, so the lowest id is picked. For example, if temp
                // scenarios 42 and 57 exist, 42 is used.
                CEProfileScenarioDetail10s temps = CSCProfileScenarioDetail10.Instance()
                                                    .GetByForeignKey(AuthUserID, 0, 1,
                                                        enColProfileScenarioDetail10.ScenarioID, true, 1, 1
                                                    );

                if (temps != null && temps.Any())
                {
                    // The match is reloaded by primary key so that DeepLoad is honoured, because
                    // the list call takes no DeepLoad flag.
                    scenario = CSCProfileScenarioDetail10.Instance()
                                .GetByPrimaryKey(
                                    temps.First().ScenarioID,
                                    DeepLoad
                                );
                }
            }

            // When nothing is found, an empty entity is returned instead of null. This covers an
            // unknown id, IsTemp other than 1, no signed-in user, or no temp scenario.
            if (scenario == null) scenario = new CEProfileScenarioDetail10();
            result.Data = scenario;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }

    /// <summary>
    /// Saves a profile scenario after checking that an existing scenario with that id belongs to
    /// the signed-in user.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileScenarioDetailSave(
        CEProfileScenarioDetail10_JSON ProfileScenarioDetail,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;
        try
        {
            // A ScenarioID of 0 is a new scenario and skips the ownership lookup.
            if (ProfileScenarioDetail.ScenarioID != 0)
            {
                CEProfileScenarioDetail10 existingScenario = CSCProfileScenarioDetail10.Instance()
                                                            .GetByPrimaryKey(ProfileScenarioDetail.ScenarioID);
                // If no record comes back for a nonzero id, the check passes and Save is still
                // called. For example, if scenario 10 belongs to user 3 and user 5 sends the
                // request, a CRequestValidationEx is thrown and the catch below turns it into the
                // error result.
                if (existingScenario != null && existingScenario.UserID != AuthUserID)
                {
                    throw (new CRequestValidationEx("The specified scenario cannot be saved."));
                }
            }

            // Save receives the application settings, the incoming _JSON entity, the literal
            // "save" and DeepSave. Whatever entity Save returns becomes the response data.
            result.Data = CSCProfileScenarioDetail10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                ProfileScenarioDetail,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            // Save failures here go through profileConfigureExceptionResult rather than
            // ConfigureExceptionResult. Every exception, including the ownership rejection above,
            // is therefore reported as a data-item conflict save result.
            profileConfigureExceptionResult(ex, result);
        }

        return result;
    }

    /// <summary>
    /// Method to delete a profile scenario.
    /// </summary>
    /// <param name="ScenarioID">The profile scenario to delete.</param>
    /// <returns>Whether or not the profile scenario was deleted.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileScenarioDetailDelete(int ScenarioID)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The record is loaded first so its id and owner can be checked before anything is
            // removed.
            CEProfileScenarioDetail10 profileScenarioDetail = CSCProfileScenarioDetail10.Instance()
                                                            .GetByPrimaryKey(ScenarioID);

            // Check for record and id; only delete a record and return 'true' if
            // the id is not default/0. Used to protect from GUI accidental deletes.
            if (profileScenarioDetail != null && profileScenarioDetail.ScenarioID != 0 &&
            // Only allow deleting records that have the same user id. This will
            // prevent malicious requests from allowing any user to delete another user's record.
                profileScenarioDetail.UserID == AuthUserID)
            {
                CSCProfileScenarioDetail10.Instance()
                    .Delete(CAppManager.AppSettings, profileScenarioDetail);
                // The result is true only when Delete was actually called. A missing record, an id
                // of 0 or another user's record returns false, with no error in the result.
                result.Data = true;
            }
            else
            {
                result.Data = false;
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the load or the delete are reported through
            // ConfigureExceptionResult, like the other profile read methods.
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }

    /// <summary>
    /// Builds the error response for scenario saves by delegating to
    /// ConfigureDataItemConflictSaveResult on the same result object.
    /// </summary>
    private void profileConfigureExceptionResult(Exception ex, CServiceResult result)
    {
        ConfigureDataItemConflictSaveResult(result);
    }
    #endregion
    #region AccessPlanMarketCost Methods

    /// <summary>
    /// Method to save a plan market cost.
    /// </summary>
    /// <param name="MarketCost">The plan market cost to save.</param>
    /// <param name="DeepSave">Whether or not to save related records.</param>
    /// <returns>The saved plan market cost.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanMarketCostSave(
        CEAccessPlanMarketCost10 MarketCost,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The cost is passed straight to the service client with no checks of its own.
            // Failures in this and the other plan methods are reported through
            // plannerConfigureExceptionResult.
            result.Data = CSCAccessPlanMarketCost10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                MarketCost,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }

    #endregion
    #region AccessPlanMarketCostCurrency Methods

    /// <summary>
    /// Method to save a plan market cost currency.
    /// </summary>
    /// <param name="MarketCostCurrency">The plan market cost currency to save.</param>
    /// <param name="DeepSave">Whether or not to save related records.</param>
    /// <returns>The saved plan market cost currency.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanMarketCostCurrencySave(
        CEAccessPlanMarketCostCurrency10 MarketCostCurrency,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // Plain pass-through save; the entity returned by Save is sent back as the result
            // data.
            result.Data = CSCAccessPlanMarketCostCurrency10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                MarketCostCurrency,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }

    #endregion
    #region AccessPlanPopulationDetail Methods

    /// <summary>
    /// Method to save a plan population detail.
    /// </summary>
    /// <param name="PopulationDetail">The plan population detail to save.</param>
    /// <param name="DeepSave">Whether or not to save related records.</param>
    /// <returns>The saved plan population detail.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPopulationDetailSave(
        CEAccessPlanPopulationDetail10 PopulationDetail,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // Single-record counterpart of AccessPlanPopulationDetailSaveAll below, with the same
            // arguments to Save.
            result.Data = CSCAccessPlanPopulationDetail10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                PopulationDetail,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }

    /// <summary>
    /// Method to save all plan population detail entries.
    /// </summary>
    /// <param name="PopulationDetails">The plan population detail to save.</param>
    /// <param name="DeepSave">Whether or not to save related records.</param>
    /// <returns>The saved plan population detail.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPopulationDetailSaveAll(
        CEAccessPlanPopulationDetail10[] PopulationDetails,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // Elements are saved one at a time in array order, and each slot is replaced by the
            // entity Save returns. If one save throws, the loop stops and later elements are not
            // saved, while saves already made stay made. A null array throws on Length and lands
            // in the catch.
            for (int i = 0; i < PopulationDetails.Length; i++)
            {
                PopulationDetails[i] = CSCAccessPlanPopulationDetail10.Instance()
                                    .Save(
                                        CAppManager.AppSettings,
                                        PopulationDetails[i],
                                        "save",
                                        DeepSave
                                    );
            }

            // The array now holds the returned entities in their original order. An empty array is
            // returned unchanged.
            result.Data = PopulationDetails;

        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }

    #endregion
    #region AccessPlanSituation Methods

    /// <summary>
    /// Method to save a plan situation.
    /// </summary>
    /// <param name="Situation">The plan situation to save.</param>
    /// <param name="DeepSave">Whether or not to save related records.</param>
    /// <returns>The saved plan situation.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanSituationSave(
        CEAccessPlanSituation10_JSON Situation,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The _JSON situation is handed to Save as-is, with no checks before it.
            result.Data = CSCAccessPlanSituation10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                Situation,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }
    #endregion
    #region AccessPlanUnmetNeed Methods

    /// <summary>
    /// Saves an unmet need, capping how many of one plan's unmet needs may be flagged for the
    /// summary.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanUnmetNeedSave(
        CEAccessPlanUnmetNeed10_JSON AccessPlanUnmetNeed,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The cap applies only when the item names a plan and has IncludeInSummary set.
            // Unflagged saves and items with AccessPlanID 0 skip it.
            if (AccessPlanUnmetNeed.AccessPlanID != 0 &&
                AccessPlanUnmetNeed.IncludeInSummary)
            {
                // Lists the plan's unmet needs, passing 0 and 1 as the other foreign-key
                // arguments. A null reply is treated as an empty list.
                var unmetNeeds = CSCAccessPlanUnmetNeed10.Instance()
                                    .GetByForeignKey(AccessPlanUnmetNeed.AccessPlanID, 0, 1);
                if (unmetNeeds == null) unmetNeeds = new CEAccessPlanUnmetNeed10s();

                // The limit is two. With exactly two entries listed, a save is rejected unless the
                // item is already one of them. For example, if ids 3 and 4 are listed, saving id 5
                // is refused, while saving id 4 again is allowed because it is already counted.
                if (unmetNeeds.Count == 2 &&
                    ! unmetNeeds.Any((o) => o.AccessPlanUnmetNeedID == AccessPlanUnmetNeed.AccessPlanUnmetNeedID))
                {
                    throw (new CRequestValidationEx("Max number of allowable unmet need items to be included has been reached."));
                }
            }

            result.Data = CSCAccessPlanUnmetNeed10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                AccessPlanUnmetNeed,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }

    /// <summary>
    /// Method to delete a plan unmet need.
    /// </summary>
    /// <param name="AccessPlanUnmetNeedID">The plan unmet need to delete.</param>
    /// <returns>True once the request has been handled.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanUnmetNeedDelete(
        int AccessPlanUnmetNeedID
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The record is loaded first so that only an existing, nonzero id is passed to Delete.
            CEAccessPlanUnmetNeed10 accessPlanUnmetNeed = CSCAccessPlanUnmetNeed10.Instance()
                                                            .GetByPrimaryKey(AccessPlanUnmetNeedID);

            // Check for record and id; only delete if the id is not default/0. Used to
            // protect from GUI accidental deletes.
            if (accessPlanUnmetNeed != null && accessPlanUnmetNeed.AccessPlanUnmetNeedID != 0)
            {
                CSCAccessPlanUnmetNeed10.Instance()
                    .Delete(CAppManager.AppSettings, accessPlanUnmetNeed);
            }

            // The result is true whenever no exception occurs, even if nothing was deleted because
            // the record was missing or its id was 0.
            result.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }
        return result;
    }

    #endregion
    #region AccessPlanMarketNote Methods

    /// <summary>
    /// Method to retrieve the market note of a plan.
    /// </summary>
    /// <param name="PlanID">The plan ID.</param>
    /// <param name="DeepLoad">Whether or not to load related records.</param>
    /// <returns>The plan market note.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanMarketNoteGetByPrimaryKey(
        int PlanID,
        bool DeepLoad
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The note is looked up with PlanID as its primary key, so each plan has at most one
            // market note.
            CEAccessPlanMarketNote10 accessPlanMarketNote = CSCAccessPlanMarketNote10.Instance().GetByPrimaryKey(PlanID, DeepLoad);

            // Check for record and create one if it doesn't exist.
            if (accessPlanMarketNote == null) accessPlanMarketNote = new CEAccessPlanMarketNote10();

            // A missing note has just been replaced by a new empty entity, so the client always
            // receives an object it can fill in and save.
            result.Data = accessPlanMarketNote;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }

    /// <summary>
    /// Method to save a plan market note.
    /// </summary>
    /// <param name="MarketNote">The plan market note to save.</param>
    /// <param name="DeepSave">Whether or not to save related records.</param>
    /// <returns>The saved plan market note.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanMarketNoteSave(
        CEAccessPlanMarketNote10 MarketNote,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // Plain pass-through save of the note, with no checks first.
            result.Data = CSCAccessPlanMarketNote10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                MarketNote,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }

    #endregion
    #region AccessPlanPriceRbmAccess Methods

    /// <summary>
    /// Saves a price reimbursement access row after two checks: its product must be unique within
    /// the plan, and at most two rows per plan may be included in the summary.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPriceRbmAccessSave(
        CEAccessPlanPriceRbmAccess10_JSON PriceRbmAccess,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The uniqueness check runs only when the row names a plan and a nonzero product.
            if (PriceRbmAccess.AccessPlanID != 0 &&
                PriceRbmAccess.ProductID.HasValue &&
                PriceRbmAccess.ProductID.HasValue &&
                PriceRbmAccess.ProductID != 0
                )
            {
                // Lists the plan's rows for this product, passing -1 as the third foreign-key
                // argument.
                var productAccesses = CSCAccessPlanPriceRbmAccess10.Instance()
                                    .GetByForeignKey(
                                        PriceRbmAccess.AccessPlanID,
                                        PriceRbmAccess.ProductID,
                                        -1
                                    );

                // Any listed row with a different PriceRbmAccessID means the product is already
                // taken. An incoming row with id 0 is therefore blocked by any existing row for
                // the product. Re-saving an existing row is allowed when it is the only match,
                // because it matches only itself.
                if (productAccesses != null && productAccesses.Any((o) =>
                            o.PriceRbmAccessID != PriceRbmAccess.PriceRbmAccessID
                ))
                {
                    throw (new CRequestValidationEx("Product specified already exists."));
                }
            }

            // This is the same summary cap as for unmet needs, and it runs only for rows flagged
            // IncludeInSummary that name a plan.
            if (PriceRbmAccess.AccessPlanID != 0 &&
                PriceRbmAccess.IncludeInSummary)
            {
                // The included rows are listed with 0 and 1 as the other foreign-key arguments. A
                // null reply becomes an empty collection so Count and Any can be used.
                var accessRbms = CSCAccessPlanPriceRbmAccess10.Instance()
                                    .GetByForeignKey(PriceRbmAccess.AccessPlanID, 0, 1);
                if (accessRbms == null) accessRbms = new CEAccessPlanPriceRbmAccess10s();

                // With exactly two rows listed, only a row already among them may be saved. For
                // example, if ids 8 and 9 are listed, a new row or id 12 is refused, while id 9
                // goes through.
                if (accessRbms.Count == 2 &&
                    ! accessRbms.Any((o) => o.PriceRbmAccessID == PriceRbmAccess.PriceRbmAccessID))
                {
                    throw (new CRequestValidationEx("Max number of allowable price reimbursement access items to be included has been reached."));
                }
            }

            result.Data = CSCAccessPlanPriceRbmAccess10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                PriceRbmAccess,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }

    /// <summary>
    /// Method to delete an access plan price reimbursement access.
    /// </summary>
    /// <param name="AccessPlanPriceRbmAccessID">The access plan price reimbursement access to delete.</param>
    /// <returns>True once the request has been handled.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPriceRbmAccessDelete(int AccessPlanPriceRbmAccessID)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The row is loaded by the given id before any delete takes place.
            CEAccessPlanPriceRbmAccess10 priceRbmAccess = CSCAccessPlanPriceRbmAccess10.Instance()
                                            .GetByPrimaryKey(AccessPlanPriceRbmAccessID);

            // Check for record and id; only delete if the id is not default/0. Used to
            // protect from GUI accidental deletes.
            if (priceRbmAccess.PriceRbmAccessID != 0)
            {
                // Delete runs only for a record with a nonzero id. The result is still true when
                // it does not run.
                CSCAccessPlanPriceRbmAccess10.Instance()
                    .Delete(CAppManager.AppSettings, priceRbmAccess);
            }

            result.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }
    #endregion
    #region AccessPlanPriceGuideline Methods

    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPriceGuidelineSave(
        CEAccessPlanPriceGuideline10_JSON PriceGuideline,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // Plain pass-through save of the price guideline.
            result.Data = CSCAccessPlanPriceGuideline10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                PriceGuideline,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }

    /// <summary>
    /// Method to delete an access plan price guideline.
    /// </summary>
    /// <param name="AccessPlanPriceGuidelineID">The access plan price guideline to delete.</param>
    /// <returns>True once the request has been handled.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPriceGuidelineDelete(
        int AccessPlanPriceGuidelineID
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The guideline is loaded first so its id can be checked before deleting.
            CEAccessPlanPriceGuideline10 priceGuideline = CSCAccessPlanPriceGuideline10.Instance()
                                                            .GetByPrimaryKey(AccessPlanPriceGuidelineID);

            // Only delete if the id is not default/0.
            if (priceGuideline.PriceGuidelineID != 0)
            {
                // Only a record with a nonzero PriceGuidelineID is deleted.
                CSCAccessPlanPriceGuideline10.Instance()
                    .Delete(CAppManager.AppSettings, priceGuideline);
            }

            // The result is true whenever no exception occurs, whether or not a delete happened.
            result.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }
    #endregion
    #region AccessPlanRiskCategory Methods

    /// <summary>
    /// Saves a risk category. When the save is part of a full access plan save, a new category is
    /// given one blank risk.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanRiskCategorySave(
        CEAccessPlanRiskCategory10_JSON RiskCategory,
        bool DeepSave,
        bool IsAccessPlanSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // Any time a Risk Category is added as a part of the Access Plan save,
            // add a Risk as well. The new Risk will be saved as a part of the
            // Access Plan save (passing 'true' to the 'DeepSave' parameter).
            if (IsAccessPlanSave && RiskCategory.RiskCategoryID == 0)
            {
                // The seeded risk has an empty Issue and no probability type, so a new category
                // starts with exactly one entry. AccessPlanRiskDelete refuses to remove a
                // category's last risk, so the category keeps at least one.
                CEAccessPlanRisk10s accessPlanRisks = new CEAccessPlanRisk10s();
                accessPlanRisks.Add(new CEAccessPlanRisk10(){
                    Issue = "",
                    ProbabilityTypeID = null
                });
                ((CEAccessPlanRiskCategory10)RiskCategory).PlanRisks = accessPlanRisks.ToArray();
                // DeepSave is forced to true so the seeded risk is written together with the
                // category, whatever the caller passed. For example, with IsAccessPlanSave true,
                // RiskCategoryID 0 and DeepSave false, one blank risk is added and saved deeply.
                // An existing category, such as id 12, is saved unchanged with the caller's
                // DeepSave.
                DeepSave = true;
            }

            result.Data = CSCAccessPlanRiskCategory10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                RiskCategory,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }

    /// <summary>
    /// Method to delete an access plan risk category.
    /// </summary>
    /// <param name="AccessPlanRiskCategoryID">The access plan risk category to delete.</param>
    /// <returns>True once the request has been handled.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanRiskCategoryDelete(
        int AccessPlanRiskCategoryID
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The category is loaded so its id can be checked. The delete path does not count the
            // risks inside it.
            CEAccessPlanRiskCategory10 riskCategory = CSCAccessPlanRiskCategory10.Instance()
                                                            .GetByPrimaryKey(AccessPlanRiskCategoryID);
            // Only delete if the id is not default/0.
            if (riskCategory.RiskCategoryID != 0)
            {
                // Only a nonzero RiskCategoryID is deleted. Deleting the whole category is how a
                // user removes its last remaining risk.
                CSCAccessPlanRiskCategory10.Instance()
                    .Delete(CAppManager.AppSettings, riskCategory);
            }

            // The result is true whenever no exception occurs, including when nothing was deleted.
            result.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }
    #endregion
    #region AccessPlanRisk Methods

    /// <summary>
    /// Saves a risk, allowing at most five risks in one category when a new risk is added.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanRiskSave(
        CEAccessPlanRisk10_JSON Risk,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The cap applies only to new risks (RiskID 0) that name a category. Edits to existing
            // risks are never counted against it.
            if (Risk.RiskID == 0 && Risk.RiskCategoryID != 0)
            {
                // Lists the category's risks sorted by RiskID ascending, passing 0 for the other
                // foreign-key arguments and for page size and page number.
                var accessPlanRisks = CSCAccessPlanRisk10.Instance()
                                            .GetByForeignKey(
                                                Risk.RiskCategoryID,
                                                0,
                                                0,
                                                enColAccessPlanRisk10.RiskID,
                                                true,
                                                0,
                                                0
                                            );

                int maxItemsPerRiskCategory = 5;
                // A new risk is rejected when exactly five are listed. For example, with four
                // existing risks the fifth is saved; with five, a sixth is refused with a message
                // showing "max 5".
                if (accessPlanRisks.Count == maxItemsPerRiskCategory) {
                    throw (new CRequestValidationEx(
                        string.Format("Max number of items per Risk Category has been reached (max {0}).", maxItemsPerRiskCategory)
                    ));
                }
            }

            result.Data = CSCAccessPlanRisk10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                Risk,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }

    /// <summary>
    /// Method to delete an access plan risk.
    /// </summary>
    /// <param name="AccessPlanRiskID">The access plan risk to delete.</param>
    /// <returns>True once the request has been handled.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanRiskDelete(
        int AccessPlanRiskID
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // The risk is loaded to find its category before deciding whether it may be removed.
            CEAccessPlanRisk10 _planRisk = CSCAccessPlanRisk10.Instance()
                                                            .GetByPrimaryKey(AccessPlanRiskID);

            // Only delete if the id is not default/0.
            if (_planRisk.RiskID != 0 && _planRisk.RiskCategoryID != 0)
            {
                // Reads at most two of the category's risks (page size 2, page 1), sorted by
                // RiskID. That is enough to tell whether another risk exists besides this one.
                var accessPlanRisks = CSCAccessPlanRisk10.Instance()
                                            .GetByForeignKey(
                                                _planRisk.RiskCategoryID,
                                                0,
                                                0,
                                                enColAccessPlanRisk10.RiskID,
                                                true,
                                                2,
                                                1
                                            );

                // The two listed ids are distinct, so when the category has two or more risks, at
                // least one of them differs from the target. For example, with risks 7 and 9,
                // deleting 7 succeeds because 9 differs. With only risk 7, nothing differs and the
                // request is refused.
                if (accessPlanRisks.Any((o) => o.RiskID != _planRisk.RiskID))
                {
                    CSCAccessPlanRisk10.Instance()
                        .Delete(CAppManager.AppSettings, _planRisk);
                }
                else
                {
                    // Must not remove the last planRisk. This will support the Risk Category
                    // always having at least one entry. In such a case, the user should
                    // be able to delete the Risk Category first.
                    throw (new CRequestValidationEx("Cannot remove the selected item for the Risk Category; the Risk Category must have at least one entry."));
                }
            }

            // The result is true after a delete, and also when the loaded risk or its category id
            // is 0 and nothing is attempted. A refusal reaches the catch instead.
            result.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }
    #endregion
    #region AccessPlanMarketAccessOverview Methods

    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanMarketAccessOverviewSave(
        CEAccessPlanMarketAccessOverview10_JSON MarketAccessOverview,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // Plain pass-through save of the market access overview, with no checks first.
            result.Data = CSCAccessPlanMarketAccessOverview10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                MarketAccessOverview,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }

    #endregion
    #region AccessPlanAmbitionPrice Methods

    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanAmbitionPriceSave(
        CEAccessPlanAmbitionPrice10 AccessPlanAmbitionPrice,
        bool DeepSave
        )
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            // Plain pass-through save of the ambition price; the entity returned by Save becomes
            // the result data.
            result.Data = CSCAccessPlanAmbitionPrice10.Instance()
                            .Save(
                                CAppManager.AppSettings,
                                AccessPlanAmbitionPrice,
                                "save",
                                DeepSave
                            );
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, result);
        }

        return result;
    }
    #endregion
}
