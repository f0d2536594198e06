using Base.Business.Entities;
using Base.Service.Client;
using Welravia.Library.Exceptions;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Project1010;
using Project1010.Business.Entities;
using Project1010.Service.Client;
using Project10.Service.Client;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// ScriptService lets client script call these methods with JSON. CAttributeWebService makes
/// object-parameter-based formatting the class default, and some methods restate it with their own
/// CAttributeWebMethodFormat attribute.
/// </summary>
[System.Web.Script.Services.ScriptService]
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[CAttributeWebService(DefaultIsObjectParametersBased = true)]
public class ws1010 : CBaseWebService
{
    /// <summary>
    /// Hides the base member with a typed view of the application-wide handler. The cast throws
    /// InvalidCastException if CAppManager.ProjectHandler is not a CProjectHandler1010, so every
    /// method that uses UserManager, the email templates or the lookup lists depends on that type
    /// being installed.
    /// </summary>
    public new Project1010.CProjectHandler1010 ProjectHandler
    {
        get { return (Project1010.CProjectHandler1010)CAppManager.ProjectHandler; }
    }

    public ws1010()
    {
    }

    #region Generation

    /// <summary>
    /// Approves or denies a scenario's export by changing its details record, then emails the user
    /// stored in BDUserID. Approval sets StatusID 4 and stamps DateApproved. Denial returns it to
    /// StatusID 1 and clears both dates, so the scenario can be edited and submitted again. Data is
    /// always a CWebServiceResult1010 whose Success starts false and becomes true only after the
    /// save and every email send have completed.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UpdateScenarioStatus(int ScenarioID, bool ScenarioApproved, String AdminComment)
    {
        CServiceResult _ret = GetServiceResult();

        // The defaults describe failure, so any early return or exception that skips the success
        // assignment reports this message with Success false.
        CWebServiceResult1010 resultData = new CWebServiceResult1010();
        resultData.Success = false;
        resultData.Message = "Failed to update scenario status!";
        // Even when the base check fails, the failure object is attached, so the client always
        // gets a CWebServiceResult1010 in Data.
        if (IsServiceResultError(_ret))
        {
            _ret.Data = resultData;
            return _ret;
        }

        try
        {
            // verify valid scenario
            CEModelScenario _scenario = CSCModelScenario.Instance().GetByPrimaryKey(ScenarioID);
            if (_scenario == null)
            {
                resultData.Success = false;
                resultData.Message = "Scenario is invalid or no longer exists.";
                _ret.Data = resultData;
                return _ret;
            }

            // get the scenario details
            CEModelScenarioDetails1010 _detail = null;

            // Looks up the details for this scenario with the other filters zeroed and -1 as the
            // last argument. Only the first returned record is updated.
            CEModelScenarioDetails1010s details = CSCModelScenarioDetails1010.Instance().GetByForeignKey(ScenarioID, 0, 0, 0, 0, -1);
            if (details != null)
            {
                _detail = details.First();
            }

            if (_detail == null)
            {                
                resultData.Success = false;
                resultData.Message = "Scenario details are invalid or no longer exists.";
                _ret.Data = resultData;
                return _ret;
            }

            _detail.ScenarioID = ScenarioID;

            // check to approve or deny export
            if (ScenarioApproved)
            {
                _detail.StatusID = 4; // scenario status (4=Approved)
                _detail.DateApproved = DateTime.Now;
            }
            else
            {
                _detail.StatusID = 1; // scenario status (1=Saved) 
                _detail.DateSubmitted = null;
                _detail.DateApproved = null;
            }

            // save exported scenario detail
            CSCModelScenarioDetails1010.Instance().Save(CAppManager.AppSettings, _detail, "ScenarioSubmittedToBDRepresentative");

            // Convert.ToInt32 turns a null BDUserID into 0 instead of throwing, and the user
            // lookup then runs with that value.
            int _ubdUserID = Convert.ToInt32(_detail.BDUserID);
            CEUser _ubdUser = CSCUser.Instance().GetByPrimaryKey(_ubdUserID);

            // Notify LANBEREX representative of approved/denied export (send email to rep)
            List<string> _userEmailList = new List<string>();
            // The list holds at most one address. A missing user or a blank email leaves it empty,
            // so the status change is still saved and reported as success, with no notification
            // sent.
            if (_ubdUser != null && CLibraryUtils.ForceString(_ubdUser.Email) != "")
            {
                _userEmailList.Add(_ubdUser.Email);
            }

            foreach (string email in _userEmailList)
            {
                CEmailDetail _email = new CEmailDetail();
                StringBuilder _body = new StringBuilder();

                // Every dynamic value goes through CUtils.HtmlEncode before it is placed in the
                // HTML body, so a name or scenario name that contains markup shows as text. The
                // fixed br and div tags are appended without encoding.
                _body.Append(CUtils.HtmlEncode(string.Format("Dear {0},", _ubdUser.FirstName)));
                _body.Append("<br />");
                _body.Append("<br />");

                if (ScenarioApproved)
                {
                    _body.Append(CUtils.HtmlEncode(string.Format("The export file \"{0}\" has been approved and can now be downloaded from the {1} application ({2}).", _scenario.Name, CAppManager.AppName, CAppManager.SiteURL)));
                }
                else
                {
                    _body.Append(CUtils.HtmlEncode(string.Format("The export file \"{0}\" has been denied and can now be modified in the {1} Economic Model application ({2}).", _scenario.Name, CAppManager.AppName, CAppManager.SiteURL)));
                }

                _body.Append("<br />");
                _body.Append("<br />");
                _body.Append("The administrator has provided the following comments:");

                _body.Append("<div style='margin-left: 1em; margin-top: 0.5em; color: #666666;'>");
                // ForceString turns a null comment into an empty string before Trim runs, so a
                // missing comment gives an empty indented block instead of a
                // NullReferenceException.
                _body.Append(CUtils.HtmlEncode(CLibraryUtils.ForceString(AdminComment).Trim(), true, true));
                _body.Append("</div>");

                _body.Append("<br />");
                _body.Append("<br />");
                _body.Append("Please do not reply to this email as this email address is not monitored.");
                _body.Append("<br />");
                _body.Append("<br />");
                _body.Append("Sincerely,");
                _body.Append("<br />");
                _body.Append("The LANBEREX Team");
                _body.Append("<br />");
                _body.Append("<br />");

                string _text = _body.ToString();

                // Each address gets its own CEmailDetail. IsBodyHTML is set to true because the
                // body built above is markup.
                _email.ToEmailList = new string[] { email };
                if (ScenarioApproved)
                {
                    _email.Subject = "Scenario Approved";
                }
                else
                {
                    _email.Subject = "Scenario Denied";
                }
                _email.Body = _text;
                _email.IsBodyHTML = true;
                // If a send throws, control jumps to the outer catch after the status has already
                // been saved, so the client gets an error result although the status change
                // persisted.
                _email.SendApplicationEmail();
            }

            // successfully updated exported scenario
            resultData.Success = true;
            resultData.Message = "Scenario has been successfully updated.";
            _ret.Data = resultData;
        }
        catch (Exception ex)
        {
            // update result error
            this.ConfigureExceptionResult(ex, _ret);
        }

        // Assigning resultData after the catch makes Data the result object on the exception path
        // too, where Success is still false.
        _ret.Data = resultData;
        return _ret;
    }

    /// <summary>
    /// Reports whether a scenario has left the editable state. StatusID 2, 3 or 4 sets
    /// ScenarioSubmitted true, and 1 or any other value sets it false. For example, details with
    /// StatusID 3 return Success true with ScenarioSubmitted true, and StatusID 1 returns Success
    /// true with ScenarioSubmitted false. An unknown ScenarioID returns Success false with the
    /// invalid-scenario message.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult IsScenarioSubmitted(int ScenarioID = 0)
    {
        CServiceResult _ret = GetServiceResult();

        CWebServiceResult1010 resultData = new CWebServiceResult1010();
        resultData.Success = false;
        resultData.ScenarioSubmitted = false;
        resultData.Message = "Failed to retrieve scenario status!";
        if (IsServiceResultError(_ret))
        {
            _ret.Data = resultData;
            return _ret;
        }

        try
        {
            // get user's id
            int _userID = CUtils.GetUser().AuthUserID;

            // validate authorized action; is the user a customer user?
            bool _isUserCustomer = IsUserCustomer(_userID);

            // verify valid scenario
            CEModelScenario _scenario = CSCModelScenario.Instance().GetByPrimaryKey(ScenarioID);
            if (_scenario == null)
            {
                resultData.Success = false;
                resultData.Message = "Scenario is invalid or no longer exists.";
                _ret.Data = resultData;
                return _ret;
            }

            // get the scenario details
            CEModelScenarioDetails1010 _detail = new CEModelScenarioDetails1010();

            CEModelScenarioDetails1010s details = CSCModelScenarioDetails1010.Instance().GetByForeignKey(ScenarioID, 0, 0, 0, 0, -1);
            if (details != null)
            {
                _detail = details.First();
            }

            bool _isScenarioSubmitted = false;

            switch (_detail.StatusID)
            {
                case 4: // approved export
                    _isScenarioSubmitted = true;
                    break;
                case 3: // submitted for export for review/approval
                    _isScenarioSubmitted = true;
                    break;
                case 2: // submitted for review Rep
                    _isScenarioSubmitted = true;
                    break;
                case 1: // not submitted
                    _isScenarioSubmitted = false;
                    break;
                default:
                    _isScenarioSubmitted = false;
                    break;
            }

            // successfully retrieved scenario status
            resultData.Success = true;
            // Message keeps its failure default on the success path. Clients are expected to read
            // Success and ScenarioSubmitted.
            resultData.ScenarioSubmitted = _isScenarioSubmitted;

            _ret.Data = resultData;
        }
        catch (Exception ex)
        {
            // update result error
            this.ConfigureExceptionResult(ex, _ret);
        }

        _ret.Data = resultData;
        return _ret;
    }

    /// <summary>
    /// Returns only the scenarios whose IDs appear in ScenarioIDList. It loads the full list from
    /// GetByForeignKey with every filter zeroed, then filters in memory. A null or empty ID list
    /// gives an empty CEModelScenarios, and IDs that match no scenario are simply absent. Repeating
    /// an ID in the input does not repeat it in the output, because the loop walks the scenarios,
    /// not the requested IDs.
    /// </summary>
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelScenarioGetList(List<int> ScenarioIDList = null)
    {
        // This body has no try/catch, so an exception from the lookup leaves the method instead of
        // being placed into the result.
        CServiceResult _serviceResult = GetServiceResult(false);
        if (IsServiceResultError(_serviceResult))
        {
            return _serviceResult;
        }

        // fetch entire list of records for user      
        CEModelScenarios _list = (CEModelScenarios)CSCModelScenario.Instance().GetByForeignKey((short)0, 0, 0, "");
        if (_list == null)
        {
            _list = new CEModelScenarios();
        }

        if (ScenarioIDList == null)
        {
            ScenarioIDList = new List<int>();
        }

        CEModelScenarios _result = new CEModelScenarios();

        // loop through full list of scenarios and filter by scenario IDs
        foreach (CEModelScenario _scenario in _list)
        {
            if (ScenarioIDList.Contains(_scenario.ScenarioID))
            {
                _result.Add(_scenario);
            }
        }

        _serviceResult.Data = _result;
        return _serviceResult;
    }

    /// <summary>
    /// Returns true as soon as any of the user's roles has RoleID 3, which the inline note names as
    /// customer. A user with no roles gets false. The roles come from CSCUserRole with the other
    /// two filters set to 0.
    /// </summary>
    private bool IsUserCustomer(int UserID = 0)
    {
        CEUserRoles _userRoles = CSCUserRole.Instance().GetByForeignKey(UserID, 0, 0);
        bool _isCustomerRole = false;

        foreach (CEUserRole _userRole in _userRoles)
        {
            if (_userRole.RoleID == 3) // customer
            {
                _isCustomerRole = true;
                break;
            }
        }

        return _isCustomerRole;
    }

