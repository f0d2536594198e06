/*
 * Calls the plugin editor controller through wsGlobal's Action route, as the front end does.
 * Result returns the whole service reply, and Act also requires that no error message came back
 * and parses the JSON string in Data. The helpers make unique names, editor groups and KOLs. Each
 * test saves items through the controller, then lists, filters, deletes or checks permissions, and
 * reads back what was stored. The seeded platforms 1 and 2 differ in whether the administrator has
 * an editor role, which is what the permission checks depend on. One small class runs a few of the
 * same calls on a project that uses the base controller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>The plugin editor modules as the 947 front end calls them: wsGlobal.Action, route "PluginEditor".</summary>
    [Trait("Project", "P947")]
    public class PluginEditorTests
    {
        /// <summary>Classification-platforms of the seed: the administrator has an editor role on 1, none on 2.</summary>
        private const int PLATFORM_WITH_ROLE = 1, PLATFORM_WITHOUT_ROLE = 2, CLASSIFICATION = 2;

        /// <summary>
        /// Component ids: editor groups, home views and access checks are made for these
        /// components.
        /// </summary>
        private const int TOOLS = 7, DOSSIER = 1, EVIDENCE = 4, BEST_PRACTICE = 5;

        /// <summary>The whole service result of a controller method (ErrorType 60: permission refused).</summary>
        internal static JToken Result(TestSite site, string method, object args)
        {
            // The args object is serialised into one JSON string. The controller binds its
            // properties by name to the method's parameters.
            return site.Call("WebService/global/wsGlobal.asmx/Action", new { methodRequest = (object)null, c = "PluginEditor", m = method, args = JsonConvert.SerializeObject(args) });
        }

        /// <summary>The data that a controller method returns; fails on an error result.</summary>
        internal static JToken Act(TestSite site, string method, object args)
        {
            JToken result = Result(site, method, args);
            // The whole call fails on any error message, so Act is only for calls expected to
            // succeed. Refusals are checked through Result.
            Assert.Null((string)result["ErrorMessage"]);
            // Data holds a JSON string rather than an object, so it is parsed again before use.
            return JToken.Parse((string)result["Data"]);
        }

        private static string Json(object item)
        {
            return JsonConvert.SerializeObject(item);
        }

        private static string Unique(string name)
        {
            // Adds a space and the first 8 hex digits of a GUID. For example, Unique("Group")
            // gives "Group " followed by 8 hex digits.
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>A new editor group of the component on the classification-platform.</summary>
        private static int EditorGroup(TestSite site, int classificationPlatformID, int componentID)
        {
            // Calls wsGlobal's EditorGroupSave directly rather than through Action. Item is still
            // a JSON string, and the name is unique.
            JToken result = site.Call("WebService/global/wsGlobal.asmx/EditorGroupSave", new { MethodRequest = (object)null, DeepSave = false,
                Item = Json(new { ClassificationPlatformID = classificationPlatformID, ComponentID = componentID, EditorGroupName = Unique("Group") }) });
            return (int)result["Data"]["EditorGroupID"];
        }

        /// <summary>
        /// The organization is set to the same text as the name, which lets tests search or filter
        /// by either.
        /// </summary>
        private static int Kol(TestSite site, string name, bool hasDevelopmentPlan = false)
        {
            return (int)Act(site, "KeyOpinionLeaderSave", new { Item = Json(new { Name = name, Organization = name, HasDevelopmentPlan = hasDevelopmentPlan }) })["KeyOpinionLeaderID"];
        }

        [Fact]
        public void KolIsSavedListedAndSummarised()
        {
            using (var site = new TestSite())
            {
                // Both values are unique, so each lookup below can expect exactly one match.
                string name = Unique("Dr Ann Lee"), organization = Unique("Charite");
                int id = (int)Act(site, "KeyOpinionLeaderSave", new { Item = Json(new { Name = name, Organization = organization }) })["KeyOpinionLeaderID"];

                Assert.Equal(id, (int)Act(site, "KeyOpinionLeaderGetByForeignKey", new { Search = name })["List"].Single()["KeyOpinionLeaderID"]);
                Assert.Equal(name, (string)Act(site, "KeyOpinionLeaderGetByPrimaryKey", new { KeyOpinionLeaderID = id, DeepLoad = true })["Name"]);
                // The KOL summary view lists the KOL by EntityID when searched by name.
                Assert.Equal(id, (int)Act(site, "KOL_EntitySummaryView", new { ViewType = "KOL", Search = name })["List"].Single()["EntityID"]);
                // The organization filter options of the "kol" group must offer the new
                // organization as a Text entry.
                Assert.Contains(Act(site, "GetFilterGroupEntityDataKOL", new { EntityType = "Organization", GroupID = "kol" })["List"], o => (string)o["Text"] == organization);
            }
        }

        [Fact]
        public void EventAndActivityAreLinkedToTheKol()
        {
            using (var site = new TestSite())
            {
                int kol = Kol(site, Unique("Dr Event"));
                string eventName = Unique("Congress");
                // The same link array is used for both the event and the activity, so both are
                // tied to the one KOL.
                var link = new[] { new { KeyOpinionLeaderID = kol } };
                var venue = new { AddressLine1 = "Messe Sud 1", City = "Berlin", StateProvince = "BE" };
                // DeepSave also stores the KOL links and the venue Detail. The event's year is the
                // one the calendar view is filtered by below.
                int eventID = (int)Act(site, "EventSave", new { DeepSave = true, Item = Json(new { Name = eventName, EventDate = "2031-03-01T00:00:00", KeyOpinionLeaders = link, Detail = venue }) })["EventID"];
                Act(site, "ActivitySave", new { DeepSave = true, Item = Json(new { Name = Unique("Advisory board"), KeyOpinionLeaders = link }) });

                Assert.Single(Act(site, "KeyOpinionLeaderEventGetByForeignKey", new { KeyOpinionLeaderID = kol })["List"]);
                Assert.Single(Act(site, "KeyOpinionLeaderActivityGetByForeignKey", new { KeyOpinionLeaderID = kol })["List"]);
                // The calendar view for the event's year is searched for this test's event by its
                // unique name.
                JToken entry = Act(site, "KOL_CalendarView", new { ViewType = "Event", FilterYear = 2031 })["List"].Single(o => (string)o["Name"] == eventName);
                // The address, city and state of the venue are returned as separate fields and
                // joined here.
                Assert.Equal("Messe Sud 1 Berlin BE", entry["Address"] + " " + entry["City"] + " " + entry["StateProvince"]);
                // IsLoadSummaryFields makes the loaded event carry a summary list of its KOLs,
                // which must hold only this one.
                Assert.Equal(kol, (int)Act(site, "EventGetByPrimaryKey", new { EventID = eventID, DeepLoad = true, ExtendedFilters = new { IsLoadSummaryFields = 1 } })["SummaryKeyOpinionLeaderList"].Single()["EntityID"]);

                Act(site, "EventDelete", new { Item = Json(new { EventID = eventID }) });
                // Deleting the event also removes its KOL link, so the KOL's event list is empty
                // afterwards.
                Assert.Empty(Act(site, "KeyOpinionLeaderEventGetByForeignKey", new { KeyOpinionLeaderID = kol })["List"]);
            }
        }

        [Fact]
        public void KolIsRatedAndCommented()
        {
            using (var site = new TestSite())
            {
                int kol = Kol(site, Unique("Dr Rated"));
                // The attributes object is passed both to set the rating and to read its
                // breakdown, so both calls use the same rating type.
                var expertise = new { KeyOpinionLeaderID = kol, Attributes = new JObject { ["data-key-opinion-leader-type-id"] = 1 } };
                // Gives a rating of 4 on a scale of 5 levels for the attribute's rating type.
                Act(site, "KOL_UserRatingSetRating", new { expertise.KeyOpinionLeaderID, expertise.Attributes, Rating = 4, Levels = 5 });
                Act(site, "KeyOpinionLeaderCommentCurrentUserSave", new { Item = Json(new { KeyOpinionLeaderID = kol, Comment = "Clear speaker" }) });

                // Among the KOL's ratings, the one titled Scientific expertise must exist exactly
                // once.
                JToken rating = Act(site, "KOL_UserRatings", new { KeyOpinionLeaderID = kol }).Single(o => (string)o["Title"] == "Scientific expertise");
                // The breakdown has one level entry, 4, since only the current user has rated this
                // KOL.
                Assert.Equal(4, (int)Act(site, "KOL_UserRatingBreakdown", expertise).Single()["Level"]);
                Assert.NotNull(rating);
                Assert.Equal("Clear speaker", (string)Act(site, "KeyOpinionLeaderCommentGetByForeignKey", new { KeyOpinionLeaderID = kol })["List"].Single()["Comment"]);
            }
        }

        [Fact]
        public void RepositoryDocumentIsFoundByMd5AndOwned()
        {
            using (var site = new TestSite())
            {
                // A GUID in "N" form is 32 hex digits, the length of an MD5 hex digest, and unique
                // per run, so it serves as the document's MD5.
                string md5 = Guid.NewGuid().ToString("N");
                int id = (int)Act(site, "RepositoryResourceSave", new { Item = Json(new { Name = "HTA dossier", title = "HTA dossier", FileName = md5 + ".pdf", ExternalMD5 = md5, DocumentTypeID = 1 }) })["ResourceID"];
                // Toggling once marks the resource as a favourite of the current user, which the
                // IsUserFavorite filter relies on.
                Act(site, "RepositoryResourceUserFavoriteToggle", new { ResourceID = id });

                Assert.Equal(id, (int)Act(site, "RepositoryResourceSearchFileMD5", new { SearchExternalMD5 = md5 })["List"].Single()["ResourceID"]);
                Assert.True((bool)Act(site, "RepositoryResourceIsOwner", new { ResourceID = id }));
                Assert.Contains(Act(site, "RepositoryResourceUserViewList", new { IsUserFavorite = 1 })["List"], o => (int)o["ResourceID"] == id);
                // The first 12 characters of the MD5 are searched. They also start the file name,
                // and the search must find only this resource.
                Assert.Equal(id, (int)Act(site, "RepositoryResourceUserViewList", new { Search = md5.Substring(0, 12) })["List"].Single()["ResourceID"]);

                int kol = Kol(site, Unique("Dr Author"));
                // The deep save links the resource to the KOL, so the plain delete below finds it
                // still in use.
                Act(site, "KeyOpinionLeaderSave", new { DeepSave = true, Item = Json(new { KeyOpinionLeaderID = kol, Name = "Dr Author", Resources = new[] { new { ResourceID = id } } }) });
                string item = Json(new { ResourceID = id });
                // Without IsForceDelete the delete does not go through while the resource is in
                // use, and reports that a forced delete is possible.
                Assert.True((bool)Act(site, "RepositoryResourceDelete", new { Item = item })["CanForceDelete"]);
                // The forced delete succeeds and also removes the KOL's link to the resource.
                Assert.True((bool)Act(site, "RepositoryResourceDelete", new { Item = item, IsForceDelete = true })["Success"]);
                Assert.Empty(Act(site, "RepositoryResourceKeyOpinionLeaderGetByForeignKey", new { KeyOpinionLeaderID = kol })["List"]);
            }
        }

        [Fact]
        public void ResourceCategoryHoldsItsResource()
        {
            using (var site = new TestSite())
            {
                int group = EditorGroup(site, PLATFORM_WITH_ROLE, TOOLS);
                // _EditorGroupID names the group whose platform role decides permission. The group
                // is on the platform where the administrator has a role.
                int category = (int)Act(site, "EditorResourceCategorySave", new { _EditorGroupID = group, Item = Json(new { CategoryCode = "HTA", Name = Unique("HTA tools") }) })["CategoryID"];
                string name = Unique("Budget impact template");
                int resource = (int)Act(site, "EditorResourceSave", new { _EditorGroupID = group, Item = Json(new { CategoryID = category, Name = name }) })["ResourceID"];
                // Links the resource to the category as a file entry of that category.
                Act(site, "EditorResourceCategoryFileSave", new { _EditorGroupID = group, Item = Json(new { CategoryID = category, ResourceID = resource }) });

                // DeepLoad returns the category with its Files, and the linked resource must be
                // its only file.
                Assert.Equal(resource, (int)Act(site, "EditorResourceCategoryGetByPrimaryKey", new { _EditorGroupID = group, CategoryID = category, DeepLoad = true })["Files"].Single()["ResourceID"]);
                Assert.Equal(name, (string)Act(site, "EditorResourceGetByForeignKey", new { _EditorGroupID = group, FilterCategoryID = category })["List"].Single()["Name"]);
                // The admin resource-category component list must hold only the TOOLS component.
                Assert.Equal(TOOLS, (int)Act(site, "ComponentListResourceCategoryAdmin", new { })["List"].Single()["ComponentID"]);
            }
        }

        [Fact]
        public void SituationCarriesItsRationale()
        {
            using (var site = new TestSite())
            {
                int group = EditorGroup(site, PLATFORM_WITH_ROLE, BEST_PRACTICE);
                string situation = Unique("Payer asks for real-world evidence");
                // The situation belongs to classification 2, the one the rationale is saved under
                // next.
                int id = (int)Act(site, "EditorSituationSave", new { _EditorGroupID = group, Item = Json(new { Name = situation, ClassificationID = CLASSIFICATION }) })["SituationID"];
                // IsSaveReferenceList also stores the nested RationaleItem as a rationale of the
                // situation.
                Act(site, "EditorSituationRationaleSave", new { _EditorGroupID = group, IsSaveReferenceList = true,
                    Item = Json(new { SituationID = id, ClassificationID = CLASSIFICATION, RationaleItem = new { Name = "Offer registry data", ClassificationID = CLASSIFICATION } }) });
                // The same save under classification 1 comes back with ErrorType 60.
                Assert.Equal(60, (int)Result(site, "EditorSituationRationaleSave", new { _EditorGroupID = group, Item = Json(new { SituationID = id, ClassificationID = 1 }) })["ErrorType"]);

                JToken saved = Act(site, "EditorSituationGetByForeignKey", new { _EditorGroupID = group, SituationID = id, DeepLoad = true })["List"].Single();
                Assert.Equal(situation, (string)saved["Name"]);
                Assert.Equal("Offer registry data", (string)saved["RationaleList"].Single()["Name"]);

                // Uses the first scenario category of the BEST_PRACTICE component and that
                // category's first scenario group.
                int category = (int)Act(site, "EditorScenarioCategoryGetByForeignKey", new { _EditorGroupID = group, ReferenceComponentID = BEST_PRACTICE })["List"].First()["CategoryID"];
                int scenario = (int)Act(site, "EditorScenarioGroupGetByForeignKey", new { _EditorGroupID = group, CategoryID = category })["List"].First()["GroupID"];
                // Stores HTML for the scenario group under the editor group, and reading it back
                // by classification and scenario group returns it unchanged.
                Act(site, "EditorScenarioGroupContentSave", new { _EditorGroupID = group, Item = Json(new { ClassificationID = CLASSIFICATION, ScenarioGroupID = scenario, EditorGroupID = group, ContentHTML = "<p>QALY</p>" }) });
                Assert.Equal("<p>QALY</p>", (string)Act(site, "EditorScenarioGroupContentGetByForeignKey", new { _EditorGroupID = group, ClassificationID = CLASSIFICATION, ScenarioGroupID = scenario })["List"].Single()["ContentHTML"]);
            }
        }

        [Fact]
        public void ClaimIsListedInItsDossierGroup()
        {
            using (var site = new TestSite())
            {
                int group = EditorGroup(site, PLATFORM_WITH_ROLE, DOSSIER);
                // The claim type is looked up by its name, Clinical, rather than by a fixed id.
                int type = (int)Act(site, "ClaimTypeGetByForeignKey", new { })["List"].First(o => (string)o["Name"] == "Clinical")["ClaimTypeID"];
                string name = Unique("Shortens hospital stay"), global = Unique("Cuts costs everywhere");
                Act(site, "ClaimSave", new { _EditorGroupID = group, Item = Json(new { Name = name, ClaimTypeID = type, EditorGroupID = group }) });
                // DeepSave also stores Detail, which marks this second claim as global.
                Act(site, "ClaimSave", new { _EditorGroupID = group, DeepSave = true, Item = Json(new { Name = global, ClaimTypeID = type, EditorGroupID = group, Detail = new { IsGlobal = true } }) });

                // Unfiltered, the group lists both claims.
                Assert.Equal(2, Act(site, "ClaimGetByForeignKey", new { _EditorGroupID = group })["List"].Count());
                // The country filter value "_global" keeps only the claim marked global.
                Assert.Equal(global, (string)Act(site, "ClaimGetByForeignKey", new { _EditorGroupID = group, Filters = new { country = new[] { "_global" } } })["List"].Single()["Name"]);
            }
        }

        [Fact]
        public void StudyCountsInItsHomeViewGroup()
        {
            using (var site = new TestSite())
            {
                int group = EditorGroup(site, PLATFORM_WITH_ROLE, EVIDENCE);
                string name = Unique("Registry study");
                // Classification and component of the evidence home view, reused by the summary,
                // V2 list and delete calls.
                var home = new { ClassificationID = CLASSIFICATION, ComponentID = EVIDENCE };
                // Reads the In progress count before saving, so the later check compares against
                // it and not a fixed number.
                int before = (int)Act(site, "StudyHomeViewGroupSummaries", home)["List"].Single(o => (string)o["GroupName"] == "In progress")["NumItems"];
                // DeepSave stores the platform link and Detail. The progress and author values
                // decide the study's home view group and name fields.
                Act(site, "StudySave", new { _EditorGroupID = group, DeepSave = true, Item = Json(new { Name = name, EditorGroupID = group, EndDate = "2032-06-30T00:00:00",
                    StudyPlatforms = new[] { new { PlatformID = 1 } }, Detail = new { EvidenceMilestoneProgressID = 2, AuthorInvestigatorLastName = "Meyer" } }) });

                Assert.Contains(Act(site, "StudyGetByForeignKey", new { _EditorGroupID = group })["List"], o => (string)o["Name"] == name);
                // The V2 list is filtered by classification, component and a search on the unique
                // name, and must hold exactly this study.
                JToken study = Act(site, "StudyGetByForeignKeyV2", new { home.ClassificationID, home.ComponentID, ExtendedFilters = new { Search = name } })["List"].Single();
                // The list returns display strings for the progress and author, and both are
                // checked together here.
                Assert.Equal("In progress Meyer", study["EvidenceMilestoneProgressStr"] + " " + study["AuthorInvestigatorLastNameStr"]);
                // The study is linked to platform 1 only, so filtering by platform 2 gives an
                // empty list.
                Assert.Empty(Act(site, "StudyGetByForeignKeyV2", new { home.ClassificationID, home.ComponentID, ExtendedFilters = new { Search = name, PlatformID = 2 } })["List"]);
                Assert.Equal(1, (int)Act(site, "StudyGetDefaultCurrentUser", new { })["UserID"]);
                // Saving the study raises the In progress count by exactly one.
                Assert.Equal(before + 1, (int)Act(site, "StudyHomeViewGroupSummaries", home)["List"].Single(o => (string)o["GroupName"] == "In progress")["NumItems"]);
                // The detail list of home view group 2 shows the year of the study's end date as
                // PublicationDateStr.
                Assert.Equal("2032", (string)Act(site, "StudyHomeViewGroupDetailList", new { GroupID = 2, home.ClassificationID, home.ComponentID })["List"].Single(o => (string)o["Name"] == name)["PublicationDateStr"]);

                // This study is linked only to the platform where the administrator has no editor
                // role.
                int other = (int)Act(site, "StudySave", new { _EditorGroupID = group, DeepSave = true, Item = Json(new { Name = Unique("Other platform study"), EditorGroupID = group, StudyPlatforms = new[] { new { PlatformID = PLATFORM_WITHOUT_ROLE } } }) })["StudyID"];
                // Deleting it through the home view is refused with ErrorType 60.
                Assert.Equal(60, (int)Result(site, "StudyDeleteV2", new { home.ClassificationID, home.ComponentID, Item = Json(new { StudyID = other }) })["ErrorType"]);
                // The first study is on platform 1, so its delete succeeds and it drops out of the
                // group's list.
                Act(site, "StudyDeleteV2", new { home.ClassificationID, home.ComponentID, Item = Json(new { StudyID = (int)study["StudyID"] }) });
                Assert.DoesNotContain(Act(site, "StudyGetByForeignKey", new { _EditorGroupID = group })["List"], o => (string)o["Name"] == name);
            }
        }

        [Fact]
        public void AnnouncementIsEmailedToTheUsers()
        {
            using (var site = new TestSite())
            {
                string name = Unique("New HTA guidance");
                // IsEmailUpdate asks the save to mail the announcement to users.
                int id = (int)Act(site, "EditorAnnouncementSave", new { Item = Json(new { Name = name, ClassificationPlatformID = PLATFORM_WITH_ROLE }), IsEmailUpdate = true })["AnnouncementID"];
                // ClassificationPlatformID and ComponentID 0 leave the list unfiltered by them,
                // and the search narrows it to this announcement.
                var list = new { EntityType = "announcement", ClassificationPlatformID = 0, ComponentID = 0, ExtendedFilters = new { Search = name } };
                Assert.Single(Act(site, "NotificationUserList", list)["List"]);
                // Dismissing the list item for the current user removes it from that user's
                // notification list.
                Act(site, "NotificationDataItemAction", new { list.EntityType, ClassificationPlatformID = PLATFORM_WITH_ROLE, list.ComponentID, ItemID = id, Action = "list_item_dismiss", Item = (string)null });
                Assert.Empty(Act(site, "NotificationUserList", list)["List"]);

                // a project announcement whose details hold braces is emailed too
                Act(site, "NotificationDataItemAction", new { EntityType = "project_announcement", ClassificationPlatformID = 0, ComponentID = 0, ItemID = 0, Action = "add_new",
                    Item = Json(new { Name = name, Details = "Budget {2025} " + name }), ExtendedFilters = new { ConfirmationResult = "save_email" } });

                string mail = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../site/App_Data/mail"));
                // Keeps the mails to the administrator with the given subject. The body starts
                // after the first blank line, the header/body separator, and is base64-decoded as
                // UTF-8.
                Func<string, IEnumerable<string>> bodies = subject => Directory.GetFiles(mail, "*.eml").Select(File.ReadAllText).Where(o => o.Contains("To: admin@welravia.local") && o.Contains("Subject: " + subject))
                    .Select(o => Encoding.UTF8.GetString(Convert.FromBase64String(o.Substring(o.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4))));
                // The announcement saved with IsEmailUpdate must have reached the administrator
                // with its name in the body.
                Assert.Contains(bodies("New Announcement"), o => o.Contains(name));
                // The braces of the details text must come through unchanged in the body.
                Assert.Contains(bodies("New General Announcement"), o => o.Contains("Budget {2025} " + name));
            }
        }

        [Fact]
        public void UserHasComponentAccessOnlyThroughAPlatformRole()
        {
            using (var site = new TestSite())
            {
                // Access to the TOOLS component comes from the administrator's role on platform 1.
                Assert.True((bool)Act(site, "UserHasClassificationPlatformComponentAccess", new { ComponentID = TOOLS, ClassificationPlatformID = PLATFORM_WITH_ROLE }));
                // Component 6 on the same platform gives false, so a role on the platform alone
                // does not grant every component.
                Assert.False((bool)Act(site, "UserHasClassificationPlatformComponentAccess", new { ComponentID = 6, ClassificationPlatformID = PLATFORM_WITH_ROLE }));
                // The administrator is user 1, and the platform roles listed for that user include
                // classification 2.
                Assert.Contains(Act(site, "UserClassificationPlatformRoleGetByForeignKey", new { UserID = 1 })["List"], o => (int)o["ClassificationID"] == CLASSIFICATION);
            }
        }

        [Fact]
        public void ComponentSettingAndTempFilterAreKeptPerUser()
        {
            using (var site = new TestSite())
            {
                // The JSON text is stored under the classification, component and setting name for
                // the current user, and read back unchanged.
                Act(site, "SetUserClassificationComponentSetting", new { ClassificationID = CLASSIFICATION, ComponentID = EVIDENCE, Name = "ListView", JSON = "{\"SortColumn\":3}" });
                Assert.Equal("{\"SortColumn\":3}", (string)Act(site, "UserClassificationComponentSetting", new { ClassificationID = CLASSIFICATION, ComponentID = EVIDENCE, Name = "ListView" })["JSON"]);

                // A GUID names the temporary filter, so its values cannot clash with those of
                // other runs.
                string filter = Guid.NewGuid().ToString("N");
                int kol = Kol(site, Unique("Dr Filtered"));
                // Stores one numeric filter value, the KOL's id, under the filter for entity type
                // 1.
                Act(site, "SetEditorTempUserFilterValues", new { FilterID = filter, EntityTypeID = 1, List = new[] { new { ItemID = 1, FilterValueNumeric = kol } } });
                // Listing with that FilterID returns only the KOL whose id was stored.
                Assert.Equal(kol, (int)Act(site, "KeyOpinionLeaderGetByForeignKey", new { FilterID = filter })["List"].Single()["KeyOpinionLeaderID"]);
                // Cleanup of the temporary filter values reports true.
                Assert.True((bool)Act(site, "EditorTempUserFilterCleanup", new { FilterID = filter }));
            }
        }

        [Fact]
        public void ContentIsToggledIntoAndOutOfTheExportBasket()
        {
            using (var site = new TestSite())
            {
                int group = EditorGroup(site, PLATFORM_WITH_ROLE, DOSSIER);
                // Adds content 3 of the group to the user's export basket. The returned Value is
                // the stored row, used for removal below.
                JToken added = Act(site, "UserContentExportToggle", new { IsAdd = true, Item = Json(new { ClassificationPlatformID = PLATFORM_WITH_ROLE, EditorGroupID = group, ContentID = 3 }) })["Value"];
                Assert.Single(Act(site, "UserContentGetByForeignKey", new { ClassificationPlatformID = PLATFORM_WITH_ROLE, EditorGroupID = group })["List"]);

                // Sending the stored row back with IsAdd false removes it, leaving the basket for
                // the group empty.
                Act(site, "UserContentExportToggle", new { IsAdd = false, Item = added.ToString() });
                Assert.Empty(Act(site, "UserContentGetByForeignKey", new { ClassificationPlatformID = PLATFORM_WITH_ROLE, EditorGroupID = group })["List"]);
            }
        }

        /// <summary>The basket's export is handed to the extension exporter (a stand-in, which stops at the Aspose.Slides
        /// licence) with the 947 handler class, unless its PowerPoint is already in the content export cache.</summary>
        [Fact]
        public void BasketExportGoesToTheExporterUnlessCached()
        {
            using (var site = new TestSite())
            {
                // A negative id that changes with the tick count keeps the export file name apart
                // from earlier runs, so the first call should find no cached file.
                string item = Json(new { ContentID = 3, UserID = -Environment.TickCount });
                JToken data = Act(site, "ConstructExtensionExportURL", new { Item = item });
                // Turns the returned output parameters into form fields, all as strings, for
                // posting to the exporter.
                var form = ((JObject)data["ext_export_output_params"]).Properties().ToDictionary(p => p.Name, p => (string)p.Value);
                Assert.Equal("Exporter.Project947.CProjectExportHandler947", form["ProjectExporterHandlerClass"]);
                // The form is posted to the exporter URL returned by the same call.
                var posted = site.Client.PostAsync((string)data["ext_export_output_url"], new System.Net.Http.FormUrlEncodedContent(form)).Result;
                // The exporter's reply must carry the Aspose.Slides licence message.
                Assert.Contains("Aspose.Slides: no valid licence", posted.Content.ReadAsStringAsync().Result);

                // Builds the path the exporter would write: the base folder, which is created if
                // missing, plus the output file name and .pptx.
                string cached = Path.Combine(Directory.CreateDirectory(form["ExportOutputFilePathBase"]).FullName, form["ExportOutputFileName"] + ".pptx");
                // An empty file is enough, since only the file's presence is checked.
                File.WriteAllText(cached, "");
                // With the file present, the call returns its path as ext_export_output_file_path
                // instead of sending the export to the exporter again.
                Assert.Equal(cached, (string)Act(site, "ConstructExtensionExportURL", new { Item = item })["ext_export_output_file_path"]);
                // Removes the cached file so later runs start without it.
                File.Delete(cached);
            }
        }

        /// <summary>The 947 permission attributes: an editor group's platform must give the user a role on the module, an administrator one to change it.</summary>
        [Fact]
        public void EditorPermissionFollowsTheGroupsPlatformRole()
        {
            using (var site = new TestSite())
            {
                // Two groups of the same component are made, one on each seeded platform, so the
                // platform role is the only difference.
                int allowed = EditorGroup(site, PLATFORM_WITH_ROLE, TOOLS);
                int refused = EditorGroup(site, PLATFORM_WITHOUT_ROLE, TOOLS);
                string category = Json(new { CategoryCode = "X", Name = Unique("Category") });

                // A save on the group whose platform gives a role returns no error message.
                Assert.Null((string)Result(site, "EditorResourceCategorySave", new { _EditorGroupID = allowed, Item = category })["ErrorMessage"]);
                Assert.Equal(60, (int)Result(site, "EditorResourceCategorySave", new { _EditorGroupID = refused, Item = category })["ErrorType"]);
                // Reading is refused too, so the check covers listing and not just saving.
                Assert.Equal(60, (int)Result(site, "EditorResourceGetByForeignKey", new { _EditorGroupID = refused })["ErrorType"]);
                // Group 0 matches no group and gets ErrorType 60.
                Assert.Equal(60, (int)Result(site, "ClaimGetByForeignKey", new { _EditorGroupID = 0 })["ErrorType"]);
            }
        }

        /// <summary>List filters: -1 means any, a flag filters, a saved filter selection keeps the KOLs holding its value in its field.</summary>
        [Fact]
        public void KolListFiltersHonourAnyAndFlags()
        {
            using (var site = new TestSite())
            {
                string name = Unique("Dr Plan");
                int withPlan = Kol(site, name + " A", true);
                int withoutPlan = Kol(site, name + " B");

                // With -1 both KOLs come back. Ordering by id puts the one made first first, which
                // holds when new ids rise in creation order.
                Assert.Equal(new[] { withPlan, withoutPlan }, Act(site, "KeyOpinionLeaderGetByForeignKey", new { Search = name, HasDevelopmentPlan = -1 })["List"].Select(o => (int)o["KeyOpinionLeaderID"]).OrderBy(o => o));
                // Flag 1 keeps only the KOL saved with a development plan.
                Assert.Equal(withPlan, (int)Act(site, "KeyOpinionLeaderGetByForeignKey", new { Search = name, HasDevelopmentPlan = 1 })["List"].Single()["KeyOpinionLeaderID"]);
                // Flag 0 keeps only the KOL saved without one.
                Assert.Equal(withoutPlan, (int)Act(site, "KeyOpinionLeaderGetByForeignKey", new { Search = name, HasDevelopmentPlan = 0 })["List"].Single()["KeyOpinionLeaderID"]);
                string filter = Guid.NewGuid().ToString("N");
                // The selection maps a filter field key to the values chosen for it. Kol sets the
                // organization equal to the name, so this value matches only the second KOL.
                Act(site, "KOL_SaveFilterSelections", new { FilterID = filter, Item = new Dictionary<string, string[]> { { "12", new[] { name + " B" } } } }); // 12: Organization
                // The saved selection is applied by FilterID together with the name search.
                Assert.Equal(withoutPlan, (int)Act(site, "KeyOpinionLeaderGetByForeignKey", new { Search = name, FilterID = filter })["List"].Single()["KeyOpinionLeaderID"]);
            }
        }
    }

    /// <summary>The base plugin editor controller, on a project without its own (route "PluginEditor" to Controller.CPluginEditorController).</summary>
    [Trait("Project", "P10")]
    public class PluginEditorBaseTests
    {
        [Fact]
        public void BaseControllerSavesAndListsKolsAndEvents()
        {
            using (var site = new TestSite())
            {
                // A name with 8 hex digits of a GUID keeps the KOL and the event unique to this
                // run.
                string name = "Dr Base " + Guid.NewGuid().ToString("N").Substring(0, 8);
                int kol = (int)PluginEditorTests.Act(site, "KeyOpinionLeaderSave", new { Item = JsonConvert.SerializeObject(new { Name = name }) })["KeyOpinionLeaderID"];
                // The event takes the same unique name, so the name search below lists only it.
                PluginEditorTests.Act(site, "EventSave", new { DeepSave = true, Item = JsonConvert.SerializeObject(new { Name = name, KeyOpinionLeaders = new[] { new { KeyOpinionLeaderID = kol } } }) });

                Assert.Equal(kol, (int)PluginEditorTests.Act(site, "KeyOpinionLeaderGetByForeignKey", new { Search = name })["List"].Single()["KeyOpinionLeaderID"]);
                Assert.Single(PluginEditorTests.Act(site, "EventGetByForeignKey", new { Search = name })["List"]);
                Assert.Single(PluginEditorTests.Act(site, "KeyOpinionLeaderEventGetByForeignKey", new { KeyOpinionLeaderID = kol })["List"]);
                // The search text is part of a username, so it matches admin in the user search.
                JToken users = PluginEditorTests.Act(site, "UserCompanySearch", new { Search = "dmin" })["List"];
                Assert.Contains(users, o => (string)o["Username"] == "admin");
                // The system account is left out of this search although the search is only a
                // partial match.
                Assert.DoesNotContain(users, o => (string)o["Username"] == "system");
            }
        }
    }
}
