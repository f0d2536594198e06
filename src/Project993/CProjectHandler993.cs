/*
 * Customizes the shared web application base for this project. It installs its own user, report
 * and entity-layer handlers and adds an offline database route. Lookup properties load reference
 * data from service singletons once, store it in the application cache under the keys below, and
 * return the cached object on later reads. GetEntitiesRenderer and GetDynamicStylesheetTokens read
 * those properties, so calling them fills the cache. WorkflowCompScenario is built in memory from
 * a fixed step list and is not loaded. GetEntityMetadata sets field labels, order and validation
 * for a few edit forms, and WorkflowScenarioInit prepares an incoming scenario's steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using WebApplication.Base;
using System.Collections.Specialized;
using Project993.Business.Entities;
using Project993.Service.Client;
using System.Text;
using Welravia.Library;
using Welravia.Library.Utils;
using Welravia.Library.Entities;
using Newtonsoft.Json;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;
using Welravia.Web.Utils;
using Base.Business.Entities;

namespace Project993
{
    /// <summary>
    /// Project993 specific customizations
    /// </summary>
    public class CProjectHandler993 : CProjectHandlerBase
    {
        #region PUBLIC CONSTANTS

        /// <summary>
        /// Sent to the client as PRIVATE_COMPANY_NAME by GetEntitiesRenderer.
        /// </summary>
        public const string COMPANY_NAME = "weldatec®";

        /// <summary>
        /// Each key names one cache entry, filled by the property of the matching name. Keys must
        /// stay distinct. If two properties shared a key, the "as" cast in one of them would find
        /// the other's object, get null, and reload and overwrite the entry on every read.
        /// </summary>
        public const string CACHE_KEY_STATES = "States";
        public const string CACHE_KEY_WORKFLOW_MODES = "WorkflowModes";
        public const string CACHE_KEY_WORKFLOW_SECTIONS = "WorkflowSections";
        public const string CACHE_KEY_WORKFLOW_TEMPLATES = "WorkflowTemplates";
        public const string CACHE_KEY_WORKFLOW_STEPS = "WorkflowSteps";
        public const string CACHE_KEY_WORKFLOW_MAP_RENDER_CONFIGS = "WorkflowMapRenderConfigs";
        public const string CACHE_KEY_LOOKUP_WORKFLOW_PARTICIPANTS = "WorkflowParticipants";
        public const string CACHE_KEY_LOOKUP_WORKFLOW_TEMPLATE_STEPS = "LookupWorkflowTemplateSteps";
        public const string CACHE_KEY_WORKFLOW_COMPARISON_SCENARIO = "WorkflowBaseCompScenario";

        /// <summary>
        /// Used in this class only when it is sent to the client as PRIVATE_OFFLINE_MAX_HOSPITALS.
        /// </summary>
        public const int OFFLINE_MAX_HOSPITALS = 40;

        #endregion

        #region CTOR

        /// <summary>
        /// The base constructor runs first, so the UserManager assigned here is the one in place
        /// once construction ends.
        /// </summary>
        public CProjectHandler993() : base()
        {
            // Installs the project's user handler in place of the base manager.
            UserManager = new CUserHandler993();
        }

        #endregion

        #region APPLICATION ENTRY POINT OVERRIDDEN

        /// <summary>
        /// Extends the base route table instead of replacing it, so every base route stays
        /// registered.
        /// </summary>
        protected override Dictionary<string, string> ApplicationRegisterRoutes(Dictionary<string, string> routes)
        {
            // The base routes are collected first. The offline database controller is then added
            // under the "OfflineDatabase" name through a helper that takes the dictionary by ref.
            Dictionary<string, string> _result = base.ApplicationRegisterRoutes(routes);

            //Offline Database Controller (Replicate Databases)
            AddControllerRoute<COfflineDatabaseController993>(ref _result, "OfflineDatabase");

            return _result;
        }

        /// <summary>
        /// Returns a new report handler on every call; no instance is kept.
        /// </summary>
        public override CReportHandlerBase GetReportHandlerInstance()
        {
            return new CReportHandler993();
        }

        #endregion

        #region PUBLIC PROPERTIES

        #region CACHED LOOKUPS

        /// <summary>
        /// States are loaded once and then served from the cache. On a miss, the service result is
        /// fetched with the StateID column enum passed. A null result is replaced by an empty
        /// collection and cached, so an empty list is not fetched again on later reads.
        /// </summary>
        public CEState993s States
        {
            get
            {
                // The "as" cast yields null when the entry is missing or holds another type.
                // Either case counts as a miss.
                CEState993s _states = CCacheManager.GetCacheItem(CACHE_KEY_STATES) as CEState993s;

                // There is no lock between the read and the store. Two reads that miss at the same
                // time each load the data, and the later store wins.
                if (_states == null)
                {
                    _states = CSCState993.Instance().GetByForeignKey(enColState993.StateID, true);
                    if (_states == null)
                    {
                        _states = new CEState993s();
                    }

                    // The empty-collection fallback is cached as well, so callers never receive
                    // null from this property.
                    CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_STATES, _states);
                }

                return _states;
            }
        }

        /// <summary>
        /// Same load-once cache pattern as States, keyed by CACHE_KEY_WORKFLOW_MODES and fetched
        /// with the WorkflowModeID column enum.
        /// </summary>
        public CEWorkflowMode993s WorkflowModes
        {
            get
            {
                CEWorkflowMode993s _workflowModes = CCacheManager.GetCacheItem(CACHE_KEY_WORKFLOW_MODES) as CEWorkflowMode993s;

                if (_workflowModes == null)
                {
                    _workflowModes = CSCWorkflowMode993.Instance().GetByForeignKey(enColWorkflowMode993.WorkflowModeID, true);
                    if (_workflowModes == null)
                    {
                        _workflowModes = new CEWorkflowMode993s();
                    }

                    CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_WORKFLOW_MODES, _workflowModes);
                }

                return _workflowModes;
            }
        }

        /// <summary>
        /// Same cache pattern as States. The fetch passes the SectionID column enum together with
        /// the extra arguments shown. GetDynamicStylesheetTokens and the client renderer both read
        /// this list.
        /// </summary>
        public CEWorkflowSection993s WorkflowSections
        {
            get
            {
                CEWorkflowSection993s _workflowSections = CCacheManager.GetCacheItem(CACHE_KEY_WORKFLOW_SECTIONS) as CEWorkflowSection993s;

                if (_workflowSections == null)
                {
                    // The trailing numeric arguments go to the service unchanged and are not
                    // interpreted here.
                    _workflowSections = CSCWorkflowSection993.Instance().GetByForeignKey(enColWorkflowSection993.SectionID, true, 3, 1);
                    if (_workflowSections == null)
                    {
                        _workflowSections = new CEWorkflowSection993s();
                    }

                    CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_WORKFLOW_SECTIONS, _workflowSections);
                }

                return _workflowSections;
            }
        }

        /// <summary>
        /// Same cache pattern as States, keyed by CACHE_KEY_WORKFLOW_TEMPLATES and fetched with the
        /// TemplateID column enum.
        /// </summary>
        public CEWorkflowTemplate993s WorkflowTemplates
        {
            get
            {
                CEWorkflowTemplate993s _workflowTemplates = CCacheManager.GetCacheItem(CACHE_KEY_WORKFLOW_TEMPLATES) as CEWorkflowTemplate993s;

                if (_workflowTemplates == null)
                {
                    _workflowTemplates = CSCWorkflowTemplate993.Instance().GetByForeignKey(enColWorkflowTemplate993.TemplateID, true);
                    if (_workflowTemplates == null)
                    {
                        _workflowTemplates = new CEWorkflowTemplate993s();
                    }

                    CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_WORKFLOW_TEMPLATES, _workflowTemplates);
                }

                return _workflowTemplates;
            }
        }

        /// <summary>
        /// Same cache pattern as States. GetDynamicStylesheetTokens uses these participants to emit
        /// one icon-colour token per participant.
        /// </summary>
        public CEParticipant993s WorkflowParticipants
        {
            get
            {
                CEParticipant993s _data = CCacheManager.GetCacheItem(CACHE_KEY_LOOKUP_WORKFLOW_PARTICIPANTS) as CEParticipant993s;
                if (_data == null)
                {
                    _data = CSCParticipant993.Instance().GetByForeignKey(enColParticipant993.ParticipantID, true);
                    if (_data == null)
                    {
                        _data = new CEParticipant993s();
                    }

                    CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_LOOKUP_WORKFLOW_PARTICIPANTS, _data);
                }

                return _data;
            }
        }

        /// <summary>
        /// Loads all render configurations and all render template steps. It attaches to each
        /// configuration the steps whose RenderID matches, then caches the combined result. A
        /// configuration with no matching steps keeps whatever MapRenderTemplateSteps value it
        /// already had.
        /// </summary>
        public CEWorkflowMapRenderConfiguration993s WorkflowMapRenderConfigurations
        {
            get
            {
                CEWorkflowMapRenderConfiguration993s _renderConfigs = CCacheManager.GetCacheItem(CACHE_KEY_WORKFLOW_MAP_RENDER_CONFIGS) as CEWorkflowMapRenderConfiguration993s;
                if (_renderConfigs == null)
                {
                    // Configurations are fetched before the steps. The null check on them comes
                    // after the steps fetch, so both service calls run even when one returns null.
                    _renderConfigs = CSCWorkflowMapRenderConfiguration993.Instance().GetByForeignKey(enColWorkflowMapRenderConfiguration993.RenderID, true);
                    CEWorkflowMapRenderTemplateStep993s _renderTemplateSteps = null;
                    // All template steps are read in a single call that passes the DisplayOrder
                    // column enum, instead of one call per configuration. The leading zero
                    // arguments go to the service as they are.
                    _renderTemplateSteps = CSCWorkflowMapRenderTemplateStep993.Instance().GetByForeignKey(0, 0, 0, enColWorkflowMapRenderTemplateStep993.DisplayOrder, true);

                    // An empty step list lets the matching loop run without null checks. Every
                    // configuration then simply receives no steps.
                    if (_renderTemplateSteps == null)
                    {
                        _renderTemplateSteps = new CEWorkflowMapRenderTemplateStep993s();
                    }
                    if (_renderConfigs == null)
                    {
                        _renderConfigs = new CEWorkflowMapRenderConfiguration993s();
                    }

                    IEnumerable<CEWorkflowMapRenderTemplateStep993> _matchingSteps;
                    // The configurations are changed in place before caching, so later cache reads
                    // return them with their steps already attached.
                    foreach (var _mapRenderConfig in _renderConfigs)
                    {
                        // Where keeps the order of the fetched list, so each configuration's steps
                        // keep the order the service returned. Example: steps with RenderIDs 1, 2,
                        // 1 give configuration 1 the first and third step.
                        _matchingSteps = _renderTemplateSteps.Where(x => x.RenderID == _mapRenderConfig.RenderID);
                        if (_matchingSteps != null && _matchingSteps.Any())
                        {
                            // ToArray takes a snapshot. Without it, the property would hold a
                            // deferred query over the local step list.
                            _mapRenderConfig.MapRenderTemplateSteps = _matchingSteps.ToArray();
                        }
                    }

                    CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_WORKFLOW_MAP_RENDER_CONFIGS, _renderConfigs);
                }

                return _renderConfigs;
            }
        }

        /// <summary>
        /// Builds a StepID-keyed dictionary over all workflow steps for direct lookup, and caches
        /// the dictionary rather than the list.
        /// </summary>
        public Dictionary<int, CEWorkflowStep993> LookupWorkflowSteps
        {
            get
            {
                Dictionary<int, CEWorkflowStep993> _data = CCacheManager.GetCacheItem(CACHE_KEY_WORKFLOW_STEPS) as Dictionary<int, CEWorkflowStep993>;

                if (_data == null)
                {
                    // A null service result becomes an empty list, so an empty dictionary is
                    // cached instead of null.
                    CEWorkflowStep993s _workflowSteps = CSCWorkflowStep993.Instance().GetByForeignKey(enColWorkflowStep993.StepID, true);
                    if (_workflowSteps == null)
                    {
                        _workflowSteps = new CEWorkflowStep993s();
                    }

                    _data = new Dictionary<int, CEWorkflowStep993>();
                    foreach (var _workflowStep in _workflowSteps)
                    {
                        // Dictionary.Add throws ArgumentException if two steps share a StepID. In
                        // that case nothing is cached, and the next read tries again.
                        _data.Add(_workflowStep.StepID, _workflowStep);
                    }

                    CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_WORKFLOW_STEPS, _data);
                }

                return _data;
            }
        }

        /// <summary>
        /// Groups every template step by its TemplateID and caches the grouping. Example: steps
        /// (template 1, step 10), (template 2, step 11), (template 1, step 12) give {1: [10, 12],
        /// 2: [11]}. Templates with no steps have no key at all.
        /// </summary>
        public Dictionary<int, CEWorkflowTemplateStep993s> LookupWorkflowTemplateSteps
        {
            get
            {
                Dictionary<int, CEWorkflowTemplateStep993s> _result = CCacheManager.GetCacheItem(CACHE_KEY_LOOKUP_WORKFLOW_TEMPLATE_STEPS) as Dictionary<int, CEWorkflowTemplateStep993s>;
                if (_result == null)
                {
                    _result = new Dictionary<int, CEWorkflowTemplateStep993s>();
                    CEWorkflowTemplateStep993s _allSteps = null;
                    // One fetch for all templates, passing the StepID column enum. Each group
                    // keeps the order of this fetch.
                    _allSteps = CSCWorkflowTemplateStep993.Instance().GetByForeignKey(0, 0, enColWorkflowTemplateStep993.StepID, true);

                    // When the fetch returns null, the empty dictionary is still cached below.
                    // Callers therefore get an empty lookup and not null.
                    if (_allSteps != null)
                    {
                        CEWorkflowTemplateStep993s _templateSteps;
                        int _templateID;
                        // Single pass over the steps. A group's collection is created the first
                        // time its TemplateID is seen and is reused after that.
                        foreach (CEWorkflowTemplateStep993 _workflowStep in _allSteps)
                        {
                            _templateSteps = null;
                            _templateID = _workflowStep.TemplateID;

                            // Checking ContainsKey before Add avoids the ArgumentException that a
                            // second Add for the same TemplateID would raise.
                            if (_result.ContainsKey(_templateID))
                            {
                                _templateSteps = _result[_templateID];
                            }
                            else
                            {
                                _templateSteps = new CEWorkflowTemplateStep993s();
                                _result.Add(_templateID, _templateSteps);
                            }

                            _templateSteps.Add(_workflowStep);
                        }
                    }

                    CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_LOOKUP_WORKFLOW_TEMPLATE_STEPS, _result);
                }

                return _result;
            }
        }

        /// <summary>
        /// Builds a fixed comparison scenario in code and caches it. It holds three sections of
        /// steps with set durations and participants, plus one participant breakdown row per
        /// distinct participant. Nothing is read from the database.
        /// </summary>
        public CEScenario993 WorkflowCompScenario
        {
            get
            {
                // Same cache-miss rule as the lookups above: a missing or wrongly typed entry
                // triggers a rebuild.
                CEScenario993 _scenario = CCacheManager.GetCacheItem(CACHE_KEY_WORKFLOW_COMPARISON_SCENARIO) as CEScenario993;
                if (_scenario == null)
                {
                    // The scenario is given the analysis type that WorkflowScenarioInit checks
                    // when it copies base-scenario steps.
                    _scenario = new CEScenario993();
                    _scenario.AnalysisTypeID = (int)enCEAnalysisType993.Weldatec;
                    _scenario.Name = "weldatec";

                    // A counter passed by ref to GetCompScenarioStep, which increments it after
                    // each use. Steps are numbered 1 to 8 across all sections in the order they
                    // are added.
                    int _displayOrder = 1;
                    CEScenarioWorkflowStep993s _steps = new CEScenarioWorkflowStep993s();
                    // The array sets the section order, and the switch sets the step order inside
                    // each section. Reordering either one changes the DisplayOrder values handed
                    // out.
                    foreach (enCEWorkflowSection993 _section in new enCEWorkflowSection993[] { enCEWorkflowSection993.Preparation, enCEWorkflowSection993.TerminalCleaning, enCEWorkflowSection993.DischargeCleaning })
                    {
                        switch (_section)
                        {
                            case enCEWorkflowSection993.Preparation:
                                // Preparation gets display orders 1 to 5. The first step has a
                                // Nurse participant and the other four have Housekeeping.
                                // Durations are in seconds, for example 60 for the first step.
                                _steps.Add(GetCompScenarioStep(ref _displayOrder, _section, enCEWorkflowStep993.PreparationRoutine, 60, enCEParticipant993.Nurse));
                                _steps.Add(GetCompScenarioStep(ref _displayOrder, _section, enCEWorkflowStep993.PreparationDisinfectant, 150, enCEParticipant993.Housekeeping));
                                _steps.Add(GetCompScenarioStep(ref _displayOrder, _section, enCEWorkflowStep993.PreparationSpayClothWipe, 150, enCEParticipant993.Housekeeping));
                                _steps.Add(GetCompScenarioStep(ref _displayOrder, _section, enCEWorkflowStep993.PreparationContactTime, 100, enCEParticipant993.Housekeeping));
                                _steps.Add(GetCompScenarioStep(ref _displayOrder, _section, enCEWorkflowStep993.PreparationRoomExhaust, 100, enCEParticipant993.Housekeeping));
                                break;
                            // A single step, which takes display order 6.
                            case enCEWorkflowSection993.TerminalCleaning:
                                _steps.Add(GetCompScenarioStep(ref _displayOrder, _section, enCEWorkflowStep993.TerminalCleaningBasicDecon, 100, enCEParticipant993.Housekeeping));
                                break;
                            // Two steps of 30 seconds each, with display orders 7 and 8.
                            case enCEWorkflowSection993.DischargeCleaning:
                                _steps.Add(GetCompScenarioStep(ref _displayOrder, _section, enCEWorkflowStep993.DischargeCleaningDischargeCleanRoom, 30, enCEParticipant993.Housekeeping));
                                _steps.Add(GetCompScenarioStep(ref _displayOrder, _section, enCEWorkflowStep993.DischargeCleaningPostDisinfection, 30, enCEParticipant993.Housekeeping));
                                break;
                        }
                    }

                    // The collection is copied to an array. It is read again just below to build
                    // the breakdown.
                    _scenario.WorkflowSteps = _steps.ToArray();

                    // One breakdown row is made for each distinct participant ID, in order of
                    // first appearance. With the steps above this gives Nurse first and then
                    // Housekeeping, each with NumInvolved 1.
                    CEScenarioWorkflowParticipantBreakdown993s _breakdowns = new CEScenarioWorkflowParticipantBreakdown993s();
                    // Records participant IDs that already have a breakdown row, so a participant
                    // used in several steps gets only one row.
                    Dictionary<int, bool> _lookupScenarioStepParticipant = new Dictionary<int, bool>();
                    foreach (CEScenarioWorkflowStep993 _step in _steps)
                    {
                        if (_step.StepParticipants != null && _step.StepParticipants.Any())
                        {
                            // Where drops participants already recorded from earlier steps, and
                            // Distinct drops repeats within this step. Together they ensure that
                            // the Add to the lookup below never meets a duplicate key.
                            IEnumerable<int> _participantIDs = _step.StepParticipants
                                .Where(x => !_lookupScenarioStepParticipant.ContainsKey(x.ParticipantID))
                                .Select(x => x.ParticipantID)
                                .Distinct();

                            foreach (int _participantID in _participantIDs)
                            {
                                CEScenarioWorkflowParticipantBreakdown993 _breakdown = new CEScenarioWorkflowParticipantBreakdown993();
                                _breakdown.ScenarioID = _scenario.ScenarioID;
                                _breakdown.ParticipantID = _participantID;
                                // Always 1, whatever the number of steps the participant appears
                                // in.
                                _breakdown.NumInvolved = 1;
                                _breakdowns.Add(_breakdown);

                                // The lookup is updated while the deferred query is being
                                // enumerated. This is safe to do because the query reads
                                // StepParticipants, not the dictionary's key collection.
                                _lookupScenarioStepParticipant.Add(_participantID, true);
                            }
                        }
                    }

                    _scenario.WorkflowParticipantBreakdown = _breakdowns.ToArray();
                    // Summaries are left unset in the cached scenario.
                    _scenario.WorkflowSummaryList = null;

                    CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_WORKFLOW_COMPARISON_SCENARIO, _scenario);
                }

                return _scenario;
            }
        }

        #endregion

        /// <summary>
        /// Creates one scenario step for a section and step enum. It takes the current display
        /// order, then increments it through the ref. Each participant gets a participant row with
        /// the full step duration. Example: with displayOrder 3, a 150-second step with one
        /// participant gets DisplayOrder 3 and one 150-second participant row, and the caller's
        /// counter becomes 4.
        /// </summary>
        private CEScenarioWorkflowStep993 GetCompScenarioStep(ref int displayOrder, enCEWorkflowSection993 section, enCEWorkflowStep993 step, decimal duration, params enCEParticipant993[] participants)
        {
            CEScenarioWorkflowStep993 _result = new CEScenarioWorkflowStep993();
            _result.SectionID = (int)section;
            _result.StepID = (int)step;
            // Post-increment: the step gets the current value, and the caller sees the value plus
            // one.
            _result.DisplayOrder = displayOrder++;
            _result.DurationSeconds = duration;
            CEScenarioWorkflowStepParticipant993s _participants = new CEScenarioWorkflowStepParticipant993s();

            // A params array is non-null when arguments are listed. The check covers a caller that
            // passes null explicitly, which then yields an empty participant array.
            if (participants != null)
            {
                foreach (var participant in participants)
                {
                    CEScenarioWorkflowStepParticipant993 _participant = new CEScenarioWorkflowStepParticipant993();
                    _participant.ParticipantID = (int)participant;
                    // Each participant is assigned the whole step duration, not a share of it.
                    _participant.DurationSeconds = duration;
                    _participants.Add(_participant);
                }
            }

            // An empty array is stored rather than null, so code that reads StepParticipants needs
            // no null check.
            _result.StepParticipants = _participants.ToArray();

            return _result;
        }

        #endregion

        #region JAVASCRIPT RENDERING

        /// <summary>
        /// Joins the renderer helpers' output, one result per line, in this order: column enums,
        /// declared columns, enum lookups, named variables, prototypes, and finally the base
        /// renderer output. Reading the cached lookup properties here loads them into the cache on
        /// first use.
        /// </summary>
        public override string GetEntitiesRenderer()
        {
            StringBuilder _result = new StringBuilder();

            //Enums
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospital993>());
            // Each call appends the helper's text for the column enum named by its type argument.
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospital993Ext>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProduct993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColVendor993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColState993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColDepartment993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalDepartment993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColWorkflowTemplate993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColWorkflowTemplateStep993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColWorkflowSection993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColWorkflowStep993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColWorkflowMapRenderConfiguration993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColWorkflowMapRenderConfiguration993Ext>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColWorkflowMapRenderTemplateStep993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColParticipant993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioWorkflowMode993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioWorkflowStep993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioWorkflowStep993Ext>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioWorkflowStepParticipant993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioWorkflowStepParticipant993Ext>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioWorkflowSummary993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioWorkflowSummary993Ext>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioWorkflowSummaryParticipantRank993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioWorkflowParticipantBreakdown993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAnalysisType993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColWorkflowMode993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenario993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenario993Ext>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserExportOption993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserExportOption993Ext>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserExportOptionScenario993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserHospital993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColTempOfflineSyncEntity993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColTempOfflineSyncHospitalDepartment993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColTempOfflineSyncScenario993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCEntityDeleteValidationResult>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEEntitySaveMode993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCEntityDependency993>());

            //Metadata
            _result.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CHospitalScenarioSummary993>());
            // Declared-column output for summary and sync types.
            _result.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<COfflineSyncDetail993>());
            _result.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEHospital993_Sync>());
            _result.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEDepartment993_Sync>());
            _result.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEHospitalDepartment993_Sync>());
            _result.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEScenario993_Sync>());

            //Type Enum Lookups
            _result.AppendLine(CUtils.SerializeEnumToJSON<enCEAnalysisType993>());
            // Enum types serialized with the shared JSON helper.
            _result.AppendLine(CUtils.SerializeEnumToJSON<enCEWorkflowMode993>());
            _result.AppendLine(CUtils.SerializeEnumToJSON<enCEWorkflowSection993>());
            _result.AppendLine(CUtils.SerializeEnumToJSON<enCEWorkflowTemplate993>());
            _result.AppendLine(CUtils.SerializeEnumToJSON<enCEParticipant993>());
            _result.AppendLine(CUtils.SerializeEnumToJSON<enCWorkflowTimerType>());
            _result.AppendLine(CUtils.SerializeEnumToJSON<enCExportTemplateType993>());

            //Private Constants
            _result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_COMPANY_NAME", COMPANY_NAME));
            // Each named variable is built from a cached property. The first render after a cache
            // clear therefore performs the service fetches.
            _result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_STATE_LIST", States));
            _result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_WORKFLOW_MODES", WorkflowModes));
            _result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_WORKFLOW_SECTIONS", WorkflowSections));
            _result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_WORKFLOW_TEMPLATES", WorkflowTemplates));
            _result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_WORKFLOW_MAP_RENDER_CONFIGS", WorkflowMapRenderConfigurations));
            _result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_WORKFLOW_LOOKUP_STEPS", LookupWorkflowSteps));
            _result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_WORKFLOW_PARTICIPANTS", WorkflowParticipants));
            _result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_WORKFLOW_TEMPLATE_STEPS", LookupWorkflowTemplateSteps));
            _result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_WORKFLOW_COMP_SCENARIO", WorkflowCompScenario));
            // Shares the offline hospital limit constant with the client under a fixed name.
            _result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_OFFLINE_MAX_HOSPITALS", OFFLINE_MAX_HOSPITALS));

            //Prototype Overrides (Entities)
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEModelScenario>());
            // Prototype output for the project's entity and sync types.
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEModelScenarioPropertyDetail>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEScenario993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEState993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEHospital993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEDepartment993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEHospitalDepartment993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEScenarioWorkflowStep993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEScenarioWorkflowStepParticipant993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEScenarioWorkflowMode993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEScenarioWorkflowParticipantBreakdown993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEScenarioWorkflowSummaryParticipantRank993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEScenarioWorkflowSummary993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CHospitalScenarioSummary993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CETempOfflineSyncEntity993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CETempOfflineSyncHospitalDepartment993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<CETempOfflineSyncScenario993>());
            _result.AppendLine(CEntitiesRenderer.GetPrototypeJS<COfflineSyncDetail993>());
            // The base output is appended last, after all the project-specific output.
            _result.AppendLine(base.GetEntitiesRenderer());

            return _result.ToString();
        }

        /// <summary>
        /// Retrieves the metadata for a specified entity type.
        /// </summary>
        /// <param name="moduleID">The ID of the module for which the metadata is retrieve. The value for this parameter should always be set to CUtils.MODULE_ID_FOR_ALL.</param>
        /// <param name="strParams">The entity type whose metadata is to be retrieved.</param>
        /// <returns>Returns the metadata of an entity with specified type.</returns>
        public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
        {
            // Unrecognised keys fall through the switch, and this empty detail list is returned.
            CPropertyDetails _result = new CPropertyDetails();

            CPropertyDetail _prop = null;
            int _displayOrder = 0;

            // The key is passed through ForceString before it is matched against the case labels.
            // C# string switches match exactly and are case-sensitive.
            strParams = CLibraryUtils.ForceString(strParams);

            // Each case rebuilds the full property detail list for its entity type, then changes
            // selected properties in place. The result of every findProperty call is used
            // directly, so each named property must exist in that list.
            switch (strParams)
            {
                // Hospital form: Name, AssociationID, ProviderID, IsVerified and StateID are shown
                // with display orders 2, 4, 6, 8 and 10, and their labels and validation are set.
                case "HospitalEdit":
                    _result = CUtils.GetPropertyDetailListForType(typeof(CEHospital993));
                    _prop = findProperty(_result, CUtils.GetPropertyName<CEHospital993>(o => o.Name));
                    // Display orders are fixed, even numbers, not counted.
                    _prop.RenderDisplayOrder = 2;
                    _prop.IsRenderVisible = true;
                    _prop.DisplayName = "Hospital Name";
                    _prop.Validation.IsRequired = true;
                    _prop.SetValidationMaxLength(200);

                    _prop = findProperty(_result, CUtils.GetPropertyName<CEHospital993>(o => o.AssociationID));
                    _prop.RenderDisplayOrder = 4;
                    _prop.IsRenderVisible = true;
                    _prop.DisplayName = "Association ID";
                    _prop.SetValidationMaxLength(10);

                    _prop = findProperty(_result, CUtils.GetPropertyName<CEHospital993>(o => o.ProviderID));
                    _prop.RenderDisplayOrder = 6;
                    _prop.IsRenderVisible = true;
                    _prop.DisplayName = "Medicare Provider ID";
                    _prop.SetValidationMaxLength(10);

                    _prop = findProperty(_result, CUtils.GetPropertyName<CEHospital993>(o => o.IsVerified));
                    _prop.RenderDisplayOrder = 8;
                    _prop.IsRenderVisible = true;
                    _prop.DisplayName = "Is Verified?";

                    _prop = findProperty(_result, CUtils.GetPropertyName<CEHospital993>(o => o.StateID));
                    _prop.RenderDisplayOrder = 10;
                    _prop.IsRenderVisible = true;
                    _prop.DisplayName = "State";
                    // StateID gets a 64-bit integer data format, is required, and has
                    // ExcludeLookupNumericDefault turned on.
                    _prop.DataType = enCDataFormat.esint64;
                    _prop.Validation.IsRequired = true;
                    _prop.Validation.ExcludeLookupNumericDefault = true;

                    break;
                // Product, vendor and department forms follow the same shape: a required Name of
                // up to 200 characters at order 2, and IsVerified at order 8.
                case "ProductEdit":
                    _result = CUtils.GetPropertyDetailListForType(typeof(CEProduct993));
                    _prop = findProperty(_result, CUtils.GetPropertyName<CEProduct993>(o => o.Name));
                    _prop.RenderDisplayOrder = 2;
                    _prop.IsRenderVisible = true;
                    _prop.DisplayName = "Product Name";
                    _prop.Validation.IsRequired = true;
                    _prop.SetValidationMaxLength(200);

                    _prop = findProperty(_result, CUtils.GetPropertyName<CEProduct993>(o => o.IsVerified));
                    _prop.RenderDisplayOrder = 8;
                    _prop.IsRenderVisible = true;
                    _prop.DisplayName = "Is Verified?";

                    break;
                case "VendorEdit":
                    _result = CUtils.GetPropertyDetailListForType(typeof(CEVendor993));
                    _prop = findProperty(_result, CUtils.GetPropertyName<CEVendor993>(o => o.Name));
                    _prop.RenderDisplayOrder = 2;
                    _prop.IsRenderVisible = true;
                    _prop.DisplayName = "Vendor Name";
                    _prop.Validation.IsRequired = true;
                    _prop.SetValidationMaxLength(200);

                    _prop = findProperty(_result, CUtils.GetPropertyName<CEVendor993>(o => o.IsVerified));
                    _prop.RenderDisplayOrder = 8;
                    _prop.IsRenderVisible = true;
                    _prop.DisplayName = "Is Verified?";

                    break;
                case "DepartmentEdit":
                    _result = CUtils.GetPropertyDetailListForType(typeof(CEDepartment993));
                    _prop = findProperty(_result, CUtils.GetPropertyName<CEDepartment993>(o => o.Name));
                    _prop.RenderDisplayOrder = 2;
                    _prop.IsRenderVisible = true;
                    _prop.DisplayName = "Department Name";
                    _prop.Validation.IsRequired = true;
                    _prop.SetValidationMaxLength(200);

                    _prop = findProperty(_result, CUtils.GetPropertyName<CEDepartment993>(o => o.IsVerified));
                    _prop.RenderDisplayOrder = 8;
                    _prop.IsRenderVisible = true;
                    _prop.DisplayName = "Is Verified?";

                    break;
                // Unlike the other cases, display orders here come from a counter that starts at
                // 0. The results are RenderID 0, DateModified 1, Name 2, MaxVisible 3,
                // ExportMaxVisibleRows 4, then the four point properties 5 to 8.
                case "WorkflowMapRenderConfiguration":
                    _result = CUtils.GetPropertyDetailListForType(typeof(CEWorkflowMapRenderConfiguration993));
                   
                    _prop = findProperty(_result, CUtils.GetPropertyName<CEWorkflowMapRenderConfiguration993>(o => o.RenderID));
                    _prop.IsRenderVisible = true;
                    // Post-increment, so RenderID takes 0 and the counter moves to 1.
                    _prop.RenderDisplayOrder = _displayOrder++;
                    _prop.DisplayName = "ID";
                    _prop.IsEditable = false;

                    _prop = findProperty(_result, CUtils.GetPropertyName<CEWorkflowMapRenderConfiguration993>(o => o.DateModified));
                    _prop.IsRenderVisible = true;
                    _prop.RenderDisplayOrder = _displayOrder++;
                    _prop.DisplayName = "Last Updated";
                    _prop.IsEditable = false;

                    _prop = findProperty(_result, CUtils.GetPropertyName<CEWorkflowMapRenderConfiguration993>(o => o.Name));
                    _prop.IsRenderVisible = true;
                    _prop.RenderDisplayOrder = _displayOrder++;
                    _prop.DisplayName = "Name";
                    _prop.Validation.IsRequired = true;
                    _prop.SetValidationMaxLength(100);

                    _prop = findProperty(_result, CUtils.GetPropertyName<CEWorkflowMapRenderConfiguration993>(o => o.MaxVisible));
                    _prop.IsRenderVisible = true;
                    _prop.RenderDisplayOrder = _displayOrder++;
                    _prop.DisplayName = "Max Visible";
                    _prop.Validation.IsRequired = true;

                    _prop = findProperty(_result, CUtils.GetPropertyName<CEWorkflowMapRenderConfiguration993>(o => o.ExportMaxVisibleRows));
                    _prop.IsRenderVisible = true;
                    _prop.RenderDisplayOrder = _displayOrder++;
                    _prop.DisplayName = "Export Max Rows";
                    _prop.Validation.IsRequired = false;

                    // The four point properties are all set the same way: visible, required, and
                    // numbered next from the counter in the listed order.
                    foreach (var propName in new[]            
                        {            
                            CUtils.GetPropertyName<CEWorkflowMapRenderConfiguration993>(o => o.PointStartPctX),
                            CUtils.GetPropertyName<CEWorkflowMapRenderConfiguration993>(o => o.PointStartPctY),
                            CUtils.GetPropertyName<CEWorkflowMapRenderConfiguration993>(o => o.PointEndPctX),
                            CUtils.GetPropertyName<CEWorkflowMapRenderConfiguration993>(o => o.PointEndPctY)
                        }
                    )
                    {
                        _prop = findProperty(_result, propName);
                        // Example: "PointStartPctX" does not match the first Replace and becomes
                        // "Point StartPctX" in the second. "PointEndPctY" becomes "Point EndPctY".
                        _prop.DisplayName = propName.Replace("PointEnd", "Point End").Replace("PointStart", "Point Start");
                        _prop.IsRenderVisible = true;
                        _prop.Validation.IsRequired = true;
                        _prop.RenderDisplayOrder = _displayOrder++;
                    }

                    break;
            }

            return _result;
        }

        /// <summary>
        /// Takes the base include list, sets the version used for four include types, then finds
        /// the first PouchDB include and sets its offline manager flag.
        /// </summary>
        public override List<CResourceIncludeFileBase> GetGlobalIncludeFiles()
        {
            List<CResourceIncludeFileBase> _result = base.GetGlobalIncludeFiles();

            // Canvg is configured with a null version. The helper receives the value unchanged.
            ConfigureGlobalIncludeFileVersion(ref _result, enCResourceIncludeType.Dragula, "3.6.8");
            ConfigureGlobalIncludeFileVersion(ref _result, enCResourceIncludeType.Highcharts, "5.0.6");
            ConfigureGlobalIncludeFileVersion(ref _result, enCResourceIncludeType.PouchDB, "6.3.4");
            ConfigureGlobalIncludeFileVersion(ref _result, enCResourceIncludeType.Canvg, null);

            // The "as" cast gives null when there is no PouchDB include or it is not a
            // CResourcePouchDB. In that case the flag is not set.
            IEnumerable<CResourceIncludeFileBase> _matchingIncludes = _result.Where(x => x.ResourceType == enCResourceIncludeType.PouchDB);
            CResourcePouchDB _pouchDB = _matchingIncludes.FirstOrDefault() as CResourcePouchDB;
            if (_pouchDB != null)
            {
                // The flag follows the application's ToggleManifestCache setting.
                _pouchDB.IncludeOfflineManager = CAppManager.ToggleManifestCache;
            }

            return _result;
        }

        /// <summary>
        /// Adds colour and font tokens, one image token per workflow section, one icon colour token
        /// per participant, and the ID of the Simple workflow mode to the base stylesheet tokens.
        /// </summary>
        public override NameValueCollection GetDynamicStylesheetTokens()
        {
            NameValueCollection _result = base.GetDynamicStylesheetTokens();

            // NameValueCollection.Add keeps existing values. If the base list already has one of
            // these keys, the new value is added next to the old one instead of replacing it.
            _result.Add("COLOR_PRIMARY", "rgb(115,175,183)");
            _result.Add("COLOR_SECONDARY", "rgb(145,18,92)");
            _result.Add("FONT_REGULAR", "'HelveticaNeue-Light'");
            _result.Add("FONT_BOLD", "'HelveticaNeue-Bold'");
            _result.Add("FONT_LIGHT", "'HelveticaNeue-Light'");

            // Reading this property loads the sections into the cache on first use.
            CEWorkflowSection993s _workflowSections = WorkflowSections;
            foreach (var _workflowSection in _workflowSections)
            {
                // Example: a section with SectionID 2 yields the key "IMAGE_WORKFLOW_SECTION_2",
                // with its MapImageName passed through ForceString.
                _result.Add(string.Format("IMAGE_WORKFLOW_SECTION_{0}", _workflowSection.SectionID), _workflowSection.MapImageName.ForceString());
            }

            foreach (CEParticipant993 _participant in WorkflowParticipants)
            {
                // Example: participant 3 yields "PARTICIPANT_ICON_COLOR_3", with its IconHexColor
                // passed through ForceString.
                _result.Add(string.Format("PARTICIPANT_ICON_COLOR_{0}", _participant.ParticipantID), _participant.IconHexColor.ForceString());
            }

            // Sends the numeric value of the Simple mode as text.
            _result.Add("WORKFLOW_MODE_ID_SIMPLE", ((int)enCEWorkflowMode993.Simple).ToString());

            return _result;
        }

        /// <summary>
        /// Prepares an incoming scenario's workflow steps in two passes. First it deserializes any
        /// serialized step JSON into WorkflowSteps. Then, for a new scenario with the analysis type
        /// checked below and a base scenario ID, it replaces those steps with copies of the base
        /// scenario's steps. When both passes apply, the base copy wins.
        /// </summary>
        public void WorkflowScenarioInit(CEScenario993_JSON scenario)
        {
            // Deserialization runs only when the serialized text, after ForceString, is not empty.
            // Otherwise WorkflowSteps is left as it came in.
            if (CLibraryUtils.ForceString(scenario.SerializedWorkflowSteps_JSON) != "")
            {
                try
                {
                    // ISO dates, converted to local time, as Json.NET settings.
                    var _serializationSettings = new JsonSerializerSettings
                    {
                        DateFormatHandling = DateFormatHandling.IsoDateFormat,
                        DateTimeZoneHandling = DateTimeZoneHandling.Local
                    };

                    CEScenarioWorkflowStep993_JSON[] _stepParse1 = JsonConvert.DeserializeObject<CEScenarioWorkflowStep993_JSON[]>(scenario.SerializedWorkflowSteps_JSON, _serializationSettings);
                    scenario.WorkflowSteps = _stepParse1.ToArray();
                }
                catch (Exception ex)
                {
                    // Errors are logged and then rethrown with "throw;", which keeps the original
                    // stack trace. The caller therefore still sees the failure.
                    CUtils.Log(ex, false);
                    throw;
                }
            }

            // Applies only to an unsaved scenario (ScenarioID 0) of this analysis type that names
            // a non-zero base scenario.
            if (scenario != null && scenario.AnalysisTypeID == (int)enCEAnalysisType993.Weldatec && scenario.ScenarioID == 0 && scenario.BaseScenarioID != 0)
            {
                // The base scenario is loaded by primary key, with the same boolean argument the
                // lookups use.
                var _baseScenario = CSCScenario993.Instance().GetByPrimaryKey(scenario.BaseScenarioID, true);

                // A missing base scenario, or one loaded with ScenarioID 0, is reported to the
                // caller as a request validation error.
                if (_baseScenario == null || _baseScenario.ScenarioID == 0)
                {
                    throw new CRequestValidationEx("The base scenario is no longer available or invalid.");
                }
                else
                {
                    CEScenarioWorkflowStep993s _newSteps = new CEScenarioWorkflowStep993s();

                    if (_baseScenario.WorkflowSteps == null)
                    {
                        _baseScenario.WorkflowSteps = new CEScenarioWorkflowStep993[0];
                    }

                    // The new scenario takes the base scenario's template.
                    scenario.BaseTemplateID = _baseScenario.BaseTemplateID;

                    // Seconds are copied only when a workflow mode is set and it is not Simple. A
                    // null mode counts as not copying.
                    bool _copySeconds = scenario.WorkflowMode != null && scenario.WorkflowMode.WorkflowModeID != (int)enCEWorkflowMode993.Simple;
                    CEScenarioWorkflowStep993 _newStep;
                    foreach (CEScenarioWorkflowStep993 _baseWorkflowStep in _baseScenario.WorkflowSteps)
                    {
                        _newStep = new CEScenarioWorkflowStep993();

                        // Each base step is copied into a new step object, so the new scenario
                        // does not share step instances with the loaded base.
                        _baseWorkflowStep.CopyTo(_newStep, _copySeconds);
                        _newSteps.Add(_newStep);
                    }

                    // This replaces any steps deserialized from JSON above.
                    scenario.WorkflowSteps = _newSteps.ToArray();
                }
            }
        }

        /// <summary>
        /// Runs the base save handling first, then passes the same model to the scenario service.
        /// That service maps custom dynamic properties onto static ones after the base has
        /// processed the model.
        /// </summary>
        public override void OnlineModelOnSaveScenario(CEModelScenarioJSON modelScenario)
        {
            base.OnlineModelOnSaveScenario(modelScenario);

            //Handle the processing of any custom dynamic properties into a known static property
            Business.Service.CSScenario993.ScenarioEntityOnUpdate(modelScenario);
        }

        /// <summary>
        /// Adds one custom cache file name for each of three modules to the base list. Other
        /// modules get the base list unchanged.
        /// </summary>
        public override List<string> GetModuleSettingCustomCacheFileNames(enCEModule moduleID)
        {
            List<string> _result = base.GetModuleSettingCustomCacheFileNames(moduleID);

            // A null base result becomes an empty list, so this method never returns null.
            if(_result == null)
            {
                _result = new List<string>();
            }

            switch (moduleID)
            {
                case enCEModule.FINSReport:
                    _result.Add("ctlFinancialImpactAnalysis.html");                            
                    break;
                case enCEModule.EntityAdmin:
                    _result.Add("ctlEntityAdmin.html");
                    break;
                case enCEModule.UserProfile:
                    _result.Add("ctlProfile.html");
                    break;   
            }

            return _result;
        }

        /// <summary>
        /// Returns only the base manifest output, followed by the line break that AppendLine adds.
        /// </summary>
        public override string GetManfiestRenderer()
        {
            StringBuilder _result = new StringBuilder();
                        
            _result.AppendLine(base.GetManfiestRenderer());

            return _result.ToString();
        }

        /// <summary>
        /// When the settings object is a CEAppSettings, the project's entity-layer handler is
        /// assigned before the base method runs, so the base sees it. Any other object is passed
        /// through unchanged.
        /// </summary>
        public override CAppSettings ConfigureAppSetting(object appSettings)
        {
            if (appSettings is CEAppSettings)
            {
                ((CEAppSettings)appSettings).EntityLayerHandler = new Business.Service.CSProject993();
            }

            return base.ConfigureAppSetting(appSettings);
        }

        #endregion      
    }
}
