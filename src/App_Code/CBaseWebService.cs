using Base.Business.Entities;
using Base.Business.Entities.Generated;
using Welravia.Library.Utils;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reflection;
using System.Net.Mail;
using System.Web;
using System.Web.Services;
using Welravia.Web.Utils;

/// <summary>
/// Base class for web service, note this class (and all children inheriting) currently relies on LazyLoading session value from database on accessing property - not best practice but this is a web service
/// </summary>
public class CBaseWebService : WebService
{
    #region "Statics"

    /// <summary>
    /// Stored procedure invalid transaction message
    /// </summary>
    protected const string SP_INVALID_TRANSACTION_SAVE_EXCEPTION_MSG = "Some other user has modified this item since you started editing it. Please re-edit the item again.";

    /// <summary>
    /// Error message for deleted record
    /// </summary>
    private const string DELETED_ERR_MSG = "Some other user has modified this item since you started editing it and it no longer exists.";

    /// <summary>
    /// Default error message for uncaught exception
    /// </summary>
    protected const string UNEXPECTED_ERROR_MSG = "An unexpected error has occurred. Please try again.";

    /// <summary>
    /// default minimum sql date
    /// </summary>
    public static readonly DateTime SQL_FILTER_DEFAULT_DATE = new DateTime(1900, 1, 1);
    /// <summary>
    /// default minimum sql date
    /// </summary>
    public static readonly DateTime SQL_FILTER_MIN_DATE = new DateTime(1753, 1, 1);
    /// <summary>
    /// default maximimum sql date
    /// </summary>
    public static readonly DateTime SQL_FILTER_MAX_DATE = new DateTime(9999, 12, 31);

    #endregion

    #region "Member Variables"

    /// <summary>
    /// Cached user instance for user id found in session
    /// </summary>
    private CEUser m_myUser;
    /// <summary>
    /// Set on the first AuthUserID read, so ValidateSession runs at most once per service instance.
    /// </summary>
    private bool m_checkSessionDirty;

    #endregion

    #region "Properties"

    /// <summary>
    /// Current logged in user id according to session, returns 0 if none.
    /// </summary>
    public int AuthUserID
    {
        // Order matters here. The session is validated once, then DebugUserID overrides
        // everything, then the session value is read. It returns 0 when there is no session.
        get
        {
            if (!this.m_checkSessionDirty)
            {
                this.m_checkSessionDirty = true;
                CAppManager.ActiveSessions.ValidateSession(HttpContext.Current);
            }
            if (CAppManager.DebugUserID != 0)
            {
                return (int)CAppManager.DebugUserID;
            }
            if (this.Session != null)
            {
                return CLibraryUtils.ForceInt(this.Session["AuthUserID"]);
            }
            return 0;
        }
    }

    /// <summary>
    /// Current logged in user, if not found in web service instance, this will load the user from the webservice.
    /// </summary>
    public CEUser MyUser
    {
        get
        {
            // A null result is not cached. If the user cannot be found, every access repeats the
            // cookie login, the lookup and the SaveSession call.
            if (this.m_myUser == null)
            {
                if (this.AuthUserID == 0)
                {
                    this.LoginFromCookies();
                }
                // AuthUserID is read again because the cookie login above may have populated the
                // session.
                if (this.AuthUserID != 0)
                {
                    this.m_myUser = CAppManager.ProjectHandler.UserManager.UserByID(this.AuthUserID);
                    // Writes the session keys again, so a user restored from cookies gets a full
                    // session.
                    this.SaveSession();
                }
            }
            return this.m_myUser;
        }
        set
        {
            this.m_myUser = value;
        }
    }

    /// <summary>
    /// True if current user is logged in
    /// </summary>
    public bool SessionIsUserLoggedIn
    {
        get
        {
            // The second MyUser read hits the cached field when the first read found a user.
            return this.MyUser != null && this.MyUser.UserID != 0;
        }
    }
    #endregion //"Properties"

