/*
 * Drives two projects through the test site's web service calls. ModelTests reads and sets cells
 * of the 922 online model through wsModel. It also saves, shares and upgrades scenarios and
 * fetches the generated script files. Each Model call checks that ErrorMessage is null before
 * returning Data. The model's pharmacy cost is population × 73 (0.1 × 2 × 365), which gives every
 * cost asserted here. OfflineTests calls the 1047 offline database controller through
 * wsGlobal.Action and checks the modification key from ws1047.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>
    /// The online model of project 922 (site/App_Data/files/922/Model/model.xls: "Fx Estimator Options"!B15,
    /// the pharmacy cost, is population 'BIM Inputs'!B5 x 0.1 treated x 2 a day x 365 days; model_china.xls, of the MODEL_CHINA
    /// tag, adds the female populations of 'Fx Estimator Inputs'!B34:E69 and its mode D4).
    /// </summary>
    [Trait("Project", "P922")]
    public class ModelTests
    {
        /// <summary>
        /// A fresh Tag for each test instance. This same object is passed as tag, Tag, detail or
        /// Detail to every wsModel call below, depending on the method's parameter name.
        /// </summary>
        private readonly object m_tag = new { ModelID = "922", Tag = Guid.NewGuid().ToString("N") };

        private JToken Model(TestSite site, string method, object args)
        {
            JToken result = site.Call("wsModel.asmx/" + method, args);
            Assert.Null((string)result["ErrorMessage"]);
            return result["Data"];
        }

        private double Cost(TestSite site)
        {
            // Asks for one reference by name and index and returns the Value of the single entry
            // in the reply.
            JToken list = Model(site, "GetCellDetails", new { tag = m_tag, list = new[] { new { ReferenceName = "R_Pharmacy_Cost_Total_Base", ReferenceIndex = 0 } } });
            return (double)list[0]["Value"];
        }

        private JToken SetPopulation(TestSite site, int population)
        {
            return Model(site, "SetReferenceValue", new { Tag = m_tag, ReferenceName = "IPopulationSize", ReferenceIndex = 0, Value = population });
        }

        private JToken Save(TestSite site, object scenario, bool saveReferences)
        {
            // The returned Data is the saved scenario, including its ScenarioID and VersionNo. The
            // saveReferences flag controls whether the current inputs are stored with the
            // scenario.
            return Model(site, "SaveScenario", new { Detail = m_tag, ModelReferenceScenario = scenario, DeepSave = false, IsSaveReferences = saveReferences });
        }

        [Fact]
        public void ReadCells_SetInput_ReadsRecalculatedResult()
        {
            using (var site = new TestSite())
            {
                // RowNo 15 and ColumnNo 2 address B15, the cost cell, so rows and columns are
                // one-based here.
                var cell = new { detail = m_tag, WorksheetName = "S2", RowNo = 15, ColumnNo = 2 };
                // The default population of 100,000 × 73 gives 7,300,000. GetCellText returns the
                // same value with thousands separators.
                Assert.Equal(7300000, (double)Model(site, "GetCellValue", cell));
                Assert.Equal("7,300,000", (string)Model(site, "GetCellText", cell));

                // 200,000 × 73 = 14,600,000. IsModified is true because the value differs from the
                // model default.
                JToken refs = SetPopulation(site, 200000);
                JToken cost = refs.First(r => (string)r["ReferenceName"] == "R_Pharmacy_Cost_Total_Base")["Value"][0];
                Assert.Equal(14600000, (double)cost["Value"]);
                Assert.True((bool)cost["IsModified"]);
                Assert.Equal(14600000, Cost(site));

                // Restoring the IDemographics section from the model default, not from the user's
                // scenario, puts the population back to 100,000, so the cost returns to 7,300,000.
                Model(site, "RestoreSectionDefault", new { Tag = m_tag, SectionName = "IDemographics", RestoreFromCurrentUserScenario = false });
                Assert.Equal(7300000, Cost(site));

                // A second tag with ModelParams MODEL_CHINA. In that model the female population
                // mode average reads 100,000 and the cost stays at 7,300,000.
                var china = new { ModelID = "922", Tag = Guid.NewGuid().ToString("N"), ModelParams = "MODEL_CHINA" };
                var chinaRefs = new[] { new { ReferenceName = "IFxFemalePopulationModeAverage", ReferenceIndex = 0 }, new { ReferenceName = "R_Pharmacy_Cost_Total_Base", ReferenceIndex = 0 } };
                Assert.Equal(new[] { 100000d, 7300000d }, Model(site, "GetCellDetails", new { tag = china, list = chinaRefs }).Select(c => (double)c["Value"]));
            }
        }

        [Fact]
        public void SaveShareDefaultScenario_LoadsItBack()
        {
            using (var site = new TestSite())
            {
                SetPopulation(site, 300000);
                // Saved while the population is 300,000, with its inputs stored. The population is
                // then set back to 100,000, so the later cost of 21,900,000 (300,000 × 73) can
                // only come from loading the scenario.
                int id = (int)Save(site, new { ScenarioID = 0, Name = "Big population", ShareTypeID = 100, UserID = 1 }, true)["ScenarioID"];
                SetPopulation(site, 100000);
                Assert.Equal(7300000, Cost(site));

                Assert.True((bool)Model(site, "SetUserScenario", new { Detail = m_tag, ScenarioID = id }));
                Assert.Equal("Big population", (string)Model(site, "GetCurrentUserScenario", new { Detail = m_tag, IsCheckScenarioTemp = false })["Name"]);
                Assert.Equal(21900000, Cost(site));

                // Lists the global scenarios sorted by name. The saved scenario must appear among
                // them.
                var page = new { Detail = m_tag, SortColumn = "Name", SortAscending = true, PageSize = 0, PageNum = 0 };
                Assert.Contains(Model(site, "GetGlobalScenarios", page)["List"], s => (int)s["ScenarioID"] == id);
                Assert.True((bool)Model(site, "SetModelDefaultScenario", new { Detail = m_tag, ScenarioID = id }));
                Assert.Equal(id, (int)Model(site, "GetDefaultScenario", new { Detail = m_tag })["ScenarioID"]);
            }
        }

        [Fact]
        public void UpgradeScenarioVersion_KeepsTheUsersInputsUnderTheNewVersion()
        {
            using (var site = new TestSite())
            {
                SetPopulation(site, 300000);
                JToken saved = Save(site, new { ScenarioID = 0, Name = "Old version", ShareTypeID = 1, UserID = 1 }, true);
                // Re-saving the returned scenario with VersionNo 8, without inputs, marks it as an
                // older version.
                saved["VersionNo"] = 8;
                Save(site, saved, false);
                SetPopulation(site, 100000);

                // After the upgrade the scenario reads version 9. Loading it still gives
                // 21,900,000, so the 300,000 population input survived.
                Assert.True((bool)Model(site, "UpgradeScenarioVersion", new { Detail = m_tag, FilterInvalidVersionID = 0 }));
                int id = (int)saved["ScenarioID"];
                Assert.Equal(9, (int)Model(site, "ModelReferenceScenarioGetByPrimaryKey", new { ScenarioID = id, DeepLoad = false })["VersionNo"]);
                Model(site, "SetUserScenario", new { Detail = m_tag, ScenarioID = id });
                Assert.Equal(21900000, Cost(site));
            }
        }

        [Fact]
        public void ServesGeneratedScriptsManifestAndOnlineAppFiles()
        {
            using (var site = new TestSite())
            {
                // EnsureSuccessStatusCode throws on an error status, so a file that cannot be
                // fetched fails the test.
                Func<string, string> get = name => site.Client.GetAsync(TestSite.Url + "/" + name).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
                Assert.Contains("PROJECT_MODEL_ID", get("DYNAMIC_Entities.generated"));
                Assert.StartsWith("CACHE MANIFEST", get("DYNAMIC_Manifest.appcache"));
                Assert.Contains("GlobalService[\"GetAppName\"]", get("DYNAMIC_WebService.generated"));

                string www = Projects.AppData("files/modules/Core/www/js");
                // index.html goes into www, one level above js, and holds a TOKEN_ placeholder.
                // The served copy must have every TOKEN_ replaced, while app.js is served
                // unchanged.
                File.WriteAllText(Path.Combine(www, "../index.html"), "<head><!--TOKEN_EXTERNAL_RESOURCE_INCLUDES--></head>");
                File.WriteAllText(Path.Combine(www, "app.js"), "var app = 1;");
                Assert.DoesNotContain("TOKEN_", get("online_model/www/index.html"));
                Assert.Equal("var app = 1;", get("online_model/www/js/app.js"));
            }
        }
    }

    /// <summary>Project 1047: the offline database controller (route "OfflineDatabase" through wsGlobal.Action) and ws1047.</summary>
    [Trait("Project", "P1047")]
    public class OfflineTests
    {
        private static JToken Offline(TestSite site, string method, object args)
        {
            // The controller is named by c and the method by m. The arguments travel as a JSON
            // string, and Data comes back as a JSON string, which is parsed here.
            JToken result = site.Call("WebService/global/wsGlobal.asmx/Action", new { methodRequest = (object)null, c = "OfflineDatabase", m = method, args = JObject.FromObject(args).ToString() });
            Assert.Null((string)result["ErrorMessage"]);
            return JToken.Parse((string)result["Data"]);
        }

        private static JToken Sync(TestSite site, object[] deleted, params object[] scenarios)
        {
            // Starts a sync and takes the returned token. DeletedScenarios is added to the token's
            // ExtDetail and the token is sent with the saved rows. The List of saved scenarios is
            // returned.
            JToken token = Offline(site, "OnSyncRequestStart", new { NumDataSelection = 1, NumDataAvailable = 1 });
            token["ExtDetail"] = JObject.FromObject(new { DeletedScenarios = deleted });
            return Offline(site, "SaveOfflineEntityList", new { Token = token, TableDefinition = new { RenderViewID = "scenario" }, Data = JArray.FromObject(scenarios).ToString() })["List"];
        }

        private static string Key(TestSite site)
        {
            return (string)site.Call("ws1047.asmx/UserModificationKey")["Data"];
        }

        [Fact]
        public void SyncOfflineScenario_ThenLogInFromTheCachedLogin()
        {
            using (var site = new TestSite())
            {
                Assert.Equal("scenario", (string)Offline(site, "SyncTableList", new { })[0]["RenderViewID"]);
                string name = "Offline " + Guid.NewGuid().ToString("N");
                // A ScenarioID of -1 makes the sync insert a new scenario, which comes back with a
                // positive ID.
                Assert.True((int)Sync(site, new object[0], new { ScenarioID = -1, Name = name, ModelID = "1047" })[0]["ScenarioID"] > 0);
                JToken data = site.Call("ws1047.asmx/OfflineUserDataItem", new { TypeID = "MODEL_SCENARIO" })["Data"]["List"];
                Assert.Contains(data, s => (string)s["Name"] == name);
            }
            // A second site, built with a null argument, starts with no key. The key appears only
            // after the cached login with the right password. The test expects 4 for the wrong
            // password and 2 for the right one.
            using (var offline = new TestSite(null))
            {
                Assert.Null(Key(offline));
                Assert.Equal("admin", (string)Offline(offline, "GetCacheUsername", new { UserID = 1 }));
                Assert.Equal(4, (int)Offline(offline, "LoginCacheUserByPassword", new { UserID = 1, Password = "wrong" }));
                Assert.Equal(2, (int)Offline(offline, "LoginCacheUserByPassword", new { UserID = 1, Password = "Welravia#2026" }));
                Assert.NotNull(Key(offline));
            }
        }

        [Fact]
        public void UserModificationKey_ChangesOnlyWhenTheUsersScenariosChange()
        {
            using (var site = new TestSite())
            {
                // Two calls with nothing changed in between must give the same key.
                string before = Key(site);
                Assert.Equal(before, Key(site));
                JToken saved = Sync(site, new object[0], new { ScenarioID = -1, Name = "Changed offline", ModelID = "1047" })[0];
                string afterSave = Key(site);
                Assert.NotEqual(before, afterSave);
                // Syncing with no rows but the saved scenario in DeletedScenarios deletes it. That
                // deletion must change the key again and drop the scenario from the user's list.
                Sync(site, new[] { saved });
                Assert.NotEqual(afterSave, Key(site));
                Assert.DoesNotContain(site.Call("ws1047.asmx/OfflineUserDataItem", new { TypeID = "MODEL_SCENARIO" })["Data"]["List"], s => (int)s["ScenarioID"] == (int)saved["ScenarioID"]);
            }
        }
    }
}
