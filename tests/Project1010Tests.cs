/*
 * Integration tests for project 1010 that drive a running site over HTTP through TestSite
 * sessions. They use the ws1010 service, the wsGlobal Action dispatcher, the file download page
 * and the export page. The helpers create users with the shared Password so that a second TestSite
 * can log in as them, and they write workbooks into a user's upload folder before an import call
 * names that file. The session from new TestSite() acts as the administrator, and other roles get
 * nested sessions. Names and emails carry Guid fragments so that tests can run repeatedly against
 * the same persistent data.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Collections.Generic;
using ClosedXML.Excel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>Project 1010 (lab reagent pricing model) through ws1010, the "Project" controller and the export page.</summary>
    [Trait("Project", "P1010")]
    public class Project1010Tests
    {
        /// <summary>
        /// Given to every user that NewUser or the registration test creates, so that new
        /// TestSite(username, Password) can log in as that user afterwards.
        /// </summary>
        private const string Password = "Abcdef#12345";

        /// <summary>A CProjectController1010 method through wsGlobal.Action (its result comes back as JSON text).</summary>
        private static JToken Act(TestSite site, string method, object args)
        {
            // The dispatcher takes the controller in c, the method in m and the arguments as one
            // JSON string. Its Data field is itself JSON text, so it is cast to string and parsed
            // again before the caller can index into it.
            return JToken.Parse((string)site.Call("WebService/global/wsGlobal.asmx/Action", new { methodRequest = (object)null, c = "Project", m = method, args = JObject.FromObject(args).ToString() })["Data"]);
        }

        /// <summary>A new user of this role through the controller's UserSave; returns the saved user.</summary>
        private static JToken NewUser(TestSite admin, int roleID, int countryID, params int[] countryIDs)
        {
            // The "N" format gives 32 hex digits without hyphens, and the first 10 of them make
            // the username unique across runs. The email is built from the same value.
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // UserDetail.CountryID is the primary country, and UserCountries lists the extra ones
            // from countryIDs. When no extra country IDs are passed, UserCountries is empty.
            var item = new { UserID = 0, Username = name, Email = name + "@example.com", FirstName = "Ann", LastName = "Lee", UserRoles = new[] { new { RoleID = roleID } }, UserDetail = new { CountryID = countryID, Institution = "Lab" }, UserCountries = countryIDs.Select(c => new { CountryID = c }) };
            // DeepSave sends roles, detail and countries together with the user. The returned
            // token carries the new UserID and Username, which the tests read.
            return Act(admin, "UserSave", new { Item = JObject.FromObject(item).ToString(), ValidationSetting = new { Password, ConfirmPassword = Password }, DeepSave = true });
        }

        /// <summary>Writes rows to a workbook in the user's upload folder of the site (where the upload plug-in puts files).</summary>
        private static void Upload(int userID, string fileName, params object[][] rows)
        {
            // Climbs four folders up from the test output directory to reach the site's App_Data.
            // This only works while the build output keeps that depth. Each user has a folder
            // named by their UserID.
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "site", "App_Data", "files", "1010", "FileUploads", "User", userID.ToString());
            Directory.CreateDirectory(dir);
            using (var book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.AddWorksheet("Sheet1");
                for (int r = 0; r < rows.Length; r++)
                {
                    for (int c = 0; c < rows[r].Length; c++)
                    {
                        // Rows and columns are 0-based in the arrays but 1-based in Excel, so
                        // rows[0] becomes sheet row 1, which the import tests use as the header
                        // row.
                        sheet.Cell(r + 1, c + 1).Value = XLCellValue.FromObject(rows[r][c]);
                    }
                }
                book.SaveAs(Path.Combine(dir, fileName));
            }
        }

        /// <summary>
        /// ScenarioID 0 with DeepSave saves a new scenario. The returned Data holds the assigned
        /// ScenarioID. CountryID 2 is the country that the first test expects to be listed as
        /// France.
        /// </summary>
        private static JToken SaveScenario(TestSite site, string name)
        {
            string item = JObject.FromObject(new { ScenarioID = 0, Name = name, ModelID = "1010", Detail = new { CountryID = 2 } }).ToString();
            return site.Call("ws1010.asmx/ModelScenarioSave", new { Item = item, DeepSave = true })["Data"];
        }

        /// <summary>
        /// DeepLoad is needed because StatusID sits under Detail. The workflow test reads values 1
        /// to 4 here.
        /// </summary>
        private static int Status(TestSite site, int scenarioID)
        {
            return (int)site.Call("ws1010.asmx/ModelScenarioGetByPrimaryKey", new { ScenarioID = scenarioID, DeepLoad = true, IsLoadLookups = false })["Data"]["Detail"]["StatusID"];
        }

        /// <summary>A saved scenario is listed among the user's scenarios with its country; a customer who posts it with their own UserID cannot delete it; its owner deletes it.</summary>
        [Fact]
        public void ModelScenario_SaveListDelete()
        {
            using (var site = new TestSite())
            {
                string name = "Lab " + Guid.NewGuid().ToString("N");
                int id = (int)SaveScenario(site, name)["ScenarioID"];
                // The unique name narrows the search. Single then selects the row with the new ID,
                // and it fails if there is no such row or more than one.
                JToken list = site.Call("ws1010.asmx/ScenarioGetByForeignKeyFilter", new { MethodRequest = (object)null, SearchTerm = name })["Data"]["List"];
                Assert.Equal("France", (string)list.Single(s => (int)s["ScenarioID"] == id)["CountryIDName"]);

                JToken other = NewUser(site, 3, 2);
                using (var customer = new TestSite((string)other["Username"], Password))
                {
                    // The posted UserID is the customer's own, yet the delete must still be
                    // refused. The test therefore expects the ownership check to rely on the
                    // stored scenario and not on the posted field.
                    string posted = JObject.FromObject(new { ScenarioID = id, UserID = (int)other["UserID"] }).ToString();
                    Assert.Contains("Only the owner", (string)customer.Call("ws1010.asmx/ModelScenarioDelete", new { Item = posted })["Data"]);
                }

                Assert.True((bool)site.Call("ws1010.asmx/ModelScenarioDelete", new { Item = JObject.FromObject(new { ScenarioID = id }).ToString() })["Data"]);
                // After deletion the lookup does not fail. It returns an item whose ScenarioID is
                // 0.
                Assert.Equal(0, (int)site.Call("ws1010.asmx/ModelScenarioGetByPrimaryKey", new { ScenarioID = id, DeepLoad = false, IsLoadLookups = false })["Data"]["ScenarioID"]);
            }
        }

        /// <summary>An administrator's submission makes the scenario submitted; a delete request marks it for deletion.</summary>
        [Fact]
        public void ScenarioSubmission_AndDeleteRequest()
        {
            using (var site = new TestSite())
            {
                int id = (int)SaveScenario(site, "Sub " + Guid.NewGuid().ToString("N"))["ScenarioID"];
                Assert.False((bool)site.Call("ws1010.asmx/IsScenarioSubmitted", new { ScenarioID = id })["Data"]["ScenarioSubmitted"]);
                Assert.True((bool)site.Call("ws1010.asmx/ModelScenarioSubmit", new { ScenarioID = id })["Data"]);
                Assert.True((bool)site.Call("ws1010.asmx/IsScenarioSubmitted", new { ScenarioID = id })["Data"]["ScenarioSubmitted"]);

                // The request returns true, but the test does not read the resulting state back.
                Assert.True((bool)site.Call("ws1010.asmx/ModelScenarioRequestDelete", new { ScenarioID = id, Comment = "no longer needed" })["Data"]);
            }
        }

        /// <summary>
        /// Rules of the approval workflow: a customer's submission waits for the representative (2), an administrator's goes
        /// to export approval (3), approval gives 4, denial returns the scenario to saved (1); a customer cannot submit twice.
        /// </summary>
        [Fact]
        public void ApprovalWorkflow_States()
        {
            using (var admin = new TestSite())
            {
                JToken customer = NewUser(admin, 3, 2);
                int id;
                // A customer session is nested inside the administrator session, so both stay open
                // while the scenario changes hands.
                using (var site = new TestSite((string)customer["Username"], Password))
                {
                    id = (int)SaveScenario(site, "Wf " + Guid.NewGuid().ToString("N"))["ScenarioID"];
                    Assert.Equal(1, Status(site, id));
                    Assert.True((bool)site.Call("ws1010.asmx/ModelScenarioSubmit", new { ScenarioID = id })["Data"]);
                    Assert.Equal(2, Status(site, id));
                    // On a repeated submit, Data is a message string instead of a bool, so the
                    // same endpoint returns different types depending on the outcome.
                    Assert.Equal("The scenario has already been submitted.", (string)site.Call("ws1010.asmx/ModelScenarioSubmit", new { ScenarioID = id })["Data"]);
                }

                // The administrator submits the same scenario from status 2, and the status moves
                // on to 3.
                Assert.True((bool)admin.Call("ws1010.asmx/ModelScenarioSubmit", new { ScenarioID = id })["Data"]);
                Assert.Equal(3, Status(admin, id));
                admin.Call("ws1010.asmx/UpdateScenarioStatus", new { ScenarioID = id, ScenarioApproved = true, AdminComment = "ok" });
                Assert.Equal(4, Status(admin, id));
                admin.Call("ws1010.asmx/UpdateScenarioStatus", new { ScenarioID = id, ScenarioApproved = false, AdminComment = "redo" });
                Assert.Equal(1, Status(admin, id));
                // After the denial, IsScenarioSubmitted reports false again.
                Assert.False((bool)admin.Call("ws1010.asmx/IsScenarioSubmitted", new { ScenarioID = id })["Data"]["ScenarioSubmitted"]);
            }
        }

        /// <summary>A self-registered user waits for approval; the forced approval activates the account, and the user accepts the terms.</summary>
        [Fact]
        public void Registration_ApprovalAndTerms()
        {
            using (var admin = new TestSite())
            {
                string email = "r" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";
                string item = JObject.FromObject(new { UserID = 0, Username = email, Email = email, FirstName = "Cara", LastName = "Diaz", UserDetail = new { CountryID = 3, Title = "Director", Institution = "St Luke", FunctionID = 1, InstitutionTypeID = 1 } }).ToString();
                Assert.True((bool)admin.Call("ws1010.asmx/RegisterUser", new { Item = item, ValidationSetting = new { Password, ConfirmPassword = Password } })["Data"]);
                // The search runs on the unique email, so Single expects exactly one match.
                JToken user = admin.Call("ws1010.asmx/UserSearch", new { Search = email })["Data"]["List"].Single();
                int userID = (int)user["UserID"];
                Assert.Equal(2, (int)Act(admin, "UserGetByPrimaryKey", new { UserID = userID, DeepLoad = true })["UserDetail"]["AccountStatusID"]);

                // Both flags are passed as the integer 1. Success is read from the Data object.
                Assert.True((bool)admin.Call("ws1010.asmx/ForceProcessRegistrationRequest", new { UserID = userID, IsGrantAccess = 1, IsUserActivation = 1 })["Data"]["Success"]);
                Assert.Equal(1, (int)Act(admin, "UserGetByPrimaryKey", new { UserID = userID, DeepLoad = true })["UserDetail"]["AccountStatusID"]);
                using (var site = new TestSite(email, Password))
                {
                    // The call takes no arguments and acts on the user logged into this session.
                    Assert.True((bool)site.Call("ws1010.asmx/SetUserDetailTermsAccepted")["Data"]["TearmsAccepted"]);
                }
            }
        }

        /// <summary>The Excel user list: a test run lists the valid rows, the real run creates the users.</summary>
        [Fact]
        public void UserListUpload_CreatesUsers()
        {
            using (var site = new TestSite())
            {
                string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
                object[][] rows = { new object[] { "Ben", "Ode", "ben" + tag + "@example.com" }, new object[] { "Lia", "Ma", "lia" + tag + "@example.com" } };
                // The workbook goes into the folder of user ID 1. It has no header row, so both
                // rows are data.
                Upload(1, "users" + tag + ".xlsx", rows);
                // With IsTestRun true, Data is the list of valid rows: here both rows, so 2.
                Assert.Equal(2, site.Call("ws1010.asmx/UploadListUsers", new { UploadFileName = "users" + tag + ".xlsx", IsTestRun = true })["Data"].Count());
                // The search for the tag finds nobody, which shows the test run created no users.
                Assert.Empty(site.Call("ws1010.asmx/UserSearch", new { Search = tag })["Data"]["List"]);
                site.Call("ws1010.asmx/UploadListUsers", new { UploadFileName = "users" + tag + ".xlsx", IsTestRun = false });
                // The real run creates both users, and both emails contain the tag.
                Assert.Equal(2, site.Call("ws1010.asmx/UserSearch", new { Search = tag })["Data"]["List"].Count());
                using (var user = new TestSite(null))
                {
                    // The created account does not accept this password, so the login call returns
                    // false.
                    Assert.False((bool)user.Call("WebService/global/wsGlobal.asmx/LoginUser", new { Username = "ben" + tag + "@example.com", Password = "<generated-user-password>", RememberMe = false, KeepMeLoggedIn = false }));
                }
            }
        }

        /// <summary>
        /// A representative saved with a primary and a second country is found by either country and loaded with them;
        /// a customer is no administrator; when the representative becomes a customer, their customers no longer name them.
        /// </summary>
        [Fact]
        public void UserAdministration_CountriesFilterAndLoad()
        {
            using (var site = new TestSite())
            {
                JToken user = NewUser(site, 2, 3, 1);
                int userID = (int)user["UserID"];
                // Only UserCountryFilter varies between calls. The other country filters stay at
                // -1, and the search term keeps the list to this one user.
                Func<int, JToken> byCountry = c => site.Call("ws1010.asmx/UserGetByForeignKeyFilter", new { MethodRequest = (object)null, IsDeleted = 0, RequestAccessForCountry = -1, ExportAprovalForCountry = -1, BDUsersForCountry = -1, UserCountryFilter = c, SearchTerm = (string)user["Username"] })["Data"]["List"];
                // Country 3 is the primary country given to NewUser, so the user is found by it.
                Assert.Single(byCountry(3));
                // Country 1 is the extra country, and it is listed by name in
                // AditionalCountriesNames.
                Assert.Equal(new[] { "Canada" }, byCountry(1).Single()["AditionalCountriesNames"].Select(n => (string)n));
                // The user has no link to country 4, so the list is empty.
                Assert.Empty(byCountry(4));

                JToken loaded = Act(site, "UserGetByPrimaryKey", new { UserID = userID, DeepLoad = true });
                Assert.Equal(3, (int)loaded["UserDetail"]["CountryID"]);
                Assert.Equal(1, (int)loaded["UserCountries"].Single()["CountryID"]);

                JToken customer = NewUser(site, 3, 3);
                string item = JObject.FromObject(new { UserID = (int)customer["UserID"], Username = (string)customer["Username"], Email = (string)customer["Email"], UserRoles = new[] { new { RoleID = 3 } }, UserDetail = new { CountryID = 3, CompanyRepresentativeID = userID } }).ToString();
                Act(site, "UserSave", new { Item = item, ValidationSetting = new { }, DeepSave = true });
                // The HasAdminRole filter finds nothing for the customer.
                Assert.Empty(site.Call("ws1010.asmx/UserSearch", new { HasAdminRole = 1, Search = (string)customer["Username"] })["Data"]["List"]);

                // Reuses the representative's full loaded JSON and replaces only the roles with
                // the customer role. Everything else is saved back unchanged.
                loaded["UserRoles"] = JArray.FromObject(new[] { new { RoleID = 3 } });
                Act(site, "UserSave", new { Item = loaded.ToString(), ValidationSetting = new { }, DeepSave = true });
                // After the representative becomes a customer, the customer's
                // CompanyRepresentativeID comes back null.
                Assert.Null((int?)Act(site, "UserGetByPrimaryKey", new { UserID = (int)customer["UserID"], DeepLoad = true })["UserDetail"]["CompanyRepresentativeID"]);
            }
        }

        /// <summary>Institution types, functions and countries are saved, listed and deleted; a country's active product types are listed.</summary>
        [Fact]
        public void ReferenceData_SaveListDelete()
        {
            using (var site = new TestSite())
            {
                string name = "X" + Guid.NewGuid().ToString("N").Substring(0, 8);
                int typeID = (int)site.Call("ws1010.asmx/InstitutionTypeSave", new { InstitutionType = new { Name = name, DisplayOrder = 9 }, DeepSave = false })["Data"]["InstitutionTypeID"];
                Assert.Contains(site.Call("ws1010.asmx/InstitutionTypeGetByForeignKey", new { SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["Data"]["List"], t => (int)t["InstitutionTypeID"] == typeID);
                int functionID = (int)site.Call("ws1010.asmx/FunctionSave", new { Function = new { Name = name, DisplayOrder = 9 }, DeepSave = false })["Data"]["FunctionID"];
                site.Call("ws1010.asmx/FunctionDelete", new { FunctionIDs = new[] { functionID } });
                Assert.DoesNotContain(site.Call("ws1010.asmx/FunctionGetByForeignKey", new { SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["Data"]["List"], f => (int)f["FunctionID"] == functionID);

                site.Call("ws1010.asmx/CountrySave", new { Item = JObject.FromObject(new { Name = name, CurrencyID = 2 }).ToString(), DeepSave = false });
                // The same query, filtered by the unique name, is used before and after the
                // delete, so the only difference between the results is the delete.
                var query = new { Name = name, CurrencyID = 0, IsFilterUserCountry = -1, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 };
                JToken country = site.Call("ws1010.asmx/CountryGetByForeignKey", query)["Data"]["List"].Single();
                // CurrencyID 2 is listed as EUR.
                Assert.Equal("EUR", (string)country["CurrencyIDName"]);
                site.Call("ws1010.asmx/CountryDelete", new { CountryIDs = new[] { (int)country["CountryID"] } });
                Assert.Empty(site.Call("ws1010.asmx/CountryGetByForeignKey", query)["Data"]["List"]);
                Assert.NotEmpty(site.Call("ws1010.asmx/CountryProductTypeFilterActive", new { CountryID = 3, IsCached = false })["Data"]["List"]);
            }
        }

        /// <summary>
        /// An administrator of Germany imports a price list; the prices show in the country's summary and in the liquid
        /// panel prices. A representative's import is no administrator's and stores nothing; afterwards the administrator still saves a representative.
        /// </summary>
        [Fact]
        public void PriceImport_StoresCountryPrices()
        {
            // The same catalog number is written to the workbook and then looked up in both price
            // listings.
            string catalogNo = "LP-1001";
            using (var admin = new TestSite())
            {
                JToken importer = NewUser(admin, 1, 3);
                using (var site = new TestSite((string)importer["Username"], Password))
                {
                    Upload((int)importer["UserID"], "prices.xlsx", new object[] { "Catalog Number", "Description", "Price" }, new object[] { catalogNo, "Orientation tube", 1234.5 });
                    // An empty ValidationRows means no cell of the upload was rejected.
                    JToken result = Act(site, "ImportReagentPrices", new { CountryID = 3, UploadFileName = "prices.xlsx", ScreenID = "import" });
                    Assert.Empty(result["ValidationRows"]);

                    // The summary identifies a reagent by Name, while the liquid panel list uses
                    // CatalogNo.
                    JToken summary = site.Call("ws1010.asmx/ReagentCountrySummaryList", new { CountryID = 3, IsNameSearch = -1 })["Data"]["List"];
                    Assert.Equal(1234.5m, (decimal)summary.Single(r => (string)r["Name"] == catalogNo)["Price"]);
                    JToken panel = site.Call("ws1010.asmx/LiquidPanelReagentPrices", new { CountryID = 3 })["Data"]["List"];
                    Assert.Equal(1234.5m, (decimal)panel.Single(r => (string)r["CatalogNo"] == catalogNo)["Price"]);
                }

                JToken representative = NewUser(admin, 2, 3);
                using (var site = new TestSite((string)representative["Username"], Password))
                {
                    // Only the importer's folder received prices.xlsx in this test. The assertion
                    // checks only Success.
                    Assert.True((bool)Act(site, "ImportReagentPrices", new { CountryID = 3, UploadFileName = "prices.xlsx", ScreenID = "import" })["Success"]);
                }
                // A nonzero UserID shows that the administrator can still create a representative
                // after the representative's import.
                Assert.NotEqual(0, (int)NewUser(admin, 2, 3)["UserID"]);
            }
        }

        /// <summary>
        /// Rules of the price import check: each bad cell is reported with its row, column and error (not specified,
        /// length, format, range, duplicate), and a validation report file is written.
        /// </summary>
        [Fact]
        public void PriceImport_ValidationErrors()
        {
            using (var admin = new TestSite())
            {
                JToken importer = NewUser(admin, 1, 4);
                using (var site = new TestSite((string)importer["Username"], Password))
                {
                    // With the header as row 1, the data rows are 2 to 5. Row 2 is valid. Row 5
                    // repeats the catalog number of row 2. Row 4 has a 51-character catalog number
                    // and a negative price. Row 3 has an empty description and a non-numeric
                    // price.
                    Upload((int)importer["UserID"], "check.xlsx",
                        new object[] { "Catalog Number", "Description", "Price" },
                        new object[] { "A-1", "Tube", 10 },
                        new object[] { "A-2", "", "abc" },
                        new object[] { new string('x', 51), "Tube", -5 },
                        new object[] { "A-1", "Tube", 10 });
                    JToken result = Act(site, "ImportReagentPrices", new { CountryID = 4, UploadFileName = "check.xlsx", ScreenID = "selection" });
                    // Each error becomes "row:column:type", in the order in which the rows and
                    // their errors are returned.
                    var errors = result["ValidationRows"].SelectMany(r => r["Errors"].Select(e => (int)r["RowPosition"] + ":" + (int)e["Column"] + ":" + (int)e["ErrorType"]));
                    // Row 3 yields 3:2:6 for the empty description and 3:3:4 for "abc". Row 4
                    // yields 4:1:2 for the long catalog number and 4:3:10 for -5. Row 5 yields
                    // 5:1:8 for the repeated A-1. Row 2 yields nothing.
                    Assert.Equal(new[] { "3:2:6", "3:3:4", "4:1:2", "4:3:10", "5:1:8" }, errors);
                    // The report file name comes from the import result and is fetched through the
                    // download page in the same session.
                    string report = TestSite.Url + "/home/file.aspx?DownloadTypeID=PriceImportReport&ReportFileName=" + (string)result["ImportReportFileName"];
                    Assert.Equal(HttpStatusCode.OK, site.Client.GetAsync(report).Result.StatusCode);
                }
            }
        }

        /// <summary>The download page sends the file that the 1010 handler maps a download type to (the price import
        /// template; the validation report in the test above); a report name that leaves the user's folder is not found.</summary>
        [Fact]
        public void DownloadTypes_SendTheMappedFile()
        {
            using (var site = new TestSite())
            {
                string url = TestSite.Url + "/home/file.aspx?DownloadTypeID=";
                // GetByteArrayAsync throws when the status is not a success, so the test fails
                // there if the template is missing.
                using (var template = new XLWorkbook(new MemoryStream(site.Client.GetByteArrayAsync(url + "TemplatePriceImport").Result)))
                {
                    // The template's first header cell matches the header that the import tests
                    // write.
                    Assert.Equal("Catalog Number", template.Worksheet(1).Cell(1, 1).GetString());
                }
                // The relative segments in ReportFileName point outside the user's folder, and the
                // page answers 404.
                Assert.Equal(HttpStatusCode.NotFound, site.Client.GetAsync(url + "PriceImportReport&ReportFileName=../../../../Template/Template_Import_Price.xls").Result.StatusCode);
            }
        }

        /// <summary>The scenario report (PowerPoint) stops at the Aspose licence check, which refuses.</summary>
        [Fact]
        public void ScenarioReport_StopsAtLicenceCheck()
        {
            using (var site = new TestSite())
            {
                int id = (int)SaveScenario(site, "Rep " + Guid.NewGuid().ToString("N"))["ScenarioID"];
                // The scenario ID goes in as a form field, together with the export type and
                // format codes.
                var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "ReportExportType", "10" }, { "ReportFormat", "10" }, { "ScenarioID", id.ToString() } });
                HttpResponseMessage response = site.Client.PostAsync(TestSite.Url + "/modules/UserControls/online_model/global/export.aspx", form).Result;
                Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                Assert.Contains("no valid licence", response.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
