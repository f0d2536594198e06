using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Welravia.Tests
{
    [Trait("Project", "P10")]
    public class ExportTests
    {
        /// <summary>Job 95: the export page hands the posted form to the project's report handler; an Excel export gives a real workbook to download.</summary>
        [Fact]
        public void ExcelExport_GivesAWorkbookToDownload()
        {
            using (var site = new TestSite())
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "ReportExportType", "40" }, { "ReportFileName", "export" } });
                HttpResponseMessage posted = site.Client.PostAsync(TestSite.Url + "/modules/UserControls/online_model/global/export.aspx", form).Result;
                Assert.Equal(HttpStatusCode.Found, posted.StatusCode);
                string download = posted.Headers.Location.PathAndQuery;
                Assert.StartsWith("/home/file.aspx?Path=", download);

                HttpResponseMessage file = site.Client.GetAsync(TestSite.Url + download).Result;
                using (var zip = new ZipArchive(file.Content.ReadAsStreamAsync().Result))
                {
                    Assert.Contains(zip.Entries, e => e.FullName == "xl/workbook.xml");
                }
            }
        }
    }
}
