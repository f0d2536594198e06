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
        /// <summary>The export page hands the posted form to the project's report handler; an Excel export gives a real workbook to download.</summary>
        [Fact]
        public void ExcelExport_GivesAWorkbookToDownload()
        {
            using (var site = new TestSite())
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "ReportExportType", "40" }, { "ReportFileName", "export" } });
                HttpResponseMessage posted = site.Client.PostAsync(TestSite.Url + "/modules/UserControls/online_model/global/export.aspx", form).Result;
                // The export answers with a redirect to the download page rather than with the
                // file itself.
                Assert.Equal(HttpStatusCode.Found, posted.StatusCode);
                string download = posted.Headers.Location.PathAndQuery;
                Assert.StartsWith("/home/file.aspx?Path=", download);

                HttpResponseMessage file = site.Client.GetAsync(TestSite.Url + download).Result;
                // An xlsx file is a zip package. The xl/workbook.xml entry shows an OpenXML
                // workbook came back.
                using (var zip = new ZipArchive(file.Content.ReadAsStreamAsync().Result))
                {
                    Assert.Contains(zip.Entries, e => e.FullName == "xl/workbook.xml");
                }
            }
        }
    }

    [Trait("Project", "P947")]
    public class ListExportTests947
    {
        /// <summary>The plugin editor's KOL export (RouteName PluginEditor, handed on as ReportExportType Dynamic); the 947
        /// report handler sets the Aspose.Slides licence when made, so Excel and PowerPoint alike stop at the licence check.</summary>
        [Fact]
        public void KolExport_StopsAtTheAsposeLicence()
        {
            using (var site = new TestSite())
            {
                // The KOL is made first, so ItemID names a row that exists.
                int kol = (int)PluginEditorTests.Act(site, "KeyOpinionLeaderSave", new { Item = "{\"Name\":\"Dr Export\"}" })["KeyOpinionLeaderID"];
                foreach (string format in new[] { "40", "10" })
                {
                    // FieldIDs lists, separated by semicolons, the form fields passed on to the
                    // handler.
                    var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "RouteName", "PluginEditor" }, { "ReportExportType", "50" },
                        { "FieldIDs", "ReportFormat;EditorReportID;EntityTypeID;ItemID" }, { "ReportFormat", format }, { "EditorReportID", "20" }, { "EntityTypeID", "KOL" }, { "ItemID", kol.ToString() } });
                    HttpResponseMessage posted = site.Client.PostAsync(TestSite.Url + "/modules/UserControls/online_model/global/export.aspx", form).Result;
                    // The licence failure comes back as a 500 with its message in the body. Both
                    // formats are checked.
                    Assert.Equal(HttpStatusCode.InternalServerError, posted.StatusCode);
                    Assert.Contains("Aspose.Slides: no valid licence", posted.Content.ReadAsStringAsync().Result);
                }
            }
        }
    }
}
