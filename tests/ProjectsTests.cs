/*
 * Shared helpers and per-project tests that drive each client project's web service through
 * TestSite sessions. Projects wraps TestSite.Call as Data, which fails on any ErrorMessage, and as
 * Action, which routes through the global Action service with JSON-string arguments. It also
 * resolves the site's App_Data and other folders, creating them when missing, and posts the export
 * form. Tests prepare files or database rows directly, call the service, and check the results,
 * the mail pickup folder or the written files. Many export tests end at the document library's
 * licence refusal, which is the expected outcome here.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using ClosedXML.Excel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Base.Business.Entities;
using Base.Service.Client;
using Project1047.Business.Entities;
using Project1047.Service.Client;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>Helpers of the client-project tests: results of a service call and the site's file folders.</summary>
    internal static class Projects
    {
        /// <summary>The Data of a successful service result.</summary>
        public static JToken Data(this TestSite site, string method, object args = null)
        {
            // Every service result carries ErrorMessage and Data; asserting a null ErrorMessage
            // fails the test at the first service error. Tests that expect an error call site.Call
            // directly.
            JToken result = site.Call(method, args);
            Assert.Null((string)result["ErrorMessage"]);
            return result["Data"];
        }

        /// <summary>A folder under the site's App_Data (the site runs from the repository beside the tests).</summary>
        public static string AppData(string path)
        {
            // For example, AppData("mail") resolves to the mail folder under App_Data and creates
            // it if it is missing, so Directory.GetFiles on it does not throw in a fresh checkout.
            return SiteFolder("App_Data/" + path);
        }

        /// <summary>A folder of the site (made when missing).</summary>
        public static string SiteFolder(string path)
        {
            // Goes up four folders from the test assembly's base directory and into site;
            // Directory.CreateDirectory does nothing when the folder already exists.
            string retVal = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../site/", path));
            Directory.CreateDirectory(retVal);
            return retVal;
        }

        /// <summary>A controller method through wsGlobal.Action (route "Project", ...); its arguments go as a JSON string.</summary>
        public static JToken Action(this TestSite site, string controller, string method, object args)
        {
            // The arguments are serialized to a JSON string because Action takes args as a string.
            // Data holds JSON text, which is parsed back into a token for the caller.
            JToken data = site.Data("WebService/global/wsGlobal.asmx/Action", new { methodRequest = new { }, c = controller, m = method, args = JsonConvert.SerializeObject(args) });
            return JToken.Parse((string)data);
        }

        /// <summary>Posts the export form to the export page, as the front end does; returns the answer.</summary>
        public static HttpResponseMessage Export(this TestSite site, int reportExportType, Dictionary<string, string> fields = null)
        {
            // ReportExportType and ReportFileName are always sent.
            var values = new Dictionary<string, string> { { "ReportExportType", reportExportType.ToString() }, { "ReportFileName", "export" } };
            if (fields != null)
            {
                // FieldIDs lists the keys joined by semicolons, and each key is also added as its
                // own field. For example, { ReportFormat: "20" } adds FieldIDs=ReportFormat and
                // ReportFormat=20.
                values["FieldIDs"] = string.Join(";", fields.Keys);
                fields.ToList().ForEach(f => values[f.Key] = f.Value);
            }
            var form = new FormUrlEncodedContent(values);
            // Blocks on .Result, so the helper returns only after the whole answer has arrived.
            return site.Client.PostAsync(TestSite.Url + "/modules/UserControls/online_model/global/export.aspx", form).Result;
        }

        /// <summary>The template export stops at the Aspose licence check, which refuses (no licence is made).</summary>
        public static void AssertExportStopsAtLicence(this TestSite site, int reportExportType = 20)
        {
            // Without fields, only the export type and the file name are posted.
            HttpResponseMessage answer = site.Export(reportExportType);
            Assert.Equal(HttpStatusCode.InternalServerError, answer.StatusCode);
            // The licence refusal's text must appear in the body of the 500 answer.
            Assert.Contains("no valid licence", answer.Content.ReadAsStringAsync().Result);
        }

        /// <summary>A unique name for test data.</summary>
        public static string Unique(string prefix)
        {
            // The first 8 hex characters of a new GUID; for example, Unique("reg") gives an
            // 11-character name. Tests search by this name, so rows left by earlier runs do not
            // match.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }

    /// <summary>Registration, account status and admin scenarios of project 974.</summary>
    [Trait("Project", "P974")]
    public class Project974Tests
    {
        [Fact]
        public void Registration_MailsTheAdminAndIsApproved()
        {
            using (var site = new TestSite())
            {
                // The admin account is given status 2 and IsReceiveRequests, so the registration
                // below produces mail.
                site.Data("ws974.asmx/UserDetailSave", new { userDetail = new { UserID = 1, AccountStatusID = 2, IsReceiveRequests = true }, deepSave = false });
                string name = Projects.Unique("reg");
                // The file count before registering; the test only checks that it grows, not which
                // mail was added.
                int mails = Directory.GetFiles(Projects.AppData("mail")).Length;
                Assert.True((bool)site.Data("ws974.asmx/RegisterNewUser", new
                {
                    User = new { UserID = 0, Username = name, FirstName = "Jane", LastName = "Doe", Email = name + "@example.com" },
                    ValidationSetting = new { IsValidatePassword = true, Password = "Secret#2026x", ConfirmPassword = "Secret#2026x" }
                }));
                Assert.True(Directory.GetFiles(Projects.AppData("mail")).Length > mails);

                // The unique name finds exactly one account with AccountStatusID 1, the one just
                // registered.
                JToken pending = site.Data("ws974.asmx/UserDetailGetSearch", new { AccountStatusID = 1, SearchText = name, SortColumn = 0, SortAscending = true, PageSize = 10, PageNum = 0 })["List"];
                int userID = (int)pending.Single()["UserID"];
                // The Force variant approves by user id alone, with no verification code from a
                // mail.
                JToken processed = site.Data("ws974.asmx/ForceProcessRegistrationRequest", new { UserID = userID, IsGrantAccess = 1, IsUserActivation = 1 });
                Assert.True((bool)processed["Success"]);
                // After approval the account's status reads 2.
                Assert.Equal(2, (int)site.Data("ws974.asmx/UserDetailGetByPrimaryKey", new { UserID = userID, DeepLoad = false })["AccountStatusID"]);
            }
        }

        [Fact]
        public void UserUpload_AddsTheValidRowsAsApprovedUsers()
        {
            string name = Projects.Unique("up");
            using (var book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.AddWorksheet("Users");
                sheet.Cell(1, 1).Value = "Ann";
                sheet.Cell(1, 2).Value = "Lee";
                sheet.Cell(1, 3).Value = name + "@example.com";
                sheet.Cell(2, 1).Value = "Bad";
                sheet.Cell(2, 2).Value = "Row";
                sheet.Cell(2, 3).Value = "not-an-email";
                // Written into the upload folder for user 1, where UploadListUsers looks the file
                // up by name.
                book.SaveAs(Path.Combine(Projects.AppData("files/974/FileUploads/User/1"), name + ".xlsx"));
            }
            using (var site = new TestSite())
            {
                // Only the valid row comes back; Single fails if the bad row were returned too.
                JToken users = site.Data("ws974.asmx/UploadListUsers", new { UploadFileName = name + ".xlsx", IsTestRun = false });
                Assert.Equal(name + "@example.com", (string)users.Single()["Email"]);
                // The uploaded user is found among accounts with status 2.
                JToken found = site.Data("ws974.asmx/UserDetailGetSearch", new { AccountStatusID = 2, SearchText = name, SortColumn = 0, SortAscending = true, PageSize = 10, PageNum = 0 })["List"];
                Assert.Single(found);
            }
        }

        [Fact]
        public void AdminScenario_ReplacesTheDefault()
        {
            using (var site = new TestSite())
            {
                var scenario = new { ScenarioID = 0, Name = "First", ModelID = "M974", ApplicationID = 1 };
                // The first admin scenario for model M974; its id is kept for the final check.
                int first = (int)site.Data("ws974.asmx/SaveAdminScenario", new { ModelScenario = scenario, ModelID = "M974" })["ScenarioID"];
                JToken second = site.Data("ws974.asmx/SaveAdminScenario", new { ModelScenario = new { ScenarioID = 0, Name = "Second", ModelID = "M974", ApplicationID = 1 }, ModelID = "M974" });
                // The scenario saved second comes back as the default.
                Assert.True((bool)second["IsDefault"]);
                // SetDefaultScenario answers false both for the current default and for the first
                // scenario.
                Assert.False((bool)site.Data("ws974.asmx/SetDefaultScenario", new { scenarioId = (int)second["ScenarioID"] }));
                Assert.False((bool)site.Data("ws974.asmx/SetDefaultScenario", new { scenarioId = first }));
            }
        }

        [Fact]
        public void ModelResource_IsServedAndSyncedFromItsAddress()
        {
            // A stub PDF in the media folder, which the resource detail names and serves first.
            File.WriteAllText(Path.Combine(Projects.AppData("files/modules/Core/www/model/media/files"), "Teflaro_Prescribing_Information.pdf"), "%PDF-1.4");
            // A different stub in the site's resources folder; after the sync, the same
            // DownloadURL must serve this content.
            File.WriteAllText(Path.Combine(Projects.SiteFolder("resources"), "model_resource.pdf"), "%PDF-1.4 synced");
            using (var site = new TestSite())
            {
                JToken detail = site.Data("ws974.asmx/GetExternalModelResourceDetail");
                Assert.Equal("Teflaro_Prescribing_Information.pdf", (string)detail["FileName"]);
                Assert.Equal("%PDF-1.4", site.Client.GetStringAsync((string)detail["DownloadURL"]).Result);
                site.Data("ws974.asmx/SyncExternalModelResource");
                // The URL read before the sync now returns the synced text, so the sync replaces
                // the file behind it.
                Assert.Equal("%PDF-1.4 synced", site.Client.GetStringAsync((string)detail["DownloadURL"]).Result);
            }
        }

        [Fact]
        public void TemplateExport_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite())
            {
                site.AssertExportStopsAtLicence();
            }
        }
    }
}

namespace Welravia.Tests
{
    /// <summary>Project 968: account activation wrappers, the model's external resource, the template export.</summary>
    [Trait("Project", "P968")]
    public class Project968Tests
    {
        [Fact]
        public void ActivationAndModelResource()
        {
            // Same setup as project 974, with this project's resource file name.
            File.WriteAllText(Path.Combine(Projects.AppData("files/modules/Core/www/model/media/files"), "ORKAMBI_Prescribing_Information.pdf"), "%PDF-1.4");
            File.WriteAllText(Path.Combine(Projects.SiteFolder("resources"), "model_resource.pdf"), "%PDF-1.4 synced");
            using (var site = new TestSite())
            {
                // The admin with password "x" is not reported as needing activation, and
                // reactivating user 1 with code "x" still returns true.
                Assert.False((bool)site.Data("ws968.asmx/IsUserAccountActivation", new { Username = "admin", Password = "x" }));
                Assert.True((bool)site.Data("ws968.asmx/ProcessAccountReactivation", new { UserID = 1, VerificationCode = "x" }));
                JToken detail = site.Data("ws968.asmx/GetExternalModelResourceDetail");
                Assert.Equal("ORKAMBI_Prescribing_Information.pdf", (string)detail["FileName"]);
                Assert.Equal("%PDF-1.4", site.Client.GetStringAsync((string)detail["DownloadURL"]).Result);
                site.Data("ws968.asmx/SyncExternalModelResource");
                Assert.Equal("%PDF-1.4 synced", site.Client.GetStringAsync((string)detail["DownloadURL"]).Result);
            }
        }

        [Fact]
        public void TemplateExport_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite())
            {
                site.AssertExportStopsAtLicence();
            }
        }
    }

    /// <summary>Project 979: scenario reference sets, activation wrappers, the template export.</summary>
    [Trait("Project", "P979")]
    public class Project979Tests
    {
        [Fact]
        public void SavingReferences_ReplacesTheSet()
        {
            using (var site = new TestSite())
            {
                // A random scenario id, so references from other runs are not mixed in.
                int scenarioID = new Random().Next(100000, 900000);
                site.Data("ws979.asmx/ModelScenarioSaveReferences", new { ScenarioID = scenarioID, ScenarioReferences = new[] { new { OrderNo = 0, Content = "a" }, new { OrderNo = 1, Content = "b" } } });
                // The second save sends only one reference; the list then holds just "c", so each
                // save replaces the whole set instead of adding to it.
                site.Data("ws979.asmx/ModelScenarioSaveReferences", new { ScenarioID = scenarioID, ScenarioReferences = new[] { new { OrderNo = 1, Content = "c" } } });
                JToken list = site.Data("ws979.asmx/ModelScenarioReferenceGetByForeignKey", new { ScenarioID = scenarioID, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"];
                Assert.Equal("c", (string)list.Single()["Content"]);
                Assert.False((bool)site.Data("ws979.asmx/IsUserAccountActivation", new { Username = "admin", Password = "x" }));
                Assert.True((bool)site.Data("ws979.asmx/ProcessAccountReactivation", new { UserID = 1, VerificationCode = "x" }));
            }
        }

        [Fact]
        public void TemplateExport_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite())
            {
                site.AssertExportStopsAtLicence();
            }
        }
    }
}

namespace Welravia.Tests
{
    /// <summary>Project 1047: disclaimer, users, scenarios, product resources, the template export.</summary>
    [Trait("Project", "P1047")]
    public class Project1047Tests
    {
        [Fact]
        public void Disclaimer_IsFlaggedForTheSession()
        {
            using (var site = new TestSite())
            {
                // The flag starts unset in a new session and is set for that session only.
                Assert.False((bool)site.Data("ws1047.asmx/HasUserViewedDisclaimer"));
                site.Data("ws1047.asmx/FlagSessionUserViewedDisclaimer");
                Assert.True((bool)site.Data("ws1047.asmx/HasUserViewedDisclaimer"));
            }
        }

        [Fact]
        public void UserSave_IsFoundByTheFilter()
        {
            using (var site = new TestSite())
            {
                string name = Projects.Unique("u");
                // Role 2 and a UserDetail with ReportToUserID 1; DeepSave below stores both with
                // the user.
                var item = new { UserID = 0, Username = name, Email = name + "@example.com", FirstName = "Al", LastName = "Baker", UserRoles = new[] { new { RoleID = 2 } }, UserDetail = new { ReportToUserID = 1 } };
                var validation = new { IsValidatePassword = true, Password = "Secret#2026x", ConfirmPassword = "Secret#2026x" };
                // Item is serialized on its own, so it reaches the controller as a JSON string
                // inside the args, which Action serializes again.
                int userID = (int)site.Action("Project", "UserSave", new { Item = JsonConvert.SerializeObject(item), ValidationSetting = validation, DeepSave = true })["UserID"];
                // DeepLoad returns the nested UserDetail, showing that ReportToUserID was saved.
                Assert.Equal(1, (int)site.Action("Project", "UserGetByPrimaryKey", new { UserID = userID, DeepLoad = true })["UserDetail"]["ReportToUserID"]);
                // Searching the V2 filter by the unique name must return exactly the new user.
                JToken found = site.Data("ws1047.asmx/UserGetByForeignKeyFilterV2", new { MethodRequest = new { }, Search = name })["List"];
                Assert.Equal(userID, (int)found.Single()["UserID"]);
            }
        }

        [Fact]
        public void Scenarios_SaveListDelete()
        {
            using (var site = new TestSite())
            {
                string name = Projects.Unique("s");
                JToken saved = site.Data("ws1047.asmx/ScenarioSave", new { Scenario = new { ScenarioID = 0, Name = name, ModelID = "M1047", ApplicationID = 1 }, DeepSave = false });
                // Zeros, -1 and a null ModelID are sent with the name; the unique name keeps the
                // result to the one scenario.
                var filter = new { Share_Type_ID = 0, UserID = 0, IsDefault = -1, ModelID = (string)null, Name = name, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 };
                Assert.Equal((int)saved["ScenarioID"], (int)site.Data("ws1047.asmx/ScenarioGetByForeignKey", filter)["List"].Single()["ScenarioID"]);
                // The saved token is sent back as it is to delete the scenario, after which the
                // same filter returns nothing.
                site.Data("ws1047.asmx/ScenarioDelete", new { Scenarios = new[] { saved } });
                Assert.Empty(site.Data("ws1047.asmx/ScenarioGetByForeignKey", filter)["List"]);
            }
        }

        [Fact]
        public void ProductResourceSync_DownloadsTheFile()
        {
            // A temporary PDF stub whose file: URI becomes the resource's URL.
            string source = Path.Combine(Path.GetTempPath(), Projects.Unique("pi") + ".pdf");
            File.WriteAllText(source, "%PDF-1.4");
            // The resource row is created through the client singleton before the site session
            // starts.
            CEProductResource1047 resource = CSCProductResource1047.Instance().Save(null, new CEProductResource1047 { Name = "PI", URL = new Uri(source).AbsoluteUri, IsEnabled = true });
            using (var site = new TestSite())
            {
                JToken synced = site.Action("Project", "ProductResourceSync", new { ProductResourceID = resource.ProductResourceID });
                Assert.Equal(Path.GetFileName(source), (string)synced["DisplayName"]);
                // Eight is the byte length of "%PDF-1.4": eight ASCII characters, written by
                // File.WriteAllText as UTF-8 without a byte-order mark.
                Assert.Equal(8, (long)synced["FileSize"]);
            }
        }

        [Fact]
        public void TemplateExport_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite())
            {
                site.AssertExportStopsAtLicence();
            }
        }
    }
}

namespace Welravia.Tests
{
    /// <summary>Project 1024: model scenarios, registration and its approval, the multilingual report.</summary>
    [Trait("Project", "P1024")]
    public class Project1024Tests
    {
        [Fact]
        public void ModelScenarios_DefaultShareDelete()
        {
            string name = Projects.Unique("s");
            // Saved directly with ShareTypeID 1 and an empty ModelID; the unique name identifies
            // it in the user's list.
            CEModelScenario scenario = CSCModelScenario.Instance().Save(null, new CEModelScenario { ApplicationID = 1, ModelID = "", UserID = 1, ShareTypeID = 1, Name = name });
            using (var site = new TestSite())
            {
                // A function rather than a value, so each use fetches the list again and sees the
                // latest state; Single fails if the name is missing or repeated.
                Func<JToken> mine = () => site.Action("Project", "UserModelScenarios", new { })["List"].Single(o => (string)o["Name"] == name);
                Assert.True((bool)site.Action("Project", "SetDefaultModelScenario", new { ScenarioID = scenario.ScenarioID, IsDefault = true })["IsDefault"]);
                site.Action("Project", "SetModelScenarioShareStatus", new { Scenario = mine(), IsShared = true });
                // After sharing, ShareTypeID reads 100 instead of the 1 it was saved with.
                Assert.Equal(100, (int)mine()["ShareTypeID"]);
                site.Action("Project", "DeleteModelScenario", new { Item = mine() });
                Assert.DoesNotContain(site.Action("Project", "UserModelScenarios", new { })["List"], o => (string)o["Name"] == name);
            }
        }

        [Fact]
        public void Registration_IsPendingThenGranted()
        {
            string email = Projects.Unique("r") + "@example.com";
            using (var visitor = new TestSite(null))
            {
                // The country id comes from the registration list by name rather than a fixed
                // number.
                int countryID = (int)visitor.Action("Project", "RegistrationCountryList", new { })["List"].Single(o => (string)o["CountryName"] == "Canada")["CountryID"];
                var item = new { UserID = 0, Username = email, Email = email, FirstName = "Al", LastName = "Baker", UserDetail = new { OrganizationName = "Org", CountryID = countryID } };
                visitor.Action("Project", "UserRegistrationSave", new { Item = JsonConvert.SerializeObject(item), ValidationSetting = new { Password = "Secret#2026x", ConfirmPassword = "Secret#2026x" }, DeepSave = true });
            }
            // Some mail must hold the email, the country label and the chosen country's name.
            Assert.Contains(Directory.GetFiles(Projects.AppData("mail")).Select(Project895Tests.MailText), m => m.Contains(email) && m.Contains("Country / Region") && m.Contains("Canada"));
            using (var site = new TestSite())
            {
                // Exactly one pending account (status 1) has this username.
                JToken pending = site.Action("Project", "UserGetByForeignKey", new { Username = email, AccountStatusID = 1 })["List"].Single();
                int mails = Directory.GetFiles(Projects.AppData("mail")).Length;
                JToken result = site.Action("Project", "UserAdminProcessRegistrationRequest", new { UserID = (int)pending["UserID"], IsGrantAccess = 1, IsUserActivation = 1 });
                Assert.True((bool)result["Success"]);
                // Approval sends at least one mail, and the account then appears with status 2.
                Assert.True(Directory.GetFiles(Projects.AppData("mail")).Length > mails);
                Assert.Single(site.Action("Project", "UserGetByForeignKey", new { Username = email, AccountStatusID = 2 })["List"]);
            }
            using (var user = new TestSite(null))
            {
                // LoginUser's result is cast to bool directly, so it returns a bare value rather
                // than the ErrorMessage/Data pair that Data unwraps.
                Assert.True((bool)user.Call("WebService/global/wsGlobal.asmx/LoginUser", new { Username = email, Password = "Secret#2026x", RememberMe = false, KeepMeLoggedIn = false }));
            }
        }

        [Fact]
        public void ModelReport_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite())
            {
                site.AssertExportStopsAtLicence();
            }
        }
    }
}

namespace Welravia.Tests
{
    /// <summary>Project 1088: the contact-us email, the HTML-to-PDF report, the template export.</summary>
    [Trait("Project", "P1088")]
    public class Project1088Tests
    {
        [Fact]
        public void ContactUs_MailsTheContactAddress()
        {
            using (var site = new TestSite(null))
            {
                string subject = Projects.Unique("question");
                // Sent from a session built with null, with a unique subject so that the mail can
                // be singled out.
                Assert.True((bool)site.Action("Project", "ContactUs", new { email = "visitor@example.com", name = "Vi", subject = subject, message = "Hello" }));
                // Raw pickup files are searched: the To header is plain text, but the subject is
                // only found in the decoded body. Single requires exactly one match.
                string mail = Directory.GetFiles(Projects.AppData("mail")).Select(File.ReadAllText).Single(m => m.Contains("To: contact@welravia.local") && Decoded(m).Contains(subject));
                Assert.Contains("visitor@example.com", Decoded(mail));
                // HelloWorld answers with a bare string, cast from the whole result.
                Assert.Equal("Hello World", (string)site.Call("ws1088.asmx/HelloWorld"));
            }
        }

        [Fact]
        public void PDFReport_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite(null))
            {
                // the document can't be saved behind the licence check: an error, not the message's bytes as the PDF
                var error = Assert.Throws<InvalidOperationException>(() => site.Action("Project", "GeneratePDFReport", new { html = "<p>Report</p>" }));
                // The error text must include the 500 status.
                Assert.Contains("500 ", error.Message);
            }
        }

        [Fact]
        public void TemplateExport_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite())
            {
                site.AssertExportStopsAtLicence();
                // Export type 10 with ReportFormat 20 stops inside the handler's PowerPoint
                // licence setup, which the answer text names.
                HttpResponseMessage model = site.Export(10, new Dictionary<string, string> { { "ReportFormat", "20" } });
                Assert.Contains("CReportHandler1088.setLicensePPT", model.Content.ReadAsStringAsync().Result);
            }
        }

        /// <summary>The body of a pickup-folder mail (base64 after the headers).</summary>
        private static string Decoded(string mail)
        {
            // The body starts after the first blank line; +4 skips the CRLFCRLF separator.
            string body = mail.Substring(mail.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4);
            // The wrapped base64 lines are joined and decoded, and the bytes are read as UTF-8.
            return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\r\n", "").Trim()));
        }
    }
}

namespace Welravia.Tests
{
    /// <summary>Project 893: permission types and role permissions, the permission-aware report.</summary>
    [Trait("Project", "P893")]
    public class Project893Tests
    {
        [Fact]
        public void RolePermissions_SaveAndFilter()
        {
            using (var site = new TestSite())
            {
                var paging = new { SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 };
                // The first permission group type must be named "PowerPoint export".
                Assert.Equal("PowerPoint export", (string)site.Data("ws893.asmx/PermissionGroupTypeGetByForeignKey", paging)["List"][0]["Name"]);
                JToken types = site.Data("ws893.asmx/PermissionTypeGetByForeignKey", new { PermissionGroupType_ID = 1, FilterIsDisabled = 0, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"];
                // The type id is looked up by name in group 1, so the test does not rely on a
                // seeded id.
                int typeID = (int)types.First(t => (string)t["Name"] == "PPT_All_Price")["PermissionTypeID"];
                // A random role id keeps earlier runs' rows out of the filters below.
                int roleID = new Random().Next(1000, 100000);
                site.Data("ws893.asmx/RolePermissionTypeSaveAll", new { RolePermissionType = new[] { new { RoleID = roleID, PermissionTypeID = typeID, CanView = true, CanEdit = false } }, DeepSave = false });
                JToken saved = site.Data("ws893.asmx/RolePermissionTypeGetByForeignKey", new { Role_ID = roleID, PermissionType_ID = 0, FilterIsDisabled = 0, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"].Single();
                Assert.True((bool)saved["CanView"]);
                // With FilterIsDisabled set to 1 the same role returns nothing, while with 0 it
                // returns the one saved row with CanView true.
                Assert.Empty(site.Data("ws893.asmx/RolePermissionTypeGetByForeignKey", new { Role_ID = roleID, PermissionType_ID = 0, FilterIsDisabled = 1, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"]);
            }
        }

        [Fact]
        public void ComparatorReport_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite())
            {
                site.AssertExportStopsAtLicence();
            }
        }
    }
}

namespace Welravia.Tests
{
    /// <summary>Project 865: facilities, the user's facility selection, DRG estimates, role states (seeded states 1 Ohio and 2 Iowa).</summary>
    [Trait("Project", "P865")]
    public class Project865Tests
    {
        [Fact]
        public void UserFacilities_FilterTheFacilityList()
        {
            using (var site = new TestSite())
            {
                // With IsFilterBlankCustomerID 1 and every other filter at zero or empty, only the
                // Iowa County facility is listed.
                var blank = new { CityID = 0, StateID = 0, IsFilterBlankCustomerID = 1, SearchCustomerID = "", SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 };
                Assert.Equal("Iowa County", (string)site.Data("ws865.asmx/FacilityGetByForeignKey", blank)["List"].Single()["Name"]);
                // Facility 1 in state 1 is saved for the signed-in user, and the user filter for
                // state 1 then returns only Ohio General.
                site.Data("ws865.asmx/UserFacilitySaveAll", new { StateID = 1, UserFacilityList = new[] { new { FacilityID = 1, StateID = 1 } }, DeepSave = false });
                JToken mine = site.Data("ws865.asmx/FacilityGetByForeignKeyUserFilter", new { UserID = 1, StateID = 1, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"];
                Assert.Equal("Ohio General", (string)mine.Single()["Name"]);
                // GetUserCacheVersion returns a bare string, which must not be empty.
                Assert.NotEqual("", (string)site.Call("ws865.asmx/GetUserCacheVersion"));
                // The estimate for DRG type 5 and provider 360001 belongs to facility 1.
                Assert.Equal(1, (int)site.Data("ws865.asmx/DRG_Type_GroupEstimateGetByPrimaryKey", new { DRG_TypeID = 5, MedicareProviderID = "360001", DeepLoad = false })["FacilityID"]);
            }
        }

        [Fact]
        public void RoleStates_AllStateAccessFallsBackToEveryState()
        {
            using (var site = new TestSite())
            {
                int roleID = new Random().Next(1000, 100000);
                // An explicit list holding only state 2, with all-state access off.
                site.Data("ws865.asmx/RoleStateSave", new { RoleID = roleID, StateIDs = new[] { 2 }, IsToggleAllStateAccess = false, DeepSave = false });
                Assert.Equal(2, (int)site.Data("ws865.asmx/RoleStateGetByForeignKey", new { RoleID = roleID, IsAllStateFallback = true })["List"].Single()["StateID"]);
                // An empty state list with the toggle on switches to all-state access.
                site.Data("ws865.asmx/RoleStateSave", new { RoleID = roleID, StateIDs = new int[0], IsToggleAllStateAccess = true, DeepSave = false });
                // With the fallback, both seeded states come back. The ids are sorted because
                // Assert.Equal compares sequences in order.
                Assert.Equal(new[] { 1, 2 }, site.Data("ws865.asmx/RoleStateGetByForeignKey", new { RoleID = roleID, IsAllStateFallback = true })["List"].Select(s => (int)s["StateID"]).OrderBy(i => i));
                Assert.True((bool)site.Data("ws865.asmx/RoleDetailGetByPrimaryKey", new { RoleID = roleID, DeepLoad = false })["IsAllStateAccess"]);
            }
        }
    }
}

namespace Welravia.Tests
{
    /// <summary>Project 922: chart images for the PowerPoint export, report sections, language folders.</summary>
    [Trait("Project", "P922")]
    public class Project922Tests
    {
        [Fact]
        public void ChartImages_AreRenderedThenThePresentationStopsAtTheLicence()
        {
            using (var site = new TestSite())
            {
                string title = Projects.Unique("chart");
                // An inline 100×50 SVG; the chart's title is unique so the titles file can be
                // checked exactly.
                var chart = new { SVG = "<svg xmlns='http://www.w3.org/2000/svg' width='100' height='50'><rect width='100' height='50' fill='red'/></svg>", Title = title };
                // Call rather than Data, because the presentation step returns an ErrorMessage
                // after the images are written.
                JToken result = site.Call("ws922.asmx/ExportRenderAllChartImages", new { ExportResult = new { ChartListBIM = new[] { chart }, IsExportPPT = true, PresentationVersionID = 1 } });
                Assert.Contains("no valid licence", (string)result["ErrorMessage"]);
                string folder = Projects.AppData("files/922/User/1/Export/MODEL_BIM_CHARTS");
                // titles.txt pairs the image name and the title with a pipe; Trim drops the
                // trailing line break.
                Assert.Equal("chart-1.png|" + title, File.ReadAllText(Path.Combine(folder, "titles.txt")).Trim());
                // The first four bytes of the PNG signature show that the SVG was rendered to a
                // PNG file.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(Path.Combine(folder, "chart-1.png")).Take(4));
            }
        }

        [Fact]
        public void SectionsAndLanguageFolders()
        {
            using (var site = new TestSite())
            {
                JToken sections = site.Data("ws922.asmx/SectionGetByForeignKey", new { SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"];
                // Index 1 is the second section in the default sort.
                Assert.Equal("Fracture Estimator", (string)site.Data("ws922.asmx/SectionGetByPrimaryKey", new { SectionID = (int)sections[1]["SectionID"] })["Name"]);
                // Creates the lowercase fr folder; the service then reports "FR" as existing and
                // "xx" as missing.
                Projects.SiteFolder("modules/UserControls/home/private/922/content/fr");
                Assert.True((bool)site.Data("ws922.asmx/LanguageDirectoryExists", new { Language = "FR" }));
                Assert.False((bool)site.Data("ws922.asmx/LanguageDirectoryExists", new { Language = "xx" }));
            }
        }
    }
}

namespace Welravia.Tests
{
    /// <summary>Project 887: the costs email's Word attachment stops at the Aspose licence check.</summary>
    [Trait("Project", "P887")]
    public class Project887Tests
    {
        [Fact]
        public void EmailCosts_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite())
            {
                // Here the call itself throws InvalidOperationException instead of returning an
                // ErrorMessage, and the message carries the licence text.
                var error = Assert.Throws<InvalidOperationException>(() => site.Call("ws887.asmx/EmailCosts", new { Email = "buyer@example.com", Fields = "Cost", Values = "100" }));
                Assert.Contains("no valid licence", error.Message);
            }
        }
    }

    /// <summary>Project 891: the user-admin PowerPoint report stops at the Aspose licence check.</summary>
    [Trait("Project", "P891")]
    public class Project891Tests
    {
        [Fact]
        public void UserAdminReport_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite())
            {
                var error = Assert.Throws<InvalidOperationException>(() => site.Call("ws891.asmx/CreateUserAdminReport"));
                Assert.Contains("no valid licence", error.Message);
            }
        }
    }
}

namespace Welravia.Tests
{
    /// <summary>Project 932: the hospital comparison presentation stops at the Aspose licence check.</summary>
    [Trait("Project", "P932")]
    public class Project932Tests
    {
        [Fact]
        public void ComparisonPresentation_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite())
            {
                // A hospital id that is not there comes back as an entity with HospitalID 0 rather
                // than an error.
                Assert.Equal(0, (int)site.Data("ws932.asmx/HospitalGetByPrimaryKey", new { HospitalID = 999999, DeepLoad = true, IsLoadLookupNames = true })["HospitalID"]);
                site.AssertExportStopsAtLicence();
            }
        }

        [Fact]
        public void HospitalImport_SavesTheGoodRowsAndReportsTheBadOne()
        {
            string name = Projects.Unique("hosp");
            using (var book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.AddWorksheet("Hospitals");
                // A header row, two complete rows, and a fourth row with no name, which is the
                // single bad row.
                sheet.Cell(1, 1).Value = "Provider No";
                sheet.Cell(1, 2).Value = "Name";
                sheet.Cell(2, 1).Value = name + "A";
                sheet.Cell(2, 2).Value = "North General";
                sheet.Cell(3, 1).Value = name + "B";
                sheet.Cell(3, 2).Value = "South General";
                sheet.Cell(4, 1).Value = name + "C";
                book.SaveAs(Path.Combine(Projects.AppData("files/932/FileUploads/User/1"), name + ".xlsx"));
            }
            using (var book = new XLWorkbook())
            {
                // the same table below a blank row and right of a blank column
                IXLWorksheet sheet = book.AddWorksheet("Hospitals");
                sheet.Cell(2, 2).Value = "Provider No";
                sheet.Cell(2, 3).Value = "Name";
                sheet.Cell(3, 2).Value = name + "D";
                sheet.Cell(3, 3).Value = "East General";
                sheet.Cell(4, 2).Value = name + "E";
                sheet.Cell(4, 3).Value = "West General";
                book.SaveAs(Path.Combine(Projects.AppData("files/932/FileUploads/User/1"), name + "-shifted.xlsx"));
            }
            using (var site = new TestSite())
            {
                // A validation pass: Success is false, and the summary arrives as a JSON string in
                // ImportDetail.OptionJSON.
                JToken validated = site.Data("ws932.asmx/DataImport", new { ImportType = 1, UploadFileName = name + ".xlsx", IsValidate = true });
                Assert.False((bool)validated["Success"]);
                JToken summary = JToken.Parse((string)validated["ImportDetail"]["OptionJSON"]);
                Assert.Equal(1, (int)summary["ErrorRowCount"]);
                // The error report named in the summary is written under the import reports folder
                // for user 1.
                Assert.True(File.Exists(Path.Combine(Projects.AppData("files/932/DataImport_Reports/1"), (string)summary["ReportFileName"])));
                // The real import saves the two good rows as new hospitals and still reports
                // Success.
                JToken imported = site.Data("ws932.asmx/DataImport", new { ImportType = 1, UploadFileName = name + ".xlsx", IsValidate = false });
                Assert.True((bool)imported["Success"]);
                Assert.Contains("*Hospital: 2 new item(s), 0 update item(s).", (string)imported["Message"]);
                // The shifted sheet also yields two new hospitals, so the header is found at B2
                // and not only at A1.
                JToken shifted = site.Data("ws932.asmx/DataImport", new { ImportType = 1, UploadFileName = name + "-shifted.xlsx", IsValidate = false });
                Assert.Contains("*Hospital: 2 new item(s), 0 update item(s).", (string)shifted["Message"]);
            }
        }
    }
}

namespace Welravia.Tests
{
    /// <summary>Project 969: the user scenario report to Excel (a real workbook), its PowerPoint form at the licence check, the model's translations.</summary>
    [Trait("Project", "P969")]
    public class Project969Tests
    {
        [Fact]
        public void UserScenarioExcel_ListsTheScenarios()
        {
            string name = Projects.Unique("plan");
            CSCModelScenario.Instance().Save(null, new CEModelScenario { ApplicationID = 1, UserID = 1, ShareTypeID = 1, Name = name });
            using (var site = new TestSite())
            {
                // Export type 50 with this report id and ReportFormat 40 answers with a 302
                // redirect to the generated file.
                HttpResponseMessage posted = site.Export(50, new Dictionary<string, string> { { "ReportExportID", "UserScenarioSummaryReport" }, { "ReportFormat", "40" } });
                Assert.Equal(HttpStatusCode.Found, posted.StatusCode);
                // The redirect is followed by hand with the Location's path and query on the test
                // site's base URL.
                HttpResponseMessage file = site.Client.GetAsync(TestSite.Url + posted.Headers.Location.PathAndQuery).Result;
                using (var book = new XLWorkbook(file.Content.ReadAsStreamAsync().Result))
                {
                    IXLWorksheet sheet = book.Worksheet("Report");
                    // The Report sheet must hold the column label and the scenario saved above.
                    Assert.NotNull(sheet.Search("Number of Deviations").FirstOrDefault());
                    Assert.NotNull(sheet.Search(name).FirstOrDefault());
                }
                HttpResponseMessage ppt = site.Export(50, new Dictionary<string, string> { { "ReportFormat", "10" } });
                // The same export type with ReportFormat 10 answers with the licence text.
                Assert.Contains("Aspose licence", ppt.Content.ReadAsStringAsync().Result);

                string entities = site.Client.GetStringAsync(TestSite.Url + "/DYNAMIC_Entities.generated").Result;
                // The generated entities script must contain the US English translation entry
                // exactly as written.
                Assert.Contains("LANGUAGE_TRANSLATION_EN_US = { PerTube : \"per tube\"}", entities);
            }
        }
    }
}

namespace Welravia.Tests
{
    /// <summary>Project 977: the template export stops at the Aspose licence check.</summary>
    [Trait("Project", "P977")]
    public class Project977Tests
    {
        [Fact]
        public void TemplateExport_StopsAtTheLicenceCheck()
        {
            using (var site = new TestSite())
            {
                site.AssertExportStopsAtLicence();
            }
        }
    }
}
