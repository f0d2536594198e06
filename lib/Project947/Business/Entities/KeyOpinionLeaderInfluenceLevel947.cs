/*
 * Pairs key opinion leaders with influence levels and returns the pairings ready to display.
 * GetByForeignKey first fetches the link rows for one leader, or all of them for 0. It then reads
 * every InfluenceLevel row into an ID-to-name dictionary and copies the matching name onto each
 * link row, changing the rows in place and returning the same list.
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
    /// KeyOpinionLeaderInfluenceLevel947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderInfluenceLevel947
    {
        [DataMember]
        public int KeyOpinionLeaderInfluenceLevelID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int InfluenceLevelID { get; set; }

        /// <summary>
        /// The name copied in during GetByForeignKey. The column enum leaves it out, so it is not a
        /// sort or filter column.
        /// </summary>
        [DataMember]
        public string InfluenceLevelIDName { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderInfluenceLevel947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderInfluenceLevel947s : CEntityListBase<CEKeyOpinionLeaderInfluenceLevel947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderInfluenceLevel947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderInfluenceLevel947
    {
        None,
        KeyOpinionLeaderInfluenceLevelID,
        KeyOpinionLeaderID,
        InfluenceLevelID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderInfluenceLevel947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderInfluenceLevel947 : CSCBase<CSCKeyOpinionLeaderInfluenceLevel947, CEKeyOpinionLeaderInfluenceLevel947, CEKeyOpinionLeaderInfluenceLevel947s, enColKeyOpinionLeaderInfluenceLevel947>
    {
        /// <summary>The InfluenceLevel rows of the KOL (0: any), with the names of the items.</summary>
        public CEKeyOpinionLeaderInfluenceLevel947s GetByForeignKey(int KeyOpinionLeaderID = 0, bool sortAsc = true)
        {
            CEKeyOpinionLeaderInfluenceLevel947s retVal = GetByForeignKeyBase(null, sortAsc, 0, 0, "KeyOpinionLeaderID", KeyOpinionLeaderID);
            // One read of the whole InfluenceLevel list covers all rows. ToDictionary throws an
            // exception if that list repeats an InfluenceLevelID.
            Dictionary<int, string> InfluenceLevelIDNameNames = CSCInfluenceLevel947.Instance().GetAll().ToDictionary(o => o.InfluenceLevelID, o => o.Name);
            foreach (var item in retVal)
            {
                item.InfluenceLevelIDName = CSCProject947.NameOf(InfluenceLevelIDNameNames, item.InfluenceLevelID);
            }
            return retVal;
        }
    }
}
