using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Base.Business.Entities;
using Base.Data.DataAccess;
using Base.Service.Client;
using Project993.Business.Entities;
using Welravia.Web.Utils;

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of project 993's queries over several tables: summaries, dependencies, modification keys, offline sync mapping.
    /// </summary>
    public class CSCProject993
    {
        private static readonly CSCProject993 m_instance = new CSCProject993();

        /// <summary>Scenarios of a workflow analysis of a hospital (@p0, 0: any) and of an export (@p1, "": any).</summary>
        private const string SQL_WORKFLOW_SCENARIOS = "SELECT sc.\"ScenarioID\" FROM \"Scenario993\" sc WHERE sc.\"AnalysisTypeID\" = 1 AND (@p0 = 0 OR sc.\"HospitalID\" = @p0)"
            + " AND (@p1 = '' OR sc.\"ScenarioID\" IN (SELECT \"ScenarioID\" FROM \"UserExportOptionScenario993\" WHERE \"ExportID\" = @p1))";

        /// <summary>The single instance.</summary>
        public static CSCProject993 Instance()
        {
            return m_instance;
        }

        /// <summary>Per workflow section, the mean of the section summaries of the workflow scenarios of a hospital (0: any).</summary>
        public CEScenarioWorkflowSummary993s GetScenarioWorkflowSummaryAverage(int HospitalID)
        {
            CEScenarioWorkflowSummary993s retVal = new CEScenarioWorkflowSummary993s();
            CDAEntityMap.Query("SELECT w.\"SectionID\", ROUND(AVG(w.\"NumStep\"))::integer AS \"NumStep\", AVG(w.\"MeanStepDuration\") AS \"MeanStepDuration\","
                + " AVG(w.\"TotalSectionDuration\") AS \"TotalSectionDuration\", AVG(w.\"TotalParticipantDuration\") AS \"TotalParticipantDuration\""
                + " FROM \"ScenarioWorkflowSummary993\" w WHERE w.\"ScenarioID\" IN (" + SQL_WORKFLOW_SCENARIOS + ") GROUP BY w.\"SectionID\" ORDER BY w.\"SectionID\"",
                new object[] { HospitalID, "" }, typeof(CEScenarioWorkflowSummary993), retVal);
            return retVal;
        }

        /// <summary>The participants involved (sum of the breakdowns) in the workflow scenarios of a hospital (0: any) and an export (null: any).</summary>
        public int GetScenarioWorkflowTotalParticipantsInvolved(int HospitalID, string ExportID)
        {
            return Convert.ToInt32(CDAEntityMap.Scalar("SELECT COALESCE(SUM(\"NumInvolved\"), 0) FROM \"ScenarioWorkflowParticipantBreakdown993\" WHERE \"ScenarioID\" IN ("
                + SQL_WORKFLOW_SCENARIOS + ")", HospitalID, ExportID ?? ""));
        }

        /// <summary>
        /// Lowest, highest and mean turnaround time and number of steps of the workflow scenarios of a hospital (0: any) and an
        /// export (null: any) in a workflow mode (enScenarioWorkflowMode993; None: any, IncrementalSimple counts as Simple).
        /// The turnaround time is the scenario's overall duration, else the sum of its step durations.
        /// </summary>
        public CScenarioReportSummary993 ScenarioReportSummary(int WorkflowModeType, int HospitalID, string ExportID)
        {
            int modeID = WorkflowModeType == (int)enScenarioWorkflowMode993.IncrementalSimple ? (int)enScenarioWorkflowMode993.Simple : WorkflowModeType;
            // One row per scenario: its number of steps (NumStep) and turnaround time (TotalSectionDuration).
            CEScenarioWorkflowSummary993s totals = new CEScenarioWorkflowSummary993s();
            CDAEntityMap.Query("SELECT sc.\"ScenarioID\", COUNT(st.\"ScenarioStepID\")::integer AS \"NumStep\","
                + " COALESCE(MAX(m.\"OverallDuration\"), SUM(COALESCE(st.\"DurationSeconds\", 0)), 0) AS \"TotalSectionDuration\""
                + " FROM \"Scenario993\" sc LEFT JOIN \"ScenarioWorkflowStep993\" st ON st.\"ScenarioID\" = sc.\"ScenarioID\""
                + " LEFT JOIN \"ScenarioWorkflowMode993\" m ON m.\"ScenarioID\" = sc.\"ScenarioID\""
                + " WHERE sc.\"ScenarioID\" IN (" + SQL_WORKFLOW_SCENARIOS + ") AND (@p2 = 0 OR m.\"WorkflowModeID\" = @p2) GROUP BY sc.\"ScenarioID\"",
                new object[] { HospitalID, ExportID ?? "", modeID }, typeof(CEScenarioWorkflowSummary993), totals);

            CScenarioReportSummary993 retVal = new CScenarioReportSummary993();
            if (totals.Any())
            {
                retVal.MinOverallDuration = totals.Min(o => o.TotalSectionDuration);
                retVal.MaxOverallDuration = totals.Max(o => o.TotalSectionDuration);
                retVal.AvgOverallDuration = totals.Average(o => o.TotalSectionDuration);
                retVal.MinNumberSteps = totals.Min(o => o.NumStep);
                retVal.MaxNumberSteps = totals.Max(o => o.NumStep);
                retVal.AvgNumberSteps = (int)Math.Round(totals.Average(o => o.NumStep));
            }
            return retVal;
        }

        /// <summary>Key that changes whenever the signed-in user's hospital list, those hospitals or their scenarios change.</summary>
        public string GetUserHospitalModificationKey()
        {
            int userID = CUtils.GetUser().AuthUserID;
            return Convert.ToString(CDAEntityMap.Scalar("SELECT COUNT(*) || '_' || COALESCE(MAX(uh.\"UserHospitalID\"), 0) || '_' || COALESCE(TO_CHAR(GREATEST(MAX(h.\"DateModified\"),"
                + " (SELECT MAX(s.\"DateModified\") FROM \"Scenario993\" s WHERE s.\"HospitalID\" IN (SELECT \"HospitalID\" FROM \"UserHospital993\" WHERE \"UserID\" = @p0))), 'YYYYMMDDHH24MISSUS'), '')"
                + " FROM \"UserHospital993\" uh LEFT JOIN \"Hospital993\" h ON h.\"HospitalID\" = uh.\"HospitalID\" WHERE uh.\"UserID\" = @p0", userID));
        }

        /// <summary>
        /// The model scenarios of a share type, user and model (0 or null: any), default or not (-1: any), used by a scenario of
        /// this project or not (-1: any), sorted and paged.
        /// </summary>
        public CEModelScenarios ModelScenarioGetByForeignKey(int ShareTypeID, int UserID, int IsDefault, string ModelID, int IsScenarioLinked, enColModelScenario SortColumn = enColModelScenario.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            HashSet<int> linked = new HashSet<int>(CSCScenario993.Instance().GetAll().Where(o => o.ModelScenarioID.HasValue).Select(o => o.ModelScenarioID.Value));
            List<CEModelScenario> items = CSCModelScenario.Instance().GetByForeignKey(ShareTypeID, UserID, IsDefault, ModelID, SortColumn, SortAscending)
                .Where(o => IsScenarioLinked < 0 || linked.Contains(o.ScenarioID) == (IsScenarioLinked == 1)).ToList();
            CEModelScenarios retVal = new CEModelScenarios();
            retVal.AddRange(PageSize > 0 ? items.Skip((Math.Max(PageNum, 1) - 1) * PageSize).Take(PageSize) : items);
            retVal.NumItems = items.Count;
            return retVal;
        }

        /// <summary>Per hospital with scenarios, how many it has and when one last changed.</summary>
        public CHospitalScenarioSummary993s HospitalScenarioSummaryList()
        {
            CHospitalScenarioSummary993s retVal = new CHospitalScenarioSummary993s();
            CDAEntityMap.Query("SELECT \"HospitalID\", COUNT(*)::integer AS \"NumScenarios\", MAX(\"DateModified\") AS \"DateModified\" FROM \"Scenario993\" GROUP BY \"HospitalID\" ORDER BY \"HospitalID\"",
                null, typeof(CHospitalScenarioSummary993), retVal);
            return retVal;
        }

        /// <summary>
        /// The rows referring to each entity of a type ("hosp", "dept", "vendor", "prod"): scenarios, hospital departments and
        /// user hospitals per hospital; scenarios and hospital departments per department. No stored row refers to vendors or products.
        /// </summary>
        public CEntityDependency993s EntityDependencySummary(string EntityType)
        {
            string sql;
            switch (EntityType)
            {
                case "hosp":
                    sql = "SELECT \"HospitalID\" AS \"ID\", 'scenario' AS \"DependencyType\", COUNT(*)::integer AS \"NumDependencies\" FROM \"Scenario993\" GROUP BY \"HospitalID\""
                        + " UNION ALL SELECT \"HospitalID\", 'hosp_dept', COUNT(*)::integer FROM \"HospitalDepartment993\" GROUP BY \"HospitalID\""
                        + " UNION ALL SELECT \"HospitalID\", 'user_hosp', COUNT(*)::integer FROM \"UserHospital993\" GROUP BY \"HospitalID\"";
                    break;
                case "dept":
                    sql = "SELECT \"DepartmentID\" AS \"ID\", 'scenario' AS \"DependencyType\", COUNT(*)::integer AS \"NumDependencies\" FROM \"Scenario993\" WHERE \"DepartmentID\" IS NOT NULL GROUP BY \"DepartmentID\""
                        + " UNION ALL SELECT \"DepartmentID\", 'hosp_dept', COUNT(*)::integer FROM \"HospitalDepartment993\" GROUP BY \"DepartmentID\"";
                    break;
                case "vendor":
                case "prod":
                    sql = null;
                    break;
                default:
                    throw new InvalidOperationException("Unknown entity type " + EntityType);
            }

            CEntityDependency993s retVal = new CEntityDependency993s();
            if (sql != null)
            {
                CDAEntityMap.Query(sql, null, typeof(CEntityDependency993), retVal);
            }
            return retVal;
        }

        /// <summary>
        /// After a scenario or a part of it changed (notification "scenario_step", "scenario_step_part" or "model_scenario", with the
        /// scenario or else the changed entity's key): recomputes the scenario's section summaries, participant ranks and participant
        /// breakdown (each participant involved counts 1) and stamps its DateModified.
        /// </summary>
        public void ScenarioEntityOnUpdate(string NotificationCode, int ScenarioID, int EntityID)
        {
            List<int> scenarioIDs = new List<int>();
            if (ScenarioID != 0)
            {
                scenarioIDs.Add(ScenarioID);
            }
            else if (NotificationCode == "scenario_step_part" || NotificationCode == "scenario_step")
            {
                object id = CDAEntityMap.Scalar(NotificationCode == "scenario_step" ? "SELECT \"ScenarioID\" FROM \"ScenarioWorkflowStep993\" WHERE \"ScenarioStepID\" = @p0"
                    : "SELECT s.\"ScenarioID\" FROM \"ScenarioWorkflowStepParticipant993\" p JOIN \"ScenarioWorkflowStep993\" s ON s.\"ScenarioStepID\" = p.\"ScenarioStepID\" WHERE p.\"ScenarioStepParticipantID\" = @p0", EntityID);
                if (id != null)
                {
                    scenarioIDs.Add(Convert.ToInt32(id));
                }
            }
            else if (NotificationCode == "model_scenario")
            {
                scenarioIDs.AddRange(CSCScenario993.Instance().GetAll().Where(o => o.ModelScenarioID == EntityID).Select(o => o.ScenarioID));
            }

            foreach (int id in scenarioIDs)
            {
                CDAEntityMap.Scalar("DELETE FROM \"ScenarioWorkflowSummary993\" WHERE \"ScenarioID\" = @p0;"
                    + " INSERT INTO \"ScenarioWorkflowSummary993\" (\"ScenarioID\", \"SectionID\", \"NumStep\", \"MeanStepDuration\", \"TotalSectionDuration\", \"TotalParticipantDuration\")"
                    + " SELECT s.\"ScenarioID\", s.\"SectionID\", COUNT(*), AVG(COALESCE(s.\"DurationSeconds\", 0)), SUM(COALESCE(s.\"DurationSeconds\", 0)),"
                    + " (SELECT COALESCE(SUM(p.\"DurationSeconds\"), 0) FROM \"ScenarioWorkflowStepParticipant993\" p JOIN \"ScenarioWorkflowStep993\" s2 ON s2.\"ScenarioStepID\" = p.\"ScenarioStepID\""
                    + " WHERE s2.\"ScenarioID\" = s.\"ScenarioID\" AND s2.\"SectionID\" = s.\"SectionID\")"
                    + " FROM \"ScenarioWorkflowStep993\" s WHERE s.\"ScenarioID\" = @p0 GROUP BY s.\"ScenarioID\", s.\"SectionID\";"
                    + " DELETE FROM \"ScenarioWorkflowSummaryParticipantRank993\" WHERE \"ScenarioID\" = @p0;"
                    + " INSERT INTO \"ScenarioWorkflowSummaryParticipantRank993\" (\"ScenarioID\", \"SectionID\", \"ParticipantID\", \"Rank\")"
                    + " SELECT s.\"ScenarioID\", s.\"SectionID\", p.\"ParticipantID\", RANK() OVER (PARTITION BY s.\"SectionID\" ORDER BY SUM(COALESCE(p.\"DurationSeconds\", 0)) DESC)"
                    + " FROM \"ScenarioWorkflowStepParticipant993\" p JOIN \"ScenarioWorkflowStep993\" s ON s.\"ScenarioStepID\" = p.\"ScenarioStepID\""
                    + " WHERE s.\"ScenarioID\" = @p0 GROUP BY s.\"ScenarioID\", s.\"SectionID\", p.\"ParticipantID\";"
                    + " DELETE FROM \"ScenarioWorkflowParticipantBreakdown993\" WHERE \"ScenarioID\" = @p0;"
                    + " INSERT INTO \"ScenarioWorkflowParticipantBreakdown993\" (\"ScenarioID\", \"ParticipantID\", \"NumInvolved\")"
                    + " SELECT DISTINCT s.\"ScenarioID\", p.\"ParticipantID\", 1 FROM \"ScenarioWorkflowStepParticipant993\" p JOIN \"ScenarioWorkflowStep993\" s ON s.\"ScenarioStepID\" = p.\"ScenarioStepID\" WHERE s.\"ScenarioID\" = @p0;"
                    + " UPDATE \"Scenario993\" SET \"DateModified\" = now() WHERE \"ScenarioID\" = @p0", id);
            }
        }

        /// <summary>Stores the staged offline hospital departments and scenarios of a sync token (unmapped).</summary>
        public void SaveOfflineSyncDetails(int TokenID, CETempOfflineSyncHospitalDepartment993s HospitalDepartments, CETempOfflineSyncScenario993s Scenarios)
        {
            foreach (CETempOfflineSyncHospitalDepartment993 o in HospitalDepartments)
            {
                CDAEntityMap.Scalar("INSERT INTO \"TempOfflineSyncHospitalDepartment993\" (\"TokenID\", \"EntityID\", \"EntityHospitalID\", \"EntityDepartmentID\") VALUES (@p0, @p1, @p2, @p3)",
                    TokenID, o.EntityID, o.EntityHospitalID, o.EntityDepartmentID);
            }
            foreach (CETempOfflineSyncScenario993 o in Scenarios)
            {
                CDAEntityMap.Scalar("INSERT INTO \"TempOfflineSyncScenario993\" (\"TokenID\", \"EntityScenarioID\", \"EntityHospitalID\", \"EntityDepartmentID\") VALUES (@p0, @p1, @p2, @p3)",
                    TokenID, o.EntityScenarioID, o.EntityHospitalID, o.EntityDepartmentID);
            }
        }

        /// <summary>
        /// Maps the staged offline rows of a sync token to stored rows: the hospital-department rows (viewID "hosp_dept") and
        /// the scenario rows ("scenario"; null: both) get the stored hospital and department of the offline ones they name
        /// (TempOfflineSyncEntity993, saved with the offline hospitals and departments; a stored key maps to itself).
        /// isPendingOnly maps only the rows not mapped yet.
        /// </summary>
        public void MapOfflineSyncDetails(int TokenID, bool IsPendingOnly, string ViewID)
        {
            foreach (string table in new[] { "hosp_dept", "scenario" }.Where(o => ViewID == null || o == ViewID))
            {
                string name = table == "hosp_dept" ? "\"TempOfflineSyncHospitalDepartment993\"" : "\"TempOfflineSyncScenario993\"";
                CDAEntityMap.Scalar("UPDATE " + name + " t SET"
                    + " \"MappedHospitalID\" = CASE WHEN t.\"EntityHospitalID\" > 0 THEN t.\"EntityHospitalID\" ELSE (SELECT e.\"MappedID\" FROM \"TempOfflineSyncEntity993\" e"
                    + " WHERE e.\"TokenID\" = t.\"TokenID\" AND e.\"EntityType\" = 'H' AND e.\"EntityID\" = t.\"EntityHospitalID\" LIMIT 1) END,"
                    + " \"MappedDepartmentID\" = CASE WHEN t.\"EntityDepartmentID\" IS NULL OR t.\"EntityDepartmentID\" > 0 THEN t.\"EntityDepartmentID\" ELSE (SELECT e.\"MappedID\" FROM \"TempOfflineSyncEntity993\" e"
                    + " WHERE e.\"TokenID\" = t.\"TokenID\" AND e.\"EntityType\" = 'D' AND e.\"EntityID\" = t.\"EntityDepartmentID\" LIMIT 1) END"
                    + " WHERE t.\"TokenID\" = @p0 AND (NOT @p1 OR t.\"MappedHospitalID\" IS NULL)", TokenID, IsPendingOnly);
            }
        }
    }
}
