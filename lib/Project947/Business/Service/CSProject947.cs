/*
 * Builds the 947 user list: users come from CSCUser, already filtered by deletion and e-mail
 * request, and every other filter is checked in memory per user against that user's detail, role,
 * department and platform access rows. Name lookups for statuses, countries, departments and roles
 * are loaded once before the loop. Matching users become CUserSummary947 rows, which
 * SetSortedEntityList sorts and pages at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;
using Base.Service.Client;
using Project947.Business.Entities;
using Project947.Service.Client;

namespace Project947.Business.Service
{
    /// <summary>
    /// Business service of project 947 (the entity layer handler of its settings): the user lists with the 947 account fields.
    /// </summary>
    public class CSProject947
    {
        /// <summary>
        /// The users (IsDeleted, IsEmailRequest -1: any; the others 0 or null: any) with their 947 summary fields: account
        /// status, role, department, primary country (and region), platform and franchise access; sorted and paged.
        /// </summary>
        public CUserSummary947s UserGetByForeignKeyFilter(int AuthUserID, int IsDeleted, int AccountStatusID, int RoleID, int DepartmentID, int IsEmailRequest, int CountryID, string Search, int RegionID, int ClassificationID, int PlatformID, enColUser947 SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            // Passing -1, -1 leaves only RegionID in effect, so this is null when RegionID is 0
            // and the region test passes every user.
            HashSet<int> regionCountries = RegionID > 0 ? CSCProject947.RegionCountryIDs(RegionID, -1, -1) : null;
            // ToDictionary throws on a duplicate key, so each lookup relies on unique IDs.
            Dictionary<int, string> statuses = CSCAccountStatus947.Instance().GetAll().ToDictionary(o => o.AccountStatusID, o => o.Name);
            Dictionary<int, string> countries = CSCCountry947.Instance().GetAll().ToDictionary(o => o.CountryID, o => o.Name);
            Dictionary<int, string> departments = CSCDepartment947.Instance().GetAll().ToDictionary(o => o.DepartmentID, o => o.Name);
            Dictionary<int, string> roles = CSCRole.Instance().GetAll().ToDictionary(o => o.RoleID, o => o.Name);
            List<CUserSummary947> all = new List<CUserSummary947>();
            foreach (CEUser user in CSCUser.Instance().GetByForeignKey(IsDeleted, null, null, IsEmailRequest))
            {
                // A user without a detail row gets an empty one, so their status and country
                // filters compare against default values instead of failing on null.
                CEUserDetail947 detail = CSCUserDetail947.Instance().GetByPrimaryKey(user.UserID) ?? new CEUserDetail947();
                List<int> userRoles = CSCUserRole.Instance().GetByForeignKey(user.UserID, 0, -1).Select(o => o.RoleID).ToList();
                List<int> userDepartments = CSCUserDepartment947.Instance().GetByForeignKey(0, user.UserID).Select(o => o.DepartmentID).ToList();
                List<int> platforms = CSCUserPlatformAccess947.Instance().GetByForeignKey(user.UserID).Select(o => o.PlatformID).ToList();
                // A missing primary country becomes 0, so any nonzero CountryID filter or region
                // set without 0 excludes that user.
                int primary = detail.CountryID.GetValueOrDefault();
                // Each filter value of 0 (or a null region set or empty search) is skipped; &&
                // short-circuits, so the permissions query only runs when ClassificationID is set
                // and earlier tests passed.
                bool matches = (AccountStatusID == 0 || detail.AccountStatusID == AccountStatusID)
                    && (RoleID == 0 || userRoles.Contains(RoleID))
                    && (DepartmentID == 0 || userDepartments.Contains(DepartmentID))
                    && (CountryID == 0 || primary == CountryID)
                    && (regionCountries == null || regionCountries.Contains(primary))
                    && (PlatformID == 0 || platforms.Contains(PlatformID))
                    && (ClassificationID == 0 || CSCApplicationBase.Instance().EffectiveUserPermissions(user.UserID).Any(o => o.ClassificationID == ClassificationID))
                    && (string.IsNullOrEmpty(Search) || new[] { user.Username, user.FirstName, user.LastName, user.Email }.Any(s => CSCProject947.Contains(s, Search)));
                if (!matches)
                {
                    continue;
                }
                // Role and department IDs missing from their lookups give null names, which
                // string.Join writes as empty text; platforms are joined as raw IDs, e.g. "1, 2".
                CUserSummary947 item = new CUserSummary947()
                {
                    UserID = user.UserID,
                    Username = user.Username,
                    FirstName = user.FirstName,
                    LastName = user.LastName,
                    Email = user.Email,
                    LoginNum = user.LoginNum,
                    LastLogin = user.LastLogin,
                    UserAccountStatusDisplayName = CSCProject947.NameOf(statuses, detail.AccountStatusID),
                    UserPrimaryCountryName = CSCProject947.NameOf(countries, primary),
                    UserRoleName = string.Join(", ", userRoles.Select(o => CSCProject947.NameOf(roles, o))),
                    UserDepartmentName = string.Join(", ", userDepartments.Select(o => CSCProject947.NameOf(departments, o))),
                    UserSecondaryCountryName = string.Join(", ", CSCUserCountry947.Instance().GetByForeignKey(user.UserID).Select(o => o.CountryIDName)),
                    UserAccessPlatforms = string.Join(", ", platforms),
                    UserAccessClassifications = string.Join(", ", CSCApplicationBase.Instance().EffectiveUserPermissions(user.UserID).Select(o => o.ClassificationID).Distinct())
                };
                all.Add(item);
            }
            CUserSummary947s retVal = new CUserSummary947s();
            // Email, LastName and any other column without a case fall to the default key.
            switch (SortColumn)
            {
                case enColUser947.Username: retVal.SetSortedEntityList(all, SortAscending, PageNum, PageSize, o => o.Username); break;
                case enColUser947.FirstName: retVal.SetSortedEntityList(all, SortAscending, PageNum, PageSize, o => o.FirstName); break;
                case enColUser947.LastLogin: retVal.SetSortedEntityList(all, SortAscending, PageNum, PageSize, o => o.LastLogin); break;
                case enColUser947.LoginNum: retVal.SetSortedEntityList(all, SortAscending, PageNum, PageSize, o => o.LoginNum); break;
                case enColUser947.UserID: retVal.SetSortedEntityList(all, SortAscending, PageNum, PageSize, o => o.UserID); break;
                default: retVal.SetSortedEntityList(all, SortAscending, PageNum, PageSize, o => (o.LastName ?? "") + "\u0001" + (o.FirstName ?? "") + "\u0001" + o.UserID.ToString("D10")); break;
            }
            return retVal;
        }
    }
}
