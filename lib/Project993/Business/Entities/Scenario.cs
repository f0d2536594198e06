/*
 * Holds the scenario record with its hospital and department names and its optional workflow
 * children, plus the client that reads and writes it. GetByPrimaryKey always loads the bare row
 * first; with DeepLoad it then fills the mode, steps, participants, breakdown and summaries from
 * the sibling clients. GetByForeignKey sends the plain equality filters to the base query unpaged,
 * then filters in memory, sorts, pages, and sets the names last. Save writes the scenario row
 * first, so that its key exists before any child row is given it. OfflineScenarioIDs is what the
 * mode, breakdown and step clients use to narrow their rows to one user's offline scenarios.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project993.Business.Entities;

namespace Project993.Business.Entities
{
    /// <summary>
    /// A hospital department's analysis scenario with its cleaning workflow.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenario993
    {
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int AnalysisTypeID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public int? DepartmentID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? BaseTemplateID { get; set; }

        [DataMember]
        public int? ModelScenarioID { get; set; }

        [DataMember]
        public string ExportID { get; set; }

        [DataMember]
        public bool IsReviewed { get; set; }

        [DataMember]
        public DateTime DateAdded { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        /// <summary>
        /// GetByForeignKey keeps only scenarios whose token is at least the UpdateToken filter it
        /// is given.
        /// </summary>
        [DataMember]
        public int UpdateToken { get; set; }

        [DataMember]
        public int BaseScenarioID { get; set; }

        /// <summary>
        /// Set by Named from the hospital table; null when the hospital key is not found there.
        /// </summary>
        [DataMember]
        public string HospitalIDName { get; set; }

        [DataMember]
        public string DepartmentIDName { get; set; }

        [DataMember]
        public string SerializedWorkflowSteps_JSON { get; set; }

        [DataMember]
        public CEModelScenario ModelScenario { get; set; }

        [DataMember]
        public CEScenarioWorkflowMode993 WorkflowMode { get; set; }

        /// <summary>
        /// On a deep save, stored steps missing from this array are deleted; leaving it null leaves
        /// the stored steps untouched.
        /// </summary>
        [DataMember]
        public CEScenarioWorkflowStep993[] WorkflowSteps { get; set; }

        [DataMember]
        public CEScenarioWorkflowParticipantBreakdown993[] WorkflowParticipantBreakdown { get; set; }

        [DataMember]
        public CEScenarioWorkflowSummary993[] WorkflowSummaryList { get; set; }
    }

    /// <summary>
    /// CEScenario993 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenario993_JSON : CEScenario993
    {
    }

    /// <summary>
    /// List of CEScenario993.
    /// </summary>
    [Serializable]
    public class CEScenario993s : CEntityListBase<CEScenario993>
    {
    }

    /// <summary>
    /// Columns of CEScenario993, for sorting and filtering.
    /// </summary>
    [Flags]
    public enum enColScenario993
    {
        /// <summary>
        /// Powers of two, so columns can be or-ed together. Name | HospitalID is 36, which is no
        /// single member, so GetByForeignKey falls back to its fixed hospital, department and name
        /// order.
        /// </summary>
        None = 0,
        ScenarioID = 1,
        AnalysisTypeID = 2,
        HospitalID = 4,
        DepartmentID = 8,
        UserID = 16,
        Name = 32,
        BaseTemplateID = 64,
        ModelScenarioID = 128,
        ExportID = 256,
        IsReviewed = 512,
        DateAdded = 1024,
        DateModified = 2048,
        UpdateToken = 4096,
        BaseTemplateName = 8192,
        ELST = 16384,
        EST = 32768
    }

    /// <summary>
    /// Extra (computed) columns of CEScenario993 lists.
    /// </summary>
    public enum enColScenario993Ext
    {

    }

    /// <summary>
    /// Analysis types.
    /// </summary>
    public enum enCEAnalysisType993
    {
        Workflow = 1,
        Financial = 2,
        Weldatec = 3
    }

    /// <summary>
    /// Columns of analysis types.
    /// </summary>
    public enum enColAnalysisType993
    {
        None,
        AnalysisTypeID,
        Name
    }

    /// <summary>
    /// A scenario made offline, with the sync row it came from.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenario993_Sync : CEScenario993
    {
        /// <summary>
        /// IsValid needs this to be set and to carry a MappedHospitalID.
        /// </summary>
        [DataMember]
        public CETempOfflineSyncScenario993 SyncDetail { get; set; }

        /// <summary>True when the sync row maps the scenario's hospital.</summary>
        public bool IsValid()
        {
            // The null check comes first, so a missing sync row gives false instead of throwing.
            return SyncDetail != null && SyncDetail.MappedHospitalID.HasValue;
        }

        /// <summary>Makes the scenario and its steps new rows (keys 0).</summary>
        public void ForceEmptyIDs()
        {
            // Only the scenario and step keys are cleared. Participants keep their own keys, and
            // Save later gives them step.ScenarioStepID.
            ScenarioID = 0;
            foreach (CEScenarioWorkflowStep993 step in WorkflowSteps ?? new CEScenarioWorkflowStep993[0])
            {
                step.ScenarioStepID = 0;
                step.ScenarioID = 0;
            }
        }
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "Scenario993" table.
    /// </summary>
    public class CSCScenario993 : CSCBase<CSCScenario993, CEScenario993, CEScenario993s, enColScenario993>
    {
        /// <summary>The scenario with this key (with its hospital and department names, and its workflow when DeepLoad), or null.</summary>
        public CEScenario993 GetByPrimaryKey(int ScenarioID, bool DeepLoad = false)
        {
            // Always loaded shallow, because the deep parts are fetched by hand below.
            CEScenario993 retVal = GetByPrimaryKeyBase(ScenarioID, false);
            // Wrapping the row and dropping nulls lets a missing key pass Named an empty sequence.
            // Named still reads both name tables in that case.
            Named(new[] { retVal }.Where(o => o != null));
            if (retVal != null && DeepLoad)
            {
                // The mode row is keyed by the scenario's own key.
                retVal.WorkflowMode = CSCScenarioWorkflowMode993.Instance().GetByPrimaryKey(ScenarioID);
                // Sorting by DisplayOrder here lets callers use the array order as the workflow
                // order.
                retVal.WorkflowSteps = CSCScenarioWorkflowStep993.Instance().GetByForeignKey(ScenarioID).OrderBy(o => o.DisplayOrder).ToArray();
                foreach (CEScenarioWorkflowStep993 step in retVal.WorkflowSteps)
                {
                    // One participant query is run for each step.
                    step.StepParticipants = CSCScenarioWorkflowStepParticipant993.Instance().GetByForeignKey(step.ScenarioStepID).ToArray();
                }
                retVal.WorkflowParticipantBreakdown = CSCScenarioWorkflowParticipantBreakdown993.Instance().GetByForeignKey(ScenarioID).ToArray();
                retVal.WorkflowSummaryList = CSCScenarioWorkflowSummary993.Instance().GetByForeignKey(ScenarioID).ToArray();
            }
            return retVal;
        }

        /// <summary>
        /// The scenarios matching the filters (0, -1 or null: any; the default date: any), sorted (several columns may be
        /// or-ed: then by hospital, department and name) and paged, with their hospital and department names.
        /// </summary>
        public CEScenario993s GetByForeignKey(int AnalysisTypeID = 0, int HospitalID = 0, int? DepartmentID = 0, int UserID = 0, int? ModelScenarioID = 0, string Name = null, DateTime? FilterMinDate = null, DateTime? FilterMaxDate = null, int IsReviewed = -1, string ExportID = null, int HasModelScenarioID = -1, int OfflineUserID = 0, int UpdateToken = 0, enColScenario993 SortColumn = enColScenario993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // True for None and for any single column; false for any combination of columns.
            bool isOneColumn = Enum.IsDefined(typeof(enColScenario993), SortColumn);
            // Pages 0 and 0 fetch every match, because the filters below run in memory and paging
            // happens last. IsReviewed -1 becomes null (any), 1 becomes true, and any other value
            // becomes false.
            IEnumerable<CEScenario993> retVal = GetByForeignKeyBase(isOneColumn ? SortColumn : enColScenario993.None, SortAscending, 0, 0,
                "AnalysisTypeID", AnalysisTypeID, "HospitalID", HospitalID, "DepartmentID", DepartmentID, "UserID", UserID, "ModelScenarioID", ModelScenarioID, "Name", Name,
                "IsReviewed", IsReviewed < 0 ? null : (object)(IsReviewed == 1));
            // A null DateModified fails both date comparisons, so unmodified scenarios drop out
            // whenever a date filter is active. For HasModelScenarioID, -1 means any, 1 means the
            // scenario must have a model scenario, and other values mean it must not.
            retVal = retVal.Where(o => (!CSCHospital993.IsFilterDate(FilterMinDate) || o.DateModified >= FilterMinDate) && (!CSCHospital993.IsFilterDate(FilterMaxDate) || o.DateModified <= FilterMaxDate)
                && (HasModelScenarioID < 0 || o.ModelScenarioID.HasValue == (HasModelScenarioID == 1)) && o.UpdateToken >= UpdateToken);
            if (!string.IsNullOrEmpty(ExportID))
            {
                // The export list is read once, before the lazy filter below runs.
                CEUserExportOptionScenario993s exportScenarios = CSCUserExportOptionScenario993.Instance().GetByForeignKey(ExportID);
                // The Select stamps ExportID onto each kept scenario object. It runs only when the
                // sequence is enumerated.
                retVal = retVal.Where(o => exportScenarios.Any(e => e.ScenarioID == o.ScenarioID)).Select(o => { o.ExportID = ExportID; return o; });
            }
            if (OfflineUserID != 0)
            {
                CEUserHospital993s userHospitals = CSCUserHospital993.Instance().GetByForeignKey(OfflineUserID);
                // A scenario is kept only if its hospital is one of the offline user's hospitals.
                retVal = retVal.Where(o => userHospitals.Any(u => u.HospitalID == o.HospitalID));
            }
            if (!isOneColumn)
            {
                // For a combined sort the order is always ascending; SortAscending is not
                // consulted here.
                retVal = retVal.OrderBy(o => o.HospitalID).ThenBy(o => o.DepartmentID).ThenBy(o => o.Name);
            }
            // Paging runs before Named, so names are set only on the returned page.
            return Named(PageBase(retVal, PageSize, PageNum));
        }

        /// <summary>Keys of the user's scenarios in the user's offline hospitals (what the offline application holds).</summary>
        internal static HashSet<int> OfflineScenarioIDs(int UserID)
        {
            // The same user is passed as both owner and offline user, giving that user's own
            // scenarios in that user's hospitals.
            return new HashSet<int>(Instance().GetByForeignKey(UserID: UserID, OfflineUserID: UserID).Select(o => o.ScenarioID));
        }

        /// <summary>The scenarios with their hospital and department names set.</summary>
        private static T Named<T>(T items) where T : IEnumerable<CEScenario993>
        {
            // Both tables are read in full on every call. ToDictionary throws if a key appears
            // twice.
            Dictionary<int, string> hospitals = CSCHospital993.Instance().GetAll().ToDictionary(o => o.HospitalID, o => o.Name);
            Dictionary<int, string> departments = CSCDepartment993.Instance().GetAll().ToDictionary(o => o.DepartmentID, o => o.Name);
            string name;
            foreach (CEScenario993 item in items)
            {
                item.HospitalIDName = hospitals.TryGetValue(item.HospitalID, out name) ? name : null;
                // A scenario without a department, or with an unknown one, gets a null name.
                item.DepartmentIDName = item.DepartmentID.HasValue && departments.TryGetValue(item.DepartmentID.Value, out name) ? name : null;
            }
            return items;
        }

        /// <summary>Inserts or updates the scenario (and its workflow mode and steps, then their summaries, when deepSave); returns it.</summary>
        public CEScenario993 Save(CEAppSettings appSettings, CEScenario993 item, string comment = "", bool deepSave = false)
        {
            // Children are saved here by hand, so the base save is shallow.
            CEScenario993 retVal = SaveBase(item, false);
            if (retVal != null && deepSave)
            {
                if (item.WorkflowMode != null)
                {
                    // The key comes from the saved row, so a scenario inserted just now passes its
                    // new key to the mode.
                    item.WorkflowMode.ScenarioID = retVal.ScenarioID;
                    retVal.WorkflowMode = CSCScenarioWorkflowMode993.Instance().Save(appSettings, item.WorkflowMode);
                }
                if (item.WorkflowSteps != null)
                {
                    // Deletion runs before the saves. Stored steps 5, 6 and 7 against posted steps
                    // 5 and 0 delete 6 and 7; a posted 0 matches no stored row.
                    foreach (CEScenarioWorkflowStep993 stored in CSCScenarioWorkflowStep993.Instance().GetByForeignKey(retVal.ScenarioID).Where(o => !item.WorkflowSteps.Any(s => s.ScenarioStepID == o.ScenarioStepID)))
                    {
                        CSCScenarioWorkflowStep993.Instance().Delete(appSettings, stored);
                    }
                    foreach (CEScenarioWorkflowStep993 step in item.WorkflowSteps)
                    {
                        step.ScenarioID = retVal.ScenarioID;
                        CSCScenarioWorkflowStep993.Instance().Save(appSettings, step);
                        // A step with null participants saves no participants.
                        foreach (CEScenarioWorkflowStepParticipant993 participant in step.StepParticipants ?? new CEScenarioWorkflowStepParticipant993[0])
                        {
                            // The key is read from the step object after its save, not from the
                            // value Save returns.
                            participant.ScenarioStepID = step.ScenarioStepID;
                            CSCScenarioWorkflowStepParticipant993.Instance().Save(appSettings, participant);
                        }
                    }
                    // Runs only when steps were posted; a save that changes only the mode skips
                    // it.
                    CSCProject993.Instance().ScenarioEntityOnUpdate(null, retVal.ScenarioID, 0);
                }
            }
            return retVal;
        }

        /// <summary>Deletes the scenarios.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEScenario993> items)
        {
            foreach (CEScenario993 item in items)
            {
                // Each scenario is deleted with its own call.
                DeleteBase(item);
            }
        }

        /// <summary>Saves scenarios made offline (with their workflow); returns them saved.</summary>
        public CEScenario993s SaveOfflineScenarios(CEAppSettings appSettings, int TokenID, CEScenario993_Sync[] items)
        {
            CEScenario993s retVal = new CEScenario993s();
            // AddRange enumerates the lazy Select, so each scenario is saved deeply, one after
            // another, in the given order.
            retVal.AddRange(items.Select(o => Save(appSettings, o, "offline", true)));
            return retVal;
        }
    }
}
