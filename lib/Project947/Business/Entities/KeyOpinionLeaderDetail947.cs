/*
 * Holds one extended profile record per key opinion leader, with location, travel and social
 * fields. The record is read back by the leader's ID rather than by its own
 * KeyOpinionLeaderDetailID key.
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
    /// KeyOpinionLeaderDetail947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderDetail947
    {
        [DataMember]
        public int KeyOpinionLeaderDetailID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        /// <summary>
        /// Held as text, not a number, so any unit or range is whatever the caller stored.
        /// </summary>
        [DataMember]
        public string TravelDistance { get; set; }

        [DataMember]
        public int RegionID { get; set; }

        /// <summary>
        /// RegionIDName and CountryIDName carry display text beside their IDs. They have no member
        /// in the column enum, so they cannot be sort or filter columns there.
        /// </summary>
        [DataMember]
        public string RegionIDName { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string StateProvince { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public string Twitter { get; set; }

        [DataMember]
        public string BlogWeb { get; set; }

        [DataMember]
        public bool IsWillingTravel { get; set; }

        [DataMember]
        public string CompetitorAffiliations { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderDetail947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderDetail947s : CEntityListBase<CEKeyOpinionLeaderDetail947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderDetail947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderDetail947
    {
        /// <summary>
        /// Members follow the entity's properties in declaration order, with None first and without
        /// the two display-name fields.
        /// </summary>
        None,
        KeyOpinionLeaderDetailID,
        KeyOpinionLeaderID,
        TravelDistance,
        RegionID,
        City,
        StateProvince,
        CountryID,
        Twitter,
        BlogWeb,
        IsWillingTravel,
        CompetitorAffiliations
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderDetail947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderDetail947 : CSCBase<CSCKeyOpinionLeaderDetail947, CEKeyOpinionLeaderDetail947, CEKeyOpinionLeaderDetail947s, enColKeyOpinionLeaderDetail947>
    {
        /// <summary>The row of KeyOpinionLeaderID, or null.</summary>
        public CEKeyOpinionLeaderDetail947 GetByPrimaryKey(int KeyOpinionLeaderID, bool DeepLoad = false)
        {
            // An ID of 0 returns null without a query. Otherwise page 1 of size 1, filtered on
            // KeyOpinionLeaderID, is read, so ID 42 gives the first matching detail row, or null
            // when there is none; further rows for that leader are never seen.
            return KeyOpinionLeaderID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "KeyOpinionLeaderID", KeyOpinionLeaderID).FirstOrDefault();
        }
    }
}
