using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project948.Business.Entities;

namespace Project948.Business.Entities
{
    /// <summary>
    /// A user's saved layout of the article views.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECustomizeView948
    {
        [DataMember]
        public int CustomizeViewID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string ViewSettings { get; set; }
    }

    /// <summary>
    /// CECustomizeView948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECustomizeView948_JSON : CECustomizeView948
    {
    }

    /// <summary>
    /// List of CECustomizeView948.
    /// </summary>
    [Serializable]
    public class CECustomizeView948s : CEntityListBase<CECustomizeView948>
    {
    }

    /// <summary>
    /// Columns of CECustomizeView948, for sorting and filtering.
    /// </summary>
    public enum enColCustomizeView948
    {
        None,
        CustomizeViewID,
        UserID,
        ViewSettings
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "CustomizeView948" table.
    /// </summary>
    public class CSCCustomizeView948 : CSCBase<CSCCustomizeView948, CECustomizeView948, CECustomizeView948s, enColCustomizeView948>
    {
        /// <summary>The saved views of the user (0: any), sorted and paged.</summary>
        public CECustomizeView948s GetByForeignKey(int UserID = 0, enColCustomizeView948 SortColumn = enColCustomizeView948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CECustomizeView948 Save(CEAppSettings appSettings, CECustomizeView948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
