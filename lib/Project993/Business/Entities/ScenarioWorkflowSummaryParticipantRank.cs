/*
 * Stores one rank per participant within a scenario's workflow section and reads those rows back
 * filtered by scenario, section and participant. Without a user, filtering, sorting and paging all
 * happen in one base call. With a user, the client first loads every matching row unpaged. It then
 * keeps only rows whose ScenarioID is in the set that CSCScenario993.OfflineScenarioIDs returns
 * for that user, and pages what remains.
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
    /// Rank of a participant in a scenario's workflow section.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioWorkflowSummaryParticipantRank993
    {
        [DataMember]
        public int ScenarioWorkflowSummaryParticipantRankID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public int ParticipantID { get; set; }

        [DataMember]
        public int Rank { get; set; }
    }

    /// <summary>
    /// List of CEScenarioWorkflowSummaryParticipantRank993.
    /// </summary>
    [Serializable]
    public class CEScenarioWorkflowSummaryParticipantRank993s : CEntityListBase<CEScenarioWorkflowSummaryParticipantRank993>
    {
    }

    /// <summary>
    /// Columns of CEScenarioWorkflowSummaryParticipantRank993, for sorting and filtering.
    /// </summary>
    public enum enColScenarioWorkflowSummaryParticipantRank993
    {
        None,
        ScenarioWorkflowSummaryParticipantRankID,
        ScenarioID,
        SectionID,
        ParticipantID,
        Rank
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioWorkflowSummaryParticipantRank993" table.
    /// </summary>
    public class CSCScenarioWorkflowSummaryParticipantRank993 : CSCBase<CSCScenarioWorkflowSummaryParticipantRank993, CEScenarioWorkflowSummaryParticipantRank993, CEScenarioWorkflowSummaryParticipantRank993s, enColScenarioWorkflowSummaryParticipantRank993>
    {
        /// <summary>The rows matching the filters (0, -1 or null: any; a user: of the user's offline scenarios), sorted and paged.</summary>
        public CEScenarioWorkflowSummaryParticipantRank993s GetByForeignKey(int ScenarioID = 0, int SectionID = 0, int ParticipantID = 0, int UserID = 0, enColScenarioWorkflowSummaryParticipantRank993 SortColumn = enColScenarioWorkflowSummaryParticipantRank993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // UserID 0 means no user restriction, so the base call can apply the page size and
            // number directly.
            if (UserID == 0)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ScenarioID", ScenarioID, "SectionID", SectionID, "ParticipantID", ParticipantID);
            }
            // A HashSet makes each per-row ScenarioID check a constant-time lookup instead of a
            // scan.
            HashSet<int> scenarioIDs = CSCScenario993.OfflineScenarioIDs(UserID);
            // The base call gets page size and number 0 so that paging happens after the user
            // filter. If the base paged first and the filter then dropped rows, pages would come
            // back short and rows on other pages would never be reached.
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ScenarioID", ScenarioID, "SectionID", SectionID, "ParticipantID", ParticipantID).Where(o => scenarioIDs.Contains(o.ScenarioID)), PageSize, PageNum);
        }
    }
}
