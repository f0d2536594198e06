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
    /// Hospital department kind.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEDepartment993 : IEntityMapping
    {
        [DataMember]
        public int DepartmentID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsVerified { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        [DataMember]
        public int? DisplayOrder { get; set; }

        [DataMember]
        public int UpdateToken { get; set; }

        /// <summary>Row that takes over this one's dependents when it is deleted (0: none).</summary>
        public int MappedID { get; set; }
    }

    /// <summary>
    /// CEDepartment993 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEDepartment993_JSON : CEDepartment993
    {
    }

    /// <summary>
    /// List of CEDepartment993.
    /// </summary>
    [Serializable]
    public class CEDepartment993s : CEntityListBase<CEDepartment993>
    {
    }

    /// <summary>
    /// Columns of CEDepartment993, for sorting and filtering.
    /// </summary>
    public enum enColDepartment993
    {
        None,
        DepartmentID,
        Name,
        IsVerified,
        DateAdded,
        DateModified,
        DisplayOrder,
        UpdateToken,
        DisplayOrderByImportance
    }

    /// <summary>
    /// A department made offline, with the sync row it came from.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEDepartment993_Sync : CEDepartment993
    {
        [DataMember]
        public CETempOfflineSyncEntity993 SyncDetail { get; set; }
    }
}

namespace Project993.Service.Client
{
    /// <summary>
    /// Client of the "Department993" table.
    /// </summary>
    public class CSCDepartment993 : CSCBase<CSCDepartment993, CEDepartment993, CEDepartment993s, enColDepartment993>
    {
        /// <summary>The rows of a name (null: any), containing the search text in the name (null: any), verified or not (-1: any), sorted and paged.</summary>
        public CEDepartment993s GetByForeignKey(string Name = null, string Search = null, int IsVerified = -1, int UserID = 0, enColDepartment993 SortColumn = enColDepartment993.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // DisplayOrderByImportance is no stored column, so the query sorts by DisplayOrder in
            // its place. The query is unpaged (0, 0) because the search filter runs in memory
            // afterwards. IsVerified -1 passes null (no filter), 1 passes true, and any other
            // non-negative value passes false.
            CEDepartment993s all = GetByForeignKeyBase(SortColumn == enColDepartment993.DisplayOrderByImportance ? enColDepartment993.DisplayOrder : SortColumn, SortAscending, 0, 0, "Name", Name, "IsVerified", IsVerified < 0 ? null : (object)(IsVerified == 1));
            // The search is a case-insensitive substring match, and a null name counts as empty.
            // Paging comes after the filter, so pages and counts hold only matching rows.
            return PageBase(all.Where(o => string.IsNullOrEmpty(Search) || (o.Name ?? "").IndexOf(Search, StringComparison.OrdinalIgnoreCase) >= 0), PageSize, PageNum);
        }

        /// <summary>The row with this key, or null.</summary>
        public CEDepartment993 GetByPrimaryKey(int DepartmentID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(DepartmentID, DeepLoad);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEDepartment993 Save(CEAppSettings appSettings, CEDepartment993 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the departments, first moving the dependents of each to the department it is mapped to.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEDepartment993> items)
        {
            foreach (CEDepartment993 item in items)
            {
                // MappedID 0 leaves the dependents where they are and only deletes the row.
                if (item.MappedID != 0)
                {
                    // The dependents move before the delete, so nothing is left pointing at the
                    // removed key. @p0 is the deleted key and @p1 the key that takes over.
                    ScalarBase("UPDATE \"Scenario993\" SET \"DepartmentID\" = @p1 WHERE \"DepartmentID\" = @p0; UPDATE \"HospitalDepartment993\" SET \"DepartmentID\" = @p1 WHERE \"DepartmentID\" = @p0;", item.DepartmentID, item.MappedID);
                }
                DeleteBase(item);
            }
        }

        /// <summary>Saves departments made offline (as new rows), recording the row each offline one became (TempOfflineSyncEntity993); returns them saved.</summary>
        public CEDepartment993s SaveOfflineDepartments(CEDepartment993_Sync[] items)
        {
            CEDepartment993s retVal = new CEDepartment993s();
            foreach (CEDepartment993_Sync item in items)
            {
                // The offline key has no meaning in the store, so it is cleared and the save makes
                // a new row.
                item.DepartmentID = 0;
                // A synced row carries its sync token as UpdateToken. Without a sync row, the
                // posted token is kept.
                item.UpdateToken = item.SyncDetail != null ? item.SyncDetail.TokenID : item.UpdateToken;
                retVal.Add(SaveBase(item, false));
                // This tests the item itself, not the returned row. The mapping row is written
                // only when the save set the new key on the item.
                if (item.SyncDetail != null && item.DepartmentID != 0)
                {
                    // 'D' marks a department. EntityID is the offline key and MappedID the stored
                    // key it became.
                    ScalarBase("INSERT INTO \"TempOfflineSyncEntity993\" (\"TokenID\", \"EntityType\", \"EntityID\", \"MappedID\") VALUES (@p0, 'D', @p1, @p2)", item.SyncDetail.TokenID, item.SyncDetail.EntityID, item.DepartmentID);
                }
            }
            return retVal;
        }
    }
}
