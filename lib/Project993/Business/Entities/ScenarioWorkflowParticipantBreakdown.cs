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
    /// Number of staff of a participant kind involved in a scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioWorkflowParticipantBreakdown993
    {
        [DataMember]
        public int ScenarioWorkflowParticipantBreakdownID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int ParticipantID { get; set; }

        [DataMember]
        public int NumInvolved { get; set; }
    }

    /// <summary>
    /// List of CEScenarioWorkflowParticipantBreakdown993.
    /// </summary>
    [Serializable]
    public class CEScenarioWorkflowParticipantBreakdown993s : CEntityListBase<CEScenarioWorkflowParticipantBreakdown993>
    {
    }

    /// <summary>
    /// Columns of CEScenarioWorkflowParticipantBreakdown993, for sorting and filtering.
    /// </summary>
    public enum enColScenarioWorkflowParticipantBreakdown993
    {
        None,
        ScenarioWorkflowParticipantBreakdownID,
        ScenarioID,
        ParticipantID,
        NumInvolved
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioWorkflowParticipantBreakdown993" table.
    /// </summary>
    public class CSCScenarioWorkflowParticipantBreakdown993 : CSCBase<CSCScenarioWorkflowParticipantBreakdown993, CEScenarioWorkflowParticipantBreakdown993, CEScenarioWorkflowParticipantBreakdown993s, enColScenarioWorkflowParticipantBreakdown993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any; a user: of the user's offline scenarios), sorted and paged.</summary>
        public CEScenarioWorkflowParticipantBreakdown993s GetByForeignKey(int ScenarioID = 0, int ParticipantID = 0, int UserID = 0, enColScenarioWorkflowParticipantBreakdown993 SortColumn = enColScenarioWorkflowParticipantBreakdown993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (UserID == 0)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ScenarioID", ScenarioID, "ParticipantID", ParticipantID);
            }
            HashSet<int> scenarioIDs = CSCScenario993.OfflineScenarioIDs(UserID);
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ScenarioID", ScenarioID, "ParticipantID", ParticipantID).Where(o => scenarioIDs.Contains(o.ScenarioID)), PageSize, PageNum);
        }
    }
}