    /// <summary>
    /// Pages and sorts scenario summaries through CSCProject1010, forwarding every filter
    /// unchanged. GetServiceResult receives the request object and this method's reflection info,
    /// and a null list is replaced by an empty one before it is wrapped.
    /// </summary>
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioGetByForeignKeyFilter(
        CWebMethodRequest MethodRequest
      , int ShareTypeID = 0
      , int UserID = 0
      , int IsDefault = 0
      , string ModelID = null

      , enColCScenarioSummary1010 SortColumn = enColCScenarioSummary1010.None
      , bool SortAscending = true
      , int PageSize = 0
      , int PageNum = 0
      , int UserCountryFilter = 0
      , int ScenarioStatus = 0
      , string SearchTerm = null
  )
    {
        // This overload of GetServiceResult takes MethodBase.GetCurrentMethod(), so renaming or
        // moving this method changes what the base class receives.
        CServiceResult _ret = GetServiceResult(MethodRequest, MethodBase.GetCurrentMethod());
        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {
            CServiceDataEnumerable _set = new CServiceDataEnumerable();
            CScenarioSummary1010s list = null;

            //  retrieve list
            list =
                CSCProject1010.Instance().ScenarioGetByForeignKeyFilter(
                      ShareTypeID
                    , UserID
                    , IsDefault
                    , ModelID

                    , SortColumn
                    , SortAscending
                    , PageSize
                    , PageNum
                    , UserCountryFilter
                    , ScenarioStatus
                    , SearchTerm 
                );

            if (list == null)
            {
                list = new CScenarioSummary1010s();
            }

            //  set returned result set
            _set.SetValue(list);
            _ret.Data = _set;
        }
        catch (Exception ex)
        {
            this.ConfigureExceptionResult(ex, _ret);
        }

        return _ret;
    }

    #endregion

    #region Project Action Methods

    /// <summary>
    /// Handles self-registration. It deserializes the posted user, forces the customer role,
    /// validates, and stores the account as pending approval with a fresh verification code. It
    /// then emails each approver a table of the submitted fields with grant and deny links.
    /// Validation errors are joined with newlines into one CRequestValidationEx. A failed send to
    /// one approver is only logged, so Data becomes true once the user is saved, even if no
    /// approver was reached.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegisterUser(string Item, CUserValidationSetting ValidationSetting)
    {
        CServiceResult _ret = GetServiceResult(false);

        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {

            // Item is a JSON string rather than a bound object, so malformed JSON fails inside the
            // try and is reported through ConfigureExceptionResult.
            CUserItem1010 _user = DeserializeParam<CUserItem1010>(Item);

            if (ValidationSetting == null)
            {
                ValidationSetting = new CUserValidationSetting();
            }

            // Registration always validates the password and never checks a current password,
            // whatever the client sent in these two flags.
            ValidationSetting.IsValidatePassword = true;
            ValidationSetting.IsCheckCurrentPassword = false;

            // set user role as customer
            CEUserRoles _roles = new CEUserRoles();
            // Any roles supplied in Item are replaced, so a self-registered user can only start
            // with RoleID 3.
            _roles.Add(new CEUserRole() { RoleID = 3 });
            _user.UserRoles = _roles.ToArray();

            // Validate
            List<string> _errorList = ProjectHandler.UserManager.Validate(_user, ValidationSetting);
            if (_errorList != null && _errorList.Any())
            {
                throw new CRequestValidationEx(string.Join(Environment.NewLine, _errorList.ToArray()));
            }

            // The password is read from ValidationSetting, not from the user item, and only its
            // encrypted form is placed on the user.
            _user.PasswordEncrypted = CUtils.Encrypt(ValidationSetting.Password);

            CEUserDetail1010 userDetail = _user.UserDetail;
            if (userDetail == null)
            {
                userDetail = new CEUserDetail1010();
            }

            // A new GUID string becomes the code embedded in the approval links.
            // ProcessRegistrationRequest compares against it and clears it once the registration
            // has been processed.
            userDetail.AccountStatusID = (int)enAccountStatus.PendingApproval;
            userDetail.VerificationCode = Guid.NewGuid().ToString();

            // Save returns the persisted user. Its generated UserID is needed for the edit-user
            // link, the detail reload and the registration URLs below.
            _user = (CUserItem1010)ProjectHandler.UserManager.Save(_user, "registration", true);

            // The detail is reloaded by the new UserID, so the country, lookup names and
            // verification code used in the email are the values now held in storage.
            userDetail = CSCUserDetail1010.Instance().GetByPrimaryKey(_user.UserID);
            if (userDetail == null)
            {
                userDetail = new CEUserDetail1010();
            }

            // process approval request notifications
            CEmailDetail e_AdminNotification =
                ProjectHandler.EmailPopulateDetailFromTemplate(
                    "TemplateEmailRegistrationRequest.html"
                    , null
                    , null
                    , false
                );

            int _countryID = userDetail.CountryID;
            // These tri-state flags choose which addresses GetActionEmails returns for the
            // registrant's country. _sendRAE and _hasAccess are Yes, and the other three are
            // NoSelection.
            enCETriState _sendRAE = enCETriState.Yes;
            enCETriState _sendEAE = enCETriState.NoSelection;
            enCETriState _sendSDE = enCETriState.NoSelection;
            enCETriState _hasAccess = enCETriState.Yes;
            enCETriState _isAdminUser = enCETriState.NoSelection;

            // get full global list of emails for user access request
            List<string> _adminEmailList =
                ((CUserHandler1010)ProjectHandler.UserManager).GetActionEmails(
                    _countryID
                    , _sendRAE
                    , _sendEAE
                    , _sendSDE
                    , _hasAccess
                    , _isAdminUser
                );

            StringBuilder _formUserValues = new StringBuilder();

            // Label-to-value pairs that become the table rows of the notification. The keys are
            // fixed, distinct literals, so Add never meets a duplicate key.
            Dictionary<string, string> _regLabels = new Dictionary<string, string>();

            if (_adminEmailList == null)
            {
                _adminEmailList = new List<string>();
            }

            // ForceString keeps both label texts non-null, so the Trim and the encoding below
            // cannot fail on a missing lookup name.
            string functionText = CLibraryUtils.ForceString(userDetail.FunctionIDName);
            string institutionTypeText = CLibraryUtils.ForceString(userDetail.InstitutionTypeIDName);

            // add labels
            _regLabels.Add("Platform:", "%%GRANT_PLATFORM_NAME%%");
            _regLabels.Add("First Name:", _user.FirstName);
            _regLabels.Add("Last Name:", _user.LastName);
            _regLabels.Add("Title:", userDetail.Title);

            // if user function detail is set, but matches "other", then use other function text
            if (CLibraryUtils.ForceInt(userDetail.FunctionID) != 0)
            {
                int _functionID = userDetail.FunctionID.Value;

                if (ProjectHandler.FunctionList.Any(
                    (o) =>
                    {
                        return o.FunctionID == _functionID && o.IsInput;
                    }
                ))
                {
                    functionText = CLibraryUtils.ForceString(userDetail.FunctionOther);
                }


            }
            _regLabels.Add("Function:", functionText.Trim());

            // if user institution type detail is set, but matches "other", then use other institution types text
            if (CLibraryUtils.ForceInt(userDetail.InstitutionTypeID) != 0)
            {
                int _institutionTypeID = userDetail.InstitutionTypeID.Value;

                if (ProjectHandler.InstitutionTypeList.Any(
                    (o) =>
                    {
                        return o.InstitutionTypeID == _institutionTypeID && o.IsInput;
                    }
                ))
                {
                    institutionTypeText = CLibraryUtils.ForceString(userDetail.InstitutionTypeOther);
                }

                
            }
            _regLabels.Add("Institution:", institutionTypeText);

            _regLabels.Add("E-mail:", _user.Email);
            _regLabels.Add("Country:", userDetail.CountryIDName);

            // construct table rows for email body
            foreach (string _key in _regLabels.Keys)
            {
                // Labels and values are encoded one by one, so text a registrant typed cannot
                // change the table markup that wraps it.
                _formUserValues.Append(string.Format(
                    "<tr>" +
                        "   <td valign='top'><b>{0}</b></td>" +
                        "   <td valign='top' style='color: #666666;'>{1}</td>" +
                    "</tr>",
                    CUtils.HtmlEncode(_key),
                    CUtils.HtmlEncode(_regLabels[_key])
                ));
            }

            // add tokens & populate content to email template
            {
                // The edit-user link carries the new UserID as its ID token.
                NameValueCollection codeTokens = new NameValueCollection();
                codeTokens.Add("ID", _user.UserID + "");
                
                e_AdminNotification.AddToken("%%LINK_EDIT_USER%%", CUtils.ConstructModuleRedirectURL("edit_user", codeTokens), false);
                e_AdminNotification.AddToken("%%REGISTRATION_CONTENT_ROWS%%", _formUserValues.ToString(), false);
                e_AdminNotification.AddToken("%%GRANT_PLATFORM_NAME%%", Project1010.CProjectHandler1010.PlatformName, true);

                e_AdminNotification.Subject = "Registration Request";
                // Template tokens are replaced once, before the recipient loop. The grant and deny
                // link tokens are then filled per recipient from the saved _body copy.
                e_AdminNotification.ReplaceMessageTokens(true);
                string _body = e_AdminNotification.Body;

                // add tokens for confirm/deny links
                NameValueCollection tokens = new NameValueCollection();
                tokens.Add("%%LINK_GRANT_ACCESS%%", "");
                tokens.Add("%%LINK_DENY_ACCESS%%", "");

                // loop through each email address and send out approval request
                foreach (string _email in _adminEmailList)
                {
                    // Each approver gets links that embed their own address (AE). The grant link
                    // and the deny link differ only in IGA, which is Yes for grant and No for
                    // deny.
                    string _grantAccessURL = constructRegistrationProcessURL(_user.UserID, userDetail.VerificationCode, _email, enCETriState.Yes, enCETriState.Yes);
                    string _denyAccessURL = constructRegistrationProcessURL(_user.UserID, userDetail.VerificationCode, _email, enCETriState.No, enCETriState.Yes);
                    tokens["%%LINK_GRANT_ACCESS%%"] = _grantAccessURL;
                    tokens["%%LINK_DENY_ACCESS%%"] = _denyAccessURL;
                    // Replacing from the saved _body rather than the current Body keeps one
                    // recipient's links out of the next recipient's message.
                    e_AdminNotification.Body = CUtils.ReplaceToks(_body, tokens);
                    // Sending is wrapped per recipient, so a failing address is logged and the
                    // loop goes on to the next approver.
                    try
                    {
                        e_AdminNotification.ToEmail = _email;
                        e_AdminNotification.SendApplicationEmail();
                    }
                    catch (Exception ex)
                    {
                        CUtils.Log(ex);
                    }
                }
            }

            _ret.Data = true;
        }
        catch (Exception ex)
        {
            this.ConfigureExceptionResult(ex, _ret, true, true);
        }

        return _ret;
    }

    /// <summary>
    /// Builds the absolute ProcessRegistration URL of the Project10 module with five query items:
    /// RUID holds the user ID, VC the verification code, IGA and IUA the integer values of the two
    /// tri-state enums, and AE the approver email. For example, user 42 with grant Yes gets RUID
    /// 42, the stored code, and the integer of enCETriState.Yes in both IGA and IUA.
    /// </summary>
    private string constructRegistrationProcessURL(int userID, string verificationCode, string adminEmail, enCETriState isGrantAccess, enCETriState isUserActivation)
    {
        string _url = CUtils.GetAbsoluteURL(CUtils.ConstructModuleURL(enCEModule.Project10, null, "ProcessRegistration"));

        _url = CUtils.AppendQueryStringItem(_url, "RUID", userID.ToString());
        _url = CUtils.AppendQueryStringItem(_url, "VC", verificationCode);
        _url = CUtils.AppendQueryStringItem(_url, "IGA", ((int)isGrantAccess).ToString());
        _url = CUtils.AppendQueryStringItem(_url, "IUA", ((int)isUserActivation).ToString());
        // The address is URL-encoded here before AppendQueryStringItem is called, so characters
        // such as '@' and '+' are escaped in the AE value.
        _url = CUtils.AppendQueryStringItem(_url, "AE", CUtils.URLEncode(adminEmail));

        return _url;
    }


