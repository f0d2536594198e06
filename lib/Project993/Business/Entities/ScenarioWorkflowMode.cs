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
    /// Workflow mode chosen for a scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioWorkflowMode993
    {
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int WorkflowModeID { get; set; }

        [DataMember]
        public string WorkflowModeIDName { get; set; }

        [DataMember]
        public DateTime? StartedOn { get; set; }

        [DataMember]
        public DateTime? FinishedOn { get; set; }

        [DataMember]
        public decimal? OverallDuration { get; set; }
    }

    /// <summary>
    /// List of CEScenarioWorkflowMode993.
    /// </summary>
    [Serializable]
    public class CEScenarioWorkflowMode993s : CEntityListBase<CEScenarioWorkflowMode993>
    {
    }

    /// <summary>
    /// Columns of CEScenarioWorkflowMode993, for sorting and filtering.
    /// </summary>
    public enum enColScenarioWorkflowMode993
    {
        None,
        ScenarioID,
        WorkflowModeID,
        StartedOn,
        FinishedOn,
        OverallDuration
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioWorkflowMode993" table.
    /// </summary>
    public class CSCScenarioWorkflowMode993 : CSCBase<CSCScenarioWorkflowMode993, CEScenarioWorkflowMode993, CEScenarioWorkflowMode993s, enColScenarioWorkflowMode993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any; a user: of the user's offline scenarios), sorted and paged.</summary>
        public CEScenarioWorkflowMode993s GetByForeignKey(int ScenarioID = 0, int WorkflowModeID = 0, int UserID = 0, enColScenarioWorkflowMode993 SortColumn = enColScenarioWorkflowMode993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (UserID == 0)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ScenarioID", ScenarioID, "WorkflowModeID", WorkflowModeID);
            }
            HashSet<int> scenarioIDs = CSCScenario993.OfflineScenarioIDs(UserID);
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ScenarioID", ScenarioID, "WorkflowModeID", WorkflowModeID).Where(o => scenarioIDs.Contains(o.ScenarioID)), PageSize, PageNum);
        }

        /// <summary>The row with this key, or null.</summary>
        public CEScenarioWorkflowMode993 GetByPrimaryKey(int ScenarioID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ScenarioID, DeepLoad);
        }

        /// <summary>Inserts or updates the row of this ScenarioID (a key the caller gives); returns it.</summary>
        public CEScenarioWorkflowMode993 Save(CEAppSettings appSettings, CEScenarioWorkflowMode993 item, string comment = "", bool deepSave = false)
        {
            ScalarBase("INSERT INTO \"ScenarioWorkflowMode993\" (\"ScenarioID\") VALUES (@p0) ON CONFLICT DO NOTHING", item.ScenarioID);
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the row.</summary>
        public void Delete(CEAppSettings appSettings, CEScenarioWorkflowMode993 item)
        {
            DeleteBase(item);
        }
    }
}
