using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Module.Business.Entities;
using Project993.Business.Entities;

namespace Project993.Business.Entities
{
    /// <summary>
    /// Hospital.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospital993 : IEntityMapping
    {
        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string AssociationID { get; set; }

        [DataMember]
        public string ProviderID { get; set; }

        [DataMember]
        public int StateID { get; set; }

        [DataMember]
        public string StateIDName { get; set; }

        [DataMember]
        public bool IsVerified { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        [DataMember]
        public DateTime? LastActivityDateTime { get; set; }

        [DataMember]
        public int UpdateToken { get; set; }

        /// <summary>Row that takes over this one's dependents when it is deleted (0: none).</summary>
        public int MappedID { get; set; }
    }

    /// <summary>
    /// CEHospital993 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospital993_JSON : CEHospital993
    {
    }

    /// <summary>
    /// List of CEHospital993.
    /// </summary>
    [Serializable]
    public class CEHospital993s : CEntityListBase<CEHospital993>
    {
    }

    /// <summary>
    /// Columns of CEHospital993, for sorting and filtering.
    /// </summary>
    public enum enColHospital993
    {
        None,
        HospitalID,
        Name,
        AssociationID,
        ProviderID,
        StateID,
        IsVerified,
        DateAdded,
        DateModified,
        LastActivityDateTime,
        UpdateToken
    }

    /// <summary>
    /// Extra (computed) columns of CEHospital993 lists.
    /// </summary>
    public enum enColHospital993Ext
    {

    }

    /// <summary>
    /// A hospital made offline, with the sync row it came from.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospital993_Sync : CEHospital993
    {
        [DataMember]
        public CETempOfflineSyncEntity993 SyncDetail { get; set; }
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "Hospital993" table.
    /// </summary>
    public class CSCHospital993 : CSCBase<CSCHospital993, CEHospital993, CEHospital993s, enColHospital993>
    {
        /// <summary>The hospital with this key (with its state name), or null.</summary>
        public CEHospital993 GetByPrimaryKey(int HospitalID, bool DeepLoad = false)
        {
            CEHospital993 retVal = GetByPrimaryKeyBase(HospitalID, DeepLoad);
            // The row goes through Named as a one-element array, so a single read fills the state
            // name the same way a list does.
            return retVal == null ? null : Named(new[] { retVal }).First();
        }

        /// <summary>
        /// The hospitals of a state (0: any) and name (null: any), containing the search text (null: any), verified (-1: any),
        /// with scenarios or not (-1: any), of a user's hospital list (0: any), modified within the dates (the default date: any),
        /// changed after an update token (0: any), sorted and paged, with their state names.
        /// </summary>
        public CEHospital993s GetByForeignKey(int StateID = 0, string Name = null, string Search = null, int IsVerified = -1, int IsScenarioAvailable = -1, int UserID = 0, DateTime? FilterMinDate = null, DateTime? FilterMaxDate = null, int UpdateToken = 0, enColHospital993 SortColumn = enColHospital993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The base query is unpaged because the search, date, token, scenario and user filters
            // run in memory and paging must follow them.
            IEnumerable<CEHospital993> retVal = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "StateID", StateID, "Name", Name, "IsVerified", IsVerified < 0 ? null : (object)(IsVerified == 1));
            // A null DateModified fails either date comparison, so such rows drop out whenever a
            // date filter is given. With UpdateToken 0, every row whose token is not negative
            // passes.
            retVal = retVal.Where(o => (string.IsNullOrEmpty(Search) || (o.Name ?? "").IndexOf(Search, StringComparison.OrdinalIgnoreCase) >= 0)
                && (!IsFilterDate(FilterMinDate) || o.DateModified >= FilterMinDate) && (!IsFilterDate(FilterMaxDate) || o.DateModified <= FilterMaxDate)
                && o.UpdateToken >= UpdateToken);
            // Scenarios load once per call and are scanned per hospital. IsScenarioAvailable 1
            // keeps hospitals that have scenarios. Any other non-negative value keeps hospitals
            // that have none.
            if (IsScenarioAvailable >= 0)
            {
                CEScenario993s scenarios = CSCScenario993.Instance().GetAll();
                retVal = retVal.Where(o => scenarios.Any(s => s.HospitalID == o.HospitalID) == (IsScenarioAvailable == 1));
            }
            if (UserID != 0)
            {
                // These lists are read when this line runs, but the filters only run when PageBase
                // enumerates retVal.
                CEUserHospital993s userHospitals = CSCUserHospital993.Instance().GetByForeignKey(UserID);
                retVal = retVal.Where(o => userHospitals.Any(u => u.HospitalID == o.HospitalID));
            }
            // State names are filled after paging, so only the returned page is touched.
            return Named(PageBase(retVal, PageSize, PageNum));
        }

        /// <summary>The hospitals with their state names set.</summary>
        private static T Named<T>(T items) where T : IEnumerable<CEHospital993>
        {
            // All states are read on every call. ToDictionary throws if two states share a
            // StateID. A hospital whose state is missing gets a null name.
            Dictionary<int, string> states = CSCState993.Instance().GetAll().ToDictionary(o => o.StateID, o => o.Name);
            foreach (CEHospital993 item in items)
            {
                string name;
                item.StateIDName = states.TryGetValue(item.StateID, out name) ? name : null;
            }
            return items;
        }

        /// <summary>The hospitals the user analysed most recently (scenarios of an analysis type, 0: any; reviewed or not, -1: any).</summary>
        public CEHospital993s GetUserRecent(int UserID, int AnalysisTypeID, int IsReviewed)
        {
            CEScenario993s scenarios = CSCScenario993.Instance().GetByForeignKey(AnalysisTypeID, 0, 0, UserID, 0, null, null, null, IsReviewed);
            // The newest scenario comes first, and Distinct keeps each hospital at its first,
            // latest position. Example: scenarios modified at times 3 (H5), 2 (H2) and 1 (H5) give
            // [5, 2].
            List<int> ids = scenarios.OrderByDescending(o => o.DateModified).Select(o => o.HospitalID).Distinct().ToList();
            // There is one key lookup per hospital, and keys that no longer resolve are skipped.
            // State names are not filled here, unlike the other reads.
            return PageBase(ids.Select(id => GetByPrimaryKeyBase(id, false)).Where(o => o != null), 0, 0);
        }

        /// <summary>Inserts or updates the hospital; returns it with its key.</summary>
        public CEHospital993 Save(CEAppSettings appSettings, CEHospital993 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the hospitals, first moving the dependents of each to the hospital it is mapped to.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEHospital993> items)
        {
            foreach (CEHospital993 item in items)
            {
                // MappedID 0 leaves the dependents where they are and only deletes the row.
                if (item.MappedID != 0)
                {
                    // Scenarios, hospital departments and user hospital lists all move to the
                    // mapped hospital before the delete.
                    ScalarBase("UPDATE \"Scenario993\" SET \"HospitalID\" = @p1 WHERE \"HospitalID\" = @p0; UPDATE \"HospitalDepartment993\" SET \"HospitalID\" = @p1 WHERE \"HospitalID\" = @p0; UPDATE \"UserHospital993\" SET \"HospitalID\" = @p1 WHERE \"HospitalID\" = @p0;", item.HospitalID, item.MappedID);
                }
                DeleteBase(item);
            }
        }

        /// <summary>Saves hospitals made offline (as new rows), recording the row each offline one became (TempOfflineSyncEntity993); returns them saved.</summary>
        public CEHospital993s SaveOfflineHospitals(CEHospital993_Sync[] items)
        {
            CEHospital993s retVal = new CEHospital993s();
            foreach (CEHospital993_Sync item in items)
            {
                // The offline key has no meaning in the store, so it is cleared and the save makes
                // a new row.
                item.HospitalID = 0;
                // The sync token becomes UpdateToken, which is the value the UpdateToken filter in
                // GetByForeignKey compares.
                item.UpdateToken = item.SyncDetail != null ? item.SyncDetail.TokenID : item.UpdateToken;
                retVal.Add(SaveBase(item, false));
                // This tests the item, not the returned row, so the mapping is recorded only when
                // the save set the new key on it.
                if (item.SyncDetail != null && item.HospitalID != 0)
                {
                    // 'H' marks a hospital. EntityID is the offline key and MappedID the stored
                    // key.
                    ScalarBase("INSERT INTO \"TempOfflineSyncEntity993\" (\"TokenID\", \"EntityType\", \"EntityID\", \"MappedID\") VALUES (@p0, 'H', @p1, @p2)", item.SyncDetail.TokenID, item.SyncDetail.EntityID, item.HospitalID);
                }
            }
            return retVal;
        }

        /// <summary>True when a date filter is given (not null and after the "not available" date 1900-01-01).</summary>
        internal static bool IsFilterDate(DateTime? value)
        {
            // Year 1900 or earlier counts as no filter, and that includes default(DateTime).
            return value.HasValue && value.Value.Year > 1900;
        }
    }
}
