// Stand-in for Kentor.AuthServices (not served by any registry): the SAML2 commands the module runs. With no identity
// provider configured every command refuses, so nobody is signed in.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Web;
using Kentor.AuthServices.Configuration;

namespace Kentor.AuthServices.WebSso
{
    /// <summary>A command of the module (SignIn, Acs, Logout, metadata).</summary>
    public interface ICommand
    {
        CommandResult Run(HttpRequestData request, IOptions options);
    }

    /// <summary>Finds the command for the path after the module path.</summary>
    public static class CommandFactory
    {
        private static readonly string[] s_commandNames = { "", "SignIn", "Acs", "Logout" };

        /// <summary>The named command; an unknown name is a 404.</summary>
        public static ICommand GetCommand(string commandName)
        {
            string name = (commandName ?? "").TrimStart('/');
            if (!s_commandNames.Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                throw new HttpException(404, "No SAML2 command " + name);
            }
            return new CNoIdentityProviderCommand();
        }
    }

    internal class CNoIdentityProviderCommand : ICommand
    {
        public CommandResult Run(HttpRequestData request, IOptions options)
        {
            throw new InvalidOperationException("No SAML2 identity provider is configured.");
        }
    }

    /// <summary>The outcome of a command.</summary>
    public class CommandResult
    {
        public CommandResult()
        {
            HttpStatusCode = HttpStatusCode.OK;
        }

        public HttpStatusCode HttpStatusCode { get; set; }
        public bool HandledResult { get; set; }
        public bool TerminateLocalSession { get; set; }

        public void Apply(HttpResponseBase response)
        {
            response.StatusCode = (int)HttpStatusCode;
        }
    }

    /// <summary>The parts of an HTTP request the commands read.</summary>
    public class HttpRequestData
    {
        public HttpRequestData(string httpMethod, Uri url, Uri applicationUrl, NameValueCollection queryString, IDictionary<string, string> form)
        {
            HttpMethod = httpMethod;
            Url = url;
            ApplicationUrl = applicationUrl;
            QueryString = queryString;
            Form = form;
        }

        public string HttpMethod { get; private set; }
        public Uri Url { get; private set; }
        public Uri ApplicationUrl { get; private set; }
        public NameValueCollection QueryString { get; private set; }
        public IDictionary<string, string> Form { get; private set; }
    }
}

namespace Kentor.AuthServices.HttpModule
{
    using Kentor.AuthServices.WebSso;

    /// <summary>Bridges ASP.NET requests, responses and sessions to the commands.</summary>
    public static class HttpRequestBaseExtensions
    {
        public static HttpRequestData ToHttpRequestData(this HttpRequestBase request)
        {
            Uri applicationUrl = new Uri(request.Url, request.ApplicationPath ?? "/");
            Dictionary<string, string> form = new Dictionary<string, string>();
            if (request.HttpMethod == "POST")
            {
                foreach (string key in request.Form.AllKeys.Where(k => k != null))
                {
                    form[key] = request.Form[key];
                }
            }
            return new HttpRequestData(request.HttpMethod, request.Url, applicationUrl, request.QueryString, form);
        }

        /// <summary>Ends the local sign-in when the result asks so; no result signs anyone in.</summary>
        public static void SignInOrOutSessionAuthenticationModule(this CommandResult commandResult)
        {
            if (commandResult.TerminateLocalSession && HttpContext.Current != null)
            {
                HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(""), new string[0]);
            }
        }
    }
}
