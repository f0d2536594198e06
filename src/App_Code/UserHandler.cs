using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Text;
using System.Web;
using Welravia.Web.Utils;
using Welravia.Library.Utils;
using Base.Business.Entities;
using Base.Service.Client;

[Serializable]
public class CUserHandler
{
    #region Attributes

    private bool m_checkSessionDirty;

    #endregion

    #region Public Properties

    /// <summary>
    /// Defaults to true. ProcessIntegratedLogin reads this flag from the project's UserManager, not
    /// from the handler it runs on.
    /// </summary>
    public bool RequireNewUsersRegistration { get; set; }

    public virtual int CurrentLoggedInUserID
    {
        get
        {
            // The flag is set before the call, so the session is validated at most once per
            // instance, even if validation throws.
            if (!m_checkSessionDirty)
            {
                m_checkSessionDirty = true;
                CAppManager.ActiveSessions.ValidateSession(HttpContext.Current);
            }

            int userID = 0;

            // User id sent from middle tier wins first priority.
            if (CAppManager.DebugUserID != 0)
            {
                userID = (int)CAppManager.DebugUserID;
            }
            // Then we check the session state.
            else if (HttpContext.Current.Session != null)
            {
                userID = CLibraryUtils.ForceInt(HttpContext.Current.Session["AuthUserID"]);
            }

            return userID;
        }
    }

    public virtual int MaxEmailLength
    {
        get { return 40; }
    }

    public virtual int MaxUsernameLength
    {
        get { return 40; }
    }

    #endregion

