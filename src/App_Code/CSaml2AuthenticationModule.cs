using Kentor.AuthServices;
using Kentor.AuthServices.WebSso;
using Kentor.AuthServices.HttpModule;
using Kentor.AuthServices.Configuration;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Web;
using Welravia.Web.Utils;

/// <summary>
/// CSaml2AuthenticationModule is an implementation of a SAML 2.0 Web SSO service entirely
/// as an IHttpModule.
/// </summary>
[ExcludeFromCodeCoverage]
public class CSaml2AuthenticationModule : System.Web.IHttpModule
{
    /// <summary>
    /// This is a process-wide switch. When true, every request to the module writes a new log file.
    /// </summary>
    public static bool IS_LOG_ASSERTIONS;
    /// <summary>
    /// Indicates if the module is enabled and the plug-in can be used.
    /// </summary>
    public static bool IsEnabled
    {
        // Integrated login must be enabled and the context type must be Saml2_IFU.
        get { return CAppManager.ProjectHandler.IsIntegratedLoginEnabled && CModuleManager.SiteSettings.AuthenticationContextType == enCAuthenticationContextType.Saml2_IFU; }
    }
    public static IOptions Options
    {
        get { return Kentor.AuthServices.Configuration.Options.FromConfiguration; }
    }
    /// <summary>
    /// Implements the IHttpModule interface init method
    /// </summary>
    /// <param name="context">The HttpApplication running this module</param>
    public void Init(HttpApplication context)
    {
        if (context == null)
        {
            throw new ArgumentNullException("Init");
        }

        context.AuthenticateRequest += new EventHandler(OnAuthenticateRequest);
    }

    /// <summary>
    /// Event handler for AuthenticateRequest. Checks if the request if for
    /// this module and handles it if it is.
    /// </summary>
    /// <param name="sender">The HttpApplication handling the request.</param>
    /// <param name="e">EventArgs for the event.</param>
    protected void OnAuthenticateRequest(object sender, EventArgs e)
    {
        HttpApplication httpApplication = (System.Web.HttpApplication)sender;

        // Get the path relative to the application and strip off the
        // %IIS application%/Saml2 part
        string requestPath = httpApplication.Request.AppRelativeCurrentExecutionFilePath;


        string modulePath = Options.SPOptions.ModulePath;

        // Converts an explicit path to a relative path.
        requestPath = !string.IsNullOrEmpty(requestPath) ? requestPath.Substring(1) : string.Empty;

        // The prefix test ignores case. Requests outside the module path pass through untouched.
        if (requestPath.StartsWith(modulePath, StringComparison.OrdinalIgnoreCase))
        {
            // With ModulePath "/Saml2", the path "/Saml2/Acs" gives the action "/Acs".
            string action = requestPath.Substring(modulePath.Length);

            // This will throw HttpException resulting in a 404 if the command is not found.
            // That is what we want.
            ICommand command = CommandFactory.GetCommand(action);
            HttpRequestData requestData = new HttpRequestWrapper(httpApplication.Request).ToHttpRequestData();


            // Logging runs before the try block, so a failure while writing the log file
            // propagates out of this handler.
            if (IS_LOG_ASSERTIONS)
            {
                WriteLog(requestData);

            }
            try
            {
                CommandResult commandResult = command.Run(requestData, Options);
                // A handled result means the command already produced the response, so the session
                // and the response are left alone.
                if (!commandResult.HandledResult)
                {
                    // The session is updated before Apply, because Apply may end the request with
                    // a redirect and no later code would run.
                    commandResult.SignInOrOutSessionAuthenticationModule();
                    commandResult.Apply(new HttpResponseWrapper(httpApplication.Response));

                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // ThreadAbortException is expected on SSO responses and redirections,
                // so it is not logged.
            }
            catch (System.Exception ex)
            {
                // Other failures are logged and swallowed, so the request continues through the
                // pipeline.
                CUtils.Log(ex, false);
            }
        }
    }


    #region IDisposable Members

    public virtual void Dispose()
    {
        // Nothing here yet but needed to implement IHttpModule in 3.5
    }
    /// <summary>
    /// Each call writes a new file. The GUID in the name keeps concurrent requests from overwriting
    /// each other.
    /// </summary>
    private void WriteLog(HttpRequestData requestData)
    {
        StringBuilder str = new StringBuilder();
        string folderPath = CAppManager.FilePathBase;


        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Application Url", requestData.ApplicationUrl);
        parameters.Add("Http Method", requestData.HttpMethod);
        parameters.Add("Url", requestData.Url);
        // A missing query string is logged as a count of 0.
        parameters.Add("Query String - Count", (requestData.QueryString != null ? requestData.QueryString.Count : 0));

        if (requestData.Form != null)
        {
            foreach (string key in requestData.Form.Keys)
            {
                string value = requestData.Form[key];
                parameters.Add("Form - " + key, value);
                // The match is case-sensitive. Only this field is also decoded from Base64 to
                // UTF-8 text.
                if (key.Equals("SAMLResponse"))
                {
                    try
                    {
                        byte[] x = Convert.FromBase64String(value);
                        var decode = System.Text.Encoding.UTF8.GetString(x);
                        parameters.Add("Form Decoded - " + key, decode);

                    }
                    catch (Exception ex)
                    {
                        // Invalid Base64 records the error message instead of aborting the whole
                        // log.
                        parameters.Add("Form Decoded - " + key, ex.Message);
                    }

                }
            }
        }

        object value1;

        foreach (string key in parameters.Keys)
        {
            value1 = parameters[key];

            str.AppendLine("------------------------------------------------------------------------------");
            str.AppendLine(key);
            str.AppendLine("------------------------------------------------------------------------------");
            // Null values are written as "N/A".
            str.AppendLine(value1 == null ? "N/A" : value1.ToString());
            str.AppendLine("");
            str.AppendLine("==============================================================================");
        }


        if (!Directory.Exists(folderPath))
        {
            CUtils.CreateDirectory(folderPath);
        }

        string fileName = Path.Combine(folderPath, string.Format("Saml2AuthenticationModule_{0}.txt", Guid.NewGuid().ToString()));
        File.WriteAllText(fileName, str.ToString());
    }

    #endregion IDisposable Members

    public static void Signout()
    {
        // This only terminates the local session. Apply is not called, so no response is written
        // here.
        new CommandResult()
        {
            TerminateLocalSession = true
        }.SignInOrOutSessionAuthenticationModule();

    }
    public static void OnApplicationStartUp()
    {
        // Enables SHA-256 XML signatures for the whole process. Call it at startup, before any
        // SAML message is handled.
        Kentor.AuthServices.Configuration.Options.GlobalEnableSha256XmlSignatures();
    }
}
