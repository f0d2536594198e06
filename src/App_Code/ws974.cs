/*
 * Serves script-callable web methods for user registration and approval, bulk user import from a
 * spreadsheet, per-user detail records, model scenarios and a downloaded model document. Most
 * methods first get a CServiceResult from GetServiceResult, passing true where a signed-in user is
 * needed, and return it at once if it already holds an error. Otherwise they fill its Data, or
 * hand a caught exception to ConfigureExceptionResult. Registration takes two calls:
 * RegisterNewUser saves a Pending user with a fresh verification code and emails grant and deny
 * links to each admin, and ProcessRegistrationRequest checks that code, sets Approved or Denied
 * and emails the user. Account state is split across a CEUser and a CEUserDetail974 that share one
 * UserID, and each path saves both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using SpreadsheetGear;
using System.Net;
using System.Net.Mail;
using System.Web.Script.Serialization;
using System.Collections.Specialized;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Web.SessionState;
using System.Drawing.Imaging;
using HtmlAgilityPack;
using System.Dynamic;
using Welravia.Library.Utils;
using Welravia.Library.Types;
using Welravia.Web.Base;
using CalculationEngineLibrary;
using Base.Business.Entities;
using Project974.Business.Entities;
using Project974.Data.DataAccess;
using Project974.Service.Client;
using Model.Base;
using Base.Service.Client;
using Project1010.Business.Entities;
using Project893.Business.Entities;
using WebApplication.Base;
using Welravia.Web.Utils;
using Project865.Business.Entities;
using Newtonsoft.Json;

[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
[WebService(Namespace = "http://tempuri.org/")]
public class ws974 : CBaseWebService
{
    /// <summary>
    /// Casts the application-wide handler to the 974 handler, so every member used through it
    /// (UserManager, model document helpers) assumes the app was started with that handler type;
    /// any other type makes the cast throw.
    /// </summary>
    public CProjectHandler974 ProjectHandler {
        get {
            return (CProjectHandler974)CAppManager.ProjectHandler;
        }
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ws974"/> class.
    /// </summary>
    public ws974() { }

    /// <summary>
    /// Once the session-free result check passes, Data is set to false; the credentials are not
    /// read.
    /// </summary>
    [WebMethod(EnableSession = false)]
    public CServiceResult IsUserAccountActivation(string Username, string Password) {
        CServiceResult r = GetServiceResult(false);

        if (IsServiceResultError(r)) {
            return r;
        }

        r.Data = false;

        return r;
    }

    /// <summary>
    /// Once the result check passes, Data is set to true; neither argument is read.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProcessAccountReactivation(int UserID, string VerificationCode) {
        CServiceResult r = GetServiceResult(false);

        if (IsServiceResultError(r)) {
            return r;
        }

        r.Data = true;

        return r;
    }

    /// <summary>
    /// The user is given the Rep role before validation, and the admin email later looks up the
    /// role name from this first role entry.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegisterNewUser(CEUserJSON User, CUserValidationSetting ValidationSetting) {
        CServiceResult r = GetServiceResult(false);
        if (IsServiceResultError(r)) {
            return r;
        }

        try {
            // Specify the Rep role
            CEUserRoles urs = new CEUserRoles();
            urs.Add(new CEUserRole() {
                RoleID = (short)enRoleID.Rep
            });
            User.UserRoles = urs.ToArray();

            CEUserDetail974 userDetail974 = new CEUserDetail974();

            CUserHandler Mgr = ProjectHandler.UserManager;
            // Only the first validation message is raised; the catch below turns it into the error
            // carried by the result.
            List<string> errors = Mgr.Validate(User, ValidationSetting);
            if (errors != null && errors.Any()) {
                throw new CRequestValidationEx(errors.First());
            }

            // A nonzero UserID means the record already exists, so registration is refused before
            // any save.
            if (User.UserID != 0) {
                throw new InvalidOperationException("Cannot register an existing user.");
            }

            // The password comes from ValidationSetting, not from the User object, and is
            // encrypted before the save.
            User.PasswordEncrypted = CUtils.Encrypt(ValidationSetting.Password);
            CEUser savedUser = Mgr.Save(User, "registration", true);
            
            // The detail record is keyed by the UserID returned from the save above, so it must be
            // built after Mgr.Save.
            userDetail974.UserID = savedUser.UserID;
            userDetail974.RegistrationCode = null; // if null, send the new registration request email, else do not send
            userDetail974.AccountStatusID = (short)enAccountStatus974.Pending;
            // This new GUID string is the secret placed in the admin links and matched later by
            // ProcessRegistrationRequest, which clears it after use.
            userDetail974.VerificationCode = Guid.NewGuid().ToString();
            userDetail974 = CSCUserDetail974.Instance().Save(CAppManager.AppSettings, userDetail974, "registration");

            // Send the Admin(s) a registration request notice, specify each admin individually so we provide a different link for each
            List<string> requestAccessEmails = ProjectHandler.UserManager.GetRequestAccessEmails();
            // Each admin gets a separate email because the AE query item in the links carries that
            // admin's address. If the list is empty, no email goes out, but Data is still set to
            // true.
            foreach (string adminEmail in requestAccessEmails) 
            {
                CEmailDetail eDetail = new CEmailDetail();
                StringBuilder sb = new StringBuilder();

                // The two links differ only in the IGA item, Yes for grant and No for deny; both
                // pass IUA as Yes.
                string url1 = constructRegistrationProcessURL(savedUser.UserID, userDetail974.VerificationCode, adminEmail, enCETriState.Yes, enCETriState.Yes); // Grant access link
                string url2 = constructRegistrationProcessURL(savedUser.UserID, userDetail974.VerificationCode, adminEmail, enCETriState.No, enCETriState.Yes);  // Deny access link

                sb.AppendLine(Welravia.Web.Utils.CUtils.HtmlEncode("Dear Administrator,"));
                sb.AppendLine("");
                sb.Append(Welravia.Web.Utils.CUtils.HtmlEncode(String.Format("The following user has registered and is requesting access to the {0}:", CAppManager.AppName)));
                sb.Append(@"<table border=""0"" cellpadding=""3"" cellspacing=""0"" style='margin-left: 10px; margin-top: 5px;'>");
                // The %border_style% placeholder in this row and in the data rows is replaced in
                // one pass when the body is finished.
                sb.Append(@"<tr style=""display: hidden;"">    <td style=""display: hidden; border-bottom: %border_style%;""></td>    <td style=""display: hidden; border-bottom: %border_style%;""></td></tr>");

                Dictionary<string, string> data = new Dictionary<string, string>() {
                    { "First Name", User.FirstName },
                    { "Last Name", User.LastName },
                    { "Email", User.Email },
                    { "Role", CSCRole.Instance().GetByPrimaryKey(User.UserRoles.First().RoleID).Name }
                };

                // Row colours alternate starting with #FAF5EE: rows 1 and 3 get that colour and
                // rows 2 and 4 get white.
                bool oddRow = false;
                foreach (string key in data.Keys) {
                    sb.Append(String.Format(
                        @"<tr style=""background-color: {0};"">"
                        , (oddRow ? "#FFFFFF" : "#FAF5EE")));
                    // Keys and values are HTML-encoded, so user-entered names cannot inject markup
                    // into the admin email.
                    sb.Append(String.Format(
                        @"<td style=""border: %border_style%; border-right-style: none; border-top-style: none;"">{0}</td><td style=""border: %border_style%; border-top-style: none;"">{1}</td>"
                        , Welravia.Web.Utils.CUtils.HtmlEncode(key)
                        , Welravia.Web.Utils.CUtils.HtmlEncode(data[key])
                        ));
                    sb.Append(@"</tr>");
                    oddRow = !oddRow;
                }
                sb.Append(@"</tbody>");
                sb.AppendLine("</table>");

                // The text is encoded first and the {b} markers are swapped for tags afterwards,
                // so the bold tags survive encoding.
                sb.AppendLine(Welravia.Web.Utils.CUtils.HtmlEncode("Click, or copy and paste, the following link if you want to {b}grant{/b} access to this user and send a follow up email:").Replace("{b}", "<b>").Replace("{/b}", "</b>"));
                sb.AppendLine(String.Format(@"&nbsp;&nbsp;&nbsp;&nbsp;<a href=""{0}"">{1}</a>", url1, url1));
                sb.AppendLine("");
                sb.AppendLine(Welravia.Web.Utils.CUtils.HtmlEncode("Click, or copy and paste, the following link if you want to {b}deny{/b} access to this user and send a follow up email:").Replace("{b}", "<b>").Replace("{/b}", "</b>"));
                sb.AppendLine(String.Format(@"&nbsp;&nbsp;&nbsp;&nbsp;<a href=""{0}"">{1}</a>", url2, url2));

                // Every line break from AppendLine becomes <br />. The sign-off is called with an
                // empty email, so it lists all request-access addresses.
                string body = sb.ToString().Replace(Environment.NewLine, "<br />").Replace("%border_style%", "1px solid #999999") + getEmailSignoffText(true, "");

                eDetail.ToEmailList = new string[] { adminEmail };
                eDetail.Subject = "Registration Request";
                eDetail.Body = body;
                eDetail.IsBodyHTML = true;
                eDetail.SendApplicationEmail();
            }

            r.Data = true;
        } catch (Exception ex) {
            // Any exception, including the validation failure raised above, is recorded on the
            // result instead of escaping the web method.
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }

    /// <summary>
    /// Builds an absolute link to the Administration module's ProcessRegistration page. It adds the
    /// query items RUID (user id), VC (verification code), IGA and IUA (the tri-state values as
    /// integers) and AE (the admin email, URL-encoded first).
    /// </summary>
    private string constructRegistrationProcessURL(int userID, string verificationCode, string adminEmail, enCETriState isGrantAccess, enCETriState isUserActivation) {
        string url = CUtils.GetAbsoluteURL(CUtils.ConstructModuleURL(enCEModule.Administration, null, "ProcessRegistration"));
        url = CUtils.AppendQueryStringItem(url, "RUID", userID.ToString());
        url = CUtils.AppendQueryStringItem(url, "VC", verificationCode);
        url = CUtils.AppendQueryStringItem(url, "IGA", ((int)isGrantAccess).ToString());
        url = CUtils.AppendQueryStringItem(url, "IUA", ((int)isUserActivation).ToString());
        url = CUtils.AppendQueryStringItem(url, "AE", Server.UrlEncode(adminEmail));
        return url;
    }

    private string getEmailSignoffText(bool isHTML, string email) {
        StringBuilder sb = new StringBuilder();
        if (email == "") {
            string[] adminEmail = ProjectHandler.UserManager.GetRequestAccessEmails().ToArray();
            email = String.Join(" / ", adminEmail);
        }
        sb.AppendLine("");
        sb.AppendLine("From,");
        sb.AppendLine(String.Format("{0} Team", CAppManager.AppName));
        sb.AppendLine("");
        sb.AppendLine(@"Please feel free to forward any questions or comments to TOKEN_CONTACT_US_EMAIL");

        string str = sb.ToString();
        if (isHTML) {
            str = CUtils.HtmlEncode(str, true, false);
        }
        str = str.Replace("TOKEN_CONTACT_US_EMAIL", isHTML ? email : String.Format(@"<a href='mailto: {0}'>{0}</a>", email));

        return str;
    }

    /// <summary>
    /// Requires a signed-in user. It reads the stored verification code itself and uses the
    /// caller's own email as the admin email, then delegates. When a code is still stored, the
    /// delegated call takes the matching-code branch; a missing detail record passes a null code.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ForceProcessRegistrationRequest(int UserID, enCETriState IsGrantAccess, enCETriState IsUserActivation) {
        CServiceResult authResult = GetServiceResult(true);
        if (IsServiceResultError(authResult)) {
            return authResult;
        }
        CEUser currUser = CSCUser.Instance().GetByPrimaryKey(AuthUserID);
        CEUserDetail974 userDetail = CSCUserDetail974.Instance().GetByPrimaryKey(UserID);

        return ProcessRegistrationRequest(UserID, userDetail == null ? null : userDetail.VerificationCode, currUser.Email, IsGrantAccess, IsUserActivation);
    }

    /// <summary>
    /// Has two paths. If the code in the link matches the stored one, both the user and the detail
    /// are updated and the user is emailed. Otherwise the caller must be signed in, and only the
    /// detail's status is changed.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProcessRegistrationRequest(int UserID, string VerificationCode, string adminEmail, enCETriState IsGrantAccess, enCETriState IsUserActivation) {
        CServiceResult r = GetServiceResult(false);
        if (IsServiceResultError(r)) {
            return r;
        }

        try {
            CRegistrationProcessResult974 PatronDataResult = new CRegistrationProcessResult974();
            CEUser patron = null;
            // The detail is loaded before any check, and the user is loaded only for a nonzero
            // UserID.
            CEUserDetail974 patronData974 = CSCUserDetail974.Instance().GetByPrimaryKey(UserID);
            PatronDataResult.Success = false;

            if (UserID != 0) {
                patron = ProjectHandler.UserManager.UserByID(UserID, true);
            }
            // An empty detail stands in for a missing one, so the property reads below do not
            // fail; its UserID of 0 keeps the code match from succeeding.
            if (patronData974 == null) {
                patronData974 = new CEUserDetail974();
            }

            // The code is normalised through ForceString before the exact, case-sensitive
            // comparison below.
            VerificationCode = CLibraryUtils.ForceString(VerificationCode);
            // Any value other than Yes counts as declined. The word is used in the audit labels
            // and in the failure message.
            string approved = IsGrantAccess == enCETriState.Yes ? "approved" : "declined";

            // All four conditions are needed: an existing user, an existing detail, and a code
            // equal to the stored one. Because a successful pass nulls the stored code, clicking
            // the same link again no longer matches and falls to the signed-in branch.
            if (patron != null && patron.UserID != 0 && patronData974.UserID != 0 && VerificationCode.Equals(patronData974.VerificationCode, StringComparison.InvariantCulture)) {
                patronData974.RegistrationCode = null;    // successful, so make sure we remove it and wipe out the verification code!
                patronData974.VerificationCode = null;
                // Grant unlocks the user and sets Approved. Every other value, No or the third
                // tri-state, locks the user and sets Denied.
                if (IsGrantAccess == enCETriState.Yes) {
                    patron.IsLocked = false;    // just to make sure since it should be false
                    patronData974.AccountStatusID = (short)enAccountStatus974.Approved;
                } else {
                    patron.IsLocked = true;    // deactivate, so they cannot login
                    patronData974.AccountStatusID = (short)enAccountStatus974.Denied;
                }

                // The user is saved before the detail, and both saves carry the same audit label.
                patron = ProjectHandler.UserManager.Save(patron, "Process Registration - " + approved);
                patronData974 = CSCUserDetail974.Instance().Save(CAppManager.AppSettings, patronData974, "Process Registration - " + approved);

                PatronDataResult.Success = true;
                PatronDataResult.Email = patron.Email;
                PatronDataResult.Message = "";

                // email the patron confirmation of approval or declination
                try {
                    StringBuilder sb = new StringBuilder();
                    // The first pass replaces the %%...%% tokens in the plain-text template before
                    // any HTML encoding.
                    NameValueCollection tokens = new NameValueCollection() {                
                        { "%%FIRST_NAME%%", patron.FirstName },
                        { "%%LAST_NAME%%", patron.LastName },
                        { "%%APP_NAME%%", CAppManager.AppName },
                        { "%%URL%%", CAppManager.SiteURL },
                        { "%%USERNAME%%", patron.Username }
                    };

                    // compose the email
                    sb.AppendLine(@"Dear %%FIRST_NAME%% %%LAST_NAME%%,");
                    sb.AppendLine(@"");

                    if (IsGrantAccess == enCETriState.Yes) {
                        sb.AppendLine(@"You have been successfully granted access to the %%APP_NAME%%.");
                        sb.AppendLine(@"");
                        sb.AppendLine(@"To access the application, please use the following information:");
                        sb.AppendLine(@"{b}URL{/b}: %%URL%%");
                        sb.AppendLine(@"{b}Username{/b}: %%USERNAME%%");
                        sb.AppendLine(@"");
                        sb.AppendLine(@"The login password is the same as what you had specified during your initial registration process. If you have forgotten or wish to reset your password, please use the above link to access the Forgot Password feature.");
                    } else {
                        sb.AppendLine(@"The Administrator has reviewed your registration request and unfortunately at this time has decided to deny you access to the %%APP_NAME%%.");
                        sb.AppendLine(@"");
                        sb.AppendLine(@"Please contact the Administrator personally if this is a mistake and you wish to discuss this further. Otherwise, no further action is required from you at this time.");
                    }
                    string mail = Welravia.Web.Utils.CUtils.ReplaceToks(sb.ToString(), tokens);

                    // Encode html and apply post formatting
                    tokens.Clear();
                    tokens.Add(Environment.NewLine, @"<br />");
                    tokens.Add(@"{b}", "<b>");
                    tokens.Add(@"{/b}", "</b>");
                    mail = Welravia.Web.Utils.CUtils.ReplaceToks(Welravia.Web.Utils.CUtils.HtmlEncode(mail), tokens) + getEmailSignoffText(true, adminEmail);

                    // send the email to patron
                    CUtils.SendApplicationEmail(patron.Email, String.Format("Registration Request - {0}", IsGrantAccess == enCETriState.Yes ? "Approved" : "Declined"), mail, true);
                    PatronDataResult.Message = IsGrantAccess == enCETriState.Yes ? "The user account has been successfully activated." : "The user account has been deactivated and denied access.";
                } catch (Exception) {
                    PatronDataResult.Message = String.Format("The user ({0}) has been {1} access, however unable to send a confirmation email to the user due to an unexpected error.", patron.Email, approved);
                }
            } else {
                // Without a matching code, a signed-in user is required. An anonymous request with
                // a stale or wrong code gets the authentication error.
                CServiceResult authResult = GetServiceResult(true);
                if (IsServiceResultError(authResult)) {
                    return authResult;
                }
                // This branch changes only the detail record. The user's IsLocked flag is left
                // alone and no email is sent.
                if (IsGrantAccess == enCETriState.Yes) {
                    patronData974.RegistrationCode = null;    // make sure we remove it so they do not need to go through the registration process again!
                    patronData974.VerificationCode = null;
                    patronData974.AccountStatusID = (short)enAccountStatus974.Approved;
                    patronData974 = CSCUserDetail974.Instance().Save(CAppManager.AppSettings, patronData974, "Process Registration - approved");
                } else if (IsGrantAccess == enCETriState.No) {
                    patronData974.RegistrationCode = null;    // make sure we remove it; it will not matter they have to re-login because of the deactivation and denial
                    patronData974.VerificationCode = null;
                    patronData974.AccountStatusID = (short)enAccountStatus974.Denied;
                    patronData974 = CSCUserDetail974.Instance().Save(CAppManager.AppSettings, patronData974, "Process Registration - declined");
                } else {
                    // A tri-state value that is neither Yes nor No is rejected here, and the catch
                    // below reports it as a validation error.
                    throw new CRequestValidationEx("The link specified is either invalid or the user registration was previously processed.");
                }
            }
            // In the signed-in branch, Success stays false even though the status was saved.
            r.Data = PatronDataResult;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }

    /// <summary>
    /// Reads users from the first worksheet of a file in the caller's own upload folder. It
    /// validates names and emails, rejects in-file duplicates and drops emails already in the
    /// database. Unless IsTestRun is set, it creates each remaining user as an approved Rep.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UploadListUsers(string UploadFileName, bool IsTestRun) {
        CServiceResult r = GetServiceResult(true);
        if (IsServiceResultError(r)) {
            return r;
        }

        try {
            List<CEUser> users = new List<CEUser>();
            // The path is the uploads base, then the signed-in user's id, then the file name.
            // Path.GetFileName drops any directory parts from the client-supplied name. If no such
            // file exists, Data is an empty array.
            string filePath = String.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, AuthUserID, Path.GetFileName(UploadFileName));
            if (File.Exists(filePath)) {
                CExcel excel = new CExcel(filePath);
                IWorksheet ws = excel.GetWorksheetByIndex(0);
                NameValueCollection spInputs = new NameValueCollection();
                
                string[] columns = { };
                int currRow = 0;
                string cellValue = "";
                // Row 0 is read as data, not a header. Column 0 is the first name, column 1 the
                // last name and column 2 the email.
                cellValue = CLibraryUtils.ForceString(ws.Cells[currRow, 0].Text).Trim();

                foreach (string col in columns) {
                    spInputs.Add(col, "");
                }

                Regex oracleSubAccountRegEx = new Regex(@"\s((PH[/].+?)|(R[&]D.+?)|(GZ[/].+?)|(\(SAF\))|(\(QC\))|(\(EBM\)))$", RegexOptions.Compiled);

                // read the excel file till the end for a valid name, at least first name
                while (cellValue != "") {
                    // create a new user
                    CEUser user = new CEUser();
                    // The loop stops at the first row whose first-name cell is blank after
                    // trimming, so a blank row ends the list even if rows follow.
                    user.FirstName = cellValue.Trim();            // required
                    user.LastName = CLibraryUtils.ForceString(ws.Cells[currRow, 1].Text).Trim();
                    user.Email = CLibraryUtils.ForceString(ws.Cells[currRow, 2].Text).Trim();       // required

                    // The email is checked only when both names passed, and any validation
                    // exception marks the row invalid.
                    bool valid = true;

                    try {
                        CSecurity.ValidateName(user.FirstName, "First Name");
                        CSecurity.ValidateName(user.LastName, "Last Name");
                    } catch (Exception) {
                        valid = false;
                    }

                    try {
                        if (valid) {
                            CSecurity.ValidateEmail(user.Email, "Email");
                        }
                    } catch (Exception) {
                        valid = false;
                    }
                    // In a real run an invalid row is skipped and reading goes on. In a test run
                    // reading stops at the first invalid row, so users holds only the valid rows
                    // above it.
                    if (valid) {
                        users.Add(user);
                    } else if (IsTestRun) {
                        // if it is a test run, we only need to find the first one not valid
                        // then exit out of the loop
                        break;
                    }

                    currRow++;
                    cellValue = CLibraryUtils.ForceString(ws.Cells[currRow, 0].Text).Trim();
                }

                if (users.Select(o=>o.Email.ToLower()).Distinct().Count() != users.Count){
                    throw new CRequestValidationEx("One or more email address is duplicated; require unique email addresses for the user list.");
                }

                CUserHandler userMgr = ProjectHandler.UserManager;

                // remove the duplicated entries from the database
                CEUsers existingUsers = userMgr.UserByForeignKey();
                if (existingUsers == null) {
                    existingUsers = new CEUsers();
                }

                List<CEUser> inputUsers = new List<CEUser>();
                // An entry is dropped, not reported as an error, when its email matches an
                // existing user's email, ignoring case.
                foreach (CEUser inputUser in users) {
                    bool isDupplicate = false;
                    foreach (CEUser existingUser in existingUsers) {
                        if (inputUser.Email.Equals(existingUser.Email, StringComparison.InvariantCultureIgnoreCase)) {      //只要檢查email就好了
                            isDupplicate = true;
                            break;
                        }
                    }
                    if (!isDupplicate) {
                        inputUsers.Add(inputUser);
                    }
                }

                users = inputUsers;
                CEUsers addedUsers = new CEUsers();
                // A test run saves nothing, but still returns the users that would have been
                // created.
                if (!IsTestRun) {
                    foreach (CEUser user in users) {
                        CEUser patron = new CEUser();
                        patron.FirstName = user.FirstName;
                        patron.LastName = user.LastName;
                        patron.Email = user.Email;
                        // The username is the email address, so the email uniqueness checks above
                        // also keep usernames apart.
                        patron.Username = patron.Email;
                        patron.PasswordEncrypted = CUtils.Encrypt(Guid.NewGuid().ToString());    // this is not an actual password; however must be non-null in the database
                        patron.IsDeleted = false;
                        patron.IsLocked = false;

                        CEUserRoles urs = new CEUserRoles();
                        urs.Add(new CEUserRole() {
                            RoleID = (short)enRoleID.Rep
                        });
                        patron.UserRoles = urs.ToArray();

                        // The detail is saved as Approved with no verification code, so these
                        // users never go through the registration approval flow.
                        patron = userMgr.Save(patron, "preapproved user", true);

                        CEUserDetail974 pd974 = new CEUserDetail974();
                        pd974.UserID = patron.UserID;
                        pd974.AccountStatusID = (short)enAccountStatus974.Approved;

                        pd974 = CSCUserDetail974.Instance().Save(CAppManager.AppSettings, pd974, "preapproved user detail");
                    }
                }
                excel.CloseWorkbook();
            }
            // Data holds the surviving users: valid, unique in the file and not already in the
            // database.
            r.Data = users.ToArray();   // return the valid users to the UI for display the result
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }

    /// <summary>
    /// The client-supplied detail is saved with the deepSave flag passed through, and the stored
    /// entity is returned.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDetailSave(CEUserDetail974_JSON userDetail, bool deepSave) {
        CServiceResult r = GetServiceResult(true);
        if (IsServiceResultError(r)) {
            return r;
        }
        try {
            CEUserDetail974 saved = CSCUserDetail974.Instance().Save(CAppManager.AppSettings, userDetail, "save - userDetail", deepSave);
            r.Data = saved;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, r);
        }
        return r;
    }

    /// <summary>
    /// Loads one detail record by its UserID key, and DeepLoad is passed through to the service
    /// call.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDetailGetByPrimaryKey(int UserID, bool DeepLoad) {
        CServiceResult r = GetServiceResult(true);
        if (IsServiceResultError(r)) {
            return r;
        }

        CEUserDetail974 patron = null;
        try {
            patron = CSCUserDetail974.Instance().GetByPrimaryKey(UserID, DeepLoad);
            r.Data = patron;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }

    /// <summary>
    /// Joins a sorted, paged list of users with the detail records filtered by UserID and
    /// AccountStatusID. A detail is kept only if its user is on the page, and it gets that user
    /// attached. NumItems is the count of users on the page, not of matched details: 10 users with
    /// 7 matching details give 7 items and NumItems 10.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDetailGetByForeignKey(int UserID, int AccountStatusID, enColUser SortColumn, bool SortAscending, int PageSize, int PageNum) {
        // The result is created directly instead of through GetServiceResult, so there is no early
        // error check here.
        CServiceResult r = new CServiceResult();

        CEUserDetail974s eusersDetail = null;
        CServiceDataEnumerable enumerable = new CServiceDataEnumerable();
        try {
            eusersDetail = CSCUserDetail974.Instance().GetByForeignKey(UserID, AccountStatusID);

            CEUserDetail974s filteredEusersDetail = new CEUserDetail974s();
            CEUsers eusers = CSCUser.Instance().GetByForeignKey(0, null, null, -1, SortColumn, SortAscending, PageSize, PageNum);
            // fill the better users
            foreach (CEUser euser in eusers) {
                foreach (CEUserDetail974 pd in eusersDetail) {
                    if (euser.UserID == pd.UserID) {
                        pd.User = euser;
                        filteredEusersDetail.Add(pd);
                    }
                }
            }

            enumerable.SetValue(filteredEusersDetail);
            enumerable.NumItems = eusers.Count;

            r.Data = enumerable;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }

    /// <summary>
    /// Searches through the data-access class with the signed-in user's id, and NumItems is taken
    /// from the list the data layer returns.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDetailGetSearch(int AccountStatusID, string SearchText, enColUserDetail974Search SortColumn, bool SortAscending, int PageSize, int PageNum) {
        CServiceResult r = new CServiceResult();
        CServiceDataEnumerable enumerable = new CServiceDataEnumerable();

        try {
            CDAUserDetail974 dao = new CDAUserDetail974();
            CEUserDetail974Searchs list = dao.GetUserDetail974Search(AuthUserID, AccountStatusID, SearchText, SortColumn, SortAscending, PageSize, PageNum);

            enumerable.SetValue(list);
            enumerable.NumItems = list.NumItems;

            r.Data = enumerable;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }

    
    /// <summary>
    /// Data is the account status id only when the credentials find an existing user that the user
    /// manager reports active; every other case returns null.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetUserAccountStatus(string Username, string Password)
    {
        CServiceResult r = new CServiceResult();

        try
        {
            CEUser user = ProjectHandler.UserManager.UserByLoginCredentials(Username,Password);

            if(user != null && user.UserID != 0 && ProjectHandler.UserManager.IsActive(user))
            {
                CEUserDetail974 patron = CSCUserDetail974.Instance().GetByPrimaryKey(user.UserID);
                r.Data = patron.AccountStatusID;
            }else
            {
                r.Data = null;
            }
        } catch (Exception ex)
        {
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }
    
    /// <summary>
    /// Before saving, deletes the stored scenarios that match Default share type and this ModelID
    /// (with ApplicationID and UserID passed as 0). The incoming scenario is then saved in their
    /// place.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult SaveAdminScenario(CEModelScenarioJSON ModelScenario, string ModelID) {
        CServiceResult r = GetServiceResult(true);
        if (IsServiceResultError(r)) {
            return r;
        }
        r.Data = null;

        try {
            // always delete the old data and save a new one
            CEModelScenarios scenarios = CSCModelScenario.Instance().GetByForeignKey(ApplicationID: 0, UserID: 0, ShareTypeID: (int)enCEModelScenarioShareType.Default, ModelID: ModelID);
            foreach (CEModelScenario ms in scenarios) {
                CSCModelScenario.Instance().Delete(CAppManager.AppSettings, ms);
            }

            // A new scenario (id 0) is assigned to the current user and marked as default.
            if (ModelScenario.ScenarioID == 0) {
                ModelScenario.UserID = MyUser.UserID;
                ModelScenario.IsDefault = true;
            }

            // A share type of 0 means none was given, so it falls back to Default.
            if (ModelScenario.ShareTypeID == 0) {
                ModelScenario.ShareTypeID = (short)enCEModelScenarioShareType.Default;
            }

            r.Data = CSCModelScenario.Instance().Save(CAppManager.AppSettings, ModelScenario, "Save default scenario");
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }

    /// <summary>
    /// If the scenario exists and is not already default, every stored scenario is saved with
    /// IsDefault true only for the chosen id. Data is true after that change, and false if the
    /// scenario is missing or already default.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult SetDefaultScenario(int scenarioId) {
        CServiceResult r = new CServiceResult();

        try {
            CEModelScenario ms = CSCModelScenario.Instance().GetByPrimaryKey(scenarioId);

            if (ms != null && ! ms.IsDefault) {
                CEModelScenarios msCol = CSCModelScenario.Instance().GetAll();
                
                foreach (CEModelScenario m in msCol) {
                    m.IsDefault = (m.ScenarioID == ms.ScenarioID);
                    CSCModelScenario.Instance().Save(CAppManager.AppSettings, m, "Save scenario");
                }
                r.Data = true;
            } else {
                r.Data = false;
            }

        } catch (Exception ex) {
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }
 
    /// <summary>
    /// Returns the handler's detail for the locally stored model document.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetExternalModelResourceDetail() {
        CServiceResult r = GetServiceResult(true);
        if (IsServiceResultError(r)) {
            return r;
        }

        try {
            r.Data = ProjectHandler.GetModelDocumentDetail();
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }

    /// <summary>
    /// Downloads the model document from the URL in the ExternalModelResourceURL setting, using a
    /// built-in default when the setting is absent. It writes the file over the handler's document
    /// path, then returns the refreshed detail.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult SyncExternalModelResource() {
        CServiceResult r = GetServiceResult(true);
        if (IsServiceResultError(r)) {
            return r;
        }

        try {
            WebClient wClient = new WebClient();
            // overwrite the file automatically
            wClient.DownloadFile(CAppManager.GetApplicationSetting("ExternalModelResourceURL", "http://pi.example/data_stream.asp?product_group=1915&p=pi&language=E"), ProjectHandler.GetModelDocumentFilePath());

            r.Data = ProjectHandler.GetModelDocumentDetail();
        } catch (Exception ex) {
            // A download or write failure is logged as well as returned in the result.
            CUtils.Log(ex);
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }

    /// <summary>
    /// Gets the <see cref="CEAccountStatus974"/> objects that are related to the specified foreign key table columns.
    /// </summary>
    /// <param name="SortColumn">The column used for sorting the <see cref="CEAccountStatus974"/> objects.</param>
    /// <param name="SortAscending">if set to <c>true</c> then sort the items in ascending order, otherwise sort items in descending order.</param>
    /// <param name="PageSize">The maximum number of records to return.</param>
    /// <param name="PageNum">The index of the page to return, index is zero-based and if set to -1 then all pages are returned.</param>
    /// <returns>
    /// A union of <see cref="CEAccountStatus974"/> objects.
    /// </returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccountStatusGetByForeignKey(enColAccountStatus974 SortColumn, bool SortAscending, int PageSize, int PageNum) {
        // GetServiceResult is called with no argument here, unlike the signed-in checks elsewhere.
        CServiceResult r = GetServiceResult();
        if (IsServiceResultError(r)) { 
            return r; 
        }

        try {
            CServiceDataEnumerable enumerable = new CServiceDataEnumerable();
            CEAccountStatus974s eaccountStatuss = CSCAccountStatus974.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            // A null list is replaced by an empty one, so the client always receives an
            // enumerable; NumItems is not set.
            if (eaccountStatuss == null) {
                eaccountStatuss = new CEAccountStatus974s();
            }

            enumerable.SetValue(eaccountStatuss);

            r.Data = enumerable;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, r);
        }

        return r;
    }
}
