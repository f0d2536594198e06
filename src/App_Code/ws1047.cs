/*
 * Script-callable web service for project 1047. It covers disclaimer tracking in the session, a
 * paged user list, model scenario load, list, save and delete, a user modification key, and
 * offline user data. Most methods get a CServiceResult from GetServiceResult and return it at once
 * if IsServiceResultError reports a failure. They then fill Data and turn any exception into the
 * result through ConfigureExceptionResult. HasUserViewedDisclaimer skips session user validation,
 * and UserModificationKey and OfflineUserDataItem retry without it when the first check fails.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Collections.Generic;

// ********************* WebApplications ******************************
using Welravia.Library.Utils;
using Welravia.Web.Base.Utils;
using Welravia.Library;
using Welravia.Library.Global;
using Welravia.Library.Validation;
using Welravia.Web.Utils;
using Welravia.Web.Utils.Global;

using Base.Business.Entities;
using Base.Service.Client;
using Project1047.Business.Entities;
using Project1047.Service.Client;
using Base.Business.BusinessRule.Validation;

using Welravia.Web.Base;

[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
[WebService(Namespace = "http://tempuri.org/")]
[CAttributeWebService(DefaultIsObjectParametersBased = true, IsOfflineMethodWrapper = true)]
public class ws1047 : CBaseWebService
{
    /// <summary>
    /// Casts the application's shared project handler; the cast throws InvalidCastException if that
    /// handler is of another type.
    /// </summary>
    public Project1047.CProjectHandler1047 ProjectHandler { get { return (Project1047.CProjectHandler1047)CAppManager.ProjectHandler; } }

    public ws1047()
    {
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult HasUserViewedDisclaimer()
    {
        CServiceResult serviceResult = GetServiceResult(validateSessionUser: false);
        // True when the disclaimer check is disabled for the project, or when a logged-in session
        // has the HasViewedDisclaimer flag; a missing flag counts as false.
        if (ProjectHandler.IsDisableDisclaimerCheck || (SessionIsUserLoggedIn && CLibraryUtils.ForceBool(Session["HasViewedDisclaimer"], false)))
        {
            serviceResult.Data = true;
        }
        else
        {
            serviceResult.Data = false;
        }
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult FlagSessionUserViewedDisclaimer()
    {
        CServiceResult serviceResult = GetServiceResult();
        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }

        // For a session without a logged-in user the flag isn't set and Data is left as
        // GetServiceResult returned it.
        if (SessionIsUserLoggedIn)
        {
            Session["HasViewedDisclaimer"] = true;
            serviceResult.Data = true;
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult UserGetByForeignKeyFilterV2(CWebMethodRequest MethodRequest, string Search = null, enColCUserItem1047 SortColumn = enColCUserItem1047.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
    {
        // Unlike the other methods here, this one passes the request and the current method into
        // GetServiceResult.
        CServiceResult serviceResult = GetServiceResult(MethodRequest, MethodBase.GetCurrentMethod());
        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }
        
        try
        {
            CServiceDataEnumerable collectionData = new CServiceDataEnumerable();
            // Only the caller's search, sort and paging reach the service; the other filters are
            // fixed here.
            CUserItem1047s users = CSCProject1047.Instance().UserGetByForeignKeyFilterV2(UserID: 0, FullName: null, UserName: null, Report_To_User_ID: -1, Search: Search, Show_Type: 1, SortColumn: SortColumn, SortAscending: SortAscending, PageSize: PageSize, PageNum: PageNum);
            if (users == null)
            {
                users = new CUserItem1047s();
            }
            
            collectionData.SetValue(users);
            serviceResult.Data = collectionData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult, false);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioGetByPrimaryKey(int ScenarioID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();
        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }

        try
        {
            CEModelScenario data = CSCModelScenario.Instance().GetByPrimaryKey(ScenarioID, DeepLoad);
            // A missing scenario, or one with ScenarioID 0, is answered with a new blank scenario
            // owned by the caller rather than an error.
            if (data == null || data.ScenarioID == 0)
            {
                data = new CEModelScenario() { UserID = this.AuthUserID };
            }

            serviceResult.Data = data;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult, false);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioGetByForeignKey(short Share_Type_ID, int UserID, int IsDefault, string ModelID, string Name, enColModelScenario SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult serviceResult = GetServiceResult();
        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }

        try
        {
            CServiceDataEnumerable collectionData = new CServiceDataEnumerable();

            CEModelScenarios data = null;
            data = CSCProject1047.Instance().ModelScenarioGetByForeignKey1047(Share_Type_ID, UserID, IsDefault, ModelID, Name, SortColumn, SortAscending, PageSize, PageNum);

            if (data == null)
            {
                data = new CEModelScenarios();
            }
            
            collectionData.SetValue(data);   
            serviceResult.Data = collectionData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult, false);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioSave(CEModelScenarioJSON Scenario, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();
        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }

        try
        {
            // A ScenarioID of 0 or less means a new scenario, which is assigned to the session
            // user. An existing scenario may be saved only by its stored owner, and it takes the
            // stored TransactionID. If no stored record is found, the save goes ahead with the
            // values sent.
            if (Scenario.ScenarioID <= 0)
            {
                Scenario.UserID = this.MyUser.UserID;
            }
            else
            {
                CEModelScenario scenarioInDDBB = CSCModelScenario.Instance().GetByPrimaryKey(Scenario.ScenarioID, false);
                if (scenarioInDDBB != null)
                {
                    if (scenarioInDDBB.UserID != this.AuthUserID)
                    {
                        throw new CRequestValidationEx("You are not authorized to save this analysis.");
                    }
                    Scenario.TransactionID = scenarioInDDBB.TransactionID;
                }
            }

            // Share type 0 is stored as 1.
            if (Scenario.ShareTypeID == 0)
            {
                Scenario.ShareTypeID = (short)1;
            }

            CEModelScenario data = CSCModelScenario.Instance().Save(CAppManager.AppSettings, Scenario, "save", DeepSave);
            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult, false);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioDelete(CEModelScenarioJSON[] Scenarios)
    {
        CServiceResult serviceResult = GetServiceResult();
        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }

        try
        {
            // A null array is treated as empty; it passes the check and an empty list is sent to
            // Delete.
            if (Scenarios == null)
            {
                Scenarios = new CEModelScenarioJSON[0];
            }
            int _currentUser = this.AuthUserID;
            // Each scenario must both name the caller as UserID and, if stored, belong to the
            // caller. For example, user 5 sending a scenario marked UserID 5 but stored under user
            // 8 is refused. One failing item rejects the whole batch before anything is deleted.
            if (Scenarios.Any(o => o.UserID != _currentUser || ScenarioOwnedByOther(o.ScenarioID, _currentUser)))
            {
                throw new CRequestValidationEx("You are not authorized to delete one or more analysis.");
            }
            CEModelScenarios list = new CEModelScenarios();
            list.AddRange(Scenarios);
            CSCModelScenario.Instance().Delete(CAppManager.AppSettings, list);
            serviceResult.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult, false);
        }

        return serviceResult;
    }

    /// <summary>
    /// Loads the stored record without deep load; a scenario that isn't found counts as not owned
    /// by another user.
    /// </summary>
    private static bool ScenarioOwnedByOther(int scenarioID, int userID)
    {
        CEModelScenario stored = CSCModelScenario.Instance().GetByPrimaryKey(scenarioID, false);
        return stored != null && stored.UserID != userID;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult UserModificationKey()
    {
        // On a failed check the result is rebuilt without session user validation, so a caller
        // without a valid session user still gets an answer. Data is then null whenever AuthUserID
        // is 0.
        CServiceResult serviceResult = GetServiceResult();
        if (IsServiceResultError(serviceResult))
        {
            serviceResult = GetServiceResult(validateSessionUser: false);
        }

        try
        {
            serviceResult.Data = (AuthUserID != 0) ? CLibraryUtils.ForceString(CSCProject1047.Instance().GetUserModificationKey()) : null;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult, false);
        }

        return serviceResult;
    }
    
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult OfflineUserDataItem(string TypeID = "")
    {
        CServiceResult serviceResult = GetServiceResult();
        if (IsServiceResultError(serviceResult))
        {
            serviceResult = GetServiceResult(validateSessionUser: false);
        }

        try
        {
            CServiceDataEnumerable collectionDate = new CServiceDataEnumerable();
            object data = null;

            // With AuthUserID 0, or a TypeID other than 'MODEL_SCENARIO', data stays null and that
            // null goes into the collection.
            if (AuthUserID != 0)
            {
                switch (TypeID)
                {
                    case "MODEL_SCENARIO":
                        {
                            // Gets the caller's scenarios for the configured model, then appends
                            // the first default scenario (UserID 0, IsDefault 1) if any exists.
                            // For example, three user scenarios plus a default give four items.
                            data = CSCModelScenario.Instance().GetByForeignKey(Share_Type_ID: 0, UserID: AuthUserID, IsDefault: 0, ModelID: CModuleManager.OnlineModelSettings.GetModelID(), SortColumn: enColModelScenario.None, SortAscending: true, PageSize: 0, PageNum: 0);
                            if (data == null)
                            {
                                data = new CEModelScenarios();
                            }

                            CEModelScenarios defaultScenario;
                            defaultScenario = CSCModelScenario.Instance().GetByForeignKey(Share_Type_ID: 0, UserID: 0, IsDefault: 1, ModelID: CModuleManager.OnlineModelSettings.GetModelID(), SortColumn: enColModelScenario.None, SortAscending: true, PageSize: 0, PageNum: 0);
                            if (defaultScenario != null && defaultScenario.Count > 0)
                            {
                                ((CEModelScenarios)data).Add(defaultScenario[0]);
                            }
                        }
                        break;
                }
            }

            collectionDate.SetValue(data);
            serviceResult.Data = collectionDate;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult, false);
        }

        return serviceResult;
    }
}
