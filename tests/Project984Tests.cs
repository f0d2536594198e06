/*
 * Tests the project-984 web service through TestSite sessions. Most tests save data through the
 * service or through a client-side singleton, read it back with GetByForeignKey or GetByPrimaryKey
 * calls, and assert on the returned JSON. Register runs the whole sign-up path: it enables
 * requests on user 1, registers from a second session built with null, takes the new mail from the
 * App_Data mail folder and replays its link to approve the user. Steps that read mail snapshot the
 * folder before the call that sends, so older files are ignored. Args adds the paging fields that
 * every list request carries.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Base.Business.Entities;
using Base.Service.Client;
using Newtonsoft.Json.Linq;
using Project984.Business.Entities;
using Project984.Service.Client;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>Project 984: payer types, hurdles and value messages, user payer types, registration and activation, the dossier export.</summary>
    [Trait("Project", "P984")]
    public class Project984Tests
    {
        /// <summary>
        /// The test asserts that registration succeeds with IsValidatePassword on, so a changed
        /// value must still pass the site's password rules; IsUserAccountActivation reuses it later
        /// to sign in as the new user.
        /// </summary>
        private const string Password = "Secret#2026x";
        /// <summary>
        /// Paging defaults that Args merges under each list filter; CountryGetByForeignKey also
        /// receives them on their own.
        /// </summary>
        private static readonly object Page = new { SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 };

        /// <summary>
        /// Starts from Page and merges the filter on top, so a key present in both takes the
        /// filter's value. For example, Args(new { HurdleID = 0 }) yields the four paging fields
        /// plus HurdleID.
        /// </summary>
        private static JObject Args(object args)
        {
            JObject retVal = JObject.FromObject(Page);
            retVal.Merge(JObject.FromObject(args));
            return retVal;
        }

        /// <summary>A new user signed in as the visitor registered and approved (the admin mails carry the link); returns the user id.</summary>
        private static int Register(string name)
        {
            string mail = Projects.AppData("mail");
            // Snapshot taken before registering, so Except below keeps only the mails this
            // registration sent.
            var before = Directory.GetFiles(mail).ToList();
            using (var admin = new TestSite())
            using (var visitor = new TestSite(null))
            {
                // IsReceiveRequests is turned on for user 1 before the registration, because the
                // approval link is read from the mails that the registration sends.
                admin.Data("ws984.asmx/UserDetailSave", new { userDetail = new { UserID = 1, AccountStatusID = 1, IsReceiveRequests = true } });
                Assert.True((bool)visitor.Data("ws984.asmx/RegisterNewUser", new
                {
                    User = new { UserID = 0, Username = name, FirstName = "Pat", LastName = "Doe", Email = name + "@example.com" },
                    ValidationSetting = new { IsValidatePassword = true, Password = Password, ConfirmPassword = Password }
                }));
                // Captures the RUID digits and the VC code made of hex digits and dashes;
                // (?:amp;)? accepts both a plain & and an HTML-escaped &amp; between them. First
                // throws when no new mail contains such a link, so the test fails at this line.
                Match link = Directory.GetFiles(mail).Except(before).Select(f => Regex.Match(Project895Tests.MailText(f), "RUID=(\\d+)&(?:amp;)?VC=([0-9a-f-]+)")).First(m => m.Success);
                int userID = int.Parse(link.Groups[1].Value);
                // The link's user id and code are sent back with both IsGrantAccess and
                // IsUserActivation set to 1.
                JToken processed = visitor.Data("ws984.asmx/ProcessRegistrationRequest", new { UserID = userID, VerificationCode = link.Groups[2].Value, adminEmail = "admin@welravia.local", IsGrantAccess = 1, IsUserActivation = 1 });
                Assert.True((bool)processed["Success"]);
                return userID;
            }
        }

        [Fact]
        public void HurdleValueMessages_AreListedByPayerType()
        {
            // A random id in 100000–899999 makes collisions with value messages from earlier runs
            // unlikely.
            int valueMessageID = new Random().Next(100000, 900000);
            // Saved directly through the client singleton rather than the web service, so it
            // exists before any hurdle refers to it.
            CSCValueMessage984.Instance().Save(null, new CEValueMessage984 { ValueMessageID = valueMessageID, Name = "Improves outcomes" });
            using (var site = new TestSite())
            {
                // DeepSave stores the hurdle's value-message links as well; the echoed hurdle must
                // carry exactly one.
                JToken hurdle = site.Data("ws984.asmx/HurdleSave", new { methodRequest = (object)null, Hurdle = new { HurdleID = 2, Name = "Budget impact", HurdleValueMessages = new[] { new { ValueMessageID = valueMessageID } } }, DeepSave = true });
                Assert.Single(hurdle["HurdleValueMessages"]);
                // Looks the message up from payer type 2 with HurdleID 0; Single requires exactly
                // one row, and that row carries the message's name as ValueMessageIDName.
                JToken regional = site.Data("ws984.asmx/HurdleValueMessageGetByForeignKey", Args(new { HurdleID = 0, ValueMessageID = valueMessageID, PayerTypeID = 2 }))["List"];
                Assert.Equal("Improves outcomes", (string)regional.Single()["ValueMessageIDName"]);
                // Single requires payer type 2 to list exactly one hurdle.
                JToken hurdles = site.Data("ws984.asmx/PayerTypeHurdleGetByForeignKey", Args(new { PayerTypeID = 2, HurdleID = 0 }))["List"];
                Assert.Equal("Budget impact", (string)hurdles.Single()["HurdleIDName"]);
            }
        }

        /// <summary>Regeneration keeps the value messages of the external subsections: one whose subsection is gone is removed (system user only).</summary>
        [Fact]
        public void GenerateValueMessages_RemovesMessagesWithoutSubsection()
        {
            int valueMessageID = new Random().Next(100000, 900000);
            CSCValueMessage984.Instance().Save(null, new CEValueMessage984 { ValueMessageID = valueMessageID, Name = "Orphan" });
            using (var admin = new TestSite())
            {
                // Call is used instead of Data because an ErrorMessage is expected here, and Data
                // would fail on it.
                Assert.Contains("not allowed", (string)admin.Call("ws984.asmx/GenerateValueMessages", new { methodRequest = (object)null })["ErrorMessage"]);
            }
            using (var system = new TestSite("system", "System#2026"))
            {
                // The result text must report at least one removal.
                Assert.Contains("REMOVED", (string)system.Data("ws984.asmx/GenerateValueMessages", new { methodRequest = (object)null }));
                // IsGenerated = -1 in the filter; the empty list shows that the orphan message
                // saved above is gone.
                Assert.Empty(system.Data("ws984.asmx/ValueMessageGetByForeignKey", Args(new { ValueMessageID = valueMessageID, IsGenerated = -1 }))["List"]);
            }
        }

        [Fact]
        public void UserPayerTypes_AreTheUsersOwnAndChangeTheKey()
        {
            using (var site = new TestSite())
            {
                // Read first so the test can show that later saves change the key.
                string key = (string)site.Data("ws984.asmx/UserPayerTypeModificationKeyByUser");
                // A payer type built on base type 1 with one hurdle; DeepSave stores the hurdle
                // link together with it.
                var custom = new { PayerTypeID = 0, BasePayerTypeID = 1, UserID = 1, Name = "My national", UserPayerTypeHurdles = new[] { new { HurdleID = 2 } } };
                site.Data("ws984.asmx/UserPayerTypeSave", new { UserPayerType = custom, DeepSave = true });
                // The lookup by base id with DeepLoad returns one object; Single requires that its
                // hurdle list holds only hurdle 2.
                JToken byBase = site.Data("ws984.asmx/UserPayerTypeGetByBasePayerTypeID", new { BasePayerTypeID = 1, DeepLoad = true });
                Assert.Equal(2, (int)byBase["UserPayerTypeHurdles"].Single()["HurdleID"]);

                JToken own = site.Data("ws984.asmx/UserPayerTypeSave", new { UserPayerType = new { PayerTypeID = 0, UserID = 1, Name = Projects.Unique("own") }, DeepSave = false });
                // A null BasePayerTypeID is sent as the filter; the list must include the payer
                // type just saved, and its ModificationKey must differ from the one read before
                // the saves.
                JToken list = site.Data("ws984.asmx/UserPayerTypeGetByForeignKey", Args(new { BasePayerTypeID = (int?)null }));
                Assert.Contains((int)own["PayerTypeID"], list["List"].Select(o => (int)o["PayerTypeID"]));
                Assert.NotEqual(key, (string)list["ModificationKey"]);

                using (var other = new TestSite("system", "System#2026"))
                {
                    // The system session tries to save the admin's payer type under another user,
                    // and the save is refused.
                    own["UserID"] = 2;
                    Assert.Contains("not allowed", (string)other.Call("ws984.asmx/UserPayerTypeSave", new { UserPayerType = own, DeepSave = false })["ErrorMessage"]);
                }
                // A delete whose UserID is not the session's own is refused; the next delete, with
                // UserID back at 1, goes through.
                own["UserID"] = 99;
                Assert.Contains("not allowed", (string)site.Call("ws984.asmx/UserPayerTypeDelete", new { UserPayerTypeList = new[] { own } })["ErrorMessage"]);
                own["UserID"] = 1;
                site.Call("ws984.asmx/UserPayerTypeDelete", new { UserPayerTypeList = new[] { own } });
                // A primary-key read of the deleted id returns an entity with PayerTypeID 0 rather
                // than an error.
                Assert.Equal(0, (int)site.Data("ws984.asmx/UserPayerTypeGetByPrimaryKey", new { PayerTypeID = (int)own["PayerTypeID"], DeepLoad = false })["PayerTypeID"]);
            }
        }

        [Fact]
        public void Registration_IsApprovedThroughTheAdminLinkAndReactivated()
        {
            string name = Projects.Unique("reg");
            int userID = Register(name);
            using (var admin = new TestSite())
            {
                // The account that Register approved reads AccountStatusID 1 from the admin side.
                Assert.Equal(1, (int)admin.Data("ws984.asmx/UserDetailGetByPrimaryKey", new { UserID = userID })["AccountStatusID"]);
                // Sets an old LastActivated, after which signing in with the password reports that
                // reactivation is needed.
                admin.Data("ws984.asmx/UserDetailSave", new { userDetail = new { UserID = userID, AccountStatusID = 1, LastActivated = new DateTime(2020, 1, 1) } });
                Assert.NotEmpty(admin.Data("ws984.asmx/CountryGetByForeignKey", Page)["List"]);
            }
            string mail = Projects.AppData("mail");
            // Snapshot taken before IsUserAccountActivation, so only the reactivation mail it
            // sends is searched.
            var before = Directory.GetFiles(mail).ToList();
            using (var visitor = new TestSite(null))
            {
                Assert.True((bool)visitor.Data("ws984.asmx/IsUserAccountActivation", new { Username = name, Password = Password }));
                // Same link pattern as in Register but with UID; the folder snapshot keeps the
                // registration mail out of the search.
                Match link = Directory.GetFiles(mail).Except(before).Select(f => Regex.Match(Project895Tests.MailText(f), "UID=(\\d+)&(?:amp;)?VC=([0-9a-f-]+)")).First(m => m.Success);
                Assert.True((bool)visitor.Data("ws984.asmx/ProcessAccountReactivation", new { UserID = int.Parse(link.Groups[1].Value), VerificationCode = link.Groups[2].Value }));
                // After the reactivation link is processed, the same sign-in no longer reports
                // that activation is needed.
                Assert.False((bool)visitor.Data("ws984.asmx/IsUserAccountActivation", new { Username = name, Password = Password }));
            }
        }

        [Fact]
        public void DossierExport_ListsSectionsAndStopsAtTheLicence()
        {
            using (var site = new TestSite())
            {
                // With a null SectionID the export section list must hold exactly two rows.
                Assert.Equal(2, site.Data("ws984.asmx/ExportExternalSectionGetByForeignKey", Args(new { SectionID = (int?)null }))["List"].Count());
                // The filter uses zeros, -1 and a wide date range; the test checks only that a
                // List comes back.
                JToken stats = site.Data("ws984.asmx/ExportHistoryAggregateGetByForeignKey", Args(new { UserID = 0, CountryID = 0, RoleID = 0, DateFrom = new DateTime(2000, 1, 1), DateTo = new DateTime(2100, 1, 1), IsUserDeleted = -1, DeepLoad = false }));
                Assert.NotNull(stats["List"]);
                // The export is posted with report type 10 instead of the helper's default.
                site.AssertExportStopsAtLicence(10);
            }
        }
    }
}