    #region Constructor / Destructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public CUserHandler()
    {
        this.RequireNewUsersRegistration = true;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Get user by foreign key.
    /// </summary>
    /// <param name="isDeleted"></param>
    /// <param name="username"></param>
    /// <param name="email"></param>
    /// <param name="sortColumn"></param>
    /// <param name="sortASC"></param>
    /// <param name="pageSize"></param>
    /// <param name="pageNum"></param>
    /// <returns></returns>
    public virtual CEUsers UserByForeignKey(int isDeleted = 0, string username = null, string email = null, enColUser sortColumn = enColUser.None, bool sortASC = true, int pageSize = 0, int pageNum = 0)
    {
        CEUsers dataSource = CSCUser.Instance().GetByForeignKey(isDeleted, username, email, -1, sortColumn, sortASC, pageSize, pageNum);

        // Null from the service is turned into an empty collection, so callers can always
        // enumerate the result.
        if (dataSource == null)
        {
            dataSource = new CEUsers();
        }

        return dataSource;
    }

    /// <summary>
    /// Get user by User ID
    /// </summary>
    /// <param name="userID">id of the user.</param>
    /// <param name="deepLoad">whether to get related collections.</param>
    /// <returns></returns>
    public virtual CEUser UserByID(int userID, bool deepLoad = true)
    {
        CEUser SearchItem = CSCUser.Instance().GetByPrimaryKey(userID, deepLoad);

        // A missing record, or one whose ID differs from the request, gives a blank instance
        // instead of null. Callers therefore test UserID rather than null.
        if ((SearchItem == null) || (SearchItem.UserID != userID))
        {
            SearchItem = new CEUser();
        }

        return SearchItem;
    }

    /// <summary>
    /// Get user matching login credentials
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    public virtual CEUser UserByLoginCredentials(string username, string password)
    {
        CEUser searchItem = new CEUser();
        string matchUsername = CLibraryUtils.ForceString(username, "");
        string matchPassword = CLibraryUtils.ForceString(password, "");
        CEUsers collection = CSCUser.Instance().GetByForeignKey(0, matchUsername, null, -1);

        // Only a single exact match is accepted. Zero or several users with this username yield a
        // blank user. A user with no stored password can never log in this way.
        if ((collection != null) && (collection.Count == 1))
        {
            CEUser item = collection.First();

            if ((CLibraryUtils.ForceString(item.PasswordEncrypted) != "")
                && (CUtils.Decrypt(item.PasswordEncrypted).Equals(matchPassword, StringComparison.InvariantCulture)))
            {
                searchItem = item;
            }
        }

        return searchItem;
    }

    /// <summary>
    /// Get user matching specified e-mail
    /// </summary>
    /// <param name="email"></param>
    /// <returns></returns>
    public virtual CEUser UserByEmail(string email)
    {
        CEUser item = new CEUser();

        email = CLibraryUtils.ForceString(email);

        // An empty e-mail skips the query. As with username lookup, only a single match counts.
        if (email != "")
        {
            CEUsers collection = null;
            collection = CSCUser.Instance().GetByForeignKey(0, null, CLibraryUtils.ForceString(email), -1);

            if ((collection != null) && (collection.Count == 1))
            {
                item = collection.First();
            }
        }

        return item;
    }

    /// <summary>
    /// Process user login.
    /// </summary>
    /// <param name="result"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    public virtual bool ProcessLogin(ref CLoginActionResult result, CEUser item)
    {
        bool isLoggedIn = false;

        bool isValidUser = ((item != null) && (item.UserID != 0));

        // Login succeeds only for a non-blank, unlocked user that is not deleted and not
        // history-locked. LoginNum and LastLogin are saved on success. The saved copy replaces
        // only the local reference, not the caller's object.
        if ((isValidUser) && (!item.IsLocked) && (IsActive(item)))
        {
            // Update login time stats...
            item.LoginNum++;
            item.LastLogin = DateTime.Now;

            // Save changes...
            item = CSCUser.Instance().Save(CAppManager.AppSettings, item, "login - success");

            isLoggedIn = true;

            result.ResultType = enCLoginActionResultType.Success;
        }
        else if ((result.CanOverwriteResultType()) && (IsActive(item)) && (item.IsLocked))
        {
            result.ResultType = enCLoginActionResultType.AccountLocked;
        }
        else if (isValidUser)
        {
            string errorMessage = "";

            // Check to see if account is temporarily locked out...
            if (IsAccountHistoryLockedOut(item.UserID, ref errorMessage))
            {
                result.ResultType = enCLoginActionResultType.AccountLockedMultipleAttempts;
            }
        }

        return isLoggedIn;
    }

    /// <summary>
    /// Save
    /// </summary>
    /// <param name="item"></param>
    /// <param name="comment"></param>
    /// <param name="isDeepSave"></param>
    /// <returns></returns>
    public virtual CEUser Save(CEUser item, string comment, bool isDeepSave = false)
    {
        CEUser result = null;

        CEAppSettings appSettings = new CEAppSettings();
        // Settings are built per call and configured for CEUser, rather than using the shared
        // CAppManager.AppSettings.
        CAppManager.ProjectHandler.ConfigureAppSetting(appSettings, typeof(CEUser));

        // Save...
        result = CSCUser.Instance().Save(appSettings, item, comment, isDeepSave);

        // Clear cache for user in question related to menu state...
        CCacheManager.ClearAllByMatchPartialPrefix(string.Format
        (
            "CLASS_PLATFORM_ROLE_User_{0}_",
            item.UserID
        ));

        return result;
    }

    /// <summary>
    /// Is active?
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public virtual bool IsActive(CEUser item)
    {
        bool isActive = false;

        if ((item != null) && (!item.IsDeleted))
        {
            isActive = true;
        }

        if ((isActive) && (item != null))
        {
            string errorMessage = "";
            // IsAccountHistoryLockedOut can save an unlock as a side effect, so this read-only
            // looking check may write the account history record.
            isActive = (!IsAccountHistoryLockedOut(item.UserID, ref errorMessage));
        }

        return isActive;
    }

    /// <summary>
    /// If the user is currently locked, this will output the error message as to why
    /// the account is locked with a feedback of when to try again.
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="errorMessage"></param>
	/// <param name="isMessageFormatGeneric"></param>
    /// <returns></returns>
    public virtual bool IsAccountHistoryLockedOut(int userID, ref string errorMessage, bool isMessageFormatGeneric = false)
    {
        bool isLocked = false;

        // Proceed if module is being used...
        if ((CModuleManager.SiteSettings.IsAccountHistoryLoginFailures)
            && (userID != 0))
        {
            // Obtain the user account history record...
            CEUserAccountHistory item = CSCUserAccountHistory.Instance().GetByPrimaryKey(userID);

            if (item == null)
            {
                item = new CEUserAccountHistory();
            }

            // Check if the account is locked...
            isLocked = item.IsAccountLocked;

            if (isLocked)
            {
                // Check if we can release the lock yet...
                string cannotLoginMessage = null;
                
                // The lock only expires when LockedOn has a value. The release time is LockedOn
                // plus the grace period, with a negative setting treated as zero. For example,
                // locked at 10:00 with 15 minutes of grace, a check at 10:07:30 leaves 7.5
                // minutes, and a check after 10:15 gives a negative span and releases the lock.
                if (((item.LockedOn != null) && (item.LockedOn != null)))
                {
                    // Get amount of time left...
                    TimeSpan timeSpan = ((DateTime)item.LockedOn).AddMinutes(Math.Max(CAppManager.AccountLockGracePeriodMinutes, 0)) - DateTime.Now;
                    
                    // Check if time has elapsed and we can unlock it...
                    if (timeSpan.TotalSeconds < 0)
                    {
                        // Remove lock status...
                        isLocked = false;

                        // Save...
                        try
                        {
                            // The expired lock is cleared in storage, not just in the return
                            // value. If the save throws, the error is logged and swallowed, and
                            // the method still reports the account as unlocked for this call.
                            item.IsAccountLocked = false;
                            item.LockedOn = null;
                            item = CSCUserAccountHistory.Instance().Save(CAppManager.AppSettings, item, "save - unlock");
                        }
                        catch (Exception ex)
                        {
                            CUtils.Log(ex, false);
                        }
                    }
                    else
                    {
                        // Account locked out due to some reason, then fetch the time remaing.
                        double totalSeconds = timeSpan.TotalSeconds;

                        // When the span is exactly zero, no detailed message is built, so the
                        // generic "Please try again later." text is used further down.
                        if (totalSeconds > 0)
                        {
                            // Splits the remaining seconds into whole minutes and leftover
                            // seconds. For example, 450.8 seconds gives 7 minutes and 30 seconds,
                            // because the fraction is dropped by the int cast.
                            int minutes = (int)(totalSeconds / 60);
                            totalSeconds -= (int)minutes * 60;

                            // Compose message...
                            cannotLoginMessage = string.Format
                            (
                                "Please try {0} after: {1} minute(s), {2} second(s).",
                                (isMessageFormatGeneric ? "again" : "logging in"),
                                (int)minutes,
                                (int)totalSeconds
                            );
                        }
                    }
                }
                else
                {
                    // No lock date, so the account is not treated as locked...
                    isLocked = false;
                }

                // errorMessage is assigned only when the account ends up locked. Otherwise the
                // caller's value is left untouched, so callers should pass in an empty string.
                if (isLocked)
                {
                    // Prepare full message on if account is indeed locked...
                    if (cannotLoginMessage == null)
                    {
                        cannotLoginMessage = "Please try again later.";
                    }

                    // Generate full error message...
                    errorMessage = "The account is currently locked and cannot be accessed due to repeated unsuccessful login attempts. " + cannotLoginMessage;
                }
            }
        }

        return isLocked;
    }

    /// <summary>
    /// Is administrator?
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public virtual bool IsAdmin(CEUser item)
    {
        bool isAdmin = false;

        // Proceed if user is valid...
        if ((item != null) && (item.UserID != 0))
        {
            // Get roles for the person...
            CEUserRoles collectionUserRoles = CSCUserRole.Instance().GetByForeignKey(item.UserID, 0);
            CERoles collectionRoles = CAppManager.ProjectHandler.RoleManager.RolesList;

            // Go through each role to check for administrator...
            foreach (CEUserRole userRoleItem in collectionUserRoles)
            {
                // Process match...
                foreach (CERole roleItem in collectionRoles)
                {
                    // Test for match...
                    if (userRoleItem.RoleID == roleItem.RoleID)
                    {
                        // Break out...
                        isAdmin = roleItem.IsAdministratorBase;

                        break;
                    }
                }

                // Break out if match found...
                if (isAdmin)
                {
                    break;
                }
            }
        }

        return isAdmin;
    }

    /// <summary>
    /// E-mail password reset.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public virtual CEmailDetail EmailForgotPassword(CEUser item)
    {
        // A null user yields an empty detail object rather than null.
        CEmailDetail emailContext = new CEmailDetail();

        if (item != null)
        {
            // Construct default body of e-mail...
            StringBuilder bodyBuilder = new StringBuilder();
            bodyBuilder.AppendLine("Hi %%FIRST_NAME%% %%LAST_NAME%%,");
            bodyBuilder.AppendLine();
            bodyBuilder.AppendLine("You have indicated that you have forgotten your password to access the " + "%%APP_NAME%%" + " (" + "%%SITE_URL%%" + "). In order to continue with the reset password process, please click on the link below and then copy the reset code specified to the corresponding field in the new browser window.");
            bodyBuilder.AppendLine();
            bodyBuilder.AppendLine("If you do not wish to reset your password or did not initiate this request, then please disregard this e-mail and no further action is required.");
            bodyBuilder.AppendLine();
            bodyBuilder.AppendLine("Password reset code:");
            bodyBuilder.AppendLine("%%RESET_CODE%%");
            bodyBuilder.AppendLine();
            bodyBuilder.AppendLine("Password reset link:");
            bodyBuilder.AppendLine("%%RESET_URL%%");
            bodyBuilder.AppendLine();
            bodyBuilder.AppendLine();
            bodyBuilder.AppendLine("From,");
            bodyBuilder.AppendLine("%%APP_NAME%%" + " Team");
            bodyBuilder.AppendLine();
            bodyBuilder.AppendLine("Please feel free to forward any questions or comments to " + "%%SUPPORT_EMAIL%%");

            System.Collections.Specialized.NameValueCollection toks = new System.Collections.Specialized.NameValueCollection();
            toks.Add("%%FIRST_NAME%%", CUtils.HtmlEncode(item.FirstName));
            toks.Add("%%LAST_NAME%%", CUtils.HtmlEncode(item.LastName));
            toks.Add("%%USER_ID%%", item.UserID.ToString());
            toks.Add("%%APP_NAME%%", CUtils.HtmlEncode(CAppManager.AppName));
            toks.Add("%%SITE_URL%%", CAppManager.SiteURL);
            toks.Add("%%RESET_CODE%%", CUtils.HtmlEncode(item.ResetCode));
            toks.Add("%%SUPPORT_EMAIL%%", CAppManager.ContactUsEmail);
            string urlLink = null;
            bool isAbsoluteURL = false;

            // Process if native mode...
            if (!CModuleManager.SplashSettings.ForceWebFormSplashMode)
            {
                urlLink = CUtils.ConstructModuleURL(enCEModule.ForgotPassword, WebApplication.enCEModuleViewType.Process);
                isAbsoluteURL = true;
            }
            // Web form mode...
            else
            {
                urlLink = string.Format("{0}{1}", CAppManager.SiteURL, "global/login.aspx");
            }

            // The UID is appended before the URL is made absolute. Only the module URL needs
            // converting, because the web form URL already starts with SiteURL.
            urlLink = CUtils.AppendQueryStringItem(urlLink, "UID", item.UserID.ToString());

            if (isAbsoluteURL)
            {
                urlLink = CUtils.GetAbsoluteURL(urlLink);
            }

            toks.Add("%%RESET_URL%%", urlLink);

            // Replace encoded tokens...
            string body = bodyBuilder.ToString();
            // The template is encoded before tokens are replaced, so token values are not encoded
            // a second time. Name, app name and reset code are encoded one by one. The URLs and
            // support e-mail are inserted as given.
            body = CUtils.HtmlEncode(body, true, false);
            body = CUtils.ReplaceToks(body, toks);

            // Construct...
            emailContext.ToEmail = item.Email;
            emailContext.Subject = "Reset Password Request";
            emailContext.IsBodyHTML = true;
            emailContext.Body = body;
        }

        return emailContext;
    }

    /// <summary>
    /// Gets a list of emails that have been set to receive notifications in the case of alerting about users requesting
    /// for access to the system (could be site administrators or other concerned parties that opt-in to receiving notifications).
    /// The method could be overriden by base implementors in order to query against a different list that would be applicable in their case.
    /// </summary>
    /// <returns></returns>
    public virtual List<string> GetRequestAccessEmails()
    {
        List<string> emailsList = new List<string>();

        return emailsList;
    }

    /// <summary>
    /// Create a user base details context txt that lists the users with respective to email
    /// </summary>
    /// <param name="item"></param>
    /// <param name="isAddNew"></param>
    /// <param name="sortColumn"></param>
    /// <param name="sortAscending"></param>
    /// <param name="pageSize"></param>
    /// <param name="pageNum"></param>
    /// <returns></returns>
    public virtual CUserBaseDetails ContextDataItemEmailUserList(object item, bool isAddNew, string Search = null, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0, enCFilterUserBaseDetailsType FilterType = enCFilterUserBaseDetailsType.Undefined, int? EntityID = null)
    {
        CUserBaseDetails SearchUserBaseDetails = null;
        SearchUserBaseDetails = CSCApplicationBase.Instance().UserBaseSummary(Search, SortColumn, SortAscending, PageSize, PageNum, FilterType: FilterType, EntityID: EntityID);
        return SearchUserBaseDetails;
    }

    /// <summary>
    /// Indicates whether or not the specified user is explicitly pending registration.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public virtual bool IsPendingRegistration(CEUser item)
    {
        return false;
    }

    /// <summary>
    /// Delete
    /// </summary>
    /// <param name="item"></param>
    /// <param name="isDeepSave"></param>
    /// <param name="comment"></param>
    /// <returns></returns>
    public virtual CEUser Delete(CEUser item, bool isDeepSave, string comment)
    {
        if ((item != null) && (item.UserID != 0))
        {
            // Soft delete: the record is kept, but it is marked deleted and locked. Saving goes
            // through Save so the role cache is cleared too. A null or ID 0 item is returned
            // unchanged.
            item.IsDeleted = true;
            item.IsLocked = true;

            item = Save(item, comment, isDeepSave);
        }

        return item;
    }

    /// <summary>
    /// Call stored UDPs to validate the user item.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="setting"></param>
    /// <returns></returns>
    public virtual List<string> Validate(CEUser item, CUserValidationSetting setting)
    {
        return CSecurity.ValidateUserItem(item, setting);
    }

    /// <summary>
    /// Process a forced login based on integration.
    /// </summary>
    /// <param name="result"></param>
    /// <param name="userID"></param>
    /// <param name="roleID"></param>
    /// <param name="userIdentity"></param>
    /// <returns></returns>
    public virtual CEUser ProcessIntegratedLogin(ref CLoginActionResult result, int userID, int roleID, object userIdentity)
    {
        CEUser item = null;
        enCAuthenticationContextType authContext = CModuleManager.SiteSettings.AuthenticationContextType;
        bool abortOperation = false;

        if (userID != 0)
        {
            // Retrieve...
            item = CSCUser.Instance().GetByPrimaryKey(userID);
        }

        // Ensure instance...
        if (item == null)
        {
            item = new CEUser();
        }

        // Proceed on specific authentication mode...
        switch (authContext)
        {
            case enCAuthenticationContextType.ActiveDirectory:
            case enCAuthenticationContextType.ActiveDirectoryApply:
                // Initialize details...
                UserPrincipal dsActive = (UserPrincipal)userIdentity;
                item.Username = CSecurity.GetActiveDirectoryUsernameFormatted(dsActive);
                item.FirstName = CSecurity.GetActiveDirectoryFirstName(dsActive);
                item.LastName = CSecurity.GetActiveDirectoryLastName(dsActive);
                item.Email = "";

                // Set e-mail address...
                try
                {
                    // Reading the address may throw. In that case the e-mail stays empty and the
                    // login continues.
                    item.Email = dsActive.EmailAddress;
                }
                catch (Exception)
                {
                }

                // Retrieve AD details...
                CEUserActiveDirectory adItem = CSCUserActiveDirectory.Instance().GetByPrimaryKey(item.UserID);

                // The AD record is keyed by the user's ID. For a new user this is the blank
                // instance's ID until the user is saved.
                if ((adItem == null) || (adItem.UserID == 0))
                {
                    adItem = new CEUserActiveDirectory(); 
                    adItem.UserID = item.UserID;
                }

                // Initialize AD details...
                adItem.Domain = dsActive.Context.Name;
                adItem.Username = CSecurity.GetActiveDirectoryUsername(dsActive);

                // Associate credential...
                item.UserActiveDirectory = adItem;

                break;

            case enCAuthenticationContextType.OAuth2:

                if (item.UserID == 0)
                {
                    CSamlUser id = (CSamlUser)userIdentity;

                    // Not registered...
                    // Check first if user registration approval is needed...
                    if (CAppManager.ProjectHandler.UserManager.RequireNewUsersRegistration)
                    {
                        // Return as is...
                        abortOperation = true;

                        // Set state followup action...
                        result.ResultType = enCLoginActionResultType.NewUser;
                    }

                    // Proceed with default fields...
                    item.Username = id.Email;
                    item.Email = id.Email;
                    item.FirstName = id.FirstName;
                    item.LastName = id.LastName;

                    // Client role...
                    CEUserRoles roleList = new CEUserRoles();
                    // Role 0 means none was given, so the client role 2 is used.
                    roleList.Add(new CEUserRole() { RoleID = ((roleID != 0) ? roleID : 2) });
                    item.UserRoles = roleList.ToArray();

                    // Set state followup action...
                    result.ResultType = enCLoginActionResultType.NewUser;
                }
                else if (CAppManager.ProjectHandler.UserManager.IsPendingRegistration(item))
                {
                    // Return as is...
                    abortOperation = true;

                    // Set state followup action...
                    result.ResultType = enCLoginActionResultType.RegisteredPendingApproval;
                }

                break;
        }

        // Clear nonsensical encrypted password...
        item.PasswordEncrypted = null;

        // Create user?
        if (userID == 0)
        {
            item.IsDeleted = false;
            item.IsLocked = false;

            // Set state followup action if not done already...
            result.ResultType = enCLoginActionResultType.NewUser;
        }

        // Proceed if permitted...
        if (!abortOperation)
        {
            // The user is deep-saved together with its AD record and roles. The AD role step runs
            // only afterwards, because it needs the ID assigned by this save.
            item = CSCUser.Instance().Save(CAppManager.AppSettings, item, "save - integrated login", true);

            switch (authContext)
            {
                case enCAuthenticationContextType.ActiveDirectory:
                case enCAuthenticationContextType.ActiveDirectoryApply:

                    // Process role for user for integrated login...
                    ProcessIntegratedLoginUserRole(item.UserID, roleID);

                    break;
            }
        }

        return item;
    }

    /// <summary>
    /// Process a forced login based on integration.
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="roleID"></param>
    public virtual void ProcessIntegratedLoginUserRole(int userID, int roleID)
    {
        // A zero user ID does nothing. A null role list is treated as empty.
        if (userID != 0)
        {
            // Pull a list of roles currently assigned to the user...
            CEUserRoles roles = CSCUserRole.Instance().GetByForeignKey(userID, 0);

            // Initialize status...
            bool hasRole = false;

            // Initialize a collection if the returned object is null...
            if (roles == null)
            {
                roles = new CEUserRoles();
            }

            // Check if user has the role already...
            foreach (CEUserRole role in roles)
            {
                // Check for match...
                if (role.RoleID == roleID)
                {
                    hasRole = true;
                    break;
                }
            }

            bool isStateChanged = false;

            // Proceed if a change in state is needed...
            if (!hasRole)
            {
                // Has no role at all...
                if (!roles.Any())
                {
                    isStateChanged = true;
                }
                else if (IsElevatedRole(roles.First().RoleID, roleID))
                {
                    isStateChanged = true;
                }
                else if ((roleID == 2) /* client */ && (IsElevatedRole(roleID, roles.First().RoleID)))
                {
                    isStateChanged = false;
                }
                else if ((roleID != 2) /* client */ && (IsElevatedRole(roleID, roles.First().RoleID)))
                {
                    isStateChanged = true;
                }
            }

            // Proceed if we need to swap out roles...
            if (isStateChanged)
            {
                // Construct default user role assignment...
                CEUserRole userRole = new CEUserRole();
                userRole.UserID = userID;
                userRole.RoleID = roleID;

                // Hard delete...
                CSCUserRole.Instance().Delete(CAppManager.AppSettings, roles);
                
                // If new role is client...
                if (roleID == 2) // client
                {
                    // Revoke release request...
                    CEUserActiveDirectory adItem = CSCUserActiveDirectory.Instance().GetByPrimaryKey(userID);

                    if ((adItem != null) && (adItem.UserID != 0) && (adItem.IsEmailRequest))
                    {
                        adItem.IsEmailRequest = false;
                    }

                    try
                    {
                        adItem = CSCUserActiveDirectory.Instance().Save(CAppManager.AppSettings, adItem, "save");
                    }
                    catch (Exception)
                    {
                    }
                }

                // Clear user roles...
                ProcessIntegratedLoginClearUserRoles(userID);

                // Save...
                userRole = CSCUserRole.Instance().Save(CAppManager.AppSettings, userRole, "save");
            }
        }
    }

    /// <summary>
    /// Indicates whether or not the specified newRoleID has an elevated permission in comparison to currentRoleID
    /// </summary>
    /// <param name="currentRoleID"></param>
    /// <param name="newRoleID"></param>
    /// <returns></returns>
    public virtual bool IsElevatedRole(int currentRoleID, int newRoleID)
    {
        bool isElevated = false;

        // Set of roles - system user, administrator, client (the lower the index, the higher the permission).
        int[] roleSet = { -1000, 1, 2 };

        // Set default found indices...
        int currentRoleIndex = -1;
        int newRoleIndex = -1;

        for (int i = 0; i < roleSet.Length; ++i)
        {
            int roleItem = roleSet[i];

            if (roleItem == currentRoleID)
            {
                currentRoleIndex = i;
            }

            if (roleItem == newRoleID)
            {
                newRoleIndex = i;
            }

            // Break out if we found both...
            if ((currentRoleIndex >= 0) && (newRoleIndex >= 0))
            {
                break;
            }
        }

        // We found both indices...
        if ((currentRoleIndex >= 0) && (newRoleIndex >= 0))
        {
            isElevated = (newRoleIndex < currentRoleIndex);
        }

        return isElevated;
    }

    /// <summary>
    /// Process clearing up roles as part of the integrated process.
    /// </summary>
    /// <param name="userID"></param>
    public virtual void ProcessIntegratedLoginClearUserRoles(int userID)
    {
    }

    /// <summary>
    /// Get a role ID the logged in user belong to in active directory.
    /// </summary>
    /// <returns></returns>
    public virtual int GetRoleIdByActiveDirectoryGroup()
    {
        int roleId = 0;

        // Group to role mapping...
        string mappingItem = CAppManager.IntegratedLoginGroupRoleMapping;
        // The mapping has the form "roleId;groupName|roleId;groupName". For example,
        // "1;Admins|2;Clients" gives Admins→1 and Clients→2. Entries that do not split into
        // exactly two parts are skipped. A group name repeated in the mapping makes Dictionary.Add
        // throw.
        string[] mappingSet = mappingItem.Split(new string[] { "|" }, StringSplitOptions.None);
        Dictionary<string, int> mapping = new Dictionary<string, int>();

        foreach (string mappingSetItem in mappingSet)
        {
            string[] mappingFragments = mappingSetItem.Split(new string[] { ";" }, StringSplitOptions.None);

            // Fragment 0 is the role ID and fragment 1 is the AD group name.
            if (mappingFragments.Length == 2)
            {
                int roleIdSet = CLibraryUtils.ForceInt(mappingFragments[0]);
                string roleTypeSet = mappingFragments[1];

                mapping.Add(roleTypeSet, roleIdSet);
            }
        }

        // Proceed to get list of groups assigned to hte member...
        string matchedGroup = CSecurity.MatchUserInGroupAD(mapping.Keys.ToArray());

        if (CLibraryUtils.ForceString(matchedGroup) != "")
        {
            // The group name returned must equal a mapping key exactly, because the dictionary
            // uses the default case-sensitive comparer. Returns 0 when no group matches.
            roleId = mapping[matchedGroup];
        }

        return roleId;
    }

    /// <summary>
    /// Refresh user list from Active Directory...
    /// </summary>
    /// <returns></returns>
    public virtual int RefreshUsersFromActiveDirectory()
    {
        int totalAddedUsers = 0;

        // Pull...
        CEUserActiveDirectorys collectionAD = CSCUserActiveDirectory.Instance().GetByForeignKey(0, -1, null, null);
        CEUsers collectionUsers = CSCUser.Instance().GetByForeignKey(0, null, null, -1);

        // Ensure instances...
        if (collectionAD == null) { collectionAD = new CEUserActiveDirectorys(); }
        if (collectionUsers == null) { collectionUsers = new CEUsers(); }

        // Select all users in the group...
        string mappingItem = CAppManager.IntegratedLoginGroupRoleMapping;
        string[] mappingSet = mappingItem.Split(new string[] { "|" }, StringSplitOptions.None);
        string domainID = CAppManager.IntegratedLoginDomainName;

        // Store a list of processed AD users...
        CEUserActiveDirectorys processedUsers = new CEUserActiveDirectorys();

        // Store a list of processed updated users...
        CEUsers updatedUsers = new CEUsers();

        // Initialize logger...
        bool isDebug = CAppManager.IsDebug;
        CLoggerBase logger = CAppManager.ProjectHandler.GetLoggerInstance();

        // A plain logger is used when the project supplies none, so debug writes never hit a null
        // reference.
        if (logger == null)
        {
            logger = new CLoggerBase();
        }

        // Loop all mapped group items and obtain user setting on each one to sync...
        foreach (string mappingItemSet in mappingSet)
        {
            try
            {
                // Obtain details...
                string[] mappingFragments = mappingItemSet.Split(new string[] { ";" }, StringSplitOptions.None);
                // Unlike GetRoleIdByActiveDirectoryGroup, a malformed entry throws here. The outer
                // catch then skips only that group and continues with the next.
                int roleId = int.Parse(mappingFragments[0]);
                string groupName = mappingFragments[1];

                // Find group...
                GroupPrincipal group = GroupPrincipal.FindByIdentity(CSecurity.ActiveDirectoryDomainCtx, groupName);

                if (isDebug)
                {
                    logger.WriteLogFileLine("################################AD GROUP - n: " + group
                        + " | id: " + roleId + "################################");
                }

                // Proceed if found...
                if (group != null)
                {
                    // Get members...
                    var members = group.GetMembers();

                    if (members != null)
                    {
                        // Proceed to cycle through each member...
                        foreach (Principal member in members)
                        {
                            // Informs a new applying group member...
                            if (isDebug)
                            {
                                logger.WriteLogFileLine("********************************SYNC MEMBER********************************");
                            }

                            // Process member on mapped group...
                            try
                            {
                                if (isDebug)
                                {
                                    logger.WriteLogFileLine(string.Format("Member: {0}\\{1}...", (member.Context != null ? member.Context.Name : ""), member.SamAccountName));
                                }

                                // Look for an existing mapping of Active Directory user...
                                string samAccountName = member.SamAccountName;
                                string adUserDomain = member.Context.Name;

                                // Find AD item...
                                CEUserActiveDirectory adUserItem = null;

                                // Search for user in processed list...
                                if (isDebug)
                                {
                                    logger.WriteLogFileLine("Search existing table AD item - I...");
                                }

                                // The list of users processed in this run is checked before the
                                // stored AD records. This way a member of several mapped groups is
                                // handled once, and a user created by an earlier group is not
                                // created again.
                                foreach (CEUserActiveDirectory processedUserItem in processedUsers)
                                {
                                    string itemSamAccountName = CLibraryUtils.ForceString(processedUserItem.Username);
                                    string itemDomainName = CLibraryUtils.ForceString(processedUserItem.Domain);

                                    // Check for sam account name match...
                                    if ((samAccountName.Equals(itemSamAccountName, StringComparison.InvariantCultureIgnoreCase))
                                        && (adUserDomain.Equals(itemDomainName, StringComparison.InvariantCultureIgnoreCase)))
                                    {
                                        adUserItem = processedUserItem;
                                        break;
                                    }
                                }

                                // Search for user in storage list...
                                if (adUserItem == null)
                                {
                                    if (isDebug)
                                    {
                                        logger.WriteLogFileLine("Search existing table AD item - II...");
                                    }

                                    foreach (CEUserActiveDirectory storageUserItem in collectionAD)
                                    {
                                        string itemSamAccountName = CLibraryUtils.ForceString(storageUserItem.Username);
                                        string itemDomainName = CLibraryUtils.ForceString(storageUserItem.Domain);

                                        // Check for sam account name match...
                                        if ((samAccountName.Equals(itemSamAccountName, StringComparison.InvariantCultureIgnoreCase))
                                            && (adUserDomain.Equals(itemDomainName, StringComparison.InvariantCultureIgnoreCase)))
                                        {
                                            adUserItem = storageUserItem;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    if (isDebug)
                                    {
                                        logger.WriteLogFileLine("Found user in processed list...");
                                    }
                                }

                                // Find user on directory...
                                UserPrincipal user = null;

                                // Members that are not UserPrincipal instances are looked up again
                                // by SAM account name. The shared domain context is tried first,
                                // then the member's own domain.
                                if (member is UserPrincipal)
                                {
                                    user = (UserPrincipal)member;
                                }

                                // Fall back: Method 1...
                                if (user == null)
                                {
                                    try
                                    {
                                        if (isDebug)
                                        {
                                            logger.WriteLogFileLine("Find by identity - I");
                                        }

                                        user = UserPrincipal.FindByIdentity(CSecurity.ActiveDirectoryDomainCtx, IdentityType.SamAccountName, samAccountName);
                                    }
                                    catch (Exception ex)
                                    {
                                        if (isDebug)
                                        {
                                            logger.Log(ex, null, false);
                                        }
                                    }
                                }

                                // Fall back: Method 2...
                                if (user == null)
                                {
                                    if (isDebug)
                                    {
                                        logger.WriteLogFileLine("Find by identity - II");
                                    }

                                    try
                                    {
                                        user = UserPrincipal.FindByIdentity(new PrincipalContext(ContextType.Domain, adUserDomain), IdentityType.SamAccountName, samAccountName);
                                    }
                                    catch (Exception ex)
                                    {
                                        if (isDebug)
                                        {
                                            logger.Log(ex, null, false);
                                        }
                                    }
                                }

                                // Ensure we have user mapping...
                                if (adUserItem == null)
                                {
                                    if (isDebug)
                                    {
                                        logger.WriteLogFileLine("ADD NEW user entry...");
                                    }

                                    // Ensure a proper structure...
                                    adUserItem = new CEUserActiveDirectory();
                                    adUserItem.Username = samAccountName;
                                    adUserItem.Domain = adUserDomain;

                                    // Mark it as processed: The only reason this item would potentially save if user could NOT be found, if the user
                                    // could not be found then the user would need to be manually created by the administrator.
                                    processedUsers.Add(adUserItem);

                                    // Attempt to create user if account found on domain...
                                    if (user != null)
                                    {
                                        CLoginActionResult loginResult = new CLoginActionResult();

                                        // Process integrated login to refresh user details from AD domain if applicable...
                                        CEUser userItem = ProcessIntegratedLogin(ref loginResult, 0, roleId, user);

                                        // User may not have been "activated" if registration is pending/required hence approval
                                        // would be subject to further administrative actions.
                                        totalAddedUsers++;

                                        if (isDebug)
                                        {
                                            bool isUserValid = (userItem != null);

                                            logger.WriteLogFileLine(string.Format(
                                                "Processed user: {0} | {1} | {2}",
                                                (isUserValid ? "valid" : "invalid"),
                                                (isUserValid ? userItem.UserID.ToString() : "ERR"),
                                                (isUserValid ? userItem.Username : "ERR")
                                            ));
                                        }
                                    }
                                    else
                                    {
                                        if (isDebug)
                                        {
                                            logger.WriteLogFileLine("Error : user account not found");
                                        }
                                    }
                                }
                                else if (!updatedUsers.Any((o) => { return o.UserID == adUserItem.UserID; }))
                                {
                                    // Refresh details from domain...
                                    CEUser userItem = null;

                                    // Retrieve user...
                                    foreach (CEUser user1 in collectionUsers)
                                    {
                                        if (user1.UserID == adUserItem.UserID)
                                        {
                                            userItem = user1;
                                            break;
                                        }
                                    }

                                    // Proceed if user is valid...
                                    if (userItem != null)
                                    {
                                        string usernameSetAD = CSecurity.GetActiveDirectoryUsernameFormatted(user);
                                        string usernameSetActual = CLibraryUtils.ForceString(userItem.Username);

                                        string firstNameSetActual = CSecurity.GetActiveDirectoryFirstName(user);
                                        string firstNameSetSet = CLibraryUtils.ForceString(userItem.FirstName);

                                        string lastNameSetActual = CSecurity.GetActiveDirectoryLastName(user);
                                        string lastNameSetSet = CLibraryUtils.ForceString(userItem.LastName);

                                        // We do a "soft" check that actually examines whether or not any of the underlying data source details of the member has changed
                                        // (not just the corresponding tables, but rather the actual details on the source) and these do not match what we have and thus,
                                        // it warrants an update (against the stale member).
                                        if (isDebug)
                                        {
                                            logger.WriteLogFileLine("Check user details requiring update...");
                                        }

                                        if ((isModified(usernameSetActual, usernameSetAD)) || (isModified(firstNameSetSet, firstNameSetActual)) || (isModified(lastNameSetSet, lastNameSetActual)))
                                        {
                                            // Update details...
                                            userItem.Username = usernameSetAD;
                                            userItem.FirstName = firstNameSetActual;
                                            userItem.LastName = lastNameSetActual;

                                            // Flag for save...
                                            updatedUsers.Add(userItem);

                                            if (isDebug)
                                            {
                                                logger.WriteLogFileLine("User details updated and flagged for save");
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                if (isDebug)
                                {
                                    logger.WriteLogFileLine("Exception has occurred in configuring the member");
                                    logger.Log(ex, null, false);
                                }
                            }
                        }
                    }
                    else
                    {
                        // If missing, may be due to insufficient priviledges due to the way the particular group is setup on the LAN.
                        if (isDebug)
                        {
                            logger.WriteLogFileLine("No members found for the group : " + groupName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (isDebug)
                {
                    logger.Log(ex, null, false);
                }
            }
        }

        // Check to see if there are any updated members that need to be saved...
        if ((updatedUsers != null) && (updatedUsers.Any()))
        {
            // Proceed to save the modified item...
            foreach (CEUser userItem in updatedUsers)
            {
                try
                {
                    if (isDebug)
                    {
                        logger.WriteLogFileLine("Save updated user details - " + userItem.UserID + " | " + userItem.Username);
                    }

                    CSCUser.Instance().Save
                    (
                        CAppManager.AppSettings,
                        userItem,
                        "update user details - sync"
                    );
                }
                catch (Exception ex)
                {
                    if (isDebug)
                    {
                        logger.WriteLogFileLine("Save updated user account details error for - " + userItem.UserID + " | " + userItem.Username);
                        logger.Log(ex, null, false);
                    }
                }
            }
        }

        return totalAddedUsers;
    }

    /// <summary>
    /// Configure the integrated login action further in case it is not already configured by default.
    /// </summary>
    /// <param name="action"></param>
    public virtual void ConfigureIntegratedLoginAction(CLoginActionResult action)
    {
    }

    private bool isModified(string src, string str)
    {
        // Safeguards...
        src = Welravia.Library.Utils.CLibraryUtils.ForceString(src);
        str = Welravia.Library.Utils.CLibraryUtils.ForceString(str);

        // Values that differ only by case are not treated as changes.
        return (!str.Equals(src, System.StringComparison.InvariantCultureIgnoreCase));
    }

    #endregion
}
