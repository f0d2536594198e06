using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Collections.Specialized;
using System.Text;
using System.Data;
using Welravia.Web.Utils;
using Welravia.Library.Utils;
using Project947;
using Project947.Service.Client;
using Project947.Business.Entities;
using Base.Business.Entities;
using SpreadsheetGear;
using System.IO;
using Base.Service.Client;
using Welravia.Library;
using System.Text.RegularExpressions;
using Controller;
using WebApplication;

public partial class ws947 : CBaseWebService
{
    private string getEmailMessageTableHTML(List<CEmailTableRow947> rows)
    {
        // Initialize our StringBuilder object
        StringBuilder email = new StringBuilder();

        email.Append("<table border=\"0\" cellpadding=\"3\" cellspacing=\"0\" style='margin-left: 10px; margin-top: 5px;'>");
        email.Append("<tr style=\"display: hidden;\">" +
                     "    <td style=\"display: hidden; border-bottom: %border_style%;\"></td>" +
                     "    <td style=\"display: hidden; border-bottom: %border_style%;\"></td>" +
                     "</tr>");
        
        if (rows == null)
        {
            rows = new List<CEmailTableRow947>();
        }

        for (int i = 0; i < rows.Count; i++)
        {
            CEmailTableRow947 row = rows[i];

            row.HeadingCellCss = CLibraryUtils.ForceString(row.HeadingCellCss).Trim();
            row.ContentCellCss = CLibraryUtils.ForceString(row.ContentCellCss).Trim();
            row.HeadingCellCss = (row.HeadingCellCss != "" ? " " : "") + row.HeadingCellCss;
            row.ContentCellCss = (row.ContentCellCss != "" ? " " : "") + row.ContentCellCss;

            // Build out our U.I. table
            email.Append(string.Format("<tr style=\"background-color: {0};\">", (i % 2 == 0 ? "#FFFFFF" : "#FAF5EE")));
            email.Append(string.Format("<td valign=\"top\" style=\"border: %border_style%; border-right-style: none; border-top-style: none;{0}\">{1}</td>" +
                                       "<td valign=\"top\" style=\"border: %border_style%; border-top-style: none;{2}\">{3}</td>",
                                        row.HeadingCellCss, CUtils.HtmlEncode
                                        (
                                            row.Heading
                                        ),
                                        row.ContentCellCss, 
                                        (
                                            row.IsContentHTML ?
                                            CLibraryUtils.ForceString(row.Content) :
                                            CUtils.HtmlEncode
                                            (
                                                row.Content
                                            )
                                        )
                                        ));
            email.Append("</tr>");
        }
        
        email.Append("</tbody>");
        email.AppendLine("</table>");

        return email.ToString();
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult ProcessRegistrationRequest()
    {

        // Initialize the service result
        CServiceResult sr = GetServiceResult(false);

        if (IsServiceResultError(sr))
        {
            return sr;
        }

        try
        {
            CRegistrationProcessResult947 result = new CRegistrationProcessResult947();

            NameValueCollection query = HttpUtility.ParseQueryString(HttpContext.Current.Request.UrlReferrer.Query);
            int userID = CLibraryUtils.ForceInt(query["RUID"], 0);
            int _platformID = CLibraryUtils.ForceInt(query["RPID"], 0);
            string verificationCode = CLibraryUtils.ForceString(query["VC"]);
            string approvalStatus = CLibraryUtils.ForceString(query["AE"]);
            enCETriState isGrantAccess = CUtils.ForceValidEnumValue(query["IGA"], enCETriState.Null);
            CEPlatform platform = _platformID != 0 ? CSCPlatform.Instance().GetByPrimaryKey(_platformID) : null;

            bool isValid = true;
            CEUser user = null;
            CEUserRegistration947 userRegistration = null;
            CEUserRegistrationPlatformRole947 userRegistrationPlatformRole = null;
            bool isPlatformNotSupported = false;

            // First, verify the we have sufficient data to process the request...
            if (verificationCode == "" ||
                userID == 0 ||
                _platformID == 0 ||
                approvalStatus == "" ||
                isGrantAccess == enCETriState.Null)
            {
                // Data in the links collection is not adequate...
                isValid = false;
            }

            // Second, try to find the user that matches the provided request ID...
            if (isValid)
            {
                user = ProjectHandler.UserManager.UserByID(userID, true);

                if (user == null || user.UserID == 0)
                {
                    // Not a real user or the request ID is invalid...
                    isValid = false;
                }
            }

            // Third, try to find the user's registration entry in the database, matching based on userID
            if (isValid)
            {
                userRegistration = CSCUserRegistration947.Instance().GetByPrimaryKey(user.UserID);

                // Verify that the provided verification (Security code) is valid...
                if (userRegistration == null ||
                    userRegistration.UserID == 0 ||
                    !verificationCode.Equals(userRegistration.RegistrationCode, StringComparison.InvariantCulture))
                {
                    // Cannot find the user registration...
                    isValid = false;
                }

            }

            // Four, try to find the user's suggested roles based on the current platform being applied...
            if (isValid)
            {
                // Based on the user's current platform, lookup their possible roles...
                //  Note: for now, we only support the administration role that can be assigned, but in the 
                //  future, appropriate filters should be applied...
                CEUserRegistrationPlatformRole947s userRegistrationPlatformRoles = CSCUserRegistrationPlatformRole947.Instance().
                    GetByForeignKey(userID, 0, _platformID);

                if (userRegistrationPlatformRoles.Any())
                {
                    // There is a role mapping detailed for this user and this platform...
                    userRegistrationPlatformRole = userRegistrationPlatformRoles.First();
                }

                // Verify that a role assignment was found...
                if (userRegistrationPlatformRole == null ||
                    userRegistrationPlatformRole.UserID == 0 ||
                    userRegistrationPlatformRole.RoleID == 0)
                {
                    // Assignment for the user and the platform does not exist...
                    isValid = false;
                }

                // If the user registration billing platform role could not be resolved, perhaps our user was 
                // registering for a plugin that does not have roles associated to the billing platform, so we will 
                // use our billing platform then...
                if (!isValid)
                {
                    // Get our billing platform object so that we can look up a match based on the billing platform's
                    // PlatformID...
                    CPluginEditorController billingPlatformController = ProjectHandler.
                        GetController<Controller.CPluginEditorController>("PluginEditor", false);

                    // Get all of the platforms that are managed by the billing platform...
                    CEPlatforms managedPlatformCollection = billingPlatformController.PlatformListUnmanaged();

                    // Loop through all of the managed platforms to see if there is a match for the platform being 
                    // processed...
                    if (managedPlatformCollection.Any(o => o.PlatformID == _platformID))
                    {
                        isPlatformNotSupported = true;
                        isValid = true;
                    }
                }
            }

            // Didn't pass the initial validation...
            if (!isValid)
            {
                // Fail with an explanation...
                throw new CRequestValidationEx("The link specified is either invalid or the user registration was " +
                                               "previously processed.");
            }

            CEPlatformDefaultRequestRoles defaultRoles = null;

            if (!isPlatformNotSupported)
            {
                defaultRoles =
                    CSCPlatformDefaultRequestRole.Instance().GetByForeignKey(_platformID, 0,
                                                                             enColPlatformDefaultRequestRole.
                                                                                 PlatformDefaultRequestRoleID,
                                                                                 default(bool), 1, 1);
            }

            CEUserClassificationPlatformRole defaultRole = null;

            if (defaultRoles != null && defaultRoles.Any())
            {
                defaultRole = CSCUserClassificationPlatformRole.Instance().GetByPrimaryKey(userID,
                                                                                           defaultRoles.
                                                                                               First().RoleID);
            }
            else if (!isPlatformNotSupported)
            {
                throw new CRequestValidationEx("There is no default access role available to grant/deny access " + 
                                               "for the user.");
            }

            string templateName = null;

            // Is the user approved?
            if (isGrantAccess == enCETriState.Yes)
            {
                CEUserDetail947 userDetail = CSCUserDetail947.Instance().GetByPrimaryKey(userID);

                // if the user detail command results in a null (which is possible), instantiate the object...
                if (userDetail == null)
                {
                    userDetail = new CEUserDetail947();
                }

                // If the user exists, but does not have a user detail object (user may be created per admin request),
                // create the user detail object for this user
                if (userDetail.UserID == 0 || userDetail.AccountStatusID == 1)
                {
                    userDetail.UserID = userID;
                    userDetail.IsApproved = true;
                    userDetail.AccountStatusID = 2;
                    CSCUserDetail947.Instance().Save(CAppManager.AppSettings, userDetail, "registration - approved");
                }

                // Unlock the user account...

                // If the user is locked...
                if (user.IsLocked && userDetail.AccountStatusID == 2)
                {
                    user.IsLocked = false;
                    user = ProjectHandler.UserManager.Save(user, "registration - unlock account");
                }

                // Only for supported platforms...
                if(!isPlatformNotSupported)
                {
                    // Assign the default role if the user does not have it yet...
                    if(defaultRole == null || defaultRole.RoleClassificationID == 0)
                    {
                        // Finish by assigning the role...
                        defaultRole = new CEUserClassificationPlatformRole
                        {
                            UserID = userID,
                            RoleID = defaultRoles.First().RoleID
                        };

                        // Grant the default role to the user...
                        CSCUserClassificationPlatformRole.Instance().ReassignPlatformRole(CAppManager.AppSettings,
                                                                                          defaultRole,
                                                                                          "registration - " +
                                                                                          "grant access");
                    }
                }

                templateName = "TemplateEmailRegistrationRequestGranted.html";
            }
            else if (isGrantAccess == enCETriState.No)
            {
                // Delete the role mapping to remove access for the user...
                if(defaultRole != null && defaultRole.RoleClassificationID != 0)
                {
                    CSCUserClassificationPlatformRole.Instance().Delete(CAppManager.AppSettings, defaultRole);
                }

                templateName = "TemplateEmailRegistrationRequestDenied.html";
            }

            // Clean up the user registration...
            if (userRegistrationPlatformRole != null)
            {
                CSCUserRegistrationPlatformRole947.Instance().Delete(CAppManager.AppSettings,
                                                                     userRegistrationPlatformRole);
            }

            // Finish by notifying the user of the approval/denial (setup the replacement tokens)...
            NameValueCollection replaceTokens = new NameValueCollection();

            result.Email = user.Email;
            result.Message = CUtils.HtmlEncode(string.Format("Default access has been {0} to the user " + 
                                                             "(%%EMAIL%%) and a follow up e-mail has been sent.",
                                                             isGrantAccess == enCETriState.Yes 
                                                                ? "granted" 
                                                                : "denied"));

            // Replace the e-mail address in the message, found with a token...
            replaceTokens.Add("%%EMAIL%%", "<b>" + CUtils.HtmlEncode(user.Email) + "</b>");
            result.Message = CUtils.ReplaceToks(result.Message, replaceTokens);

            // Add the rest of the result...
            result.IsHTML = true;
            result.Success = true;
            
            try
            {
                // Get the list of supported platform admins...
                CPlatformEmailDetail947s adminEmails = CSCProject947.Instance().PlatformEmailDetailList(_platformID,
                                                                                                        0,
                                                                   0, null);

                if (platform == null)
                {
                    platform = new CEPlatform();
                }

                // Setup the replacements for the template...
                if (adminEmails == null || !adminEmails.Any())
                {
                    // If we don't have any admin emails for the selected platform (for some reason) we will 
                    // just send an e-mail to ourselves...
                    adminEmails = new CPlatformEmailDetail947s
                    {
                        new CPlatformEmailDetail947
                        {
                            Email = CAppManager.ContactUsEmail
                        }
                    };
                }

                StringBuilder emailAdminTags = new StringBuilder();
                string delimiter = CUtils.HtmlEncode(", ");

                // Loop through all of the emails and create simple links for our template engine...
                for (int i = 0; i < adminEmails.Count; i++)
                {
                    CPlatformEmailDetail947 adminEmail = adminEmails[i];

                    emailAdminTags.Append((i > 0 ? delimiter : "") + string.Format("<a href=\"mailto: {0}\">{0}</a>",
                                                               adminEmail.Email));
                }

                replaceTokens = new NameValueCollection
                {
                    {"%%FIRST_NAME%%", CUtils.HtmlEncode(user.FirstName)},
                    {"%%LAST_NAME%%", CUtils.HtmlEncode(user.LastName)},
                    {"%%PLATFORM_NAME%%", CUtils.HtmlEncode(platform.GetProperName())},
                    {"%%USERNAME%%", CUtils.HtmlEncode(user.Username)},
                    {"%%PLATFORM_ADMIN_EMAILS%%", emailAdminTags.ToString()}
                };

                // Create the e-mail message that is to be sent to the user...
                CEmailDetail emailDetail = ProjectHandler.PopulateEmailDetailFromTemplate(templateName, replaceTokens);

                emailDetail.Subject =
                    string.Format("Registration Request - {0}",
                                  (isGrantAccess == enCETriState.Yes ? "Granted" : "Denied"));

                emailDetail.ToEmail = user.Email;
                emailDetail.Body = CUtils.ReplaceToks(emailDetail.Body, replaceTokens);
                emailDetail.SendApplicationEmail();
            }
            catch (Exception mailEx)
            {
                CUtils.Log(mailEx, false);

                result.Message = CUtils.HtmlEncode(string.Format("Default access has been {0} to the user "+
                                                                 "(%%EMAIL%%) but was unable to send a follow up e-mail "+
                                                                 "to the user.",
                                                                 isGrantAccess == enCETriState.Yes 
                                                                    ? "granted" 
                                                                    : "denied"));

                // Replace the e-mail address in the message, found with a token...
                replaceTokens.Add("%%EMAIL%%", "<b>" + CUtils.HtmlEncode(user.Email) + "</b>");
                result.Message = CUtils.ReplaceToks(result.Message, replaceTokens);

                // Add the rest of the result...
                result.Success = true;
            }

            sr.Data = result;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, sr);
        }
        
        return sr;
    }

