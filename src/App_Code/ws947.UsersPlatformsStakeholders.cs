/*
 * Exposes web methods for loading and saving users and their related records, setting viewed flags
 * on announcements and notifications, listing platforms and classification roles, sending template
 * e-mails, handling export thumbnails, and looking up stakeholders and moving their map files.
 * Every web method here follows the same frame: it gets a CServiceResult from GetServiceResult,
 * returns it at once if IsServiceResultError reports a problem, does its work inside try, puts the
 * payload in Data, and hands any exception raised in the body to ConfigureExceptionResult. Data
 * access goes through service-client singletons reached with Instance(), and most null returns are
 * replaced with empty entities or collections before they go into the result. The stakeholder-map
 * path helpers build on each other: the full path adds the project file base to the relative path,
 * and the move method copies an uploaded file to that full path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Web;
using Welravia.Web.Utils;

public partial class ws947 : CBaseWebService
{
    #region  UserManager

    /// <summary>
    /// Builds a composite project user. PopulateItem copies the base user fields, then department,
    /// detail, presentations and countries are attached. Department, detail and the presentation
    /// and country arrays are never left null, so clients can bind to them without checks. Platform
    /// access is loaded only when DeepLoad is set and the populated user has a nonzero ID.
    /// </summary>
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    [System.Web.Services.WebMethod(true)]
    public CServiceResult UserGetByPrimaryKey([CAttributeParameter(0)] Int32 UserID, [CAttributeParameter(false)] Boolean DeepLoad, [CAttributeParameter(Project947.Business.Entities.enColUserCountry947.CountryName)] Project947.Business.Entities.enColUserCountry947 SortUserCountryColumn)
    {
        CServiceResult oServiceResult = GetServiceResult();

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            Project947.Business.Entities.CEUserBase947 oUserBase = new Project947.Business.Entities.CEUserBase947();
            // The ?? fallback stops PopulateItem from receiving null when the ID is 0 or unknown,
            // so an unknown user comes back as a blank shell rather than an error.
            oUserBase.PopulateItem(Base.Service.Client.CSCUser.Instance().GetByPrimaryKey(UserID, DeepLoad) ?? new Base.Business.Entities.CEUser());

            // For ID 0 no department lookup is made, and the null guard further down supplies an
            // empty department instead.
            if (UserID != 0)
            {
                Project947.Business.Entities.CEUserDepartment947s oUserDepartments = Project947.Service.Client.CSCUserDepartment947.Instance().GetByForeignKey(0, UserID);

                if (oUserDepartments != null && oUserDepartments.Any())
                {
                    // Only the first department returned is kept, even when the user has several.
                    oUserBase.UserDepartment = oUserDepartments.First();
                }
                else
                {
                    oUserBase.UserDepartment = new Project947.Business.Entities.CEUserDepartment947();
                }
            }

            // The detail may come back null, and it is replaced with an empty entity below.
            oUserBase.UserDetail = Project947.Service.Client.CSCUserDetail947.Instance().GetByPrimaryKey(UserID);

            Project947.Business.Entities.CEUserExternalPresentation947s oUserPresentations = Project947.Service.Client.CSCUserExternalPresentation947.Instance().GetByForeignKey(filterUserId: UserID);
            oUserBase.UserPresentations = (oUserPresentations ?? new Project947.Business.Entities.CEUserExternalPresentation947s()).ToArray();

            // This covers the UserID 0 path, where no department was assigned above.
            if (oUserBase.UserDepartment == null)
            {
                oUserBase.UserDepartment = new Project947.Business.Entities.CEUserDepartment947();
            }

            if (oUserBase.UserDetail == null)
            {
                oUserBase.UserDetail = new Project947.Business.Entities.CEUserDetail947();
            }

            Project947.Business.Entities.CEUserCountry947s oUserCountries = Project947.Service.Client.CSCUserCountry947.Instance().GetByForeignKey(UserID, 0, SortUserCountryColumn);
            // The null fallback comes before ToArray, so a user without countries gets an empty
            // array instead of a null reference exception.
            oUserBase.UserCountries = (oUserCountries ?? new Project947.Business.Entities.CEUserCountry947s()).ToArray();

            // This tests the populated UserID rather than the UserID argument, so the check
            // depends on what the base lookup returned.
            if (DeepLoad && oUserBase.UserID != 0)
            {
                Project947.Business.Entities.CEUserPlatformAccess947s oUserPlatformAccessList = Project947.Service.Client.CSCUserPlatformAccess947.Instance().GetByForeignKey(oUserBase.UserID, 0);
                oUserBase.UserPlatformAccessList = (oUserPlatformAccessList ?? new Project947.Business.Entities.CEUserPlatformAccess947s()).ToArray();
            }

            oServiceResult.Data = oUserBase;
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    /// <summary>
    /// Authorizes the save, hands the persisting to wsGlobal.UserSave, clears the user cache and,
    /// when asked, e-mails login instructions to a new user. The wsGlobal result replaces the one
    /// from GetServiceResult. If the e-mail fails, the call still succeeds but sets ErrorMessage on
    /// the returned user entity.
    /// </summary>
    [System.Web.Services.WebMethod(true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult UserSave(CWebMethodRequest MethodRequest, [CAttributeParameter(DefaultValue = null)] Project947.Business.Entities.CEUserBase947 User, [CAttributeParameter(DefaultValue = false)] Boolean DeepSave, [CAttributeParameter(DefaultValue = null)] CUserValidationSetting ValidationSettings, [CAttributeParameter(DefaultValue = false)] Boolean IsEmailLoginInstructions)
    {
        CServiceResult oServiceResult = GetServiceResult(MethodRequest, System.Reflection.MethodBase.GetCurrentMethod());

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            // A missing MethodRequest refuses the save outright, because bIsAllow starts false and
            // every later check can only narrow it.
            Boolean bIsAllow = MethodRequest != null;
            Boolean bHasAdministratorRole = false;

            if (MyUser != null && MyUser.UserRoles != null)
            {
                Base.Business.Entities.CERoles oRoles = CAppManager.ProjectHandler.RoleManager.RolesList;
                // A caller counts as an administrator when they hold any role that the role
                // manager's list marks IsAdministratorBase; with no role list, the caller counts
                // as a non-administrator.
                bHasAdministratorRole = oRoles != null ? oRoles.Any(r => r.IsAdministratorBase && MyUser.UserRoles.Any(o => o.RoleID == r.RoleID)) : false;
            }
            // A non-administrator in module 3000 using the User_AdminEdit view may only save their
            // own record. For example, caller 12 saving user 12 passes, while saving user 15 is
            // refused.
            if (bIsAllow && !bHasAdministratorRole && MethodRequest.ModuleID == 3000 && MethodRequest.IsModuleViewType(WebApplication.enCEModuleViewType.User_AdminEdit) && User.UserID != AuthUserID)
            {
                bIsAllow = false;
            }
            // Separately from the previous rule, a platform administrator may not save a user that
            // UserManager reports as an elevated administrator.
            if (bIsAllow && UserManager.IsPlatformAdministrator(MyUser) && UserManager.IsElevatedAdministrator(User.UserID))
            {
                bIsAllow = false;
            }

            if (!bIsAllow)
            {
                // This is thrown inside try, so the refusal reaches the client through
                // ConfigureExceptionResult instead of escaping the method.
                throw new UnauthorizedAccessException();
            }

            // Login instructions go only to new records, where UserID is 0 at request time. The
            // flag is fixed before the save, so the later test uses the state the request arrived
            // with.
            IsEmailLoginInstructions = IsEmailLoginInstructions && User.UserID == 0;

            wsGlobal oWSGlobal = new wsGlobal();
            oServiceResult = oWSGlobal.UserSave(User, ValidationSettings, DeepSave);

            int? nUserID = null;

            if (User != null)
            {
                nUserID = User.UserID;
            }

            // The cache is cleared after every save that returns, whatever its outcome, and with a
            // null ID when no user object was sent.
            ProjectHandler.ClearUserCache(nUserID);

            if (IsEmailLoginInstructions && nUserID.HasValue)
            {
                // The template takes the user ID as its parameter string, and a false return is
                // treated as a failed send.
                Boolean bSuccess = ProjectHandler.EmailFromTemplate("TemplateEmailUserLogin.html", nUserID.Value.ToString());

                if (!bSuccess)
                {
                    // The message is attached only when the save returned a project user entity;
                    // otherwise the failed send leaves no trace in the result.
                    if (oServiceResult != null && oServiceResult.Data is Project947.Business.Entities.CEUserBase947)
                    {
                        ((Project947.Business.Entities.CEUserBase947)oServiceResult.Data).ErrorMessage = "An unexpected e-mail service related error has occurred and the login instructions could not be sent to the user. Please try again later.";
                    }
                }
            }
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    /// <summary>
    /// Decides a pending registration. The target user must exist with a nonzero ID and have a
    /// detail record whose status is PendingApproval; otherwise InvalidOperationException goes into
    /// the result. The new status is saved on the detail first. Active then unlocks a locked user
    /// and sends the granted template, while any other status deletes the user and sends the denied
    /// template. Data is "success|email" when the mail went out, or "success|error" when sending
    /// threw.
    /// </summary>
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    [CAttributeWebMethodRoleAuthentication(IsAdministratorBase = true)]
    [System.Web.Services.WebMethod(true)]
    public CServiceResult UserAccountStatusEdit(CWebMethodRequest MethodRequest, [CAttributeParameter(DefaultValue = 0)] int UserID, [CAttributeParameter(DefaultValue = Project947.Business.Entities.enCEAccountStatus947.PendingApproval)] Project947.Business.Entities.enCEAccountStatus947 AccountStatus)
    {
        CServiceResult oServiceResult = GetServiceResult(MethodRequest, System.Reflection.MethodBase.GetCurrentMethod());

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            Base.Business.Entities.CEUser oUser = null;
            Project947.Business.Entities.CEUserDetail947 oUserDetail = null;
            Boolean bIsAllowed = true;

            // UserID 0 skips the lookup and leaves oUser null, so the next check refuses the
            // request.
            if (UserID != 0)
            {
                oUser = ProjectHandler.UserManager.UserByID(UserID, true);
            }

            bIsAllowed = bIsAllowed && oUser != null && oUser.UserID != 0;

            if (bIsAllowed)
            {
                oUserDetail = Project947.Service.Client.CSCUserDetail947.Instance().GetByPrimaryKey(oUser.UserID);
                // Only a registration that is still pending can be decided, so a second call for
                // the same user after its status changed is refused.
                bIsAllowed = oUserDetail != null && oUserDetail.UserID != 0 && oUserDetail.AccountStatusID == (int)Project947.Business.Entities.enCEAccountStatus947.PendingApproval;
            }

            if (!bIsAllowed)
            {
                throw new InvalidOperationException();
            }

            // The detail is saved before the user record is unlocked or deleted.
            oUserDetail.AccountStatusID = (int)AccountStatus;
            oUserDetail = Project947.Service.Client.CSCUserDetail947.Instance().Save(CAppManager.AppSettings, oUserDetail, "user edit - account status");

            CEmailDetail oEmailDetail = null;
            NameValueCollection oParams = new NameValueCollection();
            // Names are HTML-encoded because they are put into HTML template bodies.
            oParams.Add("%%FIRST_NAME%%", Welravia.Web.Utils.CUtils.HtmlEncode(oUser.FirstName));
            oParams.Add("%%LAST_NAME%%", Welravia.Web.Utils.CUtils.HtmlEncode(oUser.LastName));

            if (AccountStatus == Project947.Business.Entities.enCEAccountStatus947.Active)
            {
                // [new, activate - granted access]
                if (oUser.IsLocked)
                {
                    oUser.IsLocked = false;
                    // The unlock is saved before the username is read for the e-mail.
                    oUser = ProjectHandler.UserManager.Save(oUser, "unlock user", false);
                }

                oParams.Add("%%USERNAME%%", Welravia.Web.Utils.CUtils.HtmlEncode(oUser.Username));
                oEmailDetail = ProjectHandler.PopulateEmailDetailFromTemplate("TemplateEmailRegistrationGeneralGranted.html", oParams);
                oEmailDetail.Subject = "Registration Request - Granted";
            }
            else
            {
                // [new, inactive - denied access]
                oUser = ProjectHandler.UserManager.Delete(oUser, false, "denied access");
                // Every status other than Active lands here, and the user returned by Delete
                // supplies the recipient address below.
                oEmailDetail = ProjectHandler.PopulateEmailDetailFromTemplate("TemplateEmailRegistrationGeneralDenied.html", oParams);
                oEmailDetail.Subject = "Registration Request - Denied";
            }

            oEmailDetail.ToEmail = oUser.Email;
            // The same parameters are substituted into the body again after the template is
            // populated; %%USERNAME%% exists only in the granted case.
            oEmailDetail.Body = Welravia.Web.Utils.CUtils.ReplaceToks(oEmailDetail.Body, oParams);

            String aReturnArr = "";
            aReturnArr += "success";

            try
            {
                // A send failure is logged and reported in the returned string instead of failing
                // the call, because the status change has already been saved.
                oEmailDetail.SendApplicationEmail();
                aReturnArr += "|" + "email";
            }
            catch (Exception errMail)
            {
                CUtils.Log(errMail);
                aReturnArr += "|" + "error";
            }

            oServiceResult.Data = aReturnArr;
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    #endregion UserManager

    #region UserAnnouncement

    /// <summary>
    /// Records whether the signed-in user has viewed an announcement, creating the link record when
    /// none exists. The user comes from AuthUserID and never from the request parameters.
    /// </summary>
    [System.Web.Services.WebMethod(true)]
    public CServiceResult UserAnnouncementSetViewed(int AnnouncementID, bool IsViewed)
    {
        CServiceResult oServiceResult = GetServiceResult();

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            Project947.Business.Entities.CEUserAnnouncement947 oUserAnnouncement = Project947.Service.Client.CSCUserAnnouncement947.Instance().GetByPrimaryKey(AuthUserID, AnnouncementID);
            oUserAnnouncement = oUserAnnouncement ?? new Project947.Business.Entities.CEUserAnnouncement947();
            // The key fields are set even on a loaded record, so a new entity carries the same
            // keys that were looked up.
            oUserAnnouncement.UserID = AuthUserID;
            oUserAnnouncement.AnnouncementID = AnnouncementID;
            oUserAnnouncement.IsViewed = IsViewed;
            oServiceResult.Data = Project947.Service.Client.CSCUserAnnouncement947.Instance().Save(CAppManager.AppSettings, oUserAnnouncement, "save");
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    #endregion UserAnnouncement

    #region UserNotification

    /// <summary>
    /// Uses the same load-or-create-then-save pattern as the announcement method, keyed by
    /// AuthUserID and NotificationID, and returns the saved entity.
    /// </summary>
    [System.Web.Services.WebMethod(true)]
    public CServiceResult UserNotificationSetViewed(int NotificationID, bool IsViewed)
    {
        CServiceResult oServiceResult = GetServiceResult();

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            Project947.Business.Entities.CEUserNotification947 oUserNotification = Project947.Service.Client.CSCUserNotification947.Instance().GetByPrimaryKey(AuthUserID, NotificationID);
            oUserNotification = oUserNotification ?? new Project947.Business.Entities.CEUserNotification947();
            oUserNotification.UserID = AuthUserID;
            oUserNotification.NotificationID = NotificationID;
            oUserNotification.IsViewed = IsViewed;
            oServiceResult.Data = Project947.Service.Client.CSCUserNotification947.Instance().Save(CAppManager.AppSettings, oUserNotification, "save");
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    #endregion UserNotification

    #region PlatformHandler

    /// <summary>
    /// Lists platforms filtered by classification and editor group, sorted and paged as requested,
    /// and wrapped in CServiceDataEnumerable.
    /// </summary>
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    [System.Web.Services.WebMethod(true)]
    public CServiceResult PlatformGetByForeignKey(CWebMethodRequest MethodRequest, [CAttributeParameter(DefaultValue = 0)] int FilterClassificationID, [CAttributeParameter(DefaultValue = 0)] int FilterEditorGroupID, [CAttributeParameter(Base.Business.Entities.enColPlatform.PlatformTypeHierarchy)] Base.Business.Entities.enColPlatform SortColumn, [CAttributeParameter(DefaultValue = true)] Boolean SortAscending, [CAttributeParameter(DefaultValue = 0)] int PageSize, [CAttributeParameter(DefaultValue = 0)] int PageNum)
    {
        Boolean bIsAuthorize = true;

        // Requests from the MENA_Platform module pass false as the authorize argument to
        // GetServiceResult; any other module, or a null request, passes true.
        if (MethodRequest != null && MethodRequest.ModuleID == (int)Base.Business.Entities.enCEModule.MENA_Platform)
        {
            bIsAuthorize = false;
        }

        CServiceResult oServiceResult = GetServiceResult(MethodRequest, System.Reflection.MethodBase.GetCurrentMethod(), bIsAuthorize);

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            CServiceDataEnumerable oServiceData = new CServiceDataEnumerable();
            Base.Business.Entities.CEPlatforms oPlatforms = Base.Service.Client.CSCPlatform.Instance().GetByForeignKey(FilterClassificationID, FilterEditorGroupID, SortColumn, SortAscending, PageSize, PageNum);
            oPlatforms = oPlatforms ?? new Base.Business.Entities.CEPlatforms();
            oServiceData.SetValue(oPlatforms);

            oServiceResult.Data = oServiceData;
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    /// <summary>
    /// Lists classification platform roles. When IsFilterUserRole is set, the lookup receives the
    /// authenticated user's ID and 1; otherwise it receives 0 and -1. Both pairs are passed through
    /// unchanged.
    /// </summary>
    [System.Web.Services.WebMethod(true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ClassificationPlatformRoleGetByForeignKey([CAttributeParameter(0)] int ClassificationID, [CAttributeParameter(0)] int PlatformID, [CAttributeParameter(null)] String Name, [CAttributeParameter(false)] Boolean IsFilterUserRole, [CAttributeParameter(Base.Business.Entities.enColClassificationPlatformRole.Name)] Base.Business.Entities.enColClassificationPlatformRole SortColumn, [CAttributeParameter(true)] bool SortAscending, [CAttributeParameter(0)] int PageSize, [CAttributeParameter(0)] int PageNum)
    {
        CServiceResult oServiceResult = GetServiceResult();

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            CServiceDataEnumerable oServiceData = new CServiceDataEnumerable();
            Base.Business.Entities.CEClassificationPlatformRoles oClassificationPlatformRoles = new Base.Business.Entities.CEClassificationPlatformRoles();
            // This replaces the empty collection created above, and the null fallback on the next
            // line puts an empty one back when the lookup returns null.
            oClassificationPlatformRoles = Project947.Service.Client.CSCProject947.Instance().ClassificationPlatformRoleGetByForeignKey(ClassificationID, PlatformID, Name, IsFilterUserRole ? AuthUserID : 0, IsFilterUserRole ? 1 : -1, SortColumn, SortAscending, PageSize, PageNum);
            oClassificationPlatformRoles = oClassificationPlatformRoles ?? new Base.Business.Entities.CEClassificationPlatformRoles();
            oServiceData.SetValue(oClassificationPlatformRoles);
            oServiceResult.Data = oServiceData;
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    /// <summary>
    /// Marked for administrator-base role authentication. Passes the template name and JSON
    /// parameter string to ProjectHandler.EmailFromTemplate and returns its Boolean outcome as
    /// Data.
    /// </summary>
    [System.Web.Services.WebMethod(true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    [CAttributeWebMethodRoleAuthentication(IsAdministratorBase = true)]
    public CServiceResult EmailFromTemplate(CWebMethodRequest MethodRequest, [CAttributeParameter(DefaultValue = null)] String TemplateName, [CAttributeParameter(DefaultValue = null, IsJsonStringify = true)] String ParamJSON)
    {
        CServiceResult oServiceResult = GetServiceResult(MethodRequest, System.Reflection.MethodBase.GetCurrentMethod());

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            oServiceResult.Data = ProjectHandler.EmailFromTemplate(TemplateName, ParamJSON);
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    /// <summary>
    /// Returns ProjectHandler's export thumbnail IDs unchanged.
    /// </summary>
    [System.Web.Services.WebMethod(true)]
    public CServiceResult GetExportThumbnailListID()
    {
        CServiceResult oServiceResult = GetServiceResult();

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            oServiceResult.Data = ProjectHandler.GetExportThumbnailIDs();
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    /// <summary>
    /// Data becomes true only after GenerateExportThumbnail returns; an exception leaves the result
    /// configured as an error instead.
    /// </summary>
    [System.Web.Services.WebMethod(true)]
    public CServiceResult GenerateExportThumbnail(int[] SubsectionIDs)
    {
        CServiceResult oServiceResult = GetServiceResult();

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            ProjectHandler.GenerateExportThumbnail(SubsectionIDs);
            oServiceResult.Data = true;
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    #endregion PlatformHandler

    #region CVProject

    /// <summary>
    /// Loads one stakeholder, returning an empty entity instead of null when none matches.
    /// </summary>
    [System.Web.Services.WebMethod(true)]
    public CServiceResult StakeholderGetByPrimaryKey(int StakeholderID, bool DeepLoad)
    {
        CServiceResult oServiceResult = GetServiceResult();

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            Project947.Business.Entities.CEStakeholder947 oStakeholder = Project947.Service.Client.CSCStakeholder947.Instance().GetByPrimaryKey(StakeholderID, DeepLoad);
            oStakeholder = oStakeholder ?? new Project947.Business.Entities.CEStakeholder947();
            oServiceResult.Data = oStakeholder;
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    /// <summary>
    /// Fetches stakeholders by several filters. With DeepLoad, it attaches each stakeholder's
    /// category badges by matching StakeholderID against the full badge list. The matching is a
    /// nested scan, so its cost grows with the number of stakeholders times the number of badges.
    /// </summary>
    [System.Web.Services.WebMethod(true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult StakeholderGetByForeignKey(int StakeholderTypeID = 0, int CountryID = 0, int ClassificationID = 0, int IsFilterHasEngagementPlan = 0, int IsFilterHasStakeholderMap = 0, Int32 IsPublicRegion = -1, Int32 IsFilterPrimaryCountry = -1, Int32 RegionID = 0, Project947.Business.Entities.enColStakeholder947 SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0, bool DeepLoad = false)
    {
        CServiceResult oServiceResult = GetServiceResult();

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            CServiceDataEnumerable oServiceData = new CServiceDataEnumerable();
            // ClassificationID is wrapped as a nullable int, so 0 is passed as a value and not as
            // null.
            Project947.Business.Entities.CEStakeholder947s oStakeholders = Project947.Service.Client.CSCStakeholder947.Instance().GetByForeignKey(CountryID, StakeholderTypeID, new int?(ClassificationID), IsFilterHasEngagementPlan, IsFilterHasStakeholderMap, IsPublicRegion, IsFilterPrimaryCountry, RegionID, null, -1, -1, -1, -1, SortColumn, SortAscending, PageSize, PageNum);
            oStakeholders = oStakeholders ?? new Project947.Business.Entities.CEStakeholder947s();

            if (DeepLoad)
            {
                // Badges are loaded once for all stakeholders, not once per stakeholder.
                Project947.Business.Entities.CEStakeholderCategoryBadge947s oStakeholderCategoryBadges = Project947.Service.Client.CSCStakeholderCategoryBadge947.Instance().GetAll();

                foreach (Project947.Business.Entities.CEStakeholder947 oStakeholder in oStakeholders)
                {
                    List<Project947.Business.Entities.CEStakeholderCategoryBadge947> tempList = new List<Project947.Business.Entities.CEStakeholderCategoryBadge947>();
                    foreach (Project947.Business.Entities.CEStakeholderCategoryBadge947 oStakeholderCategoryBadge in oStakeholderCategoryBadges)
                    {
                        if (oStakeholderCategoryBadge.StakeholderID == oStakeholder.StakeholderID)
                        {
                            tempList.Add(oStakeholderCategoryBadge);
                        }
                    }
                    // A stakeholder with no badges gets an empty array, not null.
                    oStakeholder.StakeholderCategoryBadges = tempList.ToArray();
                }
            }

            oServiceData.SetValue(oStakeholders);
            oServiceResult.Data = oServiceData;
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    /// <summary>
    /// Exposed under the message name StakeholderGetByForeignKeyBadges, because ASMX web method
    /// overloads need distinct message names. Badges are always attached here. The result keeps
    /// only stakeholders with at least one badge whose CategoryBadgeID is in CategoryBadges. A null
    /// list keeps every stakeholder that has any badge, an empty list keeps none, and stakeholders
    /// with no badges are dropped in both cases.
    /// </summary>
    [System.Web.Services.WebMethod(true, MessageName = "StakeholderGetByForeignKeyBadges")]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult StakeholderGetByForeignKey(int StakeholderTypeID = 0, int CountryID = 0, int ClassificationID = 0, int IsFilterHasEngagementPlan = 0, int IsFilterHasStakeholderMap = 0, List<int> CategoryBadges = null, Int32 IsPublicRegion = -1, Int32 IsFilterPrimaryCountry = -1, Int32 RegionID = 0, Project947.Business.Entities.enColStakeholder947 SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0, bool DeepLoad = false)
    {
        CServiceResult oServiceResult = GetServiceResult();

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            CServiceDataEnumerable oServiceData = new CServiceDataEnumerable();
            // Paging happens in the lookup before the badge filter, so a page can return fewer
            // rows than PageSize.
            Project947.Business.Entities.CEStakeholder947s oStakeholders = Project947.Service.Client.CSCStakeholder947.Instance().GetByForeignKey(CountryID, StakeholderTypeID, ClassificationID, IsFilterHasEngagementPlan, IsFilterHasStakeholderMap, IsPublicRegion, IsFilterPrimaryCountry, RegionID, null, -1, -1, -1, -1, SortColumn, SortAscending, PageSize, PageNum);
            oStakeholders = oStakeholders ?? new Project947.Business.Entities.CEStakeholder947s();

            Project947.Business.Entities.CEStakeholder947s tempStakeholders = new Project947.Business.Entities.CEStakeholder947s();
            Project947.Business.Entities.CEStakeholderCategoryBadge947s oStakeholderCategoryBadges = Project947.Service.Client.CSCStakeholderCategoryBadge947.Instance().GetAll();
            foreach (Project947.Business.Entities.CEStakeholder947 oStakeholder in oStakeholders)
            {
                Boolean isAdd = false;
                List<Project947.Business.Entities.CEStakeholderCategoryBadge947> tempList = new List<Project947.Business.Entities.CEStakeholderCategoryBadge947>();
                foreach (Project947.Business.Entities.CEStakeholderCategoryBadge947 oStakeholderCategoryBadge in oStakeholderCategoryBadges)
                {
                    if (oStakeholderCategoryBadge.StakeholderID == oStakeholder.StakeholderID)
                    {
                        tempList.Add(oStakeholderCategoryBadge);
                    }
                    // For example, with CategoryBadges [4], a stakeholder holding badges 2 and 4
                    // is kept and still gets both badges attached, while one holding only badge 2
                    // is dropped.
                    if (oStakeholderCategoryBadge.StakeholderID == oStakeholder.StakeholderID &&
                        (CategoryBadges == null || CategoryBadges.Contains(oStakeholderCategoryBadge.CategoryBadgeID)))
                    {
                        isAdd = true;
                    }
                }
                oStakeholder.StakeholderCategoryBadges = tempList.ToArray();

                if (isAdd)
                {
                    tempStakeholders.Add(oStakeholder);
                }
            }

            oServiceData.SetValue(tempStakeholders);
            oServiceResult.Data = oServiceData;
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    /// <summary> 
    /// Obtains the relative path to the Stakeholder Map file.
    /// </summary>
    /// <param name="StakeholderMap"> StakeholderMap entity object. </param>
    /// <returns> Relative file path as string. </returns>
    protected String GetStakeholderMapRelativeFilePath(Project947.Business.Entities.CEStakeholderMap947 StakeholderMap)
    {
        // GetExtension includes the leading dot, or returns an empty string when the name has no
        // extension.
        string aExtension = System.IO.Path.GetExtension(StakeholderMap.FileOriginalName);
        // For example, StakeholderID 7, DisplayOrder 2 and original name map.pdf give
        // StakeholderMap/7/2.pdf. The uploaded name is replaced by the display order, so two maps
        // with the same order and extension resolve to the same file.
        String aRelativeFilePath = String.Format("StakeholderMap/{0}/{1}{2}", StakeholderMap.StakeholderID, StakeholderMap.DisplayOrder, aExtension);
        return aRelativeFilePath;
    }

    /// <summary>
    /// Returns null when the map is missing or has StakeholderID 0. Otherwise it joins
    /// ProjectFilePathBase and the relative path by plain concatenation, so any separator between
    /// them must come from the base value.
    /// </summary>
    protected String GetStakeholderMapFileFullPath(Project947.Business.Entities.CEStakeholderMap947 StakeholderMap)
    {
        String aFilePath = null;

        if (StakeholderMap != null && StakeholderMap.StakeholderID != 0)
        {
            string aExtension = System.IO.Path.GetExtension(StakeholderMap.FileOriginalName);
            aFilePath = String.Format("{0}{1}", CAppManager.ProjectFilePathBase, GetStakeholderMapRelativeFilePath(StakeholderMap));
        }

        return aFilePath;
    }

    /// <summary>
    /// Moves an uploaded map from the caller's upload folder to its stakeholder location and
    /// returns the relative path for storage. The source path is rebuilt from the upload base,
    /// AuthUserID and only the file-name part of StakeholderMap.FilePath, so any directory parts in
    /// FilePath are ignored.
    /// </summary>
    [System.Web.Services.WebMethod(true)]
    public CServiceResult MoveStakeholderMapFile(Project947.Business.Entities.CEStakeholderMap947 StakeholderMap)
    {
        CServiceResult oServiceResult = GetServiceResult(true);

        if (IsServiceResultError(oServiceResult))
        {
            return oServiceResult;
        }

        try
        {
            String aSrcFilePath = String.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, AuthUserID, System.IO.Path.GetFileName(StakeholderMap.FilePath));
            String aFilePath = GetStakeholderMapFileFullPath(StakeholderMap);

            if (!System.IO.Directory.Exists(aFilePath))
            {
                // CreateDirectory receives the directory part of the target, which creates the
                // StakeholderMap/{id} folder on a stakeholder's first upload.
                Welravia.Web.Utils.CUtils.CreateDirectory(System.IO.Path.GetDirectoryName(aFilePath));
            }

            // The copy overwrites an existing target of the same name, and the source is deleted
            // only after the copy succeeds.
            System.IO.File.Copy(aSrcFilePath, aFilePath, true);
            Welravia.Web.Utils.CUtils.DeleteFile(aSrcFilePath);

            // [the parent user folder will be cleaned on user logout.]
            oServiceResult.Data = GetStakeholderMapRelativeFilePath(StakeholderMap);
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, oServiceResult);
        }

        return oServiceResult;
    }

    /// <summary>
    /// Clears the engagement-plan flag and each listed engagement-plan field on the given entity in
    /// memory. Nothing is saved here, so the caller must persist the stakeholder afterwards.
    /// </summary>
    private void DeleteEngagementPlanFromStakeholder(Project947.Business.Entities.CEStakeholder947 Stakeholder)
    {
        Stakeholder.HasEngagementPlan = false;
        Stakeholder.Role = null;
        Stakeholder.Engaging = null;
        Stakeholder.Ready = null;
        Stakeholder.Tools = null;
        Stakeholder.StakeholderInterest = null;
        Stakeholder.ValueProposition = null;
        Stakeholder.StakeholderValueMessages = null;
        Stakeholder.StakeholderMarketAccessTools = null;
    }

    #endregion  CVProject
}
