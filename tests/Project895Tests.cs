/*
 * Runs the project 895 web service end to end through a TestSite client. Each test first builds
 * its own reference rows (products, end points, study types) with unique names. It then checks
 * listing, grouping, scenarios, registration, upload, export and deletion through the ws895.asmx
 * methods. Save makes single rows, Study deep-saves a whole study, and Results reads one product's
 * analysis results for one comparison view. MailText reads files from the mail pickup folder so
 * the registration test can find the link that was sent.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ClosedXML.Excel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>Project 895: reference data, studies, comparative analysis, user scenarios, registration and the comparison export.</summary>
    [Trait("Project", "P895")]
    public class Project895Tests
    {
        /// <summary>
        /// Product ID passed to Study as the placebo arm in the difference test; the expected
        /// arithmetic there rests on this product's result being subtracted.
        /// </summary>
        private const int Placebo = 32;

        /// <summary>
        /// Posts the item under its entity name to ws895.asmx/{entity}Save with DeepSave off and
        /// returns the new key from the reply. For example, entity "Product" posts {Product: item,
        /// DeepSave: false} to ProductSave and reads ProductID.
        /// </summary>
        private static int Save(TestSite site, string entity, object item)
        {
            return (int)site.Data("ws895.asmx/" + entity + "Save", new JObject { [entity] = JObject.FromObject(item), ["DeepSave"] = false })[entity + "ID"];
        }

        /// <summary>A study with one end point and a result per product (product ID, result; null: no result).</summary>
        private static JToken Study(TestSite site, int studyTypeID, int endPointID, params object[] productResults)
        {
            // Pairs the flat arguments as (product, result): (productID, 1.5, Placebo, 0.5) gives
            // two study products, each with one result on the single end point. Results are
            // unboxed as double?, so they must be passed as double literals or null; a boxed int
            // such as 1 throws InvalidCastException. An odd trailing argument is dropped by the
            // integer division.
            var products = Enumerable.Range(0, productResults.Length / 2).Select(i => new { ProductID = (int)productResults[2 * i], StudyProductResults = new[] { new { EndPointID = endPointID, Result = (double?)productResults[2 * i + 1] } } });
            // Saved with DeepSave so the end point, products and their results are written in one
            // call; the returned study carries the new IDs that callers read.
            return site.Data("ws895.asmx/StudySave", new { Study = new { StudyID = 0, Name = Projects.Unique("trial"), StudyTypeID = studyTypeID, ComparatorTypeID = 1, StudyEndPoints = new[] { new { EndPointID = endPointID } }, StudyProducts = products }, DeepSave = true });
        }

        private static JToken Results(TestSite site, int endPointID, int productID, int view)
        {
            // ScenarioID, StudyTypeID and IsFilterScenarioResult are fixed, so only the end point,
            // product and view vary between calls.
            return site.Data("ws895.asmx/AnalysisStudyProductResults", new { ScenarioID = 0, EndPointID = endPointID, ProductID = productID, StudyTypeID = 0, IsFilterScenarioResult = -1, ComparisonFilterView = view, IncludeNotes = false });
        }

        [Fact]
        public void ReferenceData_IsSavedListedAndUnique()
        {
            using (var site = new TestSite())
            {
                string name = Projects.Unique("Drug");
                // The logo must already be in the user's upload folder, named as LogoFilePath,
                // before ProductSave. The save then writes it to Product/Logo as a .jpg named by
                // the new product ID, which the next assertion checks.
                File.WriteAllBytes(Path.Combine(Projects.AppData("files/895/FileUploads/User/1"), name + ".png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
                int productID = Save(site, "Product", new { ProductID = 0, Name = name, Strength = "10 mg", Abbreviation = "DZ", LogoFilePath = name + ".png" });
                Assert.True(File.Exists(Path.Combine(Projects.AppData("files/895/Product/Logo"), productID + ".jpg")));
                // The repeat save goes through Call rather than Data because its reply is an error
                // whose ErrorMessage is read.
                Assert.Contains("must be unique", (string)site.Call("ws895.asmx/ProductSave", new { Product = new { ProductID = 0, Name = name, Strength = "10 mg", Abbreviation = "DZ" }, DeepSave = false })["ErrorMessage"]);
                int endPointID = Save(site, "EndPoint", new { EndPointID = 0, Name = Projects.Unique("ep"), ChartTypeID = 2 });
                // Lists end points of chart type 2; the one just saved with that chart type must
                // be among them.
                JToken lines = site.Data("ws895.asmx/EndPointGetByForeignKey", new { ChartTypeID = 2, Name = (string)null, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"];
                Assert.Contains(endPointID, lines.Select(o => (int)o["EndPointID"]));
                // Index 1 of the chart type list, in SortColumn 0 order, must be named Line.
                Assert.Equal("Line", (string)site.Data("ws895.asmx/ChartTypeGetByForeignKey", new { SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"][1]["Name"]);
            }
        }

        [Fact]
        public void StudyWithResultsAndLabels_IsSavedAndRead()
        {
            using (var site = new TestSite())
            {
                int productID = Save(site, "Product", new { ProductID = 0, Name = Projects.Unique("Drug"), Strength = "5 mg" });
                int endPointID = Save(site, "EndPoint", new { EndPointID = 0, Name = Projects.Unique("ep"), ChartTypeID = 1 });
                // An inline StudyType save gives the study a fresh type, and the one product gets
                // a result of 1.5.
                JToken study = Study(site, Save(site, "StudyType", new { StudyTypeID = 0, Name = Projects.Unique("st") }), endPointID, productID, 1.5);
                int studyID = (int)study["StudyID"];
                // The new result's ID is read from the graph the deep save returned: first
                // product, first result.
                int resultID = (int)study["StudyProducts"][0]["StudyProductResults"][0]["StudyProductResultID"];
                // Loading the result by key with DeepLoad checks that it links back to the study
                // and kept its value.
                JToken result = site.Data("ws895.asmx/StudyProductResultGetByPrimaryKey", new { StudyProductResultID = resultID, DeepLoad = true });
                Assert.Equal(studyID, (int)result["StudyID"]);
                Assert.Equal(1.5, (double)result["Result"]);

                // The label list is saved twice with a different single label each time; the
                // second SaveAll replaces the first, so only "new" remains, as the Single below
                // requires.
                site.Data("ws895.asmx/StudyLabelSaveAll", new { StudyID = studyID, Items = new[] { new { StudyLabelID = 0, StudyID = studyID, Name = "old" } } });
                site.Data("ws895.asmx/StudyLabelSaveAll", new { StudyID = studyID, Items = new[] { new { StudyLabelID = 0, StudyID = studyID, Name = "new" } } });
                JToken labels = site.Data("ws895.asmx/StudyLabelGetByForeignKey", new { StudyID = studyID, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"];
                Assert.Equal("new", (string)labels.Single()["Name"]);
            }
        }

        [Fact]
        public void Analysis_GroupsProductsAndListsStudyProducts()
        {
            using (var site = new TestSite())
            {
                string name = Projects.Unique("Drug");
                int mg20 = Save(site, "Product", new { ProductID = 0, Name = name, Strength = "20 mg" });
                int mg5 = Save(site, "Product", new { ProductID = 0, Name = name, Strength = "5 mg" });
                int endPointID = Save(site, "EndPoint", new { EndPointID = 0, Name = Projects.Unique("ep"), ChartTypeID = 1 });
                // Both products share one name, so they form one product group; 20 mg is saved
                // first.
                JToken study = Study(site, Save(site, "StudyType", new { StudyTypeID = 0, Name = Projects.Unique("st") }), endPointID, mg20, 1.0, mg5, 2.0);

                JToken group = site.Data("ws895.asmx/AnalysisGetProductGroups").Single(o => (string)o["Name"] == name);
                // The group lists 5 mg before 20 mg although 20 mg was saved first and has the
                // lower ID. Ordinal text order would also put "20 mg" first, so this order is
                // neither by ID nor by plain text.
                Assert.Equal(new[] { mg5, mg20 }, group["Products"].Select(o => (int)o["ProductID"]));
                JToken info = site.Data("ws895.asmx/AnalysisStudyInformation", new { StudyID = (int)study["StudyID"] });
                Assert.Equal(new[] { "5 mg", "20 mg" }, info["ProductList"].Select(o => (string)o["Strength"]));

                // Records mg5 as a comparator of mg20; listing by ProductID mg20 must return
                // exactly that one pair.
                site.Data("ws895.asmx/ComparisonProductSave", new { ComparisonProduct = new { ComparisonID = 0, ProductID = mg20, CompareProductID = mg5 }, DeepSave = false });
                JToken comparisons = site.Data("ws895.asmx/ComparisonProductGetByForeignKey", new { ProductID = mg20, ComparisonProductID = 0, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"];
                Assert.Equal(mg5, (int)comparisons.Single()["CompareProductID"]);
            }
        }

        [Fact]
        public void Scenarios_SaveAsSetCurrentAndDeleteUnlinks()
        {
            using (var site = new TestSite())
            {
                // The user's default scenario keeps its ID through the whole test; saving as and
                // setting current only change what it links to.
                int defaultID = (int)site.Data("ws895.asmx/ScenarioUserDefault")["ScenarioID"];
                // An enabled filter on the default scenario is what later makes HasActiveFilter
                // true.
                site.Data("ws895.asmx/ScenarioFilterSave", new { ScenarioFilter = new { ScenarioID = defaultID, IsEnabled = true, StudyTypeID = 1 }, DeepSave = false });
                // Copies the current scenario under a new name and returns the copy's ID.
                int savedID = (int)site.Data("ws895.asmx/ScenarioSaveCurrentAs", new { scenarioName = "Saved" })["ScenarioID"];
                site.Data("ws895.asmx/ScenarioSetCurrent", new { ScenarioID = savedID });
                JToken current = site.Data("ws895.asmx/ScenarioUserDefault");
                // After ScenarioSetCurrent the default still answers with its own ID but points at
                // the saved copy through LinkScenarioID.
                Assert.Equal(defaultID, (int)current["ScenarioID"]);
                Assert.Equal(savedID, (int)current["LinkScenarioID"]);
                Assert.True((bool)current["HasActiveFilter"]);

                // Deleting the linked copy clears the link, leaving LinkScenarioID null rather
                // than the deleted ID.
                site.Data("ws895.asmx/ScenarioDelete", new { ScenarioID = savedID });
                Assert.Equal(JTokenType.Null, site.Data("ws895.asmx/ScenarioUserDefault")["LinkScenarioID"].Type);
            }
        }

        [Fact]
        public void Registration_MailsTheAdminWhoseLinkGrantsAccess()
        {
            string name = Projects.Unique("reg");
            string mail = Projects.AppData("mail");
            // Snapshot of the pickup folder before registering, so only mail written by this test
            // is searched for the link.
            var before = Directory.GetFiles(mail).ToList();
            // A client built with null calls RegisterNewUser as the visitor signing up.
            using (var visitor = new TestSite(null))
            {
                Assert.True((bool)visitor.Data("ws895.asmx/RegisterNewUser", new
                {
                    User = new { UserID = 0, Username = name, FirstName = "Jane", LastName = "Doe", Email = name + "@example.com" },
                    ValidationSetting = new { IsValidatePassword = true, Password = "Secret#2026x", ConfirmPassword = "Secret#2026x" }
                }));
                // Finds the one new mail whose text holds the approval link. The pattern accepts
                // both & and the HTML-escaped &amp; between RUID and VC, and Single throws unless
                // exactly one new mail matches.
                Match link = Directory.GetFiles(mail).Except(before).Select(f => Regex.Match(MailText(f), "RUID=(\\d+)&(?:amp;)?VC=([0-9a-f-]+)")).Single(m => m.Success);
                // Posting the RUID and VC taken from the link with IsGrantAccess 1 approves the
                // request.
                JToken processed = visitor.Data("ws895.asmx/ProcessRegistrationRequest", new { UserID = int.Parse(link.Groups[1].Value), VerificationCode = link.Groups[2].Value, IsGrantAccess = 1, IsUserActivation = 0 });
                Assert.True((bool)processed["Success"]);
            }
            // Signing in as the new user with the registered password, then reading IsViewIntro
            // true from SetUserViewedWelcomeVideo, shows the grant took effect.
            using (var user = new TestSite(name, "Secret#2026x"))
            {
                Assert.True((bool)user.Data("ws895.asmx/SetUserViewedWelcomeVideo")["IsViewIntro"]);
            }
        }

        [Fact]
        public void ApprovedUserUpload_AddsTheValidRows()
        {
            string name = Projects.Unique("up");
            using (var book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.AddWorksheet("Users");
                // Row 1 holds "Last, First" and an email; row 2 has no comma in its name cell, and
                // only row 1 is expected back.
                sheet.Cell(1, 1).Value = "Lee, Ann";
                sheet.Cell(1, 2).Value = name + "@example.com";
                sheet.Cell(2, 1).Value = "No comma";
                sheet.Cell(2, 2).Value = "x@example.com";
                // The workbook is saved in the upload folder under the name later passed as
                // UploadFileName.
                book.SaveAs(Path.Combine(Projects.AppData("files/895/FileUploads/User/1"), name + ".xlsx"));
            }
            using (var site = new TestSite())
            {
                // With IsTestRun false the call returns the accepted users: only "Lee, Ann", split
                // at the comma, so FirstName is Ann.
                JToken users = site.Data("ws895.asmx/UploadRegistrationApprovedUsers", new { UploadFileName = name + ".xlsx", IsTestRun = false });
                Assert.Equal("Ann", (string)users.Single()["FirstName"]);
                // A registration request with the uploaded email then returns 2.
                Assert.Equal(2, (int)site.Data("ws895.asmx/RegistrationRequest", new { Email = name + "@example.com", Password = "Secret#2026x", ConfirmPassword = "Secret#2026x" }));
            }
        }

        [Fact]
        public void ComparisonExportStopsAtTheLicence_WelcomeFilesDownload()
        {
            using (var site = new TestSite())
            {
                int endPointID = Save(site, "EndPoint", new { EndPointID = 0, Name = Projects.Unique("ep"), ChartTypeID = 1 });
                JToken scenario = site.Data("ws895.asmx/ScenarioUserDefault");
                // Gives the default scenario the new end point; ScenarioSave with DeepSave writes
                // that child list before the export runs.
                scenario["ScenarioEndPoints"] = JArray.FromObject(new[] { new { ScenarioID = (int)scenario["ScenarioID"], EndPointID = endPointID } });
                site.Data("ws895.asmx/ScenarioSave", new { Scenario = scenario, DeepSave = true });
                site.AssertExportStopsAtLicence(10);

                foreach (string folder in new[] { "Videos", "SlideShow", "Splash" })
                {
                    // Each folder gets a 1.png whose text is the folder's own name, so each
                    // download below shows which folder served it.
                    File.WriteAllText(Path.Combine(Projects.AppData("files/895/" + folder), "1.png"), folder);
                }
                string url = TestSite.Url + "/home/file.aspx?DownloadTypeID=";
                Assert.Equal("Videos", site.Client.GetStringAsync(url + "WelcomeVideo&VideoFileName=1.png").Result);
                // SlideShow is requested by index 0 rather than by file name and still returns the
                // SlideShow file's text.
                Assert.Equal("SlideShow", site.Client.GetStringAsync(url + "SlideShow&SlideIndex=0").Result);
                Assert.Equal("Splash", site.Client.GetStringAsync(url + "Splash&SplashFileName=1.png").Result);
            }
        }

        /// <summary>Comparison rules: the difference view subtracts the study's placebo result; without a placebo it gives no result.</summary>
        [Fact]
        public void ComparisonRules_DifferenceSubtractsThePlaceboOfTheStudy()
        {
            using (var site = new TestSite())
            {
                int productID = Save(site, "Product", new { ProductID = 0, Name = Projects.Unique("Drug"), Strength = "1 mg" });
                int endPointID = Save(site, "EndPoint", new { EndPointID = 0, Name = Projects.Unique("ep"), ChartTypeID = 1 });
                int studyTypeID = Save(site, "StudyType", new { StudyTypeID = 0, Name = Projects.Unique("st") });
                // Study 1 gives the product 1.5 and the placebo 0.5; study 2 gives the product 3.0
                // with no placebo.
                Study(site, studyTypeID, endPointID, productID, 1.5, Placebo, 0.5);
                Study(site, studyTypeID, endPointID, productID, 3.0);

                // View 2 gives the plain results in ascending order, the placebo's 0.5 included:
                // 0.5, 1.5, 3.0.
                Assert.Equal(new[] { 0.5, 1.5, 3.0 }, Results(site, endPointID, productID, 2).Select(o => (double)o["Result"]));
                // In view 8, study 1 yields 1.5 − 0.5 = 1.0, while study 2 has no placebo, so its
                // Result is null and ResultCalcErrorType is 4.
                JToken difference = Results(site, endPointID, productID, 8);
                Assert.Equal(1.0, (double)difference[0]["Result"]);
                Assert.Equal(JTokenType.Null, difference[1]["Result"].Type);
                Assert.Equal(4, (int)difference[1]["ResultCalcErrorType"]);
            }
        }

        /// <summary>Guarded deletion of reference data: a product, study type or end point that a study uses is not deleted.</summary>
        [Fact]
        public void GuardedDeletion_RefusesReferenceDataInUse()
        {
            using (var site = new TestSite())
            {
                int productID = Save(site, "Product", new { ProductID = 0, Name = Projects.Unique("Drug"), Strength = "1 mg" });
                int unusedID = Save(site, "Product", new { ProductID = 0, Name = Projects.Unique("Drug"), Strength = "1 mg" });
                int endPointID = Save(site, "EndPoint", new { EndPointID = 0, Name = Projects.Unique("ep"), ChartTypeID = 1 });
                int studyTypeID = Save(site, "StudyType", new { StudyTypeID = 0, Name = Projects.Unique("st") });
                // This one study uses the product, the study type and the end point; unusedID
                // stays free.
                Study(site, studyTypeID, endPointID, productID, 1.0);

                // Each guarded delete is made through Call because it returns an ErrorMessage
                // instead of deleting.
                Assert.Contains("used by one or more studies", (string)site.Call("ws895.asmx/ProductDelete", new { ProductIDs = new[] { productID } })["ErrorMessage"]);
                Assert.Contains("used by one or more studies", (string)site.Call("ws895.asmx/StudyTypeDelete", new { StudyTypeIDs = new[] { studyTypeID } })["ErrorMessage"]);
                Assert.Contains("used by one or more studies", (string)site.Call("ws895.asmx/EndPointDelete", new { EndPointIDs = new[] { endPointID } })["ErrorMessage"]);
                // The free product deletes; loading it afterwards gives ProductID 0, not an error.
                Assert.True((bool)site.Data("ws895.asmx/ProductDelete", new { ProductIDs = new[] { unusedID } }));
                Assert.Equal(0, (int)site.Data("ws895.asmx/ProductGetByPrimaryKey", new { ProductID = unusedID, DeepLoad = false })["ProductID"]);
            }
        }

        /// <summary>The text of a mail of the pickup folder, its base64 parts decoded.</summary>
        internal static string MailText(string path)
        {
            // Splits the raw mail at blank lines and tries each trimmed part as base64; a part
            // that decodes becomes UTF-8 text, and the parts are joined with no separator.
            return string.Join("", File.ReadAllText(path).Split(new[] { "\r\n\r\n" }, StringSplitOptions.None).Select(part =>
            {
                try
                {
                    return Encoding.UTF8.GetString(Convert.FromBase64String(part.Trim()));
                }
                catch (FormatException)
                {
                    // A FormatException means the part is not base64, such as a header block, and
                    // it is kept as written.
                    return part;
                }
            }));
        }
    }
}
