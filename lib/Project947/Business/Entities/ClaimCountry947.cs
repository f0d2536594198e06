/*
 * Defines the claim-to-country link entity, its list and sort-column types, and a client. The
 * client loads links by claim and country, fills in each country's name from the full country
 * list, and re-sorts by that name when asked.
 */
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
    /// ClaimCountry947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClaimCountry947
    {
        [DataMember]
        public int ClaimCountryID { get; set; }

        [DataMember]
        public int ClaimID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        /// <summary>
        /// Not filled by the query; GetByForeignKey sets it on each row from the country list.
        /// </summary>
        [DataMember]
        public string CountryStr { get; set; }
    }

    /// <summary>
    /// List of CEClaimCountry947.
    /// </summary>
    [Serializable]
    public class CEClaimCountry947s : CEntityListBase<CEClaimCountry947>
    {
    }

    /// <summary>
    /// Columns of CEClaimCountry947, for sorting and filtering.
    /// </summary>
    public enum enColClaimCountry947
    {
        None,
        ClaimCountryID,
        ClaimID,
        CountryID,
        /// <summary>
        /// When this is the sort column, GetByForeignKey orders the rows itself once the names are
        /// filled in.
        /// </summary>
        CountryStr
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "ClaimCountry947" table.
    /// </summary>
    public class CSCClaimCountry947 : CSCBase<CSCClaimCountry947, CEClaimCountry947, CEClaimCountry947s, enColClaimCountry947>
    {
        /// <summary>The countries of the claim (0: any), with their names, sorted by the column (CountryStr: the name).</summary>
        public CEClaimCountry947s GetByForeignKey(int ClaimID = 0, int CountryID = 0, enColClaimCountry947 SortColumn = enColClaimCountry947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The page is fetched first, so the name sort below orders only the rows of this page.
            CEClaimCountry947s retVal = GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ClaimID", ClaimID, "CountryID", CountryID);
            // One lookup of all countries, keyed by CountryID, so names are resolved without a
            // call per row; ToDictionary throws if two countries share an ID.
            Dictionary<int, string> CountryStrNames = CSCCountry947.Instance().GetAll().ToDictionary(o => o.CountryID, o => o.Name);
            foreach (var item in retVal)
            {
                item.CountryStr = CSCProject947.NameOf(CountryStrNames, item.CountryID);
            }
            if (SortColumn == enColClaimCountry947.CountryStr)
            {
                // Orders the fetched rows by their filled-in names in the requested direction.
                retVal.SetSortedEntityList(o => o.CountryStr, retVal, SortAscending, 1, 0, 1, false);
            }
            return retVal;
        }
    }
}
