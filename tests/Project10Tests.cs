/*
 * Integration tests that drive the ws10 web service and the export page through a TestSite,
 * checking market access plans, planner settings, country profiles, the article library and
 * presentations end to end. Each test opens its own TestSite in a using block, creates the rows it
 * needs through the Save methods, and reads them back through GetByPrimaryKey, GetByForeignKey or
 * planner loads. GUID or random suffixes keep names, ISO codes and permission IDs apart between
 * runs. Calls that must succeed go through Ws, which asserts a null ErrorMessage and returns Data.
 * Calls expected to fail go straight to site.Call so their ErrorMessage can be inspected.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>Project 10 (ws10): market access plans, planner configuration, country profiles, library, presentations.</summary>
    [Trait("Project", "P10")]
    public class Project10Tests
    {
        /// <summary>
        /// Calls a ws10 method and returns the Data part of its reply, after failing the test when
        /// ErrorMessage is set. Use site.Call directly for calls that are expected to be refused.
        /// </summary>
        private static JToken Ws(TestSite site, string method, object args)
        {
            JToken retVal = site.Call("ws10.asmx/" + method, args);
            // The assertion message carries the method name and the server's error text, so a
            // failing test shows which call broke and why.
            Assert.True(retVal["ErrorMessage"].Type == JTokenType.Null, method + ": " + retVal["ErrorMessage"]);
            return retVal["Data"];
        }

        /// <summary>
        /// Builds the argument object for list methods: the four paging fields plus any filter
        /// fields. Where extra has a property of the same name, it overrides the default.
        /// </summary>
        private static JToken Page(object extra = null)
        {
            JObject retVal = JObject.FromObject(new { SortColumn = 0, SortAscending = true, PageSize = 0, PageNum = 0 });
            // JObject.FromObject throws on null, so a missing extra becomes an empty object and
            // the merge adds nothing. Same-named values replace the defaults: for example,
            // SortColumn = "DisplayOrder" in the region test replaces 0.
            retVal.Merge(JObject.FromObject(extra ?? new { }));
            return retVal;
        }

        private static int NewCountry(TestSite site, string name = "Testland")
        {
            // ISOCode is "T" plus four hex characters of a new GUID (five characters in all), so
            // repeated runs do not reuse a code. The new CountryID is read from the saved country.
            return (int)Ws(site, "CountrySave", new { Country = new { CountryID = 0, Name = name, ISOCode = "T" + Guid.NewGuid().ToString("N").Substring(0, 4) }, DeepSave = false })["CountryID"];
        }

        private static int NewStatus(TestSite site, string name)
        {
            // The status name gets a 32-character GUID suffix, so "Draft" saved in several tests
            // or runs never collides.
            return (int)Ws(site, "StatusSave", new { Status = new { StatusID = 0, Name = name + Guid.NewGuid().ToString("N"), IsActive = true }, DeepSave = false })["StatusID"];
        }

        private static int NewPlan(TestSite site, int countryID, int statusID = 0)
        {
            // statusID defaults to 0. ConfigureDefaults is always true here. Only one active plan
            // per country is accepted, so a second NewPlan for the same country succeeds only once
            // the first is archived.
            return (int)Ws(site, "AccessPlanSave", new { AccessPlan = new { AccessPlanID = 0, CountryID = countryID, StatusID = statusID, Name = "Plan" }, DeepSave = false, ConfigureDefaults = true })["AccessPlanID"];
        }

        private static JToken Plan(TestSite site, int planID)
        {
            // Loads the whole plan with DeepLoad and section 0. The strategy test instead passes
            // section 35 with DeepLoad false to get one tab's data.
            return Ws(site, "PlannerGetAccessPlan", new { PlanID = planID, DeepLoad = true, DeepLoadSectionID = 0 });
        }

        [Fact]
        public void PlanIsCreatedArchivedAndDeleted()
        {
            using (var site = new TestSite())
            {
                int countryID = NewCountry(site, "Sweden");
                int planID = NewPlan(site, countryID);
                // A second plan for a country that already has an active one is rejected.
                // site.Call is used so the error text can be checked instead of failing in Ws.
                Assert.Contains("already exists", (string)site.Call("ws10.asmx/AccessPlanSave", new { AccessPlan = new { AccessPlanID = 0, CountryID = countryID }, DeepSave = false, ConfigureDefaults = true })["ErrorMessage"]);

                Ws(site, "AccessPlanSetArchivedFlag", new { AccessPlan = new { AccessPlanID = planID, CountryID = countryID }, IsArchived = true, RestoreDefaultStatusID = 0 });
                // IsArchived = 1 limits the list to archived plans. The same filter is reused
                // after the delete to show the plan is gone.
                object filter = new { PlanTypeID = (int?)null, CountryID = countryID, StatusID = 0, IsFilterUserPermission = -1, PermissionID = 0, FilterUserID = 0, IsArchived = 1 };
                // Single() also asserts that exactly one archived plan exists for this fresh
                // country.
                JToken archived = Ws(site, "AccessPlanGetByForeignKey", Page(filter))["List"].Single();
                Assert.Equal(planID, (int)archived["AccessPlanID"]);
                Assert.Equal("Sweden", (string)archived["CountryIDName"]);

                // An active plan now exists for the same country, so un-archiving the old one is
                // expected to report DuplicateActivePlanExists as true rather than fail.
                NewPlan(site, countryID);
                Assert.True((bool)Ws(site, "AccessPlanSetArchivedFlag", new { AccessPlan = new { AccessPlanID = planID, CountryID = countryID }, IsArchived = false, RestoreDefaultStatusID = 0 })["DuplicateActivePlanExists"]);

                Ws(site, "AccessPlanDelete", new { AccessPlanIDs = new[] { planID } });
                Assert.Empty(Ws(site, "AccessPlanGetByForeignKey", Page(filter))["List"]);
            }
        }

        [Fact]
        public void PayerTypeDetailIsSavedOnThePlan()
        {
            using (var site = new TestSite())
            {
                int planID = NewPlan(site, NewCountry(site));
                // The detail is saved against the new plan and read back by its own ID.
                int detailID = (int)Ws(site, "AccessPlanPayerTypeDetailSave", new { PayerTypeDetail = new { PayerTypeDetailID = 0, AccessPlanID = planID, Name = "Sickness funds", Comment = "national" }, DeepSave = false })["PayerTypeDetailID"];

                Assert.Equal("Sickness funds", (string)Ws(site, "AccessPlanPayerTypeDetailGetByPrimaryKey", new { PayerTypeDetailID = detailID, DeepLoad = true })["Name"]);

                // IsAccessPlanSave is set. The next check expects the category alone to show up as
                // a PlanRisks entry carrying its RiskCategoryID.
                int categoryID = (int)Ws(site, "AccessPlanRiskCategorySave", new { RiskCategory = new { RiskCategoryID = 0, AccessPlanID = planID, Name = "Pricing" }, DeepSave = false, IsAccessPlanSave = true })["RiskCategoryID"];
                Assert.Equal(categoryID, (int)Plan(site, planID)["PlanRisks"].Single()["RiskCategoryID"]);
                Ws(site, "AccessPlanRiskSave", new { Risk = new { RiskID = 0, RiskCategoryID = categoryID, AccessPlanID = planID, Issue = "Parallel imports" }, DeepSave = false });
                // Deleting the category is expected to clear both the category list and the risk
                // saved under it.
                Ws(site, "AccessPlanRiskCategoryDelete", new { AccessPlanRiskCategoryID = categoryID });
                JToken plan = Plan(site, planID);
                Assert.Empty(plan["PlanRiskCategories"]);
                Assert.Empty(plan["PlanRisks"]);
            }
        }

        [Fact]
        public void AmbitionAndStrategyAreLoadedWithThePlan()
        {
            using (var site = new TestSite())
            {
                int planID = NewPlan(site, NewCountry(site));
                // Two ambition rows are saved for the plan. The plan load returns a single
                // AmbitionAccess object, and the test expects the later one ("High").
                Ws(site, "AccessPlanAmbitionAccessSave", new { AccessPlanAmbitionAccess = new { AccessPlanAmbitionAccessID = 0, AccessPlanID = planID, Likelihood = "Low" }, DeepSave = false });
                Ws(site, "AccessPlanAmbitionAccessSave", new { AccessPlanAmbitionAccess = new { AccessPlanAmbitionAccessID = 0, AccessPlanID = planID, Likelihood = "High" }, DeepSave = false });
                Ws(site, "AccessPlanStrategySave", new { AccessPlanStrategy = new { StrategyID = 0, AccessPlanID = planID, Objectives = "Reimbursed at launch", IsActive = true }, DeepSave = false });
                // Summary strategies are saved through site.Call, so a refusal does not fail the
                // test. The first two are accepted, and the third must return an ErrorMessage,
                // limiting a plan to two summary entries.
                Func<int, JToken> summary = n => site.Call("ws10.asmx/AccessPlanStrategySave", new { AccessPlanStrategy = new { StrategyID = 0, AccessPlanID = planID, OrderNo = n.ToString(), Objectives = "Summary " + n, IncludeInSummary = true, IsActive = true }, DeepSave = false });
                summary(1); summary(2);
                Assert.NotNull((string)summary(3)["ErrorMessage"]);

                JToken plan = Plan(site, planID);
                Assert.Equal("High", (string)plan["AmbitionAccess"]["Likelihood"]);
                Assert.Contains("Reimbursed at launch", plan["PlanStrategies"].Select(o => (string)o["Objectives"]));
                // With DeepLoad false and section 35, PlanStrategies is expected to hold just the
                // two summary entries, in OrderNo order. The plain "Reimbursed at launch" strategy
                // is excluded.
                JToken tab = Ws(site, "PlannerGetAccessPlan", new { PlanID = planID, DeepLoad = false, DeepLoadSectionID = 35 });
                Assert.Equal(new[] { "Summary 1", "Summary 2" }, tab["PlanStrategies"].Select(o => (string)o["Objectives"]).ToArray());

                // DeepSave true stores the nested PlanStrategyEvidenceDetails with the evidence
                // row. The plan then shows exactly one detail.
                int evidenceID = (int)Ws(site, "AccessPlanStrategyEvidenceSave", new { AccessPlanStrategyEvidence = new { StrategyEvidenceID = 0, AccessPlanID = planID, CustomComparatorTreatment = "Standard care",
                    PlanStrategyEvidenceDetails = new[] { new { EvidenceTypeID = 1, IsLocal = true, AccessPlanID = planID } } }, DeepSave = true })["StrategyEvidenceID"];
                Assert.Single(Plan(site, planID)["PlanStrategyEvidenceDetails"]);
                // Deleting the evidence row is expected to remove its details from the plan as
                // well.
                Ws(site, "AccessPlanStrategyEvidenceDelete", new { AccessPlanStrategyEvidenceID = evidenceID });
                Assert.Empty(Plan(site, planID)["PlanStrategyEvidenceDetails"]);
            }
        }

        [Fact]
        public void LocalMilestoneIsSavedAndDeleted()
        {
            using (var site = new TestSite())
            {
                int planID = NewPlan(site, NewCountry(site));
                // The milestone's expected month and year are stored as separate integers. The
                // plan load returns them in PlanLocalMilestones.
                int milestoneID = (int)Ws(site, "AccessPlanLocalMilestoneSave", new { AccessPlanLocalMilestone = new { LocalMilestoneID = 0, AccessPlanID = planID, Name = "HTA submission", ExpectedMonth = 3, ExpectedYear = 2027 }, DeepSave = false })["LocalMilestoneID"];
                Assert.Equal(2027, (int)Plan(site, planID)["PlanLocalMilestones"].Single()["ExpectedYear"]);

                Ws(site, "AccessPlanLocalMilestoneDelete", new { AccessPlanLocalMilestoneID = milestoneID });
                Assert.Empty(Plan(site, planID)["PlanLocalMilestones"]);
            }
        }

        [Fact]
        public void SectionCommentIsListedForItsSection()
        {
            using (var site = new TestSite())
            {
                int planID = NewPlan(site, NewCountry(site));
                // SubmittedOn uses the local clock. Only SectionID 19 and the plan tie the comment
                // to the list below.
                Ws(site, "AccessPlanSectionCommentSave", new { AccessPlanSectionComment = new { CommentID = 0, AccessPlanID = planID, SectionID = 19, UserID = 1, CommentText = "Check the payer list", SubmittedOn = DateTime.Now }, DeepSave = false });

                // The filter repeats the plan and section. UserID 0 and the -1 flags are the
                // values this file passes when a filter is not narrowed.
                JToken list = Ws(site, "AccessPlanSectionCommentGetByForeignKey", Page(new { AccessPlanID = planID, SectionID = 19, UserID = 0, IsReview = -1, IsExport = -1 }))["List"];
                Assert.Equal("Check the payer list", (string)list.Single()["CommentText"]);
            }
        }

        [Fact]
        public void QuestionIsAnsweredAndListedAsSectionFAQ()
        {
            using (var site = new TestSite())
            {
                int planID = NewPlan(site, NewCountry(site));
                // IsFAQ marks the question so that GetSectionFAQs lists it for section 22 of this
                // plan.
                int questionID = (int)Ws(site, "QuestionSave", new { Question = new { QuestionID = 0, AccessPlanID = planID, SectionID = 22, UserID = 1, Name = "Which price corridor?", IsFAQ = true }, DeepSave = false })["QuestionID"];
                Ws(site, "AnswerSave", new { Answer = new { AnswerID = 0, QuestionID = questionID, UserID = 1, Answer = "Within 5% of the EU average" }, DeepSave = false });

                Assert.Equal(questionID, (int)Ws(site, "GetSectionFAQs", Page(new { AccessPlanID = planID, SectionID = 22 }))["List"].Single()["QuestionID"]);
                // Answers are looked up by QuestionID. Single() checks that only the one saved
                // answer exists.
                JToken answers = Ws(site, "AnswerGetByForeignKey", Page(new { QuestionID = questionID, UserID = 0, CategoryID = (int?)null, CategorySectionID = 0, IsIncludeFAQ = -1, IsNoCategory = -1 }))["List"];
                Assert.Equal("Within 5% of the EU average", (string)answers.Single()["Answer"]);
            }
        }

        [Fact]
        public void TemplateLimitsThePlannerStatusList()
        {
            using (var site = new TestSite())
            {
                int statusID = NewStatus(site, "Draft");
                int otherID = NewStatus(site, "Other");
                // Both templates share statuses 3 and 4 and differ only in their own new status.
                // The status list for the first template must contain its status and not the other
                // template's.
                int templateID = (int)Ws(site, "PlanTemplateSave", new { PlanTemplate = new { TemplateID = 0, Name = "Launch " + Guid.NewGuid(), PlanTemplateStatusList = new[] { statusID, 3, 4 }.Select(o => new { StatusID = o }) }, DeepSave = true })["TemplateID"];
                Ws(site, "PlanTemplateSave", new { PlanTemplate = new { TemplateID = 0, Name = "Relaunch " + Guid.NewGuid(), PlanTemplateStatusList = new[] { otherID, 3, 4 }.Select(o => new { StatusID = o }) }, DeepSave = true });

                JToken statuses = Ws(site, "PlannerTemplateStatusList", new { TemplateID = templateID, AccessPlanID = 0 })["StatusList"];
                Assert.Contains(statusID, statuses.Select(o => (int)o["StatusID"]));
                Assert.DoesNotContain(otherID, statuses.Select(o => (int)o["StatusID"]));
            }
        }

        [Fact]
        public void ProductIsSavedWithItsPermissions()
        {
            using (var site = new TestSite())
            {
                // DeepSave true stores the nested ProductPermissions row. The permission list for
                // the product is then expected to hold just PermissionID 3.
                int productID = (int)Ws(site, "ProductSave", new { Product = new { ProductID = 0, Name = "Insulin " + Guid.NewGuid(), IsActive = true, ProductPermissions = new[] { new { PermissionID = 3, IsActive = true } } }, DeepSave = true })["ProductID"];

                JToken permissions = Ws(site, "ProductPermissionGetByForeignKey", Page(new { ProductID = productID, PermissionID = 0 }))["List"];
                Assert.Equal(3, (int)permissions.Single()["PermissionID"]);
            }
        }

        [Fact]
        public void RegionHoldsItsCountriesUntilDeleted()
        {
            using (var site = new TestSite())
            {
                int countryID = NewCountry(site);
                // The region is saved with its country in one DeepSave call.
                int regionID = (int)Ws(site, "RegionSave", new { Region = new { RegionID = 0, Name = "Nordics " + Guid.NewGuid(), IsActive = true, RegionCountries = new[] { new { CountryID = countryID } } }, DeepSave = true })["RegionID"];

                Assert.Equal(countryID, (int)Ws(site, "RegionGetByPrimaryKey", new { RegionID = regionID, DeepLoad = true })["RegionCountries"].Single()["CountryID"]);
                // After the region is deleted, no region-country link remains for the country:
                // RegionID 0 filters by country only.
                Ws(site, "RegionDelete", new { RegionIDs = new[] { regionID } });
                Assert.Empty(Ws(site, "RegionCountryGetByForeignKey", Page(new { RegionID = 0, CountryID = countryID, IsFilterUserPermission = -1, PermissionID = 0, FilterUserID = 0 }))["List"]);
            }
        }

        [Fact]
        public void UserLocalizationIsKeptPerUser()
        {
            using (var site = new TestSite())
            {
                // UserLocalizationID 1 is read back as UserID 1, so the test treats the two as the
                // same key for the site user.
                Ws(site, "UserLocalizationSave", new { UserLocalization = new { UserLocalizationID = 1, LocalizationTypeID = 2 }, DeepSave = false });

                Assert.Equal(2, (int)Ws(site, "UserLocalizationGetByPrimaryKey", new { UserID = 1, DeepLoad = false })["LocalizationTypeID"]);
                // Type 2, saved above, is expected to be listed under the name "European".
                Assert.Equal("European", (string)Ws(site, "LocalizationTypeGetByForeignKey", Page())["List"].Single(o => (int)o["LocalizationTypeID"] == 2)["Name"]);
            }
        }

        [Fact]
        public void ProfileCategoryIsSavedAndFoundByName()
        {
            using (var site = new TestSite())
            {
                string name = "Pricing " + Guid.NewGuid();
                int categoryID = (int)Ws(site, "ProfileCategorySave", new { ProfileCategory = new { ProfileCategoryID = 0, Name = name }, DeepSave = false })["ProfileCategoryID"];

                Assert.Equal(categoryID, (int)Ws(site, "ProfileCategoryGetByForeignKey", Page(new { Name = name }))["List"].Single()["ProfileCategoryID"]);
            }
        }

        [Fact]
        public void CountryPriceProfileIsSavedAndRead()
        {
            using (var site = new TestSite())
            {
                int countryID = NewCountry(site);
                Ws(site, "ProfilePriceSave", new { ProfilePrice = new { ProfilePriceID = 0, CountryID = countryID, LocalCurrency = "SEK", NetPrice = 42.5 }, DeepSave = false });

                // 42.5 is sent as a JSON number and read back as decimal 42.5m.
                Assert.Equal(42.5m, (decimal)Ws(site, "ProfilePriceGetByPrimaryKey", new { CountryID = countryID, DeepLoad = false })["NetPrice"]);
                // Category data comes back per country, with each column wrapped in an object
                // whose "fv" property holds the stored value.
                JToken price = Ws(site, "ProfileCategoryGetDataForCategory", new { CountryIDs = new[] { countryID }, CategoryID = 1 })["List"].Single();
                Assert.Equal(42.5m, (decimal)price["NetPrice"]["fv"]);
                Assert.Equal("SEK", (string)price["LocalCurrency"]["fv"]);
            }
        }

        [Fact]
        public void ScenarioKeepsItsCountriesAndFields()
        {
            using (var site = new TestSite())
            {
                int countryID = NewCountry(site);
                object scenario = new { ScenarioID = 0, Name = "Launch set", UserID = 1, ProfileScenarioCountries = new[] { new { CountryID = countryID, DisplayOrder = 1 } }, ProfileScenarioFieldItems = new[] { new { ProfileFieldID = 7, DisplayOrder = 1 } } };
                // DeepSave stores the scenario's country and field lists with it. The load with
                // DeepLoad returns each list with its single entry.
                int scenarioID = (int)Ws(site, "ProfileScenarioDetailSave", new { ProfileScenarioDetail = scenario, DeepSave = true })["ScenarioID"];

                JToken loaded = Ws(site, "ProfileScenarioDetailGetByPrimaryKey", new { ScenarioID = scenarioID, IsTemp = -1, DeepLoad = true });
                Assert.Equal(countryID, (int)loaded["ProfileScenarioCountries"].Single()["CountryID"]);
                Assert.Equal(7, (int)loaded["ProfileScenarioFieldItems"].Single()["ProfileFieldID"]);
            }
        }

        [Fact]
        public void ReaderRatesAnArticleOnce()
        {
            using (var site = new TestSite())
            {
                // Filename is sent empty. The article is then found in ArticleGetAll by its new
                // ID.
                int articleID = (int)Ws(site, "ArticleSave", new { Article = new { ArticleID = 0, Title = "HTA in Latvia", Filename = "" }, DeepSave = false })["ArticleID"];
                Assert.Equal("HTA in Latvia", (string)Ws(site, "ArticleGetAll", new { Deep_Load = false })["List"].Single(o => (int)o["ArticleID"] == articleID)["Title"]);
                // The same user rates twice. The list for that user and article must hold one row
                // with the later rating, 5.0, not two rows.
                Ws(site, "ArticleUserRatingSave", new { Article_ID = articleID, User_ID = 1, Rating = 4.0 });
                Ws(site, "ArticleUserRatingSave", new { Article_ID = articleID, User_ID = 1, Rating = 5.0 });

                Assert.Equal(5.0, (double)Ws(site, "ArticleUserRatingGetByForeignKey", new { Article_ID = articleID, User_ID = 1 })["List"].Single()["Rating"]);
            }
        }

        [Fact]
        public void PresentationListsItsSlidesAndTakesThemAlongWhenDeleted()
        {
            using (var site = new TestSite())
            {
                int presentationID = (int)Ws(site, "PresentationSave", new { Presentation = new { PresentationID = 0, Name = "Launch deck", Tags = "launch" }, DeepSave = false })["PresentationID"];
                // The slide links to the presentation only through PresentationID. The foreign-key
                // list below depends on that.
                int slideID = (int)Ws(site, "SlideSave", new { Slide = new { SlideID = 0, PresentationID = presentationID }, DeepSave = false })["SlideID"];

                Assert.Equal(slideID, (int)Ws(site, "SlideGetByForeignKey", Page(new { PresentationID = presentationID }))["List"].Single()["SlideID"]);
                int deckID = (int)Ws(site, "UserPresentationSave", new { UserPresentation = new { UserPresentationID = 0, UserID = 1, Name = "Payer visit" }, DeepSave = false })["UserPresentationID"];
                // The slide is placed in the user's own deck, and listing by the deck's ID returns
                // that slide.
                Ws(site, "SlideUserPresentationSave", new { SlideUserPresentation = new { SlideUserPresentationID = 0, SlideID = slideID, UserID = 1, UserPresentationID = deckID }, DeepSave = false });
                Assert.Equal(slideID, (int)Ws(site, "SlideUserPresentationGetByForeignKey", Page(new { SlideID = 0, UserPresentationID = deckID, UserID = 0 }))["List"].Single()["SlideID"]);
                int categoryID = (int)Ws(site, "CategorySave", new { Category = new { CategoryID = 0, Name = "Access " + Guid.NewGuid() }, DeepSave = false })["CategoryID"];
                Ws(site, "PresentationCategorySave", new { PresentationCategory = new { PresentationCategoryID = 0, CategoryID = categoryID, PresentationID = presentationID }, DeepSave = false });

                // Deleting the presentation is expected to remove its slides and its category
                // link. getPresentationsInCategory returns an empty list directly in Data, not
                // under "List".
                Ws(site, "PresentationDelete", new { PresentationIDs = new[] { presentationID } });
                Assert.Empty(Ws(site, "SlideGetByForeignKey", Page(new { PresentationID = presentationID }))["List"]);
                Assert.Empty(Ws(site, "getPresentationsInCategory", new { CategoryID = categoryID, DeepLoad = false }));
            }
        }

        [Fact]
        public void SearchRanksSlideTextsByTheirHits()
        {
            using (var site = new TestSite())
            {
                // A ten-character word ("zq" plus eight hex characters) that no other slide text
                // contains, so the search hits only these two slides.
                string word = "zq" + Guid.NewGuid().ToString("N").Substring(0, 8);
                int presentationID = (int)Ws(site, "PresentationSave", new { Presentation = new { PresentationID = 0, Name = "Search deck" }, DeepSave = false })["PresentationID"];
                int once = (int)Ws(site, "SlideSave", new { Slide = new { SlideID = 0, PresentationID = presentationID }, DeepSave = false })["SlideID"];
                int twice = (int)Ws(site, "SlideSave", new { Slide = new { SlideID = 0, PresentationID = presentationID }, DeepSave = false })["SlideID"];
                Ws(site, "SlideTextSave", new { SlideText = new { SlideID = once, Name = "Cost of " + word }, DeepSave = false });
                // The second slide's text holds the word twice. The search must return it ahead of
                // the slide with one hit: [twice, once].
                Ws(site, "SlideTextSave", new { SlideText = new { SlideID = twice, Name = word + " value and " + word + " price" }, DeepSave = false });

                JToken found = Ws(site, "essPresent_getSearch", new { Search = word })["List"];
                Assert.Equal(new[] { twice, once }, found.Select(o => (int)o["SlideID"]).ToArray());

                // an abbreviation finds its term's slides; deleting the term takes its abbreviations along
                string abbr = "X" + word.Substring(2, 4).ToUpper();
                // The term is created, then saved again under its returned TermID with the same
                // name before an abbreviation is attached to it.
                int termID = (int)Ws(site, "SearchTermDictionarySave", new { SearchTermDictionary = new { TermID = 0, Name = word }, DeepSave = false })["TermID"];
                Ws(site, "SearchTermDictionarySave", new { SearchTermDictionary = new { TermID = termID, Name = word }, DeepSave = false });
                // For example, word "zq1a2b3c4d" gives abbr "X1A2B", which appears in no slide
                // text. It can only find the slides through the term it belongs to.
                Ws(site, "SearchTermDictionaryAbbrSave", new { TermID = termID, SearchTermDictionaryAbbr = new { TermAbbrID = 0, Name = abbr, TermID = termID }, DeepSave = false });
                // Searching the abbreviation returns the same ranking as the full word.
                Assert.Equal(new[] { twice, once }, Ws(site, "essPresent_getSearch", new { Search = abbr })["List"].Select(o => (int)o["SlideID"]).ToArray());
                Ws(site, "SearchTermDictionaryDelete", new { SearchTermDictionaryIDs = new[] { termID } });
                // Once the term is deleted, its abbreviation no longer finds any slide.
                Assert.Empty(Ws(site, "essPresent_getSearch", new { Search = abbr })["List"]["List"]);
            }
        }

        [Fact]
        public void UsersRatingIsReplacedInTheAverage()
        {
            using (var site = new TestSite())
            {
                int presentationID = (int)Ws(site, "PresentationSave", new { Presentation = new { PresentationID = 0, Name = "Rated deck", Tags = "" }, DeepSave = false })["PresentationID"];
                // The site user rates the presentation 4.0 first.
                Ws(site, "setUserPresentationRating", new { PresentationID = presentationID, Rating = 4.0, isReset = false });

                // The same user's second rating replaces the first, so the returned average is 2.0
                // rather than (4.0 + 2.0) / 2 = 3.0. The rating row counts one rater.
                Assert.Equal(2.0, (double)Ws(site, "setUserPresentationRating", new { PresentationID = presentationID, Rating = 2.0, isReset = false }));
                JToken rating = Ws(site, "PresentationRatingGetByForeignKey", Page(new { PresentationID = presentationID }))["List"].Single();
                Assert.Equal(1, (int)rating["RatingCount"]);
            }
        }

        [Fact]
        public void ProfileTableExportsToExcelWithItsGanttImage()
        {
            using (var site = new TestSite())
            {
                int countryID = NewCountry(site);
                int fieldID = (int)Ws(site, "ProfileFieldItemSave", new { ProfileFieldItem = new { ProfileFieldID = 0, Name = "Net price " + Guid.NewGuid(), ProfileFieldTypeID = 2, IsActive = true }, DeepSave = false })["ProfileFieldID"];
                // A text result "12.5" is stored for the new field in the new country. The
                // exported workbook must contain that text.
                Ws(site, "ProfileFieldCountryResultSave", new { ProfileFieldCountryResult = new { ProfileFieldCountryResultID = 0, CountryID = countryID, ProfileFieldID = fieldID, TextValue = "12.5" }, DeepSave = false });
                // CountryIDName "Germany" is the name the scenario carries. The saved image name
                // and the "Gantt - Germany" check both use it, not the country's own name.
                object scenario = new { ScenarioID = 0, Name = "Export", UserID = 1, ProfileScenarioCountries = new[] { new { CountryID = countryID, CountryIDName = "Germany" } }, ProfileScenarioFieldItems = new[] { new { ProfileFieldID = fieldID, ProfileFieldIDName = "Net price" } } };
                int scenarioID = (int)Ws(site, "ProfileScenarioDetailSave", new { ProfileScenarioDetail = scenario, DeepSave = true })["ScenarioID"];
                // SaveImage returns true for the posted data URL. The image is saved under a name
                // ending in Germany, matching the scenario.
                Assert.True((bool)Ws(site, "SaveImage", new { img = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABQAAAAKCAIAAAA7N+mxAAAAFUlEQVR4nGP4z8BANiJf56jmEaMZADFExzl02osRAAAAAElFTkSuQmCC", name = "Profile_GanttExport_Germany", extension = "png" }));

                string workbook = Export(site, "ExportTemplateType=40&ReportFormat=40&ScenarioID=" + scenarioID);
                Assert.Contains("Gantt - Germany", workbook);
                Assert.Contains("12.5", workbook);
            }
        }

        /// <summary>Posts a Dynamic export of the report fields (name=value&amp;...) as the export page's form, leaving the user's other exports in place, and returns the text of the xlsx it downloads.</summary>
        private static string Export(TestSite site, string fields)
        {
            // For example, "ExportTemplateType=40&ReportFormat=40&ScenarioID=5" gives FieldIDs
            // "ExportTemplateType;ReportFormat;ScenarioID", followed by the same pairs and the
            // fixed export settings. ReportFileName gets a GUID, so each export has its own file.
            string form = "FieldIDs=" + string.Join(";", fields.Split('&').Select(o => o.Split('=')[0])) + "&" + fields + "&ReportExportType=50&IsEmptyExportDirectory=0&ReportFileName=p10_" + Guid.NewGuid().ToString("N");
            HttpResponseMessage export = site.Client.PostAsync(TestSite.Url + "/modules/UserControls/online_model/global/export.aspx", new StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
            // The file is fetched from the path in the response's Location header. A reply without
            // that header makes Location null, and this line then throws.
            Uri download = new Uri(TestSite.Url + export.Headers.Location.PathAndQuery);

            using (var zip = new ZipArchive(new MemoryStream(site.Client.GetByteArrayAsync(download).Result)))
            {
                // An xlsx file is a zip archive. The XML parts under xl/ are joined into one
                // string, so the callers' Contains checks search the raw XML, shared strings and
                // sheet names included.
                return string.Concat(zip.Entries.Where(o => o.FullName.StartsWith("xl/") && o.FullName.EndsWith(".xml")).Select(o => new StreamReader(o.Open()).ReadToEnd()));
            }
        }

        [Fact]
        public void StatusFlow_ReviewGatesSubmissionAndEveryChangeIsInTheHistory()
        {
            using (var site = new TestSite())
            {
                int draftID = NewStatus(site, "Draft");
                int submittedID = NewStatus(site, "Submitted");
                // The plan starts in the new draft status.
                int planID = NewPlan(site, NewCountry(site), draftID);

                // Moving to the submitted status before any review is refused with a "has not been
                // reviewed" error, so site.Call is used here.
                JToken refused = site.Call("ws10.asmx/PlannerSetReviewStatus", new { PlanID = planID, NewStatus = submittedID });
                Assert.Contains("has not been reviewed", (string)refused["ErrorMessage"]);

                // Saving a review row for the plan is what lets the same status change go through
                // next.
                Ws(site, "AccessPlanReviewSave", new { AccessPlanReview = new { AccessPlanReviewID = 0, AccessPlanID = planID }, DeepSave = false });
                Assert.Equal(submittedID, (int)Ws(site, "PlannerSetReviewStatus", new { PlanID = planID, NewStatus = submittedID })["StatusID"]);
                // PlannerSetActiveStatus takes no status argument and leaves the plan with
                // StatusID 1.
                Assert.Equal(1, (int)Ws(site, "PlannerSetActiveStatus", new { PlanID = planID })["StatusID"]);

                JToken history = Ws(site, "AccessPlanStatusHistoryGetByForeignKey", Page(new { AccessPlanID = planID, StatusID = 0, RegionID = 0, FilterPlanIsArchived = -1, IsFilterDateRange = 0, FilterMinDate = (DateTime?)null, FilterMaxDate = (DateTime?)null }))["List"];
                // The history lists every status the plan held, in order: draft from creation,
                // then submitted, then 1. The first entry is credited to the site user, "Site
                // Administrator".
                Assert.Equal(new[] { draftID, submittedID, 1 }, history.Select(o => (int)o["StatusID"]).ToArray());
                Assert.Equal("Site Administrator", (string)history.First()["UserDisplayName"]);
                // Export template 30 for the plan must produce a workbook containing the history
                // title.
                Assert.Contains("Market Access Plan Status History", Export(site, "ExportTemplateType=30&ReportFormat=40&AccessPlanID=" + planID));
            }
        }

        [Fact]
        public void DisplayOrder_NewItemsGoLastAndMovingUpSwapsWithThePrevious()
        {
            using (var site = new TestSite())
            {
                JToken first = Ws(site, "RegionSave", new { Region = new { RegionID = 0, Name = "A " + Guid.NewGuid(), IsActive = true }, DeepSave = false });
                JToken second = Ws(site, "RegionSave", new { Region = new { RegionID = 0, Name = "B " + Guid.NewGuid(), IsActive = true }, DeepSave = false });
                // A new region takes the next DisplayOrder after the previous one. For example, 7
                // then 8.
                Assert.Equal((int)first["DisplayOrder"] + 1, (int)second["DisplayOrder"]);

                // The saved region, exactly as returned, is passed back with IsMoveUp, which swaps
                // it with the region before it.
                Ws(site, "RegionSetDisplayOrder", new { Region = second, IsMoveUp = true });
                // SortColumn "DisplayOrder" overrides Page's default 0, so the list is ordered by
                // display order. The moved region must now come before the first.
                JToken regions = Ws(site, "RegionGetByForeignKey", Page(new { Name = (string)null, SortColumn = "DisplayOrder" }))["List"];
                int[] ids = regions.Select(o => (int)o["RegionID"]).ToArray();
                Assert.True(Array.IndexOf(ids, (int)second["RegionID"]) < Array.IndexOf(ids, (int)first["RegionID"]));

                JToken status = Ws(site, "StatusGetByPrimaryKey", new { StatusID = NewStatus(site, "Ordered"), DeepLoad = false });
                // Moving a status up lowers its DisplayOrder by one. For example, 12 becomes 11.
                JToken moved = Ws(site, "StatusSetDisplayOrder", new { Status = status, IsActive = 1, IsMoveUp = true });
                Assert.Equal((int)status["DisplayOrder"] - 1, (int)moved["DisplayOrder"]);
            }
        }

        [Fact]
        public void PermissionFilters_CountriesPlansAndProductsFollowTheUsersPermission()
        {
            using (var site = new TestSite())
            {
                // Random.Next(1000, 100000) returns 1000 to 99999. A permission ID this test alone
                // uses keeps earlier grants out of the filtered lists.
                int permissionID = new Random().Next(1000, 100000);
                int allowedID = NewCountry(site);
                int otherID = NewCountry(site);
                int allowedPlanID = NewPlan(site, allowedID);
                NewPlan(site, otherID);
                // User 1 gets view rights on only the allowed country under the new permission.
                // The reply is a list, read later with Single() to reuse the row's ID.
                JToken saved = Ws(site, "UserPermissionSaveAllByUser", new { UserID = 1, UserPermissions = new[] { new { PermissionID = permissionID, IsActive = true, UserPermissionCountries = new[] { new { CountryID = allowedID, CanView = true } } } }, DeepSave = true });

                // With IsFilterUserPermission 1, only countries the user may view under this
                // permission are returned: exactly the allowed one.
                JToken countries = Ws(site, "CountryGetByForeignKey", Page(new { IsFilterUserPermission = 1, PermissionID = permissionID, FilterUserID = 1 }))["List"];
                Assert.Equal(new[] { allowedID }, countries.Select(o => (int)o["CountryID"]).ToArray());
                // Plans follow their country's permission, so only the plan in the allowed country
                // is listed.
                JToken plans = Ws(site, "AccessPlanGetByForeignKey", Page(new { PlanTypeID = (int?)null, CountryID = 0, StatusID = 0, IsFilterUserPermission = 1, PermissionID = permissionID, FilterUserID = 1, IsArchived = -1 }))["List"];
                Assert.Equal(new[] { allowedPlanID }, plans.Select(o => (int)o["AccessPlanID"]).ToArray());
                int regionID = (int)Ws(site, "RegionSave", new { Region = new { RegionID = 0, Name = "Allowed " + Guid.NewGuid(), IsActive = true, RegionCountries = new[] { new { CountryID = allowedID } } }, DeepSave = true })["RegionID"];
                // With the region permission filter and IsRequireRegionCountryPermissionExist set,
                // only the region holding the allowed country is returned.
                JToken regions = Ws(site, "RegionGetByForeignKeyAll", Page(new { Name = (string)null, PermissionID = permissionID, IsActive = -1, FilterUserID = 1, IsFilterUserRegionPermission = 1, IsRequireRegionCountryPermissionExist = 1, IsFilterAccessPlanPermission = -1, IsFilterArchivedAccessPlan = -1 }))["List"];
                Assert.Equal(new[] { regionID }, regions.Select(o => (int)o["RegionID"]).ToArray());

                int productID = (int)Ws(site, "ProductSave", new { Product = new { ProductID = 0, Name = "Granted " + Guid.NewGuid(), IsActive = true, ProductPermissions = new[] { new { PermissionID = permissionID, IsActive = true } } }, DeepSave = true })["ProductID"];
                Ws(site, "ProductSave", new { Product = new { ProductID = 0, Name = "Other " + Guid.NewGuid(), IsActive = true }, DeepSave = false });
                // Only the product saved with the permission is listed. The other product has no
                // ProductPermissions row.
                JToken products = Ws(site, "ProductGetByForeignKey", Page(new { Name = (string)null, PermissionID = permissionID, IsActive = -1 }))["List"];
                Assert.Equal(new[] { productID }, products.Select(o => (int)o["ProductID"]).ToArray());

                // saved again with another country: the posted countries replace the stored ones
                Ws(site, "UserPermissionSaveAllByUser", new { UserID = 1, UserPermissions = new[] { new { UserPermissionID = (int)saved.Single()["UserPermissionID"], PermissionID = permissionID, IsActive = true, UserPermissionCountries = new[] { new { CountryID = otherID, CanView = true } } } }, DeepSave = true });
                Assert.Equal(new[] { otherID }, Ws(site, "CountryGetByForeignKey", Page(new { IsFilterUserPermission = 1, PermissionID = permissionID, FilterUserID = 1 }))["List"].Select(o => (int)o["CountryID"]).ToArray());
            }
        }
    }
}
