using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project984.Business.Entities;
using Project984.Data.DataAccess;

namespace Project984.Business.Entities
{
    /// <summary>
    /// A dossier export made by a user.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExportHistory984
    {
        [DataMember]
        public int ExportHistoryID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public DateTime DateExport { get; set; }
    }

    /// <summary>
    /// List of CEExportHistory984.
    /// </summary>
    [Serializable]
    public class CEExportHistory984s : CEntityListBase<CEExportHistory984>
    {
    }

    /// <summary>
    /// Columns of CEExportHistory984, for sorting and filtering.
    /// </summary>
    public enum enColExportHistory984
    {
        None,
        ExportHistoryID,
        UserID,
        DateExport
    }

    /// <summary>
    /// The dossier exports of one user: how many and the last one.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExportHistory984Aggregate
    {
        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public int ExportNum { get; set; }

        [DataMember]
        public DateTime LastExport { get; set; }
    }

    /// <summary>
    /// List of CEExportHistory984Aggregate.
    /// </summary>
    [Serializable]
    public class CEExportHistory984Aggregates : CEntityListBase<CEExportHistory984Aggregate>
    {
    }

    /// <summary>
    /// Columns of CEExportHistory984Aggregate, for sorting.
    /// </summary>
    public enum enColExportHistory984Aggregate
    {
        None,
        UserID,
        Email,
        ExportNum,
        LastExport
    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "ExportHistory984" table.
    /// </summary>
    public class CSCExportHistory984 : CSCBase<CSCExportHistory984, CEExportHistory984, CEExportHistory984s, enColExportHistory984>
    {
        /// <summary>Inserts the export record; returns it with its key.</summary>
        public CEExportHistory984 Save(CEAppSettings appSettings, CEExportHistory984 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The exports per user, filtered and sorted as CDAExportHistory984.GetExportHistory984Aggregate.</summary>
        public CEExportHistory984Aggregates GetExportHistory984Aggregate(int AuthUserID, int UserID, int CountryID, int RoleID, DateTime DateFrom, DateTime DateTo, int IsUserDeleted, enColExportHistory984Aggregate SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            return new CDAExportHistory984().GetExportHistory984Aggregate(AuthUserID, UserID, CountryID, RoleID, DateFrom, DateTo, IsUserDeleted, SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
