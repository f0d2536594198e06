using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;
using Project947.Data.DataAccess;

namespace Project947.Business.Entities
{
    /// <summary>
    /// ExportHistory947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExportHistory947
    {
        [DataMember]
        public int ExportHistoryID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public DateTime? DateExport { get; set; }
    }

    /// <summary>
    /// List of CEExportHistory947.
    /// </summary>
    [Serializable]
    public class CEExportHistory947s : CEntityListBase<CEExportHistory947>
    {
    }

    /// <summary>
    /// Columns of CEExportHistory947, for sorting and filtering.
    /// </summary>
    public enum enColExportHistory947
    {
        None,
        ExportHistoryID,
        UserID,
        DateExport
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "ExportHistory947" table.
    /// </summary>
    public class CSCExportHistory947 : CSCBase<CSCExportHistory947, CEExportHistory947, CEExportHistory947s, enColExportHistory947>
    {
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEExportHistory947 Save(CEAppSettings appSettings, CEExportHistory947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>The exports per user (see CDAExportHistory947).</summary>
        public CEExportHistory947Aggregates GetExportHistory947Aggregate(int AuthUserID, int UserID, int CountryID, int RoleID, DateTime? DateFrom, DateTime? DateTo, int IsUserDeleted, enColExportHistory947Aggregate SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            return new CDAExportHistory947().GetExportHistory947Aggregate(AuthUserID, UserID, CountryID, RoleID, DateFrom, DateTo, IsUserDeleted, SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
