/*
 * Serves the browser client through ASP.NET script-enabled web methods. They cover application
 * info and cache, login, logout and password reset, users and roles, external presentation
 * content, editor groups and criteria, modules, online model scenarios, and a reflection-based
 * controller dispatcher. Most methods follow one path: GetServiceResult builds a CServiceResult
 * and runs the inherited request checks, IsServiceResultError returns early, the body calls a
 * service client's Instance() and sets Data, and ConfigureExceptionResult turns a thrown exception
 * into error fields on the same result. Session state such as AuthUserID and MyUser comes from
 * CBaseWebService, and several saves clear CCacheManager entries so later reads do not return
 * stale data.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Web;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;
using HtmlAgilityPack;
using System.Net.Mail;
using System.DirectoryServices.AccountManagement;

using System.Web.Services;
using System.Web.Script.Services;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Base.Business.Entities;

using Base.Service.Client;



using Project1024.Service.Client;

using Project1024.Business.Entities;
using Project1024.Business.Service;

using WebApplication;
using WebApplication.Base.BusinessObject;
using Controller;
using Welravia.Library.Utils;

using Base.Business.Entities.Generated;

using Project895.Service.Client;

using Project895.Business.Entities;
using Project895.Business.Service;

using Project969.Service.Client;

using Project969.Business.Entities;
using Project969.Business.Service;

using Project947.Service.Client;

using Project947.Business.Entities;
using Project947.Business.Service;

using Project922.Service.Client;

using Project922.Business.Entities;
using Project922.Business.Service;

using Project948.Service.Client;

using Project948.Business.Entities;
using Project948.Business.Service;

using Project10.Service.Client;

using Project10.Business.Entities;
using Project10.Business.Service;

using Project1010.Service.Client;

using Project1010.Business.Entities;
using Project1010.Business.Service;

using Project993.Service.Client;

using Project993.Business.Entities;
using Project993.Business.Service;

using Project865.Service.Client;

using Project865.Business.Entities;
using Project865.Business.Service;

using Project932.Service.Client;

using Project932.Business.Entities;
using Project932.Business.Service;

using Project974.Service.Client;

using Project974.Business.Entities;
using Project974.Business.Service;

using Project984.Service.Client;

using Project984.Business.Entities;
using Project984.Business.Service;

using Project1047.Service.Client;

using Project1047.Business.Entities;
using Project1047.Business.Service;
using Welravia.Web.Utils;

/// <summary>
/// The ScriptService attribute lets client script call these web methods with JSON. Helpers used
/// unqualified throughout (GetServiceResult, IsServiceResultError, ConfigureExceptionResult,
/// SerializeJSON, DeserializeParam, SaveSession, EndCurrentSession, CheckUserAccess) are not
/// declared in this class, so they come from CBaseWebService.
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class wsGlobal : CBaseWebService
{
    #region Constructor

    /// <summary>
    /// ASMX creates a fresh instance for each request, so nothing stored on the instance outlives a
    /// call; shared state lives in the session and in static managers such as CAppManager and
    /// CCacheManager.
    /// </summary>
    public wsGlobal()
    {
    }

    #endregion //Constructor

    #region Application

    /// <summary>
    /// Retrieve application name.
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public string GetAppName()
    {
        // No GetServiceResult call precedes the return, so the name is returned to any caller,
        // logged in or not.
        return CAppManager.AppName;
    }

    /// <summary>
    /// Retrieve application version string.
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeOfflineMethod(null, "APP_VERSION")]
    public string GetAppVersion()
    {
        // Returns the Detail of BasePage's version object as text; UserSessionStatus builds the
        // same string, so both change together if the format changes.
        return BasePage.GetAppVersion().Detail.ToString();
    }

    /// <summary>
    /// Retrieve project cache version string.
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeOfflineMethod(null, "PROJECT_CACHE_VERSION")]
    public string GetProjectCacheVersion()
    {
        // Same shape as GetAppVersion but reads the project cache version; no session or role
        // check runs first.
        return BasePage.GetProjectCacheVersion().Detail.ToString();
    }

    /// <summary>
    /// Retrieve application cookie detail.
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CApplicationCookieDetail GetAppCookieDetail(bool UseSession)
    {
        // Chooses between two sources: the current session when UseSession is true, or the
        // request's cookie through BasePage.ApplicationCookieDetail otherwise.
        CApplicationCookieDetail appCookieDetail = null;

        if (UseSession)
        {
            // The session branch returns a non-null object; when nobody is logged in its Username
            // and Password stay at whatever CApplicationCookieDetail's constructor sets.
            appCookieDetail = new CApplicationCookieDetail();

            if (SessionIsUserLoggedIn)
            {
                // Only the username is encrypted here; the password is copied from
                // PasswordEncrypted, which already holds the stored encrypted value, so it is not
                // encrypted a second time.
                appCookieDetail.Username = CUtils.Encrypt(MyUser.Username);
                appCookieDetail.Password = MyUser.PasswordEncrypted;
            }
        }
        else
        {
            // The cookie branch returns whatever BasePage.ApplicationCookieDetail produces for
            // this request context, unchanged.
            appCookieDetail = BasePage.ApplicationCookieDetail(Context);
        }

        return appCookieDetail;
    }

    /// <summary>
    /// Clears all application cache.
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public bool ClearAppCache()
    {
        // The flag starts false and is set only after ClearAll returns. Because the catch
        // rethrows, a failure reaches the client as a service fault rather than as a false result.
        bool result = false;

        try
        {
            CCacheManager.ClearAll();
            result = true;
        }
        catch (Exception)
        {
            throw;
        }

        return result;
    }

    #endregion Application

    #region Global

    /// <summary>
    /// Retrieve a new GUID string.
    /// </summary>
    /// <returns></returns>
    [WebMethod]
    public string NewGUID()
    {
        // No session check; each call returns a fresh GUID in the default 36-character hyphenated
        // form.
        return Guid.NewGuid().ToString();
    }

    #region UserTempFileUpload

    /// <summary>
    /// Cleans up user file upload directory (Aspose Licenses and Excel upload plugin).
    /// </summary>
    /// <param name="fileNames"></param>
    /// <returns></returns>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public CServiceResult UserTempFileUploadCleanup(string[] fileNames)
    {
        // Uses the parameterless GetServiceResult overload; an error from it is returned before
        // any file is touched.
        CServiceResult oCSR = GetServiceResult();

        // Returning here keeps the body from running when the inherited checks fail; the same
        // early return opens most methods below.
        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Files are deleted only for an authenticated user (AuthUserID not 0) and a non-empty
            // list; a null or empty array leaves the disk untouched.
            if (AuthUserID != 0 && fileNames != null && fileNames.Any())
            {
                string curFilePath;
                foreach (string fileName in fileNames)
                {
                    // Path.GetFileName keeps only the last segment of each supplied name, so the
                    // target stays inside the caller's own upload folder. With base "U/", user 42
                    // and name "..\\x\\a.xlsx", the path becomes "U/42/a.xlsx".
                    curFilePath = string.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, AuthUserID, Path.GetFileName(fileName));
                    CUtils.DeleteFile(curFilePath);
                }
            }
        }
        catch (Exception)
        {
        }

        // Any exception during deletion is caught and discarded, so the result returned is the one
        // built before the loop.
        return oCSR;
    }

    #endregion //UserTempFileUpload

    #region Configuration

    /// <summary>
    /// Service to retrieve the first (and should be the only item) configuration item.
    /// </summary>
    /// <param name="methodRequest"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    public CServiceResult ConfigurationGetByForeignKey(CWebMethodRequest methodRequest, enColConfiguration SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        // The role attribute restricts this method to role ID -1000. This overload receives the
        // request and this method's MethodInfo, so the inherited check has the method's attributes
        // available.
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Sort and paging go straight through to the configuration service client.
            CEConfigurations colConfiguration = Base.Service.Client.CSCConfiguration.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (colConfiguration == null)
            {
                colConfiguration = new CEConfigurations();
            }

            // The collection is wrapped in CServiceDataEnumerable before becoming Data, the same
            // envelope used by the other list methods here.
            csd.SetValue(colConfiguration);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            // ConfigureExceptionResult records the exception on oCSR, so the client receives an
            // error result instead of a fault; the same catch closes most methods below.
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Service to save the first (and should be the only item) configuration item.
    /// </summary>
    /// <param name="methodRequest"></param>
    /// <param name="ConfigurationItem"></param>
    /// <param name="DeepSave"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    public CServiceResult ConfigurationSave(CWebMethodRequest methodRequest, CEConfiguration ConfigurationItem, bool DeepSave)
    {
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            //Validate the version format.
            try
            {
                // The CVersion object is built only to test that the Version string parses. A
                // parse exception is rethrown as CRequestValidationEx, so it is reported as a
                // validation error carrying the parser's message.
                WebApplication.CVersion version = new WebApplication.CVersion(ConfigurationItem.Version);
            }
            catch (Exception ex)
            {
                throw new CRequestValidationEx(ex.Message, ex);
            }

            // The item is saved, then read again by primary key, so Data carries the stored row
            // rather than the client's copy.
            ConfigurationItem = Base.Service.Client.CSCConfiguration.Instance().Save(CAppManager.AppSettings, ConfigurationItem, "", DeepSave);

            ConfigurationItem = Base.Service.Client.CSCConfiguration.Instance().GetByPrimaryKey(ConfigurationItem.ConfigurationID);
            // The whole application cache is cleared after the save, so cached copies made before
            // it are not served afterwards.
            CCacheManager.ClearAll();

            oCSR.Data = ConfigurationItem;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Exports chart images for dossier placeholders and returns their relative paths.
    /// </summary>
    /// <param name="methodRequest"></param>
    /// <param name="lookupChartExport"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    public CServiceResult DossierPlaceholderImageExport(CWebMethodRequest methodRequest, Dictionary<string, string> lookupChartExport)
    {
        // Takes a map from placeholder file name to chart definition text. Returns a map from the
        // same file names to the exported image paths, made relative to ProjectFilePathBase.
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            Dictionary<string, string> results = new Dictionary<string, string>();

            if (lookupChartExport == null)
            {
                // A null map is treated as empty, giving an empty result rather than an error.
                lookupChartExport = new Dictionary<string, string>();
            }

            // One exporter instance is reused, and Init is called again for every entry before
            // ExportToFile.
            CChartExporter exportChart = new CChartExporter();

            // Charts are written under the ExternalToken\Charts folder; this backslash form is
            // passed to Init as the virtual path.
            string virtualPath = "ExternalToken\\Charts\\";
            string basePath = CAppManager.ProjectFilePathBase;

            string chartPath;
            foreach (string fileName in lookupChartExport.Keys)
            {
                chartPath = "";

                try
                {
                    // The exporter gets a sanitized file name, but the result below is keyed by
                    // the original name the client sent, so each key in the result equals a key of
                    // the request.
                    exportChart.Init(CLibraryUtils.SanitizeFileName(fileName), enCChartFileExportType.PNG, 1024, lookupChartExport[fileName], virtualPath);

                    chartPath = exportChart.ExportToFile(null);
                }
                catch (Exception ex)
                {
                    // A failure for one chart is logged and leaves chartPath empty, so that entry
                    // maps to "" while the remaining charts are still exported.
                    CUtils.Log(ex, false);
                }

                // Strips the base path to give a relative path. With basePath "C:\\data\\" and an
                // exported "C:\\data\\ExternalToken\\Charts\\a.png", the stored value is
                // "ExternalToken\\Charts\\a.png". Replace removes every occurrence, not only a
                // leading one.
                results[fileName] = chartPath.Replace(basePath, "");
            }

            oCSR.Data = results;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //Configuration

    #endregion //Global

    #region User

    #region Logout & Login

    /// <summary>
    /// Determines if a user is logged-in for Administration application.
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeOfflineMethod(null, "global_userLoggedIn()")]
    public bool IsUserLoggedIn()
    {
        // Reads the inherited session flag directly; no GetServiceResult check runs, so it also
        // answers for anonymous callers.
        return SessionIsUserLoggedIn;
    }
    
    [WebMethod(EnableSession = true)]
    public CSessionStatus UserSessionStatus()
    {
        // Builds a status snapshot without GetServiceResult, so it works whether or not the
        // session is authenticated; the version strings match those of GetAppVersion and
        // GetProjectCacheVersion.
        CSessionStatus sessionStatus = new CSessionStatus();
        sessionStatus.IsLoggedIn = SessionIsUserLoggedIn;
        sessionStatus.AuthUserID = AuthUserID;
        sessionStatus.ApplicationVersion = BasePage.GetAppVersion().Detail.ToString();
        sessionStatus.ApplicationProjectCache = BasePage.GetProjectCacheVersion().Detail.ToString();
        // Extra comes from the project handler and is filled in for every caller, logged in or
        // not.
        sessionStatus.Extra = ProjectHandler.GetUserSessionExtra();

        // User and role details are filled only for an authenticated session with a loaded MyUser;
        // otherwise they stay at CSessionStatus's defaults.
        if (sessionStatus.IsLoggedIn && MyUser != null)
        {
            sessionStatus.UserRoles = MyUser.UserRoles;
            if (MyUser.UserRoles != null)
            {
                // Roles holds the role entities that RoleManager resolves from the user's role
                // IDs, while UserRoles keeps the raw user-role links; Roles stays unset when
                // UserRoles is null.
                sessionStatus.Roles = CAppManager.ProjectHandler.RoleManager.GetFilteredRoles(MyUser.UserRoles.Select(o => o.RoleID));
            }

            // Only the listed user fields are copied into the status; the encrypted password and
            // reset code on MyUser are not part of it.
            sessionStatus.User.UserID = MyUser.UserID;
            sessionStatus.User.Username = MyUser.Username;
            sessionStatus.User.Email = MyUser.Email;
            sessionStatus.User.FirstName = MyUser.FirstName;
            sessionStatus.User.LastName = MyUser.LastName;
            sessionStatus.User.LastLogin = MyUser.LastLogin;
            sessionStatus.User.LoginNum = MyUser.LoginNum;
        }

        return sessionStatus;
    }


    /// <summary>
    /// Returns the current User ID of the user associated with the Administration application.
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeOfflineMethod(null, "MODULE_MANAGER.Session.AuthUserID")]
    public int UserLoggedInID()
    {
        // Returns the inherited AuthUserID; elsewhere in this class a value of 0 is treated as no
        // authenticated user.
        return AuthUserID;
    }

    /// <summary>
    /// Log-in a user and start an authenticated session.
    /// </summary>
    /// <param name="Username">Username</param>
    /// <param name="Password">Password</param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public object LoginUser(string Username, string Password, bool RememberMe, bool KeepMeLoggedIn)
    {
        //Prevent unauthorized access
        if (CSaml2AuthenticationModule.IsEnabled)
        {
            // Password login is refused while CSaml2AuthenticationModule reports itself enabled.
            // The exception escapes as a service fault because this method does not use a
            // CServiceResult.
            throw new UnauthorizedAccessException();
        }

        // The return type is object: callers get either this bool or a lockout message string, so
        // client code must check which it received.
        bool loginResult = false;

        // Both values pass through ForceString before the lookup, the same coercion the later
        // checks use when comparing the username with "".
        string username = CLibraryUtils.ForceString(Username);
        string password = CLibraryUtils.ForceString(Password);

        CUserHandler userManager = CAppManager.ProjectHandler.UserManager;
        // The user is looked up by username and password together. A null result, a UserID of 0 or
        // an inactive user all count as a failed login below.
        CEUser user = userManager.UserByLoginCredentials(username, password);

        bool isUserByUsernameExist = false;

        if (user == null || user.UserID == 0 || !userManager.IsActive(user)) //---> Invalid User
        {
            loginResult = false;

            //Account History if enabled and Username specified.
            if (CModuleManager.SiteSettings.IsAccountHistoryLoginFailures
                && CLibraryUtils.ForceString(username) != "")
            {
                // The failure tracking runs only when account history is enabled and the username
                // is not empty. The user is fetched again by username alone (first page, one row),
                // so failed attempts are counted even though the password did not match.
                CEUsers users = Base.Service.Client.CSCUser.Instance().GetByForeignKey(0, username, null, -1, enColUser.None, true, 1, 1);
                // Cleared first, so from here on only a user found by the username search is used.
                user = null;

                if (users != null && users.Any())
                {
                    user = users.First();

                    //Update Account History Login Failure
                    bool isAccountLocked = false;
                    try
                    {
                        // The history row is keyed by UserID; a null row or one with UserID 0
                        // means none exists yet, and one is created below.
                        CEUserAccountHistory userAccountHistory = Base.Service.Client.CSCUserAccountHistory.Instance().GetByPrimaryKey(user.UserID);

                        if (userAccountHistory == null || userAccountHistory.UserID == 0) //create
                        {
                            userAccountHistory = new CEUserAccountHistory();
                            userAccountHistory.UserID = user.UserID;
                        }

                        // Once an account is locked, further failures are not counted, and the row
                        // is saved only while unlocked.
                        if (!userAccountHistory.IsAccountLocked)
                        {
                            // ForceInt turns a null count into 0 before adding one. With
                            // MaxFailedLoginAttempts of 5, failures store 1, 2, 3 and 4, and the
                            // fifth stores 5, which meets the limit and locks the account with
                            // LockedOn set to now.
                            userAccountHistory.NumFailedLogin = CLibraryUtils.ForceInt(userAccountHistory.NumFailedLogin, 0) + 1;

                            if (userAccountHistory.NumFailedLogin >= CAppManager.MaxFailedLoginAttempts)
                            {
                                userAccountHistory.IsAccountLocked = true;
                                userAccountHistory.LockedOn = DateTime.Now;
                                isAccountLocked = true;
                            }

                            // The row is saved with a reason text describing the failed attempt.
                            userAccountHistory = Base.Service.Client.CSCUserAccountHistory.Instance().Save(CAppManager.AppSettings, userAccountHistory, "user - failed login attempt");
                        }
                    }
                    catch (Exception ex)
                    {
                        // If reading or saving history fails, the error is logged and the login is
                        // treated as a plain failure rather than a lockout.
                        CUtils.Log(ex, false);
                        isAccountLocked = false;
                    }

                    if (isAccountLocked)
                    {
                        // Returned as a string instead of false, so the client can show the
                        // lockout text; this early return happens only on the attempt that
                        // triggers the lock.
                        return "You have exceeded the maximum number of failed login attempts and the account has been locked. Please try again later.";
                    }

                    //Although we did not find a user for login, we did however find a matching user by username
                    isUserByUsernameExist = true;
                }

            }
        }
        else
        {
            // Credentials matched an active user. ProcessLogin has the final say and records its
            // outcome in oCLAR, which is read again after this block.
            CLoginActionResult oCLAR = new CLoginActionResult();

            if (userManager.ProcessLogin(ref oCLAR, user))
            {
                // The session is saved only when ProcessLogin succeeds, so a refused login leaves
                // no authenticated session behind.
                SaveSession(user.UserID);
                loginResult = true;

                if (CModuleManager.SiteSettings.IsAccountHistoryLoginFailures)
                {
                    //Reset Account Failed History
                    CEUserAccountHistory userAccountHistory = Base.Service.Client.CSCUserAccountHistory.Instance().GetByPrimaryKey(user.UserID);

                    // Only an existing history row is reset; a user without one has nothing to
                    // clear.
                    if (userAccountHistory != null && userAccountHistory.UserID != 0)
                    {
                        try
                        {

                            // A locked flag, a lock time or a failure count triggers the reset; a
                            // clean row is not saved again.
                            if (userAccountHistory.IsAccountLocked ||
                                (userAccountHistory.LockedOn != null && userAccountHistory.LockedOn != null) ||
                                (userAccountHistory.NumFailedLogin != null && userAccountHistory.NumFailedLogin != null))
                            {
                                // Unlocks the account and clears the counters, so the next failed
                                // login counts from 1 again.
                                userAccountHistory.IsAccountLocked = false;
                                userAccountHistory.LockedOn = null;
                                userAccountHistory.NumFailedLogin = null;
                                userAccountHistory = Base.Service.Client.CSCUserAccountHistory.Instance().Save(CAppManager.AppSettings, userAccountHistory, "user - login reset");
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed reset is logged but does not undo the successful login.
                            CUtils.Log(ex, false);
                        }
                    }
                }

            }
            else
            {
                loginResult = false;
            }

            //check result type to force an update account history (e.g. account lockout from advance rules)
            if (oCLAR.ResultType == enCLoginActionResultType.AccountLockedMultipleAttempts && user != null && user.UserID != 0)
            {
                // ProcessLogin may lock the account under its own rules. Flagging the user here
                // lets the lockout check below return the lockout message instead of false.
                isUserByUsernameExist = true;
            }
        }

        //Read from history and display if user password based history is enabled and the user exist, so based 
        //on history that will indicate if the account is locked, else return the normal value.

        if (isUserByUsernameExist && CModuleManager.SiteSettings.IsAccountHistoryLoginFailures)
        {
            // IsAccountHistoryLockedOut fills this string when it reports a lockout; here its
            // third argument is false, while EmailForgotPassword passes true.
            string accountLockedEx = "";
            if (userManager.IsAccountHistoryLockedOut(user.UserID, ref accountLockedEx, false))
            {
                // The lockout text is returned in place of the bool result.
                return accountLockedEx;
            }
        }

        // True only when ProcessLogin succeeded and the session was saved.
        return loginResult;
    }

    /// <summary>
    /// End an authenticated session / logout.
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public bool LogoutUser()
    {
        // Always returns true; with no logged-in session the call does nothing else.
        bool result = true;

        if (SessionIsUserLoggedIn)
        {
            EndCurrentSession();
        }

        return result;
    }

    #endregion //Logout & Login

    #region Reset Password

    /// <summary>
    /// Resets a user's password.
    /// </summary>
    /// <param name="UserID"></param>
    /// <param name="ResetCode"></param>
    /// <param name="Password"></param>
    /// <param name="ConfirmPassword"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    public CServiceResult UserResetPassword(int UserID, string ResetCode, string Password, string ConfirmPassword)
    {
        // Builds CServiceResult directly instead of calling GetServiceResult, so no session check
        // runs and an anonymous caller holding a valid code can reset a password.
        CServiceResult oCSR = new CServiceResult();

        try
        {
            CUserHandler userManager = CAppManager.ProjectHandler.UserManager;

            // Every check below fails with the same message, so the response does not reveal
            // whether the user, the active flag or the code was wrong.
            CEUser user = userManager.UserByID(UserID);
            // The reset code is compared exactly and case-sensitively; a null code from the client
            // becomes "" through ForceString and cannot match a non-empty stored code.
            if (user == null || 
                user.UserID == 0 || 
                !userManager.IsActive(user) ||
                !CLibraryUtils.ForceString(ResetCode).Equals(user.ResetCode, StringComparison.InvariantCulture))
            {
                throw new CRequestValidationEx("The reset code and/or the reset link specified is invalid. Please try again.");
            }

            // With integrated login enabled, only users that pass the entity's own user check may
            // reset here; others get the same generic message.
            if (ProjectHandler.IsIntegratedLoginEnabled && !user.IsWelraviaUser())
            {
                throw new CRequestValidationEx("The reset code and/or the reset link specified is invalid. Please try again.");
            }
            
            //Validate password.
            string errStr = "";
            // Every password rule message is collected and joined with newlines, so the client
            // sees all failed rules at once rather than only the first.
            foreach (string errMsg in CSecurity.ValidatePassword(Password, ConfirmPassword))
            {
                errStr += errMsg + Environment.NewLine;
            }

            if (errStr != "")
            {
                throw new CRequestValidationEx(errStr);
            }

            // The new password is stored encrypted and the reset code cleared in the same save, so
            // the same link cannot be used twice.
            user.PasswordEncrypted = CUtils.Encrypt(Password);
            user.ResetCode = null;

            user = userManager.Save(user, "reset password - success");

            // Data is set before sessions are ended; if ending them throws, the result becomes an
            // error even though the password is already saved.
            oCSR.Data = true;

            //End all sessions for this user.
            CAppManager.ActiveSessions.EndUserSessions(UserID);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //Reset Password

    #region Get, Save, Delete

    /// <summary>
    /// Retrieves a user and all of its property details (if specified).
    /// </summary>
    /// <param name="UserID">UserID</param>
    /// <param name="DeepLoad">Load all property details</param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public CServiceResult UserGetByPrimaryKey(int UserID, bool DeepLoad)
    {
        // Parameterless GetServiceResult. Only the two listed project numbers run the extra
        // CAttributeUserEntityGeneric check on the requested UserID before loading.
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            var projectNo = CAppManager.ProjectNo;
            if (projectNo == enCInternalProject.Project947 || projectNo == enCInternalProject.Project993)
            {
                CAttributeUserEntityGeneric.ValidateFromParams(UserID);
            }
            
            // DeepLoad is passed through to the service client; a missing user gives an empty
            // CEUser rather than null.
            CEUser user = Base.Service.Client.CSCUser.Instance().GetByPrimaryKey(UserID, DeepLoad);

            //Handle Error improper use-case
            if (user == null)
            {
                user = new CEUser();
            }

            oCSR.Data = user;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves a list of user by specific search parameters.
    /// </summary>
    /// <param name="IsDeleted"></param>
    /// <param name="Username"></param>
    /// <param name="Email"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    public CServiceResult UserGetByForeignKey(int IsDeleted, string Username, string Email, enColUser SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        // The fourth argument of the user search is fixed at -1; the other filters and the paging
        // come from the client.
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEUsers users = Base.Service.Client.CSCUser.Instance().GetByForeignKey(IsDeleted, Username, Email, -1, SortColumn, SortAscending, PageSize, PageNum);

            //This is to handle the error cases so the UI doesn't encounter an error.
            if (users == null)
            {
                users = new CEUsers();
            }

            csd.SetValue(users);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Saves the user with deep save option.
    /// </summary>
    /// <param name="User">User to save</param>
    /// <param name="DeepSave">Perform deep saving of all detail properties</param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public CServiceResult UserSave(CEUserJSON User, CUserValidationSetting ValidationSetting, bool DeepSave)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // A missing validation setting is replaced by a default one, so the checks below
            // always have an object to read.
            if (ValidationSetting == null)
            {
                ValidationSetting = new CUserValidationSetting();
            }

            // The current-password logic runs only for updates (UserID not 0) with password
            // validation on; new users go straight to Validate.
            if (ValidationSetting.IsValidatePassword && User.UserID != 0)
            {
                //Assume update so retrieve current password
                CEUser existUser = Base.Service.Client.CSCUser.Instance().GetByPrimaryKey(User.UserID);

                if (existUser != null && existUser.UserID != 0)
                {
                    // When the client sent no current password, the stored one is decrypted and
                    // filled in, so ValidationSetting carries a current password into Validate.
                    if (!ValidationSetting.IsCurrentPasswordSpecified)
                    {
                        ValidationSetting.CurrentPassword = CUtils.Decrypt(existUser.PasswordEncrypted);
                    }
                    else if (ValidationSetting.IsCheckCurrentPassword && ValidationSetting.IsCurrentPasswordSpecified
                        && !CUtils.Decrypt(existUser.PasswordEncrypted).Equals(ValidationSetting.CurrentPassword))
                    {
                        // A mismatch fails the save only when the client both supplied a current
                        // password and asked for it to be checked.
                        throw new CRequestValidationEx("The current password specified is invalid.");
                    }
                }
            }
            // Set on the server after the client's values are read, so a client cannot switch off
            // the privilege-escalation check.
            ValidationSetting.IsValidatePrivilegeEscalation = true;

            List<string> errorMsgs = null;

            // UserHandler.Validate returns the messages, and all of them are joined into one
            // validation error.
            errorMsgs = this.UserHandler.Validate(User, ValidationSetting);
            if (errorMsgs != null && errorMsgs.Any())
            {
                throw new CRequestValidationEx(string.Join(Environment.NewLine, errorMsgs.ToArray()));
            }

            // A new password is encrypted only when one was supplied; with an empty Password, the
            // PasswordEncrypted value on the incoming object is saved as sent.
            string password = CLibraryUtils.ForceString(ValidationSetting.Password);
            if (password != "")
            {
                User.PasswordEncrypted = CUtils.Encrypt(ValidationSetting.Password);
            }

            // The third argument controls deep saving of detail properties; Data holds whatever
            // UserHandler.Save returns.
            oCSR.Data = this.UserHandler.Save(User, "save - UserSave", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Deletes the user specified.
    /// </summary>
    /// <param name="UserIDs">Unique list of user ids to delete.</param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    public CServiceResult UserDelete(List<int> UserIDs)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Users are loaded with an IsDeleted argument of 0, so the requested IDs are matched
            // against that loaded set.
            CEUsers existUsers = Base.Service.Client.CSCUser.Instance().GetByForeignKey(0, null, null, -1);
            CEUsers users = new CEUsers();

            if (UserIDs == null)
            {
                UserIDs = new List<int>();
            }

            // Duplicates are dropped first, so a request of [5, 5, 9] tries 5 once and 9 once.
            UserIDs = UserIDs.Distinct().ToList();

            /*
             * UI passes in list of row (hidden) User IDs but UI does not sync with front-end data, therefore anytime you delete
             * a row, indexes and front-end listing does not match up, therefore UserIDs will not be correct in cases,
             * therefore user did not want to delete selection will get deleted.
             * 
                In this case gets or selects all users from database and finds the first matching user ID, re-assemble
                list and proceed to delete.
             */
            CUserHandler mgrUser = CAppManager.ProjectHandler.UserManager;
            // A requested ID is kept only if a loaded user has it: with [5, 9] and no user 9 in
            // the loaded set, only user 5 is deleted and 9 is ignored without error.
            foreach (int userID in UserIDs)
            {
                foreach (CEUser existUser in existUsers)
                {
                    if (existUser.UserID == userID)
                    {
                        users.Add(existUser);
                        break;
                    }
                }
            }

            foreach (CEUser user in users)
            {
                // Each match is deleted through the user handler with the reason text
                // "UserDelete".
                mgrUser.Delete(user, false, "UserDelete");
            }

            // Data is true whenever the loop completes, including when no requested ID matched.
            oCSR.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //Get, Save, Delete

    #region Integrated Login

    /// <summary>
    /// Retrieves the Windows Identity user name.
    /// </summary>
    /// <returns></returns>
    [WebMethod()]
    public string IntegratedLoginUserIdentity()
    {
        // Without integrated login this returns "", and no session check runs.
        string result = "";

        if (ProjectHandler.IsIntegratedLoginEnabled)
        {
            // The identity name of the request's authenticated principal.
            result = Context.User.Identity.Name;
        }

        return result;
    }


    /// <summary>
    /// Determine if Active Directory role exists within database.
    /// </summary>
    /// <returns></returns>
    [WebMethod()]
    public int IntegratedLoginActiveDirectoryRoleID()
    {
        int result = 0;

        if (ProjectHandler.IsIntegratedLoginEnabled)
        {
            // Returns 0 when integrated login is off; otherwise the role ID that the user manager
            // resolves for the Active Directory group.
            result = ProjectHandler.UserManager.GetRoleIdByActiveDirectoryGroup();
        }

        return result;
    }

    /// <summary>
    /// Refreshes users from Active Directory.
    /// </summary>
    /// <returns></returns>
    [WebMethod()]
    public int IntegratedLoginRefreshUsers()
    {
        int result = 0;

        if (ProjectHandler.IsIntegratedLoginEnabled)
        {
            // Returns the user manager's result, or 0 when integrated login is off.
            result = ProjectHandler.UserManager.RefreshUsersFromActiveDirectory();
        }

        return result;
    }

    /// <summary>
    /// Setup / Configure authenticated session.
    /// </summary>
    /// <returns></returns>
    [WebMethod()]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult IntegratedLoginAuthAction(bool IsExpireAccess = true)
    {
        // Returns a result with no Data when integrated login is disabled, and runs no session
        // check.
        CServiceResult oCSR = new CServiceResult();

        if (ProjectHandler.IsIntegratedLoginEnabled)
        {
            // The login result is read from the cookie and serialized to a JSON string before it
            // becomes Data.
            oCSR.Data = CEntitiesRenderer.SerializeJSON(CLoginActionResult.LoadFromCookie());

            if (IsExpireAccess)
            {
                // By default the cookie is expired right after reading, so later requests no
                // longer carry it; pass false to keep it.
                CLoginActionResult.ExpireAuthCookie();	
            }
        }

        return oCSR;
    }

    #endregion //Integrated Login

    #region Model

    #region Model Scenario User

    [WebMethod(EnableSession = true)]
    public CServiceResult GetModelScenarioUsers(CWebMethodRequest methodRequest, string ModelID, int IsLocked, int RoleID)
    {
        // The checks run against this method's MethodInfo; ModelID, IsLocked and RoleID pass to
        // the user service client unchanged.
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CEUsers users = Base.Service.Client.CSCUser.Instance().GetModelScenarioUsers(ModelID, IsLocked, RoleID);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (users == null)
            {
                users = new CEUsers();
            }

            oCSR.Data = users;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion Model Scenario User

    
    #endregion

    #region Active Directory

    /// <summary>
    /// Save method for Active Directory User.
    /// </summary>
    /// <param name="UserActiveDirectory"></param>
    /// <param name="DeepSave"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserActiveDirectorySave(CEUserActiveDirectory UserActiveDirectory, bool DeepSave)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Saved as sent, with no validation beyond the inherited check; Data holds the object
            // Save returns.
            UserActiveDirectory = Base.Service.Client.CSCUserActiveDirectory.Instance().Save(CAppManager.AppSettings, UserActiveDirectory, "save", DeepSave);
            oCSR.Data = UserActiveDirectory;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves specific Active Directory User detail.
    /// </summary>
    /// <param name="UserID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserActiveDirectoryGetByPrimaryKey(int UserID, bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // A missing record comes back as an empty CEUserActiveDirectory.
            CEUserActiveDirectory result = Base.Service.Client.CSCUserActiveDirectory.Instance().GetByPrimaryKey(UserID, DeepLoad);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (result == null)
            {
                result = new CEUserActiveDirectory();
            }

            oCSR.Data = result;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //Active Directory

    #region Role

    /// <summary>
    /// Retrieves a role and all of its property details (if specified).
    /// </summary>
    /// <param name="RoleID">RoleID</param>
    /// <param name="DeepLoad">Load all property details</param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public CServiceResult RoleGetByPrimaryKey(int RoleID, bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // The role comes through RoleManager's filter rather than a direct read. First()
            // throws on an empty result, which lands in ConfigureExceptionResult, and the null
            // check covers an element that is not a CERole.
            CERole role = CAppManager.ProjectHandler.RoleManager.GetFilteredRoles(new int[] { RoleID }).First() as CERole;

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (role == null)
            {
                role = new CERole();
            }

            oCSR.Data = role;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }       

        return oCSR;
    }

    /// <summary>
    /// Retrieves a list of roles by specific search parameters.
    /// </summary>
    /// <param name="IsApplyUserFilter"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    public CServiceResult RoleGetByForeignKey(bool IsApplyUserFilter, enColRole SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            // Starts empty, and either branch below replaces it.
            CERoles roles = new CERoles();

            if (IsApplyUserFilter)
            {
                // For an anonymous caller (AuthUserID 0) the empty collection stays, so
                // isSuperUser remains false.
                CEUserRoles colUserRoles = new CEUserRoles();
                bool isSuperUser = false;
                
                if (AuthUserID != 0)
                {
                    colUserRoles = Base.Service.Client.CSCUserRole.Instance().GetByForeignKey(AuthUserID, 0, 0);
                }

                if (colUserRoles != null)
                {
                    // Holding role ID -1000 sets isSuperUser, which is passed on to the
                    // RoleManager call below.
                    if (colUserRoles.Where(o => o.RoleID == -1000).Any())
                    {
                        isSuperUser = true;
                    }
                }

                // This branch passes only the sort column; SortAscending, PageSize and PageNum are
                // used only by the unfiltered branch.
                roles = CAppManager.ProjectHandler.RoleManager.UserFilteredRolesList(SortColumn, isSuperUser, colUserRoles);
            }
            else
            {
                // The unfiltered branch passes -1 and a null name to the role search, together
                // with the client's sort and paging.
                roles = Base.Service.Client.CSCRole.Instance().GetByForeignKey(-1, null, SortColumn, SortAscending, PageSize, PageNum);
            }

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (roles == null)
            {
                roles = new CERoles();
            }

            csd.SetValue(roles);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Saves the role with deep save option.
    /// </summary>
    /// <param name="Role">Role to save</param>
    /// <param name="DeepSave">Perform deep saving of all detail properties</param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public CServiceResult RoleSave(CERoleJSON Role, bool DeepSave)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            try
            {
                // An InvalidOperationException from the role handler becomes a validation error
                // with the same message; anything else is rethrown unchanged to the outer catch.
                oCSR.Data = this.RoleHandler.Save(Role, "save - RoleSave", DeepSave);
            }
            catch (InvalidOperationException invEx)
            {
                throw new CRequestValidationEx(invEx.Message, invEx);
            }
            catch (Exception)
            {
                throw;
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Delete the role with options to reassign this role to a user.
    /// </summary>
    /// <param name="RoleIDs">Unique list of role ids to delete.</param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    public CServiceResult RoleDeleteAndReAssign(List<int> RoleIDs)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Every role is loaded so requested IDs can be matched to existing rows; IDs without a
            // match are dropped without error.
            CERoles existRoles = Base.Service.Client.CSCRole.Instance().GetAll();
            CERoles roles = new CERoles();

            if (RoleIDs == null)
            {
                RoleIDs = new List<int>();
            }

            // Duplicate IDs are removed, so [3, 3] yields one role.
            RoleIDs = RoleIDs.Distinct().ToList();

            //Re-assemble the list from the roles existing in the database.
            foreach (int roleID in RoleIDs)
            {
                foreach (CERole existRole in existRoles)
                {
                    if (existRole.RoleID == roleID)
                    {
                        roles.Add(existRole);
                        break;
                    }
                }
            }

            var mgrRole = CAppManager.ProjectHandler.RoleManager;
            try
            {
                // The whole matched list goes to RoleManager.DeleteAndReAssign in one call; an
                // InvalidOperationException from it becomes a validation error with the same
                // message.
                mgrRole.DeleteAndReAssign(roles);
            }
            catch (InvalidOperationException invEx)
            {
                throw new CRequestValidationEx(invEx.Message, invEx);
            }
            catch (Exception)
            {
                throw;
            }

            oCSR.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Deletes the role specified.
    /// </summary>
    /// <param name="RoleIDs">Unique list of role ids to delete.</param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    public CServiceResult RoleDelete(List<int> RoleIDs)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Same matching as RoleDeleteAndReAssign, but the matched roles go to
            // RoleManager.Delete.
            CERoles existRoles = Base.Service.Client.CSCRole.Instance().GetAll();
            CERoles roles = new CERoles();

            if (RoleIDs == null)
            {
                RoleIDs = new List<int>();
            }

            RoleIDs = RoleIDs.Distinct().ToList();

            //Re-assemble the list from the roles existing in the database.
            foreach (int roleID in RoleIDs)
            {
                foreach (CERole existRole in existRoles)
                {
                    if (existRole.RoleID == roleID)
                    {
                        roles.Add(existRole);
                        break;
                    }
                }
            }

            var mgrRole = CAppManager.ProjectHandler.RoleManager;
            try
            {
                // An InvalidOperationException from RoleManager is reported to the client as a
                // validation error.
                mgrRole.Delete(roles);
            }
            catch (InvalidOperationException invEx)
            {
                throw new CRequestValidationEx(invEx.Message, invEx);
            }
            catch (Exception)
            {
                throw;
            }

            oCSR.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves a list of critical roles.
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult RoleGetListCriticalID()
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            List<int> criticalRoleIDs = CAppManager.ProjectHandler.RoleManager.CriticalRoles;

            // An empty array rather than null when the manager has no critical roles, so the
            // client can iterate the result directly.
            oCSR.Data = criticalRoleIDs != null && criticalRoleIDs.Any() ? criticalRoleIDs.ToArray() : new int[] { };
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //Role

    #region UserRole

    /// <summary>
    /// Retrieves a list of user role by specific search parameters.
    /// </summary>
    /// <param name="UserID"></param>
    /// <param name="RoleID"></param>
    /// <param name="IsUserDeleted"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    public CServiceResult UserRoleGetByForeignKey(int UserID, int RoleID, int IsUserDeleted, enColUserRole SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEUserRoles userRoles = new CEUserRoles();

            // The empty collection created above is replaced by this call's result; only a null
            // result falls back to an empty one.
            userRoles = Base.Service.Client.CSCUserRole.Instance().GetByForeignKey(UserID, RoleID, IsUserDeleted, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (userRoles == null)
            {
                userRoles = new CEUserRoles();
            }

            csd.SetValue(userRoles);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //UserRole

    #region User Presentation Builder Detail

    /// <summary>
    /// Retrieves a user and all of its property details (if specified).
    /// </summary>
    /// <param name="MappingUserID">MappingUserID</param>
    /// <param name="DeepLoad">Load all property details</param>
    /// <returns></returns>
    [WebMethod(EnableSession = false)]
    public CServiceResult UserPresentationBuilderDetailGetByPrimaryKey(string MappingUserID, bool DeepLoad)
    {
        // Session is disabled on this method and GetServiceResult is called with false, so it runs
        // without session state.
        CServiceResult oCSR = GetServiceResult(false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // The mapping key is a string; a missing mapping gives an empty detail object.
            CEUserPresentationBuilderDetail userPresentationDetail = Base.Service.Client.CSCUserPresentationBuilderDetail.Instance().GetByPrimaryKey(MappingUserID, DeepLoad);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (userPresentationDetail == null)
            {
                userPresentationDetail = new CEUserPresentationBuilderDetail();
            }

            oCSR.Data = userPresentationDetail;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Creates or refreshes the mapping of a presentation builder user and logs in the mapped user.
    /// </summary>
    /// <param name="Token"></param>
    /// <param name="User"></param>
    /// <param name="MappingUserID"></param>
    /// <param name="UpdateMapppedUser"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPresentationBuilderDetailRefresh(string Token, CEUser User, string MappingUserID, CEUser UpdateMapppedUser)
    {
        // Runs with session enabled but calls GetServiceResult(false); access rests on the shared
        // token instead. The method can end the current session and log in a different user.
        CServiceResult oCSR = GetServiceResult(false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // An empty or missing PresentationBuilderToken setting rejects every call; otherwise
            // Token must equal it exactly, compared case-sensitively.
            if (CLibraryUtils.ForceString(System.Configuration.ConfigurationManager.AppSettings["PresentationBuilderToken"]) == "" || !Token.Equals(System.Configuration.ConfigurationManager.AppSettings["PresentationBuilderToken"], StringComparison.InvariantCulture))
            {
                throw new CRequestValidationEx("Invalid token specified.");
            }

            CEUserPresentationBuilderDetail userPresentationDetail = null;

            // An empty mapping ID skips all the work below, and Data is returned as null.
            MappingUserID = CLibraryUtils.ForceString(MappingUserID);
            if (MappingUserID != "")
            {
                userPresentationDetail = Base.Service.Client.CSCUserPresentationBuilderDetail.Instance().GetByPrimaryKey(MappingUserID);

                // && binds tighter than ||, so a new mapping is created when the lookup returns
                // null, or when it returns a row whose MappingUserID is empty and whose UserID is
                // 0.
                if (userPresentationDetail == null || CLibraryUtils.ForceString(userPresentationDetail.MappingUserID) == "" && userPresentationDetail.UserID == 0)
                {
                    /*
                     * Create new Account / Mapping and Login for user.
                     */
                    
                    //Create the password
                    string userPassword = Guid.NewGuid().ToString();
                    // A GUID string is 36 characters, so it is always shortened here. Substring(0,
                    // 14) keeps the first 14 characters, for example "0f8fad5b-d9cb-" with the
                    // hyphens, as the generated password.
                    if (userPassword.Length > 15)
                    {
                        userPassword = userPassword.Substring(0, 14);
                    }
                    // Password validation is on and the current-password checks are off; this
                    // setting is used only when a new account is created.
                    CUserValidationSetting userValidationSetting = new CUserValidationSetting() { Password = userPassword, ConfirmPassword = userPassword, IsValidatePassword = true, IsCheckCurrentPassword = false, IsCurrentPasswordSpecified = false };

                    //Create the User account (if required)

                    var existUser = ProjectHandler.UserManager.UserByEmail(User.Email);

                    // Matching is by e-mail: an existing user with that address is reused as it
                    // is, and the client's User object is not saved.
                    if (existUser == null || existUser.UserID == 0)
                    {
                        List<string> userEexceptionErrors = ProjectHandler.UserManager.Validate(User, userValidationSetting);
                        if (userEexceptionErrors != null && userEexceptionErrors.Any())
                        {
                            // Only the first validation message is reported, unlike UserSave,
                            // which joins them all.
                            throw new CRequestValidationEx(userEexceptionErrors.First());
                        }

                        // The third argument asks for a deep save of the new user.
                        User = ProjectHandler.UserManager.Save(User, "User Presentation Detail - create save", true);
                    }
                    else
                    {
                        User = existUser;
                    }

                    // The mapping links the external MappingUserID to the local UserID and is
                    // saved immediately.
                    userPresentationDetail = new CEUserPresentationBuilderDetail();
                    userPresentationDetail.MappingUserID = MappingUserID;
                    userPresentationDetail.UserID = User.UserID;

                    //Save it
                    userPresentationDetail = Base.Service.Client.CSCUserPresentationBuilderDetail.Instance().Save(CAppManager.AppSettings, userPresentationDetail, "create - save");
                }

                // The session is switched only when the mapped user differs from the one already
                // authenticated; a repeat call for the same user leaves the session as it is.
                if (userPresentationDetail != null && userPresentationDetail.UserID != 0 && this.AuthUserID != userPresentationDetail.UserID)
                {
                    CEUser detailUser = ProjectHandler.UserManager.UserByID(userPresentationDetail.UserID);

                    if (UpdateMapppedUser != null && UpdateMapppedUser.UserRoles != null && UpdateMapppedUser.UserRoles.Any())
                    {
                        // Roles are replaced only when the mapped user shares none of the
                        // requested roles. With current roles {4} and requested {7}, the roles
                        // become {7}; with current {3} and requested {3, 7}, nothing changes.
                        if (detailUser.UserRoles == null || !detailUser.UserRoles.Any(o => UpdateMapppedUser.UserRoles.Any(o2 => o2.RoleID  == o.RoleID)))
                        {
                            detailUser.UserRoles = UpdateMapppedUser.UserRoles;

                            // The current-password checks are switched off for this role-only
                            // update.
                            CUserValidationSetting userValidationSetting = new CUserValidationSetting() { IsCheckCurrentPassword = false, IsCurrentPasswordSpecified = false };

                            List<string> userEexceptionErrors = ProjectHandler.UserManager.Validate(detailUser, userValidationSetting);
                            if (userEexceptionErrors != null && userEexceptionErrors.Any())
                            {
                                throw new CRequestValidationEx(userEexceptionErrors.First());
                            }

                            // Saved with the deep-save flag set.
                            detailUser = ProjectHandler.UserManager.Save(detailUser, "user presentation detail - sync", true);
                        }
                    }

                    //Logout current user.
                    EndCurrentSession();

                    //Login Mapped User
                    if (detailUser != null && detailUser.UserID != 0)
                    {
                        // The current session has already ended before this login, so if
                        // ProcessLogin refuses the mapped user, the caller is left with no
                        // authenticated session.
                        CLoginActionResult loginActionResult = new CLoginActionResult();
                        if (ProjectHandler.UserManager.ProcessLogin(ref loginActionResult, detailUser))
                        {
                            SaveSession(detailUser.UserID);
                        }
                    }
                }
            }

            // Data holds the mapping row, whether it was found or newly created, or null when no
            // mapping ID was supplied.
            oCSR.Data = userPresentationDetail;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //User Presentation Builder Detail

    #region External Presentation

    /// <summary>
    /// Retrieves a specific presentation.
    /// </summary>
    /// <param name="PresentationID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = false)]
    public CServiceResult ExternalPresentationGetByPrimaryKey(int PresentationID, bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult(false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // External presentation by ID with session disabled; a missing row becomes an empty
            // CEExternalPresentation.
            CEExternalPresentation presentation = Base.Service.Client.CSCExternalPresentation.Instance().GetByPrimaryKey(PresentationID, DeepLoad);
            
            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (presentation == null)
            {
                presentation = new CEExternalPresentation();
            }

            oCSR.Data = presentation;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves a list of presentations by specific search parameters.
    /// </summary>
    /// <param name="FilterHasVersions"></param>
    /// <param name="IsActive"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ExternalPresentationGetByForeignKey(int FilterHasVersions, int IsActive, enColExternalPresentation SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            // FilterHasVersions and IsActive pass straight through as integer filters, with the
            // client's sort and paging.
            CEExternalPresentations presentations = Base.Service.Client.CSCExternalPresentation.Instance().GetByForeignKey(FilterHasVersions, IsActive, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (presentations == null)
            {
                presentations = new CEExternalPresentations();
            }

            csd.SetValue(presentations);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //External Presentation

    #region External PresentationVersion

    /// <summary>
    /// Retrieves a specific presentation version.
    /// </summary>
    /// <param name="VersionID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = false)]
    public CServiceResult ExternalPresentationVersionGetByPrimaryKey(int VersionID, bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult(false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Session disabled; a missing version yields an empty object.
            CEExternalPresentationVersion presentationVersion = Base.Service.Client.CSCExternalPresentationVersion.Instance().GetByPrimaryKey(VersionID, DeepLoad);
            
            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (presentationVersion == null)
            {
                presentationVersion = new CEExternalPresentationVersion();
            }

            oCSR.Data = presentationVersion;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves a list of presentation version by specific search parameters.
    /// </summary>
    /// <param name="PresentationID"></param>
    /// <param name="IsPresentationActive"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ExternalPresentationVersionGetByForeignKey(int PresentationID, int IsPresentationActive, enColExternalPresentationVersion SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEExternalPresentationVersions presentationVersions = new CEExternalPresentationVersions();

            // The full fetch followed by an in-memory sort applies only to the
            // DisplayOrderDESC_TransactionDateTimeDESC sort. With PageSize 20 and PageNum 2 the
            // flag is true, with PageSize 0 and PageNum 0 it is true, and with PageSize 0 and
            // PageNum 3 it is false.
            bool isOrderByDisplayOrderDescPageAll = (PageSize != 0 || (PageNum == 0 && PageSize == 0)) && 
                SortColumn == enColExternalPresentationVersion.DisplayOrderDESC_TransactionDateTimeDESC;
            
            //Client side sorting for speed and memory optimization...
            if (isOrderByDisplayOrderDescPageAll)
            {
                // Paging is cleared and the sort column swapped, so the service returns all
                // versions of the presentation in VersionNameSourceReference_SortLevel order.
                PageSize = 0;
                PageNum = 0;
                SortColumn = enColExternalPresentationVersion.VersionNameSourceReference_SortLevel;
                presentationVersions = Base.Service.Client.CSCExternalPresentationVersion.Instance().GetByForeignKey(PresentationID, IsPresentationActive, SortColumn, SortAscending, PageSize, PageNum);

                // SetSortedEntityList then reorders the loaded list by DisplayOrder and receives
                // the cleared PageNum and PageSize.
                presentationVersions.SetSortedEntityList
                    (o => o.DisplayOrder, presentationVersions, false, PageNum, PageSize, 1, true);
            }
            else
            {
                presentationVersions = Base.Service.Client.CSCExternalPresentationVersion.Instance().GetByForeignKey(PresentationID, IsPresentationActive, SortColumn, SortAscending, PageSize, PageNum);
            }

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (presentationVersions == null)
            {
                presentationVersions = new CEExternalPresentationVersions();
            }

            csd.SetValue(presentationVersions);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = false)]
    public CServiceResult ExternalPresentationVersionSave(CEExternalPresentationVersion_JSON ExternalPresentationVersion, bool DeepSave)
    {
        // Session disabled and GetServiceResult(false); the version is saved as sent, and Data
        // holds what Save returns.
        CServiceResult oCSR = GetServiceResult(false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            oCSR.Data = Base.Service.Client.CSCExternalPresentationVersion.Instance().Save(CAppManager.AppSettings, ExternalPresentationVersion, "save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves navigation item list for section and subsections.
    /// </summary>
    /// <param name="PresentationVersionID"></param>
    /// <param name="IsCachedResult"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ExternalPresentationVersionNavigationList(int PresentationVersionID, bool IsCachedResult)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // The navigation collection builds itself in its constructor from the version ID, with
            // IsCachedResult passed through.
            CExtPresentationVersionSectionNavigations oCollection = new CExtPresentationVersionSectionNavigations(PresentationVersionID, IsCachedResult);
            oCSR.Data = oCollection;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //External PresentationVersion

    #region External Section

    /// <summary>
    /// Retrieves a specific section with all property details.
    /// </summary>
    /// <param name="SectionID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = false)]
    public CServiceResult ExternalSectionGetByPrimaryKey(int SectionID, bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult(false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // DeepLoad passes through; a missing section becomes an empty CEExternalSection.
            CEExternalSection section = Base.Service.Client.CSCExternalSection.Instance().GetByPrimaryKey(SectionID, DeepLoad);
            
            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (section == null)
            {
                section = new CEExternalSection();
            }
            
            oCSR.Data = section;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves a list of sections by specific search parameters.
    /// </summary>
    /// <param name="PresentationVersionID"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ExternalSectionGetByForeignKey(int PresentationVersionID, enColExternalSection SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();
            
            // Sections of one presentation version, with the client's sort and paging.
            CEExternalSections sections = Base.Service.Client.CSCExternalSection.Instance().GetByForeignKey(PresentationVersionID, SortColumn, SortAscending, PageSize, PageNum);
            
            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (sections == null)
            {
                sections = new CEExternalSections();
            }

            csd.SetValue(sections);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //External Section

    #region External Subsection

    /// <summary>
    /// Retrieves a specific subsection.
    /// </summary>
    /// <param name="SubsectionID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = false)]
    public CServiceResult ExternalSubsectionGetByPrimaryKey(int SubsectionID, bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult(false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Session disabled; a missing subsection becomes an empty object.
            CEExternalSubsection subsection = Base.Service.Client.CSCExternalSubsection.Instance().GetByPrimaryKey(SubsectionID, DeepLoad);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (subsection == null)
            {
                subsection = new CEExternalSubsection();
            }

            oCSR.Data = subsection;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Performs HTML validation against all subsections.
    /// </summary>
    /// <param name="ValidationOptions"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = false)]
    public CServiceResult ExternalSubsectionValidateHTML(CHtmlValidationOptions ValidationOptions)
    {
        CServiceResult oCSR = GetServiceResult(false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Fixed sort by case-insensitive name, with PageSize and PageNum of 0 and a first
            // filter of 0 in the call below; these values go to the service as they are.
            enColExternalSubsection SortColumn = enColExternalSubsection.CaseInsensitiveNameASC;
            bool SortAscending = true;
            int PageSize = 0;
            int PageNum = 0;

            CEExternalSubsections subsections = Base.Service.Client.CSCExternalSubsection.Instance().GetByForeignKey(0, SortColumn, SortAscending, PageSize, PageNum);

            CEExternalSubsections invalidSubsections = new CEExternalSubsections();
            // One validator and one options object are reused for every subsection; only Content
            // changes before each Validate call.
            CHtmlValidatorBase valHTML = new CHtmlValidatorBase();

            if (ValidationOptions == null)
            {
                // Defaults used when the client sends no options: anchor links and structure are
                // checked, and full rather than simple regex matching is used.
                ValidationOptions = new CHtmlValidationOptions()
                {
                    IsValidateAnchorLinks = true,
                    UseSimpleRegex = false,
                    IsValidateStructure = true
                };
            }
            CHtmlValidationResult valResult;

            //loop through
            foreach (var subsection in subsections)
            {
                // Each subsection's HTML is validated in the loaded order; the last subsection's
                // content remains on ValidationOptions after the loop.
                ValidationOptions.Content = subsection.Content;
                valResult = valHTML.Validate(ValidationOptions);

                if (!valResult.Success)
                {
                    // Only failing subsections are returned, each with its validation result
                    // attached.
                    subsection.ValidationResult = valResult;

                    //Optimize network speed, by not needing to send content back.
                    subsection.Content = "";
                    // Content and TransactionID are blanked on the returned entities, so these
                    // copies no longer carry the subsection's HTML.
                    subsection.TransactionID = null;

                    invalidSubsections.Add(subsection);
                }
            }

            // An array of the failing subsections, empty when all pass.
            oCSR.Data = invalidSubsections.ToArray();

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves a list of active file resources.
    /// </summary>
    /// <param name="DuplicateActiveFiles"></param>
    /// <param name="Search"></param>
    /// <returns></returns>
    [WebMethod()]
    public CServiceResult ExternalSubsectionFileListing(bool DuplicateActiveFiles, string Search)
    {
        // Works in two modes. It can list the image and link resources referenced by each
        // subsection's HTML, optionally filtered by Search. With DuplicateActiveFiles, it instead
        // copies every referenced file into the external_active folder and reports the missing
        // ones.
        CServiceResult oCSR = GetServiceResult(false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            bool testIsDebug = false;
            bool testIsFileMissing = false;
            StringBuilder sbOut = new StringBuilder();
            // Source files are read from "external/" under ProjectFilePathBase and copied to
            // "external_active/" beside it; each has "images" and "links" subfolders.
            string folderExternalSource = CAppManager.ProjectFilePathBase + "external/";
            string folderExternalActive = CAppManager.ProjectFilePathBase + "external_active/";
            CEExternalSubsections subsections = Base.Service.Client.CSCExternalSubsection.Instance().GetAll();
            // Matches a quoted value that starts with the editor image token and captures
            // everything after the token up to the next quote. With a token T, the text
            // src="Tphoto%20a.png?DN=Front" yields the capture photo%20a.png?DN=Front. The token
            // is escaped, so its characters match literally.
            Regex regexImage = new Regex(@"[""']" + Regex.Escape(CAppManager.EditorImageToken) + "([^\"']+?)[\"']", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            // Same pattern for the editor link token; both patterns ignore case.
            Regex regexLink = new Regex(@"[""']" + Regex.Escape(CAppManager.EditorLinkToken) + "([^\"']+?)[\"']", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            List<Regex> listRegex = new List<Regex>();
            // One result list per regex, in the same order: index 0 collects images and index 1
            // links.
            List<List<CSubsectionResourceDetail>> listResource = new List<List<CSubsectionResourceDetail>>();
            // Base URL for the listing's hrefs; the file segment is appended later without
            // decoding.
            string virtualPath = CUtils.GetWebsiteResolvedURL("~/dynamic/", true) + "external/";
            // Search is lowercased once here and the compared values are lowercased below, so
            // matching ignores case.
            Search = CLibraryUtils.ForceString(Search).ToLower();
            bool isSearch = (Search != "");

            listRegex.Add(regexImage);
            listRegex.Add(regexLink);

            for (int i = 0; i < listRegex.Count; i++)
            {
                listResource.Add(new List<CSubsectionResourceDetail>());
            }

            // Emptying happens before any subsection is read, so a failure later in the run leaves
            // the active folder empty or partly filled.
            if (DuplicateActiveFiles)
            {
                if (!Directory.Exists(folderExternalActive))
                {
                    Welravia.Web.Utils.CUtils.CreateDirectory(folderExternalActive);
                }
                else
                {
                    //Empty the destination directory each time.  This is because we don't have a linking between a user delete and source file that was existed within an active file type.
                    //   That should have been deleted already, but some users follow a path of editing attachments before saving existing content, they delete source files
                    //   but the active content will still contain a reference...
                    CUtils.EmptyDirectoryContents(folderExternalActive);
                }
            }

            // The outer loop runs over subsections and the inner loop over the two regexes, so the
            // output lists each subsection's images before its links.
            for (int subsectionHtmlRegexIndex = 0; subsectionHtmlRegexIndex < subsections.Count; subsectionHtmlRegexIndex++)
            {
                CEExternalSubsection subsection = subsections[subsectionHtmlRegexIndex];
                // The heading uses DisplayName, falling back to Name when that is null or empty.
                string regexDesc = subsection.DisplayName;

                if (string.IsNullOrEmpty(regexDesc))
                {
                    regexDesc = subsection.Name;
                }

                // Null content becomes "" through ForceString, so Matches always receives a
                // string.
                string regexContent = CLibraryUtils.ForceString(subsection.Content);
                for (int lookupExpressionIndex = 0; lookupExpressionIndex < listRegex.Count; lookupExpressionIndex++)
                {
                    string displayType = "";
                    string destinationFolder = "";
                    Regex lookupExpression = listRegex[lookupExpressionIndex];
                    List<CSubsectionResourceDetail> lookupBuffer = listResource[lookupExpressionIndex];

                    // Indexes 0 and 1 pick the heading label and the destination folder; they must
                    // stay aligned with the order in which the regexes were added to listRegex.
                    switch (lookupExpressionIndex)
                    {
                        case 0:
                            displayType = "Images";
                            destinationFolder = "images";
                            break;
                        case 1:
                            displayType = "Files";
                            destinationFolder = "links";
                            break;
                    }

                    var lookupMatchesRegex = lookupExpression.Matches(regexContent);
                    // A subsection with no match for this regex contributes no HTML.
                    if (lookupMatchesRegex != null && lookupMatchesRegex.Count > 0)
                    {
                        string regexHTML = "";

                        //header
                        regexHTML += string.Format("<div class='AdminExtSubsectionFileListingHeader'>" +
                                                "  <div class='label-subsection-icon-title'>{2}</div>" +
                                                "  <div class='label-subsection-title'>" +
                                                    "      <span class='label-subsection-title-id'>{0}</span>&nbsp;{1}" +
                                                "  </div>" +
                                                "</div>",
                                                subsection.SubsectionID,
                                                Welravia.Web.Utils.CUtils.HtmlEncode(regexDesc),
                                                Welravia.Web.Utils.CUtils.HtmlEncode(displayType));
                        // Names and labels are HTML-encoded. The heading and list are built as one
                        // fragment, which is appended only after the loop decides whether to keep
                        // it.
                        regexHTML += "<div class='AdminExtSubsectionFileListingDetail'>" +
                                        "    <ul>";

                        bool lookupMatchFound = false;
                        foreach (Match lookupMatch in lookupMatchesRegex)
                        {
                            if (lookupMatch.Success && lookupMatch.Groups.Count > 1)
                            {
                                string fileName = lookupMatch.Groups[1].Value;

                                // Splits off a query string. With "photo%20a.png?DN=Front", posInd
                                // is 13, DN gives "Front", and fileName becomes "photo%20a.png". A
                                // '?' at position 0 is not treated as a query.
                                int posInd = fileName.IndexOf("?");
                                string fileDisplayName = "";
                                if (posInd > 0)
                                {
                                    try
                                    {
                                        // ParseQueryString receives the text from the '?' on and
                                        // skips the leading '?'; a parse failure leaves the
                                        // display name empty.
                                        fileDisplayName = HttpUtility.ParseQueryString(fileName.Substring(posInd)).Get("DN");
                                    }
                                    catch (Exception)
                                    {
                                        fileDisplayName = "";
                                    }
                                    fileName = fileName.Substring(0, posInd);
                                }

                                // The decoded name ("photo a.png") is used for searching and for
                                // the copy step, while the href keeps the encoded form.
                                string resolvedFileName = Welravia.Web.Utils.CUtils.URLDecode(fileName);
                                
                                // For example, virtualPath + "images/photo%20a.png".
                                string actualHref = string.Format("{0}{1}/{2}",
                                    virtualPath,
                                    destinationFolder,
                                    fileName);
                                bool append = true;
                                if (isSearch)
                                {
                                    // During a search, an entry is listed when its decoded file
                                    // name or its display name contains the search text.
                                    append = resolvedFileName.ToLower().Contains(Search) || (fileDisplayName != "" && fileDisplayName.ToLower().Contains(Search));
                                }

                                if (append)
                                {
                                    lookupMatchFound = true;
                                    regexHTML += string.Format("<li>" +
                                                                "  <a target='_blank' data-role='none' data-rel='external' href='{0}'>{1}</a>{2}" +
                                                                "</li>",
                                                                actualHref,
                                                                Welravia.Web.Utils.CUtils.HtmlEncode(fileName),
                                                                (fileDisplayName != "" ? "<div class='AdminExtSubsectionFileListingDisplayName'>" + Welravia.Web.Utils.CUtils.HtmlEncode(fileDisplayName) + "</div>" : ""));
                                }

                                // Every match is recorded for the copy step, including entries
                                // that Search filtered out of the listing.
                                lookupBuffer.Add(new CSubsectionResourceDetail()
                                {
                                    SubsectionID = subsection.SubsectionID,
                                    FileName = resolvedFileName
                                });

                            }
                        }

                        regexHTML += "    </ul>" +
                                        "</div>";

                        // Without a search every matched block is kept; with one, only blocks in
                        // which at least one entry passed the filter.
                        if (!isSearch || (isSearch && lookupMatchFound != false))
                        {
                            sbOut.Append(regexHTML);
                        }
                    }
                }
            }

            if (DuplicateActiveFiles)
            {
                // Keys are the IDs of subsections that reference a missing file; only the keys
                // appear in the output.
                Dictionary<int, int> fatalFileRef = new Dictionary<int, int>();

                if (!testIsDebug)
                {
                    // In copy mode the listing built above is discarded and replaced by a list of
                    // missing files.
                    sbOut = new StringBuilder();
                    sbOut.AppendLine("<ul>");
                }

                for (int lookupIndex = 0; lookupIndex < listResource.Count; lookupIndex++)
                {
                    List<CSubsectionResourceDetail> lookupResource = listResource[lookupIndex];
                    string destinationFolderName = "";
                    string tokenParam = "";

                    switch (lookupIndex)
                    {
                        case 0:
                            destinationFolderName = "images";
                            tokenParam = CAppManager.EditorImageToken;
                            break;
                        case 1:
                            destinationFolderName = "links";
                            tokenParam = CAppManager.EditorLinkToken;
                            break;
                    }

                    if (lookupResource == null)
                    {
                        lookupResource = new List<CSubsectionResourceDetail>();
                    }

                    // Per-folder target such as ".../external_active/images/", created if absent.
                    string targetDirectoryName = string.Format("{0}{1}/", folderExternalActive, destinationFolderName);
                    if (!Directory.Exists(targetDirectoryName))
                    {
                        Welravia.Web.Utils.CUtils.CreateDirectory(targetDirectoryName);
                    }

                    // Each distinct decoded name is copied once, even if several subsections use
                    // it. Distinct is case-sensitive, so "A.png" and "a.png" are handled
                    // separately.
                    List<string> distinctFileNames = lookupResource.Select(o => o.FileName).Distinct().ToList();
                    foreach (string fileName in distinctFileNames)
                    {
                        // The source path is built from the decoded name, for example
                        // ".../external/images/photo a.png".
                        string fileSource = string.Format("{0}{1}/{2}", folderExternalSource, destinationFolderName, fileName);
                        if (!File.Exists(fileSource))
                        {
                            if (testIsDebug)
                            {
                                throw new Exception("File not found - " + fileSource);
                            }
                            
                            //Resource not found
                            int entityID = 0;
                            // The first subsection that referenced the file (case-insensitive name
                            // match) is named in the report, even when several did.
                            foreach (CSubsectionResourceDetail resourceDetail in lookupResource)
                            {
                                if (resourceDetail.FileName.Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    entityID = resourceDetail.SubsectionID;
                                    break;
                                }
                            }

                            // Each report line reads like "Subsection_ID: 12 | <token> | "
                            // followed by the underlined file name, with every part HTML-encoded.
                            string msgFileMissing = Welravia.Web.Utils.CUtils.HtmlEncode(string.Format("Subsection_ID: {0}", entityID));
                            msgFileMissing += Welravia.Web.Utils.CUtils.HtmlEncode(" | " + tokenParam + " | ");
                            msgFileMissing += "<u>" + Welravia.Web.Utils.CUtils.HtmlEncode(fileName) + "</u>";
                            
                            sbOut.AppendLine(string.Format("<li>{0}</li>", msgFileMissing));
                            

                            // The first missing file for a subsection adds its ID with 0, and
                            // later ones increment the value; only the keys are used in the
                            // output.
                            if (! fatalFileRef.ContainsKey(entityID))
                            {
                                fatalFileRef.Add(entityID, 0);
                            }
                            else
                            {
                                fatalFileRef[entityID] = fatalFileRef[entityID] + 1;
                            }

                        }
                        else if (!testIsFileMissing)
                        {
                            // Existing targets are overwritten, since the third argument is true.
                            File.Copy(fileSource,
                                     string.Format("{0}{1}", targetDirectoryName, fileName), true);
                        }
                    }
                }

                if (! testIsDebug)
                {
                    sbOut.AppendLine("</ul>");
                    // Summary line such as "IN (12, 40)", listing the subsection IDs with missing
                    // files, or "IN ()" when there are none.
                    sbOut.AppendLine(string.Format("<div>{0}</div>", Welravia.Web.Utils.CUtils.HtmlEncode(string.Format("IN ({0})", string.Join(", ", fatalFileRef.Keys.Select(o => "" + o).ToArray())))));
                }
            }

            // Data is an HTML string in both modes.
            oCSR.Data = sbOut.ToString();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //External Subsection

    #region External SectionSubsection

    /// <summary>
    /// Retrieves a list of section subsections by specific search parameters.
    /// </summary>
    /// <param name="SectionID"></param>
    /// <param name="SubsectionID"></param>
    /// <param name="SubsectionTypeID"></param>
    /// <param name="PresentationVersionID"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = false)]
    public CServiceResult ExternalSectionSubsectionGetByForeignKey(int SectionID, int SubsectionID, int SubsectionTypeID, int PresentationVersionID, enColExternalSectionSubsection SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        // Session disabled. Uses the same full-fetch-then-sort approach as
        // ExternalPresentationVersionGetByForeignKey, here for the OrderNoASC_DisplayOrderASC
        // sort.
        CServiceResult oCSR = GetServiceResult(false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEExternalSectionSubsections sectionSubsections = new CEExternalSectionSubsections();
            
            //Client side sorting for speed and memory optimization...
            if (PageSize != 0 &&
                SortColumn == enColExternalSectionSubsection.OrderNoASC_DisplayOrderASC)
            {
                // Reached only with a PageSize other than 0 and that sort: PageSize 25 takes this
                // branch, PageSize 0 does not. Paging is cleared and DefaultHide is sent as the
                // sort column, so every matching row is loaded.
                PageSize = 0;
                PageNum = 0;
                SortColumn = enColExternalSectionSubsection.DefaultHide;
                sectionSubsections = Base.Service.Client.CSCExternalSectionSubsection.Instance().GetByForeignKey(SectionID, SubsectionID, SubsectionTypeID, PresentationVersionID, SortColumn, SortAscending, PageSize, PageNum);

                // Reorders the loaded rows by OrderNo in memory.
                sectionSubsections.SetSortedEntityList
                    (o => o.OrderNo, sectionSubsections, false, PageNum, PageSize, 1, true);
            }
            else
            {
                sectionSubsections = Base.Service.Client.CSCExternalSectionSubsection.Instance().GetByForeignKey(SectionID, SubsectionID, SubsectionTypeID, PresentationVersionID, SortColumn, SortAscending, PageSize, PageNum);
            }
            
            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (sectionSubsections == null)
            {
                sectionSubsections = new CEExternalSectionSubsections();
            }

            csd.SetValue(sectionSubsections);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //External SectionSubsection

    #region External SubsectionType

    /// <summary>
    /// Retrieves a list of external subsection type by specific search parameters.
    /// </summary>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = false)]
    public CServiceResult ExternalSubsectionTypeGetByForeignKey(enColExternalSubsectionType SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult(false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEExternalSubsectionTypes subsectionTypes = new CEExternalSubsectionTypes();

            // Subsection types with the client's sort and paging, session disabled.
            subsectionTypes = Base.Service.Client.CSCExternalSubsectionType.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);
            
            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (subsectionTypes == null)
            {
                subsectionTypes = new CEExternalSubsectionTypes();
            }

            csd.SetValue(subsectionTypes);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //External SubsectionType

    #region External Token

    /// <summary>
    /// Retrieves a specific token.
    /// </summary>
    /// <param name="TokenID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ExternalTokenGetByPrimaryKey(int TokenID, bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Token by ID with DeepLoad passed through; a missing token becomes an empty object.
            CEExternalToken externalToken = Base.Service.Client.CSCExternalToken.Instance().GetByPrimaryKey(TokenID, DeepLoad);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (externalToken == null)
            {
                externalToken = new CEExternalToken();
            }

            oCSR.Data = externalToken;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves a list of external token by specific search parameters.
    /// </summary>
    /// <param name="TokenTypeID"></param>
    /// <param name="Name"></param>
    /// <param name="SearchCriteria"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ExternalTokenGetByForeignKey(int TokenTypeID, string Name, string SearchCriteria, enColExternalToken SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEExternalTokens externalTokens = new CEExternalTokens();

            if (CLibraryUtils.ForceString(SearchCriteria) != "")
            {
                //Handle Filtering
                NameValueCollection caseReplace = new NameValueCollection();

                //Ensure not-parsable Regex characters are handled. (e.g. Latex symbols, etc...)
                caseReplace.Add("[", "[[]");
                // Each "[" becomes "[[]" before the search text reaches the service, so "x[1]"
                // becomes "x[[]1]"; no other character is replaced.
                SearchCriteria = Welravia.Web.Utils.CUtils.ReplaceToks(SearchCriteria, caseReplace);
            }

            // TokenTypeID and Name filter alongside the adjusted SearchCriteria.
            externalTokens = Base.Service.Client.CSCExternalToken.Instance().GetByForeignKey(TokenTypeID, Name, SearchCriteria, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (externalTokens == null)
            {
                externalTokens = new CEExternalTokens();
            }

            csd.SetValue(externalTokens);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Saves External token.
    /// </summary>
    /// <param name="ExternalTokenItem"></param>
    /// <param name="DeepSave"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ExternalTokenSave(CEExternalToken_JSON ExternalTokenItem, bool DeepSave)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Tokens with the same name are fetched; any of them whose TokenID differs from the
            // item being saved means the name is already taken.
            CEExternalTokens existing = Base.Service.Client.CSCExternalToken.Instance().GetByForeignKey(0, ExternalTokenItem.Name, null);
            if (existing != null)
            {
                if (existing.Any(o => !(o.TokenID == ExternalTokenItem.TokenID)))
                {
                    throw new CRequestValidationEx("The name specified is already in use; a unique name is required.");
                }
            }

            // The token is saved before the file handling, so a later file error cannot undo the
            // save.
            CEExternalToken externalTokenResult = Base.Service.Client.CSCExternalToken.Instance().Save(CAppManager.AppSettings, ExternalTokenItem, "save");

            oCSR.Data = externalTokenResult;

            // File handling has its own try block: failures are logged, and the result already set
            // in Data is still returned as a success.
            try
            {
                //Handle File Uploads here 
                if (CLibraryUtils.ForceString(ExternalTokenItem.ContentJSON) != "")
                {
                    // ContentJSON must be an object whose "d" property is itself an object;
                    // otherwise the cast throws and the inner catch logs the error.
                    JObject jContent = JsonConvert.DeserializeObject<JObject>(ExternalTokenItem.ContentJSON);
                    JObject jToken = (JObject)jContent.GetValue("d");

                
                    JToken jTokenTemp = null;

                    // Only TokenTypeID 2 has its file_upload entry handled; every other type skips
                    // the file handling.
                    switch (ExternalTokenItem.TokenTypeID)
                    {
                        case 2:

                            if (jToken.TryGetValue("file_upload", out jTokenTemp))
                            {
                                // The file_upload entry holds a Value object with UploadFileName
                                // and OriginalFileName.
                                JObject jProperty = (JObject)jTokenTemp;
                                JObject jPropertyValue = (JObject)jProperty.GetValue("Value");

                                // Each token gets its own folder, for example "<base>token/17/"
                                // for TokenID 17.
                                string path = string.Format("{0}{1}/{2}/", CAppManager.ProjectFileExternalContentPathBase, "token", externalTokenResult.TokenID);
                                string uploadFileName = null;
                                string originalFileName = null;

                                if (jPropertyValue.TryGetValue("UploadFileName", out jTokenTemp))
                                {
                                    uploadFileName = (string)((JValue)jTokenTemp).Value;
                                }

                                if (jPropertyValue.TryGetValue("OriginalFileName", out jTokenTemp))
                                {
                                    originalFileName = (string)((JValue)jTokenTemp).Value;
                                }

                                if (CLibraryUtils.ForceString(uploadFileName) != "")
                                {
                                    // The uploaded temporary file is looked up by bare name in the
                                    // caller's own upload folder, as in UserTempFileUploadCleanup.
                                    string renameFileTmp = string.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, this.AuthUserID, Path.GetFileName(uploadFileName));
                                    // If the temporary file is missing, nothing changes on disk.
                                    if (File.Exists(renameFileTmp))
                                    {
                                        var sourcFileInfo = new FileInfo(renameFileTmp);

                                        if (!Directory.Exists(path))
                                        {
                                            Welravia.Web.Utils.CUtils.CreateDirectory(path);
                                        }
                                        else
                                        {
                                            // An existing folder is emptied first, so after the
                                            // copy the token's folder holds only the new file.
                                            CUtils.EmptyDirectoryContents(path);
                                        }

                                        // The file is copied under its bare name, then the
                                        // temporary file is deleted.
                                        sourcFileInfo.CopyTo(path + Path.GetFileName(renameFileTmp), true);

                                        //delete file
                                        CUtils.DeleteFile(renameFileTmp);
                                    }
                                }
                                else
                                {
                                    // An empty upload name clears the token's folder, removing any
                                    // previous file.
                                    CUtils.EmptyDirectoryContents(path);
                                }
                            }

                            break;

                        default:

                            break;
                    }
                }
            }
            catch (Exception exFileUploads)
            {
                CUtils.Log(exFileUploads, false);
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Deletes external token.
    /// </summary>
    /// <param name="Item"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ExternalTokenDelete(CEExternalToken_JSON Item)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Deletes the token record through the service client; files in its token folder are
            // not touched here.
            Base.Service.Client.CSCExternalToken.Instance().Delete(CAppManager.AppSettings, Item);

            oCSR.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //External Token

    #region External TokenType

    /// <summary>
    /// Retrieves a list of external token type by specific search parameters.
    /// </summary>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ExternalTokenTypeGetByForeignKey(enColExternalTokenType SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEExternalTokenTypes externalTokenTypes = new CEExternalTokenTypes();

            // Token types with the client's sort and paging.
            externalTokenTypes = Base.Service.Client.CSCExternalTokenType.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (externalTokenTypes == null)
            {
                externalTokenTypes = new CEExternalTokenTypes();
            }

            csd.SetValue(externalTokenTypes);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //External TokenType
    
    #region Classification

    /// <summary>
    /// Retrieves a list of classification by specific search parameters.
    /// </summary>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ClassificationGetByForeignKey([CAttributeParameter(DefaultValue = enColClassification.CaseInsensitiveNameASC)] enColClassification SortColumn, 
        [CAttributeParameter(DefaultValue = true)] bool SortAscending, 
        [CAttributeParameter(DefaultValue = 0)] int PageSize,
        [CAttributeParameter(DefaultValue = 0)] int PageNum)
    {
        // Parameter defaults come from CAttributeParameter, and the method is marked
        // object-parameter based; the body only fetches classifications with the given sort and
        // paging.
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEClassifications classifications = new CEClassifications();

            classifications = Base.Service.Client.CSCClassification.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (classifications == null)
            {
                classifications = new CEClassifications();
            }

            csd.SetValue(classifications);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //Classification

    #region Platform

    /// <summary>
    /// Retrieves a list of platform by specific search parameters.
    /// </summary>
    /// <param name="FilterClassificationID"></param>
    /// <param name="FilterEditorGroupID"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult PlatformGetByForeignKey(
        [CAttributeParameter(DefaultValue = 0)] int FilterClassificationID,
        [CAttributeParameter(DefaultValue = 0)] int FilterEditorGroupID, 
        [CAttributeParameter(DefaultValue = enColPlatform.CaseInsensitiveNameASC)] enColPlatform SortColumn, 
        [CAttributeParameter(DefaultValue = true)] bool SortAscending, 
        [CAttributeParameter(DefaultValue = 0)] int PageSize,
        [CAttributeParameter(DefaultValue = 0)] int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            // Classification and editor group IDs filter the platforms; both default to 0.
            CEPlatforms platforms = Base.Service.Client.CSCPlatform.Instance().GetByForeignKey(FilterClassificationID, FilterEditorGroupID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (platforms == null)
            {
                platforms = new CEPlatforms();
            }

            csd.SetValue(platforms);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves a platform by providing a unique id.
    /// </summary>
    /// <param name="PlatformID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult PlatformGetByPrimaryKey(
        [CAttributeParameter(DefaultValue = 0)] int PlatformID,
        [CAttributeParameter(DefaultValue = false)] bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Platform by ID; a missing one becomes an empty CEPlatform.
            CEPlatform platform = Base.Service.Client.CSCPlatform.Instance().GetByPrimaryKey(PlatformID, DeepLoad);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (platform == null)
            {
                platform = new CEPlatform();
            }

            oCSR.Data = platform;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //Platform

    #region Component

    /// <summary>
    /// Service to search and retrieve a list of all site components by read-only.
    /// </summary>
    /// <param name="LinkEditorForeignTypeID"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ComponentGetByForeignKey(
        [CAttributeParameter(DefaultValue = 0)] int LinkEditorForeignTypeID,
        [CAttributeParameter(DefaultValue = enColComponent.CaseInsensitiveNameASC)] enColComponent SortColumn, 
        [CAttributeParameter(DefaultValue = true)] bool SortAscending, 
        [CAttributeParameter(DefaultValue = 0)] int PageSize,
        [CAttributeParameter(DefaultValue = 0)] int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEComponents configSets = new CEComponents();

            // Components filtered by LinkEditorForeignTypeID, with the client's sort and paging.
            configSets = Base.Service.Client.CSCComponent.Instance().GetByForeignKey(LinkEditorForeignTypeID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (configSets == null)
            {
                configSets = new CEComponents();
            }

            csd.SetValue(configSets);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Service to retrieve a component with a unique ID.
    /// </summary>
    /// <param name="ComponentID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ComponentGetByPrimaryKey(
        int ComponentID = 0,
        bool DeepLoad = false)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Here the defaults are plain C# optional parameters rather than CAttributeParameter
            // attributes; an ID of 0 is still sent to the service.
            CEComponent component = Base.Service.Client.CSCComponent.Instance().GetByPrimaryKey(ComponentID, DeepLoad);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (component == null)
            {
                component = new CEComponent();
            }

            oCSR.Data = component;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //Component


    #region Foundation

    #region PlatformComponent

    /// <summary>
    /// Service to retrieve a classification platform with a unique ID.
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ClassificationPlatformGetByPrimaryKey(
        [CAttributeParameter(DefaultValue = 0)] int ID,
        [CAttributeParameter(DefaultValue = false)] bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Classification platform by ID; a missing one becomes an empty object.
            CEClassificationPlatform classificationPlatform = Base.Service.Client.CSCClassificationPlatform.Instance().GetByPrimaryKey(ID, DeepLoad);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (classificationPlatform == null)
            {
                classificationPlatform = new CEClassificationPlatform();
            }

            oCSR.Data = classificationPlatform;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Service to search and retrieve a list of classification platforms by read-only.
    /// </summary>
    /// <param name="ClassificationID"></param>
    /// <param name="PlatformID"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ClassificationPlatformGetByForeignKey(
        [CAttributeParameter(DefaultValue = 0)] int ClassificationID, 
        [CAttributeParameter(DefaultValue = 0)] int PlatformID, 
        [CAttributeParameter(DefaultValue = enColClassificationPlatform.ClassificationIDASC_PlatformIDASC)] enColClassificationPlatform SortColumn, 
        [CAttributeParameter(DefaultValue = true)] bool SortAscending, 
        [CAttributeParameter(DefaultValue = 0)] int PageSize,
        [CAttributeParameter(DefaultValue = 0)] int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEClassificationPlatforms classificationPlatforms = new CEClassificationPlatforms();

            // Both the classification ID and the platform ID filter the list.
            classificationPlatforms = Base.Service.Client.CSCClassificationPlatform.Instance().GetByForeignKey(ClassificationID, PlatformID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (classificationPlatforms == null)
            {
                classificationPlatforms = new CEClassificationPlatforms();
            }

            csd.SetValue(classificationPlatforms);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //

    #region ClassificationPlatformComponent

    /// <summary>
    /// Service to search and retrieve a list of classification platform components by read-only.
    /// </summary>
    /// <param name="ClassificationPlatformID"></param>
    /// <param name="PlatformID"></param>
    /// <param name="HasMultipleEditorGroups"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ClassificationPlatformComponentGetByForeignKey(
        [CAttributeParameter(DefaultValue = 0)] int ClassificationPlatformID,
        [CAttributeParameter(DefaultValue = 0)] int PlatformID, 
        [CAttributeParameter(DefaultValue = -1)] int HasMultipleEditorGroups,
        [CAttributeParameter(DefaultValue = enColClassificationPlatformComponent.CaseInsensitiveNameASC)] enColClassificationPlatformComponent SortColumn, 
        [CAttributeParameter(DefaultValue = true)] bool SortAscending, 
        [CAttributeParameter(DefaultValue = 0)] int PageSize,
        [CAttributeParameter(DefaultValue = 0)] int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEClassificationPlatformComponents configSets = new CEClassificationPlatformComponents();

            // HasMultipleEditorGroups defaults to -1 and is passed through unchanged.
            configSets = Base.Service.Client.CSCClassificationPlatformComponent.Instance().GetByForeignKey(ClassificationPlatformID, PlatformID, HasMultipleEditorGroups, 
                SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (configSets == null)
            {
                configSets = new CEClassificationPlatformComponents();
            }

            csd.SetValue(configSets);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //

    #region ClassificationPlatformRole

    /// <summary>
    /// Service to search and retrieve a list of classification platform roles by read-only.
    /// </summary>
    /// <param name="ClassificationID"></param>
    /// <param name="PlatformID"></param>
    /// <param name="Name"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ClassificationPlatformRoleGetByForeignKey(
        [CAttributeParameter(DefaultValue = 0)] int ClassificationID,
        [CAttributeParameter(DefaultValue = 0)] int PlatformID,
        [CAttributeParameter(DefaultValue = null)] string Name,
        [CAttributeParameter(DefaultValue = enColClassificationPlatformRole.CaseInsensitiveNameASC)] enColClassificationPlatformRole SortColumn,
        [CAttributeParameter(DefaultValue = true)] bool SortAscending,
        [CAttributeParameter(DefaultValue = 0)] int PageSize,
        [CAttributeParameter(DefaultValue = 0)] int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEClassificationPlatformRoles classificationPlatformRoles = new CEClassificationPlatformRoles();

            // Name is an optional filter, null by default.
            classificationPlatformRoles = Base.Service.Client.CSCClassificationPlatformRole.Instance().GetByForeignKey(ClassificationID, PlatformID, Name, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (classificationPlatformRoles == null)
            {
                classificationPlatformRoles = new CEClassificationPlatformRoles();
            }

            csd.SetValue(classificationPlatformRoles);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Service to retrieve a classification platform role with a unique ID.
    /// </summary>
    /// <param name="RoleID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ClassificationPlatformRoleGetByPrimaryKey(
        [CAttributeParameter(DefaultValue = 0)] int RoleID, 
        [CAttributeParameter(DefaultValue = false)] bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Loaded through the plugin manager's generic GetByPrimaryKey rather than the service
            // client, with null as its first and last arguments.
            CEClassificationPlatformRole classificationPlatform = ProjectHandler.PluginManager.GetByPrimaryKey<CEClassificationPlatformRole>(null, RoleID, DeepLoad, null);

            //These checks are to handle the error cases so the UI doesn't encounter an error.  
            if (classificationPlatform == null)
            {
                classificationPlatform = new CEClassificationPlatformRole();
            }

            oCSR.Data = classificationPlatform;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Service to save classification platform role.
    /// </summary>
    /// <param name="MethodRequest"></param>
    /// <param name="Item"></param>
    /// <param name="DeepSave"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(IsAdministratorBase = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ClassificationPlatformRoleSave(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string Item, 
        [CAttributeParameter(DefaultValue = false)] bool DeepSave)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Item arrives as a JSON string and is deserialized into the JSON entity type.
            CEClassificationPlatformRole_JSON itemJSON = DeserializeParam<CEClassificationPlatformRole_JSON>(Item);

            string name = CLibraryUtils.ForceString(itemJSON.Name, "");
            CEClassificationPlatformRole existItem = null;
            if (name != "")
            {
                // Looks for one existing role with the same name (first page, one row) to enforce
                // unique names.
                var existItems = Base.Service.Client.CSCClassificationPlatformRole.Instance().GetByForeignKey(0, 0, name, enColClassificationPlatformRole.None, true, 1, 1);
                if (existItems != null && existItems.Any())
                {
                    existItem = existItems.First();
                }
            }

            // Fails when the name is blank or when another role (a different RoleID) already has
            // it; saving a role under its own current name passes.
            if (name == "" || 
                (existItem != null && 
                existItem.RoleID != itemJSON.RoleID))
            {
                // The message uses the UI label for Name when the module's entity metadata defines
                // one: a DisplayName of "Role Title" gives "Role Title is required.", otherwise
                // the label is "Name".
                string nameProperty = "Name";
                CPropertyDetails entityMetadata = null;
                if (MethodRequest != null)
                {
                    entityMetadata = ProjectHandler.GetEntityMetadata(MethodRequest.ModuleID, MethodRequest.TemplateParams);
                }

                if (entityMetadata != null)
                {
                    // The property name is taken from the expression, so the metadata lookup
                    // follows a rename of Name.
                    string varPropertyName = CUtils.GetPropertyName<CEClassificationPlatformRole>(o => o.Name);
                    foreach (var entityProp in entityMetadata)
                    {
                        if (varPropertyName.Equals(entityProp.Name))
                        {
                            //found
                            if (! string.IsNullOrEmpty(entityProp.DisplayName))
                            {
                                nameProperty = entityProp.DisplayName;
                            }

                            break;
                        }
                    }
                }

                if (name == "")
                {
                    throw new CRequestValidationEx(string.Format("{0} is required.", nameProperty));
                }
                else
                {
                    throw new CRequestValidationEx(string.Format("{0} specified is already in use; an unique name is required.", nameProperty));
                }
            }

            // The plugin hook runs after the name checks and before the save.
            ProjectHandler.PluginManager.OnPreSave(itemJSON, DeepSave);

            // Data holds what Save returns.
            oCSR.Data = Base.Service.Client.CSCClassificationPlatformRole.Instance().Save(CAppManager.AppSettings, itemJSON, "save", DeepSave);

            // Clears the security cache for this role ID and every cache entry whose key starts
            // with the CLASS_PLATFORM_ROLE prefix, so cached role data reflects the save.
            ProjectHandler.ClearSecurityCachedEntity<CEClassificationPlatformRole>(itemJSON.RoleID);
            CCacheManager.ClearAllByMatchPartialPrefix(enAppCacheItemKeyPrefix.CLASS_PLATFORM_ROLE);
	    }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Service to delete classification platform roles.
    /// </summary>
    /// <param name="methodRequest"></param>
    /// <param name="List"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    [CAttributeWebMethodRoleAuthentication(IsAdministratorBase = true)]
    public CServiceResult ClassificationPlatformRoleDelete(CWebMethodRequest methodRequest, 
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string List)
    {
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // List is a JSON array; an empty array skips the delete and still returns true.
            CEClassificationPlatformRole_JSON[] itemsJSON = DeserializeParam<CEClassificationPlatformRole_JSON[]>(List);

            CEClassificationPlatformRoles items = new CEClassificationPlatformRoles();
            items.AddRange(itemsJSON);

            if (items.Any())
            {
                // All roles are deleted in one service call.
                Base.Service.Client.CSCClassificationPlatformRole.Instance().Delete(CAppManager.AppSettings, items);

                foreach (var item in items)
                {
                    ProjectHandler.ClearSecurityCachedEntity<CEClassificationPlatformRole>(item.RoleID);
                }

                // Clears by the literal "CLASS_PLATFORM_ROLE_" string, while
                // ClassificationPlatformRoleSave clears by the enAppCacheItemKeyPrefix value;
                // changing either prefix changes which entries each method clears.
                CCacheManager.ClearAllByMatchPartialPrefix("CLASS_PLATFORM_ROLE_");
            }

            oCSR.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //


    #region PlatformDefaultRequestRole

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult PlatformDefaultRequestRoleGetByForeignKey([CAttributeParameter(DefaultValue = 0)] int PlatformID, 
        [CAttributeParameter(DefaultValue = 0)] int RoleID, 
        [CAttributeParameter(DefaultValue = enColPlatformDefaultRequestRole.ESRIComponentNameASC_RoleNameASC)] enColPlatformDefaultRequestRole SortColumn, 
        [CAttributeParameter(DefaultValue = true)] bool SortAscending, 
        [CAttributeParameter(DefaultValue = 0)] int PageSize,
        [CAttributeParameter(DefaultValue = 0)] int PageNum)
    {
        // Default request roles filtered by platform and role, with the declared default sort.
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEPlatformDefaultRequestRoles defaultRoles = null;

            defaultRoles = Base.Service.Client.CSCPlatformDefaultRequestRole.Instance().GetByForeignKey(PlatformID, RoleID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (defaultRoles == null)
            {
                defaultRoles = new CEPlatformDefaultRequestRoles();
            }

            csd.SetValue(defaultRoles);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult PlatformDefaultRequestRoleGetByPrimaryKey([CAttributeParameter(DefaultValue = 0)] int PlatformID, 
        [CAttributeParameter(DefaultValue = 0)] int RoleID, 
         [CAttributeParameter(DefaultValue = false)] bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // The primary key is the (PlatformID, RoleID) pair.
            CEPlatformDefaultRequestRole defaultRole = Base.Service.Client.CSCPlatformDefaultRequestRole.Instance().GetByPrimaryKey(PlatformID, RoleID, DeepLoad);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (defaultRole == null)
            {
                defaultRole = new CEPlatformDefaultRequestRole();
            }

            oCSR.Data = defaultRole;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    [CAttributeWebMethodRoleAuthentication(IsAdministratorBase = true)]
    public CServiceResult PlatformDefaultRequestRoleSave([CAttributeParameter(DefaultValue = null)] CEPlatformDefaultRequestRole Item, 
        [CAttributeParameter(DefaultValue = false)] bool DeepSave)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Whether platform role requests must be distinct is read from the project's
            // permission settings and passed to Save as its last argument.
            bool forceDistinctPlatformRoleRequest = ProjectHandler.RolePermissionSetting.IsForceDistinctPlatformRoleRequest;
            oCSR.Data = Base.Service.Client.CSCPlatformDefaultRequestRole.Instance().Save(CAppManager.AppSettings, 
                Item, "save", DeepSave, forceDistinctPlatformRoleRequest);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }
        
    #endregion //

    #region EditorGroup

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorGroupGetByPrimaryKey(CWebMethodRequest MethodRequest,
        int EditorGroupID = 0, 
        int SearchClassificationPlatformID = 0,
        int SearchComponentID = 0,
        bool DeepLoad = false, 
        bool IsInitNotFound = false)
    {
        // Finds an editor group by ID, or by classification platform and component, optionally
        // creating one when none exists; on deep loads it then attaches the caller's content
        // exports.
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }
        
        try
        {
            CEEditorGroup editorGroup = null;
            if (EditorGroupID != 0)
            {
                // An explicit ID wins, and the search arguments are ignored when it is set.
                editorGroup = Base.Service.Client.CSCEditorGroup.Instance().GetByPrimaryKey(EditorGroupID, DeepLoad);
            }
            else if (SearchClassificationPlatformID != 0 && SearchComponentID != 0)
            {
                // Both search IDs must be non-zero; otherwise editorGroup stays null and an empty
                // group is returned.
                CEEditorGroups editorGroups = Base.Service.Client.CSCEditorGroup.Instance().GetByForeignKey(SearchClassificationPlatformID, SearchComponentID, null);
                if (editorGroups != null && editorGroups.Count > 0)
                {
                    // When several groups match the pair, the first one returned is used.
                    editorGroup = editorGroups.First();
                }
                else if (IsInitNotFound)
                {
                    //Attempt to create a dummy editor group based on the selected classification platform and component.
                    CEEditorGroup_JSON dummyItem = new CEEditorGroup_JSON() { ClassificationPlatformID = SearchClassificationPlatformID, ComponentID = SearchComponentID, EditorForeignTypeID = null };
                    
                    //On-Presave plugin hook.
                    ProjectHandler.PluginManager.OnPreSave(dummyItem, true, "EditorGroupGetByPrimaryKey");

                    // A group is created only when IsInitNotFound is set. The pre-save hook has
                    // already seen the placeholder item, built from the two IDs with a null editor
                    // foreign type.
                    try
                    {
                        editorGroup = Base.Service.Client.CSCEditorGroup.Instance().Save(CAppManager.AppSettings, dummyItem, "init", true);
                    }
                    catch (Exception initEx)
                    {
                        // If the create fails, the error is logged and the pair is searched again,
                        // so a group that exists by then is still returned; otherwise the result
                        // is null.
                        CUtils.Log(initEx, false);
                        editorGroups = Base.Service.Client.CSCEditorGroup.Instance().GetByForeignKey(SearchClassificationPlatformID, SearchComponentID, null);
                        if (editorGroups != null && editorGroups.Count > 0)
                        {
                            editorGroup = editorGroups.First();
                        }
                        else
                        {
                            editorGroup = null;
                        }
                    }
                }

                if (editorGroup != null)
                {
                    // The found or created group is reloaded by primary key so DeepLoad applies;
                    // search and save results are not returned directly.
                    editorGroup = Base.Service.Client.CSCEditorGroup.Instance().GetByPrimaryKey(editorGroup.EditorGroupID, DeepLoad);
                }
            }

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (editorGroup == null)
            {
                editorGroup = new CEEditorGroup();
            }

            // Exports are attached only on deep loads, for a saved group with a classification
            // platform and an authenticated caller.
            if (DeepLoad && editorGroup.ClassificationPlatformID != 0 && editorGroup.EditorGroupID != 0 && AuthUserID != 0)
            {
                // The arguments select exports for this platform, user and group, with 0 for the
                // next three IDs and -1 and 0 last; a null result becomes an empty collection.
                editorGroup.UserContentExports = Base.Service.Client.CSCUserContentExport.Instance().GetByForeignKey(editorGroup.ClassificationPlatformID, 
                    AuthUserID,
                    editorGroup.EditorGroupID,
                    0,
                    0,
                    0,
                    -1,
                    0);

                if (editorGroup.UserContentExports == null)
                {
                    editorGroup.UserContentExports = new CEUserContentExports();
                }
            }

            oCSR.Data = editorGroup;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Service to save editor group.
    /// </summary>
    /// <param name="MethodRequest"></param>
    /// <param name="Item"></param>
    /// <param name="DeepSave"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorGroupSave(CWebMethodRequest MethodRequest, 
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string Item,
        bool DeepSave = false, bool IsRefreshUserExportList = false)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }
        
        try
        {
            // Deserializes the JSON item, runs the pre-save plugin hook, then saves.
            CEEditorGroup_JSON itemJSON = DeserializeParam<CEEditorGroup_JSON>(Item);

            //On-Presave plugin hook.
            ProjectHandler.PluginManager.OnPreSave(itemJSON, DeepSave);

            // Data holds what Save returns.
            oCSR.Data = Base.Service.Client.CSCEditorGroup.Instance().Save(CAppManager.AppSettings, itemJSON, "save", DeepSave);

            // The exports are set on itemJSON, cast to CEEditorGroup; Data carries them only if
            // Save returned that same object.
            if (IsRefreshUserExportList && AuthUserID != 0 && itemJSON.ClassificationPlatformID != 0 && itemJSON.EditorGroupID != 0)
            {
                ((CEEditorGroup)itemJSON).UserContentExports = Base.Service.Client.CSCUserContentExport.Instance().GetByForeignKey(itemJSON.ClassificationPlatformID, 
                    AuthUserID,
                    itemJSON.EditorGroupID,
                    0,
                    0,
                    0,
                    -1,
                    0);
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #region EditorGroupContent

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorGroupContentGetByForeignKey(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = 0)] int EditorGroupID,
        [CAttributeParameter(DefaultValue = 0)] int ParentContentID,
        [CAttributeParameter(DefaultValue = 0)] int ContentID,
        [CAttributeParameter(DefaultValue = 0)] int ContentStateID,
        [CAttributeParameter(DefaultValue = 0)] int FilterContentTypeID,
        [CAttributeParameter(DefaultValue = enColEditorGroupContent.WeightASC_DisplayOrderASC_CaseInsensitiveSubjectASC)] enColEditorGroupContent SortColumn,
        [CAttributeParameter(DefaultValue = true)] bool SortAscending,
        [CAttributeParameter(DefaultValue = 0)] int PageSize,
        [CAttributeParameter(DefaultValue = 0)] int PageNum)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEEditorGroupContents editorGroupContent = null;

            // All five IDs filter the content; the default sort is by weight, then display order,
            // then subject.
            editorGroupContent = Base.Service.Client.CSCEditorGroupContent.Instance().GetByForeignKey(EditorGroupID, ParentContentID, ContentID, ContentStateID, FilterContentTypeID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (editorGroupContent == null)
            {
                editorGroupContent = new CEEditorGroupContents();
            }

            csd.SetValue(editorGroupContent);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //EditorGroupContent
    
    #region Content

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ContentGetByForeignKey(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = 0)] int ContentTypeID,
        [CAttributeParameter(DefaultValue = 0)] int EditorGroupID,
        [CAttributeParameter(DefaultValue = 0)] int ParentContentID,
        [CAttributeParameter(DefaultValue = 0)] int StatementID,
        [CAttributeParameter(DefaultValue = enColContent.ContentIDASC)] enColContent SortColumn,
        [CAttributeParameter(DefaultValue = true)] bool SortAscending,
        [CAttributeParameter(DefaultValue = 0)] int PageSize,
        [CAttributeParameter(DefaultValue = 0)] int PageNum)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEContents content = null;
            
            // Content filtered by type, group, parent and statement.
            content = Base.Service.Client.CSCContent.Instance().GetByForeignKey(ContentTypeID, EditorGroupID, ParentContentID, StatementID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (content == null)
            {
                content = new CEContents();
            }

            csd.SetValue(content);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }
    #endregion //Content

    #endregion //EditorGroup

    #region EditorCriteria

    /// <summary>
    /// Mixed use for both administration and web-part.
    /// </summary>
    /// <param name="EditorForeignType_ID"></param>
    /// <param name="IsEditable"></param>
    /// <param name="CanDelete"></param>
    /// <param name="FilterEditorGroupID"></param>
    /// <param name="FilterPermissionEditorGroupID"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorCriteriaGetByForeignKey(CWebMethodRequest MethodRequest,
        int EditorForeignType_ID = 0,
        int IsEditable = -1,
        int CanDelete = -1,
        int FilterEditorGroupID = 0,
        int FilterPermissionEditorGroupID = 0,
        enColEditorCriteria SortColumn = enColEditorCriteria.CaseInsensitiveNameASC,
        bool SortAscending = true,
        int PageSize = 0,
        int PageNum = 0)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEEditorCriterias criteriaItems = null;

            // IsEditable and CanDelete default to -1 and pass through unchanged, together with the
            // two editor group filters.
            criteriaItems = Base.Service.Client.CSCEditorCriteria.Instance().GetByForeignKey(EditorForeignType_ID, IsEditable, CanDelete, FilterEditorGroupID, FilterPermissionEditorGroupID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (criteriaItems == null)
            {
                criteriaItems = new CEEditorCriterias();
            }

            csd.SetValue(criteriaItems);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Service to search and retrieve a criteria item by read-only.
    /// </summary>
    /// <param name="EditorCriteriaID"></param>
    /// <param name="FilterEditorGroupID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorCriteriaGetByPrimaryKey(CWebMethodRequest MethodRequest,
        int EditorCriteriaID = 0,
        int FilterEditorGroupID = 0,
        bool DeepLoad = false)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CEEditorCriteria editorCriteria = null;
            // An ID of 0 skips the lookup, so an empty criteria item is returned.
            if (EditorCriteriaID != 0)
            {
                // Loads the criteria in the context of FilterEditorGroupID.
                editorCriteria = Base.Service.Client.CSCEditorCriteria.Instance().GetByPrimaryKeyForEditorGroup(EditorCriteriaID, FilterEditorGroupID, DeepLoad);
            }

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (editorCriteria == null)
            {
                editorCriteria = new CEEditorCriteria();
            }

            oCSR.Data = editorCriteria;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorCriteriaSave(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string Item,
        [CAttributeParameter(DefaultValue = false)] bool DeepSave,
        [CAttributeParameter(DefaultValue = null)] string ValidationField)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Item arrives as a JSON string.
            CEEditorCriteria_JSON itemJSON = DeserializeParam<CEEditorCriteria_JSON>(Item);

            #region Validate

            //Overload entity method with further checks/validations based on entity attribute tags.
            CBaseServiceEntity.PopulateFileEntityValues(itemJSON);
            // File-related values are filled in before Validate runs, and every validation message
            // is then joined into one error.
            List<string> errorMsgs = itemJSON.Validate(DeepSave);
            if (errorMsgs != null && errorMsgs.Any())
            {
                throw new CRequestValidationEx(string.Join(Environment.NewLine, errorMsgs.ToArray()));
            }

            #endregion //Validate

            // Group criteria are deep-saved for a new criteria item (ID 0); the flag is false on
            // updates.
            itemJSON.IsDeepSaveEditorGroupCriteria = itemJSON.EditorCriteriaID == 0;

            var result = Base.Service.Client.CSCEditorCriteria.Instance().Save(CAppManager.AppSettings, itemJSON, "save", DeepSave);

            // Data is a JSON string, not the entity.
            oCSR.Data = SerializeJSON(result);
        }
        catch (PathTooLongException)
        {
            // Declared before the general catch, so a path that is too long becomes a validation
            // message: with no ValidationField the text is "File Name(s) provided exceeds the max
            // allowable length; rename to a shorter length."
            if (CLibraryUtils.ForceString(ValidationField) == "")
            {
                ValidationField = "File Name(s)";
            }

            string valMsg = string.Format("{0} provided exceeds the max allowable length; rename to a shorter length.", ValidationField);
            // Reported through ConfigureValidationResult rather than ConfigureExceptionResult, so
            // it is returned as a validation result.
            ConfigureValidationResult(oCSR, new CRequestValidationEx(valMsg));
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //EditorCriteria

    #region EditorGroupCriteria

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorGroupCriteriaGetByForeignKey(CWebMethodRequest MethodRequest,
        int EditorGroupID = 0,
        int EditorCriteriaID = 0,
        int FilterEditorForeignTypeID = 0,
        bool IsPopulateCriteriaItem = false,
        
        enColEditorGroupCriteria SortColumn = enColEditorGroupCriteria.DisplayOrderASC_CaseInsensitiveNameASC,
        bool SortAscending = true,
        int PageSize = 0,
        int PageNum = 0)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEEditorGroupCriterias criteriaItems = null;

            // Group criteria filtered by group, criteria and editor foreign type, by default
            // ordered by display order, then name.
            criteriaItems = Base.Service.Client.CSCEditorGroupCriteria.Instance().GetByForeignKey(EditorGroupID, EditorCriteriaID, FilterEditorForeignTypeID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (criteriaItems == null)
            {
                criteriaItems = new CEEditorGroupCriterias();
            }

            //Populate critieria item
            if (IsPopulateCriteriaItem && EditorGroupID != 0)
            {
                // Loads every criteria of the group in one call instead of one lookup per row.
                CEEditorCriterias allCriteria = Base.Service.Client.CSCEditorCriteria.Instance().GetByForeignKey(0, -1, -1, EditorGroupID, 0);
                if (allCriteria == null)
                {
                    allCriteria = new CEEditorCriterias();
                }

                Dictionary<int, CEEditorCriteria> dictAllCriteria = new Dictionary<int, CEEditorCriteria>();
                foreach (CEEditorCriteria eachCriteria in allCriteria)
                {
                    // Dictionary.Add throws on a repeated EditorCriteriaID, which would end in
                    // ConfigureExceptionResult.
                    dictAllCriteria.Add(eachCriteria.EditorCriteriaID, eachCriteria);
                }

                foreach (CEEditorGroupCriteria eachGrpCriteria in criteriaItems)
                {
                    // Rows whose criteria is not in the loaded set keep TempEditorCriteriaItem
                    // unset.
                    if (dictAllCriteria.ContainsKey(eachGrpCriteria.EditorCriteriaID))
                    {
                        eachGrpCriteria.TempEditorCriteriaItem = dictAllCriteria[eachGrpCriteria.EditorCriteriaID];
                    }
                }
            }

            csd.SetValue(criteriaItems);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorGroupCriteriaSave(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string Item,
        bool DeepSave = false,
        bool IsAddDisplayOrderEnd = false)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CEEditorGroupCriteria_JSON itemJSON = DeserializeParam<CEEditorGroupCriteria_JSON>(Item);
            // Append mode needs a group ID; otherwise the client's DisplayOrder is saved
            // unchanged.
            if (IsAddDisplayOrderEnd && itemJSON.EditorGroupID != 0)
            {
                //Check if criteria already exists in editor group.
                CEEditorGroupCriteria existEditorGroupCriteria = Base.Service.Client.CSCEditorGroupCriteria.Instance().GetByPrimaryKey(itemJSON.EditorGroupID, itemJSON.EditorCriteriaID);

                // Adding the same criteria to the same group twice is rejected before any display
                // order is computed.
                if (existEditorGroupCriteria != null && existEditorGroupCriteria.EditorCriteriaID != 0)
                {
                    throw new CRequestValidationEx("The specified criteria already exists.");
                }

                //Retrieve last DisplayOrder + 1
                CEEditorGroupCriterias existEditorGroupCriterias = Base.Service.Client.CSCEditorGroupCriteria.Instance().GetByForeignKey(itemJSON.EditorGroupID, 0, 0, enColEditorGroupCriteria.DisplayOrderASC_CaseInsensitiveNameASC, false, 1, 1);

                // One row is requested with SortAscending false, and its DisplayOrder + 1 becomes
                // the new value: if that row has 4, the new item gets 5, and an empty group gives
                // 1.
                if (existEditorGroupCriterias != null && existEditorGroupCriterias.Any())
                {
                    itemJSON.DisplayOrder = existEditorGroupCriterias.First().DisplayOrder + 1;
                }
                else
                {
                    itemJSON.DisplayOrder = 1;
                }
            }

            // Save's return value is not kept; Data serializes itemJSON as changed here.
            Base.Service.Client.CSCEditorGroupCriteria.Instance().Save(CAppManager.AppSettings, itemJSON, "save", DeepSave);

            oCSR.Data = SerializeJSON(itemJSON);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }
    
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorGroupCriteriaReorder(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string Item)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // An array of items, all passed to SaveReorder in one call; Data echoes them back
            // serialized.
            CEEditorGroupCriteria_JSON[] itemJSON = DeserializeParam<CEEditorGroupCriteria_JSON[]>(Item);

            Base.Service.Client.CSCEditorGroupCriteria.Instance().SaveReorder(CAppManager.AppSettings, itemJSON, "save");

            oCSR.Data = SerializeJSON(itemJSON);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorGroupCriteriaDelete(CWebMethodRequest MethodRequest, 
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string Item)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CEEditorGroupCriteria_JSON itemJSON = DeserializeParam<CEEditorGroupCriteria_JSON>(Item);

            // Deletes the single deserialized item.
            Base.Service.Client.CSCEditorGroupCriteria.Instance().Delete(CAppManager.AppSettings, itemJSON);

            oCSR.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //EditorGroupCriteria
    #region ValueMessage

    /// <summary>
    /// Service to search and retrieve a list of value messages by read-only.
    /// </summary>
    /// <param name="FilterEditorCriteriaID"></param>
    /// <param name="FilterPermissionEditorGroupID"></param>
    /// <param name="FilterAllCriteriaEditorGroupID"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ValueMessageGetByForeignKey(CWebMethodRequest MethodRequest,
        int FilterEditorCriteriaID = 0,
        int FilterPermissionEditorGroupID = 0,
        int FilterAllCriteriaEditorGroupID = 0,
        enColValueMessage SortColumn = enColValueMessage.CaseInsensitiveNameASC,
        bool SortAscending = true,
        int PageSize = 0,
        int PageNum = 0)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEValueMessages messageItems = null;

            // The three editor criteria and editor group filters pass through with the client's
            // sort and paging.
            messageItems = Base.Service.Client.CSCValueMessage.Instance().GetByForeignKey(FilterEditorCriteriaID, FilterPermissionEditorGroupID, FilterAllCriteriaEditorGroupID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (messageItems == null)
            {
                messageItems = new CEValueMessages();
            }

            csd.SetValue(messageItems);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //ValueMessage

    #region EditorCriteriaValueMessage

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorCriteriaValueMessageSave(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string Item,
        [CAttributeParameter(DefaultValue = false)] bool DeepSave,
        [CAttributeParameter(DefaultValue = false)] bool IsSaveReferenceList)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CEEditorCriteriaValueMessage itemJSON = DeserializeParam<CEEditorCriteriaValueMessage>(Item);
            // The client's IsSaveReferenceList flag is copied onto the item before saving.
            itemJSON.IsSaveReferenceList = IsSaveReferenceList;

            var result = Base.Service.Client.CSCEditorCriteriaValueMessage.Instance().Save(CAppManager.AppSettings, itemJSON, "save", DeepSave);

            // Data is the JSON string of the saved result.
            oCSR.Data = SerializeJSON(result);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult EditorCriteriaValueMessageDelete(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string Item)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            //parse JSON
            CEEditorCriteriaValueMessage itemJSON = DeserializeParam<CEEditorCriteriaValueMessage>(Item);

            // Deletes the single deserialized item.
            Base.Service.Client.CSCEditorCriteriaValueMessage.Instance().Delete(CAppManager.AppSettings, itemJSON);

            oCSR.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //EditorCriteriaValueMessage

    #region ValueMessageStatement

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ValueMessageStatementDelete(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string Item)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            //parse JSON
            CEValueMessageStatement itemJSON = DeserializeParam<CEValueMessageStatement>(Item);

            // Same delete pattern, for a value message statement.
            Base.Service.Client.CSCValueMessageStatement.Instance().Delete(CAppManager.AppSettings, itemJSON);

            oCSR.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ValueMessageStatementSave(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string Item,
        [CAttributeParameter(DefaultValue = false)] bool DeepSave,
        [CAttributeParameter(DefaultValue = false)] bool IsSaveReferenceList)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CEValueMessageStatement itemJSON = DeserializeParam<CEValueMessageStatement>(Item);
            // Same flag copy as in EditorCriteriaValueMessageSave.
            itemJSON.IsSaveReferenceList = IsSaveReferenceList;
            
            var result = Base.Service.Client.CSCValueMessageStatement.Instance().Save(CAppManager.AppSettings, itemJSON, "save", DeepSave);
            
            oCSR.Data = SerializeJSON(result);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //ValueMessageStatement

    #region ValueMessage

    /// <summary>
    /// Service to retrieve a value message with a unique ID.
    /// </summary>
    /// <param name="ValueMessageID"></param>
    /// <param name="FilteredStatementID"></param>
    /// <param name="DeepLoad"></param>
    /// <param name="ContextClassificationPlatformID"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ValueMessageGetByPrimaryKey(CWebMethodRequest MethodRequest,
        int ValueMessageID = 0,
        int FilteredStatementID = 0,
        bool DeepLoad = true,
        int ContextClassificationPlatformID = 0)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // FilteredStatementID is passed to the lookup along with the ID and DeepLoad, which
            // defaults to true here.
            CEValueMessage valueMessage = Base.Service.Client.CSCValueMessage.Instance().GetByPrimaryKey(ValueMessageID, FilteredStatementID, DeepLoad);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (valueMessage == null)
            {
                valueMessage = new CEValueMessage();
            }

            // Exports are attached only on deep loads with a context platform, an authenticated
            // caller and a non-zero ID.
            if (DeepLoad && ContextClassificationPlatformID != 0 && AuthUserID != 0 && ValueMessageID != 0)
            {
                // The arguments select this platform, user and value message together with
                // FilteredStatementID; the group ID and one other ID are 0, followed by -1 and 0.
                valueMessage.UserContentExports = Base.Service.Client.CSCUserContentExport.Instance().GetByForeignKey(ContextClassificationPlatformID, 
                    AuthUserID,
                    0,
                    0,
                    ValueMessageID,
                    FilteredStatementID,
                    -1,
                    0);

                if (valueMessage.UserContentExports == null)
                {
                    valueMessage.UserContentExports = new CEUserContentExports();
                }
            }

            oCSR.Data = valueMessage;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }
    #endregion //ValueMessage

    #region Statement

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult StatementGetByForeignKey(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = 0)] int ValueMessageID,
        [CAttributeParameter(DefaultValue = enColStatement.CaseInsensitiveNameASC)] enColStatement SortColumn,
        [CAttributeParameter(DefaultValue = true)] bool SortAscending,
        [CAttributeParameter(DefaultValue = 0)] int PageSize,
        [CAttributeParameter(DefaultValue = 0)] int PageNum)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEStatements statements = null;

            // Statements of one value message.
            statements = Base.Service.Client.CSCStatement.Instance().GetByForeignKey(ValueMessageID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (statements == null)
            {
                statements = new CEStatements();
            }

            csd.SetValue(statements);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult StatementSave(CWebMethodRequest MethodRequest,
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string Item,
        [CAttributeParameter(DefaultValue = false)] bool DeepSave)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // File values are filled in before saving, but no Validate call is made here, unlike
            // EditorCriteriaSave.
            CEStatement_JSON itemJSON = DeserializeParam<CEStatement_JSON>(Item);

            //Overload entity method with further checks/validations based on entity attribute tags.
            CBaseServiceEntity.PopulateFileEntityValues(itemJSON);

            var result = Base.Service.Client.CSCStatement.Instance().Save(CAppManager.AppSettings, itemJSON, "save", DeepSave);
            oCSR.Data = SerializeJSON(result);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //Statement

    #region Badge

    /// <summary>
    /// Service to search and retrieve a list of badge by read-only.
    /// </summary>
    /// <param name="IsClaimGroup"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult BadgeGetByForeignKey(CWebMethodRequest MethodRequest,
        int IsClaimGroup = -1,
        enColBadge SortColumn = enColBadge.NameASC,
        bool SortAscending = true,
        int PageSize = 0,
        int PageNum = 0)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEBadges badges = null;

            // IsClaimGroup defaults to -1 and passes through unchanged.
            badges = Base.Service.Client.CSCBadge.Instance().GetByForeignKey(IsClaimGroup, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (badges == null)
            {
                badges = new CEBadges();
            }

            csd.SetValue(badges);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //Badge

    #region StudyField

    /// <summary>
    /// Service to search and retrieve a list of study fields by read-only.
    /// </summary>
    /// <param name="Name"></param>
    /// <param name="EditorDataTypeID"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <param name="IsCached"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult StudyFieldGetByForeignKey(
        string Name = null,
        int EditorDataTypeID = 0,
        enColStudyField SortColumn = enColStudyField.CaseInsensitiveNameASC,
        bool SortAscending = true,
        int PageSize = 0,
        int PageNum = 0,
        bool IsCached = false)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEStudyFields studyFields = null;

            string cacheKey = null;
            // Caching is opt-in for each call.
            if (IsCached)
            {
                // The key joins every query argument with "_". With Name null, EditorDataTypeID 3,
                // SortColumn CaseInsensitiveNameASC, ascending, PageSize 0 and PageNum 0, it is
                // "StudyFieldGetByForeignKey__3_CaseInsensitiveNameASC_True_0_0"; string.Join
                // writes null as empty.
                cacheKey = string.Format("StudyFieldGetByForeignKey_{0}", 
                    string.Join("_", new string[] { Name, EditorDataTypeID.ToString(), SortColumn.ToString(), SortAscending.ToString(), PageSize.ToString(), PageNum.ToString() }));
                studyFields = CCacheManager.GetCacheItem(cacheKey) as CEStudyFields;
            }

            if (studyFields == null)
            {
                // The service is called on a cache miss, or on every call when caching is off.
                studyFields = Base.Service.Client.CSCStudyField.Instance().GetByForeignKey(EditorDataTypeID, Name, SortColumn, SortAscending, PageSize, PageNum);
                if (IsCached)
                {
                    // A null fetch is cached as an empty collection, so later cached calls with
                    // the same key return empty without calling the service.
                    if (studyFields == null)
                    {
                        studyFields = new CEStudyFields();
                    }

                    // Stored as an absolute cache item under the key above.
                    CCacheManager.SetAbsoluteCacheItem(cacheKey, studyFields);
                }
            }
            

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (studyFields == null)
            {
                studyFields = new CEStudyFields();
            }

            csd.SetValue(studyFields);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //StudyField

    #endregion //Foundation

    #region Email

    /// <summary>
    /// Email user details if forgot password.
    /// </summary>
    /// <param name="Email"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = false)]
    public CServiceResult EmailForgotPassword(string Email)
    {
        CServiceResult oCSR = GetServiceResult(false);

        CProjectHandlerBase phandler = CAppManager.ProjectHandler;
        CEUser user = phandler.UserManager.UserByEmail(Email);

        try
        {
            //Checking if user exception account exist, then do not perform the reset password service
            bool userExists = (user != null && user.UserID != 0 && !user.IsLocked);

            string accountLockedEx = "";

            // A reset is issued only for an existing, unlocked, active user; every other case goes
            // to the else branch below.
            if (userExists && phandler.UserManager.IsActive(user))
            {
                //User can only successfully forgot password if using Welravia native login e-mail.
                if (ProjectHandler.IsIntegratedLoginEnabled && !user.IsWelraviaUser())
                {
                    // With integrated login on, users that fail the entity's own user check are
                    // refused with a validation message.
                    throw new CRequestValidationEx("A valid Welravia e-mail address is required.");
                }

                //Retrieve reset history (first time or update, depends on if account history is enabled.
                CEUserAccountHistory userAccountHistory = null;

                // Rate limiting applies only with forgot-password history enabled, a reset code
                // already pending and a recorded LastPasswordReset.
                if (CModuleManager.SiteSettings.IsAccountHistoryForgotPassword)
                {
                    userAccountHistory = Base.Service.Client.CSCUserAccountHistory.Instance().GetByPrimaryKey(user.UserID);

                    if (CLibraryUtils.ForceString(user.ResetCode) != "" && 
                        userAccountHistory != null && userAccountHistory.UserID != 0)
                    {
                        if (userAccountHistory.LastPasswordReset != null)
                        {
                            if (userAccountHistory.LastPasswordReset != null)
                            {
                                // Remaining wait = last reset + grace minutes − now, with a
                                // negative grace setting counted as 0. With a grace of 15 minutes
                                // and a last reset 10 min 30 s ago, ts is 4 min 30 s.
                                TimeSpan ts = ((DateTime)userAccountHistory.LastPasswordReset).AddMinutes(Math.Max(CAppManager.ResetPasswordEmailGracePeriodMinutes, 0)) - DateTime.Now;

                                double totalSeconds = ts.TotalSeconds;

                                if (totalSeconds > 0)
                                {
                                    // Splits the remaining seconds: 270 s gives 4 minutes, then
                                    // 270 − 240 = 30 seconds, for "4 minute(s), 30 second(s)".
                                    int totalMinutes = (int)(totalSeconds / 60);

                                    totalSeconds -= (totalMinutes * 60);
                                    throw new CRequestValidationEx(string.Format("You have exceeded the maximum allowed reset password e-mail requests. Please try again after: {0} minute(s), {1} second(s).", totalMinutes, (int)totalSeconds));
                                    
                                }
                            }
                        }
                    }
                }
                 

                // A fresh reset code is stored before the e-mail is built and replaces any pending
                // code, so an older link stops matching.
                user.ResetCode = Guid.NewGuid().ToString();

                user = CAppManager.ProjectHandler.UserManager.Save(user, "reset password - request");

                // The user manager builds the message from the saved user; a null detail is
                // treated as an unexpected error.
                CEmailDetail emailDetail = phandler.UserManager.EmailForgotPassword(user);
                
                if (emailDetail != null)
                {
                    // Sent through the application mailer; Data becomes true only after sending
                    // returns.
                    CUtils.SendApplicationEmail(emailDetail.ToEmail, emailDetail.Subject, emailDetail.Body, emailDetail.IsBodyHTML, emailDetail.Attachments);
                    oCSR.Data = true;

                    if (CModuleManager.SiteSettings.IsAccountHistoryForgotPassword)
                    {
                        try
                        {
                            // Creates the history row when none exists and records now as the last
                            // reset time; a failure here is logged and does not undo the sent
                            // e-mail.
                            if (userAccountHistory == null || userAccountHistory.UserID == 0)
                            {
                                userAccountHistory = new CEUserAccountHistory();
                                userAccountHistory.UserID = user.UserID;
                            }

                            userAccountHistory.LastPasswordReset = DateTime.Now;
                            userAccountHistory = Base.Service.Client.CSCUserAccountHistory.Instance().Save(CAppManager.AppSettings, userAccountHistory, "reset password requested");
                        }
                        catch (Exception ex)
                        {
                            CUtils.Log(ex, false);
                        }
                    }
                }
                else
                {
                    throw new Exception(UNEXPECTED_ERROR_MSG);
                }

            }
            else
            {
                // Reached for a missing, locked or inactive user. A lockout message is possible
                // only for an existing user that is not locked or deleted, and only when the
                // history check reports one with text.
                if (userExists && !user.IsDeleted &&
                    ProjectHandler.UserManager.IsAccountHistoryLockedOut(user.UserID, ref accountLockedEx, true))
                {
                    if (CLibraryUtils.ForceString(accountLockedEx) != "")
                    {
                        throw new CRequestValidationEx(accountLockedEx);
                    }
                }

                // Every other case gets this same message, whether the address is unknown, locked
                // or inactive.
                throw new CRequestValidationEx("The e-mail address specified is invalid or does not exist.");
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
            
        }

        return oCSR;
    }


    /// <summary>
    /// Email request to access application.
    /// </summary>
    /// <param name="reason"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = false)]
    public CServiceResult EmailRequestAccess(string reason)
    {
        // Session disabled. Builds an HTML e-mail describing the requesting identity and sends it
        // to the admin addresses, the user manager's addresses and the e-mails of users from a
        // fixed search.
        CServiceResult oCSR = GetServiceResult(false);

        try
        {
            CEmailDetail emailDetail = new CEmailDetail();

            StringBuilder htmlMsg = new StringBuilder();

            htmlMsg.AppendLine(Welravia.Web.Utils.CUtils.HtmlEncode("Dear Administrator,"));
            htmlMsg.AppendLine("");
            htmlMsg.Append(Welravia.Web.Utils.CUtils.HtmlEncode(string.Format("The following user is requesting access to {0}:", CAppManager.AppName)));
            htmlMsg.Append("<table border=\"0\" cellpadding=\"3\" cellspacing=\"0\" style='margin-left: 10px; margin-top: 5px;'>");
            // %border_style% is a placeholder that is replaced after the whole body is built.
            htmlMsg.Append("<tr style=\"display: hidden;\">" +
	                        "    <td style=\"display: hidden; border-bottom: %border_style%;\"></td>" +
		                    "    <td style=\"display: hidden; border-bottom: %border_style%;\"></td>" +
                            "</tr>");


            Dictionary<string, string> requestAccessIdentity = new Dictionary<string, string>();

            // The directory lookup may fail or return nothing, so each read below is wrapped and
            // keeps "NA" on failure.
            UserPrincipal userAD = CSecurity.GetCurrentActiveDirectoryUser();

            // Dictionary keys also serve as the row labels in the e-mail table.
            requestAccessIdentity.Add("Username", Context.User.Identity.Name);
            requestAccessIdentity.Add("Name", "NA");
            requestAccessIdentity.Add("E-mail", "NA");
            requestAccessIdentity.Add("Reason for Request", CLibraryUtils.ForceString(reason));

            try
            {
                requestAccessIdentity["Name"] = CLibraryUtils.ForceString(userAD.Name);
            }
            catch (Exception) { /*ignore */}

            try
            {
                requestAccessIdentity["E-mail"] = CLibraryUtils.ForceString(userAD.EmailAddress);
            }
            catch (Exception) { /*ignore */}
            
            // Rows alternate background colours: the first uses #FAF5EE, the second #FFFFFF, and
            // so on.
            bool isOdd = false;
            foreach (string eachKey in requestAccessIdentity.Keys)
            {
                htmlMsg.Append(string.Format("<tr style=\"background-color: {0};\">", (isOdd ? "#FFFFFF" : "#FAF5EE")));

                // Both label and value are HTML-encoded, so the reason typed by the requester is
                // shown as text.
                htmlMsg.Append(string.Format("<td style=\"border: %border_style%; border-right-style: none; border-top-style: none; font-weight: bold;\">{0}:</td><td style=\"border: %border_style%; border-top-style: none;\">{1}</td>", Welravia.Web.Utils.CUtils.HtmlEncode(eachKey), Welravia.Web.Utils.CUtils.HtmlEncode(requestAccessIdentity[eachKey])));

                htmlMsg.Append("</tr>");
                isOdd = !isOdd;
            }

            htmlMsg.Append("</tbody>");
            htmlMsg.AppendLine("</table>");

            // Newlines from AppendLine become <br /> tags, then the placeholder becomes a 1px
            // solid grey border.
            string htmlEmail = htmlMsg.ToString().Replace(Environment.NewLine, "<br />");
            htmlEmail = htmlEmail.Replace("%border_style%", "1px solid #999999");

            // The sign-off is appended after these replacements, so this method does not turn its
            // newlines into <br />.
            htmlEmail += getEmailSignoffText(true);

            List<string> toEmails = new List<string>();
            // Recipients start with the configured admin addresses.
            toEmails.AddRange(CAppManager.AdminEmails);

            List<string> toUserMgrEmails;
            if (ProjectHandler.UserManager != null)
            {
                // The user manager can add more addresses; a null list adds nothing.
                toUserMgrEmails = ProjectHandler.UserManager.GetRequestAccessEmails();
                if (toUserMgrEmails != null)
                {
                    toEmails.AddRange(toUserMgrEmails);
                }
            }

            // Adds the e-mail of every user returned by a search whose fourth argument is 1; a
            // null result adds nothing.
            var users = Base.Service.Client.CSCUser.Instance().GetByForeignKey(0, null, null, 1);
            if (users == null)
            {
                users = new CEUsers();
            }
            toEmails.AddRange(users.Select(o => o.Email));

            // Distinct removes exact duplicates only, so addresses that differ in case are both
            // kept.
            emailDetail.ToEmailList = toEmails.Distinct().ToArray();
            emailDetail.Subject = string.Format("Request Access");
            emailDetail.Body = htmlEmail;
            emailDetail.IsBodyHTML = true;
            // The detail object sends itself. Data is not set, so success shows only as the
            // absence of an error.
            emailDetail.SendApplicationEmail();

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves a formatted email signoff block.
    /// </summary>
    /// <param name="isHTML"></param>
    /// <returns></returns>
    private string getEmailSignoffText(bool isHTML)
    {
        // Builds a plain-text sign-off with a placeholder for the contact address.
        StringBuilder msg = new StringBuilder();
        msg.AppendLine("");
        msg.AppendLine("From,");
        msg.AppendLine(string.Format("{0} Team", CAppManager.AppName));
        msg.AppendLine("");
        msg.AppendLine("Please feel free to forward any questions or comments to TOKEN_CONTACT_US_EMAIL");

        string signoffText = msg.ToString();
        if (isHTML)
        {
            // Encoding happens before the placeholder is replaced, so the inserted mailto link is
            // not escaped; the placeholder contains only letters and underscores and passes
            // through encoding unchanged.
            signoffText = CUtils.HtmlEncode(signoffText, true, false);

        }

        // HTML mode inserts an anchor showing the contact address; plain mode inserts the bare
        // address.
        signoffText = signoffText.Replace("TOKEN_CONTACT_US_EMAIL", isHTML ? string.Format("<a href='mailto: {0}'>{0}</a>", CAppManager.ContactUsEmail) : CAppManager.ContactUsEmail);

        return signoffText;
    }
    #endregion Email

    #region Module

    #region ModuleType

    [WebMethod(EnableSession = true)]
    public CServiceResult ModuleTypeGetByForeignKey(enColModuleType SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Data is set to the module type collection itself rather than to a
            // CServiceDataEnumerable.
            CEModuleTypes moduleTypes = Base.Service.Client.CSCModuleType.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (moduleTypes == null)
            {
                moduleTypes = new CEModuleTypes();
            }

            csd.SetValue(moduleTypes);

            oCSR.Data = moduleTypes;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion ModuleType

    #region Module

    [WebMethod(EnableSession = true)]
    public CServiceResult ModuleGetByPrimaryKey(int ModuleID, bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Module by ID with DeepLoad; a missing module becomes an empty object.
            CEModule module = Base.Service.Client.CSCModule.Instance().GetByPrimaryKey(ModuleID, DeepLoad);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (module == null)
            {
                module = new CEModule();
            }

            oCSR.Data = module;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ModuleGetByForeignKey(int ModuleTypeID, enColModule SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            // Modules of one module type.
            CEModules modules = Base.Service.Client.CSCModule.Instance().GetByForeignKey(ModuleTypeID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (modules == null)
            {
                modules = new CEModules();
            }

            csd.SetValue(modules);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [System.Web.Services.WebMethod(EnableSession = true)]
    public CServiceResult ModuleSave(CEModuleJSON Module, object ModuleSettings, bool IsSaveSettings, bool DeepSave)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // The stored arguments end one of three ways: replaced from ModuleSettings, cleared,
            // or copied from the stored module so that an ordinary save does not wipe them.
            if (IsSaveSettings)
            {
                if (ModuleSettings != null)
                {
                    // ApplyModuleSetting receives the module ID cast to enCEModule and the
                    // client's settings; its result is what gets stored.
                    var o = CModuleManager.ApplyModuleSetting((enCEModule)Module.ModuleID, ModuleSettings);

                    // The same object is stored twice: in Arguments through
                    // CLibraryUtils.Serialize and in ArgumentsJSON as JSON. A null result clears
                    // both.
                    Module.Arguments = o != null ? CLibraryUtils.Serialize<object>(o) : null;
                    Module.ArgumentsJSON = o != null ? CUtils.SerializeToJSON(o, o.GetType()) : null;
                }
                else
                {
                    // Saving settings with none supplied clears both columns.
                    Module.Arguments = null;
                    Module.ArgumentsJSON = null;
                }
            }
            else if (Module.ModuleID != 0)
            {
                //We need to copy over the existing arguments.
                var tmpCModuleExt = Base.Service.Client.CSCModule.Instance().GetByPrimaryKey(Module.ModuleID);

                // A new module (ID 0) has nothing to copy, while an existing one keeps its stored
                // arguments.
                if (tmpCModuleExt != null && tmpCModuleExt.ModuleID == Module.ModuleID)
                {
                    Module.Arguments = tmpCModuleExt.Arguments;
                    Module.ArgumentsJSON = tmpCModuleExt.ArgumentsJSON;
                }
            }

            oCSR.Data = Base.Service.Client.CSCModule.Instance().Save(CAppManager.AppSettings, Module, "save - ModuleSave", DeepSave);

            // The module's cache entry is cleared after the save, so the next read picks up the
            // new arguments.
            CModuleManager.ClearModuleCacheByID((enCEModule)Module.ModuleID);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ModelDeleteSetting(List<int> ModuleIDs)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // All modules are loaded and the requested IDs matched against them; unknown IDs are
            // ignored.
            CEModules existModules = Base.Service.Client.CSCModule.Instance().GetAll();
            CEModules modules = new CEModules();

            if (ModuleIDs == null)
            {
                ModuleIDs = new List<int>();
            }

            ModuleIDs = ModuleIDs.Distinct().ToList();

            //Re-assemble the list from the modules existing in the database and clear their settings.
            foreach (int moduleID in ModuleIDs)
            {
                foreach (CEModule existModule in existModules)
                {
                    if (existModule.ModuleID == moduleID)
                    {
                        // Arguments are cleared on the loaded copy, so the module's other fields
                        // are saved back as stored.
                        existModule.Arguments = null;
                        existModule.ArgumentsJSON = null;
                        
                        modules.Add(existModule);
                        break;
                    }
                }
            }

            for (int i = 0; i < modules.Count; i++)
            {
                var existModule = modules[i];
                // Each module is saved separately and its cache cleared; an exception stops the
                // loop after the earlier saves have already happened.
                existModule = Base.Service.Client.CSCModule.Instance().Save(CAppManager.AppSettings, existModule, "module - delete settings");

                CModuleManager.ClearModuleCacheByID((enCEModule)existModule.ModuleID);
            }

            oCSR.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Attempt to read a module parameter if defined to use redirect url parameter.  Option to supply extra params for backwards capability.
    /// </summary>
    /// <param name="MethodRequest"></param>
    /// <param name="Name"></param>
    /// <param name="URL"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult RedirectModuleParam(CWebMethodRequest MethodRequest, 
        [CAttributeParameter(DefaultValue = null)] string Name,
        [CAttributeParameter(DefaultValue = null)] string URL)
    {
        // Uses the GetServiceResult overload with two extra false arguments, as Action does.
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod(), false, false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            NameValueCollection nvParams = null;

            // With no URL supplied, the request's referrer provides both the URL and its query
            // parameters.
            if (CLibraryUtils.ForceString(URL) == "" && HttpContext.Current.Request.UrlReferrer != null)
            {
                URL = HttpContext.Current.Request.UrlReferrer.ToString();
                nvParams = HttpUtility.ParseQueryString(HttpContext.Current.Request.UrlReferrer.Query);
            }
            else
            {
                // Otherwise the part from the first '?' on is parsed, or the whole URL when it has
                // none: "page.aspx?QSR=report&x=1" gives QSR=report and x=1.
                nvParams = HttpUtility.ParseQueryString(URL.Contains("?") ? URL.Substring(URL.IndexOf('?')) : URL);
            }

            if (CLibraryUtils.ForceString(Name) == "")
            {
                // A missing Name falls back to the QSR parameter, "report" in that example.
                Name = nvParams["QSR"];
            }

            // The project handler resolves the redirect parameter from the request, the name, the
            // URL and the parsed parameters.
            CModuleRedirectParam modParam = ProjectHandler.GetModuleRedirectParam(MethodRequest, Name, URL, nvParams);

            oCSR.Data = modParam;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion Module

    #endregion //Module

    #region Online Model

    #region Publish

    #region InitResources

    [WebMethod()]
    public bool IsApplicationOnline()
    {
        // Returns true without any check, so any caller can use it to see that the service
        // responds.
        return true;
    }

    /// <summary>
    /// Retrieves the online model URL.
    /// </summary>
    /// <returns></returns>
    [WebMethod()]
    [CAttributeOfflineMethod("OnlineModelViewURL")]
    public string OnlineModelViewURL()
    {
        // Passing null makes GetOnlineModelViewURL use the configured model ID.
        return GetOnlineModelViewURL(null);
    }

    [WebMethod()]
    [CAttributeOfflineMethod("OnlineModelViewFormatURL")]
    public string OnlineModelViewFormatURL()
    {
        // Passes the literal text QS_TOKEN_MODEL_ID as the model ID, so that text appears in both
        // the id and ScenarioModelID parameters.
        return GetOnlineModelViewURL("QS_TOKEN_MODEL_ID");
    }

    /// <summary>
    /// Static, so other code can build the URL without a service instance.
    /// </summary>
    public static string GetOnlineModelViewURL(string modelID)
    {
        // The base address is the absolute form of "~/online_model/www/index.html".
        string returnURL = CUtils.GetAbsoluteURL(string.Format("{0}www/index.html", "~/online_model/", BasePage.GetAppVersion().Detail.ToString()));
        
        string wwwModelID = "";
        if (CLibraryUtils.ForceString(modelID) != "")
        {
            wwwModelID = modelID;
        }
        else
        {
            // With no model ID argument, the configured online model ID is used.
            wwwModelID = CModuleManager.OnlineModelSettings.GetModelID();
        }

        returnURL = CUtils.AppendQueryStringItem(returnURL, "id", wwwModelID);
        // wsURL carries this service's absolute address.
        returnURL = CUtils.AppendQueryStringItem(returnURL, "wsURL", CUtils.GetAbsoluteURL("~/WebService/global/wsGlobal.asmx"));

        // ScenarioModelID repeats the model ID given in id.
        returnURL = CUtils.AppendQueryStringItem(returnURL, "ScenarioModelID", wwwModelID);

        return returnURL;
    }

    /// <summary>
    /// Retrieves the path to exported model content.
    /// </summary>
    /// <returns></returns>
	[WebMethod()]
    public string GetExportURL()
    {
        return "";
    }

    /// <summary>
    /// Retrieves the current user's model scenarios.
    /// </summary>
    /// <param name="ModelID"></param>
    /// <param name="ShareTypeID"></param>
    /// <param name="MinShareTypeID"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CEModelScenarios GetUserModelScenarios(string ModelID, short ShareTypeID, int MinShareTypeID)
    {
        // Returns the entity list directly, so failures surface as service faults rather than
        // CServiceResult errors. The search uses 1 as its first argument, the caller's own user ID
        // and -1 as its third.
        CheckUserAccess();

        return Base.Service.Client.CSCModelScenario.Instance().GetByForeignKey(1, AuthUserID, -1, ModelID);
    }

    /// <summary>
    /// Retrieves the model scenarios of a user (defaults to the current user).
    /// </summary>
    /// <param name="methodRequest"></param>
    /// <param name="UserID"></param>
    /// <param name="ModelID"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetUserModelScenariosByID(CWebMethodRequest methodRequest, int? UserID, string ModelID, enColModelScenario SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            bool isLoadScenarios = true;

            // Null means the current user, an explicit 0 skips loading and returns an empty list,
            // and any other ID loads that user's scenarios.
            if (!UserID.HasValue)
            {
                UserID = AuthUserID;
            }
            else if (UserID.Value == 0)
            {
                isLoadScenarios = false;
            }

            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEModelScenarios modelScenarios = null;

            if (isLoadScenarios)
            {
                // The first argument here is 0, where GetUserModelScenarios passes 1.
                modelScenarios = Base.Service.Client.CSCModelScenario.Instance().GetByForeignKey(0, UserID.Value, -1, ModelID, SortColumn, SortAscending, PageSize, PageNum);
            }

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (modelScenarios == null)
            {
                modelScenarios = new CEModelScenarios();
            }

            csd.SetValue(modelScenarios);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves the shared model scenarios.
    /// </summary>
    /// <param name="methodRequest"></param>
    /// <param name="ModelID"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetSharedModelScenarios(CWebMethodRequest methodRequest, string ModelID, enColModelScenario SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            // Shared scenarios are requested with a first argument of 100 and user 0.
            CEModelScenarios modelScenarios = Base.Service.Client.CSCModelScenario.Instance().GetByForeignKey(100, 0, -1, ModelID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (modelScenarios == null)
            {
                modelScenarios = new CEModelScenarios();
            }

            csd.SetValue(modelScenarios);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Retrieves the default model scenario.
    /// </summary>
    /// <param name="ModelID"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeOfflineMethod("OnlineModelDefaultScenario")]
    public CEModelScenario GetDefaultModelScenario(string ModelID)
    {
        // Runs CheckUserAccess, then delegates to the static DefaultModelScenario.
        CheckUserAccess();

        return DefaultModelScenario(ModelID);
    }

    public static CEModelScenario DefaultModelScenario(string ModelID)
    {
        CEModelScenario defaultScenario = null;

        // Takes the single newest scenario by descending ScenarioID among those matching a third
        // argument of 1.
        CEModelScenarios modelScenarios = Base.Service.Client.CSCModelScenario.Instance().GetByForeignKey(0, 0, 1, ModelID, enColModelScenario.ScenarioIDDESC, false, 1, 1);

        if (modelScenarios.Any())
        {
            defaultScenario = modelScenarios.First();
        }
        else
        {
            // With no match a new, empty scenario is used, so the project hook always receives an
            // object.
            defaultScenario = new CEModelScenario();
        }

        // The project handler's return value replaces the scenario before it is returned.
        defaultScenario = CAppManager.ProjectHandler.OnlineModelConfigureDefaultScenario(defaultScenario);

        return defaultScenario;
    }

    #endregion //InitResources

    #region ModelEntityType

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodOnlineModelAccess(true)]
    public CServiceResult ModelEntityTypeGetByForeignKey(CWebMethodRequest methodRequest, enColModelEntityType SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            // Model entity types; this method carries the online-model access attribute on top of
            // the inherited check.
            CEModelEntityTypes modelTypes = Base.Service.Client.CSCModelEntityType.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (modelTypes == null)
            {
                modelTypes = new CEModelEntityTypes();
            }

            csd.SetValue(modelTypes);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //ModelEntityType

    #region ModelContentType

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodOnlineModelAccess(true)]
    public CServiceResult ModelContentTypeGetByForeignKey(CWebMethodRequest methodRequest, enColModelContentType SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            // Same pattern, for model content types.
            CEModelContentTypes modelTypes = Base.Service.Client.CSCModelContentType.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (modelTypes == null)
            {
                modelTypes = new CEModelContentTypes();
            }

            csd.SetValue(modelTypes);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //ModelContentType

    #region ModelScenarioContent

    /// <summary>
    /// Retrieves a specific model scenario content.
    /// </summary>
    /// <param name="methodRequest"></param>
    /// <param name="ModelScenarioContentID"></param>
    /// <param name="DeepLoad">Load property details</param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodOnlineModelAccess(true)]
    public CServiceResult ModelScenarioContentGetByPrimaryKey(CWebMethodRequest methodRequest, int ModelScenarioContentID, bool DeepLoad)
    {
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Scenario content by ID; a missing row becomes an empty object.
            CEModelScenarioContent modelScenarioContent = Base.Service.Client.CSCModelScenarioContent.Instance().GetByPrimaryKey(ModelScenarioContentID, DeepLoad);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (modelScenarioContent == null)
            {
                modelScenarioContent = new CEModelScenarioContent();
            }

            oCSR.Data = modelScenarioContent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodOnlineModelAccess(true)]
    public CServiceResult ModelScenarioContentSave(CWebMethodRequest methodRequest, CEModelScenarioContent_JSON ModelScenarioContent, bool DeepSave)
    {
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Saved as sent; Data holds what Save returns.
            oCSR.Data = Base.Service.Client.CSCModelScenarioContent.Instance().Save(CAppManager.AppSettings, ModelScenarioContent, "save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodOnlineModelAccess(true)]
    public CServiceResult ModelScenarioContentDelete(CWebMethodRequest methodRequest, CEModelScenarioContent_JSON ModelScenarioContent)
    {
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // Deletes the item sent by the client.
            Base.Service.Client.CSCModelScenarioContent.Instance().Delete(CAppManager.AppSettings, ModelScenarioContent);
            oCSR.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodOnlineModelAccess(true)]
    public CServiceResult ModelScenarioContentGetByForeignKey(CWebMethodRequest methodRequest, int ModelContentTypeID, int ScenarioID, string Name, string ModelID, enColModelScenarioContent SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // With ScenarioID 0 the user filter is AuthUserID; for a specific scenario it stays 0.
            // For example, ScenarioID 0 with user 42 sends 42, while ScenarioID 8 sends 0.
            int CURRENT_USER = 0;

            if (ScenarioID == 0)
            {
                CURRENT_USER = AuthUserID;
            }

            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            CEModelScenarioContents modelScenarioContents = Base.Service.Client.CSCModelScenarioContent.Instance().GetByForeignKey(ModelContentTypeID, ScenarioID, Name, CURRENT_USER, ModelID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (modelScenarioContents == null)
            {
                modelScenarioContents = new CEModelScenarioContents();
            }

            csd.SetValue(modelScenarioContents);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Bulk save for updating model parameters when updated from interactive chart.
    /// </summary>
    /// <param name="MethodRequest"></param>
    /// <param name="ModelScenarioContents"></param>
    /// <param name="DeepSave"></param>
    /// <param name="ScenarioID"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    [CAttributeWebMethodOnlineModelAccess(true)]
    public CServiceResult ModelScenarioContentSaveAll(CWebMethodRequest MethodRequest = null, 
        CEModelScenarioContent_JSON[] ModelScenarioContents = null, bool DeepSave = false, int ScenarioID = 0)
    {
        CServiceResult oCSR = GetServiceResult(MethodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // The array is copied into a collection and saved in one SaveAll call for ScenarioID.
            CEModelScenarioContents itemJSON = new CEModelScenarioContents();
            itemJSON.AddRange(ModelScenarioContents);
            
            oCSR.Data = Base.Service.Client.CSCModelScenarioContent.Instance().SaveAll(CAppManager.AppSettings,
                itemJSON,
                ScenarioID,
                "save - all",
                DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //ModelScenarioContent

    #region ModelScenario

    
    /// <summary>
    /// Retrieves an online model scenario.
    /// </summary>
    /// <param name="ScenarioID"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = false, IsOfflineMethodWrapper = true)]
    public CEModelScenario GetScenario(int ScenarioID)
    {
        CheckUserAccess();

        // Returns the entity directly after CheckUserAccess, without a CServiceResult wrapper.
        CEModelScenario oResult = Base.Service.Client.CSCModelScenario.Instance().GetByPrimaryKey(ScenarioID);

        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CEModelScenario ModelScenarioGetByPrimaryKey(int ScenarioID, bool DeepLoad)
    {
        CheckUserAccess();

        // Same as GetScenario, with DeepLoad passed through.
        CEModelScenario oResult = Base.Service.Client.CSCModelScenario.Instance().GetByPrimaryKey(ScenarioID, DeepLoad);

        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public Dictionary<string, string> GetAllShareTypes()
    {
        // Keys are the share type IDs as strings and the values are their names.
        Dictionary<string, string> sharedTypes = new Dictionary<string, string>();
        CEShareTypes oShareTypes = Base.Service.Client.CSCShareType.Instance().GetByForeignKey(enColShareType.ShareTypeID_ASC, true);

        if (oShareTypes != null)
        {
            foreach (CEShareType type in oShareTypes)
            {
                // Share type -1000 is left out of the map.
                if (type.ShareTypeID != -1000)
                {   
                    sharedTypes.Add(type.ShareTypeID.ToString(), type.Name);
                }
            }
        }

        return sharedTypes;
    }

    /// <summary>
    /// Saves online model scenario.
    /// </summary>
    /// <param name="ModelScenario"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = false, IsOfflineMethodWrapper = true)]
    public CEModelScenario SaveScenario(CEModelScenarioJSON ModelScenario)
    {
        #region User

        CheckUserAccess();

        #endregion //User

        // A new scenario (ID 0) is given the current user as owner; for an existing one the stored
        // TransactionID is copied onto the incoming object before saving.
        if (ModelScenario.ScenarioID == 0)
        {
            ModelScenario.UserID = MyUser.UserID;

        }
        else
        {
            CEModelScenario existModelScenario = Base.Service.Client.CSCModelScenario.Instance().GetByPrimaryKey(ModelScenario.ScenarioID);

            if (existModelScenario != null)
            {
                ModelScenario.TransactionID = existModelScenario.TransactionID;
            }
        }

        // A ShareTypeID of 0 is stored as 1.
        if (ModelScenario.ShareTypeID == 0)
        {
            ModelScenario.ShareTypeID = 1;
        }

        // The client decides whether referenced data is deep-saved.
        bool deepSave = ModelScenario.DeepSaveReferences;

        Base.Service.Client.CSCModelScenario.Instance().Save(CAppManager.AppSettings, ModelScenario, "Save", deepSave);

        // After saving, the stored row is read back and its TransactionID copied onto the returned
        // object, so the client holds the value now in the store.
        CEModelScenario loadedModelScenario = Base.Service.Client.CSCModelScenario.Instance().GetByPrimaryKey(ModelScenario.ScenarioID);
        ModelScenario.TransactionID = loadedModelScenario.TransactionID;

        // The project hook runs after the save and before the object is returned.
        ProjectHandler.OnlineModelOnSaveScenario(ModelScenario);

        // Returns the incoming object, updated in place, not the reloaded one.
        return ModelScenario;
    }

    /// <summary>
    /// Deletes Online Model Scenario
    /// </summary>
    /// <param name="ModelScenario"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public bool DeleteScenario(CEModelScenarioJSON ModelScenario)
    {
        #region User

        CheckUserAccess();

        #endregion //User

        // Returns true once Delete returns; failures escape as service faults because no
        // CServiceResult is used.
        Base.Service.Client.CSCModelScenario.Instance().Delete(CAppManager.AppSettings, ModelScenario);

        return true;
    }
    #endregion //ModelScenario

    #region ModelPropertys

    [WebMethod(EnableSession = true)]
    public CServiceResult ModelPropertyGetByForeignKey(string ModelID, enColModelProperty SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            CServiceDataEnumerable csd = new CServiceDataEnumerable();

            // Model properties of one model ID.
            CEModelPropertys modelPropertys = Base.Service.Client.CSCModelProperty.Instance().GetByForeignKey(ModelID, SortColumn, SortAscending, PageSize, PageNum);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (modelPropertys == null)
            {
                modelPropertys = new CEModelPropertys();
            }

            csd.SetValue(modelPropertys);

            oCSR.Data = csd;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //ModelPropertys

    #endregion Publish
    #endregion Online Model


    #region Debug

    /// <summary>
    /// Method for developers - retrieves a list of attribute file paths
    /// that are being managed by either restrictive access or cache purge
    /// controllers.  
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult DebugFileAccessSummary(string GroupKeyName)
    {
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            // The file paths tracked for the group key, sorted with the default string ordering
            // and returned as an array.
            oCSR.Data = HttpFileHandler.DebugGetFileAccessByGroup(GroupKeyName).OrderBy(o => o).ToArray();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    [WebMethod(EnableSession = true)]
    public bool DebugClientSideException(string message, string sourceURL, string extDetails)
    {
        // Records a client-reported error in the server log; any failure here is ignored, and true
        // is returned in every case.
        try
        {
            Exception ex = new Exception("Client Side Exception");

            System.Collections.IDictionary exData = ex.Data;
            // The three client values are stored in the exception's Data dictionary, with null
            // values turned into strings by ForceString.
            exData.Add("Message", CLibraryUtils.ForceString(message));
            exData.Add("URL", CLibraryUtils.ForceString(sourceURL));
            // "\n" from the browser becomes the server newline, and a line with the expected
            // version is appended after <APP_VERSION> and <PROJECT_CACHE_VERSION> are replaced.
            exData.Add("Details", CLibraryUtils.ForceString(extDetails).Replace("\n", Environment.NewLine) + Environment.NewLine + CUtils.ReplaceApplicationTokens("EXPECTED WEBSITE VERSION: v=<APP_VERSION> || pc=<PROJECT_CACHE_VERSION>"));

            // Logged through the project's logger instance.
            CAppManager.ProjectHandler.GetLoggerInstance().Log(ex, null, false);
        }
        catch (Exception) { /*ignore */}

        return true;
    }

    /// <summary>
    /// A snapshot of an Action call (request, controller, method and raw arguments), attached as
    /// JSON to an exception when error e-mails are enabled for the called method.
    /// </summary>
    [Serializable]
    [DataContract]
    protected class CWebMethodPayLoad
    {
        [DataMember]
        public CWebMethodRequest Request { get; set; }
        [DataMember]
        public string Controller { get; set; }
        [DataMember]
        public string Method { get; set; }
        [DataMember]
        public string Arguments { get; set; }

        /// <summary>
        /// The strings start empty rather than null.
        /// </summary>
        public CWebMethodPayLoad()
        {
            Request = null;
            Controller = "";
            Method = "";
            Arguments = "";
        }
    }
    #endregion Debug

    #endregion

    #region Entities

    [WebMethod(EnableSession = true)]
    public CServiceResult EntityMetadata(int ModuleID, string Params)
    {
        // Metadata normally needs a valid session, but an expired session is accepted when the
        // project handler allows it for this module ID and parameter string.
        CServiceResult oCSR = GetServiceResult();

        if (IsServiceResultError(oCSR))
        {
            // Only the SessionExpire error type can be waived; Init is then called on the result
            // and the method continues.
            if (oCSR.ErrorType == enCEServiceErrorType.SessionExpire && 
                CAppManager.ProjectHandler.EntityMetadataCanAccessSessionExpired(ModuleID, Params))
            {
                //Allow to continue.
                oCSR.Init();
            }
            else
            {
                return oCSR;
            }
        }

        try
        {
            CPropertyDetails props = CAppManager.ProjectHandler.GetEntityMetadata(ModuleID, Params);

            //These checks are to handle the error cases so the UI doesn't encounter an error.
            if (props == null)
            {
                props = new CPropertyDetails();
            }

            // Returned as an array; null metadata gives an empty array.
            oCSR.Data = props.ToArray();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion Entities


    #region Plugin

    #region Action

    /// <summary>
    /// Invokes a controller action.
    /// </summary>
    /// <param name="methodRequest"></param>
    /// <param name="c">Fully qualified controller class name</param>
    /// <param name="m">Method name to invoke</param>
    /// <param name="args">Method parameters as JSON.  Parameter names should match that of the method as property names.</param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true, IsOfflineMethodWrapper = true)]
    public CServiceResult Action(CWebMethodRequest methodRequest, string c, string m, 
        [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] string args = null)
    {
        // Dispatches a call to a method on a controller class chosen by name. The order matters:
        // resolve the type and method, create the instance, authenticate the class, require
        // WebMethodAttribute on the method, run the service checks for that method, parse the
        // arguments, run each method-level authentication attribute, then invoke and serialize.
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod(), false, false);

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        // Declared outside the try, so the general catch can read the target method's attributes
        // when deciding whether to e-mail the error.
        MethodInfo targetMethod = null;

        try
        {
            string controllerFullClass = CLibraryUtils.ForceString(c).Trim();
            string controllerMethod = CLibraryUtils.ForceString(m).Trim();
            string methodArgs = args;

            // Blank controller or method names end in InvalidOperationException, which the
            // dedicated catch rethrows instead of returning a result.
            if (controllerFullClass == "" || controllerMethod == "")
            {
                throw new System.InvalidOperationException();
            }

            #region Check Controller Routes Override

            // ControllerRoutes can map the requested class name to a different one before the type
            // is loaded.
            if (ProjectHandler.ControllerRoutes.ContainsKey(controllerFullClass))
            {
                controllerFullClass = ProjectHandler.ControllerRoutes[controllerFullClass];
            }

            #endregion //Check Controller Routes Override

            // Type.GetType with a name that is not assembly-qualified searches only the calling
            // assembly and mscorlib, so controllers elsewhere need assembly-qualified names, given
            // directly or through ControllerRoutes. An unknown name yields null.
            Type controllerType = Type.GetType(controllerFullClass);
            if (controllerType == null)
            {
                throw new System.InvalidOperationException();
            }

            // Only classes carrying CAttributeControllerBase, inherited attributes included, can
            // be invoked.
            CAttributeControllerBase controllerMethodBase = controllerType.GetCustomAttribute<CAttributeControllerBase>(true);
            if (controllerMethodBase == null)
            {
                throw new System.InvalidOperationException();
            }

            // GetMethod by name throws AmbiguousMatchException when several overloads share the
            // name. The fallback narrows the search to public instance methods declared on the
            // controller itself; if that is still ambiguous, the exception reaches the general
            // catch.
            try
            {
                targetMethod = controllerType.GetMethod(controllerMethod);
            }
            catch (AmbiguousMatchException)
            {
                //Overloaded methods; restrict to public instance methods declared on the controller.
                targetMethod = controllerType.GetMethod(controllerMethod, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);

            }
            // A method that is not found also ends in InvalidOperationException.
            if (targetMethod == null)
            {
                throw new System.InvalidOperationException();
            }

            #region Controller Attribute Access

            //target class must pass authentication.
            CControllerAttributeParam authParams = null;
            // The controller is created through its parameterless constructor before any
            // authentication, so constructor code runs even for callers that later fail
            // authentication.
            object classInstance = System.Activator.CreateInstance(controllerType);

            authParams = new CControllerAttributeParam()
            {
                ControllerInstance = classInstance as CControllerBase
            };

            // Class-level authentication; an UnauthorizedAccessException from it becomes a
            // Permission error in the catch below.
            controllerMethodBase.Authenticate(authParams);
            #endregion //Controller Attribute Access

            #region Method Attribute Access

            //target method need to be explicitly flagged as remote service and must pass authentication.
            WebMethodAttribute targetWMA = targetMethod.GetCustomAttribute<WebMethodAttribute>(true);
            // Methods without WebMethodAttribute cannot be reached this way, even when public.
            if (targetWMA == null)
            {
                throw new System.InvalidOperationException();
            }

            //method access
            oCSR = GetServiceResult(methodRequest, targetMethod, targetWMA.EnableSession, false);

            // The second GetServiceResult has replaced the first result, using the target method's
            // own EnableSession setting and attributes.
            if (IsServiceResultError(oCSR))
            {
                return oCSR;
            }

            //Construct and Load Arguments if any provided.
            JObject jArgs = null;
            // Empty args or the literal "null" become an empty object; anything else must parse as
            // a JSON object, or JObject.Parse throws into the general catch.
            if (CLibraryUtils.ForceString(methodArgs) != "" && methodArgs != "null")
            {
                jArgs = JObject.Parse(methodArgs);
            }
            else
            {
                jArgs = new JObject();
            }

            // Method-level controller attributes, looked up through CCacheManager.
            var pMethodAttributes = CCacheManager.GetWebMethodAttribute<CAttributeControllerBase>(targetMethod, false);

            if (pMethodAttributes != null)
            {
                // Method attributes also receive the method and the parsed arguments, so they can
                // authorize based on argument values.
                authParams = new CControllerAttributeParam()
                {
                    ControllerInstance = classInstance as CControllerBase,
                    Method = targetMethod,
                    Arguments = jArgs
                };

                foreach (var eachMethodAttr in pMethodAttributes)
                {
                    try
                    {
                        // Stops at the first failing attribute: its message and a Permission error
                        // type are set on the result, and the method is not invoked.
                        eachMethodAttr.Authenticate(authParams);
                    }
                    catch (Exception ex)
                    {
                        CUtils.Log(ex, false);
                        oCSR.ErrorMessage = ex.Message;
                        oCSR.ErrorType = enCEServiceErrorType.Permission;
                        break;
                    }
                }
            }

            #endregion //Method Attribute Access

            if (IsServiceResultError(oCSR))
            {
                return oCSR;
            }

            #region Invoke

            // CUtils.InvokeMethod receives the target method, the controller instance and the
            // parsed arguments.
            oCSR.Data = CUtils.InvokeMethod(targetMethod, classInstance, jArgs);

            // Entity lists get the same CServiceDataEnumerable wrapper as the list methods of this
            // service; the whole Data then becomes a JSON string.
            if (oCSR.Data != null && oCSR.Data is IEntityList)
            {
                CServiceDataEnumerable csd = new CServiceDataEnumerable();

                csd.SetValue(oCSR.Data);

                oCSR.Data = csd;
            }

            //Serialize result and pass as base result data wrapper.
            oCSR.Data = SerializeJSON(oCSR.Data);

            #endregion //Invoke

        }
        catch (UnauthorizedAccessException oCSR_UnauthEx)
        {
            // Permission failures, including those from class-level Authenticate, return a result
            // with no Data instead of an exception.
            oCSR.ErrorType = enCEServiceErrorType.Permission;
            oCSR.ErrorMessage = oCSR_UnauthEx.Message;
            oCSR.Data = null;
        }
        catch (System.InvalidOperationException)
        {
            //pass to 404, 500 server side handler
            throw;
        }
        catch (Exception ex)
        {
            Exception sourceEx = ex;

            //mainly because we are using reflection to invoke method, the inner-exceptions are masked by:
            //placed the classname and method + Args + by
            if (sourceEx is TargetInvocationException && sourceEx.InnerException != null)
            {
                // Unwrapped so that the logged and reported error is the controller's own
                // exception, not the reflection wrapper.
                sourceEx = sourceEx.InnerException;
            }

            // The call payload is e-mailed only when error e-mails are enabled and the method's
            // first CAttributeControllerWebMethod sets IsEmailExceptions.
            bool canEmail = false;
            if (CAppManager.IsEmailErrors && 
                targetMethod != null)
            {
                var entityMethodAttributes = CCacheManager.GetWebMethodAttribute<CAttributeControllerWebMethod>(targetMethod, false);
                var entityMethodAttributeFirst = entityMethodAttributes != null ? 
                    entityMethodAttributes.FirstOrDefault() : null;
                if (entityMethodAttributeFirst != null)
                {
                    canEmail = entityMethodAttributeFirst.IsEmailExceptions;
                }
            }

            if (canEmail && sourceEx.Data != null)
            {
                // The payload is attached under "__WEB_METHOD_PAYLOAD__" as JSON, holding the
                // request, controller, method and raw argument string.
                sourceEx.Data.Add("__WEB_METHOD_PAYLOAD__",
                    SerializeJSON(new CWebMethodPayLoad() { 
                        Request = methodRequest, 
                        Controller = c, 
                        Method = m, 
                        Arguments = args }
                        )
                );
            }

            ConfigureExceptionResult(sourceEx, oCSR, null, canEmail);

            // Expected error kinds (save conflict, deleted, nonexistent, expired session,
            // validation, SMTP) are returned as results; any other kind is thrown.
            switch (oCSR.ErrorType)
            {
                case enCEServiceErrorType.SaveConflict:
                case enCEServiceErrorType.Deleted:
                case enCEServiceErrorType.NonExistent:
                case enCEServiceErrorType.SessionExpire:
                case enCEServiceErrorType.Validation:
                case enCEServiceErrorType.SMTP:
                    break;

                default:

                    // In debug mode the original exception is rethrown; otherwise a generic
                    // message keeps its details from the client.
                    if (CAppManager.IsDebug)
                    {
                        throw sourceEx;
                    }
                    else
                    {
                        throw new Exception(UNEXPECTED_ERROR_MSG);
                    }
            }
        }

        return oCSR;
    }

    #endregion //Action


    #region Session

    /// <summary>
    /// Retrieve list of active server sessions.
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    public CServiceResult SessionActiveList(CWebMethodRequest methodRequest)
    {
        // Lists every active server session for callers holding role -1000.
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        try
        {
            List<CSessionDetail> result = new List<CSessionDetail>();

            // Copies each session detail from CAppManager.ActiveSessions, by key, into a new list.
            foreach (string key in CAppManager.ActiveSessions.Keys)
            {
                result.Add(CAppManager.ActiveSessions[key]);
            }
           
            oCSR.Data = result;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    /// <summary>
    /// Restart and clear application service cache.
    /// </summary>
    /// <param name="methodRequest"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    public CServiceResult RestartApplication(CWebMethodRequest methodRequest)
    {
        CServiceResult oCSR = GetServiceResult(methodRequest, MethodInfo.GetCurrentMethod());

        if (IsServiceResultError(oCSR))
        {
            return oCSR;
        }

        // Clears the service client cache, then HttpRuntime.UnloadAppDomain unloads the
        // application, which restarts on the next request; this call's result is still returned.
        try
        {
            //Service cache
            Base.Service.Client.CSCApplicationBase.Instance().ClearCache();
            
            //restart application.
            HttpRuntime.UnloadAppDomain();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oCSR);
        }

        return oCSR;
    }

    #endregion //Session
    #endregion //Plugin

    /// <summary>
    /// One match of a resource in a subsection's HTML, collected by ExternalSubsectionFileListing
    /// so a missing file can be traced to a subsection.
    /// </summary>
    protected class CSubsectionResourceDetail
    {
        public int SubsectionID { get; set; }

        /// <summary>
        /// Holds the URL-decoded file name.
        /// </summary>
        public string FileName { get; set; }

        public CSubsectionResourceDetail()
        {
            SubsectionID = 0;
            FileName = null;
        }
    }
}
