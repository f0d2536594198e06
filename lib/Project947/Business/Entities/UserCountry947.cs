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
    /// UserCountry947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserCountry947
    {
        [DataMember]
        public int UserCountryID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public string CountryName { get; set; }
    }

    /// <summary>
    /// List of CEUserCountry947.
    /// </summary>
    [Serializable]
    public class CEUserCountry947s : CEntityListBase<CEUserCountry947>
    {
    }

    /// <summary>
    /// Columns of CEUserCountry947, for sorting and filtering.
    /// </summary>
    public enum enColUserCountry947
    {
        None,
        UserCountryID,
        UserID,
        CountryID,
        CountryName
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserCountry947" table.
    /// </summary>
    public class CSCUserCountry947 : CSCBase<CSCUserCountry947, CEUserCountry947, CEUserCountry947s, enColUserCountry947>
    {
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEUserCountry947 Save(CEAppSettings appSettings, CEUserCountry947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEUserCountry947 item)
        {
            return DeleteBase(item);
        }
        /// <summary>The other countries of the users (0: any), with the country names; sorted and paged.</summary>
        public CEUserCountry947s GetByForeignKey(int UserID = 0, int CountryID = 0, enColUserCountry947 SortColumn = enColUserCountry947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEUserCountry947s retVal = GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "CountryID", CountryID);
            Dictionary<int, string> CountryIDNameNames = CSCCountry947.Instance().GetAll().ToDictionary(o => o.CountryID, o => o.Name);
            foreach (var item in retVal)
            {
                item.CountryIDName = CSCProject947.NameOf(CountryIDNameNames, item.CountryID);
            }
            return retVal;
        }
    }
}
