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
    /// UserCountryAccess947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserCountryAccess947
    {
        [DataMember]
        public int UserCountryAccessID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// CEUserCountryAccess947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserCountryAccess947_JSON : CEUserCountryAccess947
    {
    }

    /// <summary>
    /// List of CEUserCountryAccess947.
    /// </summary>
    [Serializable]
    public class CEUserCountryAccess947s : CEntityListBase<CEUserCountryAccess947>
    {
    }

    /// <summary>
    /// Columns of CEUserCountryAccess947, for sorting and filtering.
    /// </summary>
    public enum enColUserCountryAccess947
    {
        None,
        UserCountryAccessID,
        UserID,
        CountryID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserCountryAccess947" table.
    /// </summary>
    public class CSCUserCountryAccess947 : CSCBase<CSCUserCountryAccess947, CEUserCountryAccess947, CEUserCountryAccess947s, enColUserCountryAccess947>
    {
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEUserCountryAccess947 Save(CEAppSettings appSettings, CEUserCountryAccess947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEUserCountryAccess947 item)
        {
            return DeleteBase(item);
        }
        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEUserCountryAccess947> items)
        {
            foreach (CEUserCountryAccess947 item in items.ToList())
            {
                DeleteBase(item);
            }
        }
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEUserCountryAccess947s GetByForeignKey(int UserID = 0, int CountryID = 0, enColUserCountryAccess947 SortColumn = enColUserCountryAccess947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "CountryID", CountryID);
        }
    }
}
