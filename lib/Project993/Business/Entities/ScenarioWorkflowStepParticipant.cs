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
    /// A participant of a scenario workflow step.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioWorkflowStepParticipant993
    {
        [DataMember]
        public int ScenarioStepParticipantID { get; set; }

        [DataMember]
        public int ScenarioStepID { get; set; }

        [DataMember]
        public int ParticipantID { get; set; }

        [DataMember]
        public decimal? DurationSeconds { get; set; }
    }

    /// <summary>
    /// CEScenarioWorkflowStepParticipant993 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioWorkflowStepParticipant993_JSON : CEScenarioWorkflowStepParticipant993
    {
    }

    /// <summary>
    /// List of CEScenarioWorkflowStepParticipant993.
    /// </summary>
    [Serializable]
    public class CEScenarioWorkflowStepParticipant993s : CEntityListBase<CEScenarioWorkflowStepParticipant993>
    {
    }

    /// <summary>
    /// Columns of CEScenarioWorkflowStepParticipant993, for sorting and filtering.
    /// </summary>
    public enum enColScenarioWorkflowStepParticipant993
    {
        None,
        ScenarioStepParticipantID,
        ScenarioStepID,
        ParticipantID,
        DurationSeconds
    }

    /// <summary>
    /// Extra (computed) columns of CEScenarioWorkflowStepParticipant993 lists.
    /// </summary>
    public enum enColScenarioWorkflowStepParticipant993Ext
    {

    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioWorkflowStepParticipant993" table.
    /// </summary>
    public class CSCScenarioWorkflowStepParticipant993 : CSCBase<CSCScenarioWorkflowStepParticipant993, CEScenarioWorkflowStepParticipant993, CEScenarioWorkflowStepParticipant993s, enColScenarioWorkflowStepParticipant993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any; a scenario or user: of the scenario's or the user's offline scenarios' steps), sorted and paged.</summary>
        public CEScenarioWorkflowStepParticipant993s GetByForeignKey(int ScenarioStepID = 0, int ParticipantID = 0, int ScenarioID = 0, int UserID = 0, enColScenarioWorkflowStepParticipant993 SortColumn = enColScenarioWorkflowStepParticipant993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (ScenarioID == 0 && UserID == 0)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ScenarioStepID", ScenarioStepID, "ParticipantID", ParticipantID);
            }
            HashSet<int> stepIDs = new HashSet<int>(CSCScenarioWorkflowStep993.Instance().GetByForeignKey(ScenarioID, 0, 0, UserID).Select(o => o.ScenarioStepID));
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ScenarioStepID", ScenarioStepID, "ParticipantID", ParticipantID).Where(o => stepIDs.Contains(o.ScenarioStepID)), PageSize, PageNum);
        }

        /// <summary>The row with this key, or null.</summary>
        public CEScenarioWorkflowStepParticipant993 GetByPrimaryKey(int ScenarioStepParticipantID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ScenarioStepParticipantID, DeepLoad);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEScenarioWorkflowStepParticipant993 Save(CEAppSettings appSettings, CEScenarioWorkflowStepParticipant993 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the row, then recomputes its scenario's summaries.</summary>
        public void Delete(CEAppSettings appSettings, CEScenarioWorkflowStepParticipant993 item)
        {
            DeleteBase(item);
            CSCProject993.Instance().ScenarioEntityOnUpdate("scenario_step", 0, item.ScenarioStepID);
        }

        /// <summary>Inserts or updates the participants; returns them saved.</summary>
        public CEScenarioWorkflowStepParticipant993[] SaveAll(CEAppSettings appSettings, CEScenarioWorkflowStepParticipant993[] items, string comment = "", bool deepSave = false)
        {
            return items.Select(o => SaveBase(o, deepSave)).ToArray();
        }
    }
}
