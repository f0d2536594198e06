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
    /// Summary of a scenario's workflow section.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioWorkflowSummary993
    {
        [DataMember]
        public int ScenarioWorkflowSummaryID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public int NumStep { get; set; }

        [DataMember]
        public decimal? MeanStepDuration { get; set; }

        [DataMember]
        public decimal TotalSectionDuration { get; set; }

        [DataMember]
        public decimal? TotalParticipantDuration { get; set; }
    }

    /// <summary>
    /// List of CEScenarioWorkflowSummary993.
    /// </summary>
    [Serializable]
    public class CEScenarioWorkflowSummary993s : CEntityListBase<CEScenarioWorkflowSummary993>
    {
    }

    /// <summary>
    /// Columns of CEScenarioWorkflowSummary993, for sorting and filtering.
    /// </summary>
    public enum enColScenarioWorkflowSummary993
    {
        None,
        ScenarioWorkflowSummaryID,
        ScenarioID,
        SectionID,
        NumStep,
        MeanStepDuration,
        TotalSectionDuration,
        TotalParticipantDuration,
        CountSteps,
        TotalDurationSeconds
    }

    /// <summary>
    /// Extra (computed) columns of CEScenarioWorkflowSummary993 lists.
    /// </summary>
    public enum enColScenarioWorkflowSummary993Ext
    {

    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioWorkflowSummary993" table.
    /// </summary>
    public class CSCScenarioWorkflowSummary993 : CSCBase<CSCScenarioWorkflowSummary993, CEScenarioWorkflowSummary993, CEScenarioWorkflowSummary993s, enColScenarioWorkflowSummary993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any; a user: of the user's offline scenarios), sorted and paged.</summary>
        public CEScenarioWorkflowSummary993s GetByForeignKey(int ScenarioID = 0, int SectionID = 0, int UserID = 0, enColScenarioWorkflowSummary993 SortColumn = enColScenarioWorkflowSummary993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (UserID == 0)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ScenarioID", ScenarioID, "SectionID", SectionID);
            }
            HashSet<int> scenarioIDs = CSCScenario993.OfflineScenarioIDs(UserID);
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ScenarioID", ScenarioID, "SectionID", SectionID).Where(o => scenarioIDs.Contains(o.ScenarioID)), PageSize, PageNum);
        }

        /// <summary>The section summaries of the scenarios of a hospital (0: any) or of an export (null: any).</summary>
        public CEScenarioWorkflowSummary993s GetExportOverall(int HospitalID, string ExportID)
        {
            CEScenario993s scenarios = CSCScenario993.Instance().GetByForeignKey(0, HospitalID, 0, 0, 0, null, null, null, -1, ExportID);
            return PageBase(GetAll().Where(o => scenarios.Any(s => s.ScenarioID == o.ScenarioID)), 0, 0);
        }
    }
}
