using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using Base.Business.Entities;
using Base.Data.DataAccess;
using Base.Service.Client;
using Project1010.Business.Entities;
using Welravia.Web.Utils;

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the 1010 queries that span entities: scenario and user lists, reagent prices, action emails, access checks.
    /// </summary>
    public class CSCProject1010
    {
        /// <summary>
        /// Scenarios with their details, owner and representative; filters @p0 share type, @p1 owner, @p2 IsDefault (-1 any),
        /// @p3 model, @p4 country, @p5 status (0 any), @p6 search (@p7 1: exact scenario name, else part of name, owner name or email).
        /// </summary>
        private const string SCENARIO_SQL = "SELECT s.*, d.\"CountryID\", c.\"Name\" AS \"CountryIDName\", COALESCE(d.\"StatusID\", 1) AS \"StatusID\","
            + " COALESCE(d.\"IsCountryDefault\", FALSE) AS \"IsCountryDefault\", COALESCE(d.\"PendingDelete\", FALSE) AS \"PendingDelete\","
            + " d.\"DateSubmitted\", d.\"DateApproved\", d.\"BDUserID\", u.\"Email\" AS \"UserEmail\","
            + " NULLIF(TRIM(COALESCE(u.\"FirstName\", '') || ' ' || COALESCE(u.\"LastName\", '')), '') AS \"UserFullName\","
            + " NULLIF(TRIM(COALESCE(b.\"FirstName\", '') || ' ' || COALESCE(b.\"LastName\", '')), '') AS \"BDUserFullName\""
            + " FROM \"ModelScenario\" s LEFT JOIN \"ModelScenarioDetails1010\" d ON d.\"ScenarioID\" = s.\"ScenarioID\""
            + " LEFT JOIN \"Country1010\" c ON c.\"CountryID\" = d.\"CountryID\" LEFT JOIN \"User\" u ON u.\"UserID\" = s.\"UserID\""
            + " LEFT JOIN \"User\" b ON b.\"UserID\" = d.\"BDUserID\""
            + " WHERE (@p0 = 0 OR s.\"ShareTypeID\" = @p0) AND (@p1 = 0 OR s.\"UserID\" = @p1) AND (@p2 = -1 OR s.\"IsDefault\" = (@p2 = 1))"
            + " AND (@p3 = '' OR s.\"ModelID\" = @p3) AND (@p4 = 0 OR d.\"CountryID\" = @p4) AND (@p5 = 0 OR COALESCE(d.\"StatusID\", 1) = @p5)"
            + " AND (@p6 = '' OR (@p7 = 1 AND LOWER(s.\"Name\") = LOWER(@p6)) OR (@p7 <> 1 AND (s.\"Name\" ILIKE '%' || @p6 || '%'"
            + " OR u.\"FirstName\" || ' ' || u.\"LastName\" ILIKE '%' || @p6 || '%' OR u.\"Email\" ILIKE '%' || @p6 || '%')))"
            + " ORDER BY s.\"ScenarioID\"";

        private static readonly CSCProject1010 m_instance = new CSCProject1010();

        /// <summary>The single instance.</summary>
        public static CSCProject1010 Instance()
        {
            return m_instance;
        }

        /// <summary>
        /// The scenarios to review: share type, owner (0: any), default or not (IsDefault 0/1, -1 any), model (null: any), the
        /// country of their details (UserCountryFilter, 0: any), status (ScenarioStatus, 0: any), SearchTerm in the name, owner
        /// name or email; sorted and paged.
        /// </summary>
        public CScenarioSummary1010s ScenarioGetByForeignKeyFilter(int ShareTypeID = 0, int UserID = 0, int IsDefault = -1, string ModelID = null, enColCScenarioSummary1010 SortColumn = enColCScenarioSummary1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0, int UserCountryFilter = 0, int ScenarioStatus = 0, string SearchTerm = null)
        {
            List<CScenarioSummary1010> all = new List<CScenarioSummary1010>();
            CDAEntityMap.Query(SCENARIO_SQL, new object[] { ShareTypeID, UserID, IsDefault, ModelID ?? "", UserCountryFilter, ScenarioStatus, SearchTerm ?? "", -1 }, typeof(CScenarioSummary1010), all);
            return ToPage<CScenarioSummary1010s, CScenarioSummary1010>(all, SortColumn.ToString(), SortAscending, PageSize, PageNum);
        }

        /// <summary>
        /// The model scenarios of a share type and owner (0: any; IsIncludeAllScenarios 1: of every owner), default or not
        /// (-1 any), of a model (null: any) and country (0: any), whose name contains Search (IsUserScenarioNameSearch 1: is
        /// Search) or whose owner matches it; sorted by SortColumn (an enCModelScenario1010Sort) and paged.
        /// </summary>
        public CModelScenario1010s ModelScenarioGetByForeignKeyFilter(short ShareTypeID = 0, int UserID = 0, int IsDefault = -1, string ModelID = null, int CountryID = 0, int IsIncludeAllScenarios = -1, string Search = null, int IsUserScenarioNameSearch = -1, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            List<CModelScenario1010> all = new List<CModelScenario1010>();
            CDAEntityMap.Query(SCENARIO_SQL, new object[] { (int)ShareTypeID, IsIncludeAllScenarios == 1 ? 0 : UserID, IsDefault, ModelID ?? "", CountryID, 0, Search ?? "", IsUserScenarioNameSearch }, typeof(CModelScenario1010), all);
            return ToPage<CModelScenario1010s, CModelScenario1010>(all, ((enCModelScenario1010Sort)SortColumn).ToString(), SortAscending, PageSize, PageNum);
        }

        /// <summary>Saves the scenarios; returns them saved.</summary>
        public CEModelScenarios ModelScenarioSaveAll(CEAppSettings appSettings, CEModelScenarios items, string comment = "")
        {
            CEModelScenarios retVal = new CEModelScenarios();
            foreach (CEModelScenario item in items)
            {
                retVal.Add(CSCModelScenario.Instance().Save(appSettings, item, comment));
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>Makes the given reagents the reagents of their scenarios: saves them and deletes the scenarios' other reagents.</summary>
        public void ModelScenarioReagentSaveAll(CEAppSettings appSettings, CEModelScenarioReagent1010s items, string comment = "")
        {
            foreach (IGrouping<int, CEModelScenarioReagent1010> scenario in items.GroupBy(o => o.ScenarioID))
            {
                HashSet<int> keep = new HashSet<int>(scenario.Select(o => o.ModelScenarioReagentID).Where(o => o != 0));
                foreach (CEModelScenarioReagent1010 stored in CSCModelScenarioReagent1010.Instance().GetByForeignKey(scenario.Key).Where(o => !keep.Contains(o.ModelScenarioReagentID)))
                {
                    CSCModelScenarioReagent1010.Instance().Delete(stored);
                }
                foreach (CEModelScenarioReagent1010 item in scenario)
                {
                    CSCModelScenarioReagent1010.Instance().Save(item);
                }
            }
        }

        /// <summary>
        /// The users (IsDeleted 0/1, -1 any) with this username and email (null: any), receiving access requests, export
        /// approvals (for the country given, -1: no filter) or representing customers of a country (BDUsersForCountry, -1:
        /// no filter, 0: any country), of a country (UserCountryFilter, 0: any) and matching SearchTerm; sorted and paged.
        /// </summary>
        public CUserSummary1010s UserGetByForeignKeyFilter(int IsDeleted = 0, string Username = null, string Email = null, int RequestAccessForCountry = -1, int ExportAprovalForCountry = -1, int BDUsersForCountry = -1, enColCUserSummary1010 SortColumn = enColCUserSummary1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0, int UserCountryFilter = 0, string SearchTerm = null)
        {
            Dictionary<int, string> countryNames = CSCCountry1010.Instance().GetAll().ToDictionary(o => o.CountryID, o => o.Name);
            IEnumerable<CUserRow> rows = FilterUsers(LoadUsers(IsDeleted), Username, Email, SearchTerm, UserCountryFilter);

            if (RequestAccessForCountry != -1)
            {
                rows = rows.Where(o => o.Detail.IsRecieveRequests && o.ReceivesFor(RequestAccessForCountry));
            }
            if (ExportAprovalForCountry != -1)
            {
                rows = rows.Where(o => o.Detail.IsReceiveExportRequests && o.ReceivesFor(ExportAprovalForCountry));
            }
            if (BDUsersForCountry != -1)
            {
                rows = rows.Where(o => o.RoleIDs.Contains((int)enCERole1010.CompanyRepresentative) && (BDUsersForCountry == 0 || o.CountryIDs.Contains(BDUsersForCountry)));
            }

            IEnumerable<CUserSummary1010> items = rows.Select(o => new CUserSummary1010
            {
                UserID = o.User.UserID,
                Username = o.User.Username,
                Email = o.User.Email,
                FirstName = o.User.FirstName,
                LastName = o.User.LastName,
                IsLocked = o.User.IsLocked,
                UserCountryID = o.Detail.CountryID,
                UserCountryIDName = countryNames.ContainsKey(o.Detail.CountryID) ? countryNames[o.Detail.CountryID] : null,
                Institution = o.Detail.Institution,
                AccountStatusID = o.Detail.AccountStatusID
            });
            return ToPage<CUserSummary1010s, CUserSummary1010>(items, SortColumn.ToString(), SortAscending, PageSize, PageNum);
        }

        /// <summary>
        /// The users (IsDeleted 0/1, -1 any) with this username and email (null: any), receiving access request, export
        /// approval and scenario delete emails (0/1, -1 any), of a country (0: any), matching Search, with IsFilterRoleAccess 1
        /// only those the signed-in user may manage; with their details, sorted and paged.
        /// </summary>
        public CUserItem1010s UserGetByForeignKeyFilterV2(int IsDeleted = 0, string Username = null, string Email = null, int IsRequestAccessEmail = -1, int IsExportApprovalEmail = -1, int FilterCountryID = 0, string Search = null, int IsFilterRoleAccess = -1, int IsScenarioDeleteEmail = -1, enColCUserItem1010 SortColumn = enColCUserItem1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEnumerable<CUserRow> rows = FilterUsers(LoadUsers(IsDeleted), Username, Email, Search, FilterCountryID)
                .Where(o => Matches(IsRequestAccessEmail, o.Detail.IsRecieveRequests) && Matches(IsExportApprovalEmail, o.Detail.IsReceiveExportRequests)
                    && Matches(IsScenarioDeleteEmail, o.Detail.IsReceiveScenarioDeleteRequests));

            if (IsFilterRoleAccess == 1)
            {
                rows = Accessible(rows);
            }

            IEnumerable<CUserItem1010> items = rows.Select(o =>
            {
                CUserItem1010 item = CopyUser<CUserItem1010>(o.User);
                item.UserDetail = o.Detail;
                item.UserRoles = o.Roles;
                return item;
            });
            return ToPage<CUserItem1010s, CUserItem1010>(items, SortColumn.ToString(), SortAscending, PageSize, PageNum);
        }

        /// <summary>
        /// The users (not deleted) of a country (0: any), administrators only (HasAdminRole 1), of a role (FilterRoleID, 0: any),
        /// matching Search, with IsFilterRoleAccess 1 only those the signed-in user may manage; sorted by SortColumn (an
        /// enColCUserSummary1010) and paged.
        /// </summary>
        public CUserSearch1010s UserSearch(int CountryID = 0, int HasAdminRole = 0, string Search = null, int IsFilterRoleAccess = -1, int FilterRoleID = 0, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            Dictionary<int, string> countryNames = CSCCountry1010.Instance().GetAll().ToDictionary(o => o.CountryID, o => o.Name);
            HashSet<int> adminRoleIDs = AdminRoleIDs();
            IEnumerable<CUserRow> rows = FilterUsers(LoadUsers(0), null, null, Search, CountryID)
                .Where(o => (HasAdminRole != 1 || o.RoleIDs.Overlaps(adminRoleIDs)) && (FilterRoleID == 0 || o.RoleIDs.Contains(FilterRoleID)));

            if (IsFilterRoleAccess == 1)
            {
                rows = Accessible(rows);
            }

            IEnumerable<CUserSearch1010> items = rows.Select(o => new CUserSearch1010
            {
                UserID = o.User.UserID,
                Username = o.User.Username,
                Email = o.User.Email,
                FirstName = o.User.FirstName,
                LastName = o.User.LastName,
                CountryID = o.Detail.CountryID,
                CountryIDName = countryNames.ContainsKey(o.Detail.CountryID) ? countryNames[o.Detail.CountryID] : null,
                Institution = o.Detail.Institution
            });
            return ToPage<CUserSearch1010s, CUserSearch1010>(items, ((enColCUserSummary1010)SortColumn).ToString(), SortAscending, PageSize, PageNum);
        }

        /// <summary>
        /// The emails of the active users who receive access requests, export approvals or scenario delete requests, or who
        /// are company representatives (each 1 yes, 0 no, -1 no filter). For a country (0: any) representatives must have it;
        /// with IsRestrictUserCountryRequests 1 users restricted to their own countries must have it.
        /// </summary>
        public List<string> ActionUserEmails(int CountryID, int IsRequestAccess = -1, int IsExportApproval = -1, int IsCustomerScenarioSubmission = -1, int IsRestrictUserCountryRequests = -1, int IsReceiveScenarioDeleteRequests = -1)
        {
            IEnumerable<CUserRow> rows = LoadUsers(0)
                .Where(o => !o.User.IsLocked && !string.IsNullOrEmpty(o.User.Email)
                    && Matches(IsRequestAccess, o.Detail.IsRecieveRequests) && Matches(IsExportApproval, o.Detail.IsReceiveExportRequests)
                    && Matches(IsCustomerScenarioSubmission, o.RoleIDs.Contains((int)enCERole1010.CompanyRepresentative))
                    && Matches(IsReceiveScenarioDeleteRequests, o.Detail.IsReceiveScenarioDeleteRequests));

            if (CountryID != 0)
            {
                rows = rows.Where(o => IsCustomerScenarioSubmission == 1 ? o.CountryIDs.Contains(CountryID) : IsRestrictUserCountryRequests != 1 || o.ReceivesFor(CountryID));
            }
            return rows.Select(o => o.User.Email).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>1 when the signed-in user may manage the entity ("User": the user self, an administrator, or the user's company representative), else 0.</summary>
        public int HasEntityAccess(string EntityName, int EntityID)
        {
            int authUserID = CUtils.GetUser().AuthUserID;
            bool retVal = false;

            if (authUserID != 0 && string.Equals(EntityName, "User", StringComparison.OrdinalIgnoreCase))
            {
                CEUserDetail1010 detail = CSCUserDetail1010.Instance().GetByPrimaryKey(EntityID);
                retVal = EntityID == authUserID || IsAdministrator(authUserID) || (detail != null && detail.CompanyRepresentativeID == authUserID);
            }
            return retVal ? 1 : 0;
        }

        /// <summary>
        /// The reagents (ReagentID, 0: any) with their price in the country: Search in the catalog number or description
        /// (IsNameSearch 1: the catalog number is Search), catalog numbers staged under ImportID (null: any), Kind 1 only
        /// those with a price, 0 only those without (-1 all); sorted and paged.
        /// </summary>
        public CReagentCountrySummary1010s ReagentCountrySummary(int ReagentID = 0, int CountryID = 0, string Search = null, string ImportID = null, int IsNameSearch = -1, enColReagentCountrySummary1010 SortColumn = enColReagentCountrySummary1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0, int Kind = -1)
        {
            List<CReagentCountrySummary1010> all = new List<CReagentCountrySummary1010>();
            CDAEntityMap.Query("SELECT r.\"ReagentID\", r.\"Name\", r.\"Description\", @p1 AS \"CountryID\", p.\"ReagentCountryID\", p.\"Price\", p.\"DateModified\""
                + " FROM \"Reagent1010\" r LEFT JOIN \"ReagentCountry1010\" p ON p.\"ReagentID\" = r.\"ReagentID\" AND p.\"CountryID\" = @p1"
                + " WHERE (@p0 = 0 OR r.\"ReagentID\" = @p0)"
                + " AND (@p2 = '' OR (@p4 = 1 AND LOWER(r.\"Name\") = LOWER(@p2)) OR (@p4 <> 1 AND (r.\"Name\" ILIKE '%' || @p2 || '%' OR r.\"Description\" ILIKE '%' || @p2 || '%')))"
                + " AND (@p3 = '' OR EXISTS (SELECT 1 FROM \"ImportTempDetail1010\" t WHERE t.\"ImportID\" = @p3 AND LOWER(t.\"CatalogNo\") = LOWER(r.\"Name\")))"
                + " AND (@p5 = -1 OR (p.\"ReagentCountryID\" IS NOT NULL) = (@p5 = 1))"
                + " ORDER BY r.\"ReagentID\"", new object[] { ReagentID, CountryID, Search ?? "", ImportID ?? "", IsNameSearch, Kind }, typeof(CReagentCountrySummary1010), all);
            string sortProperty = SortColumn == enColReagentCountrySummary1010.LeastRecentlySourced ? "DateModified" : SortColumn.ToString();
            return ToPage<CReagentCountrySummary1010s, CReagentCountrySummary1010>(all, sortProperty, SortAscending, PageSize, PageNum);
        }

        /// <summary>Deletes the catalog numbers staged under the import.</summary>
        public void CleanupTempImportDetail(string importID)
        {
            CDAEntityMap.Scalar("DELETE FROM \"ImportTempDetail1010\" WHERE \"ImportID\" = @p0", importID ?? "");
        }

        /// <summary>The countries of a user: the primary one of the details and the secondary ones.</summary>
        internal static HashSet<int> UserCountryIDs(int userID)
        {
            HashSet<int> retVal = new HashSet<int>();

            if (userID != 0)
            {
                retVal.UnionWith(CSCUserCountry1010.Instance().GetByForeignKey(userID).Select(o => o.CountryID));
                CEUserDetail1010 detail = CSCUserDetail1010.Instance().GetByPrimaryKey(userID);
                if (detail != null && detail.CountryID != 0)
                {
                    retVal.Add(detail.CountryID);
                }
            }
            return retVal;
        }

        /// <summary>A user with the details, countries and roles the 1010 lists filter on.</summary>
        private class CUserRow
        {
            public CEUser User { get; set; }

            public CEUserDetail1010 Detail { get; set; }

            public HashSet<int> CountryIDs { get; set; }

            public HashSet<int> RoleIDs { get; set; }

            public CEUserRole[] Roles { get; set; }

            /// <summary>True when the user's emails are for the country: any country, unless restricted to the user's own.</summary>
            public bool ReceivesFor(int countryID)
            {
                return countryID == 0 || !Detail.IsUserCountryRequests || CountryIDs.Contains(countryID);
            }
        }

        private static List<CUserRow> LoadUsers(int isDeleted)
        {
            Dictionary<int, CEUserDetail1010> details = CSCUserDetail1010.Instance().GetAll().GroupBy(o => o.UserID).ToDictionary(g => g.Key, g => g.First());
            ILookup<int, int> countries = CSCUserCountry1010.Instance().GetAll().ToLookup(o => o.UserID, o => o.CountryID);
            ILookup<int, CEUserRole> roles = CSCUserRole.Instance().GetAll().ToLookup(o => o.UserID);

            return CSCUser.Instance().GetByForeignKey(isDeleted).Select(u =>
            {
                CUserRow row = new CUserRow { User = u, Roles = roles[u.UserID].ToArray() };
                row.Detail = details.ContainsKey(u.UserID) ? details[u.UserID] : new CEUserDetail1010 { UserID = u.UserID };
                row.CountryIDs = new HashSet<int>(countries[u.UserID]);
                row.RoleIDs = new HashSet<int>(row.Roles.Select(o => o.RoleID));
                if (row.Detail.CountryID != 0)
                {
                    row.CountryIDs.Add(row.Detail.CountryID);
                }
                return row;
            }).ToList();
        }

        private static IEnumerable<CUserRow> FilterUsers(IEnumerable<CUserRow> rows, string username, string email, string search, int countryID)
        {
            return rows.Where(o => (string.IsNullOrEmpty(username) || string.Equals(o.User.Username, username, StringComparison.OrdinalIgnoreCase))
                && (string.IsNullOrEmpty(email) || string.Equals(o.User.Email, email, StringComparison.OrdinalIgnoreCase))
                && (countryID == 0 || o.CountryIDs.Contains(countryID))
                && (string.IsNullOrEmpty(search) || new[] { o.User.Username, o.User.Email, o.User.FirstName + " " + o.User.LastName, o.Detail.Institution }
                    .Any(t => t != null && t.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)));
        }

        /// <summary>The users the signed-in user may manage: all for an administrator, else the user self and the customers the user represents.</summary>
        private static IEnumerable<CUserRow> Accessible(IEnumerable<CUserRow> rows)
        {
            int authUserID = CUtils.GetUser().AuthUserID;
            bool isAdministrator = IsAdministrator(authUserID);
            return rows.Where(o => isAdministrator || o.User.UserID == authUserID || (authUserID != 0 && o.Detail.CompanyRepresentativeID == authUserID));
        }

        private static bool IsAdministrator(int userID)
        {
            HashSet<int> adminRoleIDs = AdminRoleIDs();
            return userID != 0 && CSCUserRole.Instance().GetByForeignKey(userID).Any(o => adminRoleIDs.Contains(o.RoleID));
        }

        /// <summary>The administrator roles of 1010 (CRoleHandler1010): the head-office administrator and super user, and the regional administrator.</summary>
        private static HashSet<int> AdminRoleIDs()
        {
            return new HashSet<int> { (int)enCERole1010.Administrator, (int)enCERole1010.SuperUser, (int)enCERole1010.RegionalAdministrator };
        }

        private static bool Matches(int filter, bool value)
        {
            return filter == -1 || (filter == 1) == value;
        }

        private static T CopyUser<T>(CEUser user) where T : CEUser, new()
        {
            T retVal = new T();
            foreach (PropertyInfo prop in typeof(CEUser).GetProperties().Where(p => p.CanRead && p.CanWrite))
            {
                prop.SetValue(retVal, prop.GetValue(user, null), null);
            }
            return retVal;
        }

        /// <summary>One page (pageSize 0 = all) of the items sorted by the named property (none: in order), with the total in NumItems.</summary>
        private static TList ToPage<TList, T>(IEnumerable<T> items, string sortProperty, bool sortAscending, int pageSize, int pageNum) where TList : CEntityListBase<T>, new()
        {
            PropertyInfo prop = typeof(T).GetProperty(sortProperty ?? "");
            TList retVal = new TList();
            retVal.SetSortedEntityList(o => prop == null ? null : prop.GetValue(o, null), items, sortAscending, pageNum, pageSize, 1, true);
            return retVal;
        }
    }
}
