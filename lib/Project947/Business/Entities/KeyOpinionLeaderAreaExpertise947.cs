/*
 * Links key opinion leaders to areas of expertise, one row per pairing of a KeyOpinionLeaderID
 * with an AreaExpertiseID. The client reads the rows of one leader, or of every leader when the ID
 * is 0, then fills each row's display name from the full AreaExpertise list. The name is looked up
 * on each call and set on the returned objects, so it is only as current as that read.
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
    /// KeyOpinionLeaderAreaExpertise947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderAreaExpertise947
    {
        [DataMember]
        public int KeyOpinionLeaderAreaExpertiseID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int AreaExpertiseID { get; set; }

        /// <summary>
        /// Display text for AreaExpertiseID, set by GetByForeignKey. It has no member in the column
        /// enum, so it cannot be chosen as a sort or filter column there.
        /// </summary>
        [DataMember]
        public string AreaExpertiseIDName { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderAreaExpertise947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderAreaExpertise947s : CEntityListBase<CEKeyOpinionLeaderAreaExpertise947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderAreaExpertise947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderAreaExpertise947
    {
        None,
        KeyOpinionLeaderAreaExpertiseID,
        KeyOpinionLeaderID,
        AreaExpertiseID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderAreaExpertise947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderAreaExpertise947 : CSCBase<CSCKeyOpinionLeaderAreaExpertise947, CEKeyOpinionLeaderAreaExpertise947, CEKeyOpinionLeaderAreaExpertise947s, enColKeyOpinionLeaderAreaExpertise947>
    {
        /// <summary>The AreaExpertise rows of the KOL (0: any), with the names of the items.</summary>
        public CEKeyOpinionLeaderAreaExpertise947s GetByForeignKey(int KeyOpinionLeaderID = 0, bool sortAsc = true)
        {
            CEKeyOpinionLeaderAreaExpertise947s retVal = GetByForeignKeyBase(null, sortAsc, 0, 0, "KeyOpinionLeaderID", KeyOpinionLeaderID);
            // One GetAll call serves every row, so a result of 50 rows costs one lookup read
            // rather than 50. ToDictionary throws if two lookup rows share an AreaExpertiseID.
            Dictionary<int, string> AreaExpertiseIDNameNames = CSCAreaExpertise947.Instance().GetAll().ToDictionary(o => o.AreaExpertiseID, o => o.Name);
            foreach (var item in retVal)
            {
                item.AreaExpertiseIDName = CSCProject947.NameOf(AreaExpertiseIDNameNames, item.AreaExpertiseID);
            }
            return retVal;
        }
    }
}
