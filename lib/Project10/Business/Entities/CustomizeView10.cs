using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Customize view of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECustomizeView10
    {
        [DataMember]
        public int CustomizeViewID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string ViewSettings { get; set; }
    }

    /// <summary>
    /// CECustomizeView10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECustomizeView10_JSON : CECustomizeView10
    {
    }

    /// <summary>
    /// List of CECustomizeView10.
    /// </summary>
    [Serializable]
    public class CECustomizeView10s : CEntityListBase<CECustomizeView10>
    {
    }

    /// <summary>
    /// Columns of CECustomizeView10, for sorting and filtering.
    /// </summary>
    public enum enColCustomizeView10
    {
        None,
        CustomizeViewID,
        UserID,
        ViewSettings
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "CustomizeView10" table.
    /// </summary>
    public class CSCCustomizeView10 : CSCBase<CSCCustomizeView10, CECustomizeView10, CECustomizeView10s, enColCustomizeView10>
    {
        /// <summary>The customize views that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CECustomizeView10s GetByForeignKey(int UserID = 0, enColCustomizeView10 SortColumn = enColCustomizeView10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID);
        }

        /// <summary>Inserts or updates the customize view; returns it with its key.</summary>
        public CECustomizeView10 Save(CEAppSettings appSettings, CECustomizeView10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