    #region "Constructors"
    public CBaseWebService()
    {
    }
    #endregion //"Constructors"

    #region "Event Handlers"
    #endregion //"Event Handlers"

    #region "Methods"

    /// <summary>
    /// Will throw an exception if current user is not logged in
    /// </summary>
    protected void CheckUserAccess()
    {
        // A non-zero AuthUserID with an empty "AuthUserID" session key happens, for example, when
        // DebugUserID is set or the session has just been reset. The session is then rebuilt
        // rather than rejected.
        string exceptionMsg = "Session has expired. Please refresh the page.";
        if (this.AuthUserID != 0)
        {
            // check if session state is empty - could mean session has expired short time ago, we'll have to transition page back
            if (CLibraryUtils.ForceInt(this.Session["AuthUserID"]) == 0)
            {
                this.SaveSession(this.AuthUserID);
            }
        }
        else
        {
            try
            {
                // Runs only when no user id was found. A failed cookie login leaves AuthUserID at
                // 0 and ends in the expiry message.
                this.LoginFromCookies();
                if (this.AuthUserID != 0)
                {
                    // successful login, save session
                    this.SaveSession();
                }
                else
                {
                    throw new Exception(exceptionMsg);
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried forward. GetServiceResult copies it into
                // ErrorMessage and reports SessionExpire.
                throw new Exception(ex.Message);
            }
        }
    }

    /// <summary>
    /// Login using cookies
    /// </summary>
    /// <returns>validation result</returns>
    protected CLoginActionResult LoginFromCookies()
    {
        return BasePage.LoginFromCookies(this.AuthUserID, this.Context, CAppManager.ProjectHandler, false);
    }

    protected void EndCurrentSession()
    {
        // Does nothing when no user is logged in.
        if (this.AuthUserID != 0)
        {
            BasePage.EndSession(this.Context);
        }
    }

    /// <summary>
    /// Saves user session, requires current logged in user
    /// </summary>
    protected void SaveSession()
    {
        this.SaveSession(this.AuthUserID);
    }

    /// <summary>
    /// Saves user session, sets all required session keys for logged in user
    /// </summary>
    /// <param name="userID">logged in user id to save to session</param>
    protected void SaveSession(int userID)
    {
        // A zero user id is ignored, so no session keys are written for anonymous calls.
        if (userID != 0)
        {
            BasePage.SaveSession(userID, this.Context, this.Session);
        }
    }

    public CProjectHandlerBase ProjectHandler { get { return CAppManager.ProjectHandler; } }
    /// <summary>
    /// Shortcut to get user handler
    /// </summary>
    public CUserHandler UserHandler { get { return this.ProjectHandler.UserManager; } }
    /// <summary>
    /// Shortcut to get role handler
    /// </summary>
    public CRoleHandler RoleHandler { get { return this.ProjectHandler.RoleManager; } }


    /// <inheritdoc cref="GetServiceResult(bool)"/>
    protected CServiceResult GetServiceResult()
    {
        return this.GetServiceResult(true);
    }

    /// <summary>
    /// Get blank service result to use
    /// </summary>
    /// <param name="validateSessionUser">should the user session be checked?</param>
    /// <returns></returns>
    protected CServiceResult GetServiceResult(bool validateSessionUser)
    {
        // Starts as a success. A failed session check does not throw; it turns the result into
        // SessionExpire with the check's message.
        var retVal = new CServiceResult();
        retVal.ErrorType = enCEServiceErrorType.None;
        if (validateSessionUser)
        {
            try
            {
                this.CheckUserAccess();
            }
            catch (Exception exc)
            {
                retVal.ErrorMessage = exc.Message;
                retVal.ErrorType = enCEServiceErrorType.SessionExpire;
            }
        }
        return retVal;
    }

    
    /// <inheritdoc cref="GetServiceResult(CWebMethodRequest, MethodBase, bool, bool)"/>
    protected CServiceResult GetServiceResult(CWebMethodRequest methodRequest, MethodBase invocationMethod)
    {
        return this.GetServiceResult(methodRequest, invocationMethod, true, false);
    }
    
    /// <inheritdoc cref="GetServiceResult(bool)"/>
    /// <param name="methodRequest">Web method request to process contextual attribute with, if given as null, will generate a new instance.</param>
    /// <param name="invocationMethod">The method that was invoked</param>
    /// <param name="isCheckUserSession">should the user session be checked?</param>
    /// <param name="searchInherited">should the retrieved attributes include attribute data on the parent?</param>
    protected CServiceResult GetServiceResult(CWebMethodRequest methodRequest, MethodBase invocationMethod, bool isCheckUserSession, bool searchInherited = false)
    {
        // The session check runs first. Access attributes are evaluated only if the session is
        // valid, so an expired session reports SessionExpire, not Permission.
        var retVal = this.GetServiceResult(isCheckUserSession);
        if (!this.IsServiceResultError(retVal))
        {
            if (methodRequest == null)
            {
                methodRequest = new CWebMethodRequest();
            }
            // The attribute list is cached per declaring type, method name, attribute type and
            // inherit flag. An empty list means no access checks are applied.
            var attrs = CCacheManager.GetWebMethodAttribute<CAttributeWebMethodAccessBase>(invocationMethod, searchInherited);
            if (attrs != null)
            {
                var requestor = MyUser;
                foreach (var attr in attrs)
                {
                    // Each attribute gets a fresh context instance built from this request. The
                    // first failing Validate stops the loop, is logged, and yields a Permission
                    // error.
                    var contexAttr = attr.NewContextInstance(methodRequest);
                    try
                    {
                        contexAttr.Validate(invocationMethod);
                    }
                    catch (Exception exc)
                    {
                        CUtils.Log(exc);
                        retVal.ErrorMessage = exc.Message;
                        retVal.ErrorType = enCEServiceErrorType.Permission;
                        break;
                    }
                }
            }
        }

        return retVal;
    }

    /// <summary>
    /// Check if there is an error with the service result provided
    /// </summary>
    /// <param name="serviceResult">CServiceResult instance to check</param>
    /// <returns>True if there was an error found with the CServiceResult</returns>
    protected bool IsServiceResultError(CServiceResult serviceResult)
    {
        // A null result counts as an error, so callers can stop without a further null check.
        if (serviceResult == null)
        {
            return true;
        }
        return serviceResult.ErrorType != enCEServiceErrorType.None;
    }

    /// <summary>
    /// Configures service result to represent specific exceptions, log exceptions, and email available error mail service
    /// </summary>
    /// <param name="ex">Exception thrown</param>
    /// <param name="serviceResult">CServiceResult instance to configure with exception data</param>
    /// <param name="isLogException">true if exception should be logged into the database</param>
    /// <param name="isEmail">true if exception should be emailed out</param>
    protected void ConfigureExceptionResult(Exception ex, CServiceResult serviceResult, bool? isLogException = false, bool isEmail = false)
    {
        // Order matters. The validation exception type is tested first, then the two exact message
        // texts, then everything else. A changed wording in either constant stops the match.
        var isHandled = true;
        if (ex is CRequestValidationEx)
        {
            this.ConfigureValidationResult(serviceResult, ex);
        }
        else if (ex.Message == SP_INVALID_TRANSACTION_SAVE_EXCEPTION_MSG)
        {
            this.ConfigureDataItemConflictSaveResult(serviceResult);
        }
        else if (ex.Message == DELETED_ERR_MSG)
        {
            this.ConfigureDataItemDeletedResult(serviceResult);
        }
        else if (serviceResult != null)
        {
            string errMsg = ex.Message;
            enCEServiceErrorType errType = enCEServiceErrorType.Unknown;

            // Example: "Mailbox unavailable" becomes "An unexpected mail service related error has
            // occurred. Error: "Mailbox unavailable"", with ErrorType SMTP.
            if (ex is SmtpException)
            {
                errMsg = string.Format("An unexpected mail service related error has occurred. Error: \"{0}\"", errMsg);
                errType = enCEServiceErrorType.SMTP;
            }
            else
            {
                // Any other exception keeps its own message with ErrorType Unknown. It is the only
                // kind that may be logged.
                isHandled = false;
            }

            serviceResult.ErrorMessage = errMsg;
            serviceResult.ErrorType = errType;
        }
        else
        {
            isHandled = false;
        }

        // Passing null makes logging follow isEmail. The default false never logs.
        if (!isLogException.HasValue)
        {
            isLogException = isEmail;
        }

        // Validation, conflict, deleted and SMTP cases are treated as handled and are never logged
        // or emailed.
        if (isLogException.Value && !isHandled)
        {
            CUtils.Log(ex, isEmail);
        }
    }

    /// <summary>
    /// Configures service result to represent data deleted exception
    /// </summary>
    /// <param name="serviceResult">CServiceResult instance to configure with exception data</param>
    protected void ConfigureDataItemDeletedResult(CServiceResult serviceResult)
    {
        if (serviceResult == null)
        {
            serviceResult = this.GetServiceResult();
        }
        // Data is cleared so that no partial payload is returned alongside the error.
        serviceResult.Data = null;
        serviceResult.ErrorMessage = CBaseWebService.DELETED_ERR_MSG;
        serviceResult.ErrorType = enCEServiceErrorType.Deleted;
    }

    /// <summary>
    /// Configures service result to represent save conflict on a single transaction save exception
    /// </summary>
    /// <param name="serviceResult">CServiceResult instance to configure with exception data</param>
    protected void ConfigureDataItemConflictSaveResult(CServiceResult serviceResult)
    {
        if (serviceResult == null)
        {
            serviceResult = this.GetServiceResult();
        }
        serviceResult.Data = null;
        serviceResult.ErrorMessage = CBaseWebService.SP_INVALID_TRANSACTION_SAVE_EXCEPTION_MSG;
        serviceResult.ErrorType = enCEServiceErrorType.SaveConflict;
    }

    /// <summary>
    /// Configures service result to represent validation exception, used for data input provided by client
    /// </summary>
    /// <param name="serviceResult">CServiceResult instance to configure with exception data</param>
    /// <param name="ex">Exception that was thrown</param>
    protected void ConfigureValidationResult(CServiceResult serviceResult, Exception ex)
    {
        if (serviceResult == null)
        {
            serviceResult = this.GetServiceResult();
        }
        serviceResult.Data = null;
        serviceResult.ErrorMessage = ex.Message;
        serviceResult.ErrorType = enCEServiceErrorType.Validation;
        // The exception adds its own details after the generic fields are set, so it can overwrite
        // them.
        if (ex is CRequestValidationEx)
        {
            ((CRequestValidationEx)ex).PopulateServiceResult(serviceResult);
        }
    }

    protected string SerializeJSON(object val)
    {
        return this.SerializeJSON(val, null);
    }

    protected string SerializeJSON(object val, JsonSerializerSettings settings)
    {
        // Defaults are used only when no settings are given. They produce dates in the
        // "\/Date(ms)\/" form in local time. Supplied settings are used as they are.
        if (settings == null)
        {
            settings = new JsonSerializerSettings();
            settings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            settings.DateTimeZoneHandling = DateTimeZoneHandling.Local;
        }
        return JsonConvert.SerializeObject(val, settings);
    }

    protected T DeserializeParam<T>(string str) where T : class
    {
        return CEntitiesRenderer.DeserializeJSON<T>(str);
    }

    protected T DeserializeParam<T>(string str, JsonSerializerSettings settings) where T : class
    {
        return CEntitiesRenderer.DeserializeJSON<T>(str, settings);
    }

    #endregion

}
