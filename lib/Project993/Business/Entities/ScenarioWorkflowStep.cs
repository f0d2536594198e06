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
    /// Stored columns of CEScenarioWorkflowStep993 (generated part).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioWorkflowStep993Base
    {
        [DataMember]
        public int ScenarioStepID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public int StepID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public decimal DurationSeconds { get; set; }

        [DataMember]
        public DateTime? CompletedOn { get; set; }

        [DataMember]
        public CEScenarioWorkflowStepParticipant993[] StepParticipants { get; set; }

        [DataMember]
        public CEScenarioWorkflowStepParticipant993_JSON[] StepParticipantsJSON { get; set; }
    }

    /// <summary>
    /// A step of a scenario's workflow.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioWorkflowStep993 : CEScenarioWorkflowStep993Base
    {
        /// <summary>Copies the step (its section, step, order and participants; the durations when copySeconds) into a new step.</summary>
        public void CopyTo(CEScenarioWorkflowStep993 target, bool copySeconds)
        {
            target.SectionID = SectionID;
            target.StepID = StepID;
            target.DisplayOrder = DisplayOrder;
            target.DurationSeconds = copySeconds ? DurationSeconds : 0;
            target.StepParticipants = StepParticipants == null ? null : StepParticipants.Select(o => new CEScenarioWorkflowStepParticipant993 { ParticipantID = o.ParticipantID, DurationSeconds = copySeconds ? o.DurationSeconds : null }).ToArray();
        }
    }

    /// <summary>
    /// CEScenarioWorkflowStep993 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioWorkflowStep993_JSON : CEScenarioWorkflowStep993
    {
    }

    /// <summary>
    /// List of CEScenarioWorkflowStep993.
    /// </summary>
    [Serializable]
    public class CEScenarioWorkflowStep993s : CEntityListBase<CEScenarioWorkflowStep993>
    {
    }

    /// <summary>
    /// Columns of CEScenarioWorkflowStep993, for sorting and filtering.
    /// </summary>
    public enum enColScenarioWorkflowStep993
    {
        None,
        ScenarioStepID,
        ScenarioID,
        SectionID,
        StepID,
        DisplayOrder,
        DurationSeconds,
        CompletedOn
    }

    /// <summary>
    /// Extra (computed) columns of CEScenarioWorkflowStep993 lists.
    /// </summary>
    public enum enColScenarioWorkflowStep993Ext
    {

    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioWorkflowStep993" table.
    /// </summary>
    public class CSCScenarioWorkflowStep993 : CSCBase<CSCScenarioWorkflowStep993, CEScenarioWorkflowStep993, CEScenarioWorkflowStep993s, enColScenarioWorkflowStep993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any; a user: of the user's offline scenarios), sorted and paged.</summary>
        public CEScenarioWorkflowStep993s GetByForeignKey(int ScenarioID = 0, int SectionID = 0, int StepID = 0, int UserID = 0, enColScenarioWorkflowStep993 SortColumn = enColScenarioWorkflowStep993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (UserID == 0)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ScenarioID", ScenarioID, "SectionID", SectionID, "StepID", StepID);
            }
            HashSet<int> scenarioIDs = CSCScenario993.OfflineScenarioIDs(UserID);
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ScenarioID", ScenarioID, "SectionID", SectionID, "StepID", StepID).Where(o => scenarioIDs.Contains(o.ScenarioID)), PageSize, PageNum);
        }

        /// <summary>The row with this key, or null.</summary>
        public CEScenarioWorkflowStep993 GetByPrimaryKey(int ScenarioStepID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ScenarioStepID, DeepLoad);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEScenarioWorkflowStep993 Save(CEAppSettings appSettings, CEScenarioWorkflowStep993 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the row.</summary>
        public void Delete(CEAppSettings appSettings, CEScenarioWorkflowStep993 item)
        {
            DeleteBase(item);
        }

        /// <summary>Saves the steps (their display order); returns them saved.</summary>
        public CEScenarioWorkflowStep993[] SaveAll(CEAppSettings appSettings, IEnumerable<CEScenarioWorkflowStep993> items, string comment = "")
        {
            return items.Select(o => SaveBase(o, false)).ToArray();
        }
    }
}
