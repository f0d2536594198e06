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
    /// Profile market of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileMarket10
    {
        [DataMember]
        public int ProfileMarketID { get; set; }

        [DataMember]
        public string MarketAuthorization { get; set; }

        [DataMember]
        public DateTime? SubmissionDate { get; set; }

        [DataMember]
        public DateTime? LaunchDate { get; set; }

        [DataMember]
        public DateTime? ReimbursementDate { get; set; }

        [DataMember]
        public string MABoardMeetings { get; set; }

        [DataMember]
        public string Launch1 { get; set; }

        [DataMember]
        public string Launch2 { get; set; }

        [DataMember]
        public string FlaginSlideDeck { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEProfileMarket10.
    /// </summary>
    [Serializable]
    public class CEProfileMarket10s : CEntityListBase<CEProfileMarket10>
    {
    }

    /// <summary>
    /// Columns of CEProfileMarket10, for sorting and filtering.
    /// </summary>
    public enum enColProfileMarket10
    {
        None,
        ProfileMarketID,
        MarketAuthorization,
        SubmissionDate,
        LaunchDate,
        ReimbursementDate,
        MABoardMeetings,
        Launch1,
        Launch2,
        FlaginSlideDeck,
        CountryID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileMarket10" table.
    /// </summary>
    public class CSCProfileMarket10 : CSCBase<CSCProfileMarket10, CEProfileMarket10, CEProfileMarket10s, enColProfileMarket10>
    {
        /// <summary>The profile markets that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileMarket10s GetByForeignKey(int CountryID = 0, int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, enColProfileMarket10 SortColumn = enColProfileMarket10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (IsFilterUserPermission != 1)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CountryID", CountryID);
            }

            // the user's permission: only the rows of the countries the user may view
            CECountry10s countries = CSCCountry10.Instance().GetByForeignKey(1, PermissionID, FilterUserID);
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "CountryID", CountryID).Where(o => countries.Any(c => c.CountryID == o.CountryID)), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the row of its country; returns it with its key.</summary>
        public CEProfileMarket10 Save(CEAppSettings appSettings, CEProfileMarket10 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.ProfileMarketID == 0 && item.CountryID != 0)
            {
                CEProfileMarket10 existing = GetByForeignKey(item.CountryID).FirstOrDefault();
                item.ProfileMarketID = existing == null ? 0 : existing.ProfileMarketID;
            }

            return SaveBase(item, deepSave);
        }
    }
}
