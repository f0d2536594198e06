/*
 * Exposes session-enabled ASMX web methods that save, and for some entity kinds delete, the
 * records attached to an access plan, plus one paged lookup of evidence types. Every method
 * follows the same path: it takes a result object from GetServiceResult, returns it untouched if
 * IsServiceResultError flags it, and otherwise calls the matching client singleton's Save, Delete
 * or GetByForeignKey and stores the outcome in the result's Data. Exceptions raised inside each
 * try block are handed, together with that result object, to plannerConfigureExceptionResult, or
 * to ConfigureExceptionResult in the evidence-type lookup. Three save methods first enforce a
 * per-plan cap on items flagged IncludeInSummary before anything is written.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using Project10.Service.Client;
using Project10.Business.Entities;
using Welravia.Library;
using WebApplication.Base;

using Project10.Service.Client.Generated;
using Base.Business.Entities;
using Base.Service.Client;

public partial class ws10 : CBaseWebService
{

    #region Generated Service Methods

    #region CEAccessPlanAmbitionAccess10
    /// <summary>
    /// Saves an ambition-access entity with no extra checks. DeepSave is passed to the client
    /// unchanged, and every Save call in this file also passes the application settings from
    /// CAppManager and the literal "save".
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanAmbitionAccessSave(CEAccessPlanAmbitionAccess10 AccessPlanAmbitionAccess, bool DeepSave)
    {
        // The result object is fetched before any work so that the early return, the success path
        // and the catch block all use the same instance the caller receives.
        CServiceResult lobjServiceResult = GetServiceResult();
        // When the result already reports an error, the method returns at once and no data-layer
        // call is made.
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            // Whatever Save returns becomes the payload as is. The evidence-type lookup is the
            // only method here that wraps its data first.
            lobjServiceResult.Data = CSCAccessPlanAmbitionAccess10.Instance().Save(CAppManager.AppSettings, AccessPlanAmbitionAccess, "save", DeepSave);
        }
        catch (Exception ex)
        {
            // Any exception from Save is handed to plannerConfigureExceptionResult along with the
            // result object rather than being caught and dropped here.
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanAmbitionReimbursement10
    /// <summary>
    /// Same save path as the ambition-access method, for reimbursement entities; it has no summary
    /// cap, and this file has no delete method for them.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanAmbitionReimbursementSave(CEAccessPlanAmbitionReimbursement10 AccessPlanAmbitionReimbursement, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            // The entity type here is the plain entity rather than a _JSON variant, like the other
            // cap-free single-operation saves below.
            lobjServiceResult.Data = CSCAccessPlanAmbitionReimbursement10.Instance().Save(CAppManager.AppSettings, AccessPlanAmbitionReimbursement, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanStrategy10
    /// <summary>
    /// Saves a strategy from its JSON form. It first limits how many strategies of one plan may be
    /// included in the summary to two.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStrategySave(CEAccessPlanStrategy10_JSON AccessPlanStrategy, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            // The cap applies only when the strategy belongs to a plan, meaning AccessPlanID is
            // not 0, and is itself flagged IncludeInSummary. A zero plan ID or a cleared flag
            // skips straight to Save.
            if (AccessPlanStrategy.AccessPlanID != 0 && AccessPlanStrategy.IncludeInSummary)
            {
                // Rows are fetched by plan ID with a further argument of 1. A null result becomes
                // an empty collection, so the Count and Any checks below never see null and an
                // empty set always passes.
                var accessPlanStrategies = CSCAccessPlanStrategy10.Instance().GetByForeignKey(AccessPlanStrategy.AccessPlanID, 1) ??
                                new CEAccessPlanStrategy10s();

                // Example: the query returns strategies 7 and 9 and the incoming StrategyID is 12.
                // The count is 2 and 12 is not among them, so the save is rejected. An incoming
                // StrategyID of 9 matches a returned row and passes, so an already included
                // strategy can still be re-saved.
                if (accessPlanStrategies.Count == 2 && !accessPlanStrategies.Any(o => o.StrategyID == AccessPlanStrategy.StrategyID))
                {
                    // The validation exception is thrown inside the try block, so it reaches the
                    // same catch as data-layer failures and goes to
                    // plannerConfigureExceptionResult.
                    throw new CRequestValidationEx("Max number of allowable strategy items to be included has been reached.");
                }
            }

            lobjServiceResult.Data = CSCAccessPlanStrategy10.Instance().Save(CAppManager.AppSettings, AccessPlanStrategy, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }

    /// <summary>
    /// Deletes a strategy by loading it first. The loaded entity, not the raw ID, is what gets
    /// passed to Delete.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStrategyDelete(int AccessPlanStrategyID)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            CEAccessPlanStrategy10 lobjEntity = CSCAccessPlanStrategy10.Instance().GetByPrimaryKey(AccessPlanStrategyID);
            // A StrategyID of 0 on the loaded entity is treated as "no matching row", and the
            // delete call is skipped.
            if (lobjEntity.StrategyID != 0)
            {
                CSCAccessPlanStrategy10.Instance().Delete(CAppManager.AppSettings, lobjEntity);
            }
            // Data is set to true whether or not a row was removed, so an unknown ID also reports
            // true.
            lobjServiceResult.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }
        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanValueMessage10
    /// <summary>
    /// Value messages follow the strategy pattern, but the summary cap is one item per plan instead
    /// of two.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanValueMessageSave(CEAccessPlanValueMessage10_JSON AccessPlanValueMessage, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            // As with strategies, the cap is skipped when AccessPlanID is 0 or IncludeInSummary is
            // false.
            if (AccessPlanValueMessage.AccessPlanID != 0 && AccessPlanValueMessage.IncludeInSummary)
            {
                // The lookup passes the plan ID, four zeros and a 1. A null result is replaced
                // with an empty collection so the checks below always have a list.
                var accessPlanValueMessages = CSCAccessPlanValueMessage10.Instance().GetByForeignKey(AccessPlanValueMessage.AccessPlanID, 0, 0, 0, 0, 1) ??
                                new CEAccessPlanValueMessage10s();

                // With a cap of one: if the plan already has message 5 included and the incoming
                // ValueMessageID is 5, the save goes ahead. Any other ID is rejected, and with no
                // rows returned the count is 0, so the save always proceeds.
                if (accessPlanValueMessages.Count == 1 && !accessPlanValueMessages.Any(o => o.ValueMessageID == AccessPlanValueMessage.ValueMessageID))
                {
                    // Thrown inside the try block, so it is reported through
                    // plannerConfigureExceptionResult like any other failure.
                    throw new CRequestValidationEx("Max number of allowable value message items to be included has been reached.");
                }
            }
            
            lobjServiceResult.Data = CSCAccessPlanValueMessage10.Instance().Save(CAppManager.AppSettings, AccessPlanValueMessage, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }

    /// <summary>
    /// Loads the value message by primary key before deleting, following the same shape as the
    /// strategy delete.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanValueMessageDelete(int AccessPlanValueMessageID)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            CEAccessPlanValueMessage10 lobjEntity = CSCAccessPlanValueMessage10.Instance().GetByPrimaryKey(AccessPlanValueMessageID);
            // A ValueMessageID of 0 on the loaded entity means nothing is deleted.
            if (lobjEntity.ValueMessageID != 0)
            {
                CSCAccessPlanValueMessage10.Instance().Delete(CAppManager.AppSettings, lobjEntity);
            }
            // Set to true whether the delete ran or was skipped.
            lobjServiceResult.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }
        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanPeriodScenario10
    /// <summary>
    /// Period scenarios are saved without any summary cap.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPeriodScenarioSave(CEAccessPlanPeriodScenario10_JSON AccessPlanPeriodScenario, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanPeriodScenario10.Instance().Save(CAppManager.AppSettings, AccessPlanPeriodScenario, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }

    /// <summary>
    /// Deletes a period scenario by ID through a load-then-delete sequence.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPeriodScenarioDelete(int AccessPlanPeriodScenarioID)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            CEAccessPlanPeriodScenario10 lobjEntity = CSCAccessPlanPeriodScenario10.Instance().GetByPrimaryKey(AccessPlanPeriodScenarioID);
            // The existence check reads PlanPeriodScenarioID, whose name differs from the method's
            // parameter name. Zero still means the delete is skipped.
            if (lobjEntity.PlanPeriodScenarioID != 0)
            {
                CSCAccessPlanPeriodScenario10.Instance().Delete(CAppManager.AppSettings, lobjEntity);
            }
            lobjServiceResult.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }
        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanPeriodTimeline10
    /// <summary>
    /// Timeline saves take the plain entity type and pass it straight to the client.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPeriodTimelineSave(CEAccessPlanPeriodTimeline10 AccessPlanPeriodTimeline, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanPeriodTimeline10.Instance().Save(CAppManager.AppSettings, AccessPlanPeriodTimeline, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }
  #endregion

  #region CEEvidenceType10
    /// <summary>
    /// Returns one page of evidence types ordered by SortColumn, ascending when SortAscending is
    /// true. PageSize and PageNum go to the client unchanged, and no plan or parent ID is involved
    /// despite the method name.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult EvidenceTypeGetByForeignKey(enColEvidenceType10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            var lobjServiceData = new CServiceDataEnumerable();
            // The collection created here is immediately replaced by the client's result. The null
            // check that follows is what guarantees a non-null list.
            CEEvidenceType10s lobjEntities = new CEEvidenceType10s();
            lobjEntities = CSCEvidenceType10.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);
            // A null from the client becomes an empty collection, so callers get an empty list
            // rather than null Data.
            if (lobjEntities == null)
            {
                lobjEntities = new CEEvidenceType10s();
            }
            // The list is wrapped in CServiceDataEnumerable before it becomes Data, so callers of
            // this method receive the wrapper rather than the bare collection that the save
            // methods return.
            lobjServiceData.SetValue(lobjEntities);
            lobjServiceResult.Data = lobjServiceData;
        }
        catch (Exception ex)
        {
            // This is the only method in the file that routes errors to ConfigureExceptionResult,
            // passing two false flags, instead of plannerConfigureExceptionResult.
            ConfigureExceptionResult(ex, lobjServiceResult, false, false);
        }

        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanStrategyEvidence10
    /// <summary>
    /// Strategy evidence is saved from its JSON form with no cap check.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStrategyEvidenceSave(CEAccessPlanStrategyEvidence10_JSON AccessPlanStrategyEvidence, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanStrategyEvidence10.Instance().Save(CAppManager.AppSettings, AccessPlanStrategyEvidence, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }

    /// <summary>
    /// Deletes strategy evidence by ID after loading it.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStrategyEvidenceDelete(int AccessPlanStrategyEvidenceID)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            CEAccessPlanStrategyEvidence10 lobjEntity = CSCAccessPlanStrategyEvidence10.Instance().GetByPrimaryKey(AccessPlanStrategyEvidenceID);
            // A StrategyEvidenceID of 0 on the loaded entity skips the delete, but Data is still
            // set to true below.
            if (lobjEntity.StrategyEvidenceID != 0)
            {
                CSCAccessPlanStrategyEvidence10.Instance().Delete(CAppManager.AppSettings, lobjEntity);
            }
            lobjServiceResult.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }
        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanStrategyEvidenceDetail10
    /// <summary>
    /// Evidence detail rows are saved as plain entities; this file has no delete method for them.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStrategyEvidenceDetailSave(CEAccessPlanStrategyEvidenceDetail10 AccessPlanStrategyEvidenceDetail, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanStrategyEvidenceDetail10.Instance().Save(CAppManager.AppSettings, AccessPlanStrategyEvidenceDetail, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanStrategyEvidenceMarket10
    /// <summary>
    /// Saves evidence market rows with the same plain save path and no validation of its own.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStrategyEvidenceMarketSave(CEAccessPlanStrategyEvidenceMarket10 AccessPlanStrategyEvidenceMarket, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanStrategyEvidenceMarket10.Instance().Save(CAppManager.AppSettings, AccessPlanStrategyEvidenceMarket, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanStrategyPrice10
    /// <summary>
    /// Saves strategy price rows with the same plain save path; this file has no delete method for
    /// them.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStrategyPriceSave(CEAccessPlanStrategyPrice10 AccessPlanStrategyPrice, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanStrategyPrice10.Instance().Save(CAppManager.AppSettings, AccessPlanStrategyPrice, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanLocalMilestone10
    /// <summary>
    /// Local milestones are saved from their JSON form without a summary cap.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanLocalMilestoneSave(CEAccessPlanLocalMilestone10_JSON AccessPlanLocalMilestone, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanLocalMilestone10.Instance().Save(CAppManager.AppSettings, AccessPlanLocalMilestone, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }

    /// <summary>
    /// Deletes a local milestone by ID using the load-then-delete sequence.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanLocalMilestoneDelete(int AccessPlanLocalMilestoneID)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            CEAccessPlanLocalMilestone10 lobjEntity = CSCAccessPlanLocalMilestone10.Instance().GetByPrimaryKey(AccessPlanLocalMilestoneID);
            // A LocalMilestoneID of 0 means no row was found and nothing is deleted.
            if (lobjEntity.LocalMilestoneID != 0)
            {
                CSCAccessPlanLocalMilestone10.Instance().Delete(CAppManager.AppSettings, lobjEntity);
            }
            lobjServiceResult.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }
        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanPriceRbmTimeline10
    /// <summary>
    /// Price RBM timelines are saved as plain entities with no delete method in this file.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPriceRbmTimelineSave(CEAccessPlanPriceRbmTimeline10 AccessPlanPriceRbmTimeline, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanPriceRbmTimeline10.Instance().Save(CAppManager.AppSettings, AccessPlanPriceRbmTimeline, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanPriceRbmMilestone10
    /// <summary>
    /// Price RBM milestones are saved from their JSON form without a summary cap.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPriceRbmMilestoneSave(CEAccessPlanPriceRbmMilestone10_JSON AccessPlanPriceRbmMilestone, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanPriceRbmMilestone10.Instance().Save(CAppManager.AppSettings, AccessPlanPriceRbmMilestone, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }

    /// <summary>
    /// Deletes a price RBM milestone through the shared load-then-delete sequence.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPriceRbmMilestoneDelete(int AccessPlanPriceRbmMilestoneID)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            CEAccessPlanPriceRbmMilestone10 lobjEntity = CSCAccessPlanPriceRbmMilestone10.Instance().GetByPrimaryKey(AccessPlanPriceRbmMilestoneID);
            // Zero in PriceRbmMilestoneID skips the delete.
            if (lobjEntity.PriceRbmMilestoneID != 0)
            {
                CSCAccessPlanPriceRbmMilestone10.Instance().Delete(CAppManager.AppSettings, lobjEntity);
            }
            lobjServiceResult.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }
        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanActionMilestone10
    /// <summary>
    /// Action milestones carry the largest summary cap in this file: three per plan.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanActionMilestoneSave(CEAccessPlanActionMilestone10_JSON AccessPlanActionMilestone, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            // The cap check runs only for a nonzero AccessPlanID with IncludeInSummary set.
            if (AccessPlanActionMilestone.AccessPlanID != 0 && AccessPlanActionMilestone.IncludeInSummary)
            {
                // The lookup passes the plan ID, two zeros and a 1. A null result is replaced with
                // an empty collection.
                var accessPlanActionMilestones = CSCAccessPlanActionMilestone10.Instance().GetByForeignKey(AccessPlanActionMilestone.AccessPlanID, 0, 0, 1) ??
                                new CEAccessPlanActionMilestone10s();

                // Example: milestones 3, 4 and 8 are returned. An incoming ActionMilestoneID of 4
                // passes because it is already among them, while 11 is rejected because the count
                // is 3 and it matches none.
                if (accessPlanActionMilestones.Count == 3 && !accessPlanActionMilestones.Any(o => o.ActionMilestoneID == AccessPlanActionMilestone.ActionMilestoneID))
                {
                    // Thrown inside the try block, so it is reported through
                    // plannerConfigureExceptionResult rather than escaping as a raw exception.
                    throw new CRequestValidationEx("Max number of allowable action milestone items to be included has been reached.");
                }
            }
            
            lobjServiceResult.Data = CSCAccessPlanActionMilestone10.Instance().Save(CAppManager.AppSettings, AccessPlanActionMilestone, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }

    /// <summary>
    /// Deletes an action milestone by ID. The cap plays no part in deletion.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanActionMilestoneDelete(int AccessPlanActionMilestoneID)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            CEAccessPlanActionMilestone10 lobjEntity = CSCAccessPlanActionMilestone10.Instance().GetByPrimaryKey(AccessPlanActionMilestoneID);
            // An ActionMilestoneID of 0 on the loaded entity means the delete call is skipped.
            if (lobjEntity.ActionMilestoneID != 0)
            {
                CSCAccessPlanActionMilestone10.Instance().Delete(CAppManager.AppSettings, lobjEntity);
            }
            lobjServiceResult.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }
        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanStakeholderMilestone10
    /// <summary>
    /// Stakeholder milestones are saved from their JSON form with no summary cap, unlike action
    /// milestones.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStakeholderMilestoneSave(CEAccessPlanStakeholderMilestone10_JSON AccessPlanStakeholderMilestone, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanStakeholderMilestone10.Instance().Save(CAppManager.AppSettings, AccessPlanStakeholderMilestone, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }

    /// <summary>
    /// Deletes a stakeholder milestone by ID after loading it.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStakeholderMilestoneDelete(int AccessPlanStakeholderMilestoneID)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            CEAccessPlanStakeholderMilestone10 lobjEntity = CSCAccessPlanStakeholderMilestone10.Instance().GetByPrimaryKey(AccessPlanStakeholderMilestoneID);
            // A StakeholderMilestoneID of 0 skips the delete, and the method still returns true in
            // Data.
            if (lobjEntity.StakeholderMilestoneID != 0)
            {
                CSCAccessPlanStakeholderMilestone10.Instance().Delete(CAppManager.AppSettings, lobjEntity);
            }
            lobjServiceResult.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }
        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanReview10
    /// <summary>
    /// Plan reviews are saved as plain entities with no validation of their own and no delete
    /// method here.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanReviewSave(CEAccessPlanReview10 AccessPlanReview, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanReview10.Instance().Save(CAppManager.AppSettings, AccessPlanReview, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }
  #endregion

  #region CEAccessPlanLineExtension10
    /// <summary>
    /// Line extensions are saved the same way. Like every save method in this file, Data holds
    /// whatever the client's Save returns.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanLineExtensionSave(CEAccessPlanLineExtension10 AccessPlanLineExtension, bool DeepSave)
    {
        CServiceResult lobjServiceResult = GetServiceResult();
        if (IsServiceResultError(lobjServiceResult))
        {
            return lobjServiceResult;
        }

        try
        {
            lobjServiceResult.Data = CSCAccessPlanLineExtension10.Instance().Save(CAppManager.AppSettings, AccessPlanLineExtension, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lobjServiceResult);
        }

        return lobjServiceResult;
    }
  #endregion


  #endregion
}
