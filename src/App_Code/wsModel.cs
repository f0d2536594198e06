/*
 * Exposes a web service that client script can call to read and edit cells of a user's calculation
 * model and to manage saved reference scenarios. Each web method except ModelFileName first gets a
 * CServiceResult from the base class and returns it untouched if it already reports an error;
 * otherwise it does its work and puts the outcome in result.Data. The cell and reference methods
 * share one lazily loaded CUserModel per service instance through getUserModel. They reply with
 * reference details built against the user's current-scenario model, or against the default model
 * when there is none. The scenario methods read and write CEModelReferenceScenario records, turn
 * the user model's references into binary text when saving, and store errors in the result instead
 * of rethrowing them.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.UI.WebControls;
using System.Web.UI;
using Welravia.Library;
using Base.Business.Service.Generated;
using Base.Service.Client;
using Base.Business.Entities;
using System.Web.UI.MobileControls;
using Welravia.Web.UI;
using CalculationEngine;
using Welravia.Web.Utils;
using Base.Service.Client.Generated;

/// <summary>
/// ScriptService lets ASP.NET AJAX client script call these methods and exchange JSON; AuthUserID
/// and the result helpers used below come from CBaseWebService.
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class wsModel : CBaseWebService
{
    /// <summary>
    /// Cached user model for this service instance; getUserModel fills it on first use, and every
    /// later call on the same instance reuses it.
    /// </summary>
    private CUserModel m_userModel;

    public wsModel()
    {
    }

    /// <summary>
    /// Loads the authenticated user's model on the first call and returns the cached one
    /// afterwards, so detail only matters on that first call; a later call on the same instance
    /// with a different tag still gets the first model.
    /// </summary>
    private CUserModel getUserModel(CModelTag detail)
    {
        if (m_userModel == null)
        {
            m_userModel = ProjectHandler.ModelManager.GetUserModel(AuthUserID, detail);
        }

        return m_userModel;
    }

    #region General

    /// <summary>
    /// Returns the model's file name straight from the model manager; unlike the other methods it
    /// has no session, no CServiceResult wrapper and no error check.
    /// </summary>
    [WebMethod]
    public string ModelFileName(CModelTag detail)
    {
        return ProjectHandler.ModelManager.GetModelFileName(detail);
    }

    #endregion

    #region Get Cell Recordsets


    /// <summary>
    /// Reads one cell value from the worksheet of the model named by detail; the static call
    /// receives neither the user ID nor the cached user model, and any exception propagates to the
    /// caller instead of being stored in the result.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetCellValue(CModelTag detail, string WorksheetName, int RowNo, int ColumnNo)
    {
        CServiceResult result = GetServiceResult();
        // If the result handed out by the base class already reports an error, it is returned at
        // once and no model is touched; the same guard opens every method below.
        if (IsServiceResultError(result))
        {
            return result;
        }
        try
        {
            result.Data = CModelManager.GetCellValue(detail, WorksheetName, RowNo, ColumnNo);
        }
        catch (Exception ex)
        {
            throw;
        }

        return result;
    }

    /// <summary>
    /// Same flow as GetCellValue, but returns the cell's text through CModelManager.GetCellText.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetCellText(CModelTag detail, string WorksheetName, int RowNo, int ColumnNo)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }
        try
        {
            result.Data = CModelManager.GetCellText(detail, WorksheetName, RowNo, ColumnNo);
        }
        catch (Exception ex)
        {
            throw;
        }

        return result;
    }


    /// <summary>
    /// Fills in details for each requested reference from the user's cached model, passing the user
    /// ID and tag along; the populated data becomes result.Data, and exceptions are rethrown.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetCellDetails(CModelTag tag, CModelReferenceDetail[] list)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }
        try
        {
            result.Data = CModelManager.PopulateCellDetails(AuthUserID, tag, getUserModel(tag), list);

        }
        catch (Exception ex)
        {
            throw;
        }

        return result;
    }

    #endregion

    /// <summary>
    /// Writes Value into the named reference at ReferenceIndex on the user's model, then answers
    /// with the details of all references, described against the source references from
    /// getSourceReferences.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult SetReferenceValue(CModelTag Tag, string ReferenceName, int ReferenceIndex, Object Value)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }
        try
        {

            CUserModel p_usermodel = CModelManager.SetCellValue(AuthUserID, Tag, getUserModel(Tag), ReferenceName, ReferenceIndex, Value);
            // The References of the model returned by SetCellValue are used, so the reply reflects
            // whatever model the manager hands back after the write rather than the field read
            // earlier.
            result.Data = CModelManager.GetModelReferenceDetails(p_usermodel.References, getSourceReferences(Tag));

        }
        catch (Exception ex)
        {
            throw;
        }

        return result;
    }

    #region RestoreSectionDefault

    /// <summary>
    /// Passes the section name and RestoreFromCurrentUserScenario to the model manager for the
    /// user's cached model, then replies with the updated reference details in the same form as
    /// SetReferenceValue.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RestoreSectionDefault(CModelTag Tag, string SectionName, bool RestoreFromCurrentUserScenario)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }
        try
        {

            CUserModel p_usermodel = CModelManager.RestoreSectionDefault(AuthUserID, Tag, getUserModel(Tag), SectionName, RestoreFromCurrentUserScenario);
            result.Data = CModelManager.GetModelReferenceDetails(p_usermodel.References, getSourceReferences(Tag));

        }
        catch (Exception ex)
        {
            throw;
        }

        return result;
    }

    #endregion

    #region GetModelReferences

    /// <summary>
    /// Reloads the references of the user's cached model and returns their details against the
    /// source references; exceptions are rethrown.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetReferences(CModelTag Tag)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {


            CUserModel p_usermodel = getUserModel(Tag);
            // The references are pointed at this user model's workbook before LoadFromExternal
            // runs on them.
            p_usermodel.References.WorkBook = p_usermodel.Workbook;
            p_usermodel.References.LoadFromExternal("");

            result.Data = CModelManager.GetModelReferenceDetails(p_usermodel.References, getSourceReferences(Tag));

        }
        catch (Exception ex)
        {
            throw;
        }

        return result;
    }

    /// <summary>
    /// Picks the reference set that replies are built against: the user's current-scenario model
    /// when the manager returns one, otherwise the default model for the same tag.
    /// </summary>
    private CReferences getSourceReferences(CModelTag detail)
    {
        CReferences result = null;
        CUserModel p_usermodel = ProjectHandler.ModelManager.GetCurrentUserScenarioModel(AuthUserID, detail, true);
        if (p_usermodel == null)
        {
            //Read Only Mode
            p_usermodel = ProjectHandler.ModelManager.GetDefaultModel(AuthUserID, detail);
        }
        result = p_usermodel.References;

        return result;
    }

    #endregion

    #region Scenarios

    /// <summary>
    /// Returns the user's current scenario; result.Data is never null on success, because a missing
    /// scenario becomes a new empty CEModelReferenceScenario.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetCurrentUserScenario(CModelTag Detail, bool IsCheckScenarioTemp)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            var p_entity = CModelManager.ModelHandler().GetCurrentUserScenario(AuthUserID, Detail);
            if (IsCheckScenarioTemp)
            {
                // The temp record is consulted only when there is no current scenario (null, or
                // ScenarioID 0). Example: current null and temp ScenarioID 42 loads scenario 42 by
                // primary key; a temp ScenarioID of 0 or null leaves p_entity as it was.
                if (p_entity == null || p_entity.ScenarioID == 0)
                {
                    CEModelScenarioTemp p_scenarioTemp = CModelManager.ModelHandler().GetUserScenarioTemp(AuthUserID, Detail);
                    if (p_scenarioTemp != null)
                    {
                        if (p_scenarioTemp.ScenarioID.HasValue)
                        {
                            if (p_scenarioTemp.ScenarioID.HasValue)
                            {
                                if (p_scenarioTemp.ScenarioID.Value != 0)
                                {
                                    p_entity = CSCModelReferenceScenario.Instance().GetByPrimaryKey(p_scenarioTemp.ScenarioID.Value);
                                }
                            }
                        }
                    }
                }
            }

            if (p_entity == null)
            {
                p_entity = new CEModelReferenceScenario();
            }

            result.Data = p_entity;
        }
        catch (Exception ex)
        {
            // ConfigureExceptionResult writes the error into the result instead of rethrowing, so
            // the caller still gets a CServiceResult back; every scenario method below handles
            // errors this way.
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }


    /// <summary>
    /// Returns the default scenario for the tag as loaded by the model handler; a null entity is
    /// passed on as Data unchanged.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetDefaultScenario(CModelTag Detail)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CEModelReferenceScenario p_entity = CModelManager.ModelHandler().GetDefaultScenario(AuthUserID, Detail);

            result.Data = p_entity;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }


    /// <summary>
    /// Returns one page of the authenticated user's scenarios for the forced model ID and tag,
    /// sorted and paged as asked and wrapped in a CServiceDataEnumerable.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetUserScenarios(CModelTag Detail, enColModelReferenceScenario SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CServiceDataEnumerable p_enumerable = new CServiceDataEnumerable();
            CEModelReferenceScenarios p_entitylist = new CEModelReferenceScenarios();
            String p_modelID = ProjectHandler.ModelManager.ForceModelID(Detail.ModelID);
            // A caller with AuthUserID 0 gets an empty list and no query is run.
            if (AuthUserID != 0)
            {
                p_entitylist = CSCModelReferenceScenario.Instance().GetByForeignKey(0, 0, p_modelID, -1, 0, Detail.Tag, 1, AuthUserID, 100, null, 0, SortColumn, SortAscending, PageSize, PageNum);

                if (p_entitylist == null)
                {
                    p_entitylist = new CEModelReferenceScenarios();
                }

                CEModelReferenceScenario p_default = ProjectHandler.ModelManager.GetDefaultScenario(AuthUserID, Detail);
                // The default scenario is put first on every page when its ID is nonzero, so a
                // page can hold one more entry than PageSize, for example 11 items for PageSize
                // 10; no check is made for it already being in the list.
                if (p_default != null && p_default.ScenarioID != 0)
                {
                    p_entitylist.Insert(0, p_default);
                }
            }
            else
            {
                if (p_entitylist == null)
                {
                    p_entitylist = new CEModelReferenceScenarios();
                }
            }

            p_enumerable.SetValue(p_entitylist);
            result.Data = p_enumerable;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }

    /// <summary>
    /// Returns one page of scenarios for the forced model ID and tag without passing the caller's
    /// user ID to the query, wrapped like GetUserScenarios; a null list becomes empty.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetGlobalScenarios(CModelTag Detail, enColModelReferenceScenario SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CServiceDataEnumerable p_enumerable = new CServiceDataEnumerable();
            CEModelReferenceScenarios p_entitylist = new CEModelReferenceScenarios();
            String p_modelID = ProjectHandler.ModelManager.ForceModelID(Detail.ModelID);
            p_entitylist = CSCModelReferenceScenario.Instance().GetByForeignKey(0, 100, p_modelID, -1, 0, Detail.Tag, -1, 0, 0, null, 0, SortColumn, SortAscending, PageSize, PageNum);

            if (p_entitylist == null)
            {
                p_entitylist = new CEModelReferenceScenarios();
            }

            p_enumerable.SetValue(p_entitylist);
            result.Data = p_enumerable;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }


    /// <summary>
    /// Saves a scenario sent by the client and returns whatever the scenario service's Save
    /// returns.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult SaveScenario(CModelTag Detail, CEModelReferenceScenario_JSON ModelReferenceScenario, bool DeepSave, bool IsSaveReferences)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }
        try
        {

            // The client's ModelID goes through ForceModelID first, so even a save without a new
            // snapshot stores a forced ID.
            ModelReferenceScenario.ModelID = ProjectHandler.ModelManager.ForceModelID(ModelReferenceScenario.ModelID);

            // A new scenario (ScenarioID 0) or an explicit IsSaveReferences request gets a fresh
            // snapshot of the user's current references; otherwise the ScenarioBinaryText and
            // VersionNo sent by the client are left as they are. Example: ScenarioID 15 with
            // IsSaveReferences false is saved with exactly the fields it arrived with.
            if (ModelReferenceScenario.ScenarioID == 0 || IsSaveReferences)
            {
                CReferences p_references = getUserModel(Detail).References;
                ModelReferenceScenario.ModelID = ProjectHandler.ModelManager.ForceModelID(Detail.ModelID);
                ModelReferenceScenario.Tag = Detail.Tag;
                ModelReferenceScenario.ScenarioBinaryText = CReferences.ToBinaryString(p_references);
                // The references' version number is stored alongside the snapshot;
                // UpgradeScenarioVersion passes a version number to its scenario query.
                ModelReferenceScenario.VersionNo = p_references.versionNumber;
            }

            result.Data = CSCModelReferenceScenario.Instance().Save(CAppManager.AppSettings, ModelReferenceScenario, "save", DeepSave);

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }


    /// <summary>
    /// Makes ScenarioID the user's current scenario for the tag through the model manager and
    /// returns the manager's result.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult SetUserScenario(CModelTag Detail, int ScenarioID)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            result.Data = ProjectHandler.ModelManager.SetCurrentUserScenario(AuthUserID, ScenarioID, Detail);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }

    /// <summary>
    /// Makes ScenarioID the model's default scenario through the model manager and returns the
    /// manager's result.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult SetModelDefaultScenario(CModelTag Detail, int ScenarioID)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            result.Data = ProjectHandler.ModelManager.SetDefaultScenario(AuthUserID, ScenarioID, Detail);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }


    /// <summary>
    /// Saves the user's current references as the model's default scenario: it always takes a fresh
    /// snapshot, marks the record default and not current, and sets SetIsDefaultFlag before calling
    /// Save.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelDefaultScenarioSave(CModelTag Detail, CEModelReferenceScenario_JSON ModelReferenceScenario, bool DeepSave)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }
        try
        {

            CReferences p_references = getUserModel(Detail).References;

            ModelReferenceScenario.ModelID = ProjectHandler.ModelManager.ForceModelID(Detail.ModelID);
            ModelReferenceScenario.Tag = Detail.Tag;
            ModelReferenceScenario.ScenarioBinaryText = CReferences.ToBinaryString(p_references);
            ModelReferenceScenario.VersionNo = p_references.versionNumber;
            ModelReferenceScenario.IsDefault = true;
            ModelReferenceScenario.IsCurrent = false;

            // A scenario sent without an owner (UserID 0) is given to the calling user; a nonzero
            // UserID is kept.
            if (ModelReferenceScenario.UserID == 0)
            {
                ModelReferenceScenario.UserID = AuthUserID;
            }

            ModelReferenceScenario.SetIsDefaultFlag = true;

            result.Data = CSCModelReferenceScenario.Instance().Save(CAppManager.AppSettings, ModelReferenceScenario, "save", DeepSave);

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }

    /// <summary>
    /// Loads one scenario by ID, passing DeepLoad through; an unknown ID yields an empty entity
    /// rather than null Data.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelReferenceScenarioGetByPrimaryKey(int ScenarioID, bool DeepLoad)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CEModelReferenceScenario p_entity = CSCModelReferenceScenario.Instance().GetByPrimaryKey(ScenarioID, DeepLoad);

            if (p_entity == null)
            {
                p_entity = new CEModelReferenceScenario();
            }

            result.Data = p_entity;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }

    /// <summary>
    /// Hands every filter, sort and paging argument straight to the scenario query, with the model
    /// ID forced, and returns the list wrapped for the client; a null list becomes empty.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelReferenceScenarioGetByForeignKey(CModelTag Detail, int UserID, short ShareTypeID, int IsCurrent, int IsDefault, int IsFilterUserScenarios, int FilterUserID, int FilterShareTypeID, String Name, enColModelReferenceScenario SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            String p_modelID = ProjectHandler.ModelManager.ForceModelID(Detail.ModelID);
            CServiceDataEnumerable p_enumerable = new CServiceDataEnumerable();
            CEModelReferenceScenarios p_entitylist = CSCModelReferenceScenario.Instance().GetByForeignKey(UserID, ShareTypeID, p_modelID, IsCurrent, IsDefault, Detail.Tag, IsFilterUserScenarios, FilterUserID, FilterShareTypeID, Name, 0, SortColumn, SortAscending, PageSize, PageNum);

            if (p_entitylist == null)
            {
                p_entitylist = new CEModelReferenceScenarios();
            }

            p_enumerable.SetValue(p_entitylist);
            result.Data = p_enumerable;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }

        return result;
    }


    /// <summary>
    /// Deletes the given scenario; Data becomes true only when Delete returns without throwing.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelReferenceScenarioDelete(CEModelReferenceScenario_JSON ModelReferenceScenario)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CSCModelReferenceScenario.Instance().Delete(CAppManager.AppSettings, ModelReferenceScenario);

            result.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }

    /// <summary>
    /// Clears the scenario text and ID on every temp scenario row returned by GetAll, with no
    /// filter on the calling user, and saves them in one SaveAll call.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ClearUserScenarioTemp()
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CEModelScenarioTemps p_entitylist = CSCModelScenarioTemp.Instance().GetAll();

            if (p_entitylist == null)
            {
                p_entitylist = new CEModelScenarioTemps();
            }
            foreach (CEModelScenarioTemp p_entity in p_entitylist)
            {

                p_entity.ScenarioText = null;
                p_entity.ScenarioID = null;

            }

            CSCModelScenarioTemp.Instance().SaveAll(CAppManager.AppSettings, p_entitylist, "clear temp scenario");

            // ClearPooler runs only after SaveAll succeeds, because an exception from SaveAll
            // jumps straight to the catch block.
            CModelManager.ClearPooler();

            result.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }

    /// <summary>
    /// Unmarks the calling user's current scenarios for the tag; Data stays false for AuthUserID 0
    /// and becomes true only after every matching scenario has been saved.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ClearUserCurrentScenario(CModelTag Detail)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            result.Data = false;
            if (AuthUserID != 0)
            {
                // Detail.ModelID is passed here as given, not through ForceModelID.
                CEModelReferenceScenarios p_entitylist = CSCModelReferenceScenario.Instance().GetByForeignKey(AuthUserID, 0, Detail.ModelID, 1, -1, Detail.Tag, -1, 0, 0, null, 0);

                if (p_entitylist == null)
                {
                    p_entitylist = new CEModelReferenceScenarios();
                }

                for (int i = 0; i < p_entitylist.Count; i++)
                {
                    CEModelReferenceScenario p_entity = p_entitylist[i];
                    p_entity.IsCurrent = false;
                    // Each scenario is saved on its own; if one Save throws, the earlier ones stay
                    // saved and Data remains false.
                    CSCModelReferenceScenario.Instance().Save(CAppManager.AppSettings, p_entitylist[i], "clear user current");
                }

                result.Data = true;
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }

    /// <summary>
    /// For authenticated callers, upgrades each scenario returned for the version filter, using one
    /// default model; Data becomes true only after the whole loop finishes.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UpgradeScenarioVersion(CModelTag Detail, int FilterInvalidVersionID)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            result.Data = false;
            if (AuthUserID != 0)
            {
                int p_versionNo = ProjectHandler.ModelManager.ModelVersionNo;

                // A filter of 0 is replaced by the current model version; for example, with
                // ModelVersionNo 7 and FilterInvalidVersionID 0 the query receives 7.
                if (FilterInvalidVersionID == 0)
                {
                    FilterInvalidVersionID = p_versionNo;
                }

                CEModelReferenceScenarios p_entitylist = CSCModelReferenceScenario.Instance().GetByForeignKey(0, 0, Detail.ModelID, -1, -1, Detail.Tag, -1, 0, 0, null, FilterInvalidVersionID);

                if (p_entitylist == null)
                {
                    p_entitylist = new CEModelReferenceScenarios();
                }

                //ModelDefaultScenario
                CUserModel p_defaultUserModel = ProjectHandler.ModelManager.GetDefaultModel(AuthUserID, Detail);

                //Loop through all
                foreach (CEModelReferenceScenario entity in p_entitylist)
                {
                    // Each upgrade runs under the scenario's own UserID rather than the caller's,
                    // while reusing the default model loaded once before the loop; if one upgrade
                    // throws, the rest are skipped and Data stays false.
                    ProjectHandler.ModelManager.UpgradeModelReferenceScenario(entity.UserID, Detail, entity, p_defaultUserModel);
                }

                result.Data = true;
            }

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result, false, false);
        }
        return result;
    }

    #endregion

    #region Share Types

    /// <summary>
    /// Returns the share types available to the user for the tag, wrapped for the client;
    /// exceptions are rethrown, as in the cell methods, rather than stored in the result.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetShareTypes(CModelTag Tag)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CServiceDataEnumerable p_enumerable = new CServiceDataEnumerable();
            CEShareTypes p_entitylist = ProjectHandler.ModelManager.ShareTypesList(AuthUserID, Tag);
            p_enumerable.SetValue(p_entitylist);
            result.Data = p_enumerable;
        }
        catch (Exception ex)
        {
            throw;
        }

        return result;
    }

    #endregion

}
