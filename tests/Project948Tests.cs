/*
 * Integration tests drive the ws948 web service through TestSite, posting anonymous objects and
 * reading the JSON reply, mostly from its Data or Data.List member. Files pass through this
 * project's App_Data folder: tests write uploads into user 1's upload folder and then check for
 * files the service writes elsewhere. Names and file names carry fresh GUID fragments, so repeated
 * runs neither collide with earlier rows nor trip the service's uniqueness checks. The tests also
 * rely on existing site data: users 1 and 2, permission 1, role 2, country 7, sections and
 * currencies.
 */
using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>Project 948 (literature library portal) through ws948.</summary>
    [Trait("Project", "P948")]
    public class Project948Tests
    {
        /// <summary>
        /// Shared by registration and SignIn, so a newly registered user can later sign in with the
        /// same password.
        /// </summary>
        private const string Password = "Abcdef#12345";

        /// <summary>The project's file folder of the site (App_Data/files/948/...).</summary>
        private static string SiteFile(params string[] parts)
        {
            // Climbs four levels from the test binary folder to a sibling site folder, so it
            // depends on the build output depth; for example ("Article", "x.pdf") gives
            // ../../../../site/App_Data/files/948/Article/x.pdf.
            return Path.Combine(new[] { AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "site", "App_Data", "files", "948" }.Concat(parts).ToArray());
        }

        private static JToken List(TestSite site, string method, object args)
        {
            // Only for replies shaped Data.List; calls whose Data is the object itself or a plain
            // array are read inline instead.
            return site.Call("ws948.asmx/" + method, args)["Data"]["List"];
        }

        private static bool SignIn(string username)
        {
            using (var site = new TestSite(null))
            {
                // LoginUser answers with a bare boolean, so the whole reply is cast rather than a
                // Data member; each attempt uses its own TestSite, which is disposed right after
                // the call.
                return (bool)site.Call("WebService/global/wsGlobal.asmx/LoginUser", new { Username = username, Password, RememberMe = false, KeepMeLoggedIn = false });
            }
        }

        /// <summary>An article with its uploaded file and countries, a public comment, a rating of each of two users and a favourite.</summary>
        [Fact]
        public void LiteratureLibrary_ArticleWithFileCommentRating()
        {
            using (var site = new TestSite())
            {
                string file = Guid.NewGuid().ToString("N") + ".pdf";
                // Creates the folder first, because File.WriteAllText does not create missing
                // directories.
                Directory.CreateDirectory(SiteFile("FileUploads", "User", "1"));
                // The content is only a PDF header line, which is enough for the service to find
                // and relocate a file by name.
                File.WriteAllText(SiteFile("FileUploads", "User", "1", file), "%PDF-1.4");
                int categoryID = (int)site.Call("ws948.asmx/CategorySave", new { Category = new { Name = "Oncology " + file }, DeepSave = false })["Data"]["CategoryID"];
                int countryID = (int)site.Call("ws948.asmx/CountrySave", new { Country = new { Name = "C" + file }, DeepSave = false })["Data"]["CountryID"];
                var article = new { Title = "Study " + file, CategoryID = categoryID, GroupType = 1, ArticleYear = 2024, Filename = file, SummaryFilename = "", ArticleCountries = new[] { new { CountryID = countryID } } };
                // DeepSave true saves the nested ArticleCountries too, and the assertion after it
                // expects the uploaded file to have reached the Article folder.
                int articleID = (int)site.Call("ws948.asmx/ArticleSave", new { Article = article, DeepSave = true })["Data"]["ArticleID"];
                Assert.True(File.Exists(SiteFile("Article", file)));
                // The test expects zero in CountryID and the paging fields not to narrow the
                // result, so exactly the one linked country comes back.
                Assert.Equal(countryID, (int)List(site, "ArticleCountry948GetByForeignKey", new { ArticleID = articleID, CountryID = 0, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 }).Single()["CountryID"]);

                site.Call("ws948.asmx/ArticleUserCommentSave", new { ArticleUserComment = new { ArticleID = articleID, UserID = 1, Comment = "Useful", IsPublic = true } });
                // Two users rate the same article, 4.0 and 2.0, which the later check sorts into {
                // 2.0, 4.0 } so the service's row order does not matter.
                site.Call("ws948.asmx/ArticleUserRatingSave", new { Article_ID = articleID, User_ID = 1, Rating = 4.0 });
                site.Call("ws948.asmx/ArticleUserRatingSave", new { Article_ID = articleID, User_ID = 2, Rating = 2.0 });
                site.Call("ws948.asmx/ArticleUserFavoriteSave", new { Article_ID = articleID, User_ID = 1 });

                JToken saved = List(site, "ArticleGetAll", new { Deep_Load = true }).Single(a => (int)a["ArticleID"] == articleID);
                // User 1 is the only commenter, so the combined commenter text begins with that
                // account's display name.
                Assert.StartsWith("Site Administrator", (string)saved["AllCommenters"]);
                Assert.Equal(new[] { 2.0, 4.0 }, List(site, "ArticleUserRatingGetByForeignKey", new { Article_ID = articleID, User_ID = 0 }).Select(r => (double)r["Rating"]).OrderBy(r => r));
                Assert.Single(List(site, "ArticleUserFavoriteGetByForeignKey", new { Article_ID = articleID, User_ID = 1 }));
            }
        }

        /// <summary>
        /// A registered user cannot sign in until an administrator grants the request with its
        /// verification code; then the user can.
        /// </summary>
        [Fact]
        public void Registration_SignInOnlyAfterApproval()
        {
            using (var site = new TestSite())
            {
                // An 11-character username ("r" plus 10 hex digits), which is also reused to build
                // the e-mail address.
                string name = "r" + Guid.NewGuid().ToString("N").Substring(0, 10);
                var user = new { UserID = 0, Username = name, Email = name + "@example.com", FirstName = "Ann", LastName = "Lee" };
                // The password travels in ValidationSetting with its confirmation, not in the user
                // object.
                Assert.True((bool)site.Call("ws948.asmx/RegisterNewUser", new { User = user, ValidationSetting = new { Password, ConfirmPassword = Password } })["Data"]);
                // With IsApprovedIncluded false only pending requests are listed; the new one is
                // found by its unique e-mail address.
                JToken pending = List(site, "UserRegistrationDetailGetAll", new { IsApprovedIncluded = false }).Single(d => (string)d["Email"] == user.Email);
                Assert.False(SignIn(name));

                // The verification code is read from the pending request itself, and both grant
                // flags are set to 1.
                JToken processed = site.Call("ws948.asmx/ProcessRegistrationRequest", new { UserID = (int)pending["UserID"], VerificationCode = (string)pending["VerificationCode"], adminEmail = "admin@welravia.local", IsGrantAccess = 1, IsUserActivation = 1 })["Data"];
                Assert.True((bool)processed["Success"]);
                Assert.True(SignIn(name));
            }
        }

        /// <summary>The Excel list of pre-approved users ("Last, First" and e-mail): a test run lists them, the real run registers them approved.</summary>
        [Fact]
        public void ApprovedUsersUpload_RegistersApprovedUsers()
        {
            using (var site = new TestSite())
            {
                // An 8-character tag makes both the upload file name and the listed e-mail unique.
                string tag = Guid.NewGuid().ToString("N").Substring(0, 8), file = "approved" + tag + ".xlsx";
                using (var book = new XLWorkbook())
                {
                    IXLWorksheet sheet = book.AddWorksheet("Sheet1");
                    // Row 1 holds data, not a header; the name cell is "Last, First", so the part
                    // after the comma is expected back as FirstName.
                    sheet.Cell(1, 1).Value = "Ode, Ben";
                    sheet.Cell(1, 2).Value = "ben" + tag + "@example.com";
                    book.SaveAs(SiteFile("FileUploads", "User", "1", file));
                }
                // A test run returns the parsed rows directly as a Data array and should register
                // nobody.
                JToken listed = site.Call("ws948.asmx/UploadRegistrationApprovedUsers", new { UploadFileName = file, IsTestRun = true })["Data"];
                Assert.Equal("Ben", (string)listed.Single()["FirstName"]);

                site.Call("ws948.asmx/UploadRegistrationApprovedUsers", new { UploadFileName = file, IsTestRun = false });
                // The real run returns nothing the test reads; the result is checked through the
                // detail list with approved rows included.
                Assert.True((bool)List(site, "UserRegistrationDetailGetAll", new { IsApprovedIncluded = true }).Single(d => (string)d["Email"] == "ben" + tag + "@example.com")["IsApproved"]);
            }
        }

        /// <summary>Departments get a display order that moving up swaps, a user's department is listed by name, and a user's permissions keep their roles and countries.</summary>
        [Fact]
        public void Departments_OrderAndUserDepartment()
        {
            using (var site = new TestSite())
            {
                JToken first = site.Call("ws948.asmx/DepartmentSave", new { Department = new { Name = "D" + Guid.NewGuid().ToString("N") }, DeepSave = false })["Data"];
                JToken second = site.Call("ws948.asmx/DepartmentSave", new { Department = new { Name = "D" + Guid.NewGuid().ToString("N") }, DeepSave = false })["Data"];
                site.Call("ws948.asmx/DepartmentSave", new { Department = new { Name = "D" + Guid.NewGuid().ToString("N") }, DeepSave = false });
                // Consecutive saves get consecutive display orders, for example 5 then 6.
                Assert.Equal((int)first["DisplayOrder"] + 1, (int)second["DisplayOrder"]);
                // The second department is sent with its current order; moving it up swaps it with
                // the first, so it takes the first's order, 6 to 5 in that example.
                Assert.Equal((int)first["DisplayOrder"], (int)site.Call("ws948.asmx/DepartmentSetDisplayOrder", new { Department = second, IsMoveUp = true })["Data"]["DisplayOrder"]);

                site.Call("ws948.asmx/UserDepartmentSave", new { UserDepartment = new { UserID = 1, DepartmentID = (int)first["DepartmentID"] }, DeepSave = false });
                JToken departments = List(site, "UserDepartmentGetByForeignKey", new { DepartmentID = (int)first["DepartmentID"], UserID = 1, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 });
                // DepartmentIDName carries the department's name next to its ID.
                Assert.Equal((string)first["Name"], (string)departments.Single()["DepartmentIDName"]);

                // DeepSave on the next line stores the nested role and country rows under the new
                // permission.
                var permission = new { PermissionID = 1, IsActive = true, UserPermissionRoles = new[] { new { RoleID = 2 } }, UserPermissionCountries = new[] { new { CountryID = 7 } } };
                // Data here is an array of saved permissions, one per permission sent.
                int permissionID = (int)site.Call("ws948.asmx/UserPermissionSaveAllByUser", new { UserID = 2, UserPermissions = new[] { permission }, DeepSave = true })["Data"].Single()["UserPermissionID"];
                // The role row for role 2 and user 2 must point back to the permission just saved;
                // the country row is checked the same way.
                Assert.Equal(permissionID, (int)List(site, "UserPermissionRoleGetByForeignKey", new { UserPermissionID = 0, RoleID = 2, UserID = 2, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 }).Single()["UserPermissionID"]);
                Assert.Equal(permissionID, (int)List(site, "UserPermissionCountryGetByForeignKey", new { UserPermissionID = 0, CountryID = 7, UserID = 2, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 }).Single()["UserPermissionID"]);
            }
        }

        /// <summary>
        /// A saved country is loaded back; a new region takes the next display order and moving it up swaps; a region's
        /// countries with an active permission make the countries of an active access plan; sections and currencies are listed;
        /// SaveImage writes the posted image.
        /// </summary>
        [Fact]
        public void ReferenceData_CountryRegionOrderImage()
        {
            using (var site = new TestSite())
            {
                string tag = Guid.NewGuid().ToString("N");
                int countryID = (int)site.Call("ws948.asmx/CountrySave", new { Country = new { Name = "C" + tag, ISOCode = "CX" }, DeepSave = false })["Data"]["CountryID"];
                // Reading the country back confirms ISOCode was stored.
                Assert.Equal("CX", (string)site.Call("ws948.asmx/CountryGetByPrimaryKey", new { CountryID = countryID, DeepLoad = false })["Data"]["ISOCode"]);

                var regionCountries = new[] { new { CountryID = countryID } };
                var regionPermissions = new[] { new { PermissionID = 1, IsActive = true } };
                JToken r1 = site.Call("ws948.asmx/RegionSave", new { Region = new { Name = "R1" + tag, RegionCountries = regionCountries, RegionPermissions = regionPermissions }, DeepSave = true })["Data"];
                JToken r2 = site.Call("ws948.asmx/RegionSave", new { Region = new { Name = "R2" + tag }, DeepSave = false })["Data"];
                // A new region takes the next display order after the last one.
                Assert.Equal((int)r1["DisplayOrder"] + 1, (int)r2["DisplayOrder"]);
                // Uniqueness ignores case: "r1" clashes with "R1", and the failure comes back as
                // ErrorMessage text instead of an exception.
                Assert.Contains("must be unique", (string)site.Call("ws948.asmx/RegionSave", new { Region = new { Name = "r1" + tag }, DeepSave = false })["ErrorMessage"]);
                site.Call("ws948.asmx/ProductSave", new { Product = new { Name = "P" + tag }, DeepSave = false });
                // Products follow the same case-insensitive uniqueness rule.
                Assert.Contains("must be unique", (string)site.Call("ws948.asmx/ProductSave", new { Product = new { Name = "p" + tag }, DeepSave = false })["ErrorMessage"]);
                site.Call("ws948.asmx/RegionSetDisplayOrder", new { Region = r2, IsMoveUp = true });
                // r2 still holds its pre-move order locally, and after the swap r1 must have that
                // order.
                Assert.Equal((int)r2["DisplayOrder"], (int)site.Call("ws948.asmx/RegionGetByPrimaryKey", new { RegionID = (int)r1["RegionID"], DeepLoad = false })["Data"]["DisplayOrder"]);
                // The test expects -1 and the zeros not to filter out the region's single country.
                Assert.Single(List(site, "RegionCountryGetByForeignKey", new { RegionID = (int)r1["RegionID"], CountryID = 0, IsFilterUserPermission = -1, PermissionID = 0, FilterUserID = 0, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 }));
                // The region's active permission 1 makes its country part of the active access
                // plan countries.
                Assert.Contains(List(site, "CountryFilteredUserActiveAccessPlan", new { IsFilterUserPermission = -1, PermissionID = 0, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 }), c => (int)c["CountryID"] == countryID);

                JToken sections = List(site, "SectionGetAllOrdered", new { });
                Assert.NotEmpty(sections);
                // The list must already come back sorted ascending by DisplayOrder.
                Assert.Equal(sections.Select(o => (int)o["DisplayOrder"]).OrderBy(o => o), sections.Select(o => (int)o["DisplayOrder"]));
                Assert.NotEmpty(List(site, "CurrencyGetByForeignKey", new { SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 }));

                // The image is posted as a data URL, and the file is expected under the Export
                // folder as name plus extension.
                Assert.True((bool)site.Call("ws948.asmx/SaveImage", new { img = "data:image/png;base64,iVBORw0KGgo=", name = tag, extension = "png" })["Data"]);
                Assert.True(File.Exists(SiteFile("Temp", "User", "1", "Export", tag + ".png")));
            }
        }
    }
}
