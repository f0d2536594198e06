using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// The progress of a data import, found by its token.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEImportDetail932
    {
        [DataMember]
        public int ImportDetailID { get; set; }

        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public short ImportYear { get; set; }

        [DataMember]
        public double? Progress { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string OptionJSON { get; set; }
    }

    /// <summary>
    /// List of CEImportDetail932.
    /// </summary>
    [Serializable]
    public class CEImportDetail932s : CEntityListBase<CEImportDetail932>
    {
    }

    /// <summary>
    /// Columns of CEImportDetail932, for sorting and filtering.
    /// </summary>
    public enum enColImportDetail932
    {
        None,
        ImportDetailID,
        Token,
        IsActive,
        ImportYear,
        Progress,
        Message,
        OptionJSON
    }
}

namespace Project932.Service.Client
{
    /// <summary>
    /// Client of the "ImportDetail932" table.
    /// </summary>
    public class CSCImportDetail932 : CSCBase<CSCImportDetail932, CEImportDetail932, CEImportDetail932s, enColImportDetail932>
    {
        /// <summary>The imports with this token (null: any), sorted and paged.</summary>
        public CEImportDetail932s GetByForeignKey(string Token = null, enColImportDetail932 SortColumn = enColImportDetail932.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "Token", Token);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEImportDetail932 Save(CEAppSettings appSettings, CEImportDetail932 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
