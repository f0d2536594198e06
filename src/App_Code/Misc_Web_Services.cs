/*
 * A script-callable web service handles login, the client's session state, a user listing with
 * aggregated role names, the export page address, and client-side log lines. The user listing
 * fetches users and user roles separately and joins them in memory by UserID. Login and
 * session-state checks work together: a successful login sets the session cookies, and
 * SessionState can log in from those cookies when the session is not yet logged in.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;

using Welravia.Library.Utils;

using Newtonsoft.Json;
using Controller;

/// <summary>
/// Web service with shell methods
/// </summary>

[CAttributeWebService(DefaultIsObjectParametersBased = true)]
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class wsShell : CBaseWebService
{
    [WebMethod(EnableSession = true)]
    public object LoginUser(string Username, string Password, bool RememberMe, bool KeepMeLoggedIn)
    {
        wsGlobal lwsGlobal = new wsGlobal();
        object lValue = lwsGlobal.LoginUser(Username, Password, RememberMe, KeepMeLoggedIn);

        // Only a boxed boolean true counts as success; any other result is returned unchanged
        // without setting cookies.
        if (lValue != null && lValue is bool && (bool)lValue == true)
        {
            CFrameworkController lController = this.ProjectHandler.GetController<CFrameworkController>("Framework", false);

            lController.SetSessionCookies( RememberMe, KeepMeLoggedIn);
        }
        return lValue;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult UserGetByForeignKey(int IsDeleted, string Username, string Email, Base.Business.Entities.enColUser SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        // If the service result already reports an error, it is returned before any data is
        // fetched.
        CServiceResult lCServiceResult = GetServiceResult();

        if (IsServiceResultError(lCServiceResult))
        {
            return lCServiceResult;
        }

        try
        {
            CServiceDataEnumerable lCServiceDataEnumerable = new CServiceDataEnumerable();
            Base.Business.Entities.CEUsers lCEUsers = Base.Service.Client.CSCUser.Instance().GetByForeignKey(IsDeleted, Username, Email, -1, SortColumn, SortAscending, PageSize, PageNum);
            // All roles are fetched in one call rather than one call per user, then grouped below.
            Base.Business.Entities.CEUserRoles lTmpCEUserRoles = Base.Service.Client.CSCUserRole.Instance().GetByForeignKey(0, 0, IsDeleted);
            System.Collections.Generic.Dictionary<int, Base.Business.Entities.CEUserRoles> lTmpUserUserRoles = new System.Collections.Generic.Dictionary<int, Base.Business.Entities.CEUserRoles>();

            if (lCEUsers == null)
            {
                lCEUsers = new Base.Business.Entities.CEUsers();
            }

            if (lTmpCEUserRoles == null)
            {
                lTmpCEUserRoles = new Base.Business.Entities.CEUserRoles();
            }

            // Aggregate user roles for each user
            foreach (Base.Business.Entities.CEUserRole lCEUserRole in lTmpCEUserRoles)
            {
                Base.Business.Entities.CEUserRoles lUserUserRoles = null;

                if (lTmpUserUserRoles.ContainsKey(lCEUserRole.UserID))
                {
                    lUserUserRoles = lTmpUserUserRoles[lCEUserRole.UserID];
                }
                else
                {
                    lUserUserRoles = new Base.Business.Entities.CEUserRoles();
                    lTmpUserUserRoles.Add(lCEUserRole.UserID, lUserUserRoles);
                }

                lUserUserRoles.Add(lCEUserRole);
            }

            // Add the Roles String value
            foreach (Base.Business.Entities.CEUser lCEUSer in lCEUsers)
            {
                if (lTmpUserUserRoles.ContainsKey(lCEUSer.UserID))
                {
                    // Role names are joined in the order they were fetched. For example, roles A
                    // then B give "A, B". A user with no roles keeps its existing UserRolesStr.
                    lCEUSer.UserRolesStr = string.Join(", ", lTmpUserUserRoles[lCEUSer.UserID].Select(o => o.RoleIDName));
                }
            }

            lCServiceDataEnumerable.SetValue(lCEUsers);
            lCServiceResult.Data = lCServiceDataEnumerable;
        }
        catch (Exception ex)
        {
            // Any failure is recorded on the result, which is still returned normally to the
            // caller.
            ConfigureExceptionResult(ex, lCServiceResult, false, false);
        }

        return lCServiceResult;
    }

    [WebMethod(EnableSession = true)]
    public object SessionState()
    {
        object lValue = null;

        bool lIsSessionLogged = this.SessionIsUserLoggedIn;

        if (lIsSessionLogged == false)
        {
            // The cookie login only counts when it returns a Success result; otherwise the caller
            // gets the logged-out shape.
            CLoginActionResult lLoginResult = this.LoginFromCookies();

            // If we get a valid user then we're logged in...
            lIsSessionLogged = lLoginResult != null && lLoginResult.ResultType == enCLoginActionResultType.Success;
        }
        
        if (lIsSessionLogged == true)
        {
            Base.Business.Entities.CEUser lUser = this.MyUser;
            Base.Business.Entities.CEUserRole lUserRole = null;
            bool lIsAdminUser = false;

            if (lUser == null)
            {
                // Empty user and role objects are used in place of missing ones, so the response
                // fields fall back to their defaults instead of failing.
                lUser = new Base.Business.Entities.CEUser();
            }

            if (lUser.UserRoles != null)
            {
                // Only the user's first role decides roleID, roleName and the admin flag.
                lUserRole = lUser.UserRoles.FirstOrDefault();
            }

            if (lUserRole == null)
            {
                lUserRole = new Base.Business.Entities.CEUserRole();
            }

            switch (lUserRole.RoleID)
            {
                // Exactly these two role IDs mark an admin user.
                case -1000:
                case 1:
                    lIsAdminUser = true;
                    break;

                default:
                    lIsAdminUser = false;
                    break;
            }

            lValue = new { 
                    isLogged = CLibraryUtils.ForceBool(true), 
                    id = CLibraryUtils.ForceInt(this.AuthUserID), 
                    firstName = lUser.FirstName, 
                    lastName = lUser.LastName, 
                    username = lUser.Username,
                    roleID = lUserRole.RoleID,
                    roleName = lUserRole.RoleIDName,
                    isAdminUser = lIsAdminUser, 
                    success = true 
            };
        }
        else
        {
            lValue = new { isLogged = CLibraryUtils.ForceBool(false) };
        }

        return lValue;
    }

    [WebMethod(EnableSession = true)]
    public string ExportURL()
    {
        // No separator is inserted between SiteURL and the relative path.
        return string.Format("{0}modules/UserControls/online_model/global/export.aspx", CAppManager.SiteURL);
    }


    // DEBUGGING...
    [WebMethod(EnableSession = true)]
    public bool Log(string Message, string StackTrace)
    {
        // Lines are written only for a logged-in session; the method returns false in every case.
        if (this.SessionIsUserLoggedIn)
        {
            System.Text.StringBuilder lSB = new System.Text.StringBuilder();

            lSB.AppendLine("MESSAGE:");
            lSB.AppendLine(CLibraryUtils.ForceString(Message));
            lSB.AppendLine("STACK TRACE:");
            lSB.AppendLine(CLibraryUtils.ForceString(StackTrace));

            this.ProjectHandler.GetLoggerInstance().WriteLogFileLine(lSB.ToString());
        }

        return false;
    }
}
