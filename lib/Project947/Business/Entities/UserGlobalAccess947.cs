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
    /// UserGlobalAccess947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserGlobalAccess947
    {
        [DataMember]
        public int UserGlobalAccessID { get; set; }

        [DataMember]
        public int UserID { get; set; }
    }

    /// <summary>
    /// CEUserGlobalAccess947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserGlobalAccess947_JSON : CEUserGlobalAccess947
    {
    }

    /// <summary>
    /// List of CEUserGlobalAccess947.
    /// </summary>
    [Serializable]
    public class CEUserGlobalAccess947s : CEntityListBase<CEUserGlobalAccess947>
    {
    }

    /// <summary>
    /// Columns of CEUserGlobalAccess947, for sorting and filtering.
    /// </summary>
    public enum enColUserGlobalAccess947
    {
        None,
        UserGlobalAccessID,
        UserID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserGlobalAccess947" table.
    /// </summary>
    public class CSCUserGlobalAccess947 : CSCBase<CSCUserGlobalAccess947, CEUserGlobalAccess947, CEUserGlobalAccess947s, enColUserGlobalAccess947>
    {
        /// <summary>The row of UserID, or null.</summary>
        public CEUserGlobalAccess947 GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            return UserID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "UserID", UserID).FirstOrDefault();
        }
        /// <summary>Inserts the row of UserID or updates the stored one; returns it with its key.</summary>
        public CEUserGlobalAccess947 Save(CEAppSettings appSettings, CEUserGlobalAccess947 item, string comment = "", bool deepSave = false)
        {
            CEUserGlobalAccess947 stored = item.UserGlobalAccessID == 0 ? GetByPrimaryKey(item.UserID) : null;
            if (stored != null)
            {
                item.UserGlobalAccessID = stored.UserGlobalAccessID;
            }
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEUserGlobalAccess947> items)
        {
            foreach (CEUserGlobalAccess947 item in items.ToList())
            {
                DeleteBase(item);
            }
        }
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEUserGlobalAccess947s GetByForeignKey(int UserID = 0, enColUserGlobalAccess947 SortColumn = enColUserGlobalAccess947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID);
        }
    }
}
