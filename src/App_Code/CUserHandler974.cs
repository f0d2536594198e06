/*
 * Gates login on an account status kept in a separate user-detail record, builds the
 * forgot-password email, and extends the list of addresses that receive access requests.
 * ProcessLogin calls IsUserApproved for known users. That check also creates a missing detail
 * record as Enabled, so users without details are approved on first login. Unknown users go
 * straight to the base handler so its authentication-failure handling runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Collections.Specialized;
using Base.Business.Entities;
using Base.Service.Client;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Project974.Business.Entities;
using Project974.Service.Client;

/// <summary>
/// Summary description for CUserHandler974
/// </summary>
public class CUserHandler974 : CUserHandler {

    public CUserHandler974() {
    }

    #region Login


    /// <summary>
    /// Returns the base recipients first, then the email of each user whose detail has
    /// IsReceiveRequests set. Matching is by UserID, and addresses already in the base list are not
    /// removed.
    /// </summary>
    public override List<string> GetRequestAccessEmails() {
		CEUserDetail974s userDetails = CSCUserDetail974.Instance().GetAll();
		CEUserDetail974s admins = new CEUserDetail974s();
		admins.AddRange(userDetails.Where(o => o.IsReceiveRequests));
		
		CEUsers users = CSCUser.Instance().GetAll();
		List<string> rtn = new List<string>();
		rtn.AddRange(base.GetRequestAccessEmails());
		foreach (CEUser user in users)
		{
			foreach (CEUserDetail974 admin in admins)
			{
				if (user.UserID == admin.UserID)
				{
					rtn.Add(user.Email);
				}
			}
		}
		return rtn;		
    }



    /// <summary>
    /// A known but unapproved user returns false without calling the base handler, so result stays
    /// as the caller passed it.
    /// </summary>
    public override bool ProcessLogin(ref CLoginActionResult result, CEUser item) {
        bool rtn = false;

        if (item != null && item.UserID != 0) {
            if (IsUserApproved(item.UserID)) {
                rtn = base.ProcessLogin(ref result, item);
            }
        }
        else {
            // Check for Authentication failure
            rtn = base.ProcessLogin(ref result, item);
        }

        return rtn;
    }

    /// <summary>
    /// Returns false for UserID 0, for a detail whose UserID is 0, for any status other than
    /// Enabled, and when neither a detail nor a user record exists.
    /// </summary>
    public bool IsUserApproved(int UserID) {
        bool rtn = false;

        CEUserDetail974 ceUserDetail = null;

        if (UserID != 0) {
            ceUserDetail = CSCUserDetail974.Instance().GetByPrimaryKey(UserID);
            if (ceUserDetail != null && ceUserDetail.UserID != 0) {
                rtn = ceUserDetail.AccountStatusID == (int)enCEAccountStatus974.Enabled;
            }
            else if (ceUserDetail == null) {
                // User detals does not exist
                var ceUser = CSCUser.Instance().GetByPrimaryKey(UserID);
                if (ceUser != null && ceUser.UserID != 0) {

                    // Side effect: saves a new Enabled detail, so later calls read it instead of
                    // creating another.
                    ceUserDetail = new CEUserDetail974();
                    ceUserDetail.UserID = ceUser.UserID;
                    ceUserDetail.AccountStatusID = (int)enCEAccountStatus974.Enabled;
                    CSCUserDetail974.Instance().Save(CAppManager.AppSettings, ceUserDetail, "Saving user without details");
                    rtn = true;
                }
            }
        }

        return rtn;
    }

    #endregion

    #region Passwords
    /// <summary>
    /// A null user yields an empty email detail. Otherwise the template is HTML-encoded as a whole
    /// before the %%…%% tokens are replaced. For that reason, names, app name and reset code are
    /// encoded one by one, while the site URL, support email and reset URL go in unchanged.
    /// </summary>
    public override CEmailDetail EmailForgotPassword(CEUser item) {
        CEmailDetail rtn = new CEmailDetail();

        if (item != null) {
            var builder = new System.Text.StringBuilder();

            builder.AppendLine("Hi %%FIRST_NAME%% %%LAST_NAME%%,");
            builder.AppendLine();

            builder.AppendLine("You have indicated that you have forgotten your password to access the %%APP_NAME%% (%%SITE_URL%%). In order to continue with the reset password process, please click on the link below and then copy the reset code specified to the corresponding field in the new browser window.");
            builder.AppendLine();

            builder.AppendLine("If you do not wish to reset your password or did not initiate this request, please disregard this email and no further action is required.");
            builder.AppendLine();

            builder.AppendLine("Password reset code:");
            builder.AppendLine("%%RESET_CODE%%");
            builder.AppendLine();

            builder.AppendLine("Password reset link:");
            builder.AppendLine("%%RESET_URL%%");
            builder.AppendLine();

            builder.AppendLine();
            builder.AppendLine("From,");
            builder.AppendLine("%%APP_NAME%% Team");
            builder.AppendLine();

            builder.AppendLine("Please feel free to forward any questions or comments to %%SUPPORT_EMAIL%%");


            NameValueCollection replacements = new NameValueCollection();
            replacements.Add("%%FIRST_NAME%%", CUtils.HtmlEncode(item.FirstName));
            replacements.Add("%%LAST_NAME%%", CUtils.HtmlEncode(item.LastName));
            replacements.Add("%%USER_ID%%", item.UserID.ToString());

            replacements.Add("%%APP_NAME%%", CUtils.HtmlEncode(CAppManager.AppName));
            replacements.Add("%%SITE_URL%%", CAppManager.SiteURL);
            replacements.Add("%%RESET_CODE%%", CUtils.HtmlEncode(item.ResetCode));
            replacements.Add("%%SUPPORT_EMAIL%%", CAppManager.ContactUsEmail);

            string resetURL = null;
            bool makeAbsoluteURL = false;

            // For some reason, this project's splash screen doesn't work too well :/
            if (!CModuleManager.SplashSettings.ForceWebFormSplashMode) {
                resetURL = CUtils.ConstructModuleURL(enCEModule.PasswordReset);
                makeAbsoluteURL = true;
            }
            else {
                resetURL = String.Format("{0}{1}", CAppManager.SiteURL, "global/login.aspx");
            }

            // Both kinds of link carry the user ID as the UID query parameter.
            resetURL = CUtils.AppendQueryStringItem(resetURL, "UID", item.UserID.ToString());
            if (makeAbsoluteURL) {
                resetURL = CUtils.GetAbsoluteURL(resetURL);
            }
            
            replacements.Add("%%RESET_URL%%", resetURL);

            string body = builder.ToString();
            // Encoding must come before token replacement; the other way round, the values encoded
            // above would be encoded twice.
            body = CUtils.HtmlEncode(body, true, false);
            body = CUtils.ReplaceToks(body, replacements);



            rtn.ToEmail = item.Email;
            rtn.Subject = "Reset Password Request";
            rtn.IsBodyHTML = true;
            rtn.Body = body;
        }

        return rtn;
    }
    #endregion
}