    /// <summary>
    /// Builds a sign-off block with the application name and a contact line. The text is assembled
    /// around the TOKEN_CONTACT_US_EMAIL placeholder and optionally HTML-encoded, and the
    /// placeholder is substituted only after that, so the substituted value is never passed through
    /// the encoder.
    /// </summary>
    private string getEmailSignoffText(bool isHTML, string email)
    {
        StringBuilder _ret = new StringBuilder();

        // Only an empty string falls back to CAppManager.ContactUsEmail. A null email is not
        // replaced here.
        if (email == "")
        {
            email = CAppManager.ContactUsEmail;
        }

        // set email sign off
        _ret.AppendLine("");
        _ret.AppendLine("From,");
        _ret.AppendLine(string.Format("{0} Team", CAppManager.AppName));
        _ret.AppendLine("");
        _ret.AppendLine("Please feel free to forward any questions or comments to TOKEN_CONTACT_US_EMAIL");

        string _ret2 = _ret.ToString();

        if (isHTML)
        {
            _ret2 = CUtils.HtmlEncode(_ret2, true);
        }

        // Replace runs on the already-encoded text. The placeholder contains only letters and
        // underscores, so encoding leaves it intact for this substitution.
        _ret2 = _ret2.Replace("TOKEN_CONTACT_US_EMAIL",
            (isHTML ? email : string.Format("<a href='mailto: {0}'>{0}</a>", email))
        );

        return _ret2;
    }

    /// <summary>
    /// Lets a signed-in caller process a registration without the emailed link. It reads the stored
    /// verification code for UserID and passes it straight to ProcessRegistrationRequest, together
    /// with MyUser.Email.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ForceProcessRegistrationRequest(int UserID, enCETriState IsGrantAccess, enCETriState IsUserActivation)
    {
        CServiceResult _ret = GetServiceResult();

        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        // get user's verification code (force api call)
        CEUserDetail1010 _detail = CSCUserDetail1010.Instance().GetByPrimaryKey(UserID);

        // When no detail record exists, the code passed on is null. ProcessRegistrationRequest
        // then fails its check because the user has no detail, and returns the "invalid or
        // previously processed" response.
        return ProcessRegistrationRequest(UserID, (_detail == null ? null : _detail.VerificationCode), IsGrantAccess, IsUserActivation, MyUser.Email);
    }

    /// <summary>
    /// Applies an approver's grant or deny decision to a pending registration. The user is
    /// reloaded, converted to CUserItem1010, given its detail and country records, and changed only
    /// if the supplied code equals the stored VerificationCode. Grant unlocks the user and sets
    /// Approved. Deny marks the user deleted and locked and sets Rejected. The user then receives a
    /// granted or denied email from a template, and Data is a CRegistrationProcessResult1010
    /// describing the outcome.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProcessRegistrationRequest(int UserID, string VerificationCode, enCETriState IsGrantAccess, enCETriState IsUserActivation, string AdminEmail = null)
    {
        CServiceResult _ret = GetServiceResult(false);

        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {
            CRegistrationProcessResult1010 _response = new CRegistrationProcessResult1010()
            {
                Success = false
            };

            CUserItem1010 _user = null;
            if (UserID != 0)
            {
                CEUser user = ProjectHandler.UserManager.UserByID(UserID, true);
                if (user != null)
                {
                    // The CEUser is serialized and deserialized as CUserItem1010. This copies its
                    // serialized properties into a type that can also carry UserDetail and
                    // UserCountries.
                    _user = DeserializeParam<CUserItem1010>(SerializeJSON(user));
                }
            }

            if (_user != null && _user.UserID != 0)
            {
                _user.UserDetail = CSCUserDetail1010.Instance().GetByPrimaryKey(UserID);
                _user.UserCountries = CSCUserCountry1010.Instance().GetByForeignKey(UserID);
            }

            // A null code becomes an empty string, so Equals can be called on it below.
            VerificationCode = CLibraryUtils.ForceString(VerificationCode);
            // Any value other than Yes, including NoSelection, is treated as a decline, both in
            // this label and in the branch below that deletes the account.
            string _userActivationType = (IsGrantAccess == enCETriState.Yes ? "approved" : "declined");

            // check user access code
            if (_user != null && _user.UserID != 0
                && _user.UserDetail != null && _user.UserDetail.UserID != 0
                && VerificationCode.Equals(_user.UserDetail.VerificationCode, StringComparison.InvariantCulture)
            )
            {
                // The code is accepted only with an exact, case-sensitive InvariantCulture match.
                // Clearing it before the save makes the links single-use: after this request, any
                // later click on the grant or deny link compares against null and falls into the
                // "previously processed" branch.
                _user.UserDetail.VerificationCode = null;

                // grant/confirm user access
                if (IsGrantAccess == enCETriState.Yes)
                {
                    _user.IsLocked = false;
                    _user.UserDetail.AccountStatusID = (int)enAccountStatus.Approved;
                }
                else
                {
                    // delete user account
                    _user.IsDeleted = true;
                    _user.IsLocked = true;
                    _user.UserDetail.AccountStatusID = (int)enAccountStatus.Rejected;
                }

                // The audit label records which decision was taken, for example "Process
                // Registration - approved".
                _user = (CUserItem1010)ProjectHandler.UserManager.Save(_user, "Process Registration - " + _userActivationType, true);

                // construct email parameters for notification of user grant access
                _response.Success = true;
                _response.Email = _user.Email;
                _response.Message = "";

                CEmailDetail e_User =
                     ProjectHandler.EmailPopulateDetailFromTemplate(
                         (IsGrantAccess == enCETriState.Yes ? "TemplateEmailRegistrationGeneralGranted.html" : "TemplateEmailRegistrationGeneralDenied.html")
                         , null
                         , null
                         , false
                     );

                // set approval status email
                e_User.ToEmail = _user.Email;
                e_User.Subject = string.Format("Registration Request - {0}", (IsGrantAccess == enCETriState.Yes ? "Granted" : "Denied"));

                e_User.AddToken("%%USERNAME%%", _user.Username, true);
                e_User.AddToken("%%FIRST_NAME%%", _user.FirstName, true);
                e_User.AddToken("%%LAST_NAME%%", _user.LastName, true);
                e_User.AddToken("%%PLATFORM_NAME%%", Project1010.CProjectHandler1010.PlatformName, true);

                // The decision is already saved. An email failure here changes only the returned
                // Message, and Success stays true.
                try
                {
                    //  set dynamic tokens and send e-mail        
                    e_User.ReplaceMessageTokens(true);
                    e_User.SendApplicationEmail();

                    _response.Message = string.Format("The user ({0}) has been {1} access and a follow up e-mail has been sent to the user.", _user.Email, _userActivationType);
                }
                catch (Exception ex)
                {
                    CUtils.Log(ex);
                    _response.Message = string.Format("The user ({0}) has been {1} access, however unable to send a confirmation e-mail to the user due to an unexpected error.", _user.Email, _userActivationType);
                }

            }
            else
            {
                _response.Success = false;
                // A wrong code, an unknown user, a missing detail record and an already-processed
                // request all give this same message with Success false.
                _response.Message = "The link specified is either invalid or the user registration was previously processed.";
            }

            _ret.Data = _response;
        }
        catch (Exception ex)
        {
            // update result error
            this.ConfigureExceptionResult(ex, _ret);
        }

        return _ret;
    }

    /// <summary>
    /// Imports users from the first worksheet of an Excel file previously uploaded to the caller's
    /// folder. Column A holds the first name, B the last name and C the email. Rows are read from
    /// the very first row until column A is blank, with no header row skipped. Rows with an invalid
    /// name or email are dropped, or end the scan on a test run. Duplicate emails in the file abort
    /// the import, and emails already in the database are filtered out. Only a non-test run creates
    /// accounts. Data is the remaining list in both cases, and an empty array when the file does
    /// not exist.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UploadListUsers(String UploadFileName, bool IsTestRun)
    {
        CServiceResult _ret = GetServiceResult(true);

        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {
            List<CEUser> _list = new List<CEUser>();

            // Path.GetFileName strips any directory part from UploadFileName, so the file is
            // always looked for directly inside the folder named after AuthUserID. For example,
            // "x/../list.xlsx" resolves to the base path, then the user ID, then "/list.xlsx".
            string _filePath = String.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, this.AuthUserID, Path.GetFileName(UploadFileName));

            if (File.Exists(_filePath))
            {
                CExcel _excel = new CExcel(_filePath);
                SpreadsheetGear.IWorksheet _ws = _excel.GetWorksheetByIndex(0);

                // row read index
                int _rowReadIndex = 0;

                // use initial column name as numbered item pivot
                string _userPivotColumnText = CLibraryUtils.ForceString(_ws.Cells[_rowReadIndex, 0].Text).Trim();

                // loop while number is valid (not null or empty)
                while (_userPivotColumnText != "")
                {
                    CEUser _user = new CEUser();

                    // The trimmed text of column A is both the loop's stop condition and the
                    // user's first name.
                    _user.FirstName = _userPivotColumnText.Trim();
                    _user.LastName = CLibraryUtils.ForceString(_ws.Cells[_rowReadIndex, 1].Text).Trim();
                    _user.Email = CLibraryUtils.ForceString(_ws.Cells[_rowReadIndex, 2].Text).Trim();

                    // A failed name check skips the email check. Either failure marks the row
                    // invalid, and the reason is not recorded.
                    bool _isValidUser = true;

                    // validate user name
                    try
                    {
                        CSecurity.ValidateName(_user.FirstName, "First Name");
                        CSecurity.ValidateName(_user.LastName, "Last Name");
                    }
                    catch (Exception)
                    {
                        _isValidUser = false;
                    }

                    // validate e-mail address
                    try
                    {
                        if (_isValidUser)
                        {
                            CSecurity.ValidateEmail(_user.Email, "Email");
                        }
                    }
                    catch (Exception)
                    {
                        _isValidUser = false;
                    }

                    // add user
                    if (_isValidUser)
                    {
                        // On a real run, invalid rows are skipped and reading goes on. On a test
                        // run the scan stops at the first invalid row, so the returned list shows
                        // how far the file is valid. For example, valid, invalid, valid rows give
                        // two users on a real run and one on a test run.
                        _list.Add(_user);
                    }
                    else if (IsTestRun)
                    {
                        // test run return first invalid user
                        break;
                    }

                    // move to next row
                    _rowReadIndex++;

                    // update namber column pivot column for while check
                    _userPivotColumnText = CLibraryUtils.ForceString(_ws.Cells[_rowReadIndex, 0].Text).Trim();
                }

                // check for duplicated rows
                if (_list.Select(o => (o.Email.ToLower())).Distinct().Count() != _list.Count)
                {
                    throw new CRequestValidationEx("One or more email address is duplicated; require unique email addresses for the user list.");
                }

                // Every user is fetched, ordered by email, and compared in memory against each
                // imported row, so the work grows with both the file size and the user table.
                CEUsers _existingUsers = ProjectHandler.UserManager.UserByForeignKey(
                    0
                    , null
                    , null
                    , enColUser.Email
                    , true
                );

                if (_existingUsers == null)
                {
                    _existingUsers = new CEUsers();
                }

                // remove existing users in db
                {
                    List<CEUser> _filterList = new List<CEUser>();
                    foreach (CEUser _importUser in _list)
                    {
                        bool _isExist = false;
                        foreach (CEUser _existingUser in _existingUsers)
                        {
                            if (_importUser.Email.Equals(_existingUser.Email, StringComparison.InvariantCultureIgnoreCase))
                            {
                                _isExist = true;
                                break;
                            }
                        }

                        if (!_isExist)
                        {
                            _filterList.Add(_importUser);
                        }
                    }

                    _list = _filterList;
                }

                // save new users not duplicated
                {
                    if (!IsTestRun)
                    {
                        foreach (CEUser _user in _list)
                        {
                            // A fresh entity is built rather than the parsed row being saved, so
                            // only the name and email come from the file.
                            CEUser _newUser = new CEUser();
                            _newUser.FirstName = _user.FirstName;
                            _newUser.LastName = _user.LastName;
                            _newUser.Email = _user.Email;
                            //  create username, password and verify code for activation and login
                            _newUser.Username = _newUser.Email;
                            _newUser.PasswordEncrypted = CUtils.Encrypt(Guid.NewGuid().ToString());
                            _newUser.IsDeleted = false;
                            _newUser.IsLocked = false;
                            CEUserRoles _roles = new CEUserRoles();
                            // Imported users get RoleID 2 only. This differs from
                            // self-registration, which forces RoleID 3.
                            _roles.Add(new CEUserRole() { RoleID = 2 }); // assume user role
                            _newUser.UserRoles = _roles.ToArray();

                            // The user must be saved first, because its generated UserID keys the
                            // detail record created next.
                            _newUser = ProjectHandler.UserManager.Save(_newUser, "preapproved user", true);

                            CEUserDetail1010 _newUserDetail = new CEUserDetail1010();
                            _newUserDetail.UserID = _newUser.UserID;
                            // The detail uses the literal status 1 and is saved straight away, so
                            // these users do not go through the verification-code approval flow
                            // used by RegisterUser.
                            _newUserDetail.AccountStatusID = 1; //account status active
                            _newUserDetail = CSCUserDetail1010.Instance().Save(CAppManager.AppSettings, _newUserDetail, "preapproved user detail");
                        }
                    }

                    _excel.CloseWorkbook();
                }
            }

            // On a test run, this lists the valid, non-duplicate rows that do not yet exist and
            // would be created.
            _ret.Data = _list.ToArray();
        }
        catch (Exception ex)
        {
            // update result error
            this.ConfigureExceptionResult(ex, _ret);
        }

