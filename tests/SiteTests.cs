using System.Net.Http;
using Xunit;

namespace Welravia.Tests
{
    public class SiteTests
    {
        [Fact]
        public void SiteAnswersFromAspNet()
        {
            using (var client = new HttpClient())
            {
                var response = client.GetAsync(TestSite.Url + "/no-such-page.aspx").Result;
                Assert.Contains("X-AspNet-Version", response.Headers.ToString());
            }
        }
    }
}
