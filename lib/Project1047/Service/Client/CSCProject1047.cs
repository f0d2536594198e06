using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using Base.Business.Entities;
using Base.Data.DataAccess;
using Base.Service.Client;
using Project1047.Business.Entities;
using Welravia.Web.Utils;

namespace Project1047.Service.Client
{
    /// <summary>
    /// Client of the 1047 queries that span entities: user lists, scenarios, the offline data key and sync.
    /// </summary>
    public class CSCProject1047
    {
        private static readonly CSCProject1047 m_instance = new CSCProject1047();

        /// <summary>The single instance.</summary>
        public static CSCProject1047 Instance()
        {
            return m_instance;
        }

        /// <summary>
        /// The users with this key (0: any), full name (null: any; any case) and username (null: any), reporting to a user (Report_To_User_ID,
        /// -1: any, 0: nobody), matching Search, not deleted (Show_Type 1), deleted (0) or all (-1); with their details, sorted and paged.
        /// </summary>
        public CUserItem1047s UserGetByForeignKeyFilterV2(int UserID = 0, string FullName = null, string UserName = null, int Report_To_User_ID = -1, string Search = null, int Show_Type = -1, enColCUserItem1047 SortColumn = enColCUserItem1047.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // A user with several detail rows keeps only the first one, so ToDictionary never
            // meets a duplicate key.
            Dictionary<int, CEUserDetail1047> details = CSCUserDetail1047.Instance().GetAll().GroupBy(o => o.UserID).ToDictionary(g => g.Key, g => g.First());
            List<CUserItem1047> items = new List<CUserItem1047>();

            // Maps Show_Type onto the deleted flag: 1 (not deleted) gives 0, -1 stays -1 (any),
            // and every other value, 0 included, gives 1 (deleted).
            int isDeleted = Show_Type == -1 ? -1 : (Show_Type == 1 ? 0 : 1);

            foreach (CEUser user in CSCUser.Instance().GetByForeignKey(isDeleted, UserName))
            {
                // A user without a detail row gets an empty one, so the report-to filter sees 0
                // (nobody) and every item has a UserDetail.
                CEUserDetail1047 detail = details.ContainsKey(user.UserID) ? details[user.UserID] : new CEUserDetail1047 { UserID = user.UserID };
                // Trim drops the stray space when one name is missing, e.g. "" + " " + "Smith"
                // gives "Smith".
                string fullName = (user.FirstName + " " + user.LastName).Trim();
                bool isMatch = (UserID == 0 || user.UserID == UserID)
                    && (string.IsNullOrEmpty(FullName) || string.Equals(fullName, FullName.Trim(), StringComparison.OrdinalIgnoreCase))
                    && (Report_To_User_ID == -1 || (detail.ReportToUserID ?? 0) == Report_To_User_ID)
                    && (string.IsNullOrEmpty(Search) || new[] { user.Username, user.Email, fullName }.Any(t => t != null && t.IndexOf(Search, StringComparison.OrdinalIgnoreCase) >= 0));

                if (isMatch)
                {
                    CUserItem1047 item = new CUserItem1047();
                    // Copies every read-write CEUser property onto the item; the item must be a
                    // CEUser, or SetValue throws.
                    foreach (PropertyInfo prop in typeof(CEUser).GetProperties().Where(p => p.CanRead && p.CanWrite))
                    {
                        prop.SetValue(item, prop.GetValue(user, null), null);
                    }
                    item.UserDetail = detail;
                    items.Add(item);
                }
            }

            // The sort column is found by name; None, or a name with no such property, gives a
            // null key for every item.
            PropertyInfo sortProp = typeof(CUserItem1047).GetProperty(SortColumn.ToString());
            CUserItem1047s retVal = new CUserItem1047s();
            retVal.SetSortedEntityList(o => sortProp == null ? null : sortProp.GetValue(o, null), items, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }

        /// <summary>The scenarios of a share type, user and model (0 or null: any), default or not (-1 any), with this name (null: any; any case), sorted and paged.</summary>
        public CEModelScenarios ModelScenarioGetByForeignKey1047(short Share_Type_ID = 0, int UserID = 0, int IsDefault = -1, string ModelID = null, string Name = null, enColModelScenario SortColumn = enColModelScenario.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // ToList runs the name filter once, so Count and the paging below see the same rows.
            IEnumerable<CEModelScenario> items = CSCModelScenario.Instance().GetByForeignKey(Share_Type_ID, UserID, IsDefault, ModelID, SortColumn, SortAscending)
                .Where(o => string.IsNullOrEmpty(Name) || string.Equals(o.Name, Name, StringComparison.OrdinalIgnoreCase)).ToList();
            CEModelScenarios retVal = new CEModelScenarios();
            // PageNum 0 and 1 both give the first page; e.g. PageSize 20, PageNum 3 skips 40 rows.
            // NumItems counts the rows before paging.
            retVal.AddRange(PageSize > 0 ? items.Skip((Math.Max(PageNum, 1) - 1) * PageSize).Take(PageSize) : items);
            retVal.NumItems = items.Count();
            return retVal;
        }

        /// <summary>Key that changes whenever the signed-in user's scenarios or the default ones change (the offline data of the user).</summary>
        public string GetUserModificationKey()
        {
            // Count, highest key and latest change time (to the microsecond) together: a delete
            // lowers the count, an insert raises the key, a save moves the time. With no rows the
            // key is "0_0_".
            return Convert.ToString(CDAEntityMap.Scalar("SELECT COUNT(*) || '_' || COALESCE(MAX(\"ScenarioID\"), 0) || '_'"
                + " || COALESCE(TO_CHAR(MAX(\"DateModified\"), 'YYYYMMDDHH24MISSUS'), '') FROM \"ModelScenario\" WHERE \"UserID\" = @p0 OR \"IsDefault\"", CUtils.GetUser().AuthUserID));
        }

        /// <summary>
        /// Applies the scenario changes of an offline client for the signed-in user: deletes the deleted ones and saves the
        /// updated ones (negative keys are new), both only when a signed-in user owns them; returns the saved scenarios.
        /// </summary>
        public CEModelScenarios SyncOfflineModelScenarios(CEAppSettings appSettings, CEModelScenarios updateList, CEModelScenarios deleteList)
        {
            // AuthUserID 0 (nobody signed in) makes both loops skip every delete and save.
            int authUserID = CUtils.GetUser().AuthUserID;
            CEModelScenarios retVal = new CEModelScenarios();

            // Keys of 0 or below were never stored, so there is nothing to delete.
            foreach (CEModelScenario item in deleteList.Where(o => o.ScenarioID > 0))
            {
                CEModelScenario stored = CSCModelScenario.Instance().GetByPrimaryKey(item.ScenarioID);
                if (authUserID != 0 && stored != null && stored.UserID == authUserID)
                {
                    CSCModelScenario.Instance().Delete(appSettings, stored);
                }
            }

            foreach (CEModelScenario item in updateList)
            {
                // The stored row is read before a non-positive key is reset to 0, which makes Save
                // insert.
                CEModelScenario stored = item.ScenarioID > 0 ? CSCModelScenario.Instance().GetByPrimaryKey(item.ScenarioID) : null;
                if (item.ScenarioID <= 0)
                {
                    item.ScenarioID = 0;
                }
                if (stored != null)
                {
                    // The stored owner wins over the posted UserID, so an update never changes the
                    // owner.
                    item.UserID = stored.UserID;
                }
                // A new scenario is saved only when posted for the signed-in user, an existing one
                // only when that user owns it.
                if (authUserID != 0 && ((item.ScenarioID == 0 && item.UserID == authUserID) || (stored != null && stored.UserID == authUserID)))
                {
                    retVal.Add(CSCModelScenario.Instance().Save(appSettings, item, "offline sync"));
                }
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }
    }
}