    // saves data from a excel file containing a list of pre approved users to the database
    [WebMethod(EnableSession = true)]
    public CServiceResult UploadRegistrationApprovedUsers(string UploadFileName, bool IsTestRun)
    {
        // Create a service result object to store the result
        CServiceResult sr = GetServiceResult(true);

        if (IsServiceResultError(sr))
        {
            return sr;
        }

        try
        {
            List<CRegistrationUserDetail947> usersToSave = new List<CRegistrationUserDetail947>();

            // get the full path of the file that was uploaded
            string fileFullPath = CAppManager.ProjectFileUploadsPathBase + this.AuthUserID + "/" + Path.GetFileName(UploadFileName);

            // check that the file exists
            if (File.Exists(fileFullPath))
            {
                // create a new CExcel type
                CExcel excel = new CExcel(fileFullPath);

                // get the first worksheet from the workbook
                IWorksheet worksheet = (IWorksheet) excel.GetWorksheetByIndex(0);

                NameValueCollection removeTokens = new NameValueCollection();
                // declare the cell reference name that the will be used to select the name/email pair
                string value = "";

                string[] removeTokenList = new string[0];

                int rowCounter = 0;

                // get the values from the cells
                value = CLibraryUtils.ForceString(worksheet.Cells[rowCounter, 0].Text).Trim();

                // loop through the list of tokens to remove and add it to a NameValueCollection
                foreach (string removeToken in removeTokenList)
                {
                    removeTokens.Add(removeToken, "");
                }

                // extract the last name (surname) as a group
                const string surnameRegexExpr = @"^([^,]+?)(,)([^,]+)$";
                Regex surnameRegex = new Regex(surnameRegexExpr, RegexOptions.Compiled);

                // extract all of the institute abbreviations by group
                const string instituteAbbreviationRegexExpr = @"\s((PH[/].+?)|(R[&]D.+?)|(GZ[/].+?)|(\(SAF\))|(\(QC\))|(\(EBM\)))$";
                Regex instituteAbbreviationRegex = new Regex(instituteAbbreviationRegexExpr, RegexOptions.Compiled);

                while (value != "")
                {
                    CRegistrationUserDetail947 userDetail = new CRegistrationUserDetail947();

                    userDetail.FullName = value;
                    userDetail.Email = CLibraryUtils.ForceString(worksheet.Cells[rowCounter, 1].Text);

                        

                    bool useThisRecord = true;

                    userDetail.FullName = CUtils.ReplaceToks(userDetail.FullName, removeTokens);

                    MatchCollection removableTokensMatches = instituteAbbreviationRegex.Matches(userDetail.FullName);

                    while (removableTokensMatches != null && removableTokensMatches.Count > 0)
                    {
                        userDetail.FullName = instituteAbbreviationRegex.Replace(userDetail.FullName, "").Trim();
                        removableTokensMatches = instituteAbbreviationRegex.Matches(userDetail.FullName);
                    }

                    userDetail.FullName = userDetail.FullName.Trim();

                    Match surnameRegexMatch = surnameRegex.Match(userDetail.FullName);

                    if (useThisRecord)
                    {
                        if (surnameRegexMatch == null || !surnameRegexMatch.Success)
                        {
                            useThisRecord = false;
                        }
                        else
                        {
                            userDetail.FirstName = surnameRegexMatch.Groups[3].Value.Trim();
                            userDetail.LastName = surnameRegexMatch.Groups[1].Value.Trim();
                        }
                    }

                    // validate the name and surname
                    try
                    {
                        CSecurity.ValidateName(userDetail.FirstName, "First Name");
                        CSecurity.ValidateName(userDetail.LastName, "Last Name");
                    }
                    catch (Exception)
                    {
                        useThisRecord = false;
                    }

                    // validate the email
                    try
                    {
                        if (useThisRecord) CSecurity.ValidateEmail(userDetail.Email, "E-mail");
                    }
                    catch (Exception)
                    {
                        useThisRecord = false;
                    }
                    // add the name and surname combination to the list
                    if (useThisRecord)
                    {
                        usersToSave.Add(userDetail);
                    }
                    else
                    {
                        if (IsTestRun)
                            break;
                    }

                    rowCounter++;
                    value = CLibraryUtils.ForceString(worksheet.Cells[rowCounter, 0].Text).Trim();
                }

                if (usersToSave.Select(o => o.Email.ToLower()).Distinct().Count() != usersToSave.Count)
                {
                    throw new CRequestValidationEx("One or more e-mail address is duplicated; require unique " + 
                                                   "e-mail addresses for the user list.");
                }

                // find already preapproved user names from the database
                CEUsers users = ProjectHandler.UserManager.UserByForeignKey(0, default(string), default(string),
                                                                            enColUser.IsPreApproved, true);

                // create a List type to hold the unique users to save
                List<CRegistrationUserDetail947> userToSaveFiltered = new List<CRegistrationUserDetail947>();

                // initialize the users result if it was not initialized earlier
                if (users == null)
                {
                    users = new CEUsers();
                }

                // loop through the names that was read from the excel file
                foreach (CRegistrationUserDetail947 currentUser in usersToSave)
                {
                    bool found = false;

                    // loop through the users result set to verify if the user name exists in the result set
                    foreach (CEUser currentInnerUser in users)
                    {
                        if (currentUser.Email.Equals(currentInnerUser.Email, StringComparison.InvariantCultureIgnoreCase))
                        {
                            found = true;
                            break;
                        }
                    }

                    // if a user name that is used in the excel file could not be found in the database, add it to the user to save list
                    if (!found)
                    {
                        userToSaveFiltered.Add(currentUser);
                    }
                }

                // update the list of to be saved users
                usersToSave = userToSaveFiltered;

                if (!IsTestRun)
                {
                    // save the users
                    foreach (CRegistrationUserDetail947 currentUser in usersToSave)
                    {
                        CEUser user = new CEUser();

                        user.FirstName = currentUser.FirstName;
                        user.LastName = currentUser.LastName;
                        user.Email = currentUser.Email;
                        user.Username = user.Email;

                        user.PasswordEncrypted = CUtils.Encrypt(Guid.NewGuid().ToString());

                        user.IsDeleted = false;
                        user.IsLocked = true;

                        user.UserRoles = new CEUserRoles { new CEUserRole { RoleID = 2 } }.ToArray();

                        // save the user into the CEUser table
                        user = ProjectHandler.UserManager.Save(user, "preapproved user", true);

                        CEUserDetail947 userDetail = new CEUserDetail947();

                        userDetail.UserID = user.UserID;
                        userDetail.IsApproved = true;

                        userDetail = CSCUserDetail947.Instance().Save(CAppManager.AppSettings, userDetail, "preapproved user detail");
                    }
                }
                excel.CloseWorkbook();
            }
            sr.Data = usersToSave.ToArray();
        }
        catch(Exception ex)
        {
            ConfigureExceptionResult(ex, sr);
        }

        return sr;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult GetUserAdminRequestReceivers()
    {

        // Initialize the service result
        CServiceResult sr = GetServiceResult();

        if (IsServiceResultError(sr))
        {
            return sr;
        }
        

        try
        {
            CEUserDetail947s userDetails =
                CSCUserDetail947.Instance().GetByForeignKey(0, 0, 0, 1);

            CServiceDataEnumerable serviceDataEnumerable = new CServiceDataEnumerable();
            serviceDataEnumerable.SetValue(userDetails);
            sr.Data = serviceDataEnumerable;
        }
        catch(Exception ex)
        {
            ConfigureExceptionResult(ex, sr);
        }

        return sr;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult SetUserAdminRequestReceiver(int UserID)
    {
        // Initialize the service result
        CServiceResult sr = GetServiceResult();

        if (IsServiceResultError(sr))
        {
            return sr;
        }
        

        try
        {
            CEUserRoles roles = CSCUserRole.Instance().GetByForeignKey(UserID, 0, 0);

            // init
            bool isAdmin = false;

            if (roles.Any())
            {
                isAdmin = roles.First().RoleID < 2;
            }

            if (isAdmin)
            {
                CEUserDetail947 userDetail = CSCUserDetail947.Instance().GetByPrimaryKey(UserID);

                if (userDetail == null || userDetail.UserID == 0)
                {
                    throw new Exception("Unhandled User Exception");
                }

                userDetail.IsRecieveRequests = true;
                userDetail = (CEUserDetail947) CSCUserDetail947.Instance().Save(CAppManager.AppSettings, userDetail,
                                                                                "save - request email");

                sr.Data = userDetail;
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, sr);
        }

        return sr;
    }

    #region UserExport

    /// <summary>
    /// List by foreign key web method wrapper for Project947.Business.Entities.CEUserExport947. 
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserExportGetByForeignKey(int UserID, int SubsectionID, int IsActive, enColUserExport947 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {

        // Initialize the service result
        CServiceResult sr = GetServiceResult();

        if (IsServiceResultError(sr))
        {
            return sr;
        }
        

        try
        {
            CServiceDataEnumerable serviceDataEnumerable = new CServiceDataEnumerable();
            CEUserExport947s retValue = null;

            if (SortColumn == enColUserExport947.OrderNo)
            {
                CEUserExport947s tempResult = CSCUserExport947.Instance().GetByForeignKey(UserID, SubsectionID, IsActive, 1, default(enColUserExport947), true, 0, 0);

                IEntityList tempSortedList = tempResult;

                CUtils.SetSortedEntityList<CEUserExport947>(CUtils.GetProperty<CEUserExport947>(o => 
                    (object)o.OrderNo), 
                    tempResult, SortAscending, PageNum, PageSize, ref tempSortedList);

                retValue = tempResult;

            }
            else
            {
                retValue = CSCUserExport947.Instance().GetByForeignKey(UserID, SubsectionID, IsActive, 1, SortColumn, SortAscending, PageSize, PageNum);
            }
            

            if (retValue == null)
            {
                retValue = new CEUserExport947s();
            }
            
            serviceDataEnumerable.SetValue(retValue);

            sr.Data = serviceDataEnumerable;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, sr);
        }

        return sr;
    }


    /// <summary>
    /// Get by primary key web method wrapper for Project947.Business.Entities.CEUserExport947. 
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserExportGetByPrimaryKey(int UserID, int SubsectionID, bool DeepLoad)
    {

        // Initialize the service result
        CServiceResult sr = GetServiceResult();

        if (IsServiceResultError(sr))
        {
            return sr;
        }
        

        try
        {
            CEUserExport947 retValue = CSCUserExport947.Instance().GetByPrimaryKey(UserID, SubsectionID);

            if (retValue == null)
            {
                retValue = new CEUserExport947();
            }
            

            sr.Data = retValue;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, sr);
        }

        return sr;
    }

    


    /// <summary>
    /// Save web method wrapper for Project947.Business.Entities.CEUserExport947. 
    /// </summary>
    [WebMethodAttribute(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult UserExportSave(CEUserExport947_JSON Item, bool DeepSave = false)
    {

        // Initialize the service result
        CServiceResult sr = GetServiceResult();

        if (IsServiceResultError(sr))
        {
            return sr;
        }
        

        try
        {
            sr.Data = CSCUserExport947.Instance().Save(CAppManager.AppSettings, Item, "save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, sr);
        }

        return sr;
    }

    /// <summary>
    /// SaveAll web method wrapper for Project947.Business.Entities.CEUserExport947s. 
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserExportSaveAll(CEUserExport947_JSON[] UserExportList, bool DeepSave)
    {

        // Initialize the service result
        CServiceResult sr = GetServiceResult();

        if (IsServiceResultError(sr))
        {
            return sr;
        }
        

        try
        {
            CEUserExport947s retValue = new CEUserExport947s();
            for (int i = 0; i < UserExportList.Length; i++)
            {
                retValue.Add(CSCUserExport947.Instance().Save(CAppManager.AppSettings, UserExportList[i], "save", DeepSave));
            }
            sr.Data = retValue;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, sr);
        }

        return sr;
    }
    #endregion

}
