/*
 * Drives the project 947 portal over HTTP through TestSite, calling ws947.asmx methods directly
 * and controller methods through wsGlobal.asmx/Action. It checks accounts, registration, country
 * access, products, submissions, stakeholders, exports and deletion rules. Ws and Act unwrap a
 * reply and fail the test on any ErrorMessage, so each helper call is itself an assertion; tests
 * that expect an error use site.Call and read ErrorMessage. m_key and m_number are fixed per test
 * instance and mark the rows a test makes, and list checks search or filter by them. Rows writes
 * registration rows through the business layer, since no web method does.
 */
using System;
using System.Linq;
using Base.Business.Entities;
using Base.Service.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Project947.Business.Entities;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>
    /// The project 947 portal (ws947, CProjectController947 route "Project"), called over HTTP as the
    /// front end calls them (every argument posted). Each test makes its own rows, named with a fresh key.
    /// </summary>
    [Trait("Project", "P947")]
    public class Project947Tests
    {
        /// <summary>
        /// Shared MethodRequest argument with ModuleID 0, passed to the methods that take one.
        /// </summary>
        private static readonly object Request = new { ModuleID = 0 };
        /// <summary>
        /// First 8 hex characters of a new GUID; xUnit builds a new class instance for each test,
        /// so every test gets its own key for names, searches and filter IDs.
        /// </summary>
        private readonly string m_key = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Random value in [100000, 900000), used as a platform, subsection or badge ID and as a
        /// display order, with m_number + 1 as a second value where two are needed.
        /// </summary>
        private readonly int m_number = new Random().Next(100000, 900000);

        /// <summary>The data of a ws947 method that succeeded.</summary>
        private static JToken Ws(TestSite site, string method, object args)
        {
            JToken d = site.Call("ws947.asmx/" + method, args);
            // Call returns the whole reply; when ErrorMessage is set, the test fails with the
            // method name and the error text, so callers only ever get Data from a success.
            Assert.True(d["ErrorMessage"].Type == JTokenType.Null, method + ": " + d["ErrorMessage"]);
            return d["Data"];
        }

        /// <summary>The result of a CProjectController947 method, through wsGlobal.Action.</summary>
        private static JToken Act(TestSite site, string method, object args)
        {
            // The controller is named by its route, "Project", and its arguments travel as one
            // JSON string in args; the reply's Data is also a JSON string, parsed here into a
            // token.
            JToken d = site.Call("WebService/global/wsGlobal.asmx/Action", new { c = "Project", m = method, args = JsonConvert.SerializeObject(args) });
            Assert.True(d["ErrorMessage"].Type == JTokenType.Null, method + ": " + d["ErrorMessage"]);
            return JToken.Parse((string)d["Data"]);
        }

        private int NewUser(TestSite site)
        {
            // The username depends only on m_key, so each test calls this at most once; every user
            // made here gets RoleID 6.
            var user = new { Username = "u" + m_key, FirstName = "Jane", LastName = "Doe", Email = m_key + "@p947.test", UserRoles = new[] { new { RoleID = 6 } } };
            var password = new { Password = "Secret#2026x", ConfirmPassword = "Secret#2026x" };
            // DeepSave is on so UserRoles is written with the user, and the new UserID is
            // returned.
            return (int)Ws(site, "UserSave", new { MethodRequest = Request, User = user, DeepSave = true, ValidationSettings = password, IsEmailLoginInstructions = false })["UserID"];
        }

        private int NewCountry(TestSite site, string name, int regionID = 0)
        {
            // regionID 0 means no region link: RegionCountries is sent as null instead of a list.
            var regions = regionID == 0 ? null : new[] { new { RegionID = regionID } };
            // The key suffix makes the name unique to this test, which the uniqueness check in
            // Names_AreUnique requires for a second country.
            return (int)Ws(site, "CountrySave", new { Country = new { Name = name + m_key, RegionCountries = regions }, DeepSave = true })["CountryID"];
        }

        /// <summary>The names of this test's countries (CountryGetByForeignKeyV2) with the filters given, the others -1 (any).</summary>
        private string[] CountryNames(TestSite site, int UserID = 0, int IsFilterHasStakeholderMap = -1, int IsFilterHasEngagementPlan = -1, int IsFilterViewAccess = -1)
        {
            // The anonymous object's property names come from the parameter names, which is why
            // those are spelled as the service's arguments; Search = m_key keeps only this test's
            // countries, sorted by Name.
            var args = new { MethodRequest = Request, CurrencyID = 0, Name = (string)null, Search = m_key, IsFilterProductCountryExist = -1, IsFilterHasSubmission = -1, IsFilterHasCustomer = -1, IsFilterHasStakeholderMap,
                IsFilterHasEngagementPlan, IsFilterViewAccess, IsFilterEditAccess = -1, UserID, IsPublicRegion = -1, IsFilterPrimaryCountry = -1, IsFilterHasClaim = -1, CanAdminPermission = -1, SortColumn = "Name", SortAscending = true };
            return Ws(site, "CountryGetByForeignKeyV2", args)["List"].Select(o => (string)o["Name"]).ToArray();
        }

        private static object AccessOf(int userID)
        {
            // Arguments for UserCountryAccessGetByForeignKey listing one user's country access
            // with CountryID 0.
            return new { UserID = userID, CountryID = 0, SortColumn = "None", SortAscending = true, PageSize = 0, PageNum = 0 };
        }

        /// <summary>An admin creates an account, it waits for approval; activation emails the user, who then signs in.</summary>
        [Fact]
        public void UserAccount_PendingThenActivated()
        {
            using (var site = new TestSite())
            {
                int userID = NewUser(site);
                // The detail row is saved with AccountStatusID 1 first, so the status edit starts
                // from the pending account.
                Ws(site, "UserDetailSave", new { userDetail = new { UserID = userID, AccountStatusID = 1, Title = "Dr" } });
                // Setting Active answers "success|email", and the stored status then reads 2.
                Assert.Equal("success|email", (string)Ws(site, "UserAccountStatusEdit", new { MethodRequest = Request, UserID = userID, AccountStatus = "Active" }));
                JToken user = Ws(site, "UserGetByPrimaryKey", new { UserID = userID, DeepLoad = true, SortUserCountryColumn = "CountryName" });
                Assert.Equal(2, (int)user["UserDetail"]["AccountStatusID"]);
                // Title is read back through the controller route, which shows the detail was
                // saved by the same call that set the status.
                Assert.Equal("Dr", (string)Act(site, "UserDetailGetByPrimaryKey", new { UserID = userID })["Title"]);
                using (var newUser = new TestSite(null))
                {
                    // A fresh client built with null signs in with the new user's name and
                    // password.
                    Assert.True((bool)newUser.Call("WebService/global/wsGlobal.asmx/LoginUser", new { Username = "u" + m_key, Password = "Secret#2026x", RememberMe = false, KeepMeLoggedIn = false }));
                }
            }
        }

        /// <summary>The approval link grants the platform's default request role and removes the pending request.</summary>
        [Fact]
        public void RegistrationRequest_Granted()
        {
            using (var site = new TestSite())
            {
                // m_number serves as a platform ID private to this test.
                int userID = NewUser(site), platformID = m_number;
                // No web method makes these rows, so the role, the platform's default request role
                // and the pending registration rows are written through the service classes and
                // Rows.
                int roleID = CSCClassificationPlatformRole.Instance().Save(null, new CEClassificationPlatformRole { PlatformID = platformID, Name = "Viewer" }).RoleID;
                CSCPlatformDefaultRequestRole.Instance().Save(null, new CEPlatformDefaultRequestRole { PlatformID = platformID, RoleID = roleID });
                Rows<CEUserRegistration947, CEUserRegistration947s, enColUserRegistration947>.Add(new CEUserRegistration947 { UserID = userID, RegistrationCode = m_key });
                Rows<CEUserRegistrationPlatformRole947, CEUserRegistrationPlatformRole947s, enColUserRegistrationPlatformRole947>.Add(new CEUserRegistrationPlatformRole947 { UserID = userID, RoleID = roleID, PlatformID = platformID });

                // ProcessRegistrationRequest is called with no arguments; the user, platform, code
                // and flags reach it only in the query string of the Referer header. The header
                // stays on the client, so the repeat call below sends the same link.
                site.Client.DefaultRequestHeaders.Referrer = new Uri(string.Format("{0}/register.aspx?RUID={1}&RPID={2}&VC={3}&AE=1&IGA=1", TestSite.Url, userID, platformID, m_key));
                JToken result = Ws(site, "ProcessRegistrationRequest", null);
                Assert.True((bool)result["Success"]);
                Assert.Contains("granted", (string)result["Message"]);
                JToken user = Ws(site, "UserGetByPrimaryKey", new { UserID = userID, DeepLoad = true, SortUserCountryColumn = "CountryName" });
                // The user now holds the role created above, and the account status is 2, as after
                // activation.
                Assert.Contains(user["UserClassificationPlatformRoles"], r => (int)r["RoleID"] == roleID);
                Assert.Equal(2, (int)user["UserDetail"]["AccountStatusID"]);
                // The same link again is rejected with "invalid", since the first call removed the
                // pending request.
                Assert.Contains("invalid", (string)site.Call("ws947.asmx/ProcessRegistrationRequest")["ErrorMessage"]);
            }
        }

        /// <summary>Access to all countries of a region, then removal of one country's access.</summary>
        [Fact]
        public void CountryAccess_AllCountriesOfRegion()
        {
            using (var site = new TestSite())
            {
                int regionID = (int)Ws(site, "RegionSave", new { MethodRequest = Request, Region = new { Name = "Region" + m_key }, DeepSave = false, IsInitDisplayOrder = true })["RegionID"];
                int countryID = NewCountry(site, "Land", regionID);
                int userID = NewUser(site);
                // One call grants every country in the region; the region holds just the country
                // made here, so the list has a single row.
                Ws(site, "UserCountryAccessSaveAllCountriesRegion", new { UserID = userID, RegionID = regionID, DeepSave = false });
                Assert.Equal(countryID, (int)Ws(site, "UserCountryAccessGetByForeignKey", AccessOf(userID))["List"].Single()["CountryID"]);
                Ws(site, "UserCountryAccessDelete", new { UserID = userID, CountryID = countryID });
                // Removing that country's access empties the list.
                Assert.Empty(Ws(site, "UserCountryAccessGetByForeignKey", AccessOf(userID))["List"]);
            }
        }

        /// <summary>Countries by currency and by a user's country access; the default global setting and a user's own value of a setting.</summary>
        [Fact]
        public void CountriesByCurrency_AndUserSetting()
        {
            using (var site = new TestSite())
            {
                int currencyID = (int)Ws(site, "CurrencySave", new { Currency = new { Name = "Cur" + m_key }, DeepSave = false })["CurrencyID"];
                Ws(site, "CountrySave", new { Country = new { Name = "Land" + m_key, CurrencyID = currencyID }, DeepSave = false });
                // Listing by the new currency finds just the country saved with it.
                JToken countries = Ws(site, "CountryGetByForeignKey", new { CurrencyID = currencyID, Name = (string)null, SortColumn = "Name", SortAscending = true, PageSize = 0, PageNum = 0 });
                Assert.Equal("Land" + m_key, (string)countries["List"].Single()["Name"]);
                int userID = NewUser(site);
                // Access is given to a second, inline country; with IsFilterViewAccess 1 for this
                // user only that country is returned, not the currency's "Land" country.
                Ws(site, "UserCountryAccessSave", new { UserCountry = new { UserID = userID, CountryID = NewCountry(site, "Access") }, DeepSave = false });
                Assert.Equal(new[] { "Access" + m_key }, CountryNames(site, UserID: userID, IsFilterViewAccess: 1));

                // Global setting 1 is expected to hold "15".
                Assert.Equal("15", (string)Ws(site, "GlobalSettingGetByPrimaryKey", new { GlobalSettingID = 1, DeepLoad = false })["Value"]);

                // A new global setting gets value "1" and user 1 gets value "2" for it; the user's
                // list returns the user's own "2".
                int settingID = (int)Ws(site, "GlobalSettingSave", new { GlobalSetting = new { Value = "1" }, DeepSave = false })["GlobalSettingID"];
                Ws(site, "UserGlobalSettingSave", new { UserGlobalSetting = new { GlobalSettingID = settingID, UserID = 1, Value = "2" } });
                Assert.Equal("2", (string)Ws(site, "UserGlobalSettingGetByForeignKey", new { UserID = 1, GlobalSettingID = settingID })["List"].Single()["Value"]);
            }
        }

        /// <summary>A product saved with its category and countries, found by the submission product search and add-new check.</summary>
        [Fact]
        public void Product_SavedAndSearched()
        {
            using (var site = new TestSite())
            {
                int categoryID = (int)Ws(site, "ProductCategorySave", new { ProductCategory = new { Name = "Cat" + m_key }, DeepSave = false })["ProductCategoryID"];
                int countryID = NewCountry(site, "Land");
                // ProductSave takes the product as a JSON string in Item, not as an object;
                // DeepSave writes its ProductCountries.
                string item = JsonConvert.SerializeObject(new { Name = "Glove" + m_key, ProductCategoryID = categoryID, ProductCountries = new[] { new { CountryID = countryID } } });
                int productID = (int)Ws(site, "ProductSave", new { Item = item, DeepSave = true, ModuleID = 0 })["ProductID"];

                Assert.Equal(countryID, (int)Ws(site, "ProductGetByPrimaryKey", new { ProductID = productID, DeepLoad = true })["ProductCountries"].Single()["CountryID"]);
                // The search text is lower-case while the name starts with "Glove", so the match
                // does not depend on case.
                Assert.Equal(productID, (int)Act(site, "ProductSearchSummary", new { Search = "glove" + m_key })["List"].Single()["ProductID"]);
                // In verify mode the existing name comes back with ResultType 1 and the unknown
                // name with 2, in input order.
                JToken added = Act(site, "ProductAddNewList", new { Products = new[] { new { Name = "Glove" + m_key }, new { Name = "Mask" + m_key } }, IsVerifyMode = true });
                Assert.Equal(new[] { 1, 2 }, added.Select(o => (int)o["ResultType"]));
            }
        }

        /// <summary>
        /// A submission for a customer, listed with its names and by a saved country selection; the customer counts as
        /// one with submissions; its product counts under its franchise.
        /// </summary>
        [Fact]
        public void Submission_ListedForCustomer()
        {
            using (var site = new TestSite())
            {
                int countryID = NewCountry(site, "Land");
                int customerID = (int)Ws(site, "CustomerSave", new { Customer = new { Name = "Hospital" + m_key, CountryID = countryID }, DeepSave = false })["CustomerID"];
                int productID = (int)Ws(site, "ProductSave", new { Item = JsonConvert.SerializeObject(new { Name = "Glove" + m_key }), DeepSave = false, ModuleID = 0 })["ProductID"];
                // Submission type and status 1 are listed as "Tender" and "Open"; the one product
                // is primary and active.
                var submission = new { SubmissionTypeID = 1, SubmissionStatusID = 1, TenderOwnerUserID = 1, CountryID = countryID, CustomerID = customerID, ClassificationID = 2,
                    SubmissionDate = new DateTime(2026, 3, 1), SubmissionProducts = new[] { new { ProductID = productID, IsPrimary = true, IsActive = true } } };
                int submissionID = (int)Ws(site, "SubmissionSave", new { Submission = submission, ModuleID = 0, DeepSave = true })["SubmissionID"];

                // Listing by customer returns the single submission with its keys resolved to
                // names in the IDName fields.
                JToken list = Ws(site, "SubmissionGetByForeignKey", new { CustomerID = customerID, IsPublicRegion = -1, IsFilterPrimaryCountry = -1, SortColumn = "None", SortAscending = true, HasExtendedFilters = -1 });
                JToken found = list["List"].Single();
                Assert.Equal("Hospital" + m_key, (string)found["CustomerIDName"]);
                Assert.Equal("Open", (string)found["SubmissionStatusIDName"]);
                Assert.Equal("Tender", (string)found["SubmissionTypeIDName"]);
                // With IsFilterHasSubmission 1 the customer is now found in its country.
                JToken customers = Ws(site, "CustomerGetByForeignKey", new { CountryID = countryID, IsFilterHasSubmission = 1, Search = (string)null, SortColumn = "Name", SortAscending = true, PageSize = 0, PageNum = 0 });
                Assert.Equal(customerID, (int)customers["List"].Single()["CustomerID"]);
                // The year of SubmissionDate appears among the submission years.
                Assert.Contains(2026, Act(site, "SubmissionYearList", new { }).Select(o => (int)o));
                // Stores a country selection under FilterID m_key; the list call below passes only
                // that FilterID and still finds the submission through it.
                Act(site, "SubmissionFilterViewEntitySelections", new { FilterID = m_key, EntityType = 10, Selections = new[] { countryID } }); // 10: Country
                var filtered = new { FilterID = m_key, IsPublicRegion = -1, IsFilterPrimaryCountry = -1, SortColumn = "None", SortAscending = true, HasExtendedFilters = -1 };
                Assert.Equal(submissionID, (int)Ws(site, "SubmissionGetByForeignKey", filtered)["List"].Single()["SubmissionID"]);
                // With ClassificationID 0, this product's summary has one row whose
                // ClassificationDisplayName is "Global".
                Assert.Equal("Global", (string)Act(site, "SubmissionClassificationProductSummaryList", new { ClassificationID = 0, ProductID = productID })["List"].Single()["ClassificationDisplayName"]);
            }
        }

        /// <summary>An announcement the user marked viewed leaves the unviewed list.</summary>
        [Fact]
        public void Announcement_MarkedViewed()
        {
            using (var site = new TestSite())
            {
                int announcementID = (int)Ws(site, "AnnouncementSave", new { Announcement = new { Name = "News" + m_key, Details = "Hello" }, DeepSave = false })["AnnouncementID"];
                // listed(0) asks the unviewed list and listed(1) the viewed one, both for
                // FilterUserID 1, and tells whether this announcement is in it.
                Func<int, bool> listed = isViewed => Ws(site, "AnnouncementGetByForeignKey", new { UserID = 0, PresentationVersionID = 0, FilterUserID = 1, IsViewed = isViewed, IsFilterUserPermission = -1, IsFilterExpireDate = 1, SortColumn = "DateAdded", SortAscending = false, PageSize = 0, PageNum = 0 })["List"]
                    .Any(o => (int)o["AnnouncementID"] == announcementID);
                Assert.True(listed(0));
                // Marking it viewed moves it from the unviewed list to the viewed one.
                Ws(site, "UserAnnouncementSetViewed", new { AnnouncementID = announcementID, IsViewed = true });
                Assert.False(listed(0));
                Assert.True(listed(1));
            }
        }

        /// <summary>Each recorded view of a subsection counts, per user and overall.</summary>
        [Fact]
        public void SubsectionViews_Counted()
        {
            using (var site = new TestSite())
            {
                for (int i = 0; i < 2; i++)
                {
                    // Two views by user 1 of subsection m_number, so both counts below are 2.
                    Ws(site, "AddSubsectionStat", new { UserID = 1, SubsectionID = m_number, SubsectionStatsType = 1, DeepSave = false });
                }
                // The window from yesterday to tomorrow holds the records just added whatever the
                // time of day.
                var filter = new { SubsectionID = m_number, SubsectionStatsType = 0, CountryID = 0, RoleID = 0, DateFrom = DateTime.Today.AddDays(-1), DateTo = DateTime.Today.AddDays(1), IsUserDeleted = -1, DeepLoad = true, SortColumn = "None", SortAscending = true, PageSize = 10, PageNum = 1 };
                Assert.Equal(2, (int)Ws(site, "SubsectionStatsOverallGetByForeignKey", filter)["List"].Single()["Count"]);
                // Anonymous types are read-only, so the per-user query copies the filter into a
                // JObject and adds UserID 1.
                JObject perUser = JObject.FromObject(filter);
                perUser["UserID"] = 1;
                Assert.Equal(2, (int)Ws(site, "SubsectionStatsPerUserGetByForeignKey", perUser)["List"].Single()["Count"]);
            }
        }

        /// <summary>The user's export selection comes back in its order; building the presentations stops at the Aspose licence.</summary>
        [Fact]
        public void ExportSelection_InOrder()
        {
            using (var site = new TestSite())
            {
                int userID = NewUser(site);
                // Saved with OrderNo 2 and then 1, so sorting by OrderNo must reverse the input,
                // putting m_number + 1 first.
                var selection = new[] { new { UserID = userID, SubsectionID = m_number, IsActive = true, IsSelected = true, OrderNo = 2 }, new { UserID = userID, SubsectionID = m_number + 1, IsActive = true, IsSelected = true, OrderNo = 1 } };
                Ws(site, "UserExportSaveAll", new { UserExportList = selection, DeepSave = false });
                JToken list = Ws(site, "UserExportGetByForeignKey", new { UserID = userID, SubsectionID = 0, IsActive = 1, SortColumn = "OrderNo", SortAscending = true, PageSize = 0, PageNum = 0 });
                Assert.Equal(new[] { m_number + 1, m_number }, list["List"].Select(o => (int)o["SubsectionID"]));

                // The thumbnail ID list answers with a JSON array.
                Assert.Equal(JTokenType.Array, Ws(site, "GetExportThumbnailListID", null).Type);
                // Generating a thumbnail fails with an ErrorMessage mentioning the licence, which
                // is read through Call.
                Assert.Contains("licence", (string)site.Call("ws947.asmx/GenerateExportThumbnail", new { SubsectionIDs = new[] { m_number } })["ErrorMessage"]);
            }
        }

        /// <summary>
        /// A mapped stakeholder gets an engagement plan, found by the plan filter and a saved badge selection; deleting
        /// the plan keeps the mapped stakeholder, and its country counts as one with a map and without a plan.
        /// </summary>
        [Fact]
        public void EngagementPlan_OnMappedStakeholder()
        {
            using (var site = new TestSite())
            {
                int countryID = NewCountry(site, "Land");
                var maps = new[] { new { DisplayOrder = 1, FileOriginalName = "map.png" } };
                var badges = new[] { new { CategoryBadgeID = m_number } };
                // One map file and one badge, ID m_number, are saved with the stakeholder.
                int stakeholderID = (int)Ws(site, "StakeholderMappingSave", new { Stakeholder = new { CountryID = countryID, StakeholderTypeID = 1, StakeholderMaps = maps, StakeholderCategoryBadges = badges } })["StakeholderID"];
                // The plan is saved on the same stakeholder ID with Tools set; the plan filter
                // then returns that value.
                Ws(site, "EngagementPlanSave", new { Stakeholder = new { StakeholderID = stakeholderID, CountryID = countryID, StakeholderTypeID = 1, HasEngagementPlan = true, Tools = "Dossier" } });

                JToken plans = Act(site, "StakeholderGetByForeignKey", new { CountryID = countryID, IsFilterHasEngagementPlan = 1 });
                Assert.Equal("Dossier", (string)plans["List"].Single()["Tools"]);
                // Filtering by badge m_number under FilterID m_key, with IsFilterDirtyState set,
                // must return just this stakeholder.
                var byBadge = new { FilterID = m_key, FilterCategoryBadgeID = new[] { m_number }, IsFilterDirtyState = true };
                Assert.Equal(stakeholderID, (int)Act(site, "StakeholderGetByForeignKey", byBadge)["List"].Single()["StakeholderID"]);
                // After the plan is deleted, the stakeholder keeps its map and HasEngagementPlan
                // is false, so its country now counts as having a map and no plan.
                Ws(site, "EngagementPlanDelete", new { StakeholderID = stakeholderID });
                JToken stakeholder = Act(site, "StakeholderGetByPrimaryKey", new { ItemID = stakeholderID, DeepLoad = true });
                Assert.False((bool)stakeholder["HasEngagementPlan"]);
                Assert.Single(stakeholder["StakeholderMaps"]);
                Assert.Equal(new[] { "Land" + m_key }, CountryNames(site, IsFilterHasStakeholderMap: 1, IsFilterHasEngagementPlan: 0));
            }
        }

        /// <summary>A market access tool keeps the countries of its last save.</summary>
        [Fact]
        public void MarketAccessTool_Countries()
        {
            using (var site = new TestSite())
            {
                int first = NewCountry(site, "A"), second = NewCountry(site, "B");
                // The first save links country A; the returned tool, with its new ID, is saved
                // again with only B in its country list.
                JToken tool = Ws(site, "MarketAccessToolSave", new { MarketAccessTool = new { Name = "Tool" + m_key, TypeID = 1, MarketAccessToolCountries = new[] { new { CountryID = first } } } });
                tool["MarketAccessToolCountries"] = JArray.FromObject(new[] { new { CountryID = second } });
                Ws(site, "MarketAccessToolSave", new { MarketAccessTool = tool });

                JToken list = Ws(site, "MarketAccessToolGetByForeignKey", new { MarketAccessToolTypeID = 1, SortColumn = "None", SortAscending = true, PageSize = 0, PageNum = 0, DeepLoad = true });
                JToken saved = list["List"].Single(o => (string)o["Name"] == "Tool" + m_key);
                // Only B remains: the second save replaced the country list rather than adding to
                // it.
                Assert.Equal(second, (int)saved["MarketAccessToolCountries"].Single()["CountryID"]);
            }
        }

        /// <summary>Names of departments, currencies, countries and regions are unique.</summary>
        [Fact]
        public void Names_AreUnique()
        {
            using (var site = new TestSite())
            {
                // twice saves once through Ws, which must succeed, then sends the same arguments
                // through Call and returns the second reply's ErrorMessage.
                Func<string, object, string> twice = (method, args) => { Ws(site, method, args); return (string)site.Call("ws947.asmx/" + method, args)["ErrorMessage"]; };
                Assert.Contains("already exists", twice("DepartmentSave", new { Department = new { Name = "D" + m_key }, DeepSave = false }));
                Assert.Contains("already exists", twice("CurrencySave", new { Currency = new { Name = "C" + m_key }, DeepSave = false }));
                Assert.Contains("already exists", twice("CountrySave", new { Country = new { Name = "L" + m_key }, DeepSave = false }));
                Assert.Contains("already exists", twice("RegionSave", new { MethodRequest = Request, Region = new { Name = "R" + m_key }, DeepSave = false, IsInitDisplayOrder = true }));
            }
        }

        /// <summary>A currency or country that other rows refer to is not deleted; once free, it is.</summary>
        [Fact]
        public void Delete_RefusedWhileInUse()
        {
            using (var site = new TestSite())
            {
                int currencyID = (int)Ws(site, "CurrencySave", new { Currency = new { Name = "Cur" + m_key }, DeepSave = false })["CurrencyID"];
                int countryID = (int)Ws(site, "CountrySave", new { Country = new { Name = "Land" + m_key, CurrencyID = currencyID }, DeepSave = false })["CountryID"];
                // The currency is used by the country and the country by the customer, so the
                // deletes below run in reverse: customers, then country, then currency. Any other
                // order meets the "in use" error.
                Ws(site, "CustomerSave", new { Customer = new { Name = "Hospital" + m_key, CountryID = countryID }, DeepSave = false });

                Assert.Contains("in use", (string)site.Call("ws947.asmx/CurrencyDelete", new { CurrencyIDs = new[] { currencyID } })["ErrorMessage"]);
                Assert.Contains("in use", (string)site.Call("ws947.asmx/CountryDelete", new { CountryIDs = new[] { countryID } })["ErrorMessage"]);
                // The country's customers are listed and deleted by ID first, which frees the
                // country.
                Ws(site, "CustomerDelete", new { CustomerIDs = Ws(site, "CustomerGetByForeignKey", new { CountryID = countryID, IsFilterHasSubmission = -1, Search = (string)null, SortColumn = "Name", SortAscending = true, PageSize = 0, PageNum = 0 })["List"].Select(o => (int)o["CustomerID"]) });
                Ws(site, "CountryDelete", new { CountryIDs = new[] { countryID } });
                Ws(site, "CurrencyDelete", new { CurrencyIDs = new[] { currencyID } });
                // A deleted country loads as CountryID 0.
                Assert.Equal(0, (int)Ws(site, "CountryGetByPrimaryKey", new { CountryID = countryID, DeepLoad = false })["CountryID"]);
            }
        }

        /// <summary>Moving a department or product category up swaps its display order with the one before it.</summary>
        [Fact]
        public void DisplayOrder_MoveUpSwapsWithPrevious()
        {
            using (var site = new TestSite())
            {
                foreach (string entity in new[] { "Department", "ProductCategory" })
                {
                    // JObject is used because the entity name is the property key; A and B get
                    // adjacent display orders, m_number and m_number + 1.
                    JToken a = Ws(site, entity + "Save", new JObject { [entity] = JObject.FromObject(new { Name = "A" + m_key, DisplayOrder = m_number }), ["DeepSave"] = false });
                    JToken b = Ws(site, entity + "Save", new JObject { [entity] = JObject.FromObject(new { Name = "B" + m_key, DisplayOrder = m_number + 1 }), ["DeepSave"] = false });
                    // Moving B up, passing the saved B token, swaps its order with A.
                    Ws(site, entity + "SetDisplayOrder", new JObject { [entity] = b, ["IsMoveUp"] = true });
                    JToken list = Ws(site, entity + "GetByForeignKey", new { SortColumn = "DisplayOrder", SortAscending = true, PageSize = 0, PageNum = 0 })["List"];
                    // Only this test's rows, picked by key suffix, are compared, and B now comes
                    // before A.
                    Assert.Equal(new[] { "B" + m_key, "A" + m_key }, list.Where(o => ((string)o["Name"]).EndsWith(m_key)).Select(o => (string)o["Name"]));
                }
            }
        }

        /// <summary>
        /// One engagement plan per country and stakeholder type; a type the user names is created with its plan and
        /// removed with its last stakeholder.
        /// </summary>
        [Fact]
        public void EngagementPlan_OnePerCountryAndType()
        {
            using (var site = new TestSite())
            {
                int countryID = NewCountry(site, "Land");
                // StakeholderTypeID -1 with a name asks for a new stakeholder type of that name,
                // created along with the plan.
                var plan = new { StakeholderID = 0, CountryID = countryID, StakeholderTypeID = -1, StakeholderTypeIDName = "Type" + m_key, HasEngagementPlan = true };
                JToken saved = Ws(site, "EngagementPlanSave", new { Stakeholder = plan });
                Assert.Equal("Type" + m_key, (string)saved["StakeholderTypeIDName"]);
                // Saving the same plan again, same country and same new type name, is refused with
                // "same Country".
                JToken conflict = site.Call("ws947.asmx/EngagementPlanSave", new { Stakeholder = plan });
                Assert.Contains("same Country", (string)conflict["ErrorMessage"]);

                // Deleting the plan removes the type's last stakeholder, so the named type goes
                // too, while "Payer" stays listed.
                Ws(site, "EngagementPlanDelete", new { StakeholderID = (int)saved["StakeholderID"] });
                JToken types = Act(site, "StakeholderTypeGetByForeignKey", new { });
                Assert.DoesNotContain(types["List"], o => (string)o["Name"] == "Type" + m_key);
                Assert.Contains(types["List"], o => (string)o["Name"] == "Payer");
            }
        }

        /// <summary>Contact and profile-change emails go to the active administrators who receive requests.</summary>
        [Fact]
        public void RequestEmails_GoToActiveReceivers()
        {
            using (var site = new TestSite())
            {
                // User 1 is set to AccountStatusID 2, the value activation produced in
                // UserAccount_PendingThenActivated, and is then made a request receiver.
                Ws(site, "UserDetailSave", new { userDetail = new { UserID = 1, AccountStatusID = 2 } });
                Ws(site, "SetUserAdminRequestReceiver", new { UserID = 1 });
                // The receivers list then includes the administrator's email.
                Assert.Contains(Ws(site, "GetUserAdminRequestReceivers", null)["List"], o => (string)o["UserEmail"] == "admin@welravia.local");
                // Both mail methods return true once an active receiver is in place.
                Assert.True((bool)Ws(site, "ContactAdministratorEmail", new { UserMessage = "Hello", UploadFileName = (string)null, UploadOriginalFileName = (string)null }));
                Assert.True((bool)Ws(site, "ProfileChangeRequestEmail", new { ProfileChangeRequest = new { Title = new { CurrentValue = "Dr", NewValue = "Prof" }, Comments = "New title" } }));
            }
        }

        /// <summary>Rows that no web method writes (the registration requests an outside sign-up leaves).</summary>
        private class Rows<TEntity, TList, TCol> : CSCBase<Rows<TEntity, TList, TCol>, TEntity, TList, TCol>
            where TEntity : class, new()
            where TList : CEntityListBase<TEntity>, new()
            where TCol : struct
        {
            /// <summary>
            /// Saves one entity row through SaveBase of this CSCBase subclass and returns what
            /// SaveBase returns. The type arguments pick the entity, its list and its column enum,
            /// as in Rows&lt;CEUserRegistration947, …&gt;.
            /// </summary>
            public static TEntity Add(TEntity item)
            {
                return Instance().SaveBase(item, false);
            }
        }
    }
}
