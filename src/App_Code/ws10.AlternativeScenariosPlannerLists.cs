/*
 * Exposes session-enabled web methods on the partial ws10 service. They save and delete planner
 * records (evidence references, payer milestones, alternative period scenarios and timelines),
 * page through plan reviewers, and return planner lookup lists. Each method gets a result from
 * GetServiceResult, returns it at once if it already carries an error, then makes one
 * service-client or ProjectHandler call inside try and puts the outcome in Data. Saves and deletes
 * send exceptions through plannerConfigureExceptionResult, while list reads use
 * ConfigureExceptionResult with both flags false. List reads replace a null collection with an
 * empty one before wrapping it in CServiceDataEnumerable, so callers always receive a list object.
 */
using System;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using Base.Business.DataAccess;
using Base.Business.DataAccess.DbCacheProvider;
using Base.Business.Utils;
using Welravia.Web.Base;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Base.Service.Client;
using System.DirectoryServices.AccountManagement;
using Model.Base;
using Aspose.Words.Drawing;
using System.Data.SqlClient;
using Project969.Business.Entities;
using Project969.Service.Client;
using Project1024.Business.Entities;
using Project1024.Service.Client;
using Project10.Business.Entities;
using Project10.Service.Client;
using Project10.Service.Client.Generated;

public partial class ws10 : CBaseWebService
{
    /// <summary>
    /// Saves an evidence reference that arrives as the JSON type and is cast to the entity type for
    /// the client. The "save" string and DeepSave go to Save unchanged, and whatever Save returns
    /// becomes Data.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStrategyEvidenceReferenceSave(CEAccessPlanStrategyEvidenceReference10_JSON PlanStrategyEvidenceReference, bool DeepSave)
    {
        // GetServiceResult must run before any work, and an error already on it ends the call with
        // that result. Every method in this class starts the same way.
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            lResult.Data = ((CSCAccessPlanStrategyEvidenceReference10Base)CSCAccessPlanStrategyEvidenceReference10.Instance()).Save(CAppManager.AppSettings, (CEAccessPlanStrategyEvidenceReference10)PlanStrategyEvidenceReference, "save", DeepSave);
        }
        catch (Exception ex)
        {
            // Any exception from the cast or the Save is recorded on lResult instead of
            // propagating, so the caller always gets a CServiceResult back.
            plannerConfigureExceptionResult(ex, lResult);
        }

