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
    /// Profile user country of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileUserCountry10
    {
        [DataMember]
        public int ProfileUserCountryID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public int UserID { get; set; }
    }

    /// <summary>
    /// CEProfileUserCountry10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileUserCountry10_JSON : CEProfileUserCountry10
    {
    }

    /// <summary>
    /// List of CEProfileUserCountry10.
    /// </summary>
    [Serializable]
    public class CEProfileUserCountry10s : CEntityListBase<CEProfileUserCountry10>
    {
    }

    /// <summary>
    /// Columns of CEProfileUserCountry10, for sorting and filtering.
    /// </summary>
    public enum enColProfileUserCountry10
    {
        None,
        ProfileUserCountryID,
        CountryID,
        UserID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileUserCountry10" table.
    /// </summary>
    public class CSCProfileUserCountry10 : CSCBase<CSCProfileUserCountry10, CEProfileUserCountry10, CEProfileUserCountry10s, enColProfileUserCountry10>
    {
        /// <summary>The profile user countrys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileUserCountry10s GetByForeignKey(int CountryID = 0, int UserID = 0, enColProfileUserCountry10 SortColumn = enColProfileUserCountry10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CountryID", CountryID, "UserID", UserID);
        }

        /// <summary>Inserts or updates the profile user country; returns it with its key.</summary>
        public CEProfileUserCountry10 Save(CEAppSettings appSettings, CEProfileUserCountry10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the profile user country; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEProfileUserCountry10 item)
        {
            return DeleteBase(item);
        }
    }
}
