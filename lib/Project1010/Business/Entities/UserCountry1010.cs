using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A secondary country of a user.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserCountry1010
    {
        [DataMember]
        public int UserCountryID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }
    }

    /// <summary>
    /// List of CEUserCountry1010.
    /// </summary>
    [Serializable]
    public class CEUserCountry1010s : CEntityListBase<CEUserCountry1010>
    {
    }

    /// <summary>
    /// Columns of CEUserCountry1010.
    /// </summary>
    public enum enColUserCountry1010
    {
        None,
        UserCountryID,
        UserID,
        CountryID
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "UserCountry1010" table.
    /// </summary>
    public class CSCUserCountry1010 : CSCBase<CSCUserCountry1010, CEUserCountry1010, CEUserCountry1010s, enColUserCountry1010>
    {
        /// <summary>The countries of a user and the users of a country (0: any), sorted and paged, with the country names.</summary>
        public CEUserCountry1010s GetByForeignKey(int UserID = 0, int CountryID = 0, enColUserCountry1010 SortColumn = enColUserCountry1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEUserCountry1010s retVal = GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "CountryID", CountryID);
            Dictionary<int, string> names = CSCCountry1010.Instance().GetAll().ToDictionary(o => o.CountryID, o => o.Name);
            foreach (CEUserCountry1010 item in retVal)
            {
                string name;
                item.CountryIDName = names.TryGetValue(item.CountryID, out name) ? name : null;
            }
            return retVal;
        }
    }
}