        return lResult;
    }

    /// <summary>
    /// Deletes by loading the record first rather than deleting by ID directly, so the client
    /// Delete receives a full entity.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStrategyEvidenceReferenceDelete(int ReferenceID)
    {
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            CEAccessPlanStrategyEvidenceReference10 lEntity = ((CSCAccessPlanStrategyEvidenceReference10Base)CSCAccessPlanStrategyEvidenceReference10.Instance()).GetByPrimaryKey(ReferenceID);
            // A loaded entity whose ReferenceID is 0 is treated as not found and the delete is
            // skipped. A null entity would throw here and be reported through the catch below.
            if (lEntity.ReferenceID != 0)
            {
                ((CSCAccessPlanStrategyEvidenceReference10Base)CSCAccessPlanStrategyEvidenceReference10.Instance()).Delete(CAppManager.AppSettings, lEntity);
            }
            // Data is true whether or not a delete happened, so the caller cannot tell a skipped
            // delete from a real one.
            lResult.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lResult);
        }

        return lResult;
    }

    /// <summary>
    /// Unlike the JSON-typed saves, this one takes the entity type directly, so no cast is needed
    /// before Save.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanPayerMilestoneSave(CEAccessPlanPayerMilestone10 AccessPlanPayerMilestone, bool DeepSave)
    {
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            lResult.Data = ((CSCAccessPlanPayerMilestone10Base)CSCAccessPlanPayerMilestone10.Instance()).Save(CAppManager.AppSettings, AccessPlanPayerMilestone, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lResult);
        }

        return lResult;
    }

    /// <summary>
    /// Returns one page of reviewers filtered by plan, status and reviewer type. The sort column,
    /// direction, page size and page number are passed to the client exactly as received.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanReviewerGetByForeignKey(int AccessPlanID, int StatusID, int PlanReviewerTypeID, enColAccessPlanReviewer10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            CServiceDataEnumerable lRetData = new CServiceDataEnumerable();
            // This empty collection is overwritten by the GetByForeignKey result on the next step;
            // only the null check below keeps an empty list.
            CEAccessPlanReviewer10s lData = new CEAccessPlanReviewer10s();

            lData = ((CSCAccessPlanReviewer10Base)CSCAccessPlanReviewer10.Instance()).GetByForeignKey(AccessPlanID, StatusID, PlanReviewerTypeID, SortColumn, SortAscending, PageSize, PageNum);
            // A null from the client becomes an empty collection, so SetValue always gets an
            // object and the caller sees an empty page instead of null.
            if (lData == null)
            {
                lData = new CEAccessPlanReviewer10s();
            }

            lRetData.SetValue(lData);
            lResult.Data = lRetData;
        }
        catch (Exception ex)
        {
            // Read failures use the general ConfigureExceptionResult with both flags false, not
            // the planner handler used by saves and deletes.
            ConfigureExceptionResult(ex, lResult, false, false);
        }

        return lResult;
    }

    /// <summary>
    /// Same cast-then-save pattern as the evidence reference save, applied to an alternative period
    /// scenario.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanAlternativePeriodScenarioSave(CEAccessPlanAlternativePeriodScenario10_JSON AccessPlanAlternativePeriodScenario, bool DeepSave)
    {
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            lResult.Data = ((CSCAccessPlanAlternativePeriodScenario10Base)CSCAccessPlanAlternativePeriodScenario10.Instance()).Save(CAppManager.AppSettings, (CEAccessPlanAlternativePeriodScenario10)AccessPlanAlternativePeriodScenario, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lResult);
        }

        return lResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanAlternativePeriodScenarioDelete(int AccessPlanAlternativePeriodScenarioID)
    {
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            CEAccessPlanAlternativePeriodScenario10 lEntity = null;
            lEntity = ((CSCAccessPlanAlternativePeriodScenario10Base)CSCAccessPlanAlternativePeriodScenario10.Instance()).GetByPrimaryKey(AccessPlanAlternativePeriodScenarioID);
            // The not-found test reads PlanPeriodScenarioID from the loaded entity. A zero value
            // skips the delete, but Data is still set to true below.
            if (lEntity.PlanPeriodScenarioID != 0)
            {
                ((CSCAccessPlanAlternativePeriodScenario10Base)CSCAccessPlanAlternativePeriodScenario10.Instance()).Delete(CAppManager.AppSettings, lEntity);
            }
            lResult.Data = true;
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lResult);
        }

        return lResult;
    }

    /// <summary>
    /// Takes the timeline entity directly and passes DeepSave through, like the payer milestone
    /// save.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanAlternativePeriodTimelineSave(CEAccessPlanAlternativePeriodTimeline10 AccessPlanAlternativePeriodTimeline, bool DeepSave)
    {
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            lResult.Data = ((CSCAccessPlanAlternativePeriodTimeline10Base)CSCAccessPlanAlternativePeriodTimeline10.Instance()).Save(CAppManager.AppSettings, AccessPlanAlternativePeriodTimeline, "save", DeepSave);
        }
        catch (Exception ex)
        {
            plannerConfigureExceptionResult(ex, lResult);
        }

        return lResult;
    }


    /// <summary>
    /// IsActive is first normalised by CUtils.ForceTriState and then passed to PlannerStatusList.
    /// This is the only lookup here that calls a method with an argument; the other lists read
    /// ProjectHandler properties.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PlannerGetAllStatus(int IsActive)
    {
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            CServiceDataEnumerable lRetData = new CServiceDataEnumerable();
            CEStatus10s lData = ProjectHandler.PlannerStatusList(CUtils.ForceTriState(IsActive));

            if (lData == null)
            {
                lData = new CEStatus10s();
            }

            lRetData.SetValue(lData);
            lResult.Data = lRetData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, lResult, false, false);
        }

        return lResult;
    }

    /// <summary>
    /// Reads the market cost type list from a ProjectHandler property and turns a null into an
    /// empty collection before wrapping it.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PlannerGetAllMarketCostType()
    {
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            CServiceDataEnumerable lRetData = new CServiceDataEnumerable();
            CEMarketCostType10s lData = ProjectHandler.PlannerMarketCostTypeList;

            if (lData == null)
            {
                lData = new CEMarketCostType10s();
            }

            lRetData.SetValue(lData);
            lResult.Data = lRetData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, lResult, false, false);
        }

        return lResult;
    }

    /// <summary>
    /// Same property read and null-to-empty pattern, for population groups.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PlannerGetAllPopulationGroup()
    {
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            CServiceDataEnumerable lRetData = new CServiceDataEnumerable();
            CEPopulationGroup10s lData = ProjectHandler.PlannerPopulationGroupList;

            if (lData == null)
            {
                lData = new CEPopulationGroup10s();
            }

            lRetData.SetValue(lData);
            lResult.Data = lRetData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, lResult, false, false);
        }

        return lResult;
    }

    /// <summary>
    /// Same pattern for products. Any exception thrown while reading the property is caught and
    /// recorded on the result.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PlannerGetAllProducts()
    {
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            CServiceDataEnumerable lRetData = new CServiceDataEnumerable();
            CEProduct10s lData = ProjectHandler.PlannerProductsList;

            if (lData == null)
            {
                lData = new CEProduct10s();
            }

            lRetData.SetValue(lData);
            lResult.Data = lRetData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, lResult, false, false);
        }

        return lResult;
    }

    /// <summary>
    /// Same pattern for currencies, ending the set of planner lookup lists.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PlannerGetAllCurrency()
    {
        CServiceResult lResult = GetServiceResult();
        if (IsServiceResultError(lResult)) { return lResult; }

        try
        {
            CServiceDataEnumerable lRetData = new CServiceDataEnumerable();
            CECurrency10s lData = ProjectHandler.PlannerCurrencyList;

            if (lData == null)
            {
                lData = new CECurrency10s();
            }

            lRetData.SetValue(lData);
            lResult.Data = lRetData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, lResult, false, false);
        }

        return lResult;
    }
}
