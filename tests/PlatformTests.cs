/*
 * Drives the running site over HTTP the way its front end does. Each test opens one or more
 * TestSite sessions: the parameterless one, held as admin; a visitor built with null; a user
 * signed in by name; or the system account. It then calls wsGlobal, wsShell or file pages and
 * checks the JSON result's Data, ErrorType or ErrorMessage. The helpers make unique names, login
 * bodies and users, and find files of the served site folder from the test output directory. That
 * lets tests check mail pickup files, uploads, logs and exported images on disk. The lockout test
 * turns a site setting on and turns it off again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Base.Business.Entities;
using Base.Service.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>
    /// The platform core (issue 7): wsGlobal, wsShell and the controller dispatch wsGlobal.Action, called as the front end
    /// calls them; one test a job, then the rules they rest on (lockout, password reset, Action's checks and binding).
    /// </summary>
    [Trait("Project", "P10")]
    public class PlatformTests
    {
        /// <summary>
        /// Relative service path that every wsGlobal method name is appended to.
        /// </summary>
        private const string G = "WebService/global/wsGlobal.asmx/";
        /// <summary>
        /// Password given to every user that AddUser creates, so that tests can later sign those
        /// users in with it.
        /// </summary>
        private const string Password = "Secret#2026x";
        /// <summary>
        /// Empty paging request: page size and page number 0, sort column 0, ascending. Several
        /// list methods take it when no filter matters.
        /// </summary>
        private static readonly object Page = new { methodRequest = (object)null, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 };

        /// <summary>
        /// Makes a name unique across runs, so tests can share one database without clashing on
        /// unique names or usernames.
        /// </summary>
        private static string NewName(string prefix)
        {
            // The "N" format is 32 hex digits with no dashes. The first 10 are kept, so
            // NewName("u") gives an 11-character name such as "u" followed by 10 hex digits.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        private static object Login(string username, string password)
        {
            // Both persistence flags are off, so the sign-in lasts only as long as the session
            // cookie of the TestSite's client.
            return new { Username = username, Password = password, RememberMe = false, KeepMeLoggedIn = false };
        }

        /// <summary>A user of the role, made by the administrator (email: name@example.com); returns its id.</summary>
        private static int AddUser(TestSite admin, string name, int roleID)
        {
            // UserID 0 asks for a new user. The email is derived from the name, which is how
            // ForgotPassword finds the user's mail again.
            var user = new { UserID = 0, Username = name, Email = name + "@example.com", FirstName = "Test", LastName = "User", UserRoles = new[] { new { RoleID = roleID } } };
            // IsValidatePassword makes the save check the password and its confirmation, which
            // match here.
            var validation = new { IsValidatePassword = true, Password = Password, ConfirmPassword = Password };
            // DeepSave also stores the UserRoles list. The new id is read from Data.UserID of the
            // save result.
            return (int)admin.Call(G + "UserSave", new { User = user, ValidationSetting = validation, DeepSave = true })["Data"]["UserID"];
        }

        /// <summary>Signs in the seeded system account (role -1000, which no administrator may grant; named in the README).</summary>
        private static TestSite SystemUser()
        {
            return new TestSite("system", "System#2026");
        }

        /// <summary>A file of the site this test checkout serves.</summary>
        private static string SiteFile(string path)
        {
            // The site folder sits four directory levels above the test binaries. Every on-disk
            // check here resolves through this one path.
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../site", path));
        }

        /// <summary>The mails of the pickup folder written since the time, headers and all.</summary>
        private static string[] MailsSince(DateTime time)
        {
            // Only .eml files written at or after the time are kept. Their whole text is returned,
            // so tests can match the To and Subject header lines as well as the body.
            return Directory.GetFiles(SiteFile("App_Data/mail"), "*.eml").Where(f => File.GetLastWriteTime(f) >= time).Select(File.ReadAllText).ToArray();
        }

        [Fact]
        public void ForgotPassword_MailsResetCode_ResetOnce_LoginLogout_RequestAccessMailed()
        {
            // Starting one second early means a mail written right after the test starts is not
            // left out by timestamp rounding.
            DateTime start = DateTime.Now.AddSeconds(-1);
            using (var admin = new TestSite())
            using (var visitor = new TestSite(null))
            {
                string name = NewName("u");
                // The user is made with role 2 and then signs in only through the reset flow,
                // never through the password AddUser set.
                int id = AddUser(admin, name, 2);
                Assert.True((bool)visitor.Call(G + "EmailForgotPassword", new { Email = name + "@example.com" })["Data"]);
                Assert.Contains(MailsSince(start), m => m.Contains("To: " + name + "@example.com") && m.Contains("Subject: Reset Password Request"));
                // The reset code is not read from the mail. The administrator loads the user and
                // takes ResetCode from the record.
                string code = (string)admin.Call(G + "UserGetByPrimaryKey", new { UserID = id, DeepLoad = false })["Data"]["ResetCode"];
                var reset = new { UserID = id, ResetCode = code, Password = "NewPass#2027y", ConfirmPassword = "NewPass#2027y" };
                // A weak password is refused with a message about the password rules. The code
                // stays usable, so the valid reset after it still succeeds.
                Assert.Contains("Password must be", (string)visitor.Call(G + "UserResetPassword", new { UserID = id, ResetCode = code, Password = "weak", ConfirmPassword = "weak" })["ErrorMessage"]);
                // The same reset object is sent twice: the first call succeeds and the second
                // reports the code as invalid, so a code works once.
                Assert.True((bool)visitor.Call(G + "UserResetPassword", reset)["Data"]);
                Assert.Contains("invalid", (string)visitor.Call(G + "UserResetPassword", reset)["ErrorMessage"]);

                Assert.True((bool)visitor.Call(G + "LoginUser", Login(name, "NewPass#2027y")));
                // UserLoggedInID must equal the id AddUser returned, which shows the session
                // belongs to the reset user.
                Assert.Equal(id, (int)visitor.Call(G + "UserLoggedInID"));
                Assert.True((bool)visitor.Call(G + "UserSessionStatus")["IsLoggedIn"]);
                // Sets the remember-me cookies through the Action dispatcher, so the logout below
                // has a stored password cookie to replace.
                visitor.Call(G + "Action", new { c = "Framework", m = "SetSessionCookies", args = "{\"RememberMe\":true}" });
                // Posted through the raw HttpClient rather than Call, because the test needs the
                // response headers, which Call does not expose.
                HttpResponseMessage logout = visitor.Client.PostAsync(TestSite.Url + "/" + G + "LogoutUser", new StringContent("{}", System.Text.Encoding.UTF8, "application/json")).Result;
                // Of the Set-Cookie headers naming a "_Password_" cookie, the last one must be
                // HttpOnly, so the page's script cannot read it.
                Assert.Contains("HttpOnly", logout.Headers.GetValues("Set-Cookie").Last(c => c.Contains("_Password_")));
                Assert.False((bool)visitor.Call(G + "IsUserLoggedIn"));

                // Sent after logout, so the access request comes from a visitor who is not signed
                // in.
                visitor.Call(G + "EmailRequestAccess", new { reason = "new starter" });
                // The request mail must carry the Request Access subject and the administrator
                // address that the test looks for.
                Assert.Contains(MailsSince(start), m => m.Contains("Subject: Request Access") && m.Contains("admin@welravia.local"));
            }
        }

        [Fact]
        public void ShellLogin_SessionStateNamesTheUser()
        {
            using (var shell = new TestSite(null))
            {
                // A fresh visitor reports isLogged false before any sign-in through wsShell.
                Assert.False((bool)shell.Call("wsShell.asmx/SessionState")["isLogged"]);
                // wsShell has its own LoginUser, which here uses the seeded admin account with
                // RememberMe on.
                Assert.True((bool)shell.Call("wsShell.asmx/LoginUser", new { Username = "admin", Password = "Welravia#2026", RememberMe = true, KeepMeLoggedIn = false }));
                JToken state = shell.Call("wsShell.asmx/SessionState");
                Assert.Equal("admin", (string)state["username"]);
                Assert.True((bool)state["isAdminUser"]);
                // Only the end of the export URL is checked, so the host and path prefix may vary.
                Assert.EndsWith("/export.aspx", (string)shell.Call("wsShell.asmx/ExportURL"));
            }
        }

        [Fact]
        public void IntegratedLoginOff_NoWindowsIdentity_AdMappingKept()
        {
            using (var admin = new TestSite())
            {
                // With integrated login off, the Windows identity comes back as an empty string
                // and refreshing users from the directory updates none.
                Assert.Equal("", (string)admin.Call(G + "IntegratedLoginUserIdentity"));
                Assert.Equal(0, (int)admin.Call(G + "IntegratedLoginRefreshUsers"));
                int id = AddUser(admin, NewName("u"), 2);
                // An Active Directory mapping can still be saved for a user while integrated login
                // is off, and it is read back by the user's id.
                admin.Call(G + "UserActiveDirectorySave", new { UserActiveDirectory = new { UserID = id, Domain = "CORP", Username = "jdoe" }, DeepSave = false });
                Assert.Equal("jdoe", (string)admin.Call(G + "UserActiveDirectoryGetByPrimaryKey", new { UserID = id, DeepLoad = false })["Data"]["Username"]);
            }
        }

        [Fact]
        public void RoleDeleteAndReassign_MovesUsersToUserRole_DeletedUserNotListed()
        {
            using (var admin = new TestSite())
            {
                // The new role is inactive. It gets a unique name, and its id comes back in
                // Data.RoleID.
                int roleID = (int)admin.Call(G + "RoleSave", new { Role = new { Name = NewName("Editors"), IsActive = false }, DeepSave = false })["Data"]["RoleID"];
                string name = NewName("u");
                int id = AddUser(admin, name, roleID);
                // Deleting the role with reassignment must leave the user with role 2, which is
                // the role the next assertion expects.
                admin.Call(G + "RoleDeleteAndReAssign", new { RoleIDs = new[] { roleID } });
                // IsUserDeleted -1 puts no filter on deletion state, and RoleID 0 puts none on the
                // role. The user's single remaining link is the one checked.
                var userRoles = new { UserID = id, RoleID = 0, IsUserDeleted = -1, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 };
                Assert.Equal(2, (int)admin.Call(G + "UserRoleGetByForeignKey", userRoles)["Data"]["List"].Single()["RoleID"]);
                admin.Call(G + "UserDelete", new { UserIDs = new[] { id } });
                // IsDeleted 0 lists only users that are not deleted, so the user deleted just
                // before must not be counted.
                var users = new { IsDeleted = 0, Username = name, Email = (string)null, SortColumn = 0, SortAscending = true, PageSize = 10, PageNum = 1 };
                Assert.Equal(0, (int)admin.Call(G + "UserGetByForeignKey", users)["Data"]["NumItems"]);

                // A second role is emptied in another way: its only user is deleted, and then a
                // plain RoleDelete must succeed without reassignment.
                int freedRoleID = (int)admin.Call(G + "RoleSave", new { Role = new { Name = NewName("Reviewers"), IsActive = true }, DeepSave = false })["Data"]["RoleID"];
                admin.Call(G + "UserDelete", new { UserIDs = new[] { AddUser(admin, NewName("u"), freedRoleID) } });
                Assert.True((bool)admin.Call(G + "RoleDelete", new { RoleIDs = new[] { freedRoleID } })["Data"]);
                // The argument name UpdateMapppedUser is spelled as the service expects it. A
                // token that cannot be read is refused with this exact message.
                Assert.Equal("Invalid token specified.", (string)admin.Call(G + "UserPresentationBuilderDetailRefresh", new { Token = "x", User = (object)null, MappingUserID = "", UpdateMapppedUser = (object)null })["ErrorMessage"]);
            }
        }

        [Fact]
        public void AppInfo_ForAll_ConfigurationAndSessions_OnlyForTheSystemUser()
        {
            using (var admin = new TestSite())
            {
                Assert.Equal("Welravia", (string)admin.Call(G + "GetAppName"));
                Assert.True(Guid.TryParse((string)admin.Call(G + "NewGUID"), out _));
                Assert.True((bool)admin.Call(G + "ClearAppCache"));
                // The administrator gets ErrorType 60, permission refused, when listing
                // configuration; only the system user below gets the list.
                Assert.Equal(60, (int)admin.Call(G + "ConfigurationGetByForeignKey", Page)["ErrorType"]);
                // Places a temporary upload under user 1's FileUploads folder, where the cleanup
                // call looks for it by bare file name.
                string upload = SiteFile("App_Data/files/10/FileUploads/User/1/" + NewName("tmp") + ".txt");
                Directory.CreateDirectory(Path.GetDirectoryName(upload));
                File.WriteAllText(upload, "temporary");
                // Only the file name is sent. The server finds the folder itself, and the file
                // must be gone afterwards.
                admin.Call(G + "UserTempFileUploadCleanup", new { fileNames = new[] { Path.GetFileName(upload) } });
                Assert.False(File.Exists(upload));
                string name = NewName("u");
                AddUser(admin, name, 2);
                // The new user signs in with the shared test password, so that a session exists
                // for the system user to see in the active list.
                using (TestSite user = new TestSite(name, Password))
                using (TestSite system = SystemUser())
                {
                    Assert.Contains(system.Call(G + "ConfigurationGetByForeignKey", Page)["Data"]["List"], c => (string)c["Name"] == "AppVersion");
                    // The active session list must name the user while the user is signed in.
                    Assert.Contains(system.Call(G + "SessionActiveList", new { methodRequest = (object)null })["Data"], s => (string)s["Username"] == name);
                    user.Call(G + "LogoutUser");
                    // After the user logs out, that user's session must drop out of the list.
                    Assert.DoesNotContain(system.Call(G + "SessionActiveList", new { methodRequest = (object)null })["Data"], s => (string)s["Username"] == name);
                }
            }
        }

        [Fact]
        public void ClassificationPlatformRole_UniqueName_DefaultRequestRoleOfPlatform()
        {
            using (var admin = new TestSite())
            {
                // Uses the last seeded classification platform. Its ClassificationID and
                // PlatformID make up the role item.
                JToken cp = admin.Call(G + "ClassificationPlatformGetByForeignKey")["Data"]["List"].Last();
                // Item is sent as a JSON string rather than an object, as this save method takes
                // it.
                string item = JsonConvert.SerializeObject(new { ClassificationID = (int)cp["ClassificationID"], PlatformID = (int)cp["PlatformID"], Name = NewName("Reviewer") });
                var save = new { MethodRequest = (object)null, Item = item, DeepSave = false };
                // The same save object is sent twice. The first save succeeds and returns the
                // platform's id.
                Assert.Equal((int)cp["PlatformID"], (int)admin.Call(G + "ClassificationPlatformRoleSave", save)["Data"]["PlatformID"]);
                // The second save with the same name comes back with ErrorType 80 and no Data.
                Assert.Equal(80, (int)admin.Call(G + "ClassificationPlatformRoleSave", save)["ErrorType"]);
                // Role 2 becomes the platform's default request role, and reading it back by
                // PlatformID returns it.
                admin.Call(G + "PlatformDefaultRequestRoleSave", new { Item = new { PlatformID = (int)cp["PlatformID"], RoleID = 2 }, DeepSave = false });
                Assert.Equal(2, (int)admin.Call(G + "PlatformDefaultRequestRoleGetByPrimaryKey", new { PlatformID = (int)cp["PlatformID"] })["Data"]["RoleID"]);
                // Lists the components of classification platform 1. PlatformID 0 and
                // HasMultipleEditorGroups -1 leave those fields unfiltered, and an iDossier
                // component must be among them.
                var components = new { ClassificationPlatformID = 1, PlatformID = 0, HasMultipleEditorGroups = -1, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 };
                Assert.Contains(admin.Call(G + "ClassificationPlatformComponentGetByForeignKey", components)["Data"]["List"], c => (string)c["ComponentLabelName"] == "iDossier");
            }
        }

        [Fact]
        public void ValueMessageEditor_CriteriaJoinsAndLeavesEditorGroup()
        {
            using (var admin = new TestSite())
            {
                JToken cp = admin.Call(G + "ClassificationPlatformGetByForeignKey")["Data"]["List"].First();
                int componentID = (int)admin.Call(G + "ComponentGetByForeignKey")["Data"]["List"].First()["ComponentID"];
                // IsInitNotFound asks for the group of this platform and component even when none
                // is stored yet. The test needs an EditorGroupID either way.
                var find = new { MethodRequest = (object)null, SearchClassificationPlatformID = (int)cp["ID"], SearchComponentID = componentID, IsInitNotFound = true };
                int groupID = (int)admin.Call(G + "EditorGroupGetByPrimaryKey", find)["Data"]["EditorGroupID"];
                // The criteria is editable and deletable. Its save returns Data as a JSON string,
                // which is parsed on the next step for the new id.
                string criteria = (string)admin.Call(G + "EditorCriteriaSave", new { MethodRequest = (object)null, Item = JsonConvert.SerializeObject(new { Name = NewName("Efficacy"), IsEditable = true, CanDelete = true }) })["Data"];
                int criteriaID = (int)JObject.Parse(criteria)["EditorCriteriaID"];
                // Links the new criteria to the group, also sending the item as a JSON string.
                admin.Call(G + "EditorGroupCriteriaSave", new { MethodRequest = (object)null, Item = JsonConvert.SerializeObject(new { EditorGroupID = groupID, EditorCriteriaID = criteriaID }) });
                var list = new { MethodRequest = (object)null, EditorGroupID = groupID, EditorCriteriaID = criteriaID };
                // Filtering by both the group id and the criteria id must give exactly one link.
                JToken link = admin.Call(G + "EditorGroupCriteriaGetByForeignKey", list)["Data"]["List"].Single();
                // The link row is sent back unchanged as the delete item, so whatever key fields
                // the list returns identify it.
                admin.Call(G + "EditorGroupCriteriaDelete", new { MethodRequest = (object)null, Item = link.ToString() });
                Assert.Empty(admin.Call(G + "EditorGroupCriteriaGetByForeignKey", list)["Data"]["List"]);
            }
        }

        [Fact]
        public void ExternalPresentationVersion_ListedUnderItsPresentation()
        {
            using (var admin = new TestSite())
            {
                // A random presentation id of at least 1000 makes it very unlikely that another
                // version already sits under it, which the Single below relies on.
                int presentationID = new Random().Next(1000, int.MaxValue);
                int versionID = (int)admin.Call(G + "ExternalPresentationVersionSave", new { ExternalPresentationVersion = new { PresentationID = presentationID, Name = "v1" }, DeepSave = false })["Data"]["VersionID"];
                var versions = new { PresentationID = presentationID, IsPresentationActive = -1, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 };
                // IsPresentationActive -1 leaves activity unfiltered, so only the new version is
                // listed.
                Assert.Equal(versionID, (int)admin.Call(G + "ExternalPresentationVersionGetByForeignKey", versions)["Data"]["List"].Single()["VersionID"]);
            }
        }

        [Fact]
        public void ExternalTokensNeedUniqueNames_ChartSvgBecomesPngPlaceholder()
        {
            using (var admin = new TestSite())
            {
                string name = NewName("BRAND");
                // The token type is 1 and the name is unique. The first save returns the new
                // TokenID.
                int tokenID = (int)admin.Call(G + "ExternalTokenSave", new { ExternalTokenItem = new { TokenTypeID = 1, Name = name }, DeepSave = false })["Data"]["TokenID"];
                // A second token with the same type and name is refused with ErrorType 80.
                Assert.Equal(80, (int)admin.Call(G + "ExternalTokenSave", new { ExternalTokenItem = new { TokenTypeID = 1, Name = name }, DeepSave = false })["ErrorType"]);
                Assert.True((bool)admin.Call(G + "ExternalTokenDelete", new { Item = new { TokenID = tokenID } })["Data"]);
                // Only the system account is used for the chart export.
                using (TestSite system = SystemUser())
                {
                    string svg = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"200\" height=\"100\"><rect width=\"80\" height=\"60\" fill=\"red\"/></svg>";
                    // The dictionary key is the token name and the value is that chart's SVG
                    // markup. The result is keyed by the same names.
                    var charts = new Dictionary<string, string> { { name, svg } };
                    // Data maps each token name to the file written for it, as a path relative to
                    // the files/10 folder.
                    string file = (string)system.Call(G + "DossierPlaceholderImageExport", new { methodRequest = (object)null, lookupChartExport = charts })["Data"][name];
                    // The chart is stored under ExternalToken/Charts with the token name and a
                    // .png extension.
                    Assert.Equal("ExternalToken/Charts/" + name + ".png", file);
                    // The first four bytes must be the PNG file signature, so the SVG was rendered
                    // to a real PNG rather than copied.
                    Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(SiteFile("App_Data/files/10/" + file)).Take(4));
                }
            }
        }

        [Fact]
        public void ModuleSettings_SavedThenDeleted()
        {
            using (var admin = new TestSite())
            {
                // Module 4 is saved with the CMSSplash settings class, which the ModuleSettings
                // object is saved as.
                var module = new { ModuleID = 4, Name = "Splash", DisplayName = "Splash", ModuleSettingsClass = "Base.Business.Entities.ModuleSetting.CMSSplash" };
                admin.Call(G + "ModuleSave", new { Module = module, ModuleSettings = new { ForceWebFormSplashMode = true }, IsSaveSettings = true, DeepSave = false });
                // The settings are saved as JSON in ArgumentsJSON, and the flag must appear in it
                // set to true.
                Assert.Contains("\"ForceWebFormSplashMode\":true", (string)admin.Call(G + "ModuleGetByPrimaryKey", new { ModuleID = 4, DeepLoad = false })["Data"]["ArgumentsJSON"]);
                // ModelDeleteSetting takes a list of module ids and clears their settings.
                // Afterwards ArgumentsJSON reads back as null.
                admin.Call(G + "ModelDeleteSetting", new { ModuleIDs = new[] { 4 } });
                Assert.Null((string)admin.Call(G + "ModuleGetByPrimaryKey", new { ModuleID = 4, DeepLoad = false })["Data"]["ArgumentsJSON"]);
                Assert.Contains(admin.Call(G + "ModuleTypeGetByForeignKey", new { SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["Data"], t => (int)t["ModuleTypeID"] == 4);
            }
        }

        [Fact]
        public void OnlineModelScenarios_DefaultSharedThenDeleted()
        {
            using (var admin = new TestSite())
            {
                string modelID = NewName("M");
                // The new ScenarioID is read from the top of the result here, not from Data as
                // with most save methods.
                int scenarioID = (int)admin.Call(G + "SaveScenario", new { ModelScenario = new { ModelID = modelID, Name = "Base case", ShareTypeID = 100, IsDefault = true } })["ScenarioID"];
                // The scenario was saved with IsDefault, so it is the model's default scenario.
                Assert.Equal(scenarioID, (int)admin.Call(G + "GetDefaultModelScenario", new { ModelID = modelID })["ScenarioID"]);
                var shared = new { methodRequest = (object)null, ModelID = modelID, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 };
                // The model id is unique to this test, so the shared list must hold this one
                // scenario only.
                Assert.Equal(scenarioID, (int)admin.Call(G + "GetSharedModelScenarios", shared)["Data"]["List"].Single()["ScenarioID"]);
                Assert.True((bool)admin.Call(G + "DeleteScenario", new { ModelScenario = new { ScenarioID = scenarioID } }));
                // The share type map is keyed by id as a string, and key "100" must be present,
                // matching the ShareTypeID used above.
                Assert.NotNull(admin.Call(G + "GetAllShareTypes")["100"]);
                // After the delete, loading the scenario by key gives JSON null rather than an
                // error result.
                Assert.Equal(JTokenType.Null, admin.Call(G + "ModelScenarioGetByPrimaryKey", new { ScenarioID = scenarioID, DeepLoad = false }).Type);
                // Module 6 is given dynamic-content settings before the content and entity type
                // lists are read, and its settings are deleted at the end.
                var module = new { ModuleID = 6, Name = "OnlineModel", DisplayName = "Online model", ModuleSettingsClass = "Base.Business.Entities.ModuleSetting.CMSOnlineModel" };
                admin.Call(G + "ModuleSave", new { Module = module, ModuleSettings = new { ToggleDynamicContent = true }, IsSaveSettings = true, DeepSave = false });
                Assert.Contains(admin.Call(G + "ModelContentTypeGetByForeignKey", Page)["Data"]["List"], t => (string)t["Name"] == "Text");
                Assert.Contains(admin.Call(G + "ModelEntityTypeGetByForeignKey", Page)["Data"]["List"], t => (string)t["Name"] == "ModelScenario");
                admin.Call(G + "ModelDeleteSetting", new { ModuleIDs = new[] { 6 } });
            }
        }

        [Fact]
        public void Action_RoutesToControllerMethod_BindsArgumentsByName()
        {
            using (var admin = new TestSite())
            {
                JToken cp = admin.Call(G + "ClassificationPlatformGetByForeignKey")["Data"]["List"].Last();
                // Loads or sets up the groups of the first two components on the platform. The
                // count of at least two checked below rests on these calls.
                foreach (JToken component in admin.Call(G + "ComponentGetByForeignKey")["Data"]["List"].Take(2))
                {
                    admin.Call(G + "EditorGroupGetByPrimaryKey", new { MethodRequest = (object)null, SearchClassificationPlatformID = (int)cp["ID"], SearchComponentID = (int)component["ComponentID"], IsInitNotFound = true });
                }
                // Each call serialises the anonymous object into Action's args string. The
                // controller binds those properties to parameters by name, and Data comes back as
                // a JSON string that is parsed for its List.
                Func<object, JToken> groups = args => JObject.Parse((string)admin.Call(G + "Action", new { c = "PluginEditor", m = "EditorGroupGetByForeignKey", args = JsonConvert.SerializeObject(args) })["Data"])["List"];
                // With only ClassificationPlatformID bound, the ComponentID parameter is left
                // unset and the platform's groups of both components are listed.
                Assert.True(groups(new { ClassificationPlatformID = (int)cp["ID"] }).Count() >= 2);
                JToken one = groups(new { ClassificationPlatformID = (int)cp["ID"] }).First();
                // Adding ComponentID binds the second parameter by its name, and the list narrows
                // to the single group of that component.
                Assert.Equal((int)one["EditorGroupID"], (int)groups(new { ClassificationPlatformID = (int)cp["ID"], ComponentID = (int)one["ComponentID"] }).Single()["EditorGroupID"]);
            }
        }

        [Fact]
        public void SamlOffByDefault_ModulePathSignsNobodyIn_PasswordLoginAllowed()
        {
            using (var visitor = new TestSite(null))
            {
                // The SAML sign-in path returns 404 when SAML is not configured.
                Assert.Equal(HttpStatusCode.NotFound, visitor.Client.GetAsync(TestSite.Url + "/AuthServices/SignIn").Result.StatusCode);
                Assert.False((bool)visitor.Call(G + "IsUserLoggedIn"));
                // Password sign-in still works for the seeded admin on the same visitor session.
                Assert.True((bool)visitor.Call(G + "LoginUser", Login("admin", "Welravia#2026")));
            }
        }

        /// <summary>The client log lands in the application log, which the download page sends to signed-in users only.</summary>
        [Fact]
        public void ClientLogWritten_DownloadPageOnlyForSignedInUsers()
        {
            using (var admin = new TestSite())
            using (var visitor = new TestSite(null))
            {
                string marker = NewName("client error ");
                // Writes through wsShell's Log. The marker is unique, so it can be found in the
                // day's shared log.
                admin.Call("wsShell.asmx/Log", new { Message = marker, StackTrace = "at test" });
                // The log file is named after the current local date in yyyy-MM-dd form, and its
                // full path is passed as an escaped Path query value.
                string url = TestSite.Url + "/home/file.aspx?Path=" + Uri.EscapeDataString(SiteFile("App_Data/files/10/Application_Logs/" + DateTime.Now.ToString("yyyy-MM-dd") + "_log.txt"));
                Assert.Contains(marker, admin.Client.GetStringAsync(url).Result);
                HttpResponseMessage refused = visitor.Client.GetAsync(url).Result;
                // A visitor who is not signed in gets a 302 redirect, and the redirect body does
                // not hold the log text.
                Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
                Assert.DoesNotContain(marker, refused.Content.ReadAsStringAsync().Result);
                // The login page script sends the browser on to default.aspx when the check
                // returns true.
                Assert.Contains("if (r.d === true) { location.href = '../default.aspx'; }", visitor.Client.GetStringAsync(TestSite.Url + "/global/login.aspx").Result);
            }
        }

        [Fact]
        public void Translations_UnknownLanguageFallsBackToDefault()
        {
            using (var admin = new TestSite())
            {
                // Asks for the generated entity script with a language code that is expected to
                // have no translations.
                string entities = admin.Client.GetStringAsync(TestSite.Url + "/DYNAMIC_Entities.generated?lang=fr").Result;
                // The default LOGIN text must appear, which shows the script fell back to the
                // default language.
                Assert.Contains("LANG_TRANSLATIONS = { LOGIN : \"Sign in\"", entities);
            }
        }

        [Fact]
        public void Rule_FailedLogins_LockTheAccountAtTheMaximum_EvenForTheRightPassword()
        {
            using (var admin = new TestSite())
            using (var visitor = new TestSite(null))
            {
                var site = new { ModuleID = 2, Name = "Site", DisplayName = "Site", ModuleSettingsClass = "Base.Business.Entities.ModuleSetting.CMSSite" };
                // Module 2's CMSSite setting turns on login-failure history. The finally block
                // turns it off again so other tests can fail logins freely.
                admin.Call(G + "ModuleSave", new { Module = site, ModuleSettings = new { IsAccountHistoryLoginFailures = true }, IsSaveSettings = true, DeepSave = false });
                try
                {
                    string name = NewName("u");
                    AddUser(admin, name, 2);
                    // The loop runs for i = 1 to 4, giving four failed sign-ins that each return
                    // false without a lock message.
                    for (int i = 1; i < 5; i++)
                    {
                        Assert.False((bool)visitor.Call(G + "LoginUser", Login(name, "wrong")));
                    }
                    // The fifth wrong password returns a message saying the account has been
                    // locked.
                    Assert.Contains("has been locked", (string)visitor.Call(G + "LoginUser", Login(name, "wrong")));
                    // Once the account is locked, even the right password gets the locked message
                    // instead of signing in.
                    Assert.Contains("currently locked", (string)visitor.Call(G + "LoginUser", Login(name, Password)));
                }
                finally
                {
                    admin.Call(G + "ModuleSave", new { Module = site, ModuleSettings = new { IsAccountHistoryLoginFailures = false }, IsSaveSettings = true, DeepSave = false });
                }
            }
        }

        [Fact]
        public void Rule_Action_RefusesNonWebMethodsAndUnknownRoutes_SessionMethodsNeedSignIn()
        {
            using (var visitor = new TestSite(null))
            {
                // The route exists, but this controller method is not exposed to the web. Call
                // raises InvalidOperationException for that request, and likewise for an unknown
                // route below.
                Assert.Throws<InvalidOperationException>(() => visitor.Call(G + "Action", new { c = "Framework", m = "ReplaceFileContentTokens", args = "{}" }));
                Assert.Throws<InvalidOperationException>(() => visitor.Call(G + "Action", new { c = "NoSuchRoute", m = "SetSessionCookies" }));
                // A method that needs a signed-in session gives a visitor ErrorType 50.
                Assert.Equal(50, (int)visitor.Call(G + "Action", new { c = "PluginEditor", m = "ClaimGetByForeignKey", args = "{}" })["ErrorType"]);
                // SetSessionCookies gives ErrorType 0 even for a visitor, so not every Action
                // method needs a sign-in.
                Assert.Equal(0, (int)visitor.Call(G + "Action", new { c = "Framework", m = "SetSessionCookies", args = "{\"RememberMe\":true}" })["ErrorType"]);
            }
        }
    }

    /// <summary>The platform core where the 947 project handler takes part.</summary>
    [Trait("Project", "P947")]
    public class PlatformTests947
    {
        /// <summary>
        /// The same wsGlobal path as in PlatformTests, repeated for this class.
        /// </summary>
        private const string G = "WebService/global/wsGlobal.asmx/";

        /// <summary>A new iDossier group keeps the tabs, template blocks (under their tab) and criteria that the 947 plugin builds for it.</summary>
        [Fact]
        public void NewDossierGroup_SavesItsTabsTemplatesAndCriteria()
        {
            using (var admin = new TestSite())
            {
                // A GUID name keeps the new group from clashing with existing groups of
                // classification platform 1 and component 1.
                string item = JsonConvert.SerializeObject(new { ClassificationPlatformID = 1, ComponentID = 1, EditorGroupName = Guid.NewGuid().ToString("N") });
                int groupID = (int)admin.Call(G + "EditorGroupSave", new { MethodRequest = (object)null, Item = item, DeepSave = false })["Data"]["EditorGroupID"];
                // DeepLoad brings back the group's contents and criteria, which the assertions
                // below count.
                JToken group = admin.Call(G + "EditorGroupGetByPrimaryKey", new { MethodRequest = (object)null, EditorGroupID = groupID, DeepLoad = true })["Data"];
                JToken[] contents = group["EditorGroupContents"].ToArray();
                // Four distinct content ids must be above zero. Rows with id 0 or below are not
                // counted.
                Assert.Equal(4, contents.Select(c => (int)c["ContentID"]).Distinct().Count(c => c > 0));
                // A content that is its own parent is a tab, and exactly two tabs must exist.
                Assert.Equal(2, contents.Count(c => (int)c["ParentContentID"] == (int)c["ContentID"]));
                // Every content's parent must be one of the group's own contents, so each template
                // block hangs under one of the tabs.
                Assert.All(contents, c => Assert.Contains(contents, tab => (int)tab["ContentID"] == (int)c["ParentContentID"]));
                // Two criteria with stored ids above zero must be linked.
                Assert.Equal(2, group["EditorGroupCriterias"].Count(c => (int)c["EditorCriteriaID"] > 0));
            }
        }

        /// <summary>A download type's file is served from the site's file folder, and nothing outside it.</summary>
        [Fact]
        public void DownloadType_ServesItsFile_NothingOutsideTheFileFolder()
        {
            using (var admin = new TestSite())
            {
                string name = Guid.NewGuid().ToString("N") + ".mp4";
                // The video goes under files/947/Tutorials, where the TutorialVideo download type
                // serves its files from.
                string video = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../site/App_Data/files/947/Tutorials", name));
                Directory.CreateDirectory(Path.GetDirectoryName(video));
                File.WriteAllText(video, "tutorial");
                // The file is requested by download type and bare file name, and the response must
                // be exactly the written text.
                Assert.Equal("tutorial", admin.Client.GetStringAsync(TestSite.Url + "/home/file.aspx?DownloadTypeID=TutorialVideo&FN=" + name).Result);
                // A name that climbs out of the folder with ../ segments gets 404 instead of the
                // site's web.config.
                HttpResponseMessage outside = admin.Client.GetAsync(TestSite.Url + "/home/file.aspx?DownloadTypeID=TutorialVideo&FN=../../../../web.config").Result;
                Assert.Equal(HttpStatusCode.NotFound, outside.StatusCode);
            }
        }
    }
}