        return _ret;
    }

    #endregion

    #region 1010 Instances - Load Things below as needed

    /// <summary>
    /// Returns every country to users who hold role 1 or -1000. Everyone else gets only the
    /// countries assigned to them in CSCUserCountry1010, each looked up with its own
    /// GetByPrimaryKey call. A non-admin with no assignments gets an empty list.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetUserCountryList()
    {
        CServiceResult _ret = GetServiceResult();

        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {
            int _userID = CUtils.GetUser().AuthUserID;

            CServiceDataEnumerable _returnValue = new CServiceDataEnumerable();
            CECountry1010s _list = new CECountry1010s();


            CEUserRoles _userRoles = CSCUserRole.Instance().GetByForeignKey(_userID, 0, 0);
            bool isAdminUser = false;
            foreach (CEUserRole role in _userRoles)
            {
                // admin or super user role
                if (role.RoleID == 1 || role.RoleID == -1000)
                {
                    // The loop keeps scanning after a match. The result depends only on whether
                    // any role matches.
                    isAdminUser = true;
                }
            }

            // Admins bypass the assignment table completely, so a country added later appears for
            // them without any per-user setup.
            if (isAdminUser)
            {
                _list = CSCCountry1010.Instance().GetAll();
            }
            else
            {
                CEUserCountry1010s list = CSCUserCountry1010.Instance().GetByForeignKey(_userID, 0);

                foreach (CEUserCountry1010 _userCountry in list)
                {
                    _list.Add(CSCCountry1010.Instance().GetByPrimaryKey(_userCountry.CountryID));
                }
            }

            _returnValue.SetValue(_list);
            _ret.Data = _returnValue;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _ret);
        }

        return _ret;
    }

    /// <summary>
    /// Returns paged user summaries from CSCProject1010. For each returned row it then fills
    /// AditionalCountriesNames with the names of the user's assigned countries, leaving out their
    /// UserCountryID. This costs one extra country query per user, so a large page size multiplies
    /// the database calls.
    /// </summary>
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    [WebMethod(EnableSession = true)]
    public CServiceResult UserGetByForeignKeyFilter(
          CWebMethodRequest MethodRequest
        , int IsDeleted = 0
        , string Username = null
        , string Email = null

        , int RequestAccessForCountry = -1
        , int ExportAprovalForCountry = -1
        , int BDUsersForCountry = -1

        , enColCUserSummary1010 SortColumn = enColCUserSummary1010.None
        , bool SortAscending = true
        , int PageSize = 0
        , int PageNum = 0

        // added to support User Country Filter
        , int UserCountryFilter = 0
        , string SearchTerm = null
    )
    {
        CServiceResult _ret = GetServiceResult(MethodRequest, MethodBase.GetCurrentMethod());
        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {
            CServiceDataEnumerable _set = new CServiceDataEnumerable();
            CUserSummary1010s list = null;

            //  retrieve list
            list =
                CSCProject1010.Instance().UserGetByForeignKeyFilter(
                    IsDeleted
                    , Username
                    , Email
                    , RequestAccessForCountry
                    , ExportAprovalForCountry
                    , BDUsersForCountry

                    , SortColumn
                    , SortAscending
                    , PageSize
                    , PageNum

                    , UserCountryFilter
                    , SearchTerm
                );

            //  process custom data
            foreach (CUserSummary1010 _user in list)
            {
                List<string> _additionalCountryNames = new List<string>();
                // The lookup passes 0 as its second filter and reads every assigned country of
                // this user.
                CEUserCountry1010s userCountries = CSCUserCountry1010.Instance().GetByForeignKey(_user.UserID, 0);
                foreach (CEUserCountry1010 ucountry in userCountries)
                {
                    // add checking for default counry, skip if "ucountry" matches user default country
                    if (ucountry.CountryID != _user.UserCountryID)
                    {
                        // Example: a user whose UserCountryID is 3 and who is assigned countries 3
                        // and 8 gets only country 8's name.
                        _additionalCountryNames.Add(ucountry.CountryIDName);
                    }
                }
                _user.AditionalCountriesNames = _additionalCountryNames;
            }

            if (list == null)
            {
                list = new CUserSummary1010s();
            }

            //  set returned result set
            _set.SetValue(list);
            _ret.Data = _set;
        }
        catch (Exception ex)
        {
            this.ConfigureExceptionResult(ex, _ret);
        }

        return _ret;
    }

    /// <summary>
    /// Returns the caller's Institution text from their detail record as a string. A missing record
    /// and a null field both give an empty string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetUserInstitution()
    {
        CServiceResult _serviceResult = GetServiceResult();
        if (IsServiceResultError(_serviceResult))
        {
            return _serviceResult;
        }

        try
        {
            CEUserDetail1010 _list = CSCUserDetail1010.Instance().GetByPrimaryKey(AuthUserID);
            if (_list == null)
            {
                _list = new CEUserDetail1010();
            }

            _serviceResult.Data = CLibraryUtils.ForceString(_list.Institution);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _serviceResult);
        }

        return _serviceResult;
    }

    /// <summary>
    /// A missing row returns a new empty CEInstitutionType1010 instead of null, so a caller has to
    /// check the ID, not null, to tell that nothing was found.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult InstitutionTypeGetByPrimaryKey(int InstitutionTypeID, bool DeepLoad)
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            CEInstitutionType1010 _returnData = CSCInstitutionType1010.Instance().GetByPrimaryKey(InstitutionTypeID, DeepLoad);

            if (_returnData == null)
            {
                _returnData = new CEInstitutionType1010();
            }

            _returnValue.Data = _returnData;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Sort column, direction and paging values are forwarded unchanged, and a null list becomes an
    /// empty one before it is wrapped.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult InstitutionTypeGetByForeignKey(
  enColInstitutionType1010 SortColumn = enColInstitutionType1010.None
