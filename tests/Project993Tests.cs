/*
 * Exercises the project 993 web service: hospitals and departments and their links, products and
 * vendors with unique names, detailed workflow scenarios with timed steps and participants, the
 * workflow summary export, offline sync through the OfflineDatabase controller, and guarded
 * deletion with mapping. Hospital, Department and Scenario build the records each test needs and
 * return the new ids, so every test starts from freshly named data made with Projects.Unique.
 * Scenario depends on the ids handed back by a deep save to attach participants to its steps.
 * Refusals are read through Call, while all other calls go through Data, which fails on any error.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>Project 993: hospitals, products and vendors, workflow scenarios and their export, offline sync; the guarded deletion they rest on.</summary>
    [Trait("Project", "P993")]
    public class Project993Tests
    {
        private static int Hospital(TestSite site, string name)
        {
            // A verified hospital in state 1, saved without dependents; the new id is read from
            // the saved record.
            return (int)site.Data("ws993.asmx/HospitalSave", new { Hospital = new { HospitalID = 0, Name = name, StateID = 1, IsVerified = true }, DeepSave = false, IsScenarioAddNew = false })["HospitalID"];
        }

        private static int Department(TestSite site, string name)
        {
            // A verified department with no links; the new id is read from the saved record.
            return (int)site.Data("ws993.asmx/DepartmentSave", new { Department = new { DepartmentID = 0, Name = name, IsVerified = true }, DeepSave = false })["DepartmentID"];
        }

        /// <summary>A detailed workflow scenario of the default template with two timed steps of section 1, each with a participant.</summary>
        private static int Scenario(TestSite site, int hospitalID, int departmentID)
        {
            // Two steps of section 1 in display order 1 and 2, lasting 120 and 60 seconds, so the
            // section totals 180 seconds.
            string steps = "[{\"SectionID\":1,\"StepID\":1,\"DisplayOrder\":1,\"DurationSeconds\":120},{\"SectionID\":1,\"StepID\":2,\"DisplayOrder\":2,\"DurationSeconds\":60}]";
            // DeepSave makes the reply carry the saved WorkflowSteps with their ScenarioStepIDs,
            // which the participant save below needs.
            JToken scenario = site.Data("ws993.asmx/ScenarioSave", new
            {
                Scenario = new { ScenarioID = 0, AnalysisTypeID = 1, HospitalID = hospitalID, DepartmentID = departmentID, UserID = 1, Name = "Morning", BaseTemplateID = 1, WorkflowMode = new { WorkflowModeID = 2 }, SerializedWorkflowSteps_JSON = steps },
                DeepSave = true
            });
            // Each saved step gets participant 1 for 40 seconds, so two steps give 80 participant
            // seconds in total.
            var participants = scenario["WorkflowSteps"].Select(s => new { ScenarioStepID = (int)s["ScenarioStepID"], ParticipantID = 1, DurationSeconds = 40 }).ToArray();
            site.Data("ws993.asmx/ScenarioWorkflowStepParticipantSaveAll", new { ScenarioWorkflowStepParticipants = participants, DeepSave = false });
            return (int)scenario["ScenarioID"];
        }

        private static JToken Scenarios(TestSite site, int hospitalID)
        {
            // Every filter except the hospital is left at zero, null or -1, and paging fields are
            // sent explicitly because this call does not use Args.
            return site.Data("ws993.asmx/ScenarioGetByForeignKey", new { AnalysisTypeID = 0, HospitalID = hospitalID, DepartmentID = 0, UserID = 0, ModelScenarioID = (int?)null, Name = (string)null, FilterMinDate = (string)null, FilterMaxDate = (string)null, IsReviewed = -1, HasModelScenarioID = -1, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"];
        }

        [Fact]
        public void HospitalWithDepartment_IsListedAndAssignedToTheUser()
        {
            using (var site = new TestSite())
            {
                string name = Projects.Unique("hosp");
                int hospitalID = Hospital(site, name);
                int departmentID = Department(site, Projects.Unique("dept"));
                // The same link object is sent twice: the first save must succeed and the second
                // must be refused as a duplicate.
                var link = new { HospitalDepartment = new { HospitalID = hospitalID, DepartmentID = departmentID }, DeepSave = false, IsScenarioAddNew = true };
                site.Data("ws993.asmx/HospitalDepartmentSave", link);
                // Call is used so that the expected "already exists" error can be read instead of
                // failing the test.
                Assert.Contains("already exists", (string)site.Call("ws993.asmx/HospitalDepartmentSave", link)["ErrorMessage"]);

                JToken departments = site.Data("ws993.asmx/HospitalDepartmentGetByForeignKey", new { HospitalID = hospitalID, DepartmentID = 0, IsUserHospital = 0, FilterMinDate = (string)null, FilterMaxDate = (string)null, SortColumn = 0, SortAscending = true, PageSize = 10, PageNum = 1 });
                // The single link of the new hospital carries the hospital's name in
                // HospitalIDName.
                Assert.Equal(name, (string)departments["List"].Single()["HospitalIDName"]);
                // The state name is resolved from StateID 1 set by the Hospital helper.
                Assert.Equal("New York", (string)site.Data("ws993.asmx/HospitalGetByPrimaryKey", new { HospitalID = hospitalID, DeepLoad = false })["StateIDName"]);

                site.Data("ws993.asmx/UserHospitalSaveAll", new { UserHospitalList = new[] { new { HospitalID = hospitalID } } });
                JToken mine = site.Data("ws993.asmx/UserHospitalGetByForeignKey", new { HospitalID = 0, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 });
                // Single expects this hospital to be the user's only one, so the saved list stands
                // for the user's whole set.
                Assert.Equal(hospitalID, (int)mine["List"].Single()["HospitalID"]);
            }
        }

        [Fact]
        public void ProductsAndVendors_NeedUniqueNamesAndAreSearched()
        {
            using (var site = new TestSite())
            {
                string name = Projects.Unique("Wipe");
                site.Data("ws993.asmx/ProductSave", new { Product = new { ProductID = 0, Name = name, IsVerified = true }, DeepSave = false });
                // A second product with the same name is refused even without IsVerified.
                Assert.Contains("already exists", (string)site.Call("ws993.asmx/ProductSave", new { Product = new { ProductID = 0, Name = name }, DeepSave = false })["ErrorMessage"]);
                // Unique gives "Wipe" plus eight hex characters; Substring(4) drops the prefix and
                // ToUpper changes case, so the search must match a part of the name regardless of
                // case.
                JToken found = site.Data("ws993.asmx/ProductGetByForeignKey", new { Name = (string)null, Search = name.Substring(4).ToUpper(), IsVerified = -1, SortColumn = 0, SortAscending = true, PageSize = 10, PageNum = 1 });
                Assert.Equal(name, (string)found["List"].Single()["Name"]);

                int vendorID = (int)site.Data("ws993.asmx/VendorSave", new { Vendor = new { VendorID = 0, Name = Projects.Unique("Acme") }, DeepSave = false })["VendorID"];
                // Loading by primary key returns the same vendor id, confirming the save stored
                // it.
                Assert.Equal(vendorID, (int)site.Data("ws993.asmx/VendorGetByPrimaryKey", new { VendorID = vendorID, DeepLoad = false })["VendorID"]);
            }
        }

        [Fact]
        public void ScenarioSteps_AreReorderedAndSummarisedPerSection()
        {
            using (var site = new TestSite())
            {
                string name = Projects.Unique("hosp");
                int hospitalID = Hospital(site, name);
                int scenarioID = Scenario(site, hospitalID, Department(site, Projects.Unique("dept")));
                JToken steps = site.Data("ws993.asmx/ScenarioGetByPrimaryKey", new { ScenarioID = scenarioID, DeepLoad = true })["WorkflowSteps"];
                // Swapping the display orders of the two steps; after reloading, the step with
                // StepID 2 is expected first, so steps come back sorted by DisplayOrder.
                steps[0]["DisplayOrder"] = 2;
                steps[1]["DisplayOrder"] = 1;
                site.Data("ws993.asmx/ScenarioWorkflowStepDisplayOrderSave", new { ScenarioSteps = steps });

                JToken scenario = site.Data("ws993.asmx/ScenarioGetByPrimaryKey", new { ScenarioID = scenarioID, DeepLoad = true });
                Assert.Equal(2, (int)scenario["WorkflowSteps"][0]["StepID"]);
                Assert.Equal(name, (string)scenario["HospitalIDName"]);
                // One scenario for the hospital gives one summary row: 120 + 60 = 180 section
                // seconds and 2 × 40 = 80 participant seconds.
                JToken average = site.Data("ws993.asmx/GetScenarioWorkflowSummaryAverage", new { HospitalID = hospitalID }).Single();
                Assert.Equal(180m, (decimal)average["TotalSectionDuration"]);
                Assert.Equal(80m, (decimal)average["TotalParticipantDuration"]);
                // The same participant 1 is on both steps, so one participant is counted as
                // involved.
                Assert.Equal(1, (int)scenario["WorkflowParticipantBreakdown"].Single()["NumInvolved"]);

                // Deleting the participant of the step now listed first leaves one 40-second
                // participant, so the participant total drops from 80 to 40.
                site.Data("ws993.asmx/ScenarioWorkflowStepParticipantDelete", new { ScenarioWorkflowStepParticipant = scenario["WorkflowSteps"][0]["StepParticipants"].Single() });
                Assert.Equal(40m, (decimal)site.Data("ws993.asmx/GetScenarioWorkflowSummaryAverage", new { HospitalID = hospitalID }).Single()["TotalParticipantDuration"]);
            }
        }

        [Fact]
        public void WorkflowSummaryExport_ListsSectionsAndStopsAtTheLicence()
        {
            using (var site = new TestSite())
            {
                int hospitalID = Hospital(site, Projects.Unique("hosp"));
                Scenario(site, hospitalID, Department(site, Projects.Unique("dept")));
                // With all scenarios of the hospital requested, the single listed scenario reports
                // its two steps.
                JToken list = site.Data("ws993.asmx/GetExportWorkflowSummaryList", new { exportOption = new { AnalysisTypeID = 1, HospitalID = hospitalID, IsAllScenario = true } });
                Assert.Equal(2, (int)list["List"].Single()["NumStep"]);

                // Report export type 10 is posted instead of the helper's default.
                site.AssertExportStopsAtLicence(10);
            }
        }

        /// <summary>A hospital, department, their link and a scenario made offline (negative keys, staged in the token's detail) are stored and listed.</summary>
        [Fact]
        public void OfflineSync_SavesTheStagedLinkAndScenarioAndListsTheHospital()
        {
            using (var site = new TestSite())
            {
                // Opening a sync returns the token whose TokenID ties the staged detail and every
                // saved row together.
                JToken token = site.Action("OfflineDatabase", "OnSyncRequestStart", new { NumDataSelection = 1, NumDataAvailable = 1 });
                int tokenID = (int)token["TokenID"];
                // The staged detail links the offline records by negative ids: hospital -1 and
                // department -2 as parents, link -3 joining them, and scenario -4 on both.
                token["ExtDetail"] = JObject.FromObject(new
                {
                    ParentList = new[] { new { TokenID = tokenID, EntityType = "H", EntityID = -1 }, new { TokenID = tokenID, EntityType = "D", EntityID = -2 } },
                    HospitalDepartmentList = new[] { new { EntityID = -3, EntityHospitalID = -1, EntityDepartmentID = -2 } },
                    ScenarioList = new[] { new { EntityScenarioID = -4, EntityHospitalID = -1, EntityDepartmentID = -2 } }
                });
                // The token with its detail is saved before any entity row, so the negative ids
                // are known when the rows arrive.
                site.Action("OfflineDatabase", "OfflineSyncTokenSave", new { Item = token.ToString(), DeepSave = true });
                // Each save posts one render view's rows as a JSON string together with the whole
                // token.
                Func<string, object, JToken> save = (view, rows) => site.Action("OfflineDatabase", "SaveOfflineEntityList", new { Token = token, TableDefinition = new { RenderViewID = view }, Data = JsonConvert.SerializeObject(rows) });
                // The hospital row keeps its offline id -1 in the request, and the reply's first
                // row carries the new positive HospitalID used for the checks below.
                int hospitalID = (int)save("hosp", new[] { new { HospitalID = -1, Name = Projects.Unique("hosp"), StateID = 1 } })["List"][0]["HospitalID"];
                save("dept", new[] { new { DepartmentID = -2, Name = Projects.Unique("dept") } });
                // No link rows are sent: the link is expected to come from the staged
                // HospitalDepartmentList.
                save("hosp_dept", new object[0]);
                // The scenario refers to hospital -1 and department -2, which must be turned into
                // the stored ids.
                save("scenario", new[] { new { ScenarioID = -4, AnalysisTypeID = 1, HospitalID = -1, DepartmentID = -2, UserID = 1, Name = "Offline" } });
                // Ending the sync completes the token before the stored data is read back.
                site.Action("OfflineDatabase", "OnSyncRequestEnd", new { Token = token });

                JToken links = site.Data("ws993.asmx/HospitalDepartmentGetByForeignKey", new { HospitalID = hospitalID, DepartmentID = 0, IsUserHospital = 0, FilterMinDate = (string)null, FilterMaxDate = (string)null, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"];
                Assert.Single(links);
                Assert.Equal("Offline", (string)Scenarios(site, hospitalID).Single()["Name"]);
                JToken mine = site.Data("ws993.asmx/UserHospitalGetByForeignKey", new { HospitalID = 0, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"];
                // Contains rather than Single, because other tests add hospitals to the same user.
                Assert.Contains(mine, o => (int)o["HospitalID"] == hospitalID);
            }
        }

        /// <summary>Guarded deletion: a hospital with dependents is deleted only when mapped to another, which takes its scenarios; one without dependents goes at once.</summary>
        [Fact]
        public void GuardedDeletion_RequiresMappingAndMovesTheDependents()
        {
            using (var site = new TestSite())
            {
                int oldID = Hospital(site, Projects.Unique("old"));
                int newID = Hospital(site, Projects.Unique("new"));
                Scenario(site, oldID, Department(site, Projects.Unique("dept")));
                // One request covers both hospitals; the reply keeps their order, so index 0 is
                // the hospital with a scenario and index 1 the one without.
                JToken request = site.Data("ws993.asmx/HospitalDeleteRequest", new { methodRequest = (object)null, List = new[] { new { HospitalID = oldID }, new { HospitalID = newID } } });
                Assert.True((bool)request[0]["RequiresMapping"]);
                Assert.Contains("scenario", request[0]["DependencyList"].Select(o => (string)o["DependencyType"]));
                Assert.False((bool)request[1]["RequiresMapping"]);

                // The anonymous object holds a reference to request[0], so setting MappedID on
                // that token below changes what the next call sends.
                var unmapped = new { methodRequest = (object)null, requestType = "hospital", List = new[] { request[0] } };
                // Without a mapping the delete of a hospital with dependents is refused with a
                // message naming the mapping ID.
                Assert.Contains("mapping ID", (string)site.Call("ws993.asmx/EntityProcessDeleteRequest", unmapped)["ErrorMessage"]);
                request[0]["MappedID"] = newID;
                Assert.True((bool)site.Data("ws993.asmx/EntityProcessDeleteRequest", unmapped));
                // The scenario has moved to the mapped hospital, which now lists exactly one.
                Assert.Single(Scenarios(site, newID));
                // The old hospital is gone, so loading it returns id 0.
                Assert.Equal(0, (int)site.Data("ws993.asmx/HospitalGetByPrimaryKey", new { HospitalID = oldID, DeepLoad = false })["HospitalID"]);

                string vendorName = Projects.Unique("v");
                int vendorID = (int)site.Data("ws993.asmx/VendorSave", new { Vendor = new { VendorID = 0, Name = vendorName }, DeepSave = false })["VendorID"];
                // A vendor with no dependents needs no mapping, and the request reply is passed
                // back unchanged to process the delete.
                JToken vendor = site.Data("ws993.asmx/VendorDeleteRequest", new { methodRequest = (object)null, List = new[] { new { VendorID = vendorID } } });
                Assert.False((bool)vendor[0]["RequiresMapping"]);
                Assert.True((bool)site.Data("ws993.asmx/EntityProcessDeleteRequest", new { methodRequest = (object)null, requestType = "vendor", List = vendor }));
                // A name search for the deleted vendor is expected to find nothing.
                Assert.Empty(site.Data("ws993.asmx/VendorGetByForeignKey", new { Name = vendorName, Search = (string)null, IsVerified = -1, SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 })["List"]);
            }
        }
    }
}
