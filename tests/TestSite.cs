using System;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Welravia.Tests
{
    /// <summary>The site that the test command starts (start.sh behind nginx), and a signed-in caller of its web services.</summary>
    public class TestSite : IDisposable
    {
        public static string Url
        {
            get { return Environment.GetEnvironmentVariable("WELRAVIA_URL") ?? "http://127.0.0.1:8080"; }
        }

        public HttpClient Client { get; private set; }

        /// <summary>A caller with its own session cookie; signed in as the seeded administrator unless username is null.</summary>
        public TestSite(string username = "admin", string password = "Welravia#2026")
        {
            // Each instance keeps its own cookies, so sessions never mix; with redirects off, a
            // login redirect reaches Call as a failure.
            Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
            if (username != null)
            {
                Call("WebService/global/wsGlobal.asmx/LoginUser", new { Username = username, Password = password, RememberMe = false, KeepMeLoggedIn = false });
            }
        }

        /// <summary>Posts the arguments as JSON to a web method ("ws947.asmx/Method") and returns its result (the "d" of the answer).</summary>
        public JToken Call(string method, object args = null)
        {
            // Null arguments still send an empty JSON object.
            var content = new StringContent(JsonConvert.SerializeObject(args ?? new { }), Encoding.UTF8, "application/json");
            HttpResponseMessage response = Client.PostAsync(Url + "/" + method, content).Result;
            string body = response.Content.ReadAsStringAsync().Result;
            // Any non-2xx answer, a 302 included, throws with the status and body.
            if (!response.IsSuccessStatusCode)
            {
                throw new InvalidOperationException(method + ": " + (int)response.StatusCode + " " + body);
            }
            // A body without "d" yields null; a body that is not a JSON object throws.
            return JObject.Parse(body)["d"];
        }

        public void Dispose()
        {
            Client.Dispose();
        }
    }
}
