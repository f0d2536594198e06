using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// ExportStats947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExportStats947
    {
        [DataMember]
        public int ExportStatsID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public DateTime? LastExport { get; set; }

        [DataMember]
        public int NumExports { get; set; }

        [IgnoreDataMember]
        public CEUser User { get; set; }
    }

    /// <summary>
    /// List of CEExportStats947.
    /// </summary>
    [Serializable]
    public class CEExportStats947s : CEntityListBase<CEExportStats947>
    {
    }

    /// <summary>
    /// Columns of CEExportStats947, for sorting and filtering.
    /// </summary>
    public enum enColExportStats947
    {
        None,
        ExportStatsID,
        UserID,
        LastExport,
        NumExports
    }

    /// <summary>
    /// Extra (computed) columns of CEExportStats947 lists.
    /// </summary>
    public enum enColExportStats947Ext
    {

    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "ExportStats947" table.
    /// </summary>
    public class CSCExportStats947 : CSCBase<CSCExportStats947, CEExportStats947, CEExportStats947s, enColExportStats947>
    {
        /// <summary>The row of UserID, or null.</summary>
        public CEExportStats947 GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            return UserID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "UserID", UserID).FirstOrDefault();
        }
        /// <summary>Inserts the row of UserID or updates the stored one; returns it with its key.</summary>
        public CEExportStats947 Save(CEAppSettings appSettings, CEExportStats947 item, string comment = "", bool deepSave = false)
        {
            CEExportStats947 stored = item.ExportStatsID == 0 ? GetByPrimaryKey(item.UserID) : null;
            if (stored != null)
            {
                item.ExportStatsID = stored.ExportStatsID;
            }
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEExportStats947 item)
        {
            return DeleteBase(item);
        }
        /// <summary>The export counts of the users (0: any) with that primary country and role (0: any), sorted and paged.</summary>
        public CEExportStats947s GetByForeignKey(int UserID = 0, int CountryID = 0, int RoleID = 0, enColExportStats947 SortColumn = enColExportStats947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEExportStats947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "UserID", UserID);
            return PageBase(all.Where(o => CSCProject947.IsUserOf(o.UserID, CountryID, RoleID)), PageSize, PageNum);
        }
    }
}