, bool SortAscending = true
, int PageSize = 0
, int PageNum = 0
    )
    {
        CServiceResult _returnValue = GetServiceResult(false);

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            CServiceDataEnumerable _returnData = new CServiceDataEnumerable();
            CEInstitutionType1010s list = new CEInstitutionType1010s();

            list = CSCInstitutionType1010.Instance().GetByForeignKey(
                  SortColumn
                , SortAscending
                , PageSize
                , PageNum
            );

            if (list == null)
            {
                list = new CEInstitutionType1010s();
            }

            _returnData.SetValue(list);
            _returnValue.Data = _returnData;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// The JSON-bound parameter is cast explicitly to the entity type before saving. Data is
    /// whatever Save returns, and DeepSave is forwarded.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult InstitutionTypeSave(CEInstitutionType1010_JSON InstitutionType, bool DeepSave)
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            //  save
            _returnValue.Data = CSCInstitutionType1010.Instance().Save(CAppManager.AppSettings, (CEInstitutionType1010)InstitutionType, "save", DeepSave);

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Deletes the institution types whose IDs are listed, matching the IDs against GetAll rather
    /// than loading each one. IDs that match nothing are ignored. If an ID is listed twice, its
    /// entity is added to removeList twice.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult InstitutionTypeDelete(List<int> InstitutionTypeIDs)
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            //  get all
            CEInstitutionType1010s list = CSCInstitutionType1010.Instance().GetAll();
            CEInstitutionType1010s removeList = new CEInstitutionType1010s();

            // A null ID list becomes empty, so Delete is still called, with an empty removeList.
            if (InstitutionTypeIDs == null)
            {
                InstitutionTypeIDs = new List<int>();
            }

            foreach (int _loadInstitutionTypeID in InstitutionTypeIDs)
            {
                foreach (CEInstitutionType1010 _institutionType in list)
                {
                    if (_loadInstitutionTypeID == _institutionType.InstitutionTypeID)
                    {
                        removeList.Add(_institutionType);
                    }
                }
            }

            try
            {
                CSCInstitutionType1010.Instance().Delete(CAppManager.AppSettings, removeList);
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException from Delete becomes a CRequestValidationEx with the
                // same message and the original as inner exception, so it reaches the client as a
                // validation error. Any other exception is rethrown unchanged to the outer catch.
                throw new CRequestValidationEx(ex.Message, ex);
            }
            catch (Exception)
            {
                throw;
            }
            _returnValue.Data = true;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Follows the same not-found rule as InstitutionTypeGetByPrimaryKey: an empty CEFunction1010
    /// is returned instead of null.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult FunctionGetByPrimaryKey(int FunctionID, bool DeepLoad)
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            //  get one row
            CEFunction1010 _returnData = CSCFunction1010.Instance().GetByPrimaryKey(FunctionID, DeepLoad);

            if (_returnData == null)
            {
                _returnData = new CEFunction1010();
            }

            _returnValue.Data = _returnData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Forwards sorting and paging unchanged, and replaces a null list with an empty one.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult FunctionGetByForeignKey(
  enColFunction1010 SortColumn = enColFunction1010.None
, bool SortAscending = true
, int PageSize = 0
, int PageNum = 0
    )
    {
        CServiceResult _returnValue = GetServiceResult(false);

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            CServiceDataEnumerable _returnData = new CServiceDataEnumerable();
            CEFunction1010s list = new CEFunction1010s();

            //  retrieve list
            list = CSCFunction1010.Instance().GetByForeignKey(
                SortColumn
                , SortAscending
                , PageSize
                , PageNum
            );

            if (list == null)
            {
                list = new CEFunction1010s();
            }

            _returnData.SetValue(list);
            _returnValue.Data = _returnData;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// The JSON-bound parameter is cast explicitly to the entity type, and Data is the value Save
    /// returns.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult FunctionSave(CEFunction1010_JSON Function, bool DeepSave)
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            //  save
            _returnValue.Data = CSCFunction1010.Instance().Save(CAppManager.AppSettings, (CEFunction1010)Function, "save", DeepSave);

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Uses the same matching and error mapping as InstitutionTypeDelete: IDs are resolved against
    /// GetAll, unknown IDs are ignored, and an InvalidOperationException becomes a validation
    /// error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult FunctionDelete(List<int> FunctionIDs)
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            //  get all
            CEFunction1010s list = CSCFunction1010.Instance().GetAll();
            CEFunction1010s removeList = new CEFunction1010s();

            if (FunctionIDs == null)
            {
                FunctionIDs = new List<int>();
            }

            foreach (int _loadFunctionID in FunctionIDs)
            {
                foreach (CEFunction1010 _function in list)
                {
                    if (_loadFunctionID == _function.FunctionID)
                    {
                        removeList.Add(_function);
                    }
                }
            }

            try
            {
                CSCFunction1010.Instance().Delete(CAppManager.AppSettings, removeList);
            }
            catch (InvalidOperationException ex)
            {
                throw new CRequestValidationEx(ex.Message, ex);
            }
            catch (Exception)
            {
                throw;
            }
            _returnValue.Data = true;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// CountryID defaults to 0. When no row is found, the method returns an empty CECountry1010
    /// instead of null.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryGetByPrimaryKey(
  int CountryID = 0
, bool DeepLoad = false
    )
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            //  get one row
            CECountry1010 _returnData = 
                CSCCountry1010.Instance().GetByPrimaryKey(CountryID, DeepLoad);

            if (_returnData == null)
            {
                _returnData = new CECountry1010();
            }

            _returnValue.Data = _returnData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Returns countries filtered by name, currency and IsFilterUserCountry, with sorting and
    /// paging.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryGetByForeignKey(
                  string Name = null
                , int CurrencyID = 0
      ,int IsFilterUserCountry = -1

    , enColCountry1010 SortColumn = enColCountry1010.None
, bool SortAscending = true
, int PageSize = 0
, int PageNum = 0
    )
    {
        CServiceResult _returnValue = GetServiceResult(false);

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            CServiceDataEnumerable _returnData = new CServiceDataEnumerable();
            // The client method takes CurrencyID before Name, the reverse of this method's
            // parameter order, so the arguments below are swapped on purpose to line up.
            CECountry1010s list = new CECountry1010s();
            
            //  retrieve list
            list = CSCCountry1010.Instance().GetByForeignKey(
                CurrencyID
                , Name
                , IsFilterUserCountry
              , SortColumn
			  , SortAscending
			  , PageSize
			  , PageNum
                );

            if (list == null)
            {
                list = new CECountry1010s();
            }

            _returnData.SetValue(list);
            _returnValue.Data = _returnData;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Saves a country posted as JSON after checking that its name is not used by another country.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountrySave(
                  string Item
, bool DeepSave = false
    )
    {
        CServiceResult _return = GetServiceResult();

        if (IsServiceResultError(_return))
        {
            return _return;
        }

        try
        {
            CECountry1010 _country = DeserializeParam<CECountry1010>(Item);

            // check to be sure name is unique
            CECountry1010s _list = CSCCountry1010.Instance().GetByForeignKey(0, _country.Name, -1);
            // Any returned country with a different ID is a conflict. For example, saving a new
            // country (ID 0) named "X" while country 7 is named "X" is rejected, but re-saving
            // country 7 with its own name passes.
            if (_list != null && _list.Any(o => o.CountryID != _country.CountryID))
            {
                throw new CRequestValidationEx("The specified name already exists. The country name must be unique.");
            }

            _return.Data =
                CSCCountry1010.Instance().Save(
                    CAppManager.AppSettings
                    , _country
                    , "save"
                    , DeepSave
                );
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _return);
        }

        return _return;
    }

    /// <summary>
    /// Uses the same matching and error mapping as the other delete methods: IDs are resolved
    /// against GetAll, unknown IDs are ignored, and an InvalidOperationException becomes a
    /// validation error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryDelete(List<int> CountryIDs)
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            //  get all
            CECountry1010s list = CSCCountry1010.Instance().GetAll();
            CECountry1010s removeList = new CECountry1010s();

            if (CountryIDs == null)
            {
                CountryIDs = new List<int>();
            }

            foreach (int _loadCountryID in CountryIDs)
            {
                foreach (CECountry1010 _country in list)
                {
                    if (_loadCountryID == _country.CountryID)
                    {
                        removeList.Add(_country);
                    }
                }
            }

            try
            {
                CSCCountry1010.Instance().Delete(CAppManager.AppSettings, removeList);
            }
            catch (InvalidOperationException ex)
            {
                throw new CRequestValidationEx(ex.Message, ex);
            }
            catch (Exception)
            {
                throw;
            }
            _returnValue.Data = true;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Returns the product types for a country, read from the cache under a per-country key when
    /// IsCached is true. On a cache miss, or when IsCached is false, the list is queried with the
    /// remaining arguments fixed and then written back to the cache.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryProductTypeFilterActive(
        int CountryID = 0
      , bool IsCached = true
    )
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            CServiceDataEnumerable _returnData = new CServiceDataEnumerable();
            CECountryProductType1010s list = null;

            // The key is derived from CountryID only, so every caller asking for the same country
            // shares one cached list.
            string _cacheKey = CECountry1010.ConstructCountryProductTypeActiveCacheKey(CountryID);

            IsCached = IsCached || (IsCached && CountryID != 0);
            if (IsCached)
            {
                // The as-cast gives null both on a miss and when the cached item has another type,
                // and either case falls through to a fresh query.
                list = CCacheManager.GetCacheItem(_cacheKey) as CECountryProductType1010s;
            }

            if (list == null)
            {
                //  retrieve list
                list = CSCCountryProductType1010.Instance().GetByForeignKey(
                    CountryID
                    , 0
                    , 1
                    , enColCountryProductType1010.None
                    , true
                    , 0
                    , 0
                );

                if (list == null)
                {
                    list = new CECountryProductType1010s();
                }

                // The list is cached even when it is empty or when IsCached was false, so a later
                // cached call for this country reuses it without querying.
                CCacheManager.SetAbsoluteCacheItem(_cacheKey, list);
            }

            _returnData.SetValue(list);
            _returnValue.Data = _returnData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    #region 1010

    /// <summary>
    /// Forwards search and paging to CSCProject1010.ReagentCountrySummary and casts the result with
    /// as. A null result, or one of a different type, becomes an empty summary list instead of an
    /// error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ReagentCountrySummaryList(
          string Search = null
        , int ReagentID = 0
        , int CountryID = 0
        , string ImportID = null
        , int IsNameSearch = -1

        , enColReagentCountrySummary1010 SortColumn = enColReagentCountrySummary1010.None
        , bool SortAscending = true
        , int PageSize = 0
        , int PageNum = 0
    )
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            CServiceDataEnumerable _returnData = new CServiceDataEnumerable();
            CReagentCountrySummary1010s _results = new CReagentCountrySummary1010s();

            _results =
                CSCProject1010.Instance().ReagentCountrySummary(
                    ReagentID
                    , CountryID
                    , Search
                    , ImportID
                    , IsNameSearch

                    , SortColumn
                    , SortAscending
                    , PageSize
                    , PageNum
                ) as CReagentCountrySummary1010s;

            if (_results == null)
            {
                _results = new CReagentCountrySummary1010s();
            }

            _returnData.SetValue(_results);
            _returnValue.Data = _returnData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Returns liquid panel reagent prices for one country.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult LiquidPanelReagentPrices(int CountryID)
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            CServiceDataEnumerable _returnData = new CServiceDataEnumerable();
            CReagentPrice1010s list = null;

            // CountryID 0 returns an empty list without calling the handler. Any other ID uses the
            // static handler method with false as its second argument.
            if (CountryID != 0)
            {
                list = Project1010.CProjectHandler1010.LiquidPanelReagentPrices(CountryID, false);
            }

            if (list == null)
            {
                list = new CReagentPrice1010s();
            }

            _returnData.SetValue(list);
            _returnValue.Data = _returnData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Lists the caller's scenarios. The user filter is always AuthUserID, so this method cannot
    /// return another user's list. SortColumn is a plain int here and is forwarded as is.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelScenarioGetByForeignKey(
        short ShareTypeID = 1
      , int IsDefault = -1
      , string ModelID = null
      , int CountryID = 0

      , int IsIncludeAllScenarios = -1
      , string Search = null
      , int IsUserScenarioNameSearch = -1

      , int SortColumn = (int)enColModelScenario.None
      , bool SortAscending = true
      , int PageSize = 0
      , int PageNum = 0
    )
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            CServiceDataEnumerable _returnData = new CServiceDataEnumerable();
            CModelScenario1010s list = null;

            //  retrieve list
            list =
                CSCProject1010.Instance().ModelScenarioGetByForeignKeyFilter(
                    ShareTypeID
                  , AuthUserID
                  , IsDefault
                  , ModelID
                  , CountryID

                  , IsIncludeAllScenarios
                  , Search
                  , IsUserScenarioNameSearch
                  , SortColumn
                  , SortAscending
                  , PageSize
                  , PageNum
                );

            if (list == null)
            {
                list = new CModelScenario1010s();
            }

            _returnData.SetValue(list);
            _returnValue.Data = _returnData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Loader for a scenario and, on request, its related records. The base CEModelScenario is
    /// turned into a CModelScenarioDetail1010 by a JSON round trip, which copies the serialized
    /// properties, and a missing scenario becomes a default object. DeepLoad adds the details
    /// record, the scenario reagents and, when the detail has a non-zero CountryID, that country's
    /// liquid panel prices. IsLoadLookups adds candidate reagents filtered by ScenarioID. Detail,
    /// ScenarioReagents and LookupReagents are never left null when their flag applied, so callers
    /// can read them without checks.
    /// </summary>
    public static CModelScenarioDetail1010 ModelScenarioByID(
        int ScenarioID = 0
        , bool DeepLoad = false
        , bool IsLoadLookups = false
        )
    {
        CEModelScenario _model = CSCModelScenario.Instance().GetByPrimaryKey(ScenarioID, DeepLoad);
        if (_model == null)
        {
            _model = new CEModelScenario();
        }

        // The serialize-then-deserialize step is the only path from the stored entity to the
        // richer detail type. A property that does not survive JSON serialization is not carried
        // over.
        CModelScenarioDetail1010 _ret = CEntitiesRenderer.DeserializeJSON<CModelScenarioDetail1010>(CEntitiesRenderer.SerializeJSON(_model));
        if (_ret == null)
        {
            _ret = new CModelScenarioDetail1010();
        }

        if (DeepLoad)
        {
            // For ScenarioID 0 the lookups are skipped, but empty Detail and ScenarioReagents
            // objects are still supplied below.
            if (ScenarioID != 0)
            {
                _ret.Detail = CSCModelScenarioDetails1010.Instance().GetByPrimaryKey(ScenarioID);
                _ret.ScenarioReagents = CSCModelScenarioReagent1010.Instance().GetByForeignKey(ScenarioID);
            }

            if (_ret.Detail == null)
            {
                _ret.Detail = new CEModelScenarioDetails1010();
            }

            if (_ret.ScenarioReagents == null)
            {
                _ret.ScenarioReagents = new CEModelScenarioReagent1010s();
            }

            // Example: a Detail.CountryID of null or 0 leaves ModelLiquidPanelReagents unset, and
            // 12 loads the prices for country 12.
            if (CLibraryUtils.ForceInt(_ret.Detail.CountryID) != 0)
            {
                _ret.ModelLiquidPanelReagents = Project1010.CProjectHandler1010.LiquidPanelReagentPrices(_ret.Detail.CountryID.Value, false);
            }
        }

        // Lookups need a real ScenarioID. For ScenarioID 0, LookupReagents is left as the
        // deserialized value, even when IsLoadLookups is true.
        if (IsLoadLookups && ScenarioID != 0)
        {
            _ret.LookupReagents = CSCReagent1010.Instance().GetByForeignKey(
                null, null, null, ScenarioID, enColReagent1010.None, true, 0, 0
            );
            if (_ret.LookupReagents == null)
            {
                _ret.LookupReagents = new CEReagent1010s();
            }
        }

        return _ret;
    }

    /// <summary>
    /// Thin web wrapper around ModelScenarioByID. An error from any of its lookups comes back
    /// through ConfigureExceptionResult.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelScenarioGetByPrimaryKey(
        int ScenarioID = 0
        , bool DeepLoad = false
        , bool IsLoadLookups = false
        )
    {
        CServiceResult _ret = GetServiceResult();

        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {
            _ret.Data = ModelScenarioByID(ScenarioID, DeepLoad, IsLoadLookups);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _ret);
        }

        return _ret;
    }

    /// <summary>
    /// Saves a scenario posted as JSON and returns it reloaded through ModelScenarioByID. A new
    /// scenario without an owner is assigned to the caller, ShareTypeID 0 becomes 1, and a deep
    /// save happens when either the item's DeepSaveReferences flag or the DeepSave argument is set.
    /// Setting IsScenarioCountryDefault requires CanEditCountryDefault for the caller, and the
    /// caller's own scenarios must not share a name with another of their scenarios. On a deep
    /// save, reagent rows are matched to ReagentIDs by name through a temporary import table, and
    /// rows that cannot be matched are dropped before saving.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelScenarioSave(string Item, bool DeepSave = false, bool? IsScenarioCountryDefault = null)
    {
        CServiceResult _ret = GetServiceResult();

        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {
            CModelScenarioDetail1010 _scenario = DeserializeParam<CModelScenarioDetail1010>(Item);
            CEImportTempDetail1010s _itemTempDetails = null;
            string _importID = null;

            // Only a brand-new scenario with UserID 0 is claimed for the caller. An existing
            // scenario keeps its owner, and a new one may name another owner.
            if (_scenario.ScenarioID == 0 && _scenario.UserID == 0)
            {
                _scenario.UserID = this.AuthUserID;
            }

            // ShareTypeID 1 is also the default share type of ModelScenarioGetByForeignKey.
            if (_scenario.ShareTypeID == 0)
            {
                _scenario.ShareTypeID = (short)1;
            }

            // Either flag turns the deep save on, so the DeepSave argument alone cannot turn it
            // off when the item asks for it.
            if (_scenario.DeepSaveReferences || DeepSave)
            {
                DeepSave = true;
            }
            else DeepSave = false;

            // if request is made for calling as "country default"
            if (IsScenarioCountryDefault != null && IsScenarioCountryDefault.HasValue)
            {
                //  validate this user has rights for country default
                if (!_scenario.CanEditCountryDefault(this.MyUser))
                {
                    throw new CRequestValidationEx("Attempted to perform an unauthorized action; insufficient user access to modify country default scenario.");
                }

                if (_scenario.Detail == null)
                {
                    _scenario.Detail = new CEModelScenarioDetails1010();
                }

                // The check above runs for any supplied value, true or false, so clearing the
                // country-default flag needs the same rights as setting it. A missing Detail is
                // created so the flag has somewhere to live.
                _scenario.Detail.IsCountryDefault = IsScenarioCountryDefault.Value;
                _scenario.IsDeepSaveCountryDefaultFlag = true;
            }

            // only check the are other csenarios with same name (exclude user default scenario)
            if (_scenario.UserID == this.AuthUserID)
            {
                // Searches the caller's scenarios in the configured model for an exact name match
                // (the 1 argument). Any hit with a different ScenarioID is a conflict. For
                // example, saving a new scenario named "Base" while the caller already has
                // scenario 15 named "Base" is rejected, and re-saving scenario 15 itself passes.
                CModelScenario1010s _otherScenarios =
                CSCProject1010.Instance().ModelScenarioGetByForeignKeyFilter(
                    0
                  , AuthUserID
                  , -1
                  , CModuleManager.OnlineModelSettings.GetModelID()
                  , 0
                  , -1
                  , _scenario.Name
                  , 1 // "exact" Name to search
                  , 0 // sort column
                  , true
                  , 0
                  , 0
                )
                ;

                if (_otherScenarios != null && _otherScenarios.Any(o => o.ScenarioID != _scenario.ScenarioID))
                {
                    throw new CRequestValidationEx("Scenario name must be unique; existing scenario found with the same name.");
                }
            }

            if (DeepSave)
            {
                // only part of your library is reagents.
                try
                {
                    // reagent search when new (IsNew)
                    if (_scenario.ScenarioReagents != null && _scenario.ScenarioReagents.Any())
                    {
                        // _existMap removes duplicate catalog numbers regardless of case, so
                        // "AB-1" and "ab-1" create a single temp row. Blank names are skipped.
                        Dictionary<string, bool> _existMap = new Dictionary<string, bool>();
                        int _userID = AuthUserID;
                        // A new GUID groups this request's temp rows, so the reagent search and
                        // the cleanup below act only on them.
                        _importID = Guid.NewGuid().ToString();
                        _itemTempDetails = new CEImportTempDetail1010s();
                        foreach (CEModelScenarioReagent1010 _scenarioLibrary in _scenario.ScenarioReagents)
                        {
                            // A reagent row's Name is used as its catalog number for the lookup.
                            string _catalogNo = CLibraryUtils.ForceString(_scenarioLibrary.Name);

                            // if not empty and first occurance
                            if (_catalogNo != "" && !_existMap.ContainsKey(_catalogNo.ToLowerInvariant()))
                            {
                                _itemTempDetails.Add(new CEImportTempDetail1010() { 
                                    CatalogNo = _catalogNo
                                    , ImportID = _importID
                                    , UserID = _userID
                                });
                                _existMap.Add(_catalogNo.ToLowerInvariant(), true);
                            }
                        }
                        // The temp rows must be saved before the search, because the reagent
                        // search filters on this import ID.
                        CSCImportTempDetail1010.Instance().SaveAll(CAppManager.AppSettings, _itemTempDetails, "model scenario reagents - save");

                        // entity - search for matching reagents from model by catalog number
                        CEReagent1010s _results =
                            CSCReagent1010.Instance().GetByForeignKey(null, null, _importID, 0);

                        // No matches leaves an empty result list, so every row without a ReagentID
                        // is dropped below.
                        if (_results == null)
                        {
                            _results = new CEReagent1010s();
                        }

                        CEModelScenarioReagent1010s _scenarioLibraryList = new CEModelScenarioReagent1010s();
                        foreach (CEModelScenarioReagent1010 _scenarioLibrary in _scenario.ScenarioReagents)
                        {
                            // Rows that already have a non-zero ReagentID are kept as they are.
                            // Only rows with ID 0 are looked up, and rows with no match are
                            // dropped, so the saved scenario can hold fewer reagents than were
                            // posted.
                            bool _isValidLibrary = false;

                            // search and set library ID & validate exists to save - may not be found, yet reagent set
                            if (_scenarioLibrary.ReagentID == 0)
                            {
                                foreach (CEReagent1010 _searchResult in _results)
                                {
                                    // The name match is case-sensitive, so a row named "ab-1" does
                                    // not pick up a reagent named "AB-1", even though the temp
                                    // table search used that catalog number.
                                    if (_searchResult.Name.Equals(_scenarioLibrary.Name, StringComparison.InvariantCulture))
                                    {
                                        _scenarioLibrary.ReagentID = _searchResult.ReagentID;
                                        _isValidLibrary = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                _isValidLibrary = true;
                            }

                            if (_isValidLibrary)
                            {
                                // Surviving rows keep their original order. A row whose ReagentID
                                // was just filled in carries that ID into the save.
                                _scenarioLibraryList.Add(_scenarioLibrary);
                            }
                        }

                        // update DTO - clean up - only return scenario items with valid library names (reagents) with valid ID lookup
                        _scenario.ScenarioReagents = _scenarioLibraryList;
                    }
                }
                catch (Exception ex)
                {
                    // ensure temp details are cleanup
                    CUtils.Log(ex);
                }
                finally
                {
                    // If resolving the reagents throws, the error is only logged and the save
                    // below still runs, with ScenarioReagents as it stood when the error happened.
                    // Cleanup always runs once temp rows exist, and its own errors are swallowed
                    // so they cannot hide the save.
                    try
                    {
                        // cleanup - any temp details associated to this action requires clean up
                        if (_itemTempDetails != null && _itemTempDetails.Any())
                        {
                            // Removes every temp row tagged with this request's import ID, leaving
                            // other requests' rows untouched.
                            CSCProject1010.Instance().CleanupTempImportDetail(_importID);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // update scenario
            _scenario = (CModelScenarioDetail1010)CSCModelScenario.Instance().Save(CAppManager.AppSettings, _scenario, "Save", DeepSave);
            // The cast above assumes Save hands back the derived type it was given. The reload
            // uses DeepSave as DeepLoad and skips lookups, so a shallow save returns a shallow
            // scenario.
            _ret.Data = ModelScenarioByID(_scenario.ScenarioID, DeepSave, false);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _ret);
        }

        return _ret;
    }

    /// <summary>
    /// Deletes a scenario only when CanDelete allows it for the caller. On refusal, Data is the
    /// serialized CScenarioDeleteResult1010 as a string, not an object, and nothing is deleted. On
    /// success, Data is true.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelScenarioDelete(string Item)
    {
        CServiceResult _ret = GetServiceResult();

        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {
            // Item is deserialized as the full detail type, so the client may send the Detail
            // together with the scenario.
            CModelScenarioDetail1010 _scenario = DeserializeParam<CModelScenarioDetail1010>(Item);

            // build scenario if not set from json (better way to get both in one, break out)
            if ((_scenario.Detail == null || _scenario.Detail.ScenarioID != _scenario.ScenarioID))
            {
                // A Detail that is missing or belongs to another ScenarioID is reloaded. If none
                // exists, a placeholder holding only the ScenarioID is attached, so CanDelete
                // always has a detail to inspect.
                _scenario.Detail = CSCModelScenarioDetails1010.Instance().GetByPrimaryKey(_scenario.ScenarioID);
                if (_scenario.Detail == null || _scenario.Detail.ScenarioID == 0)
                {
                    _scenario.Detail = new CEModelScenarioDetails1010();
                    _scenario.Detail.ScenarioID = _scenario.ScenarioID;
                }
            }

            // A null answer from CanDelete is replaced by a default CScenarioDeleteResult1010, and
            // its CanDelete value then decides the branch below.
            CScenarioDeleteResult1010 _canDeleteScenario = _scenario.CanDelete(MyUser);
            if (_canDeleteScenario == null)
            {
                _canDeleteScenario = new CScenarioDeleteResult1010();
            }

            // check delete result value, if cannot be deleted return with response object serialized
            if (_canDeleteScenario.CanDelete == false)
            {
                _ret.Data = SerializeJSON(_canDeleteScenario);
            }
            else
            {
                CSCModelScenario.Instance().Delete(CAppManager.AppSettings, _scenario);
                _ret.Data = true;
            }

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _ret);
        }

        return _ret;
    }

    /// <summary>
    /// Asks administrators to delete a scenario. It emails a table with the caller's details, the
    /// scenario name and the comment to the addresses GetActionEmails returns for the scenario's
    /// country, then marks the details PendingDelete. When the loaded scenario has ScenarioID 0,
    /// nothing is sent or saved, yet Data is still true.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelScenarioRequestDelete(int ScenarioID = 0, string Comment = null)
    {
        CServiceResult _ret = GetServiceResult();

        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {
            // A deep load is used so Detail and its CountryID are available for choosing
            // recipients.
            CModelScenarioDetail1010 _scenario = ModelScenarioByID(ScenarioID, true);
            if (_scenario == null)
            {
                _scenario = new CModelScenarioDetail1010();
            }

            if (_scenario.ScenarioID != 0)
            {
                CEUser _user = this.MyUser;
                CEUserDetail1010 _userDetail = CSCUserDetail1010.Instance().GetByPrimaryKey(AuthUserID);

                NameValueCollection _email_tokens = new NameValueCollection();

                // A scenario without details passes a null country to GetActionEmails.
                int? _countryID = (_scenario.Detail == null ? null : _scenario.Detail.CountryID);

                if (_userDetail == null)
                {
                    _userDetail = new CEUserDetail1010();
                }

                Dictionary<string, string> _deleteRequestContent = new Dictionary<string, string>();

                _deleteRequestContent.Add("First Name", _user.FirstName);
                _deleteRequestContent.Add("Last Name", _user.LastName);
                _deleteRequestContent.Add("Business Title", _userDetail.Title);
                _deleteRequestContent.Add("E-mail", _user.Email);
                _deleteRequestContent.Add("Scenario Name", _scenario.Name);
                _deleteRequestContent.Add("Comment", Comment);

                CEmailDetail _emailContent = ProjectHandler.PopulateEmailDetailFromTemplate("TemplateEmailScenarioDeleteRequest.html", _email_tokens);

                CUserHandler1010 _userHandler = (CUserHandler1010)ProjectHandler.UserManager;

                // The last two tri-state flags are Yes and the other three NoSelection, which
                // selects a different set of users from those chosen in RegisterUser and
                // ModelScenarioSubmit.
                List<string> _adminEmailList = _userHandler.GetActionEmails(_countryID, enCETriState.NoSelection, enCETriState.NoSelection, enCETriState.NoSelection, enCETriState.Yes, enCETriState.Yes);

                _emailContent.Subject = "Request Scenario Delete";
                _emailContent.Tokens = _email_tokens;
                _emailContent.AddToken("%%DELETE_REQUEST_CONTENT_ROWS%%", ProjectHandler.GetEmailTableRowsHTML(_deleteRequestContent, true, true), false);
                // Tokens are replaced once, so every recipient gets the same body and only ToEmail
                // changes per send.
                _emailContent.ReplaceMessageTokens(true);

                // These sends are not wrapped per recipient. An exception from any of them leaves
                // the loop, skips the PendingDelete save below and goes to the outer catch.
                foreach (string _email in _adminEmailList)
                {
                    _emailContent.ToEmail = _email;
                    _emailContent.SendApplicationEmail();
                }

                {
                    // fetch detail for pending delete state change
                    if (_scenario.Detail == null)
                    {
                        _scenario.Detail = new CEModelScenarioDetails1010();
                        _scenario.Detail.ScenarioID = _scenario.ScenarioID;
                    }

                    // only change details if NOT already set pending delete
                    if ((_scenario.Detail.PendingDelete == false))
                    {
                        // save detail
                        _scenario.Detail.PendingDelete = true;
                        // Repeat requests still send the email, but the flag is saved only the
                        // first time.
                        _scenario.Detail = CSCModelScenarioDetails1010.Instance().Save(CAppManager.AppSettings, _scenario.Detail, "request delete");
                    }
                }
            }

            _ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _ret);
        }

        return _ret;
    }

    /// <summary>
    /// Submits a scenario for review, with the next state chosen by the caller's role. After
    /// CanSubmit passes, a customer moves the details to StatusID 2 and notifies representatives.
    /// Anyone else moves it to 3, stamps DateSubmitted, records themselves as BDUserID if they hold
    /// the company role, and notifies export approvers with a link to the approval page. When
    /// CanSubmit fails, IsValid is false and Data holds its message or a default text. On success,
    /// Data is true.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelScenarioSubmit(int ScenarioID = 0)
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            bool _result = true;
            string _message = "";

            // A deep load gives CanSubmit the Detail and reagents it may inspect.
            CModelScenarioDetail1010 _scenario = ModelScenarioByID(ScenarioID, true);
            if (_scenario == null)
            {
                _scenario = new CModelScenarioDetail1010();
            }

            // CanSubmit decides both the outcome and the message that goes back to the client on
            // refusal.
            _result = _scenario.CanSubmit(this.MyUser, out _message);
            if (_result)
            {
                CEUser _user = this.MyUser;
                CEUserDetail1010 _userDetail = CSCUserDetail1010.Instance().GetByPrimaryKey(AuthUserID);

                NameValueCollection _email_tokens = new NameValueCollection();
                Dictionary<string, string> _user_content = new Dictionary<string, string>();
                CEmailDetail email = null;

                // Role membership is read from the caller's UserRoles, and this choice decides the
                // status, the template and the recipients.
                bool _isCustomerSubmission = _scenario.IsCustomerRole(_user.UserRoles);

                if (_userDetail == null)
                {
                    _userDetail = new CEUserDetail1010();
                }

                // ensure model scenario detail object is valid
                if (_scenario.Detail == null)
                {
                    _scenario.Detail = new CEModelScenarioDetails1010();
                }

                // ensure model scenario id is valid for detail
                _scenario.Detail.ScenarioID = _scenario.ScenarioID;

                // logged in as customer
                if (_isCustomerSubmission)
                {
                    // Status 2 leaves DateSubmitted unchanged. Only the non-customer branch stamps
                    // it.
                    _scenario.Detail.StatusID = 2; // saved and ready for submission

                    // send scenario submission email notification to company representative for review
                    email =
                        ProjectHandler.PopulateEmailDetailFromTemplate(
                            Constants.kPath_EmailTemplate_ExportScenarioSubmission, _email_tokens
                        );

                    email.Subject = "Scenario Submission";
                }
                else
                {
                    // The template is chosen from a constant path. Status 3 is assigned again
                    // below, next to the submission date.
                    _scenario.Detail.StatusID = 3; // ready for product type approvals and exports

                    // send export approval notification to company representative for product type approval and export
                    email =
                        ProjectHandler.PopulateEmailDetailFromTemplate(
                            Constants.kPath_EmailTemplate_ExportScenarioApproval, _email_tokens
                        );

                    email.Subject = "Export Approval";

                    _scenario.Detail.StatusID = 3;
                    _scenario.Detail.DateSubmitted = DateTime.Now;

                    // check user role for automation (not regular user, ie, company rep)
                    if (_scenario.IsCompanyRole(_user.UserRoles))
                    {
                        // When the submitter holds the company role, they become the BDUserID,
                        // which UpdateScenarioStatus later emails with the decision.
                        _scenario.Detail.BDUserID = _user.UserID;
                    }

                    // The absolute export-approval URL is added as a token, so the approver email
                    // links straight to that module action.
                    string _targetAction = CUtils.GetAbsoluteURL(CUtils.ConstructModuleURL(Constants.kModuleID_1010, null, Constants.kModuleAction_ExportApproval));
                    _email_tokens.Add(Constants.kToken_LinkExportScenarios, _targetAction);
                }

                // save scenario
                _scenario.Detail = CSCModelScenarioDetails1010.Instance().Save(CAppManager.AppSettings, _scenario.Detail, "submit scenario");

                // The details were saved just above, before any email goes out, so a send failure
                // cannot undo the submission.
                _user_content.Add("E-mail", _user.Email);
                _user_content.Add("First Name", _user.FirstName);
                _user_content.Add("Last Name", _user.LastName);
                _user_content.Add("Business Title", _userDetail.Title);
                _user_content.Add("Institution", _userDetail.Institution);
                // When someone other than the owner submits, the owner is added to the table as
                // "First Last (username)".
                if (!_isCustomerSubmission
                    && _scenario.UserID != _user.UserID
                )
                {
                    // get user for scenario
                    CEUser _scenarioUser = ProjectHandler.UserManager.UserByID(_scenario.UserID);
                    // Shown when the owner lookup returns null or a user with ID 0.
                    string _scenarioUserDisplay = "Not Available";
                    if (_scenarioUser != null && _scenarioUser.UserID != 0)
                    {
                        _scenarioUserDisplay =
                            string.Format(
                                "{0} {1} ({2})"
                                , CLibraryUtils.ForceString(_scenarioUser.FirstName)
                                , CLibraryUtils.ForceString(_scenarioUser.LastName)
                                , _scenarioUser.Username
                            );
                    }

                    _user_content.Add("Customer", _scenarioUserDisplay);
                }
                _user_content.Add("Scenario Name", _scenario.Name);

                // set tokens and build out scenario submission/export approval email (to be reusable for each recipient)
                email.Tokens = _email_tokens;
                email.AddToken("%%CONTENT_ROWS%%", ProjectHandler.GetEmailTableRowsHTML(_user_content, true), false);
                email.ReplaceMessageTokens(true);

                // determine recipients
                //  - ready for export approval (status = 3)
                //  - saved, ready for company rep submission (status = 2)
                int _statusID = _scenario.Detail.StatusID;
                // Only one recipient group is ever added, because the status is either 2 or 3 at
                // this point. Each dictionary key becomes the intro title for its group.
                int? _countryID = _scenario.Detail.CountryID;

                NameValueCollection _overrideEmailTokens = new NameValueCollection();

                // The body with the common tokens replaced is kept, so each group's intro title
                // can be substituted into a clean copy.
                string _emailBody = email.Body;

                Dictionary<string, List<string>> _emailRecipients = new Dictionary<string, List<string>>();

                // For status 2 only the third flag is Yes. For status 3 the second and fourth
                // flags are Yes. These flags select who receives each notification.
                CUserHandler1010 _userHandler = (CUserHandler1010)ProjectHandler.UserManager;
                if (_statusID == 2)
                {
                    // representative approval needed
                    _emailRecipients.Add(CProjectHandler1010.COMPANY_NAME + " Representative",
                         _userHandler.GetActionEmails(_countryID, enCETriState.NoSelection, enCETriState.NoSelection, enCETriState.Yes, enCETriState.NoSelection, enCETriState.NoSelection)
                    );
                }
                else if (_statusID == 3)
                {
                    // ready for export approval
                    _emailRecipients.Add("Administrator",
                        _userHandler.GetActionEmails(_countryID, enCETriState.NoSelection, enCETriState.Yes, enCETriState.NoSelection, enCETriState.Yes, enCETriState.NoSelection)
                    );
                }

                // send email to each set of recipients
                foreach (string _introTitle in _emailRecipients.Keys)
                {
                    // A null address list from GetActionEmails is treated as empty, so that group
                    // is skipped without error.
                    List<string> _recipients = _emailRecipients[_introTitle];

                    if (_recipients == null)
                    {
                        _recipients = new List<string>();
                    }

                    // set token value for Intro Title
                    _overrideEmailTokens[Constants.kToken_IntroTitle] = _introTitle;

                    // set body with tokens replaced, using intermediate body to parse token(s)
                    email.Body = CUtils.ReplaceToks(_emailBody, _overrideEmailTokens);

                    // Replacing from the saved _emailBody rather than email.Body gives each group
                    // its own title.
                    foreach (string _recipient in _recipients)
                    {
                        //  set preferred direct to addr with no post replacement token impact
                        email.ToEmail = _recipient;

                        //  set dynamic tokens and send e-mail
                        try
                        {
                            // Each send is isolated, so one failing address is logged and the rest
                            // still go out. The submission stays saved.
                            email.SendApplicationEmail();
                        }
                        catch (Exception ex)
                        {
                            // log to file but continue sending other emails
                            CUtils.Log(ex);
                        }
                    }
                }
            }
            else
            {
                // IsValid false together with a string in Data tells the client why the scenario
                // was refused.
                _returnValue.IsValid = false;
            }

            if (_result == true)
            {
                _returnValue.Data = true;
            }
            else
            {
                // A blank or null message from CanSubmit is replaced by a generic one, so the
                // client always gets text.
                if (CLibraryUtils.ForceString(_message) == "")
                {
                    _message = "Scenario cannot be submitted.";
                }

                _returnValue.Data = _message;
            }

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Finds the default scenario for a country by fetching its details sorted on IsCountryDefault
    /// descending, taking the single row of a one-row page, and loading it fully. If the country
    /// has none, or CountryID is 0, and IsFallbackApplicationDefault is set, country 5 is queried
    /// the same way. If nothing is found, or the loaded scenario has ID 0, an empty scenario
    /// carrying country 5's liquid panel prices is returned, so Data is never null on success.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelScenarioCountryDefault(string ModelID = null, int CountryID = 0, bool IsFallbackApplicationDefault = true)
    {
        CServiceResult _ret = GetServiceResult();
        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {
            CEModelScenarioDetails1010s lookupScenarios = null;

            // fetch shared scenario for country by default
            if (CountryID != 0)
            {
                // Descending order on IsCountryDefault, with a page size of 1 and page 1, returns
                // only the top row.
                lookupScenarios =
                    CSCModelScenarioDetails1010.Instance().GetByForeignKey(
                        0
                        , 0
                        , CountryID
                        , 0
                        , 0
                        , 1
                        , enColModelScenarioDetails1010.IsCountryDefault
                        , false // sort descending
                        , 1 // page size, return 1
                        , 1
                    );
            }

            // With fallback off, a country without a default goes straight to the empty-scenario
            // path below.
            if (IsFallbackApplicationDefault)
            {
                if (lookupScenarios == null || !lookupScenarios.Any())
                {
                    // if no match for country fallback to default application scenario
                    lookupScenarios =
                        CSCModelScenarioDetails1010.Instance().GetByForeignKey(
                            0
                            , 0
                            , 5 // US ID (is hard code required here for default behavior, since country is not loaded and not known at this point of processing)
                            , 0
                            , 0
                            , 1
                            , enColModelScenarioDetails1010.IsCountryDefault
                            , false // sort descending
                            , 1 // page size, return 1
                            , 1
                    );
                }
            }

            // ModelScenarioByID is called with DeepLoad true, so the found scenario comes back
            // with its details, reagents and prices.
            if (lookupScenarios != null && lookupScenarios.Any())
            {
                // populate scenario and return entity
                _ret.Data =
                    ModelScenarioByID(lookupScenarios.First().ScenarioID, true);
            }
            else
            {
                _ret.Data = null;
            }

            // final sanity check - return a "new" scenario (which should be created, owned and hold the market spec for that country)
            CModelScenarioDetail1010 _testScenario = _ret.Data as CModelScenarioDetail1010;
            if (_testScenario == null || _testScenario.ScenarioID == 0)
            {
                if (_testScenario == null)
                {
                    _testScenario = new CModelScenarioDetail1010();
                }

                // The empty scenario gets country 5's prices, the same ID used by the fallback
                // query above.
                _testScenario.ModelLiquidPanelReagents = Project1010.CProjectHandler1010.LiquidPanelReagentPrices(5, false);
                _ret.Data = _testScenario;
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _ret);
        }

        return _ret;
    }

    /// <summary>
    /// Returns a user loaded by primary key.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserGetByPrimaryKey(
        int UserID = 0
        , bool DeepLoad = false
    )
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            // A new controller is created on each call, and its result becomes Data unchanged.
            CProjectController1010 controller = new CProjectController1010();
            _returnValue.Data = controller.UserGetByPrimaryKey(UserID, DeepLoad);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Passes the filters straight to CSCProject1010.UserSearch, with SortColumn as a plain int. A
    /// null result becomes an empty list.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserSearch(
        int CountryID = 0
        , int HasAdminRole = 0
        , string Search = null
        , int IsFilterRoleAccess = -1
        , int FilterRoleID = 0
        
        , int SortColumn = 0
        , bool SortAscending = true
        , int PageSize = 0
        , int PageNum = 0
        )
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            CServiceDataEnumerable _returnData = new CServiceDataEnumerable();
            CUserSearch1010s list = null;

            list =
                CSCProject1010.Instance().UserSearch(
                    CountryID
                    , HasAdminRole
                    , Search
                    , IsFilterRoleAccess
                    , FilterRoleID

                    , SortColumn
                    , SortAscending
                    , PageSize
                    , PageNum
                );

            if (list == null)
            {
                list = new CUserSearch1010s();
            }

            _returnData.SetValue(list);
            _returnValue.Data = _returnData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Returns users filtered by email-notification flags, country, search text and role access,
    /// with sorting and paging.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserGetByForeignKeyFilterV2 (
          int IsDeleted = 0
        , string Username = null
        , string Email = null

        , int IsRequestAccessEmail = -1
        , int IsExportApprovalEmail = -1
        , int IsScenarioDeleteEmail = -1
        , int FilterCountryID = 0

        , string Search = null
        , int IsFilterRoleAccess = -1

        , enColCUserItem1010 SortColumn = enColCUserItem1010.None
        , bool SortAscending = true
        , int PageSize = 0
        , int PageNum = 0
    )
    {
        CServiceResult _returnValue = GetServiceResult();

        if (IsServiceResultError(_returnValue))
        {
            return _returnValue;
        }

        try
        {
            CServiceDataEnumerable _returnData = new CServiceDataEnumerable();
            CUserItem1010s _result = null;

            // IsScenarioDeleteEmail is forwarded after IsFilterRoleAccess, not in its declared
            // position, to match the client method's parameter order. Reorder both together if
            // either one changes.
            _result = CSCProject1010.Instance().UserGetByForeignKeyFilterV2(
                IsDeleted
                , Username
                , Email
                , IsRequestAccessEmail
                , IsExportApprovalEmail
                , FilterCountryID

                , Search
                , IsFilterRoleAccess
                , IsScenarioDeleteEmail

                , SortColumn
                , SortAscending
                , PageSize
                , PageNum
            );

            if (_result == null)
            {
                _result = new CUserItem1010s();
            }

            _returnData.SetValue(_result);
            _returnValue.Data = _returnData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _returnValue);
        }

        return _returnValue;
    }

    /// <summary>
    /// Marks the caller's terms as accepted. If the caller has no detail record, one is created
    /// with status Approved. Data is the saved detail.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult SetUserDetailTermsAccepted()
    {
        CServiceResult _ret = GetServiceResult();

        if (IsServiceResultError(_ret))
        {
            return _ret;
        }

        try
        {
            // An anonymous caller (AuthUserID 0) causes no change, and Data stays unset.
            if (AuthUserID != 0)
            {
                CEUserDetail1010 _detail = CSCUserDetail1010.Instance().GetByPrimaryKey(AuthUserID);
                // A detail with UserID 0 counts as missing, just like a null result.
                if (_detail == null || _detail.UserID == 0)
                {
                    _detail = new CEUserDetail1010();
                    _detail.AccountStatusID = (int)enAccountStatus.Approved;
                    _detail.UserID = AuthUserID;
                }

                _detail.TearmsAccepted = true;
                _ret.Data =
                    CSCUserDetail1010.Instance().Save(
                        CAppManager.AppSettings, _detail, "Disclaimer - terms accepted"
                    );
            }
        }
        catch (Exception ex)
        {
            // Log detailed error message, then clear exception details for display and return message back to user
            ConfigureExceptionResult(ex, _ret, true, true);
        }

        return _ret;
    }

    #endregion

    #endregion

    /// <summary>
    /// Reconciles a model price workbook against a supplied price list and writes the result to a
    /// new workbook. It returns a text log instead of throwing. Both sheets are read from row 1,
    /// treating row 0 as a header, with the ID in column A, the description in B and the price in
    /// C. Changed model rows get their new cells coloured yellow. Price-list IDs missing from the
    /// model are appended after the last model row that has an ID, coloured light green. The method
    /// has no WebMethod attribute, so it is not exposed as a web method.
    /// </summary>
    public CServiceResult DebugUpdateModelPrices()
    {
        StringBuilder sbLog = new StringBuilder();

        try
        {
            // NEED CODE WORK TO GET SERVER FOLDER, BUT FOR NOW, HARD CODED PATH TO SERVER LOCATIONS
            string uploadPath = @"C:\Projects\Mobile\Model\trunk\www\model\1010\Client Files\";
            // Keys are IDs. Dictionary.Add throws on a repeated ID, which ends the run with an
            // ERROR line and a stack trace in the log.
            Dictionary<string, CPriceDetail> modelPriceMap = new Dictionary<string, CPriceDetail>();

            CExcel _excel = null;
            SpreadsheetGear.IWorksheet _ws = null;

            // load price export sheet from LANBEREX
            _excel = new CExcel(Path.Combine(uploadPath, "LANBEREX Material List Price 02.12.2018.xlsx"));
            _ws = _excel.ActiveWorksheet;

            // Rows with a blank ID are skipped, and the scan continues to the end of the used
            // range.
            for (int r = 1; r < _ws.UsedRange.RowCount; r++)
            {
                var item = new CPriceDetail(_ws, r);

                // Only rows with an ID enter the map, so blank rows never show up as additions
                // later.
                if (item.ID != "")
                {
                    modelPriceMap.Add(item.ID, item);
                }
            }
            sbLog.AppendLine("Valid Prices Count: " + modelPriceMap.Keys.Count);


            // model catalog lookup and size confirm
            _excel = new CExcel(Path.Combine(uploadPath, "ModelPrices.xls"));
            _ws = _excel.ActiveWorksheet;

            int sames = 0;
            int updates = 0;
            int adds = 0;

            // Starts at the row count, but is set in the loop to the last row that had an ID, so
            // trailing blank rows do not push additions further down.
            int usedRows = _ws.UsedRange.RowCount;

            // lookup all existing modal reagents, compare current prices
            for (int r = 1; r < _ws.UsedRange.RowCount; r++)
            {
                var curItem = new CPriceDetail(_ws, r);

                if (curItem.ID != "")
                {
                    // IDs found only in the model are left untouched and are not counted in any
                    // total.
                    if (modelPriceMap.ContainsKey(curItem.ID))
                    {
                        CPriceDetail newItem = modelPriceMap[curItem.ID];

                        // Description and price are compared separately. A row with either change
                        // counts once in updates, and only the cells that changed are rewritten.
                        bool hasModifiedDes = curItem.HasModifiedDescription(newItem);
                        bool hasModifiedPrice = curItem.HasModifiedPrice(newItem);
                        if (hasModifiedDes || hasModifiedPrice)
                        {
                            updates++;

                            if (hasModifiedDes)
                            {
                                setModifiedCellValue(_ws, r, 1, newItem.Description);
                            }

                            if (hasModifiedPrice)
                            {
                                setModifiedCellValue(_ws, r, 2, newItem.Price);
                            }
                        }
                        else
                        {
                            sames++;
                        }

                        // Matched IDs are removed, so whatever remains after the loop is exactly
                        // the set of new items.
                        modelPriceMap.Remove(curItem.ID);
                    }

                    // Records the index of the last row that had an ID, whether or not that ID was
                    // in the price list.
                    usedRows = r;
                }
            }

            // add new row as not found above
            usedRows++;
            // Example: if the last ID is on row 40 and three price-list IDs were not matched, they
            // are written to rows 41, 42 and 43, and the summary reports ADD: 3.
            sbLog.AppendLine("ADD NEW ROW INDEX: " + usedRows);

            foreach (string key in modelPriceMap.Keys)
            {
                var add = modelPriceMap[key];

                // false selects the light-green colour that marks added rows, instead of the
                // yellow used for updates.
                setModifiedCellValue(_ws, usedRows, 0, add.ID, false);
                setModifiedCellValue(_ws, usedRows, 1, add.Description, false);
                setModifiedCellValue(_ws, usedRows, 2, add.Price, false);

                usedRows++;
            }
            adds = modelPriceMap.Keys.Count;

            sbLog.AppendLine(string.Format("ADD: {0}, UPDATE: {1}, EXIST NO CHANGE: {2}", adds, updates, sames));

            // Only the model workbook object is written, under a new file name, so both input
            // files stay unchanged on disk.
            _excel.Workbook.SaveAs(Path.Combine(uploadPath, "Modifications.xlsx"), SpreadsheetGear.FileFormat.OpenXMLWorkbook);

        }
        catch (Exception ex)
        {
            sbLog.AppendLine("ERROR: " + ex.Message);
            sbLog.AppendLine(ex.StackTrace);
        }

        return new CServiceResult()
        {
            Data = sbLog.ToString()
        };
    }

    /// <summary>
    /// Writes a value into a cell and colours it to show whether it changed an existing row or
    /// belongs to an added row.
    /// </summary>
    private void setModifiedCellValue(SpreadsheetGear.IWorksheet ws, int r, int c, object value, bool isExist = true)
    {
        var cell = ws.Cells[r, c];
        // String interpolation stores the value as text, so null becomes an empty string and a
        // number becomes its formatted string, not a numeric cell value.
        cell.Value = $"{value}";
        // Yellow marks a changed cell in an existing row, and light green marks a cell of an added
        // row.
        cell.Interior.Color = (SpreadsheetGear.Drawing.Color)((isExist) ? System.Drawing.Color.Yellow : System.Drawing.Color.LightGreen);
    }

    /// <summary>
    /// Price detail, using fixed cell props and default null (0) price
    /// </summary>
    protected class CPriceDetail
    {
        /// <summary>
        /// Trimmed text of column A. An empty ID marks the row as unused, and both sheet loops skip
        /// it.
        /// </summary>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Column B's value formatted as a string. It is empty when the ID is blank.
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Raw value of column C, kept as object so the comparison uses the cell's own type. It is
        /// null when the ID is blank.
        /// </summary>
        public object Price
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes Description to an empty string, so HasModifiedDescription never calls Equals
        /// on null for an object built this way.
        /// </summary>
        public CPriceDetail()
        {
            this.Description = "";
            this.Price = null;
        }

        /// <summary>
        /// Reads one row. Description and price are read only when column A has text, so a blank-ID
        /// row has an empty description and a null price.
        /// </summary>
        public CPriceDetail(SpreadsheetGear.IWorksheet ws, int r)
        {
            string checkID = ws.Cells[r, 0].Text.Trim();

            this.ID = checkID;
            this.Description = "";
            this.Price = null;

            // Column A is read through Text, which gives the displayed string, while columns B and
            // C are read through Value.
            if (checkID != "")
            {
                this.Description = $"{ws.Cells[r, 1].Value}";
                this.Price = ws.Cells[r, 2].Value;
            }
        }

        /// <summary>
        /// Ordinal string comparison, so a change only in letter case or whitespace counts as
        /// modified. A null argument returns false.
        /// </summary>
        public bool HasModifiedDescription(CPriceDetail val)
        {
            return val != null && !val.Description.Equals(this.Description);
        }

        /// <summary>
        /// object.Equals compares boxed values by type and value. A double 12.5 equals 12.5, but
        /// 12.5 against the text "12.5", or against 12, counts as changed. Two nulls are equal, and
        /// a null argument returns false.
        /// </summary>
        public bool HasModifiedPrice(CPriceDetail val)
        {
            return val != null && !object.Equals(val.Price, this.Price);
        }
    }
    // End debug prices
}
