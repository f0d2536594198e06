/*
 * Builds a plain-text error report for an exception and appends it to a daily log file, and
 * optionally also emails it. Log looks up the current user through AuthUserID, then fills a
 * template of %%NAME%% placeholders with request, user and exception details through
 * CUtils.ReplaceToks. It hands the result to WriteLogFile. Both write methods get their target
 * from GetLogFilePath, which creates the log folder when it is missing. Errors while loading the
 * user, reading the request, writing the file or sending the email are caught and dropped, so a
 * call to Log does not raise because of them.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Web;
using Base.Business.Entities;
using Welravia.Library.Utils;
using Welravia.Web.Utils;

public class CLoggerBase
{
    public virtual void Log(Exception ex, HttpContext ctx = null, bool isEmail = false)
    {
        StringBuilder sbBody = new StringBuilder();
        NameValueCollection args = new NameValueCollection();

        #region User
        CEUser user = null;

        // A zero ID means nobody is logged in, so the lookup is skipped; a lookup that throws also
        // leaves user null.
        if (AuthUserID != 0)
        {
            try
            {
                user = CAppManager.ProjectHandler.UserManager.UserByID(AuthUserID, true);
            }
            catch (Exception)
            {
                user = null;
            }
        }

        // An empty CEUser stands in when no user was found; userExists below decides whether its
        // name fields are printed or replaced by N/A.
        if (user == null)
        {
            user = new CEUser();
        }
        #endregion
        #region Log Template Body Builder
        sbBody.AppendLine("######################################################################################################################");
        sbBody.AppendLine("######################################################################################################################");
        sbBody.AppendLine("Application: %%SITE_URL%%");
        sbBody.AppendLine("Date: %%DATE%%");
        sbBody.AppendLine("URL: %%URL%%");
        sbBody.AppendLine("Query: %%QS%%");
        sbBody.AppendLine("UserID: %%USER_ID%%");
        sbBody.AppendLine("Username: %%USERNAME%%");
        sbBody.AppendLine("Name: %%LAST_NAME%%, %%FIRST_NAME%%");
        sbBody.AppendLine();
        sbBody.AppendLine("Error message:");
        sbBody.AppendLine("%%EX_MSG%%");
        sbBody.AppendLine();
        sbBody.AppendLine("Error data:");

        // Each Data entry becomes a Key/Value pair between dashed separators; a null or empty Data
        // prints N/A.
        if ((ex.Data != null) && (ex.Data.Count > 0))
        {
            sbBody.AppendLine("--------------------------------------------------------------");
            foreach (object o in ex.Data.Keys)
            {
                sbBody.AppendLine("Key: " + CLibraryUtils.ForceString(o));
                sbBody.AppendLine("Value: " + CLibraryUtils.ForceString(ex.Data[o]));
                sbBody.AppendLine("--------------------------------------------------------------");
            }
        }
        else
        {
            sbBody.AppendLine("N/A");
        }

        sbBody.AppendLine();
        sbBody.AppendLine("Inner Exception message:");
        sbBody.AppendLine("%%EX_INNER_MSG%%");
        sbBody.AppendLine();
        sbBody.AppendLine("Stack trace:");
        sbBody.AppendLine("%%EX_STACK_TRACE%%");
        sbBody.AppendLine();
        sbBody.AppendLine("Inner Exception stack trace:");
        sbBody.AppendLine("%%EX_INNER_STACK_TRACE%%");
        sbBody.AppendLine();
        sbBody.AppendLine();
        #endregion

        bool innerException = ex.InnerException != null;
        bool userExists = user.UserID != 0;
        bool contextExists;

        Uri url = null;

        // ctx defaults to null, and reading Request.Url through a null ctx throws; the catch turns
        // that into a missing URL so the report is still built.
        try
        {
            url = ctx.Request.Url;
        }
        catch (Exception)
        {
            url = null;
        }

        contextExists = url != null;

        #region Message Builder
        // The keys added here must match the placeholders written into the template above; a
        // placeholder without a key would stay in the text as written.
        args.Add("%%SITE_URL%%", CAppManager.SiteURL);
        args.Add("%%DATE%%", DateTime.Now.ToString());
        args.Add("%%URL%%", (contextExists ? ctx.Request.Url.ToString() : "N/A"));
        args.Add("%%QS%%", (contextExists ? CLibraryUtils.ForceString(ctx.Request.Url.Query) : ""));
        args.Add("%%USER_ID%%", user.UserID.ToString());
        args.Add("%%USERNAME%%", (userExists ? user.Username : "N/A"));
        args.Add("%%LAST_NAME%%", (userExists ? user.LastName : "N/A"));
        args.Add("%%FIRST_NAME%%", (userExists ? user.FirstName : "N/A"));
        args.Add("%%EX_MSG%%", ex.Message);
        args.Add("%%EX_INNER_MSG%%", (innerException ? ex.InnerException.Message : "N/A"));
        args.Add("%%EX_STACK_TRACE%%", ex.StackTrace);
        args.Add("%%EX_INNER_STACK_TRACE%%", (innerException ? ex.InnerException.StackTrace : "N/A"));

        string body = CUtils.ReplaceToks(sbBody.ToString(), args);

        // The file is written before any email attempt, so a failing send cannot lose the log
        // entry.
        WriteLogFile(body);

        if (isEmail)
        {
            try
            {
                CUtils.SendApplicationITEmail("Application Error", body);
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }

    /// <summary>
    /// Appends the text exactly as given, with no newline added; the report body already ends in
    /// blank lines. Any write error is dropped.
    /// </summary>
    public virtual void WriteLogFile(string contents)
    {
        try
        {
            File.AppendAllText(GetLogFilePath(), contents);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Same as WriteLogFile but adds Environment.NewLine, for single-line entries.
    /// </summary>
    public virtual void WriteLogFileLine(string contents)
    {
        try
        {
            File.AppendAllText(GetLogFilePath(), contents + Environment.NewLine);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Each calendar day gets its own file, named yyyy-MM-dd_log.txt under
    /// ProjectFilePathBase/Application_Logs/. Entries from the same day therefore collect in one
    /// file, and a new file starts after midnight.
    /// </summary>
    public virtual string GetLogFilePath()
    {
        string logPath = CAppManager.ProjectFilePathBase + "Application_Logs/";

        if (!Directory.Exists(logPath))
        {
            CUtils.CreateDirectory(logPath);
        }

        logPath = logPath + DateTime.Now.ToString("yyyy-MM-dd") + "_log.txt";

        return logPath;
    }

    /// <summary>
    /// Read on every Log call; the value 0 is treated as no logged-in user.
    /// </summary>
    public static int AuthUserID
    {
        get
        {
            return CAppManager.ProjectHandler.UserManager.CurrentLoggedInUserID;
        }
    }

    public static HttpRequest Request
    {
        get
        {
            return HttpContext.Current.Request;
        }
    }
}
