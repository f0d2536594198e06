using System.Net;
using System.Net.Http;
using Xunit;

namespace Welravia.Tests
{
    [Trait("Project", "P10")]
    public class SiteTests
    {
        /// <summary>The start: Global.asax creates the project handler, and BasePage sends a visitor with no session to the login page.</summary>
        [Fact]
        public void LoggedOutRequest_RedirectsToLogin()
        {
            // Redirects stay off so the test sees the 302 itself, not the login page it points to.
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                HttpResponseMessage response = client.GetAsync(TestSite.Url + "/default.aspx").Result;
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.EndsWith("/global/login.aspx", response.Headers.Location.ToString());
                // The redirect body must not leak signed-in content.
                Assert.DoesNotContain("Signed in as", response.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
