using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Base.Business.Entities;
using Base.Data.DataAccess;
using Base.Service.Client;
using Project947.Business.Entities;
using WebApplication;
using Welravia.Web.Utils;

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the queries of project 947 that span entities: the 947 filters (regions, countries, saved filters) over
    /// the platform's lists, summaries and lookups.
    /// </summary>
    public class CSCProject947 : CSCApplicationBase
    {
        /// <summary>
        /// Created once when the type initializes; Instance hides the base class's method of the
        /// same name.
        /// </summary>
        private static readonly CSCProject947 m_instance = new CSCProject947();

        /// <summary>The single instance.</summary>
        public static new CSCProject947 Instance()
        {
            return m_instance;
        }

        /// <summary>The activities of the user (0: any) whose name (IsNameSearch 1) or text holds the search; with a FilterID only those saved under it.</summary>
        public CEActivitys ActivityGetByForeignKey(int? UserID, string Search, int IsNameSearch, string FilterID, enColActivity SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            CEActivitys all = CSCActivity.Instance().GetByForeignKey(UserID, Search, IsNameSearch, SortColumn, SortAscending);
            return Page<CEActivitys, CEActivity>(all.Where(o => IsInFilter(FilterID, o.ActivityID)), PageSize, PageNum);
        }

        /// <summary>The events of the user (0: any) whose name (IsNameSearch 1) or text holds the search; with a FilterID only those saved under it.</summary>
        public CEEvents EventGetByForeignKey(int? UserID, string Search, int IsNameSearch, string FilterID, enColEvent SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            CEEvents all = CSCEvent.Instance().GetByForeignKey(UserID, Search, IsNameSearch, SortColumn, SortAscending);
            return Page<CEEvents, CEEvent>(all.Where(o => IsInFilter(FilterID, o.EventID)), PageSize, PageNum);
        }

        /// <summary>The activities of the KOL (0: any) holding the search; showFrontEndOnly keeps those of published KOLs.</summary>
        public CEKeyOpinionLeaderActivitys KeyOpinionLeaderActivityGetByForeignKey(int KeyOpinionLeaderID, int ActivityID, string Search, int showFrontEndOnly, enColKeyOpinionLeaderActivity SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            CEKeyOpinionLeaderActivitys all = CSCKeyOpinionLeaderActivity.Instance().GetByForeignKey(KeyOpinionLeaderID, ActivityID, Search, SortColumn, SortAscending);
            // Only showFrontEndOnly 1 restricts the list; every other value keeps all rows.
            return Page<CEKeyOpinionLeaderActivitys, CEKeyOpinionLeaderActivity>(all.Where(o => showFrontEndOnly != 1 || IsPublishedKOL(o.KeyOpinionLeaderID)), PageSize, PageNum);
        }

        /// <summary>The events of the KOL (0: any) holding the search; showFrontEndOnly keeps those of published KOLs.</summary>
        public CEKeyOpinionLeaderEvents KeyOpinionLeaderEventGetByForeignKey(int KeyOpinionLeaderID, int EventID, string Search, int showFrontEndOnly, enColKeyOpinionLeaderEvent SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            CEKeyOpinionLeaderEvents all = CSCKeyOpinionLeaderEvent.Instance().GetByForeignKey(KeyOpinionLeaderID, EventID, Search, SortColumn, SortAscending);
            return Page<CEKeyOpinionLeaderEvents, CEKeyOpinionLeaderEvent>(all.Where(o => showFrontEndOnly != 1 || IsPublishedKOL(o.KeyOpinionLeaderID)), PageSize, PageNum);
        }

        /// <summary>The KOLs of the company user (0: any) holding the search, with a development plan (-1: any), in the selections saved under the FilterID (null: any; see IsKOLFilterValue); showDeletedItems 0 keeps only published ones (1, -1: any).</summary>
        public CEKeyOpinionLeaders KeyOpinionLeaderGetByForeignKey(int? CompanyUserID, string Search, int HasDevelopmentPlan, string FilterID, int showDeletedItems, enColKeyOpinionLeader SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            CEKeyOpinionLeaders all = CSCKeyOpinionLeader.Instance().GetByForeignKey(CompanyUserID, Search, HasDevelopmentPlan, SortColumn, SortAscending);
            // Only showDeletedItems 0 drops unpublished KOLs; every other value keeps them.
            return Page<CEKeyOpinionLeaders, CEKeyOpinionLeader>(all.Where(o => IsInFilter(FilterID, (type, value, text) => IsKOLFilterValue(o.KeyOpinionLeaderID, type, value, text)) && (showDeletedItems != 0 || o.IsPublished)), PageSize, PageNum);
        }

        /// <summary>The claims of the filters (0: any): only global ones when IsGlobal is 1, else those of the selected country (0: any).</summary>
        public CEClaims ClaimGetByForeignKey(int ClaimTypeID, int BadgeID, int ValueMessageID, int StatementID, int EditorGroupID, int CanAdmin, int SelectedCountryID, int IsGlobal, enColClaim SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            CEClaims all = CSCClaim.Instance().GetByForeignKey(ClaimTypeID, BadgeID, ValueMessageID, StatementID, EditorGroupID, CanAdmin, SortColumn, SortAscending);
            // The conditional operator binds looser than ||, so when IsGlobal is 1 only the global
            // mark counts and SelectedCountryID is ignored. Otherwise a country of 0 keeps every
            // claim.
            return Page<CEClaims, CEClaim>(all.Where(o => IsGlobal == 1 ? IsGlobalClaim(o.ClaimID) : SelectedCountryID == 0
                || CSCClaimCountry947.Instance().GetByForeignKey(o.ClaimID, SelectedCountryID).Count > 0), PageSize, PageNum);
        }

        /// <summary>The components of the classification platform (0: any) the signed-in user may use.</summary>
        public CEClassificationPlatformComponents ClassificationPlatformComponentUserAccessFiltered(int ClassificationPlatformID)
        {
            HashSet<int> platforms = UserClassificationPlatformIDs();
            CEClassificationPlatformComponents all = CSCClassificationPlatformComponent.Instance().GetByForeignKey(ClassificationPlatformID);
            // PageSize 0 returns every component, with NumItems the full count.
            return Page<CEClassificationPlatformComponents, CEClassificationPlatformComponent>(all.Where(o => platforms == null || platforms.Contains(o.ClassificationPlatformID)), 0, 0);
        }

        /// <summary>The platforms of the classification (0: any) the signed-in user may use.</summary>
        public CEClassificationPlatforms ClassificationPlatformUserAccessFiltered(int ClassificationID)
        {
            HashSet<int> platforms = UserClassificationPlatformIDs();
            CEClassificationPlatforms all = CSCClassificationPlatform.Instance().GetByForeignKey(ClassificationID);
            return Page<CEClassificationPlatforms, CEClassificationPlatform>(all.Where(o => platforms == null || platforms.Contains(o.ID)), 0, 0);
        }

        /// <summary>The roles of the classification and platform (0: any) holding the name; IsFilterUserRole 1 only those the user (UserID) has.</summary>
        public CEClassificationPlatformRoles ClassificationPlatformRoleGetByForeignKey(int ClassificationID, int PlatformID, string Name, int UserID, int IsFilterUserRole, enColClassificationPlatformRole SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            CEClassificationPlatformRoles all = CSCClassificationPlatformRole.Instance().GetByForeignKey(ClassificationID, PlatformID, Name, SortColumn, SortAscending);
            // Roles stay null without IsFilterUserRole 1, so no role filter applies. A user with
            // no roles then gets an empty list.
            HashSet<int> roles = IsFilterUserRole == 1 ? new HashSet<int>(CSCUserClassificationPlatformRole.Instance().GetByForeignKey(UserID).Select(o => o.RoleID)) : null;
            return Page<CEClassificationPlatformRoles, CEClassificationPlatformRole>(all.Where(o => roles == null || roles.Contains(o.RoleID)), PageSize, PageNum);
        }

        /// <summary>The announcements as the platform lists them; IsAdministrator and EditorNotificationEntityTypeID do not filter them, as an announcement holds no notification type.</summary>
        public CEEditorAnnouncements EditorAnnouncementGetByForeignKey(int? UserID, int? ClassificationID, int? ContextClassificationPlatformID, int? ClassificationPlatformComponentID, int? ContentID, string Search, int IsViewed, int IsFilterExpireDate, int ClassificationPlatformID, int IsFilterUserPermission, int IsAdministrator, int EditorNotificationEntityTypeID, enColEditorAnnouncement SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            return CSCEditorAnnouncement.Instance().GetByForeignKey(UserID ?? 0, ClassificationID ?? 0, ContextClassificationPlatformID ?? 0, ClassificationPlatformComponentID ?? 0, ContentID ?? 0, Search, IsViewed, IsFilterExpireDate, ClassificationPlatformID, IsFilterUserPermission, SortColumn: SortColumn, SortAscending: SortAscending, PageSize: PageSize, PageNum: PageNum);
        }

        /// <summary>The resources of the filters (0, -1: any) whose countries lie in the region (0: any) of that publicity and the user's primary country.</summary>
        public CEEditorResources EditorResourceGetByForeignKey(int? RepositoryResourceID, int? FileID, int? ThumbnailFileID, int FilterCategoryID, int FilterPlatformID, int IsFilterResourceRoleID, int FilterRegionID, int FilterIsPublicRegion, int FilterIsPrimaryCountry, enColEditorResource SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            CEEditorResources all = CSCEditorResource.Instance().GetByForeignKey(RepositoryResourceID, FileID, ThumbnailFileID, FilterCategoryID, FilterPlatformID, IsFilterResourceRoleID, SortColumn, SortAscending);
            HashSet<int> allowed = RegionCountryIDs(FilterRegionID, FilterIsPublicRegion, FilterIsPrimaryCountry);
            // A null allowed set keeps every resource. Otherwise at least one of its countries
            // must be allowed, so a resource without countries is dropped.
            return Page<CEEditorResources, CEEditorResource>(all.Where(o => allowed == null
                || CSCEditorResourceCountry947.Instance().GetByForeignKey(o.ResourceID).Any(c => allowed.Contains(c.CountryID))), PageSize, PageNum);
        }

        /// <summary>The category files of the category and resource (0: any), of the resources in the region filters (see EditorResourceGetByForeignKey).</summary>
        public CEEditorResourceCategoryFiles EditorResourceCategoryFileGetByForeignKey(int FilterCategoryID, int ResourceID, int FilterPlatformID, int IsFilterResourceRoleID, int FilterRegionID, int FilterIsPublicRegion, int FilterIsPrimaryCountry, enColEditorResourceCategoryFile SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            // The category and resource filters run in memory over every category file, with 0
            // meaning any.
            IEnumerable<CEEditorResourceCategoryFile> all = CSCEditorResourceCategoryFile.Instance().GetAll().Where(o => (FilterCategoryID == 0 || o.CategoryID == FilterCategoryID) && (ResourceID == 0 || o.ResourceID == ResourceID));
            HashSet<int> allowed = RegionCountryIDs(FilterRegionID, FilterIsPublicRegion, FilterIsPrimaryCountry);
            return Page<CEEditorResourceCategoryFiles, CEEditorResourceCategoryFile>(all.Where(o => allowed == null
                || CSCEditorResourceCountry947.Instance().GetByForeignKey(o.ResourceID).Any(c => allowed.Contains(c.CountryID))), PageSize, PageNum);
        }

        /// <summary>The rationales of the situation (0: any) whose countries lie in the region filters (see EditorResourceGetByForeignKey).</summary>
        public CEEditorSituationRationales EditorSituationRationaleGetByForeignKey(int SituationID, int RationaleID, int ClassificationID, int ScenarioGroupID, int PlatformID, int FilterRegionID, int FilterIsPublicRegion, int FilterIsPrimaryCountry, enColEditorSituationRationale SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            CEEditorSituationRationales all = CSCEditorSituationRationale.Instance().GetByForeignKey(SituationID, RationaleID, ClassificationID, ScenarioGroupID, PlatformID, SortColumn, SortAscending);
            HashSet<int> allowed = RegionCountryIDs(FilterRegionID, FilterIsPublicRegion, FilterIsPrimaryCountry);
            return Page<CEEditorSituationRationales, CEEditorSituationRationale>(all.Where(o => allowed == null
                || CSCEditorRationaleCountry947.Instance().GetByForeignKey(o.RationaleID).Any(c => allowed.Contains(c.CountryID))), PageSize, PageNum);
        }

        /// <summary>The text and value of the items of each filter group name the KOL controller asks for, and the table holding them.</summary>
        private static readonly Dictionary<string, string> EntityFilterGroupColumns = new Dictionary<string, string>()
        {
            { "KOL_City", "\"City\", 0 FROM \"KeyOpinionLeaderDetail947\"" },
            { "KOL_Organization", "\"Organization\", 0 FROM \"KeyOpinionLeader\"" },
            { "KOL_CompanyUser", "TRIM(CONCAT_WS(' ', u.\"FirstName\", u.\"LastName\")), u.\"UserID\" FROM \"KeyOpinionLeader\" k JOIN \"User\" u ON u.\"UserID\" = k.\"CompanyUserID\"" },
            { "Event_City", "\"City\", 0 FROM \"EventDetail947\"" },
            { "Event_StateProvice", "\"StateProvince\", 0 FROM \"EventDetail947\"" },
            { "Activity_City", "\"City\", 0 FROM \"ActivityDetail947\"" },
            { "Activity_StateProvice", "\"StateProvince\", 0 FROM \"ActivityDetail947\"" }
        };

        /// <summary>The distinct values of an entity field as filter items; the name is one of EntityFilterGroupColumns (e.g. "Activity_City").</summary>
        public CFilterGroupItem947s EntityFilterGroupItemList(string entityFilterGroupTypeName)
        {
            string columns;
            CFilterGroupItem947s retVal = new CFilterGroupItem947s();
            // A null or unknown group name returns an empty list with NumItems 0 instead of
            // querying.
            if (EntityFilterGroupColumns.TryGetValue(entityFilterGroupTypeName ?? "", out columns))
            {
                // Each mapped fragment must yield exactly two columns, text then value, to fit the
                // alias t ("Text", "Value"). Rows with an empty or null text are dropped, since
                // NULL <> '' is not true. DISTINCT removes repeats, and ORDER BY 1 sorts by text.
                CDAEntityMap.Query("SELECT DISTINCT * FROM (SELECT " + columns + ") AS t (\"Text\", \"Value\") WHERE \"Text\" <> '' ORDER BY 1", new object[0], typeof(CFilterGroupItem947), retVal);
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>The years of the resources' publication dates as filter items (text and value the year).</summary>
        public CFilterGroupItem947s RepositoryResourceFilterGroupItemList(string filterGroup)
        {
            CFilterGroupItem947s retVal = new CFilterGroupItem947s();
            // Value and Text both hold the year, as an integer and as text. Resources without a
            // publication date are left out.
            CDAEntityMap.Query("SELECT DISTINCT EXTRACT(YEAR FROM \"PublicationDate\")::int AS \"Value\", EXTRACT(YEAR FROM \"PublicationDate\")::text AS \"Text\""
                + " FROM \"RepositoryResourceDetail947\" WHERE \"PublicationDate\" IS NOT NULL ORDER BY 1 DESC", new object[0], typeof(CFilterGroupItem947), retVal);
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>The KOL entity summaries (see CSCApplicationBase.KOL_SummaryView); FilterValue is the front-end-only flag: "1" keeps only published KOLs, as CanAdmin 0 does.</summary>
        public CEntitySummaryBases KOL_SummaryView(string ViewType, int FilterID, string FilterType, string Search, string FilterGroupValue, string FilterValue, int CanAdmin, bool SortAscending, int PageSize, int PageNum)
        {
            // FilterValue "1" forces CanAdmin to 0 whatever the caller passed.
            return KOL_SummaryView(ViewType, FilterID, FilterType, Search, FilterValue == "1" ? 0 : CanAdmin, SortAscending, PageSize, PageNum);
        }

        /// <summary>The KOL calendar entries (see CSCApplicationBase.KOL_CalendarView) with their venue's address; FilterStrID (null: any) saved filter of the entries.</summary>
        public CEntityCalendarSummary947s KOL_CalendarView(string ViewType, int FilterID, string FilterType, string Search, string FilterStrID, int FilterYear)
        {
            CEntityCalendarSummary947s retVal = new CEntityCalendarSummary947s();
            foreach (CEntityCalendarSummaryBase item in KOL_CalendarView(ViewType, FilterID, FilterType, Search, FilterYear).Where(o => IsInFilter(FilterStrID, o.EntityID)))
            {
                CEntityCalendarSummary947 summary = new CEntityCalendarSummary947();
                // Copying every readable and writable base property keeps the 947 summary equal to
                // the platform item before the venue is added.
                foreach (System.Reflection.PropertyInfo prop in typeof(CEntityCalendarSummaryBase).GetProperties().Where(p => p.CanRead && p.CanWrite))
                {
                    prop.SetValue(summary, prop.GetValue(item));
                }
                // Only the last '|' segment of ViewType decides, so "KOL|Activity" reads activity
                // details. A null ViewType or any other segment reads event details.
                bool isActivity = (ViewType ?? "").Split('|').Last().Equals("Activity", StringComparison.OrdinalIgnoreCase);
                string[] venue = isActivity
                    ? (CSCActivityDetail947.Instance().GetByPrimaryKey(item.EntityID) is CEActivityDetail947 a ? new[] { a.AddressLine1, a.AddressLine2, a.City, a.StateProvince } : null)
                    : (CSCEventDetail947.Instance().GetByPrimaryKey(item.EntityID) is CEEventDetail947 e ? new[] { e.AddressLine1, e.AddressLine2, e.City, e.StateProvince } : null);
                // Only the first two address lines are joined, and empty ones are skipped: "1 Main
                // St" and "" give "1 Main St". With no detail row, the address, city and state all
                // stay null.
                summary.Address = venue == null ? null : string.Join(", ", venue.Take(2).Where(o => !string.IsNullOrEmpty(o)));
                summary.City = venue?[2];
                summary.StateProvince = venue?[3];
                retVal.Add(summary);
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>Per KOL type: its name, the number and average of the ratings of the KOL, and the signed-in user's rating (type 0: all types).</summary>
        public CKeyOpinionLeaderTypeRating947s KOL_UserRatingSummary(int KeyOpinionLeaderID, int KeyOpinionLeaderTypeID = 0)
        {
            CKeyOpinionLeaderTypeRating947s retVal = new CKeyOpinionLeaderTypeRating947s();
            int userID = CUtils.GetUser().AuthUserID;
            foreach (CEKeyOpinionLeaderType947 type in CSCKeyOpinionLeaderType947.Instance().GetAll().Where(o => KeyOpinionLeaderTypeID == 0 || o.KeyOpinionLeaderTypeID == KeyOpinionLeaderTypeID))
            {
                CEKeyOpinionLeaderUserRating947s ratings = CSCKeyOpinionLeaderUserRating947.Instance().GetByForeignKey(KeyOpinionLeaderID, type.KeyOpinionLeaderTypeID);
                // The first rating found for the signed-in user is taken as that user's own.
                CEKeyOpinionLeaderUserRating947 own = ratings.FirstOrDefault(o => o.UserID == userID);
                retVal.Add(new CKeyOpinionLeaderTypeRating947()
                {
                    KeyOpinionLeaderTypeID = type.KeyOpinionLeaderTypeID,
                    Name = type.Name,
                    IsActive = type.IsActive,
                    NumRatings = ratings.Count,
                    RatedAverage = ratings.Count == 0 ? (decimal?)null : (decimal)ratings.Average(o => (double)o.RatedValue),
                    UserRatedValue = own == null ? (short?)null : own.RatedValue,
                    UserRatedDate = own == null ? null : own.DateModified
                });
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>The number of ratings of the KOL and type per rated value.</summary>
        public CKeyOpinionLeaderTypeRatingLevelBreakdown947s KOL_UserRatingBreakdown(int KeyOpinionLeaderID, int KeyOpinionLeaderTypeID)
        {
            CKeyOpinionLeaderTypeRatingLevelBreakdown947s retVal = new CKeyOpinionLeaderTypeRatingLevelBreakdown947s();
            // Only rated values that occur appear, in ascending order. Values nobody chose have no
            // zero-count row.
            retVal.AddRange(CSCKeyOpinionLeaderUserRating947.Instance().GetByForeignKey(KeyOpinionLeaderID, KeyOpinionLeaderTypeID)
                .GroupBy(o => o.RatedValue).OrderBy(g => g.Key)
                .Select(g => new CKeyOpinionLeaderTypeRatingLevelBreakdown947() { RatedValue = g.Key, NumRatings = g.Count() }));
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>The default request roles of the platform and role (0: any), sorted and paged.</summary>
        public CEPlatformDefaultRequestRoles PlatformDefaultRequestRoleGetByForeignKeySummary(int PlatformID, int RoleID, enColPlatformDefaultRequestRole SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            return CSCPlatformDefaultRequestRole.Instance().GetByForeignKey(PlatformID, RoleID, SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>The e-mails of the administrators of the platform (0: any) with that role and country (0: any), matching the search (null: any).</summary>
        public CPlatformEmailDetail947s PlatformEmailDetailList(int PlatformID, int RoleID, int CountryID, string Search)
        {
            CPlatformEmailDetail947s retVal = new CPlatformEmailDetail947s();
            foreach (CEUserPlatformAccess947 access in CSCUserPlatformAccess947.Instance().GetByForeignKey(0, PlatformID, 1, -1))
            {
                CEUser user = CSCUser.Instance().GetByPrimaryKey(access.UserID);
                // Search is checked for emptiness first because Contains needs a non-null search.
                if (user != null && !user.IsDeleted && IsUserOf(user.UserID, CountryID, RoleID) && (string.IsNullOrEmpty(Search) || Contains(user.Email, Search))
                    && !retVal.Any(o => string.Equals(o.Email, user.Email, StringComparison.OrdinalIgnoreCase)))
                {
                    retVal.Add(new CPlatformEmailDetail947() { UserID = user.UserID, PlatformID = access.PlatformID, Email = user.Email, DisplayName = user.GetFullDisplayName() });
                }
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>The studies of the platform (0: any), completion (-1: any), due by the date (null: any), in the region filters.</summary>
        public CStudy947s StudyGetByForeignKey(int FilterPlatformID, int IsCompleted, DateTime? DueDate, int RegionID, int IsPublicRegion, int IsFilterPrimaryCountry, enColStudy947 SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            HashSet<int> allowed = RegionCountryIDs(RegionID, IsPublicRegion, IsFilterPrimaryCountry);
            CStudy947s retVal = new CStudy947s();
            retVal.AddRange(CSCStudy.Instance().GetByForeignKey(FilterPlatformID, IsCompleted, DueDate, null, 0, 0, CUtilsSort(SortColumn), SortAscending)
                .Where(o => IsInCountries(allowed, o.StudyID)).Select(o => new CStudy947() { StudyID = o.StudyID, Name = o.Name, Status = o.Status, IsCompleted = o.IsCompleted, DueDate = o.DueDate }));
            // Paging runs after the country filter, so NumItems counts only the studies allowed by
            // the region filters.
            return Page<CStudy947s, CStudy947>(retVal.ToList(), PageSize, PageNum);
        }

        /// <summary>
        /// The studies (as CEStudy947 with their 947 detail) of the platform, region filters, milestone progress (0: any), selected
        /// country (0: any; only global studies, those without countries, when IsGlobal is 1), search in the name, saved filter (ExtendedFilterJSON's FilterID), sorted and paged.
        /// </summary>
        public CEStudy947s StudyGetByForeignKeyV2(int FilterPlatformID, int RegionID, int IsPublicRegion, int IsFilterPrimaryCountry, int EvidenceMilestoneProgressID, int SelectedCountryID, int IsGlobal, string Search, string ExtendedFilterJSON, int ClassificationID, int ComponentID, int CanAdmin, enSortColumnCEStudy947 SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            HashSet<int> allowed = RegionCountryIDs(RegionID, IsPublicRegion, IsFilterPrimaryCountry);
            Dictionary<int, string> progress = CSCEvidenceMilestoneProgress947.Instance().GetAll().ToDictionary(o => o.EvidenceMilestoneProgressID, o => o.Name);
            List<CEStudy947> all = new List<CEStudy947>();
            foreach (CEStudy study in CSCStudy.Instance().GetByForeignKey(FilterPlatformID, -1, null, null, ClassificationID, ComponentID))
            {
                CEStudy947 item = new CEStudy947();
                foreach (System.Reflection.PropertyInfo prop in typeof(CEStudy).GetProperties().Where(p => p.CanRead && p.CanWrite))
                {
                    prop.SetValue(item, prop.GetValue(study));
                }
                // A study without a 947 detail row gets an empty detail, so the filters and
                // sorting below can read Detail without a null check.
                item.Detail = CSCStudyDetail947.Instance().GetByPrimaryKey(study.StudyID) ?? new CEStudyDetail947() { StudyID = study.StudyID };
                item.StudyCountries = CSCStudyCountry947.Instance().GetByForeignKey(study.StudyID);
                item.StudyCountriesStr = string.Join(", ", item.StudyCountries.Select(o => o.CountryIDName));
                item.EvidenceMilestoneProgressStr = NameOf(progress, item.Detail.EvidenceMilestoneProgressID);
                item.AuthorInvestigatorLastNameStr = item.Detail.AuthorInvestigatorLastName;
                all.Add(item);
            }
            IEnumerable<CEStudy947> found = all.Where(o => IsInCountries(allowed, o.StudyID)
                && (EvidenceMilestoneProgressID == 0 || o.Detail.EvidenceMilestoneProgressID == EvidenceMilestoneProgressID)
                && (IsGlobal == 1 ? o.StudyCountries.Count == 0 : SelectedCountryID == 0 || o.StudyCountries.Any(c => c.CountryID == SelectedCountryID))
                && (string.IsNullOrEmpty(Search) || Contains(o.Name, Search)));
            // Only these five columns sort here. Any other SortColumn leaves the platform's order,
            // and the reversal below still applies to it unless SortColumn is None.
            switch (SortColumn)
            {
                case enSortColumnCEStudy947.NameASC: found = found.OrderBy(o => o.Name); break;
                case enSortColumnCEStudy947.AuthorInvestigatorLastNameASC: found = found.OrderBy(o => o.Detail.AuthorInvestigatorLastName); break;
                case enSortColumnCEStudy947.EndDateDESC: found = found.OrderByDescending(o => o.EndDate); break;
                case enSortColumnCEStudy947.DateAddedDESC: found = found.OrderByDescending(o => o.DateAdded); break;
                case enSortColumnCEStudy947.DateModifiedDESC: found = found.OrderByDescending(o => o.DateModified); break;
            }
            List<CEStudy947> list = found.ToList();
            // The switch has already applied each column's own direction, so SortAscending false
            // reverses that result: NameASC then gives Z to A, and EndDateDESC gives the oldest
            // end date first. With None the list keeps the platform's order.
            if (!SortAscending && SortColumn != enSortColumnCEStudy947.None)
            {
                list.Reverse();
            }
            return Page<CEStudy947s, CEStudy947>(list, PageSize, PageNum);
        }

        /// <summary>The study groups: one per evidence milestone progress, with the number of studies in it.</summary>
        public CStudyGroupSummaryBases StudyGroupSummaries(string Search, int FilterPlatformID, int RegionID, int IsPublicRegion, int IsFilterPrimaryCountry, int ClassificationID, int ComponentID, int CanAdmin)
        {
            // PageSize 0 returns every study, so the counts cover all matches, and a progress of 0
            // keeps every group's studies.
            CEStudy947s studies = StudyGetByForeignKeyV2(FilterPlatformID, RegionID, IsPublicRegion, IsFilterPrimaryCountry, 0, 0, 0, Search, null, ClassificationID, ComponentID, CanAdmin, enSortColumnCEStudy947.None, true, 0, 0);
            CStudyGroupSummaryBases retVal = new CStudyGroupSummaryBases();
            foreach (CEEvidenceMilestoneProgress947 group in CSCEvidenceMilestoneProgress947.Instance().GetAll())
            {
                // A progress with no studies still appears, with a count of 0. Studies whose
                // progress has no entry are counted in no group.
                retVal.Add(new CStudyGroupSummary947() { GroupID = group.EvidenceMilestoneProgressID, GroupName = group.Name, NumItems = studies.Count(o => o.Detail.EvidenceMilestoneProgressID == group.EvidenceMilestoneProgressID) });
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>The studies of one group (evidence milestone progress), sorted and paged.</summary>
        public CStudyGroupSummaryDetailBases StudyGroupSummaryDetails(int GroupID, string Search, int FilterPlatformID, int RegionID, int IsPublicRegion, int IsFilterPrimaryCountry, int ClassificationID, int ComponentID, int CanAdmin, enSortColumnCEStudy947 SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            CEStudy947s studies = StudyGetByForeignKeyV2(FilterPlatformID, RegionID, IsPublicRegion, IsFilterPrimaryCountry, GroupID, 0, 0, Search, null, ClassificationID, ComponentID, CanAdmin, SortColumn, SortAscending, PageSize, PageNum);
            CStudyGroupSummaryDetailBases retVal = new CStudyGroupSummaryDetailBases();
            retVal.AddRange(studies.Select(o => new CStudyGroupSummaryDetail947() { StudyID = o.StudyID, Name = o.Name, PublicationDateStr = o.EndDate.HasValue ? o.EndDate.Value.ToString("yyyy") : null }));
            // This is the total before paging, taken from the inner query rather than the length
            // of this page.
            retVal.NumItems = studies.NumItems;
            return retVal;
        }

        /// <summary>The collaborators of the study and user (0: any) with their names; with a FilterID only those of the studies saved under it.</summary>
        public CEStudyUser947s StudyUserGetByForeignKey(int StudyID, int UserID, string FilterID, enColStudyUser947 SortColumn, bool SortAscending, int PageSize = 0, int PageNum = 0)
        {
            CEStudyUser947s retVal = new CEStudyUser947s();
            foreach (CEStudyUser link in CSCStudyUser.Instance().GetByForeignKey(StudyID, UserID).Where(o => IsInFilter(FilterID, o.StudyID)))
            {
                CEUser user = CSCUser.Instance().GetByPrimaryKey(link.UserID);
                CEUserDetail947 detail = CSCUserDetail947.Instance().GetByPrimaryKey(link.UserID);
                retVal.Add(new CEStudyUser947()
                {
                    StudyUserID = link.StudyUserID, StudyID = link.StudyID, UserID = link.UserID,
                    UserDisplayName = user == null ? null : user.GetFullDisplayName(), UserUsername = user == null ? null : user.Username,
                    PhoneNo = detail == null ? null : detail.PhoneNumber, Title = detail == null ? null : detail.Title
                });
            }
            // SortColumn does not order the rows; descending only reverses the platform's order.
            return Page<CEStudyUser947s, CEStudyUser947>(SortAscending ? retVal.ToList() : retVal.AsEnumerable().Reverse().ToList(), PageSize, PageNum);
        }

        /// <summary>Per franchise (with its display name) and product (0: any): the number of submissions holding the product.</summary>
        public CSubmissionClassificationProductSummary947s SubmissionClassificationProductSummaryList(int ClassificationID = 0, int ProductID = 0)
        {
            CSubmissionClassificationProductSummary947s retVal = new CSubmissionClassificationProductSummary947s();
            // The LEFT JOIN keeps submissions whose classification has no row, with a null display
            // name. COUNT DISTINCT counts a submission once even if it lists the product twice.
            CDAEntityMap.Query("SELECT s.\"ClassificationID\", c.\"DisplayName\" AS \"ClassificationDisplayName\", p.\"ProductID\", COUNT(DISTINCT s.\"SubmissionID\")::int AS \"NumSubmissions\" FROM \"SubmissionProduct947\" p"
                + " JOIN \"Submission947\" s ON s.\"SubmissionID\" = p.\"SubmissionID\" LEFT JOIN \"Classification\" c ON c.\"ClassificationID\" = s.\"ClassificationID\""
                + " WHERE (@p0 = 0 OR s.\"ClassificationID\" = @p0) AND (@p1 = 0 OR p.\"ProductID\" = @p1)"
                + " GROUP BY s.\"ClassificationID\", c.\"DisplayName\", p.\"ProductID\" ORDER BY 1, 3", new object[] { ClassificationID, ProductID }, typeof(CSubmissionClassificationProductSummary947), retVal);
            return retVal;
        }

        /// <summary>The years (newest first) of the submissions that match the filters (0, -1 or null: any).</summary>
        public List<int> SubmissionYearList(string FilterID = null, int ClassificationID = 0, int CountryID = 0, int PublicationTypeID = 0, int RegionID = 0, int DesignTypeID = 0, int PatientPopulationID = 0, int StudyTypeID = 0, int SubmissionID = 0, DateTime? StartDate = null, DateTime? EndDate = null, int IsPublicRegion = -1, int IsFilterPrimaryCountry = -1, int Year = 0)
        {
            // SubmissionID and Year are filtered in memory after the platform query. The years
            // come out distinct and newest first.
            return CSCSubmission947.Instance().GetByForeignKey(CountryID: CountryID, ClassificationID: ClassificationID, DateFrom: StartDate, DateTo: EndDate, IsPublicRegion: IsPublicRegion, IsFilterPrimaryCountry: IsFilterPrimaryCountry, RegionID: RegionID, FilterID: FilterID)
                .Where(o => (SubmissionID == 0 || o.SubmissionID == SubmissionID) && (Year == 0 || o.SubmissionDate.Year == Year))
                .Select(o => o.SubmissionDate.Year).Distinct().OrderByDescending(y => y).ToList();
        }

        /// <summary>The user summaries of the filters (0 or -1: any; search in names and e-mail), sorted and paged.</summary>
        public CUserSummary947s UserGetByForeignKeyPermissionFilter(int IsDeleted, int AccountStatusID, int RoleID, int DepartmentID, int IsEmailRequest, int CountryID, string Search, int RegionID, int ClassificationID, int PlatformID, enColUser947 SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            return new Project947.Business.Service.CSProject947().UserGetByForeignKeyFilter(CUtils.GetUser().AuthUserID, IsDeleted, AccountStatusID, RoleID, DepartmentID, IsEmailRequest, CountryID, Search, RegionID, ClassificationID, PlatformID, SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>The users (current ones when IsCurrentUser 1, else all not deleted) with that base role (0: any) whose names, e-mail, title or phone hold the search; minimal items when IsMinimalSearch.</summary>
        public IEntityList UserSummarySearch(int IsCurrentUser, int BaseRoleID, string Search, int IsMinimalSearch, enColCUserSummarySearch947 SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            List<CUserSummarySearch947> all = new List<CUserSummarySearch947>();
            // IsCurrentUser 1 drops locked users. BaseRoleID 0 skips the role lookup in IsUserOf.
            foreach (CEUser user in CSCUser.Instance().GetByForeignKey(0).Where(o => IsCurrentUser != 1 || !o.IsLocked).Where(o => IsUserOf(o.UserID, 0, BaseRoleID)))
            {
                CEUserDetail947 detail = CSCUserDetail947.Instance().GetByPrimaryKey(user.UserID);
                CUserSummarySearch947 item = new CUserSummarySearch947() { UserID = user.UserID, Username = user.Username, FirstName = user.FirstName, LastName = user.LastName, Email = user.Email, Title = detail == null ? null : detail.Title, PhoneNo = detail == null ? null : detail.PhoneNumber };
                if (string.IsNullOrEmpty(Search) || new[] { item.Username, item.FirstName, item.LastName, item.Email, item.Title, item.PhoneNo }.Any(s => Contains(s, Search)))
                {
                    all.Add(item);
                }
            }
            string sort = Enum.GetName(typeof(enColCUserSummarySearch947), SortColumn);
            System.Reflection.PropertyInfo sortProp = sort == null ? null : typeof(CUserSummarySearch947).GetProperty(sort);
            // Sorting uses the property named like the enum member. With no such property the list
            // keeps the order it was built in, and the sorted values must be comparable to each
            // other.
            IEnumerable<CUserSummarySearch947> sorted = sortProp == null ? all : (SortAscending ? all.OrderBy(o => sortProp.GetValue(o)) : all.OrderByDescending(o => sortProp.GetValue(o)));
            if (IsMinimalSearch == 1)
            {
                // The projection runs after sorting, so the minimal items keep the chosen order.
                return Page<CUserSummarySearchMinimal947s, CUserSummarySearchMinimal947>(sorted.Select(o => new CUserSummarySearchMinimal947() { UserID = o.UserID, Username = o.Username, FirstName = o.FirstName, LastName = o.LastName }).ToList(), PageSize, PageNum);
            }
            return Page<CUserSummarySearch947s, CUserSummarySearch947>(sorted.ToList(), PageSize, PageNum);
        }

        /// <summary>The platform's study column of the same name as the 947 one (None when it has none).</summary>
        private static enColStudy CUtilsSort(enColStudy947 column)
        {
            enColStudy retVal;
            // A 947 column with no platform column of the same name sorts by Status.
            return Enum.TryParse(column.ToString(), out retVal) ? retVal : enColStudy.Status;
        }

        /// <summary>True when no FilterID is given, or the key is saved under that temporary user filter.</summary>
        internal static bool IsInFilter(string FilterID, int key)
        {
            // Unlike the overload below, a FilterID with no saved rows yields an empty set, so no
            // key passes.
            return string.IsNullOrEmpty(FilterID) || LinkedIDs("EditorTempUserFilterValue", "FilterID", FilterID, "FilterValueNumeric").Contains(key);
        }

        /// <summary>
        /// True when no FilterID is given, or for each entity type saved under that temporary user filter one of its values
        /// matches the row: matches(entity type, numeric value, text value).
        /// </summary>
        internal static bool IsInFilter(string FilterID, Func<int, int?, string, bool> matches)
        {
            // Values are grouped per entity type. A row must match at least one value of every
            // type: OR within a type, AND across types. A FilterID with no saved values keeps
            // every row, because All over no groups is true.
            return string.IsNullOrEmpty(FilterID) || CSCEditorTempUserFilterValue.Instance().GetByForeignKey(0, FilterID).GroupBy(o => o.EntityTypeID)
                .All(g => g.Any(o => matches(g.Key, o.FilterValueNumeric, o.FilterValueText)));
        }

        /// <summary>The name of the key in the lookup, or null.</summary>
        internal static string NameOf(Dictionary<int, string> names, int? key)
        {
            string retVal;
            // A null key or a key missing from the lookup gives null instead of throwing.
            return key.HasValue && names.TryGetValue(key.Value, out retVal) ? retVal : null;
        }

        /// <summary>True when the text holds the search, ignoring case.</summary>
        internal static bool Contains(string text, string search)
        {
            // A null text never matches. A null search makes IndexOf throw, while an empty search
            // always matches.
            return text != null && text.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>True when the filter is -1 (any), or whether the table has a row with the column's value matches it (1 has, 0 has not).</summary>
        internal static bool HasRow(int filter, string table, string column, int value)
        {
            return HasRows(filter, string.Format("{0} WHERE {1} = @p0", CDAEntityMap.Quote(table), CDAEntityMap.Quote(column)), value);
        }

        /// <summary>True when the filter is -1 (any), or whether rows FROM the SQL (parameters @p0, @p1...) exist matches it (1 has, 0 has not).</summary>
        internal static bool HasRows(int filter, string from, params object[] parameters)
        {
            // Any filter that is not negative and not 1 behaves as 0, so it is true only when no
            // row exists.
            return filter < 0 || (Convert.ToInt32(CDAEntityMap.Scalar("SELECT COUNT(*)::int FROM " + from, parameters)) > 0) == (filter == 1);
        }

        /// <summary>Throws InvalidOperationException when a row of the references ("Table.Column") refers to the key.</summary>
        internal static void EnsureUnused(string name, int key, params string[] references)
        {
            // Each reference must hold a dot between table and column, e.g. "Study.PlatformID".
            // The first referencing table found stops the check.
            if (references.Any(o => HasRow(1, o.Split('.')[0], o.Split('.')[1], key)))
            {
                throw new InvalidOperationException(string.Format("The {0} is in use and cannot be deleted.", name));
            }
        }

        /// <summary>The values of the column of the table's rows whose key column holds the key.</summary>
        internal static HashSet<int> LinkedIDs(string table, string keyColumn, object key, string column)
        {
            List<CFilterGroupItem947> rows = new List<CFilterGroupItem947>();
            // Table and column names pass through CDAEntityMap.Quote, while the key travels as
            // parameter @p0.
            CDAEntityMap.Query(string.Format("SELECT {0} AS \"Value\" FROM {1} WHERE {2} = @p0", CDAEntityMap.Quote(column), CDAEntityMap.Quote(table), CDAEntityMap.Quote(keyColumn)), new[] { key }, typeof(CFilterGroupItem947), rows);
            return new HashSet<int>(rows.Select(o => o.Value));
        }

        /// <summary>Replaces the link rows of the key with rows to the given values.</summary>
        internal static void SetLinks(string table, string keyColumn, int key, string column, IEnumerable<int> values)
        {
            // The delete runs first so the key ends up with exactly the given values. An empty
            // sequence leaves it with no links, and duplicates are inserted once.
            CDAEntityMap.Scalar(string.Format("DELETE FROM {0} WHERE {1} = @p0", CDAEntityMap.Quote(table), CDAEntityMap.Quote(keyColumn)), key);
            foreach (int value in values.Distinct())
            {
                CDAEntityMap.Scalar(string.Format("INSERT INTO {0} ({1}, {2}) VALUES (@p0, @p1)", CDAEntityMap.Quote(table), CDAEntityMap.Quote(keyColumn), CDAEntityMap.Quote(column)), key, value);
            }
        }

        /// <summary>
        /// The countries allowed by the region filters, or null when none applies: those of the region (0: any), of regions
        /// of that publicity (-1: any), and the signed-in user's primary country (IsFilterPrimaryCountry 1).
        /// </summary>
        internal static HashSet<int> RegionCountryIDs(int RegionID, int IsPublicRegion, int IsFilterPrimaryCountry)
        {
            HashSet<int> retVal = null;
            // A RegionID of 0 or less with IsPublicRegion below 0 skips the region part. retVal
            // then stays null, meaning no country restriction.
            if (RegionID > 0 || IsPublicRegion >= 0)
            {
                HashSet<int> regions = new HashSet<int>(CSCRegion947.Instance().GetAll().Where(o => (RegionID <= 0 || o.RegionID == RegionID) && (IsPublicRegion < 0 || o.IsPublic == (IsPublicRegion == 1))).Select(o => o.RegionID));
                retVal = new HashSet<int>(CSCRegionCountry947.Instance().GetAll().Where(o => regions.Contains(o.RegionID)).Select(o => o.CountryID));
            }
            if (IsFilterPrimaryCountry == 1)
            {
                CEUserDetail947 detail = CSCUserDetail947.Instance().GetByPrimaryKey(CUtils.GetUser().AuthUserID);
                HashSet<int> primary = new HashSet<int>();
                if (detail != null && detail.CountryID.HasValue)
                {
                    primary.Add(detail.CountryID.Value);
                }
                // Null means no restriction, while an empty set lets nothing pass. A user with no
                // primary country therefore filters out every row. For example, region countries
                // {1, 2, 3} and primary country 2 give {2}.
                retVal = retVal == null ? primary : new HashSet<int>(retVal.Where(primary.Contains));
            }
            return retVal;
        }

        /// <summary>True when the user's primary country (0: any) and one of the user's roles (0: any) match.</summary>
        internal static bool IsUserOf(int UserID, int CountryID, int RoleID)
        {
            // The detail is read only when a country is asked for, and RoleID 0 skips the role
            // query.
            CEUserDetail947 detail = CountryID == 0 ? null : CSCUserDetail947.Instance().GetByPrimaryKey(UserID);
            return (CountryID == 0 || (detail != null && detail.CountryID == CountryID))
                && (RoleID == 0 || CSCUserRole.Instance().GetByForeignKey(UserID, RoleID, -1).Count > 0);
        }

        /// <summary>True when the filter is -1 (any) or the user's deletion matches it (1 deleted, 0 not).</summary>
        internal static bool IsUserDeleted(int IsUserDeleted, int UserID)
        {
            if (IsUserDeleted < 0)
            {
                return true;
            }
            CEUser user = CSCUser.Instance().GetByPrimaryKey(UserID);
            // A user that cannot be found counts as deleted.
            return (user == null || user.IsDeleted) == (IsUserDeleted == 1);
        }

        /// <summary>One page (pageSize 0 = all; pageNum from 1) of the items, with their number in NumItems.</summary>
        private static TList Page<TList, T>(IEnumerable<T> items, int PageSize, int PageNum) where TList : CEntityListBase<T>, new()
        {
            List<T> all = items.ToList();
            TList retVal = new TList();
            // PageNum 0 or below counts as page 1. For example, PageSize 10 and PageNum 3 skip 20
            // items and take up to 10.
            retVal.AddRange(PageSize > 0 ? all.Skip((Math.Max(PageNum, 1) - 1) * PageSize).Take(PageSize) : all);
            // NumItems is the count before paging, so callers can compute the number of pages.
            retVal.NumItems = all.Count;
            return retVal;
        }

        /// <summary>True when no countries are required, or one of the study's countries is allowed.</summary>
        private static bool IsInCountries(HashSet<int> allowed, int StudyID)
        {
            return allowed == null || CSCStudyCountry947.Instance().GetByForeignKey(StudyID).Any(o => allowed.Contains(o.CountryID));
        }

        /// <summary>True when the KOL is published.</summary>
        private static bool IsPublishedKOL(int KeyOpinionLeaderID)
        {
            CEKeyOpinionLeader kol = CSCKeyOpinionLeader.Instance().GetByPrimaryKey(KeyOpinionLeaderID);
            return kol != null && kol.IsPublished;
        }

        /// <summary>
        /// The KOL's field (the FROM clause of its rows up to the column) of each entity type that KOL_SaveFilterSelections saves
        /// (enCEFilterGroupDetailEntityTypeKOL947).
        /// </summary>
        private static readonly Dictionary<int, string> KOLFilterFields = new Dictionary<int, string>()
        {
            { (int)enCEFilterGroupDetailEntityTypeKOL947.Region, "\"KeyOpinionLeaderDetail947\" WHERE \"RegionID\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.Country, "\"KeyOpinionLeaderDetail947\" WHERE \"CountryID\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.City, "\"KeyOpinionLeaderDetail947\" WHERE \"City\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.StateProvince, "\"KeyOpinionLeaderDetail947\" WHERE \"StateProvince\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.Organization, "\"KeyOpinionLeader\" WHERE \"Organization\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.CompanyRelationshipOwner, "\"KeyOpinionLeader\" WHERE \"CompanyUserID\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.PracticeSetting, "\"KeyOpinionLeaderPracticeSetting947\" WHERE \"PracticeSettingID\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.Role, "\"KeyOpinionLeaderRoleDetail947\" WHERE \"KeyOpinionLeaderRoleID\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.EmploymentStatus, "\"KeyOpinionLeaderEmploymentStatus947\" WHERE \"EmploymentStatusID\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.AreaExpertise, "\"KeyOpinionLeaderAreaExpertise947\" WHERE \"AreaExpertiseID\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.InfluenceLevel, "\"KeyOpinionLeaderInfluenceLevel947\" WHERE \"InfluenceLevelID\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.Platform, "\"KeyOpinionLeaderPlatform\" WHERE \"PlatformID\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.Type, "\"KeyOpinionLeaderTypeDetail947\" WHERE \"KeyOpinionLeaderTypeID\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.Language, "\"KeyOpinionLeaderLanguage947\" WHERE \"LanguageID\"" },
            { (int)enCEFilterGroupDetailEntityTypeKOL947.ActivityType, "\"KeyOpinionLeaderActivity\" a JOIN \"ActivityTypeDetail947\" t ON t.\"ActivityID\" = a.\"ActivityID\" WHERE t.\"ActivityTypeID\"" }
        };

        /// <summary>True when the KOL holds the filter value in the field of the entity type (KOLFilterFields); a value of another type is the KOL's key.</summary>
        private static bool IsKOLFilterValue(int KeyOpinionLeaderID, int EntityTypeID, int? value, string text)
        {
            string field;
            // The numeric value wins over the text. Both are compared as text against the column
            // cast to text, so 12 matches a stored 12 in an integer column. An entity type missing
            // from KOLFilterFields compares the value with the KOL's key, and a null value never
            // matches it.
            return KOLFilterFields.TryGetValue(EntityTypeID, out field)
                ? Convert.ToInt32(CDAEntityMap.Scalar("SELECT COUNT(*)::int FROM " + field + "::text = @p1 AND \"KeyOpinionLeaderID\" = @p0", KeyOpinionLeaderID, value.HasValue ? value.ToString() : text)) > 0
                : value == KeyOpinionLeaderID;
        }

        /// <summary>True when the claim is marked global.</summary>
        private static bool IsGlobalClaim(int ClaimID)
        {
            CEClaimDetail947 detail = CSCClaimDetail947.Instance().GetByPrimaryKey(ClaimID);
            return detail != null && detail.IsGlobal;
        }

        /// <summary>The classification platforms the signed-in user has a role in, or null for an administrator (all).</summary>
        private static HashSet<int> UserClassificationPlatformIDs()
        {
            int userID = CUtils.GetUser().AuthUserID;
            // Either administrator role returns null, which the callers treat as access to all
            // platforms.
            if (CSCUserRole.Instance().GetByForeignKey(userID, 0, -1).Any(o => o.RoleID == (int)CConstants947.enColRole947.eRoleAdministrator || o.RoleID == (int)enCERole.SystemAdministrator))
            {
                return null;
            }
            // Permissions are matched on the pair as text, e.g. classification 3 and platform 7
            // give "3:7". A user with no permissions gets an empty set, so nothing passes.
            HashSet<string> pairs = new HashSet<string>(CSCApplicationBase.Instance().EffectiveUserPermissions(userID).Select(o => o.ClassificationID + ":" + o.PlatformID));
            return new HashSet<int>(CSCClassificationPlatform.Instance().GetAll().Where(o => pairs.Contains(o.ClassificationID + ":" + o.PlatformID)).Select(o => o.ID));
        }
    }
}
