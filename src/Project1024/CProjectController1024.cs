/*
 * Serves session-aware web methods for a model application. They build one XML translation file
 * per language from a spreadsheet; list, share, default and delete model scenarios; list
 * countries; and load and save users. Self-registration runs through UserSaveItem, which saves a
 * locked, pending guest user with a fresh verification code. It then mails each request-access
 * address grant and deny links built by constructRegistrationProcessURL. Those links lead to
 * ProcessRegistrationRequest, which matches the code against the pending user, activates or denies
 * the user, and mails the result. Most lookups hand back empty collections or entities in place of
 * null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Services;
using System.Web.Services.Protocols;
using Welravia.Library.Utils;
using Welravia.Web.Base;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Project1024.Business.Entities;
using Project969.Business.Entities;
using Welravia.Context;
using Welravia.Context.Constants;
using Welravia.Context.Core;
using Kentor.AuthServices;
using CalculationEngine;
using Model.Base;
using Base.Service.Client;
using Base.Service.Client.Generated;
using Model.Library;
using SpreadsheetGear;
using Project1024.Service.Client.Generated;
using System.Xml;
using Project1024.Service.Client;
using Project969.Service.Client;
using Project969.Service.Client.Generated;
using Project993.Service.Client.Generated;
using Project865.Service.Client;
using Project932.Service.Client.Generated;
using Project947.Service.Client.Generated;
using Project947.Service.Client;
using Controller;

namespace Project1024
{
    public class CProjectController1024 : CControllerBase
    {
        /// <summary>
        /// Casts the application-wide handler on every access, so an InvalidCastException is thrown
        /// if the configured handler is of another type.
        /// </summary>
        public CProjectHandler1024 ProjectHandler
        {
            get { return (CProjectHandler1024)CAppManager.ProjectHandler; }
        }


        // Generating computed translation files
        [WebMethod(EnableSession = true)]
        private object GenerateTranslationFiles()
        {
            // Collects a plain-text report, one block per language, which becomes the return
            // value.
            StringBuilder sb = new StringBuilder();

            string path = CProjectHandler1024.ConstructModelLanguageDirectoryPath();
            string translationFile = Path.Combine(path, "Translations.xls");

            CExcel c = new CExcel(translationFile);

            IWorksheet ws = c.ActiveWorksheet;

            // Row 0 holds language names and column 0 holds tags, so both loops start at index 1.
            // With 3 used columns, for example, languages come from columns 1 and 2.
            int numOfRows = ws.UsedRange.RowCount;
            int numOfColumns = ws.UsedRange.ColumnCount;

            for (int col = 1; col < numOfColumns; col++)
            {
                // The header text also names the output file after sanitizing. A header of French,
                // for example, gives French.xml in the same directory.
                string lang = ws.Cells[0, col].Text;
                sb.AppendFormat("LANGUAGE: {0}", lang);
                sb.AppendLine();
                XmlDocument doc = new XmlDocument();
                // The document is still empty here, so the declaration becomes its first node,
                // ahead of the comment and root element added next.
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.InsertBefore(xmldecl, doc.DocumentElement);

                // Date Modified 
                doc.AppendChild(doc.CreateComment("Date Modified: " + DateTime.Now.ToString("MMM dd, yyyy h:mm:ss tt")));

                XmlElement root = doc.CreateElement(string.Empty, "root", string.Empty);
                doc.AppendChild(root);

                // Counts missing translations for this language only; it resets for each column.
                int blankCount = 0;

                for (int row = 1; row < numOfRows; row++)
                {
                    // Rows with an empty tag are skipped completely: no element is written and
                    // nothing is counted.
                    string tag = CLibraryUtils.ForceString(ws.Cells[row, 0].Text).Trim();
                    if (tag != "")
                    {
                        string txtToWrite = CLibraryUtils.ForceString(ws.Cells[row, col].Text);

                        // CDATA keeps any markup inside a translation as literal text.
                        XmlCDataSection cdataSec = doc.CreateCDataSection(txtToWrite);
                        XmlNode node = doc.CreateElement(tag);
                        node.AppendChild(cdataSec);
                        root.AppendChild(node);

                        // Empty cells count as blanks unless the tag contains blank in any letter
                        // case. For example, empty cells under Title and BlankSpacer give a count
                        // of 1.
                        if (txtToWrite == "" && !tag.ToLowerInvariant().Contains("blank"))
                        {
                            blankCount++;
                        }
                    }
                }

                sb.AppendFormat("...blank entries: " + blankCount);
                sb.AppendLine();
                // Saving overwrites any earlier file for this language.
                doc.Save(Path.Combine(path, CLibraryUtils.SanitizeFileName(lang) + ".xml"));

                sb.AppendLine();
            }

            return sb.ToString();
        }

        [WebMethod(EnableSession = true)]
        public CModelScenario1024s UserModelScenarios(int IsUserViewSharedScenarios = 1, int CountryID = 0, enColModelScenario1024 SortColumn = enColModelScenario1024.ScenarioName, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CModelScenario1024s res = null;
            // Anonymous callers (AuthUserID 0) skip the query and get an empty collection.
            if (AuthUserID != 0)
            {
                // Results are limited to the current user and the model ID from the online model
                // settings; paging and sorting are passed through.
                res = CSCProject1024.Instance().ModelScenarioGetByForeignKey(userID: AuthUserID, ModuleID: CModuleManager.OnlineModelSettings.GetModelID(), isUserViewSharedScenarios: IsUserViewSharedScenarios, CountryID: CountryID, SortColumn: SortColumn, SortAscending: SortAscending, PageSize: PageSize, PageNum: PageNum);
            }
            if (res == null)
            {
                res = new CModelScenario1024s();
            }
            return res;
        }

        [WebMethod(EnableSession = true)]
        [CAttributeWebMethodRoleAuthentication(IsAdministratorBase = true)]
        public CEModelScenario SetDefaultModelScenario(int ScenarioID, bool IsDefault)
        {
            // The attribute limits this to administrator-base roles, and the change is recorded
            // with the description set default.
            return CSCProject1024.Instance().SetDefaultModelScenario(CAppManager.AppSettings, ScenarioID, IsDefault, ChangeDescription: "set default");
        }

        [WebMethod(EnableSession = true)]
        public object SetModelScenarioShareStatus(CModelScenario1024 Scenario, bool IsShared)
        {
            object res = null;

            // The scenario comes from the client, so edit rights are checked against the current
            // user. A missing, unsaved (ID 0) or uneditable scenario throws
            // InvalidOperationException.
            if (Scenario != null && Scenario.ScenarioID != 0 && Scenario.CanEdit(MyUser))
            {
                // Maps the flag to a share type: true gives Public and false gives Personal.
                Scenario.ShareTypeID = (short)(IsShared ? (short)enCEModelScenarioShareType.Public : (short)enCEModelScenarioShareType.Personal);
                res = CSCModelScenario.Instance().Save(CAppManager.AppSettings, Scenario, "update - model share status");
            }
            else
            {
                throw new InvalidOperationException();
            }

            return res;
        }

        [WebMethod(EnableSession = true)]
        public bool DeleteModelScenario(CModelScenario1024 Item)
        {
            // CanDelete is asked to throw on denial. The explicit throw covers a plain false
            // result.
            if (Item != null && !Item.CanDelete(MyUser, throwExInsteadBool: true))
            {
                throw new InvalidOperationException();
            }
            CSCModelScenario.Instance().Delete(CAppManager.AppSettings, Item);
            // Returns true whenever Delete returns without throwing.
            return true;
        }

        [WebMethod(EnableSession = true)]
        public CECountry1024s CountryGetByForeignKey(int CurrencyID = 0, int LanguageID = 0, enColCountry1024 SortColumn = enColCountry1024.CountryName, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CECountry1024s res = CSCCountry1024.Instance().GetByForeignKey(CurrencyID: CurrencyID, LanguageID: LanguageID, SortColumn: SortColumn, SortAscending: SortAscending, PageSize: PageSize, PageNum: PageNum);
            // A null result is replaced by an empty collection, so callers always get a list.
            if (res == null)
            {
                res = new CECountry1024s();
            }

            return res;
        }

        [WebMethod]
        public CECountry1024s RegistrationCountryList()
        {
            // Declared without session state, unlike its neighbours; it uses default filters and
            // sorts by country name.
            return CountryGetByForeignKey(SortColumn: enColCountry1024.CountryName);
        }

        protected CUserItem1024 UserByID(int UserID = 0, bool DeepLoad = false, bool IsAddNewFormat = false)
        {
            // A user that isn't found becomes a blank CEUser, so this method never returns null.
            var res = ProjectHandler.UserManager.UserByID(UserID, DeepLoad);
            CUserItem1024 itm = null;
            if (res == null)
            {
                res = new CEUser();
            }

            itm = SerializationChangeType<CEUser, CUserItem1024>(res);

            if (DeepLoad)
            {
                // Details are fetched only for a stored user. A new user falls through to a blank
                // detail.
                if (itm.UserID != 0)
                {
                    itm.UserDetail = CSCUserDetail1024.Instance().GetByPrimaryKey(itm.UserID);
                }

                if (itm.UserDetail == null)
                {
                    itm.UserDetail = new CEUserDetail1024();
                }

                // A new user gets LanguageID 1 unless the add-new format is requested.
                if (UserID == 0 && !IsAddNewFormat)
                {
                    itm.UserDetail.LanguageID = 1;
                }

                // Populate runs only on a deep load, after the detail is attached.
                itm.Populate();
            }
            return itm;
        }

        [WebMethod(EnableSession = true)]
        [CAttributeUserEntityGeneric]
        public CUserItem1024 UserGetByPrimaryKey(int UserID = 0, bool DeepLoad = false, bool IsAddNewFormat = false)
        {
            return UserByID(UserID, DeepLoad, IsAddNewFormat);
        }

        [WebMethod]
        public CUserItem1024 UserRegistrationDefault()
        {
            // UserID defaults to 0, so this is a blank deep-loaded user. The LanguageID of 1 set
            // by UserByID is reset to 0, which leaves the registration form without a preset
            // language.
            var res = UserByID(DeepLoad: true);

            if (res.UserDetail != null)
            {
                res.UserDetail.LanguageID = 0;
            }

            return res;
        }

        protected CUserItem1024 UserSaveItem(string Item, CUserValidationSetting ValidationSetting = null, bool DeepSave = false, bool IsProfileSave = false, bool IsUserRegistration = false)
        {
            // Item is the serialized user text sent by the client.
            CUserItem1024 res = DeserializeParam<CUserItem1024>(Item);

            if (IsUserRegistration)
            {
                // Registration accepts only a new user; a null item or one with an ID throws.
                if (res == null || res.UserID != 0)
                {
                    throw new InvalidOperationException();
                }
            }

            if (ValidationSetting == null)
            {
                ValidationSetting = new CUserValidationSetting();
            }

            // Password rules apply to new users, and to anyone who filled in either password
            // field.
            if (res.UserID == 0 || CLibraryUtils.ForceString(ValidationSetting.Password) != "" || CLibraryUtils.ForceString(ValidationSetting.ConfirmPassword) != "")
            {
                ValidationSetting.IsValidatePassword = true;
            }

            // A profile save always demands the current password, before the empty-password
            // relaxation further down.
            if (IsProfileSave)
            {
                ValidationSetting.IsValidatePassword = true;
                ValidationSetting.IsCheckCurrentPassword = true;
                ValidationSetting.IsCurrentPasswordSpecified = true;
            }

            // For a stored user, an unflagged current password is filled from the stored one so
            // validation can proceed. A flagged one must match the stored value, or the save is
            // rejected.
            if (ValidationSetting.IsValidatePassword && res.UserID != 0)
            {


                CEUser curUser = CSCUser.Instance().GetByPrimaryKey(res.UserID);

                if (curUser != null && curUser.UserID != 0)
                {
                    if (!ValidationSetting.IsCurrentPasswordSpecified)
                    {
                        ValidationSetting.CurrentPassword = CUtils.Decrypt(curUser.PasswordEncrypted);
                    }
                    else if (ValidationSetting.IsCheckCurrentPassword && ValidationSetting.IsCurrentPasswordSpecified && !CUtils.Decrypt(curUser.PasswordEncrypted).Equals(ValidationSetting.CurrentPassword))
                    {
                        throw new CRequestValidationEx("The current password specified is invalid.");
                    }
                }
            }

            List<string> errors = null;

            if (IsUserRegistration)
            {
                // Set before validation so the validator sees them: registrants get only the Guest
                // role, whatever the client sent, and start locked.
                res.UserRoles = new[] { new CEUserRole { RoleID = (int)enCERole.Guest } };
                res.IsLocked = true;
            }

            // The current-password check above has already run. A profile edit with both
            // new-password fields empty now skips password rules.
            if (IsProfileSave && CLibraryUtils.ForceString(ValidationSetting.Password) == "" && CLibraryUtils.ForceString(ValidationSetting.ConfirmPassword) == "")
            {
                ValidationSetting.IsValidatePassword = false;
            }

            // Privilege Escalation Protection (PEP)
            ValidationSetting.IsValidatePrivilegeEscalation = true;

            errors = UserHandler.Validate(res, ValidationSetting);

            // All validation messages go back together, joined by new lines, in one
            // CRequestValidationEx.
            if (errors != null && errors.Any())
            {
                throw new CRequestValidationEx(string.Join(Environment.NewLine, errors.ToArray()));
            }

            // The stored password is replaced only when a new one was entered; otherwise
            // PasswordEncrypted stays as it came in Item.
            string passwd = CLibraryUtils.ForceString(ValidationSetting.Password);
            if (passwd != "")
            {
                res.PasswordEncrypted = CUtils.Encrypt(ValidationSetting.Password);
            }

            // Users with no role matching an administrator-base role in RolesList have
            // IsReceiveEmailRequest cleared.
            if (res.UserRoles == null
                || !res.UserRoles.Any(o => ProjectHandler.RoleManager.RolesList.Any(r => r.IsAdministratorBase && r.RoleID == o.RoleID)))
            {
                if (res.UserDetail != null)
                {
                    res.UserDetail.IsReceiveEmailRequest = false;
                }
            }

            if (IsUserRegistration)
            {
                if (res.UserDetail == null)
                {
                    res.UserDetail = new CEUserDetail1024();
                }

                // The new account is marked Pending and gets a GUID verification code. That code
                // is embedded in the mailed links and checked in ProcessRegistrationRequest.
                res.UserDetail.AccountStatusID = (int)enCE1024UserAccountStatus.Pending;
                res.UserDetail.VerificationCode = Guid.NewGuid().ToString();
            }
            else if (res.UserDetail != null
                && CLibraryUtils.ForceInt(res.UserDetail.AccountStatusID, 0) == (int)enCE1024UserAccountStatus.None)
            {
                res.UserDetail.AccountStatusID = (int)enCE1024UserAccountStatus.Active;
            }

            // The saved result replaces res, so the mail below uses the newly assigned UserID.
            res = (CUserItem1024)UserHandler.Save(res, "save", DeepSave);

            if (IsUserRegistration)
            {

                var template = ProjectHandler.EmailPopulateDetailFromTemplate("TemplateEmailRegistrationRequest.html");

                // Recipients are users flagged for request-access mail. If there are none, the
                // first non-empty source among the manager's request-access emails, AdminEmails
                // and ITEmails is wrapped as placeholder users.
                var AdminEmailList = CSCProject1024.Instance().UserGetByForeignKeyFilter(0, IsRequestAccessEmail: 1);

                if (AdminEmailList == null || !AdminEmailList.Any())
                {
                    AdminEmailList = new CUserItem1024s();
                    List<string> emailstmp = new List<string>();
                    emailstmp.AddRange(ProjectHandler.UserManager.GetRequestAccessEmails());

                    if (!emailstmp.Any())
                    {
                        emailstmp.AddRange(CAppManager.AdminEmails);
                    }

                    if (!emailstmp.Any())
                    {
                        emailstmp.AddRange(CAppManager.ITEmails);
                    }

                    AdminEmailList.AddRange(emailstmp.Select(x => new CUserItem1024() { Username = x, Email = x }));

                }

                // Blank addresses are dropped and duplicates removed, so an address listed twice
                // gets one mail.
                var AdminEmails = AdminEmailList.Where(o => CLibraryUtils.ForceString(o.Email) != "").Select(o => o.Email).Distinct().ToList();


                StringBuilder sb = new StringBuilder();

                Dictionary<string, string> d = new Dictionary<string, string>();

                NameValueCollection replaceTokens = new NameValueCollection();

                // The detail is re-read after the save to get display names for language and
                // country.
                CEUserDetail1024 detail = CSCUserDetail1024.Instance().GetByPrimaryKey(res.UserID);

                if (detail == null)
                {
                    detail = new CEUserDetail1024();
                }

                d.Add("First Name", res.FirstName);
                d.Add("Last Name", res.LastName);
                d.Add("Email", res.Username);
                d.Add("Organization Name", detail.OrganizationName);
                d.Add("Preferred Language", detail.LanguageIDName);
                d.Add("Country / Region", detail.CountryIDName);

                // Each label and value pair becomes one HTML table row, with both sides
                // HTML-encoded.
                foreach (string key in d.Keys)
                {
                    sb.Append(string.Format("<tr>   <td valign='top'><b>{0}</b></td>   <td valign='top' style='color: #666666;'>{1}</td></tr>",
                                            CUtils.HtmlEncode(key), CUtils.HtmlEncode(d[key])));
                }

                // These two placeholders aren't added to the template, so they survive
                // ReplaceMessageTokens and are filled in per recipient below.
                replaceTokens.Add("%%LINK_GRANT_ACCESS%%", "");
                replaceTokens.Add("%%LINK_DENY_ACCESS%%", "");
                NameValueCollection qs = new NameValueCollection();
                qs.Add("ID", res.UserID.ToString());
                template.AddToken("%%LINK_EDIT_USER%%", CUtils.ConstructModuleRedirectURL("edit_user", qs), false);
                template.AddToken("%%REGISTRATION_CONTENT_ROWS%%", sb.ToString(), false);
                template.Subject = "Request Access";
                template.ReplaceMessageTokens(true);

                // Keeps the shared body so each recipient's links go into a fresh copy, not into a
                // body already filled for someone else.
                string tmpbody = template.Body;

                foreach (string adminEmail in AdminEmails)
                {
                    // Each link carries the recipient's address. Grant uses Yes and Yes, decline
                    // uses No and Yes.
                    var GrantAccessURL = constructRegistrationProcessURL(res.UserID, res.UserDetail.VerificationCode, adminEmail, enCETriState.Yes, enCETriState.Yes);
                    var DeclineAccessURL = constructRegistrationProcessURL(res.UserID, res.UserDetail.VerificationCode, adminEmail, enCETriState.No, enCETriState.Yes);

                    replaceTokens["%%LINK_GRANT_ACCESS%%"] = GrantAccessURL;
                    replaceTokens["%%LINK_DENY_ACCESS%%"] = DeclineAccessURL;

                    template.Body = CUtils.ReplaceToks(tmpbody, replaceTokens);


                    // The registration is already saved, so a failed send is only logged and the
                    // remaining recipients still get mail.
                    try
                    {
                        template.ToEmail = adminEmail;
                        template.SendApplicationEmail();
                    }
                    catch (Exception ex)
                    {
                        CUtils.Log(ex);
                    }

                }
            }

            // Clears the cached session details after a profile save or a self-edit, so changed
            // data is reloaded.
            if (IsProfileSave || res.UserID == AuthUserID)
            {
                ProjectHandler.RemoveUserSessionDetail();
            }

            return res;
        }

        private string constructRegistrationProcessURL(int userID, string verificationCode, string adminEmail, enCETriState isGrantAccess, enCETriState isUserActivation)
        {
            // Points to the UserManagement module's ProcessRegistration. The tri-state flags are
            // written as their integer values under the keys IGA and IUA.
            var url = CUtils.GetAbsoluteURL(CUtils.ConstructModuleURL(enCEModule.UserManagement, null, "ProcessRegistration"));
            url = CUtils.AppendQueryStringItem(url, "RUID", userID.ToString());
            url = CUtils.AppendQueryStringItem(url, "VC", verificationCode);
            url = CUtils.AppendQueryStringItem(url, "IGA", ((int)isGrantAccess).ToString());
            url = CUtils.AppendQueryStringItem(url, "IUA", ((int)isUserActivation).ToString());
            url = CUtils.AppendQueryStringItem(url, "AE", CUtils.URLEncode(adminEmail));

            return url;
        }

        [WebMethod(EnableSession = true)]
        public CUserItem1024 UserSave(string Item, CUserValidationSetting ValidationSetting = null, bool DeepSave = false, bool IsProfileSave = false)
        {
            // Regular save path with registration turned off.
            return UserSaveItem(Item, ValidationSetting, DeepSave, IsProfileSave);
        }

        [WebMethod(EnableSession = false)]
        public CUserItem1024 UserRegistrationSave(string Item, CUserValidationSetting ValidationSetting = null, bool DeepSave = false)
        {
            // Registration path: runs without session state, never as a profile save.
            return UserSaveItem(Item, ValidationSetting, DeepSave, false, true);
        }

        [WebMethod(EnableSession = true)]
        public CUserItem1024s UserGetByForeignKey(string Username = null, string Search = null, int FilterCountryID = 0, int AccountStatusID = 0,
            int IsRequestAccessEmail = -1, enColCUserItem1024 SortColumn = enColCUserItem1024.Username, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {

            int isUserPendingOrDenied = 0;

            // Only the Denied status sets the first filter argument to 1; all other statuses pass
            // 0.
            if (AccountStatusID == (int)enCE1024UserAccountStatus.Denied)
            {
                isUserPendingOrDenied = 1;
            }

            var res = CSCProject1024.Instance().UserGetByForeignKeyFilter(isUserPendingOrDenied, Username: Username, IsRequestAccessEmail: IsRequestAccessEmail, Search: Search, countryID: FilterCountryID, accountStatusID: AccountStatusID, SortColumn: SortColumn, SortAscending: SortAscending, PageSize: PageSize, PageNum: PageNum);

            if (res == null)
            {
                res = new CUserItem1024s();
            }

            return res;
        }

        [WebMethod(EnableSession = true)]
        [CAttributeWebMethodRoleAuthentication(IsAdministratorBase = true)]
        public object UserAdminProcessRegistrationRequest(int UserID, enCETriState IsGrantAccess, enCETriState IsUserActivation)
        {
            // The stored verification code is looked up so administrators pass the same check as
            // mailed links. If no detail exists, a null code goes through and the request is
            // rejected below.
            var userDetail = CSCUserDetail1024.Instance().GetByPrimaryKey(UserID);
            return ProcessRegistrationRequest(UserID, userDetail?.VerificationCode, IsGrantAccess, IsUserActivation, MyUser.Email);
        }

        [WebMethod(EnableSession = false)]
        public object ProcessRegistrationRequest(int UserID, string VerificationCode, enCETriState IsGrantAccess, enCETriState IsUserActivation, string AdminEmail = null)
        {
            bool status = false;
            string toEmail = null;
            string resultMessage = null;

            CUserItem1024 usr = null;

            if (UserID != 0)
            {
                // UserID 0 skips the lookup and ends in the failure branch.
                usr = UserByID(UserID, true);
            }

            VerificationCode = CLibraryUtils.ForceString(VerificationCode);

            // Any value other than Yes counts as declined for messages and the save description.
            string accessResult = (IsGrantAccess == enCETriState.Yes) ? "granted" : "declined";

            // Proceeds only for an existing user and detail that are still Pending and whose code
            // matches exactly. Once processed, the status changes and the code is cleared, so
            // reusing a link fails with the message below.
            if (usr != null && usr.UserID != 0 && usr.UserDetail != null && usr.UserDetail.UserID != 0
                && CLibraryUtils.ForceInt(usr.UserDetail.AccountStatusID, 0) == (int)enCE1024UserAccountStatus.Pending
                && VerificationCode.Equals(CLibraryUtils.ForceString(usr.UserDetail.VerificationCode),
                StringComparison.InvariantCulture))
            {
                // Clearing the code makes each link single-use.
                usr.UserDetail.VerificationCode = null;

                if (IsGrantAccess == enCETriState.Yes)
                {
                    usr.IsLocked = false;
                    usr.UserDetail.AccountStatusID = (int)enCE1024UserAccountStatus.Active;
                }
                else
                {
                    // A declined user is soft-deleted and locked as well as marked Denied.
                    usr.IsDeleted = true;
                    usr.IsLocked = true;
                    usr.UserDetail.AccountStatusID = (int)enCE1024UserAccountStatus.Denied;
                }

                // Deep save, so the detail changes are stored too; the description records granted
                // or declined.
                usr = (CUserItem1024)ProjectHandler.UserManager.Save(usr, "Process Registration - " + accessResult, true);
                status = true;
                toEmail = usr.Email;

                resultMessage = "";

                CEmailDetail email = ProjectHandler.EmailPopulateDetailFromTemplate(IsGrantAccess == enCETriState.Yes ? "TemplateEmailRegistrationRequestGranted.html" : "TemplateEmailRegistrationRequestDenied.html");

                email.ToEmail = usr.Email;
                email.Subject = string.Format("Request Access - {0}", (IsGrantAccess == enCETriState.Yes ? "Granted" : "Denied"));
                email.AddToken("%%USERNAME%%", usr.Username, true);
                email.AddToken("%%FIRST_NAME%%", usr.FirstName, true);
                email.AddToken("%%LAST_NAME%%", usr.LastName, true);

                // The decision is already saved, so a mail failure keeps Success true and only
                // changes the message.
                try
                {
                    email.ReplaceMessageTokens(true);
                    email.SendApplicationEmail();
                    // The bold markers are left in the message text as they are.
                    resultMessage = string.Format("The user (%%OPEN_BOLD%%{0}%%CLOSE_BOLD%%) has been %%OPEN_BOLD%%{1}%%CLOSE_BOLD%% access and a follow up e-mail has been sent to the user.",
                    usr.Email, accessResult);
                }
                catch (Exception ex)
                {
                    CUtils.Log(ex);
                    resultMessage = string.Format("The user (%%OPEN_BOLD%%{0}%%CLOSE_BOLD%%) has been %%OPEN_BOLD%%{1}%%CLOSE_BOLD%% access, however unable to send a confirmation e-mail to the user due to an unexpected error.",
                    usr.Email, accessResult);
                }

            }
            else
            {
                status = false;
                resultMessage = "The link specified is either invalid or the user registration was previously processed.";
            }

            // UserEmail is null whenever the request was rejected.
            return new { Success = status, Message = resultMessage, UserEmail = toEmail };
        }
    }
}
