using System;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;
using Base.Data.DataAccess;
using Npgsql;

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the queries that span entities: user summaries, SQL checks, the data layer's cache.
    /// </summary>
    public class CSCApplicationBase
    {
        private static readonly CSCApplicationBase m_instance = new CSCApplicationBase();

        /// <summary>The entity kinds of the KOL views: table, key column, date column.</summary>
        private static readonly Dictionary<string, string[]> m_kolKinds = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "KOL", new[] { "KeyOpinionLeader", "KeyOpinionLeaderID", null } },
            { "Event", new[] { "Event", "EventID", "EventDate" } },
            { "Activity", new[] { "Activity", "ActivityID", "ActivityDate" } },
            { "Resource", new[] { "RepositoryResource", "ResourceID", null } },
            { "ActivityResource", new[] { "RepositoryResource", "ResourceID", null } }
        };

        /// <summary>The single instance.</summary>
        public static CSCApplicationBase Instance()
        {
            return m_instance;
        }

        /// <summary>Forgets what the data layer has read of the tables (their columns), so that a changed schema is read again.</summary>
        public void ClearCache()
        {
            CDAEntityMap.ClearCache();
        }

        /// <summary>True when the select clause can be read from the FROM part (its columns and tables exist).</summary>
        public bool HasColumnSQL(string selectClause, string selectFrom)
        {
            bool retVal = true;

            try
            {
                using (NpgsqlConnection conn = CDAEntityMap.Open())
                using (NpgsqlCommand cmd = new NpgsqlCommand(string.Format("SELECT {0} FROM {1} LIMIT 0", selectClause, selectFrom), conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (PostgresException ex) when (ex.SqlState == "42703" || ex.SqlState == "42P01")
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Name and email of the users (not deleted) whose name or email contains Search, ordered by last and first name,
        /// one page (PageSize 0 = all) with the total in NumItems; FilterType ANNCM_VIEW_DISMISSED_LIST leaves out those who
        /// have dismissed the announcement EntityID.
        /// </summary>
        public CUserBaseDetails UserBaseSummary(string Search = null, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0, enCFilterUserBaseDetailsType FilterType = enCFilterUserBaseDetailsType.Undefined, int? EntityID = null)
        {
            CUserBaseDetails all = new CUserBaseDetails();
            string direction = SortAscending ? "ASC" : "DESC";
            string sql = "SELECT u.\"FirstName\", u.\"LastName\", u.\"Email\" FROM \"User\" u"
                + " WHERE NOT u.\"IsDeleted\""
                + " AND (@p0 = '' OR u.\"FirstName\" ILIKE '%' || @p0 || '%' OR u.\"LastName\" ILIKE '%' || @p0 || '%' OR u.\"Email\" ILIKE '%' || @p0 || '%')"
                + (FilterType == enCFilterUserBaseDetailsType.ANNCM_VIEW_DISMISSED_LIST
                    ? " AND NOT EXISTS (SELECT 1 FROM \"UserEditorAnnouncement\" ua WHERE ua.\"UserID\" = u.\"UserID\" AND ua.\"AnnouncementID\" = @p1 AND ua.\"IsViewed\")"
                    : "")
                + string.Format(" ORDER BY u.\"LastName\" {0}, u.\"FirstName\" {0}, u.\"Email\" {0}", direction);

            CDAEntityMap.Query(sql, new object[] { Search ?? "", EntityID ?? 0 }, typeof(CUserBaseDetail), all);

            CUserBaseDetails retVal = new CUserBaseDetails();
            retVal.AddRange(PageSize > 0 ? all.Skip((Math.Max(PageNum, 1) - 1) * PageSize).Take(PageSize) : all);
            retVal.NumItems = all.Count;
            return retVal;
        }

        /// <summary>The platform roles stored for the user, as the data layer holds them (to compare with the cached ones).</summary>
        public CEUserClassificationPlatformRoles EffectiveUserPermissions(int UserID)
        {
            return CSCUserClassificationPlatformRole.Instance().GetByForeignKey(UserID);
        }

        /// <summary>
        /// Key and name of the entities of a KOL view: ViewType "Parent|Child" (or "Child" with FilterType the parent) with
        /// kinds KOL, Event, Activity, Resource; FilterID (0 = any) the parent they are linked to; name containing Search;
        /// CanAdmin 0 keeps published KOLs only. Sorted by name, one page (PageSize 0 = all) with the total in NumItems.
        /// </summary>
        public CEntitySummaryBases KOL_SummaryView(string ViewType, int FilterID, string FilterType, string Search, int CanAdmin, bool SortAscending, int PageSize, int PageNum)
        {
            string[] kind;
            string sql = KolViewSQL(ViewType, FilterType, FilterID, out kind)
                + (CanAdmin == 0 && kind[0] == "KeyOpinionLeader" ? " AND c.\"IsPublished\"" : "");
            CEntitySummaryBases all = new CEntitySummaryBases();
            CDAEntityMap.Query(sql, new object[] { Search ?? "", FilterID }, typeof(CEntitySummaryBase), all);

            CEntitySummaryBases retVal = new CEntitySummaryBases();
            retVal.SetSortedEntityList(o => o.Name ?? "", all, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }

        /// <summary>The entities of a KOL calendar view (as KOL_SummaryView) dated in FilterYear (0 = any), by date.</summary>
        public CEntityCalendarSummaryBases KOL_CalendarView(string ViewType, int FilterID, string FilterType, string Search, int FilterYear)
        {
            string[] kind;
            string sql = KolViewSQL(ViewType, FilterType, FilterID, out kind);

            if (kind[2] == null)
            {
                throw new ArgumentException("The entities of " + ViewType + " have no date.");
            }

            CEntityCalendarSummaryBases retVal = new CEntityCalendarSummaryBases();
            sql += string.Format(" AND (@p2 = 0 OR EXTRACT(YEAR FROM c.\"{0}\") = @p2) ORDER BY c.\"{0}\", c.\"{1}\"", kind[2], kind[1]);
            CDAEntityMap.Query(sql, new object[] { Search ?? "", FilterID, FilterYear }, typeof(CEntityCalendarSummaryBase), retVal);
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>The query of a KOL view's entities (@p0 search, @p1 parent key), and the kind of its entities.</summary>
        private static string KolViewSQL(string viewType, string filterType, int filterID, out string[] kind)
        {
            string[] parts = (viewType ?? "").Split('|');
            string parentName = parts.Length > 1 ? parts[0] : filterType;
            kind = KolKind(parts[parts.Length - 1]);
            string retVal = string.Format("SELECT c.*, c.\"{1}\" AS \"EntityID\" FROM \"{0}\" c WHERE (@p0 = '' OR c.\"Name\" ILIKE '%' || @p0 || '%')", kind[0], kind[1]);

            if (filterID != 0 && !string.IsNullOrEmpty(parentName))
            {
                string[] parent = KolKind(parentName);
                string link = new[] { kind[0] + parent[0], parent[0] + kind[0] }
                    .FirstOrDefault(t => Convert.ToInt32(CDAEntityMap.Scalar("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = current_schema() AND table_name = @p0", t)) > 0);

                if (link == null)
                {
                    throw new ArgumentException("No link between " + kind[0] + " and " + parent[0] + ".");
                }

                retVal += string.Format(" AND EXISTS (SELECT 1 FROM \"{0}\" l WHERE l.\"{1}\" = c.\"{1}\" AND l.\"{2}\" = @p1)", link, kind[1], parent[1]);
            }

            return retVal;
        }

        private static string[] KolKind(string name)
        {
            string[] retVal;

            if (!m_kolKinds.TryGetValue(name ?? "", out retVal))
            {
                throw new ArgumentException("Unknown KOL view kind: " + name);
            }

            return retVal;
        }
    }
}
