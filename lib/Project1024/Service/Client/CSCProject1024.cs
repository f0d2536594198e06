using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using Base.Business.Entities;
using Base.Data.DataAccess;
using Base.Service.Client;
using Project1024.Business.Entities;
using Welravia.Web.Utils;

namespace Project1024.Service.Client
{
    /// <summary>
    /// Client of the 1024 queries that span entities: the user's scenarios, default scenario, user lists, offline sync.
    /// </summary>
    public class CSCProject1024
    {
        /// <summary>
        /// Built once when the type initialises; Instance always returns this object.
        /// </summary>
        private static readonly CSCProject1024 m_instance = new CSCProject1024();

        /// <summary>The single instance.</summary>
        public static CSCProject1024 Instance()
        {
            return m_instance;
        }

        /// <summary>
        /// The scenarios of the model ModuleID (null: any) owned by the user, with isUserViewSharedScenarios 1 also the public
        /// and default ones, whose owner is of the country (0: any); sorted and paged.
        /// </summary>
        public CModelScenario1024s ModelScenarioGetByForeignKey(int userID, string ModuleID = null, int isUserViewSharedScenarios = 1, int CountryID = 0, enColModelScenario1024 SortColumn = enColModelScenario1024.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            List<CModelScenario1024> all = new List<CModelScenario1024>();
            // Null ModuleID becomes '', which @p1 treats as any model. The LEFT JOINs keep
            // scenarios whose user or detail row is missing, but those have a null CountryID and
            // drop out whenever CountryID is not 0. UserFullName is null, not blank, when both
            // names are empty. Shared scenarios (public or default) come in only when @p2 is 1.
            CDAEntityMap.Query("SELECT s.*, d.\"CountryID\", NULLIF(TRIM(COALESCE(u.\"FirstName\", '') || ' ' || COALESCE(u.\"LastName\", '')), '') AS \"UserFullName\""
                + " FROM \"ModelScenario\" s LEFT JOIN \"User\" u ON u.\"UserID\" = s.\"UserID\" LEFT JOIN \"UserDetail1024\" d ON d.\"UserID\" = s.\"UserID\""
                + " WHERE (@p1 = '' OR s.\"ModelID\" = @p1) AND (@p3 = 0 OR d.\"CountryID\" = @p3)"
                + " AND (s.\"UserID\" = @p0 OR (@p2 = 1 AND (s.\"ShareTypeID\" = @p4 OR s.\"IsDefault\")))"
                + " ORDER BY s.\"ScenarioID\"", new object[] { userID, ModuleID ?? "", isUserViewSharedScenarios, CountryID, (int)enCEModelScenarioShareType.Public },
                typeof(CModelScenario1024), all);

            // The column ScenarioName sorts on the property Name; any other member must match a
            // property name, or prop is null and every row gets the key null.
            string sortProperty = SortColumn == enColModelScenario1024.ScenarioName ? "Name" : SortColumn.ToString();
            PropertyInfo prop = typeof(CModelScenario1024).GetProperty(sortProperty);
            CModelScenario1024s retVal = new CModelScenario1024s();
            retVal.SetSortedEntityList(o => prop == null ? null : prop.GetValue(o, null), all, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }

        /// <summary>Sets whether the scenario is the default one of its model (only one is); returns it saved, or null when not found.</summary>
        public CEModelScenario SetDefaultModelScenario(CEAppSettings appSettings, int ScenarioID, bool IsDefault, string ChangeDescription = "")
        {
            CEModelScenario retVal = CSCModelScenario.Instance().GetByPrimaryKey(ScenarioID);

            if (retVal != null)
            {
                // Clears every other default scenario of the same model before saving this one, so
                // at most one stays default; clearing the flag leaves the others alone.
                if (IsDefault)
                {
                    // This scenario is skipped here so it is saved only once, below.
                    foreach (CEModelScenario other in CSCModelScenario.Instance().GetByForeignKey(IsDefault: 1, ModelID: retVal.ModelID).Where(o => o.ScenarioID != ScenarioID))
                    {
                        other.IsDefault = false;
                        CSCModelScenario.Instance().Save(appSettings, other, ChangeDescription);
                    }
                }
                retVal.IsDefault = IsDefault;
                retVal = CSCModelScenario.Instance().Save(appSettings, retVal, ChangeDescription);
            }
            return retVal;
        }

        /// <summary>
        /// The users (isUserPendingOrDenied 1: also the deleted, that is denied, ones) with this username (null: any), receiving
        /// access requests (IsRequestAccessEmail 0/1, -1 any), matching Search, of a country and account status (0: any);
        /// with their details, sorted and paged.
        /// </summary>
        public CUserItem1024s UserGetByForeignKeyFilter(int isUserPendingOrDenied = 0, string Username = null, int IsRequestAccessEmail = -1, string Search = null, int countryID = 0, int accountStatusID = 0, enColCUserItem1024 SortColumn = enColCUserItem1024.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // One detail per user: with several rows for a user the first is kept, so ToDictionary
            // never meets a duplicate key.
            Dictionary<int, CEUserDetail1024> details = CSCUserDetail1024.Instance().GetAll().GroupBy(o => o.UserID).ToDictionary(g => g.Key, g => g.First());
            List<CUserItem1024> items = new List<CUserItem1024>();

            foreach (CEUser user in CSCUser.Instance().GetByForeignKey(isUserPendingOrDenied == 1 ? -1 : 0, Username))
            {
                // A user without a detail row gets a new detail with unset values, so a country or
                // account status filter other than 0 drops that user.
                CEUserDetail1024 detail = details.ContainsKey(user.UserID) ? details[user.UserID] : new CEUserDetail1024 { UserID = user.UserID };
                // Search matches any part of the username, email, "first last" or organization
                // name, ignoring case; null fields are passed over.
                bool isMatch = (IsRequestAccessEmail == -1 || detail.IsReceiveEmailRequest == (IsRequestAccessEmail == 1))
                    && (countryID == 0 || detail.CountryID == countryID) && (accountStatusID == 0 || detail.AccountStatusID == accountStatusID)
                    && (string.IsNullOrEmpty(Search) || new[] { user.Username, user.Email, user.FirstName + " " + user.LastName, detail.OrganizationName }
                        .Any(t => t != null && t.IndexOf(Search, StringComparison.OrdinalIgnoreCase) >= 0));

                if (isMatch)
                {
                    CUserItem1024 item = new CUserItem1024();
                    // These CEUser properties are set on the item, so CUserItem1024 must be a
                    // CEUser for the reflection calls to succeed.
                    foreach (PropertyInfo prop in typeof(CEUser).GetProperties().Where(p => p.CanRead && p.CanWrite))
                    {
                        prop.SetValue(item, prop.GetValue(user, null), null);
                    }
                    item.UserDetail = detail;
                    items.Add(item);
                }
            }

            // The sort column must match a CUserItem1024 property name; otherwise every row gets
            // the key null.
            PropertyInfo sortProp = typeof(CUserItem1024).GetProperty(SortColumn.ToString());
            CUserItem1024s retVal = new CUserItem1024s();
            retVal.SetSortedEntityList(o => sortProp == null ? null : sortProp.GetValue(o, null), items, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }

        /// <summary>
        /// Applies the scenario changes of an offline client for the signed-in user: deletes the deleted ones and saves the
        /// updated ones (negative keys are new), both only when a signed-in user owns them; returns the saved scenarios.
        /// </summary>
        public CEModelScenarios SyncOfflineModelScenarios(CEAppSettings appSettings, CEModelScenarios updateList, CEModelScenarios deleteList, bool isDeepSave = false)
        {
            // 0 when no one is signed in; then nothing is deleted or saved and an empty list comes
            // back.
            int authUserID = CUtils.GetUser().AuthUserID;
            CEModelScenarios retVal = new CEModelScenarios();

            // Keys of 0 or below were never stored, so there is nothing to delete for them.
            foreach (CEModelScenario item in deleteList.Where(o => o.ScenarioID > 0))
            {
                CEModelScenario stored = CSCModelScenario.Instance().GetByPrimaryKey(item.ScenarioID);
                // Ownership is checked against the stored row, not the one the client sent.
                if (authUserID != 0 && stored != null && stored.UserID == authUserID)
                {
                    CSCModelScenario.Instance().Delete(appSettings, stored);
                }
            }

            foreach (CEModelScenario item in updateList)
            {
                // The stored row is read before a non-positive key is reset, while the key still
                // tells new from existing.
                CEModelScenario stored = item.ScenarioID > 0 ? CSCModelScenario.Instance().GetByPrimaryKey(item.ScenarioID) : null;
                if (item.ScenarioID <= 0)
                {
                    // Negative keys exist only on the client; 0 marks the scenario as new for the
                    // save.
                    item.ScenarioID = 0;
                }
                if (stored != null)
                {
                    // An existing scenario keeps its stored owner, whatever UserID the client
                    // sent.
                    item.UserID = stored.UserID;
                }
                // A new scenario is saved only when the client set its UserID to the signed-in
                // user, an existing one only when its stored owner is that user. A positive key
                // with no stored row matches neither and is skipped.
                if (authUserID != 0 && ((item.ScenarioID == 0 && item.UserID == authUserID) || (stored != null && stored.UserID == authUserID)))
                {
                    retVal.Add(CSCModelScenario.Instance().Save(appSettings, item, "offline sync", isDeepSave));
                }
            }
            // NumItems is the number actually saved, which can be fewer than updateList holds.
            retVal.NumItems = retVal.Count;
            return retVal;
        }
    }
}
