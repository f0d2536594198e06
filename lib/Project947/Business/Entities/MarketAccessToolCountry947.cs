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
    /// MarketAccessToolCountry947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEMarketAccessToolCountry947
    {
        [DataMember]
        public int MarketAccessToolCountryID { get; set; }

        [DataMember]
        public int MarketAccessToolID { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEMarketAccessToolCountry947.
    /// </summary>
    [Serializable]
    public class CEMarketAccessToolCountry947s : CEntityListBase<CEMarketAccessToolCountry947>
    {
    }

    /// <summary>
    /// Columns of CEMarketAccessToolCountry947, for sorting and filtering.
    /// </summary>
    public enum enColMarketAccessToolCountry947
    {
        None,
        MarketAccessToolCountryID,
        MarketAccessToolID,
        CountryID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "MarketAccessToolCountry947" table.
    /// </summary>
    public class CSCMarketAccessToolCountry947 : CSCBase<CSCMarketAccessToolCountry947, CEMarketAccessToolCountry947, CEMarketAccessToolCountry947s, enColMarketAccessToolCountry947>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEMarketAccessToolCountry947s GetByForeignKey(int MarketAccessToolID = 0, int CountryID = 0, enColMarketAccessToolCountry947 SortColumn = enColMarketAccessToolCountry947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "MarketAccessToolID", MarketAccessToolID, "CountryID", CountryID);
        }
    }
}
