/*
 * Shared base class for the site's Web Forms pages. In PreInit it switches to the popup master
 * page when the query string asks for it. In Init it sets the title and, when CheckUser is on,
 * tries to establish a session (from cookies, from integrated Active Directory or SAML login, or
 * from a debug user ID), then redirects to login, profile or home according to that state. The
 * session keys AuthUserID, Username and user are written only by SaveSession and read by
 * AuthUserID and MyUser. Cookie helpers give every cookie a project-specific name, and EndSession
 * expires them all except the remember-me set. The class also offers redirect, message, script,
 * date-format and role-check helpers.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.DirectoryServices.AccountManagement;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Base.Service.Client;
using WebApplication;

/// <summary>
/// Derived pages change CheckUser, CheckPasswordExpiry, RedirectLoggedInHome or PageHeaderText in
/// their own constructor, because OnInit reads these values once.
/// </summary>
public class BasePage : Welravia.Web.Base.CBasePage
{
	/// <summary>
	/// Used by FormatSiteDate: three-letter month, two-digit day and four-digit year;
	/// SITE_DATETIME_FORMAT adds a 12-hour time with seconds and AM/PM.
	/// </summary>
	public const string SITE_DATE_FORMAT = "MMM dd, yyyy";
	public const string SITE_DATE_PARTIAL_MONTH_FORMAT = "MMM yyyy";
	public const string SITE_DATETIME_FORMAT = "MMM dd, yyyy h:mm:ss tt";

	public string PageHeaderText { get; set; }
	public bool RedirectLoggedInHome { get; set; }
	public bool MasterPageStrictMode { get; set; }

	/// <summary>
	/// Set for each page instance, but GetAppVersion goes through GetConfigurationSetting, so only
	/// the first load after the cache is empty reaches the configuration service.
	/// </summary>
	private CVersion m_version = GetAppVersion();
	/// <summary>
	/// Static, so one logger is shared by every page and request; LogEntry creates it lazily on
	/// first use.
	/// </summary>
	private static CLoggerBase m_logger;
	/// <summary>
	/// Makes sure ValidateSession runs at most once per page instance, on the first read of
	/// AuthUserID.
	/// </summary>
	private bool m_checkSessionDirty;

	public BasePage()
	{
		// Defaults: user and password-expiry checks are on. A null PageHeaderText means OnInit
		// copies PageTitle into it.
		this.CheckUser = true;
		this.CheckPasswordExpiry = true;
		this.PageHeaderText = null;
		this.RedirectLoggedInHome = false;
		this.MasterPageStrictMode = false;
	}

	public CProjectHandlerBase ProjectHandler
	{
		get { return CAppManager.ProjectHandler; }
	}

	/// <summary>
	/// Get the cached application version
	/// </summary>
	/// <returns></returns>
	public static CVersion GetAppVersion()
	{
		// The configuration's Version string is parsed into a CVersion; a missing configuration
		// yields the default CVersion detail via GetConfigurationSetting.
		CVersion version = new CVersion(BasePage.GetConfigurationSetting(enCEConfiguration.AppVersion).Version);
		return version;
	}

	/// <summary>
	/// Get the cached project cache version
	/// </summary>
	/// <returns></returns>
	public static CVersion GetProjectCacheVersion()
	{
		CVersion version = new CVersion(BasePage.GetConfigurationSetting(enCEConfiguration.ProjectCacheVersion).Version);
		return version;
	}

	/// <summary>
	/// Get global cached configuration
	/// </summary>
	/// <param name="config"></param>
	/// <returns></returns>
	public static CEConfiguration GetConfigurationSetting(enCEConfiguration config)
	{
		// One cache entry per enum value; a value whose integer is 3 uses the key
		// "Configuration_3".
		string cacheKey = string.Format("Configuration_{0}", (int)config);

		CEConfiguration configuration = CCacheManager.GetCacheItem(cacheKey) as CEConfiguration;
		if (configuration == null)
		{
			// On a cache miss the configuration row is loaded using the enum's integer as its
			// primary key.
			configuration = CSCConfiguration.Instance().GetByPrimaryKey((int)config);

			// A missing row, or one with ID 0, is replaced by a blank configuration carrying a
			// default version string, so callers never get null. This placeholder is cached as
			// well, so the row is not queried again while the entry lives.
			if (configuration == null || configuration.ConfigurationID == 0)
			{
				configuration = new CEConfiguration();
				configuration.Version = new CVersion().Detail.ToString();
			}

			// Stored as an absolute cache item, so later calls for the same key skip the service
			// until the entry is removed.
			CCacheManager.SetAbsoluteCacheItem(cacheKey, configuration);
		}
		return configuration;
	}

	public string SiteVersion
	{
		get
		{
			return this.m_version.ToString();
		}
	}

	#region Standard Configuration Settings

	public int PageSize { get { return CAppManager.ProjectHandler.AppConfiguration.PageSize; } }

	public int PageNumIndexToShow { get { return CAppManager.ProjectHandler.AppConfiguration.PageNumIndexToShow; } }

	public bool SortHeaderDefaultIsASC { get { return CAppManager.ProjectHandler.AppConfiguration.SortHeaderDefaultIsASC; } }

	/// <summary>
	/// Maps the boolean setting to Yes or No; this property never returns NONE.
	/// </summary>
	public enCETriState SortHeaderDefaultIsASCTriState { get { return (SortHeaderDefaultIsASC ? enCETriState.Yes : enCETriState.No); } }

	#endregion 

  #region Properties/Methods

	public int AuthUserID
	{
		get
		{
			// Reading AuthUserID validates the session the first time only, so repeated reads in
			// one request do not repeat that work.
			if (!this.m_checkSessionDirty)
			{
				this.m_checkSessionDirty = true;
				CAppManager.ActiveSessions.ValidateSession(HttpContext.Current);
			}

			// A missing or non-numeric session value gives the fallback 0, which the rest of the
			// class treats as "not logged in".
			return CLibraryUtils.ForceInt(this.Session["AuthUserID"], 0);
		}
	}

	public CEUser MyUser
	{
		get
		{
			CEUser user = null;

			try
			{
				// Reading Session can throw when session state is unavailable; the exception is
				// swallowed and handled like a missing user.
				user = this.Session["user"] as CEUser;
			}
			catch (Exception)
			{ }

			// MyUser is never null: without a stored user it returns a new empty CEUser, so
			// callers must test UserID rather than null.
			if (user == null)
			{
				user = new CEUser();
			}

			return user;
		}
	}

	public bool IsLoggedIn
	{
		get
		{
			// Session is checked first because AuthUserID reads Session directly.
			return (this.Session != null && this.AuthUserID > 0);
		}
	}

	public bool IsSystemAdmin
	{ 
		get 
		{
			// IsUserInRole allows the system-admin override, so this is true whenever the user
			// holds the SystemAdministrator role.
			return this.IsUserInRole((int)enCERoleDefaults.SystemAdministrator);
		}
	}

	public bool IsAdmin
	{
		get { return this.ProjectHandler.UserManager.IsAdmin(this.MyUser); }
	}

	/// <summary>
	/// Get absolute URI path of skin image
	/// </summary>
	/// <returns></returns>
	public string ImageSkinPath
	{
		get
		{
			return CAppManager.ImageSkinPath;
		}
	}

	/// <summary>
	/// Get absolute URI path of global image
	/// </summary>
	/// <returns></returns>
	public string ImageGlobalPath
	{
		get
		{
			return CAppManager.ImageGlobalPath;
		}
	}

  #endregion

	protected override void OnInit(EventArgs e)
	{
		// The base Init runs before the title and user checks. PageHeaderText falls back to the
		// page title only when a derived page left it null.
		base.OnInit(e);

		this.SetPageTitle(this.PageTitle);

		if (this.PageHeaderText == null)
		{
			this.PageHeaderText = this.PageTitle;
		}

		// All login and redirect handling below is skipped for pages that turn CheckUser off.
		if (this.CheckUser)
		{
			int defaultUserID = 0;
			bool forceLogin = false;

			// Cookie or integrated login is tried only when the session has no user.
			if (!this.IsLoggedIn)
			{
				//login from cookie
				this.LoginFromCookies();
			}

			// The override is reset on every request before deciding it again, so a value from an
			// earlier request cannot leak through the static.
			Welravia.Web.Utils.CUtils.OverrideUserID = 0;
			// When nothing else logged a user in and a debug user ID is configured, a session is
			// created for that user.
			if (!this.IsLoggedIn && CAppManager.DebugUserID != 0)
			{
				//save session if debug userid present and no current logged in session
				this.SaveSession((int)CAppManager.DebugUserID);
				forceLogin = true;
			}

			//redirect URL if not logged in
			var loginPage = "~/global/login.aspx";

			// An empty or missing session ends the response with a redirect to the login page.
			if (this.Session == null 
				|| this.Session.Count == 0)
			{
				this.GoToURL(loginPage, true);
			}
			else if (this.AuthUserID == 0 || this.MyUser.IsDeleted || this.MyUser.IsLocked)
			{
				this.LogoutUser();
			}
			else if (this.CheckPasswordExpiry && this.MyUser.LoginNum == 0)
			{
				this.GoToURL("~/home/profile.aspx", true);
			}
			else
			{
				//restore session
				this.SaveSession(defaultUserID);
				forceLogin = true;
			}

			//set to cookie entry prior to override
			if (MyUser != null && forceLogin != false && this.MyUser.UserID != 0)
			{
				Welravia.Web.Utils.CUtils.OverrideUserID = this.MyUser.UserID;
			} 
			else
			{
				Welravia.Web.Utils.CUtils.OverrideUserID = 0;
			}

			//redirect if logged in to homepage
			if (this.RedirectLoggedInHome && this.IsLoggedIn)
			{
				this.GoToHome();
				return;
			}
		}
	}
	/// <summary>
	/// GET query string value representing popup flag
	/// </summary>
	public enCETriState IsPopup
	{
		// A missing or unparseable IsPopup value yields NONE, so pages are not treated as popups
		// by default.
		get { return CUtils.ForceValidEnumValue<enCETriState>(this.Request.QueryString["IsPopup"], enCETriState.NONE); }
	}
	/// <summary>
	/// Hook the OnPreInit event handler to check if the page is a popup window
	/// </summary>
	/// <param name="e"></param>
	protected override void OnPreInit(EventArgs e)
	{
		// MasterPageFile can only be changed up to PreInit, so the swap must happen before the
		// base handler runs.
		if (this.IsPopup == enCETriState.Yes)
		{
			this.MasterPageFile = "~/Base/Popup.master";
		}

		base.OnPreInit(e);
	}

	/// <summary>
	/// Get application cookie detail object based on cookie values
	/// </summary>
	/// <returns></returns>
	public static CApplicationCookieDetail ApplicationCookieDetail(HttpContext Context)
	{
		// The two flags are read as raw cookie text. Username and password go through the
		// single-argument Decrypt, and any failure is swallowed, leaving that field unset.
		CApplicationCookieDetail detail = new CApplicationCookieDetail();
		detail.KeepMeLoggedIn = BasePage.GetCookieValue(BasePage.GetCookie("KeepMeLoggedIn", Context.Request, Context.Response));
		detail.RememberMe = BasePage.GetCookieValue(BasePage.GetCookie("RememberMe", Context.Request, Context.Response));

		try {
			detail.Username = CUtils.Decrypt(BasePage.GetCookieValue(BasePage.GetCookie("Username", Context.Request, Context.Response)));
		} 
		catch (Exception) { }

		try {
			detail.Password = CUtils.Decrypt(BasePage.GetCookieValue(BasePage.GetCookie("Password", Context.Request, Context.Response)));
		}
		catch (Exception) { }

		return detail;
	}
	/// <summary>
	/// Login user with auth user credentials (integrated or hash)
	/// </summary>
	/// <param name="IsForceFromCookie"></param>
	public CLoginActionResult LoginFromCookies(bool IsForceFromCookie = false)
	{
		// Reading AuthUserID here triggers the once-per-page session validation before the static
		// login runs.
		CLoginActionResult result = BasePage.LoginFromCookies(this.AuthUserID, this.Context, this.ProjectHandler, IsForceFromCookie);
		return result;
	}
	/// <summary>
	/// Login user with auth user credentials (integrated or hash)
	/// </summary>
	/// <param name="AuthUserID"></param>
	/// <param name="Context"></param>
	public static CLoginActionResult LoginFromCookies(int AuthUserID, HttpContext Context, CProjectHandlerBase ProjectHandler, bool IsForceFromCookie = false)
	{
		// The result starts as Failed; only a successful ProcessLogin followed by SaveSession
		// turns it into Success.
		CLoginActionResult result = new CLoginActionResult();
		result.ResultType = enCLoginActionResultType.Failed;

		try
		{
			//determine if AuthUser entity is set
			if (AuthUserID == 0)
			{
				//check if integrated login is enabled
				if (!IsForceFromCookie && CAppManager.ProjectHandler.IsIntegratedLoginEnabled)
				{
					BasePage.LogEntry("************************************************************");
					BasePage.LogEntry("LoginFromCookies :: process user validation");
					BasePage.LogEntry("LoginFromCookies :: START - integrated login enabled");

					switch (CModuleManager.SiteSettings.AuthenticationContextType) {
						case enCAuthenticationContextType.ActiveDirectory:
						case enCAuthenticationContextType.WindowsActiveDirectory:
							BasePage.onActiveDirectoryLogin(ref result, AuthUserID, Context, ProjectHandler);
							break;
						case enCAuthenticationContextType.AzureActiveDirectory:
							BasePage.onAssertionLogin(ref result, AuthUserID, Context, ProjectHandler);
							break;
						default:
							throw new InvalidOperationException($"LoginFromCookies :: authentication context type not supported - {CModuleManager.SiteSettings.AuthenticationContextType}");
					}

					BasePage.LogEntry("LoginFromCookies :: END - integrated login enabled");
				}
				else
				{
					// Cookie login runs only when the KeepMeLoggedIn cookie parses to Yes; a
					// missing or invalid value gives NONE and skips it.
					bool isKeepLoggedIn = CUtils.ForceValidEnumValue(BasePage.GetCookieValue(BasePage.GetCookie("KeepMeLoggedIn", Context.Request, Context.Response)), enCETriState.NONE) == enCETriState.Yes;

					if (isKeepLoggedIn)
					{
						// Missing cookies become empty strings before being decrypted with the
						// application encryption key.
						var cookieUsername = Welravia.Web.Utils.CUtils.Decrypt(CAppManager.EncryptionKey, CLibraryUtils.ForceString(BasePage.GetCookieValue(BasePage.GetCookie("Username", Context.Request, Context.Response)), ""));
						var cookiePassword = Welravia.Web.Utils.CUtils.Decrypt(CAppManager.EncryptionKey, CLibraryUtils.ForceString(BasePage.GetCookieValue(BasePage.GetCookie("Password", Context.Request, Context.Response)), ""));

						var u = ProjectHandler.UserManager.UserByLoginCredentials(cookieUsername, cookiePassword);

						// ProcessLogin decides whether the looked-up user may log in; only then is
						// the session written.
						if (ProjectHandler.UserManager.ProcessLogin(ref result, u)) 
						{                      
							BasePage.SaveSession(u.UserID, Context.Session);
							result.ResultType = enCLoginActionResultType.Success;
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			// Every exception is logged and the current result returned, so callers never see
			// exceptions from this method.
			BasePage.LogEntry(ex);
		}

		return result;
	}
	/// <summary>
	/// active directory integrated login
	/// </summary>
	private static void onActiveDirectoryLogin(ref CLoginActionResult result, int AuthUserID, HttpContext Context, CProjectHandlerBase ProjectHandler) { 
		// A role ID of 0 takes the else branch below, which strips roles instead of logging in.
		var roleID = ProjectHandler.UserManager.GetRoleIdByActiveDirectoryGroup();
		BasePage.LogEntry($"GetRoleIdByActiveDirectoryGroup :: {roleID}");

		UserPrincipal identity = CSecurity.GetCurrentActiveDirectoryUser();
		var globalID = CSecurity.GetActiveDirectoryUsername(identity);
		// The identity is stored on the result before any lookup, so callers can see it even when
		// login fails.
		result.Identity = identity;

		if (roleID != 0)
		{
			// Existing links are found by the principal context's name plus the global ID; a null
			// result is treated as no matches.
			var users = CSCUserActiveDirectory.Instance().GetByForeignKey(productTypeID: 0, userID: 0, globalDomain: identity.Context.Name, globalProviderKey: globalID);
			CEUser user = null;

			if (users == null) 
			{ 
				users = new CEUserActiveDirectorys(); 
			}

			BasePage.LogEntry("Check existing user :: [" + identity.Context.Name + "] | [" + globalID + "]");
			try
			{
				// Exactly one link logs in that user and no link creates a new one; with two or
				// more neither branch runs, user stays null and login fails.
				if (users.Count == 1)
				{
					BasePage.LogEntry("...match found");
					user = ProjectHandler.UserManager.ProcessIntegratedLogin(ref result, users.First().UserID, roleID, identity);
				}
				else if (users.Count == 0) 
				{
					BasePage.LogEntry("...match not found (create new entry)");
					user = ProjectHandler.UserManager.ProcessIntegratedLogin(ref result, 0, roleID, identity);
				}
			}
			catch (Exception ex)
			{
				BasePage.LogEntry(ex);
				// If processing throws (the log text calls this duplicate or multiple saves), the
				// links are queried again, and login continues only when exactly one now exists.
				users = CSCUserActiveDirectory.Instance().GetByForeignKey(productTypeID: 0, userID: 0, globalDomain: identity.Context.Name, globalProviderKey: globalID);

				BasePage.LogEntry("Duplicate/multiple saves - search results: " + (users != null ? users.Count : 0));
				if (users != null && users.Count == 1)
				{
					user = ProjectHandler.UserManager.ProcessIntegratedLogin(ref result, users.First().UserID, roleID, identity);
				}
			}
					
			if (user != null) { result.CurrentUser = user; }
			// The session is written only when a user was resolved and ProcessLogin accepts it.
			if (user != null && ProjectHandler.UserManager.ProcessLogin(ref result, user)) 
			{
                BasePage.LogEntry($"ProcessLogin :: success and save user session");
				BasePage.SaveSession(user.UserID, Context.Session);
				result.ResultType = enCLoginActionResultType.Success;
			}
			else { BasePage.LogEntry("User entry not found (session not created)"); }
		}
		else
		{
			// With no mapped role, a single linked user loses all stored roles and the
			// role-clearing step runs. Errors are ignored, no session is created, and the result
			// stays Failed.
			var users = CSCUserActiveDirectory.Instance().GetByForeignKey(productTypeID: 0, userID: 0, globalDomain: identity.Context.Name, globalProviderKey: globalID);
			if (users != null && users.Count == 1)
			{
				var userRoles = CSCUserRole.Instance().GetByForeignKey(users.First().UserID, 0, 0);
				if (userRoles != null && userRoles.Any())
				{
					try
					{
						BasePage.LogEntry("Remove user roles (initial)");
						CSCUserRole.Instance().Delete(CAppManager.AppSettings, userRoles);
						ProjectHandler.UserManager.ProcessIntegratedLoginClearUserRoles(users.First().UserID);
					}
					catch (Exception) { }
				}
			}
		}

		// Success is judged from the handler's AuthUserID, not from the result object.
		if (ProjectHandler.AuthUserID != 0) { BasePage.LogEntry("Integrated login for user successful - AuthUserID: " + ProjectHandler.AuthUserID); }
		else { BasePage.LogEntry("Integrated login failed for user: " + identity.Context.Name + " | " + globalID); }
	}
	/// <summary>
	/// assertion markup language integrated login
	/// </summary>
	private static void onAssertionLogin(ref CLoginActionResult result, int AuthUserID, HttpContext Context, CProjectHandlerBase ProjectHandler) {
		// A null or invalid assertion leaves the result Failed and creates no session.
		CSamlUser identity = CSecurity.GetAssertionUser();
		result.Identity = identity;

		if (identity != null && identity.IsValid)
		{
			BasePage.LogEntry(string.Format("Check existing user :: ID|{0}|, Email|{1}|", identity.GlobalID, identity.Email));
			CEUser user = null;
			try
            {
				// Users are matched by email. A match keeps its first role ID, or the default user
				// role if it has none; no match creates a user with the default role.
				user = ProjectHandler.UserManager.UserByEmail(identity.Email);
				if (user != null && user.UserID != 0)
				{
					BasePage.LogEntry("...match found");
					user = ProjectHandler.UserManager.ProcessIntegratedLogin(ref result, user.UserID, user.UserRoles != null && user.UserRoles.Any() ? user.UserRoles.First().RoleID : (int)enCERoleDefaults.UserDefault, identity);
				}
				else 
				{
				    BasePage.LogEntry("...match not found (create new entry)");
				    user = ProjectHandler.UserManager.ProcessIntegratedLogin(ref result, 0, (int)enCERoleDefaults.UserDefault, identity);	
			    }
            }
			catch(Exception ex)
            {
				// If ProcessIntegratedLogin throws after the email lookup, user still holds that
				// lookup's result and continues to ProcessLogin.
				BasePage.LogEntry(ex);
            }

			result.CurrentUser = user;
			if(user != null && ProjectHandler.UserManager.ProcessLogin(ref result, user))
            {
				BasePage.LogEntry($"onAssertionLogin :: success and save user session");
				BasePage.SaveSession(user.UserID, Context.Session);
				result.ResultType = enCLoginActionResultType.Success;
			}
            else
            {
				BasePage.LogEntry($"User entry not found (session not created)");
            }
		}
        else
        {
			result.ResultType = enCLoginActionResultType.Failed;
		}

		// Logging is skipped only when no assertion identity was present at all.
		if (identity != null)
		{
			if (ProjectHandler.AuthUserID != 0) { BasePage.LogEntry("Integrated login for user successful - AuthUserID: " + ProjectHandler.AuthUserID); }
			else { BasePage.LogEntry(string.Format("Integrated login failed for user: ID|{0}|, Email|{1}|", identity.GlobalID, identity.Email)); }
		}
	}
	/// <summary>
	/// Process successful login of a user for a session
	/// </summary>
	/// <param name="userID"></param>
	public void SaveSession(int userID)
	{
		// Chains to the static overload using the current page's session.
		BasePage.SaveSession(userID, this.Session);
	}

	public static void SaveSession(int userID, HttpSessionState Session)
	{
		// Uses HttpContext.Current for the context.
		SaveSession(userID, HttpContext.Current, Session);
	}
	/// <summary>
	/// Process successful login of a user for a session
	/// </summary>
	/// <param name="userID"></param>
	public static void SaveSession(int userID, HttpContext Context, HttpSessionState Session)
	{		
		// An unknown user or ID 0 returns before anything is written, so an existing session is
		// left untouched.
		CEUser tempUser = CSCUser.Instance().GetByPrimaryKey(userID, true);

		if (tempUser == null || tempUser.UserID == 0) { return; }

		// AuthUserID and MyUser read these keys.
		Session["AuthUserID"] = tempUser.UserID;
		Session["Username"] = tempUser.Username;
		Session["user"] = tempUser;

		// Registers the session with the application's active-session list after the keys are set.
		CAppManager.ActiveSessions.SetItem(Session);
	}

	public void LogoutUser()
	{
		BasePage.EndSession(this.Context);
		// When a debug user ID is configured, "?force=1" is appended to the login URL. The
		// response ends after the redirect.
		this.GoToURL("~/global/login.aspx" + (CAppManager.DebugUserID > 0 ? "?force=1" : ""), true);
	}

	public static void EndSession(HttpContext Context)
	{
		HttpSessionState Session = Context.Session;
		HttpResponse Response = Context.Response;
		HttpRequest Request = Context.Request;

		// SAML sign-out runs first when that module is enabled, even if there is no session.
		if (CSaml2AuthenticationModule.IsEnabled) { CSaml2AuthenticationModule.Signout(); }

		if (Session != null)
		{
			// The session is abandoned and pending response cookies are cleared before cookies are
			// rebuilt below.
			Session.Abandon();
			Response.Cookies.Clear();

			// The remember-me cookies are read by their full project-specific names and saved
			// under their short names before every cookie is expired.
			string[] cookiesToPersist = new string[] { "RememberMe", "Username", "Password" };
			string[] allCookies = Request.Cookies.AllKeys.ToArray();
			Dictionary<string, string> allValues = new Dictionary<string, string>();

			HttpCookie cookie = null;
			foreach (string c in cookiesToPersist)
			{
				cookie = Request.Cookies[BasePage.GetCookieKeyName(c)];
				if (cookie != null)
				{
					allValues.Add(c, cookie.Value);
				}
			}

			// Every cookie sent with the request is expired and put back on the response.
			foreach (string c in allCookies)
			{
				cookie = Request.Cookies[c];
				if (cookie != null)
				{
					BasePage.ExpireCookie(cookie);
					Response.SetCookie(cookie);
				}
			}

			HttpCookie newCookie;
			// Only when RememberMe parses to Yes (an invalid value counts as No) are the saved
			// cookies re-issued, with one month's expiry and HttpOnly on. A saved cookie that was
			// absent from the request, for example Password, stays expired.
			if (allValues.ContainsKey("RememberMe") && CUtils.ForceValidEnumValue<enCETriState>(allValues["RememberMe"], enCETriState.No) == enCETriState.Yes)
			{
				foreach (string c in allValues.Keys)
				{
					// GetCookie with force creates or reconfigures the response cookie;
					// ConfigureCookie then puts back the saved value.
					newCookie = BasePage.GetCookie(c, true, Request, Response);
					ConfigureCookie(newCookie, allValues[c], false, true);
					BasePage.SetCookie(newCookie, Response);
				}
			}
		}
	}
	/// <summary>
	/// Page has a log entry method
	/// </summary>
	/// <param name="contents"></param>
	public static void LogEntry(string contents)
	{
		try
		{
			// The logger is created on first use; any failure, including one while creating it, is
			// swallowed so logging never throws into callers.
			if (m_logger == null)
			{
				m_logger = CAppManager.ProjectHandler.GetLoggerInstance();
			}

			// Each line is prefixed with the local time and ends with a newline.
			m_logger.WriteLogFile(string.Format("{0} - {1}{2}", DateTime.Now.ToString(), contents, Environment.NewLine));
		}
		catch (Exception)
		{ }
	}
	/// <summary>
	/// Page has a log entry method
	/// </summary>
	/// <param name="ex"></param>
	public static void LogEntry(Exception ex)
	{
		try
		{
			if (m_logger == null)
			{
				m_logger = CAppManager.ProjectHandler.GetLoggerInstance();
			}

			m_logger.Log(ex, null, false);
		}
		catch (Exception)
		{ }
	}

	public void GoToLogin()
	{
		// Goes to the site default page and does not end the response.
		this.GoToURL("~/default.aspx");
	}

	public void GoToHome()
	{
		this.GoToHome(true); 
	}

	public void GoToHome(bool endResponse)
	{
		// The single-argument GoToHome ends the response.
		GoToURL("~/modules/module.html", endResponse);
	}

	public void GoToModuleMain()
	{
		//select the launch page for the current project
		string launchPage = null;
		// Project number -1000 launches the app index page; every other project launches the
		// module page with version and project-cache tokens.
		if ((int)CAppManager.ProjectNo == -1000)
		{
			launchPage = "<SITE_URL>app/index.html";
		}
		else
		{
			launchPage = "<SITE_URL>modules/module.html?v=<APP_VERSION>&pc=<PROJECT_CACHE_VERSION>";
		}

		//update the URL and include token replacements
        launchPage = CUtils.ReplaceApplicationTokens(launchPage); 
		
		// Redirects without ending the response, then CompleteRequest skips the rest of the
		// pipeline, so Response.End is avoided.
		this.Response.Redirect(launchPage, false);
		this.Context.ApplicationInstance.CompleteRequest();
	}

	/// <summary>
	/// Redirect to a url
	/// </summary>
	/// <param name="url"></param>
	public void GoToURL(string url)
	{
		this.GoToURL(url, false);
	}

	public void GoToURL(string url, bool endResponse)
	{
		try
		{
			// If the two-argument redirect throws, the single-argument Redirect is tried, which
			// always ends the response.
			this.Response.Redirect(url, endResponse);
		}
		catch (Exception) 
		{
			this.Response.Redirect(url);
		}
	}

	/// <summary>
	/// Add a platform specific user message
	/// </summary>
	/// <param name="str"></param>
	public void AddMessage(string str)
	{
		// Uses the HTML message type, but isHTML stays false, so the text is still HTML-encoded.
		this.AddMessage(str, cPageMessageType.HTML);
	}

	public void AddMessage(string str, cPageMessageType messageType)
	{
		this.AddMessage(str, messageType, false);
	}

	public void AddMessage(string str, cPageMessageType messageType, bool isHTML)
	{
		if (!isHTML)
		{
			// Text is encoded unless the caller states it is already HTML.
			str = Welravia.Web.Utils.CUtils.HtmlEncode(str);
		}

		base.AddMessage(str, messageType);
	}

	/// <summary>
	/// Add an error message from an exception
	/// </summary>
	/// <param name="ex"></param>
	public void AddMessageError(Exception ex)
	{
		// Only the exception message is shown; the stack and inner exceptions are dropped.
		this.AddMessageError(ex.Message);
	}
	/// <summary>
	/// Add an error message
	/// </summary>
	/// <param name="str"></param>
	public void AddMessageError(string str)
	{
		this.AddMessage(str, cPageMessageType.Error);
	}
	/// <summary>
	/// Set site specific page title
	/// </summary>
	/// <param name="title"></param>
	public void SetPageTitle(string title)
	{
		// Null or blank titles give just the application name; otherwise " Reports " becomes
		// "<AppName> - Reports".
		var formattedTitle = CLibraryUtils.ForceString(title).Trim();

		if (formattedTitle == "") { 
			formattedTitle = CAppManager.AppName; 
		}
		else { 
			formattedTitle = $"{CAppManager.AppName} - {formattedTitle}"; 
		}

		try { 
			// Assigning Title can throw when the page has no header control; the failure is
			// ignored.
			Page.Title = formattedTitle; 
		}
		catch (Exception) { }
	}
	/// <summary>
	/// execute script block
	/// </summary>
	/// <param name="scriptKey"></param>
	/// <param name="code"></param>
	/// <param name="requireIsReadyFunction"></param>
	public void ScriptExecute(string scriptKey, string code, bool requireIsReadyFunction)
	{
		scriptKey = CLibraryUtils.ForceString(scriptKey, "").Trim();

		// A blank key becomes a new GUID, so each such call registers a separate block. Repeated
		// non-blank keys register only once per page type.
		if (scriptKey == "") { scriptKey = Guid.NewGuid().ToString(); }

		if (requireIsReadyFunction)
		{
			// Wraps the code in a jQuery ready handler; the doubled braces are literal braces in
			// the format string.
			code = string.Format("$(function(){{ {0} }});", code);
		}

		// The key is prefixed with the page ClientID to separate blocks registered by different
		// pages.
		this.ClientScript.RegisterClientScriptBlock(this.Page.GetType(), string.Format("{0}_{1}", this.Page.ClientID, scriptKey), code, true);
	}
	/// <summary>
	/// Get cookie id value api specific
	/// </summary>
	public static string GetCookieKeyName(string name)
	{
		// Project 5 and name "Username" give "Web_APP_5_Username_" followed by the configured
		// suffix; every helper below uses this name.
		return string.Format("Web_APP_{0}_{1}_{2}", (int)CAppManager.ProjectNo, name, CAppManager.CookieSuffix);
	}
	/// <summary>
	/// Expire specified cookie
	/// </summary>
	/// <param name="cookie"></param>
	public static void ExpireCookie(HttpCookie cookie)
	{
		if (cookie != null)
		{
			// Dating the cookie one day back with a null value makes the browser drop it; it is
			// written to the current response here.
			cookie.Expires = DateTime.Now.AddDays(-1);
			cookie.Value = null;
			HttpContext.Current.Response.SetCookie(cookie);
		}
	}
	/// <summary>
	/// Retrieve named cookie
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public static HttpCookie GetCookie(string name, HttpRequest Request, HttpResponse Response)
	{
		return BasePage.GetCookie(name, false, Request, Response);
	}
	/// <summary>
	/// Retrieve named cookie
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public static HttpCookie GetCookie(string name, bool forceAddToResponse, HttpRequest Request, HttpResponse Response)
	{
		HttpCookie cookie = null;

		//get cookie
		name = BasePage.GetCookieKeyName(name);
		// Looked up by the full key name. Without forceAddToResponse the result is null when the
		// request lacks the cookie.
		cookie = Request.Cookies.Get(name);

		if (forceAddToResponse)
		{
			//determine if a cookie exists
			if (cookie == null)
			{
				cookie = new HttpCookie(name);
			}

			// With force, a missing cookie is created and given the default one-month settings,
			// then added to the response or replaces the existing entry of that name.
			BasePage.ConfigureCookie(cookie, cookie.Value);

			if (Response.Cookies.Get(name) == null)
			{
				Response.Cookies.Add(cookie);
			}
			else
			{
				Response.SetCookie(cookie);
			}
		}

		return cookie;
	}
	/// <summary>
	/// Get a cookie value (NULL if not found)
	/// </summary>
	/// <param name="cookie"></param>
	/// <returns></returns>
	public static string GetCookieValue(HttpCookie cookie)
	{
		string value = null;

		if (cookie != null)
		{
			// The value is URL-decoded; a missing cookie returns null rather than an empty string.
			value = Welravia.Web.Utils.CUtils.URLDecode(cookie.Value);
		}

		return value;
	}
	/// <summary>
	/// Set a cookie with specific configuration
	/// </summary>
	/// <param name="cookie"></param>
	public static void SetCookie(HttpCookie cookie, HttpResponse Response)
	{
		// The default expiry, Secure and Path settings are applied before writing, so callers only
		// need to set the value.
		BasePage.ConfigureCookie(cookie, cookie.Value);

		//check by name instead of object (important case failures in ASP.NET environment)
		if (Response.Cookies[cookie.Name] != null)
		{ 
			Response.SetCookie(cookie);
		}
		else
		{ 
			Response.Cookies.Add(cookie);
		}
	}
	/// <summary>
	/// Set default properties for cookies
	/// </summary>
	/// <param name="cookie"></param>
	/// <param name="value"></param>
	/// <param name="expire"></param>
	public static void ConfigureCookie(HttpCookie cookie, string value, bool expire = false, bool? httpOnly = null)
	{
		// expire moves the expiry one month back; otherwise it is one month ahead.
		cookie.Expires = DateTime.Now.AddMonths(expire ? -1 : 1);
		cookie.Value = value;
		cookie.Secure = CAppManager.IsForceSSL;

		// HttpOnly changes only when the caller gives a value; otherwise the cookie's existing
		// setting is kept.
		if (httpOnly.HasValue && httpOnly != null)
		{
			cookie.HttpOnly = (bool)httpOnly;
		}

		// Path is overridden only when one is configured.
		if (CAppManager.CookiePath != null)
		{
			cookie.Path = CAppManager.CookiePath;
		}
	}
	/// <summary>
	/// Format a datetime for the site (MMM DD, YYYY)
	/// </summary>
	/// <param name="dt"></param>
	/// <returns></returns>
	public string FormatSiteDate(DateTime? dt)
	{
		return FormatSiteDate(dt, "");
	}

	public string FormatSiteDate(DateTime? dt, string defaultEmptyValue)
	{
		// A null date returns the default text, with null made into a string by ForceString.
		return (!dt.HasValue || dt == null ? CLibraryUtils.ForceString(defaultEmptyValue) : dt.Value.ToString(BasePage.SITE_DATE_FORMAT));
	}
	/// <summary>
	/// Format a datetime for the site (MMM DD, YYYY h:mm:ss tt)
	/// </summary>
	/// <param name="dt"></param>
	/// <returns></returns>
	public string FormatSiteDateTime(DateTime? dt)
	{
		return FormatSiteDateTime(dt, "");
	}

	public string FormatSiteDateTime(DateTime? dt, string defaultEmptyValue)
	{
		// Same null handling as FormatSiteDate, but uses the date-time format.
		return (!dt.HasValue || dt == null ? CLibraryUtils.ForceString(defaultEmptyValue) : dt.Value.ToString(BasePage.SITE_DATETIME_FORMAT));
	}
	/// <summary>
	/// Execute JS code to close popup dialog
	/// </summary>
	public void CloseDialog()
	{
		this.CloseDialog(false);
	}

	public void CloseDialog(bool removeAnchorOnRefresh)
	{
		//add JS script into current page
		this.ClientScript.RegisterClientScriptBlock(this.Page.GetType(), this.Page.ClientID + "_CloseThis", string.Format("{0}({1});", (removeAnchorOnRefresh ? "closeDialogRemoveAnchorOnRefresh" : "closeDialog"), (removeAnchorOnRefresh ? "true" : "false")), true);
	}
	/// <summary>
	/// Set parent window dialog overlay refresh type
	/// </summary>
	/// <param name="removeAnchorOnRefresh"></param>
	public void ToggleDialogOverlayType(bool removeAnchorOnRefresh)
	{
		// Sets the parent window's overlay refresh type to 2 when the anchor should be removed,
		// otherwise 1.
		this.ClientScript.RegisterClientScriptBlock(this.Page.GetType(), this.Page.ClientID + "_DialogOverlay", string.Format("if (parent != null) {{ parent.TB_OVERLAY_REFRESH_TYPE = {0}; }}", (removeAnchorOnRefresh ? "2" : "1")), true);
	}
	/// <summary>
	/// Get the postback event target (ClientID separated by $ for ASP.NET)
	/// </summary>
	public string PostbackEventTarget
	{
		get { return CLibraryUtils.ForceString(this.Request.Params["__EVENTTARGET"]); }
	}
	/// <summary>
	/// Return the ClientID variant of event target
	/// </summary>
	public string PostbackEventTargetClientID
	{
		// "ctl00$Main$btnSave" becomes "ctl00_Main_btnSave".
		get { return CLibraryUtils.ForceString(this.Request.Params["__EVENTTARGET"]).Replace("$", "_"); }
	}
	/// <summary>
	/// Get the control's ClientID value for the source event target control
	/// </summary>
	public string PostbackEventTargetControlID
	{
		get 
		{ 
			// "ctl00$Main$btnSave" yields "btnSave". An empty target splits into one empty part,
			// so "" is returned.
			string[] idParts = CLibraryUtils.ForceString(this.Request.Params["__EVENTTARGET"]).Split('$');

			if (idParts != null && idParts.Any())
			{
				return idParts.Last();
			}

			return "";
		}
	}
	/// <summary>
	/// Get the argument passed in the postback
	/// </summary>
	public string PostbackEventArgument
	{
		get { return CLibraryUtils.ForceString(this.Request.Params["__EVENTARGUMENT"], ""); }
	}
	/// <summary>
	/// Construct a popup link URL
	/// </summary>
	/// <param name="url"></param>
	public string ConstructPopupLinkURL(string url)
	{
		// Pages opened through this URL get the popup master page in OnPreInit.
		url = CUtils.AppendQueryStringItem(url, "IsPopup", ((int)enCETriState.Yes).ToString());
		return url;
	}
	/// <summary>
	/// Construct a download file URL - dynamic
	/// </summary>
	/// <param name="filePath"></param>
	/// <returns></returns>
	public string ConstructDownloadFileURL(string filePath)
	{
		return ConstructDownloadFileURL(filePath, null);
	}
	/// <summary>
	/// Construct a download file URL by specifying exportFileName with file extension
	/// </summary>
	/// <param name="filePath"></param>
	/// <returns></returns>
	public string ConstructDownloadFileURL(string filePath, string exportFileName)
	{
		// A null export name adds no ExportFileName parameter; an empty or blank one is replaced
		// by a generated name.
		bool setExportFileName = exportFileName != null;

		string urlResult = string.Format("~/home/file.aspx?Path={0}", Welravia.Web.Utils.CUtils.URLEncode(CLibraryUtils.ForceString(filePath)));

		if (setExportFileName)
		{
			exportFileName = CLibraryUtils.ForceString(exportFileName).Trim();

			// The generated name is "Export_" plus year, month and day without zero padding,
			// ending in the file path's extension; a path ending ".csv" gives a name ending
			// ".csv".
			if (exportFileName == "") { exportFileName = string.Format("Export_{0}_{1}_{2}{3}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Path.GetExtension(filePath)); }
		}

		if (setExportFileName) { urlResult = CUtils.AppendQueryStringItem(urlResult, "ExportFileName", Welravia.Web.Utils.CUtils.URLEncode(exportFileName)); }

		// The relative URL is resolved to a website URL before it is returned.
		return CUtils.GetWebsiteResolvedURL(urlResult, true);
	}
	/// <summary>
	/// Recursive control finder
	/// </summary>
	/// <param name="current"></param>
	/// <param name="containerType"></param>
	/// <param name="containerID"></param>
	/// <param name="controlID"></param>
	/// <returns></returns>
	public static Control RecursiveFindControl(Control current, Type containerType, string containerID, string controlID)
	{
		// Depth-first search. A child matching both the ID and the exact type (subclasses do not
		// match) is searched with FindControl; if nothing is found, the search descends into that
		// child, and the first hit stops the walk.
		if (current == null || !current.HasControls())
		{
			return null;
		}

		Control found = null;

		foreach (Control child in current.Controls)
		{
			if (child.ID == containerID && child.GetType() == containerType)
			{
				found = child.FindControl(controlID);
			}

			if (found == null)
			{
				found = BasePage.RecursiveFindControl(child, containerType, containerID, controlID);
			}

			if (found != null) { break; }
		}

		return found;
	}
	/// <summary>
	/// Determine if user is in specified role
	/// </summary>
	/// <param name="roleID"></param>
	/// <returns></returns>
	public bool IsUserInRole(int roleID)
	{
		return this.IsUserInRole(this.MyUser.UserRoles, roleID, true);
	}

	public bool IsUserInRole(CEUserRoles userRoles, int roleID)
	{
		return this.IsUserInRole(userRoles, roleID, true);
	}

	public bool IsUserInRole(IEnumerable<CEUserRole> userRoles, int roleID, bool allowSystemAdminOverride)
	{
		IEnumerable<CEUserRole> roles = userRoles;

		bool result = false;
		// Null roles give false.
		if (roles != null)
		{
			bool isSysAdmin = false;

			foreach (CEUserRole r in roles)
			{
				// With the override allowed, holding SystemAdministrator counts as holding any
				// role. The loop stops at the first match.
				if (allowSystemAdminOverride && r.RoleID == (int)enCERoleDefaults.SystemAdministrator) { isSysAdmin = true; }
				else if (r.RoleID == roleID) { result = true; }
				if (result || isSysAdmin) { result = true; break; }
			}
		}

		return result;
	}

	public void validateUserInRoleAccess(int roleID)
	{
		// Users lacking the role are sent home, which ends the response.
		if (!this.IsSystemAdmin && !this.IsUserInRole(roleID)) { 
			this.GoToHome();
		}
	}

	public CERoles UserFilteredRolesList()
	{
		// The system-admin flag goes to the role manager so it can decide which roles this user
		// sees.
		return ProjectHandler.RoleManager.UserFilteredRolesList(enColRole.All, this.IsSystemAdmin);
	}
}
