/*
 * Exposes session-enabled ASMX web methods that read notifications, statistics and user lists,
 * record a statistic, and send HTML emails to a recipient list looked up from user details. Every
 * method has the same shape: take a CServiceResult from GetServiceResult, return it at once when
 * IsServiceResultError reports a problem, do the work inside try, and pass any exception to
 * ConfigureExceptionResult so it is reported through the result instead of escaping. List reads
 * wrap their collections in CServiceDataEnumerable and swap null for an empty collection. Some
 * statistics methods also attach users in memory, and the grouped ones aggregate and page the rows
 * themselves. The email methods build HTML in a StringBuilder, add a row table from
 * getEmailMessageTableHTML and a signoff, then send it through CUtils.SendApplicationEmail.
 */
using Base;
using Base.Business.Entities;
using Base.Service.Client;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Project947;
using Project947.Business.Entities;
using Project947.Service.Client;
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Web.Services;
using System.Collections.Generic;

/// <summary>
/// Summary description for ws947
/// </summary>
public partial class ws947 : CBaseWebService {
    #region Notifications - GET

    /// <summary>
    /// Returns one page of notifications matching the filters, wrapped in CServiceDataEnumerable so
    /// callers get a list-shaped result.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult NotificationGetAllUserFilter(int UserID, int PresentationVersionID, int CountryID, int? NotificationTypeID, 
                                                        int FilterUserID, int IsViewed, int IsFilterUserPermission, Project947.Business.Entities.enColNotification947 SortColumn, 
                                                        bool SortAscending, int PageSize, int PageNum) {
        CServiceResult cser = GetServiceResult();
        // When the result object already carries an error, it is returned unchanged and the data
        // layer is never queried.
        if (IsServiceResultError(cser)) { return cser; }

        try {
            //Construct the Data (if needed) and Result objects, pull the data from the DB, and set the method result
            CServiceDataEnumerable cdata = new CServiceDataEnumerable();
            // AuthUserID goes to the query alongside the requested UserID and FilterUserID, so the
            // lookup receives both the target user and the caller.
            var data = CSCNotification947.Instance().GetAllUserFilter(UserID, PresentationVersionID, CountryID, NotificationTypeID, 
                                                                FilterUserID, IsViewed, IsFilterUserPermission, AuthUserID, SortColumn, 
                                                                SortAscending, PageSize, PageNum);
            // A null result from the data layer becomes an empty collection, so callers get an
            // empty list instead of a missing Data value.
            if (data == null) { data = new CENotification947s(); }
            cdata.SetValue(data);
            cser.Data = cdata;
        } catch (Exception ex) {
            // The exception is recorded on cser rather than rethrown, so the client still gets a
            // result object that describes the failure.
            ConfigureExceptionResult(ex, cser, false);
        }

        return cser;
    }

    /// <summary>
    /// Returns a single notification entity directly as Data, without a CServiceDataEnumerable
    /// wrapper.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult NotificationGetByPrimaryKey(int NotificationID, bool DeepLoad) {
        //Construct common method service result object
        CServiceResult cser = GetServiceResult();
        if (IsServiceResultError(cser)) { return cser; }

        try {
            //Construct the Data (if needed) and Result objects, pull the data from the DB, and set the method result
            var data = CSCNotification947.Instance().GetByPrimaryKey(NotificationID, DeepLoad);
            // A missing row yields a new, empty entity instead of null, so callers test its fields
            // rather than the reference.
            if (data == null) { data = new CENotification947(); }
            cser.Data = data;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, cser, false);
        }

        return cser;
    }

    #endregion

    #region Email

    /// <summary>
    /// Emails the caller's message to every address in the recipient list, with an optional
    /// uploaded file attached under its original name; the file is deleted once the mail is sent.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ContactAdministratorEmail(string UserMessage, string UploadFileName, 
                                                    string UploadOriginalFileName) {
        //Construct common method service result object
        CServiceResult cser = GetServiceResult(true);
        if (IsServiceResultError(cser)) { return cser; }

        try {
            StringBuilder sb = new StringBuilder();
            // The recipient addresses come from this lookup; Distinct below makes a user who
            // appears more than once receive a single copy.
            var adminUsers = CSCUserDetail947.Instance().GetByForeignKey(0, 2, 0, 1);
            List<string> adminEmails = new List<string>();
            if (adminUsers == null) { adminUsers = new CEUserDetail947s(); }
            adminEmails.AddRange(adminUsers.Select(o => o.UserEmail).Distinct());
            string attachmentFileName = "";
            // Each caller's uploads sit in a folder named after AuthUserID; for example,
            // AuthUserID 42 gives the upload base path followed by "42/".
            string attachmentPathBase = CAppManager.ProjectFileUploadsPathBase + AuthUserID + "/";
            // Errors while preparing the attachment are swallowed so the email is still sent; the
            // File.Exists check before attaching decides whether anything gets attached.
            try {
                if (CLibraryUtils.ForceString(UploadFileName) != "") {
                    //If attchment responsibility falls to us, move it so people can access it
                    string filesSubPath;
                    // Path.GetFileName keeps only the file-name part of UploadFileName, so the
                    // name is always joined to the caller's own folder.
                    attachmentFileName = attachmentPathBase + Path.GetFileName(UploadFileName);
                    if (File.Exists(attachmentFileName)) {
                        // The Contact subfolder is emptied whenever the upload exists, so files
                        // left from earlier messages are not carried over, even when no rename
                        // follows.
                        CUtils.EmptyDirectoryContents(Path.Combine(attachmentPathBase, "Contact"));
                        UploadOriginalFileName = CLibraryUtils.ForceString(UploadOriginalFileName).Trim();
                        // The file is moved only when the original name is non-empty and differs
                        // from the stored name, ignoring case. For example, stored "a1b2.tmp" with
                        // original "report.pdf" becomes Contact/report.pdf, so recipients see the
                        // real name. Otherwise the file is attached from the base folder under its
                        // stored name.
                        if (UploadOriginalFileName != "" && !UploadOriginalFileName.Equals(UploadFileName, StringComparison.InvariantCultureIgnoreCase)) {
                            filesSubPath = Path.Combine(Path.GetDirectoryName(attachmentFileName), "Contact");
                            if (!Directory.Exists(filesSubPath)) { Welravia.Web.Utils.CUtils.CreateDirectory(filesSubPath); }
                            filesSubPath = Path.Combine(filesSubPath, Path.GetFileName(UploadOriginalFileName));
                            File.Move(attachmentFileName, filesSubPath);
                            attachmentFileName = filesSubPath;
                        }
                    } else { attachmentFileName = ""; }
                }
            } catch (Exception) { }

            //Write notification text
            sb.AppendLine(Welravia.Web.Utils.CUtils.HtmlEncode("Dear Administrator,"));
            // Each AppendLine ends with Environment.NewLine, which becomes "<br />" when the
            // message is finished, so this empty line yields a blank line in the mail.
            sb.AppendLine("");
            sb.Append(Welravia.Web.Utils.CUtils.HtmlEncode("The following user has submitted an e-mail to the " + CAppManager.AppName + ":"));
            //Append message tags and associated values
            List<CEmailTableRow947> rows = new List<CEmailTableRow947>();
            string emailLink = "";
            // Bare "\n" characters are turned into Environment.NewLine so the final replacement
            // turns the user's line breaks into "<br />" tags.
            UserMessage = CLibraryUtils.ForceString(UserMessage).Replace("\n", System.Environment.NewLine).Trim();

            // The mailto address and subject pass through JSEncodeV2, while the visible link text
            // is HTML-encoded separately.
            emailLink = string.Format("<a href=\"mailto:{0}&subject={1}\">{2}</a>", CUtils.JSEncodeV2(MyUser.Username), 
                CUtils.JSEncodeV2(CAppManager.AppName), Welravia.Web.Utils.CUtils.HtmlEncode(MyUser.Username));
            rows.Add(new CEmailTableRow947("First Name", MyUser.FirstName));
            rows.Add(new CEmailTableRow947("Last Name", MyUser.LastName));
            // Only this row is flagged as HTML, so its anchor markup is kept as a link; the other
            // rows leave the flag at its default.
            rows.Add(new CEmailTableRow947("E-mail", emailLink) { IsContentHTML = true });
            rows.Add(new CEmailTableRow947("Message", UserMessage));

            foreach (var row in rows) {
                // Every heading cell gets the same fixed width and bold style, so the label column
                // lines up in the table.
                row.HeadingCellCss = "width: 100px; font-weight: bold;";
            }

            // The table HTML contains a "%border_style%" placeholder, which is filled in when the
            // message string is finished.
            sb.Append(getEmailMessageTableHTML(rows));

            //Return email message as a string
            var signoff = getEmailSignoffText(true);
            // Newlines become "<br />" and the border placeholder becomes a concrete style. The
            // signoff is appended after both replacements, so its text is not altered by them.
            string message = sb.ToString().Replace(System.Environment.NewLine, "<br />").Replace("%border_style%", "1px solid #999999") + signoff;
            List<Attachment> attachmentFiles = new List<Attachment>();
            // The file is attached only if the path is still set and the file still exists, which
            // covers a failed move inside the swallowed try.
            if (attachmentFileName != "" && File.Exists(attachmentFileName)) {
                attachmentFiles.Add(new Attachment(attachmentFileName));
            }
            CUtils.SendApplicationEmail(adminEmails.ToArray(), "Contact Administrator", message, true, attachmentFiles);
            // Deletion runs only after sending, because the attachment reads from this file. It
            // also runs when the path was set but the file was not attached.
            if (attachmentFileName != "") { CUtils.DeleteFile(attachmentFileName); }
            // A value of true signals that the email was handed off successfully.
            cser.Data = true;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, cser, false);
        }

        return cser;
    }

    /// <summary>
    /// Emails the recipient list a table of the profile fields the caller asked to change, plus any
    /// requested module access and their comments.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileChangeRequestEmail(CProfileChangeRequest947 ProfileChangeRequest) {
        //Construct common method service result object
        CServiceResult cser = GetServiceResult(true);
        if (IsServiceResultError(cser)) { return cser; }

        try {
            // A null request is replaced by an empty one, so the email is still sent, with no
            // field rows and an empty Comments row.
            if (ProfileChangeRequest == null) { ProfileChangeRequest = new CProfileChangeRequest947(); }

            StringBuilder sb = new StringBuilder();
            var adminUsers = CSCUserDetail947.Instance().GetByForeignKey(0, 2, 0, 1);
            List<string> adminEmails = new List<string>();
            if (adminUsers == null) { adminUsers = new CEUserDetail947s(); }
            adminEmails.AddRange(adminUsers.Select(o => o.UserEmail).Distinct());

            //Write notification text
            List<CEmailTableRow947> rows = new List<CEmailTableRow947>();
            // This builds the caller's address as a parenthesised mailto link, with a leading
            // non-breaking space, for placement after their bold name in the intro sentence.
            var emailLinkText = string.Format("&nbsp;(<a href=\"mailto:{0}&subject={1}\">{2}</a>)",
                CUtils.JSEncodeV2(MyUser.Username), CUtils.JSEncodeV2(CAppManager.AppName + " - Profile - Request Change"),
                Welravia.Web.Utils.CUtils.HtmlEncode(MyUser.Username));

            // Each modified field becomes one table row holding the field name and its new value.
            var modifiedFields = ProfileChangeRequest.GetModifiedFields();
            sb.AppendLine(Welravia.Web.Utils.CUtils.HtmlEncode("Dear Administrator,"));
            sb.AppendLine("");
            // Static text is HTML-encoded piece by piece while the bold tags and the link stay
            // raw, so the markup survives and user data is encoded.
            sb.Append(Welravia.Web.Utils.CUtils.HtmlEncode("The user ") + string.Format("<b>{0}</b>", Welravia.Web.Utils.CUtils.HtmlEncode(MyUser.GetFullDisplayName())) + 
                emailLinkText + Welravia.Web.Utils.CUtils.HtmlEncode(" has requested the following Profile updates for the " + CAppManager.AppName + ":"));

            foreach (var fld in modifiedFields) {
                var row = new CEmailTableRow947(fld.FieldName, CLibraryUtils.ForceString(fld.NewValue).Replace("\n", System.Environment.NewLine));
                rows.Add(row);
            }

            //If the module access values exist
            if (ProfileChangeRequest.PresentationModuleAccessList != null && ProfileChangeRequest.PresentationModuleAccessList.Any()) {
                CEExternalPresentationVersions modules = null;
                // Module names come from calling the global web service class in-process. Its
                // result is unwrapped through CServiceDataEnumerable.List, and a missing layer or
                // a type mismatch leaves the modules collection empty.
                wsGlobal gbSvc = new wsGlobal();
                var mResult = gbSvc.ExternalPresentationVersionGetByForeignKey(0, 1, enColExternalPresentationVersion.AllowExternalUse_ExternalPresentationVersionID, true, 0, 0);
                if (mResult != null && mResult.Data != null) {
                    var cdata = mResult.Data as CServiceDataEnumerable;
                    if (cdata != null && cdata.List != null) {
                        modules = cdata.List as CEExternalPresentationVersions;
                    }
                }
                if (modules == null) { modules = new CEExternalPresentationVersions(); }

                //Add the module access values
                modules.RemoveAll(o => !ProfileChangeRequest.PresentationModuleAccessList.Any(o2 => o.VersionID == o2));
                // If no requested ID matched a module, no Module Access row is added.
                if (modules.Any()) {
                    var sb2 = new StringBuilder();
                    sb2.Append("<ul>");
                    foreach (var mod in modules) {
                        sb2.Append(string.Format("<li>{0}</li>", Welravia.Web.Utils.CUtils.HtmlEncode(mod.Name)));
                    }
                    sb2.Append("</ul>");
                    // Module names are encoded one by one inside a raw list, so this row is
                    // flagged as HTML.
                    rows.Add(new CEmailTableRow947("Module Access", sb2.ToString()) { IsContentHTML = true });
                }
            }

            // The Comments row is always added, even when empty, and is explicitly plain text.
            rows.Add(new CEmailTableRow947("Comments", CLibraryUtils.ForceString(ProfileChangeRequest.Comments)
                .Replace("\n", System.Environment.NewLine).Trim()) { IsContentHTML = false });
            
            foreach (var row in rows) {
                // The heading column here is 125px wide, wider than in the contact email.
                row.HeadingCellCss = "width: 125px; font-weight: bold;";
            }

            sb.Append(getEmailMessageTableHTML(rows));
            sb.AppendLine(Welravia.Web.Utils.CUtils.HtmlEncode("Please click the link below (or copy and paste into your browser window) to be directed to the " + CAppManager.AppName + ":"));
            // The site URL is used both as the link target and as its visible text.
            sb.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;<a href='{0}' target='_blank'>{0}</a>", CAppManager.SiteURL));


            //Return email message as a string
            var signoff = getEmailSignoffText(true);
            string message = sb.ToString().Replace(System.Environment.NewLine, "<br />").Replace("%border_style%", "1px solid #999999") + signoff;
            // This email never has attachments, so null is passed for the attachment list.
            CUtils.SendApplicationEmail(adminEmails.ToArray(), "Profile - Request Change", message, true, null);
            cser.Data = true;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, cser, false);
        }

        return cser;
    }
    #endregion

    #region Statistics

    /// <summary>
    /// Returns a page of export statistics and, when DeepLoad is set, attaches each row's User by
    /// matching UserID against the full user list.
    /// </summary>
    [WebMethod(EnableSession=true)]
    public CServiceResult ExportStatsGetByForeignKey(int UserID, int CountryID, int RoleID, bool DeepLoad, 
                                                    Project947.Business.Entities.enColExportStats947 SortColumn, bool SortAscending, int PageSize, int PageNum) {
        //Construct common method service result object
        CServiceResult cser = GetServiceResult();
        if (IsServiceResultError(cser)) { return cser; }

        try {
            //Construct the Data (if needed) and Result objects, pull the data from the DB, and set the method result
            CServiceDataEnumerable cdata = new CServiceDataEnumerable();
            // DeepLoad is not passed to the query; it only controls the in-memory user join below.
            var data = CSCExportStats947.Instance().GetByForeignKey(UserID, CountryID, RoleID, SortColumn, SortAscending, PageSize, PageNum);
            if (data == null) { data = new CEExportStats947s(); }
            if (DeepLoad) {
                var users = CSCUser.Instance().GetAll();
                // Each row is compared with every user, so the cost grows with rows times users;
                // rows with no matching user keep their existing User value.
                foreach (var item in data) {
                    foreach (var u in users) {
                        if (item.UserID == u.UserID) { item.User = u; }
                    }
                }
            }
            cdata.SetValue(data);
            cser.Data = cdata;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, cser, false);
        }

        return cser;
    }

    /// <summary>
    /// Returns a page of subsection statistics filtered by user, subsection, type, country, role,
    /// date range and deleted flag, with the same optional in-memory user join.
    /// </summary>
    [WebMethod(EnableSession=true)]
    public CServiceResult SubsectionStatsGetByForeignKey(int UserID, int SubsectionID, int SubsectionStatsType, int CountryID, int RoleID, DateTime DateFrom, DateTime DateTo,
                                                int IsUserDeleted, bool DeepLoad, Project947.Business.Entities.enColSubsectionStats947 SortColumn, bool SortAscending, int PageSize, int PageNum) {
        CServiceResult cser = GetServiceResult();
        if (IsServiceResultError(cser)) { return cser; }

        try {
            //Construct the Data (if needed) and Result objects, pull the data from the DB, and set the method result
            CServiceDataEnumerable cdata = new CServiceDataEnumerable();
            var data = CSCSubsectionStats947.Instance().GetByForeignKey(UserID, SubsectionID, SubsectionStatsType, CountryID, RoleID,
                                                                DateFrom, DateTo, IsUserDeleted, SortColumn, SortAscending, PageSize, PageNum);
            if (data == null) { data = new CESubsectionStats947s(); }
            if (DeepLoad) {
                var users = CSCUser.Instance().GetAll();
                foreach (var statItem in data) {
                    foreach (var u in users) {
                        if (statItem.UserID == u.UserID) { statItem.User = u; }
                    }
                }
            }
            cdata.SetValue(data);
            cser.Data = cdata;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, cser, false);
        }

        return cser;
    }

    /// <summary>
    /// Returns statistics grouped by user, subsection and type, with the counts summed, then pages
    /// the grouped list in memory.
    /// </summary>
    [WebMethod(EnableSession=true)]
    public CServiceResult SubsectionStatsPerUserGetByForeignKey(int UserID, int SubsectionID, int SubsectionStatsType, int CountryID, int RoleID, DateTime DateFrom, DateTime DateTo,
                                                int IsUserDeleted, bool DeepLoad, Project947.Business.Entities.enColSubsectionStats947 SortColumn, bool SortAscending, int PageSize, int PageNum) {
        CServiceResult cser = GetServiceResult();
        if (IsServiceResultError(cser)) { return cser; }

        try {
            //Construct the Data (if needed) and Result objects, pull the data from the DB, and set the method result
            CServiceDataEnumerable cdata = new CServiceDataEnumerable();
            // Passing 0 for page size and number here lets paging happen after grouping rather
            // than on the raw rows.
            var data = CSCSubsectionStats947.Instance().GetByForeignKey(UserID, SubsectionID, SubsectionStatsType, CountryID, RoleID,
                                                                DateFrom, DateTo, IsUserDeleted, SortColumn, SortAscending, 0, 0);
            if (data == null) { data = new CESubsectionStats947s(); }
            if (DeepLoad) {
                var users = CSCUser.Instance().GetAll();
                foreach (var statItem in data) {
                    foreach (var u in users) {
                        if (statItem.UserID == u.UserID) { statItem.User = u; }
                    }
                }
            }

            var dataGrouped = new CESubsectionStats947s();
            foreach (var stat in data) {
                // Rows whose user is flagged deleted are left out of the groups; this reads User,
                // which the DeepLoad join fills in.
                if (!stat.User.IsDeleted) {
                    bool found = false;
                    foreach (var stat2 in dataGrouped) {
                        if (stat.UserID == stat2.UserID && stat.SubsectionID == stat2.SubsectionID && stat.SubsectionStatsTypeID == stat2.SubsectionStatsTypeID) {
                            // The first row for a key holds the group's count, and each later
                            // match adds one. For example, three matching rows whose first has
                            // Count 1 end with Count 3.
                            stat2.Count++;
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        // The first row of each key is added by reference, so the increments
                        // change that fetched entity.
                        dataGrouped.Add(stat);
                    }
                }
            }

            int pageNum = PageNum;
            // A page past the end falls back to page 1. For example, 23 groups with PageSize 10
            // give 3 pages, so PageNum 5 becomes 1.
            if (PageNum > System.Math.Ceiling(dataGrouped.Count / (double)PageSize)) { pageNum = 1; }
            // This continues the example: page 3 starts at index 20 and takes Min(10, 3) = 3
            // items. Max keeps the count non-negative, and PageSize 0 yields an empty page.
            var dataGroupedChoped = dataGrouped.GetRange((pageNum - 1) * PageSize, System.Math.Max(System.Math.Min(PageSize, dataGrouped.Count - (pageNum - 1) * PageSize), 0));

            cdata.SetValue(dataGroupedChoped);
            // NumItems is the total number of groups, not the page length, so callers can work out
            // how many pages exist.
            cdata.NumItems = dataGrouped.Count;
            cser.Data = cdata;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, cser, false);
        }

        return cser;
    }

    /// <summary>
    /// Aggregates statistics across all users (UserID 0) into one row per subsection and type, then
    /// pages the result in memory.
    /// </summary>
    [WebMethod(EnableSession=true)]
    public CServiceResult SubsectionStatsOverallGetByForeignKey(int SubsectionID, int SubsectionStatsType, int CountryID, int RoleID, 
                                                                DateTime DateFrom, DateTime DateTo, int IsUserDeleted, bool DeepLoad, 
                                                                Project947.Business.Entities.enColSubsectionStats947 SortColumn, bool SortAscending, 
                                                                int PageSize, int PageNum) {
        CServiceResult cser = GetServiceResult();
        if (IsServiceResultError(cser)) { return cser; }

        try {
            //Construct the Data (if needed) and Result objects, pull the data from the DB, and set the method result
            CServiceDataEnumerable cdata = new CServiceDataEnumerable();
            var data = CSCSubsectionStats947.Instance().GetByForeignKey(0, SubsectionID, SubsectionStatsType, CountryID, RoleID,
                                                                DateFrom, DateTo, IsUserDeleted, SortColumn, SortAscending, 0, 0);
            if (data == null) { data = new CESubsectionStats947s(); }

            var dataGrouped = new CESubsectionStats947s();
            foreach (var item in data) {
                if (!item.User.IsDeleted) {
                    bool found = false;
                    foreach (var item2 in dataGrouped) {
                        // The key leaves out UserID, so rows from different users merge into the
                        // same group.
                        if (item.SubsectionID == item2.SubsectionID && item.SubsectionStatsTypeID == item2.SubsectionStatsTypeID) {
                            item2.Count++;
                            found = true;
                            break;
                        }
                    }
                    if (!found) { dataGrouped.Add(item); }
                }
            }

            int pageNum = PageNum;
            if (PageNum > System.Math.Ceiling(dataGrouped.Count / (double)PageSize)) { pageNum = 1; }
            // With 23 groups and PageSize 10, page 2 starts at index 10 and takes Min(10, 13) = 10
            // items.
            var dataGroupedChoped = dataGrouped.GetRange((pageNum - 1) * PageSize, System.Math.Min(PageSize, dataGrouped.Count - (pageNum - 1) * PageSize));

            cdata.SetValue(dataGroupedChoped);
            cdata.NumItems = dataGrouped.Count;
            cser.Data = cdata;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, cser, false);
        }

        return cser;
    }

    /// <summary>
    /// Records one statistic for the given user, subsection and type, and returns whatever Save
    /// returns as the result's Data.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AddSubsectionStat(int UserID, int SubsectionID, int SubsectionStatsType, bool DeepSave) {
        //Construct common method service result object
        CServiceResult cser = GetServiceResult();
        if (IsServiceResultError(cser)) { return cser; }

        try {
            var data = new CESubsectionStats947();
            data.UserID = UserID;
            data.SubsectionID = SubsectionID;
            data.SubsectionStatsTypeID = SubsectionStatsType;
            // The "save" action string and the DeepSave flag are passed straight to the data layer
            // together with the application settings.
            cser.Data = CSCSubsectionStats947.Instance().Save(CAppManager.AppSettings, data,
                                                                "save", DeepSave);
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, cser, false);
        }

        return cser;
    }
    #endregion

    #region User-Related

    /// <summary>
    /// Returns users filtered by many optional criteria. With the defaults it applies no filters
    /// except IsEmailRequest -1, sorts by last name, first name and then user ID ascending, and
    /// passes page size and number 0.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult UserGetByForeignKeyFilter(int IsDeleted = 0, int AccountStatusID = 0, int RoleID = 0, int DepartmentID = 0, 
                                                    int IsEmailRequest = -1, int CountryID = 0, string Search = null, int RegionID = 0,
                                                    int ClassificationID = 0, int PlatformID = 0, enColUser947 SortColumn = enColUser947.LastName_FirstName_UserID, 
                                                    bool SortAscending = true, int PageSize = 0, int PageNum = 0) {
        //Construct common method service result object
        CServiceResult cser = GetServiceResult();
        if (IsServiceResultError(cser)) { return cser; }

        try {
            //Construct the Data (if needed) and Result objects, pull the data from the DB, and set the method result
            CServiceDataEnumerable cdata = new CServiceDataEnumerable();
            // The query goes through UserGetByForeignKeyPermissionFilter, and a null result is
            // replaced with an empty summary collection below.
            var data = CSCProject947.Instance().UserGetByForeignKeyPermissionFilter(IsDeleted, AccountStatusID, RoleID, DepartmentID, IsEmailRequest, CountryID, 
                                                                                Search, RegionID, ClassificationID, PlatformID, SortColumn, SortAscending, PageSize, PageNum);
            if (data == null) { data = new CUserSummary947s(); }
            cdata.SetValue(data);
            cser.Data = cdata;
        } catch (Exception ex) {
            ConfigureExceptionResult(ex, cser, false);
        }
        return cser;
    }
    #endregion
}
