/*
 * Records which key opinion leader types apply to each leader and returns those records with the
 * type names resolved. GetByForeignKey reads the rows for one leader or, given 0, for every
 * leader. It builds an ID-to-name map from a single GetAll over KeyOpinionLeaderType and sets
 * KeyOpinionLeaderTypeIDName on each row from it.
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
    /// KeyOpinionLeaderTypeDetail947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderTypeDetail947
    {
        [DataMember]
        public int KeyOpinionLeaderTypeDetailID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderTypeID { get; set; }

        /// <summary>
        /// The type's Name as read during GetByForeignKey. It is not in the column enum, so sorting
        /// and filtering work on KeyOpinionLeaderTypeID only.
        /// </summary>
        [DataMember]
        public string KeyOpinionLeaderTypeIDName { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderTypeDetail947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderTypeDetail947s : CEntityListBase<CEKeyOpinionLeaderTypeDetail947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderTypeDetail947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderTypeDetail947
    {
        None,
        KeyOpinionLeaderTypeDetailID,
        KeyOpinionLeaderID,
        KeyOpinionLeaderTypeID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderTypeDetail947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderTypeDetail947 : CSCBase<CSCKeyOpinionLeaderTypeDetail947, CEKeyOpinionLeaderTypeDetail947, CEKeyOpinionLeaderTypeDetail947s, enColKeyOpinionLeaderTypeDetail947>
    {
        /// <summary>The KeyOpinionLeaderType rows of the KOL (0: any), with the names of the items.</summary>
        public CEKeyOpinionLeaderTypeDetail947s GetByForeignKey(int KeyOpinionLeaderID = 0, bool sortAsc = true)
        {
            CEKeyOpinionLeaderTypeDetail947s retVal = GetByForeignKeyBase(null, sortAsc, 0, 0, "KeyOpinionLeaderID", KeyOpinionLeaderID);
            // No IsActive filter is applied here, so rows pointing at an inactive type still get
            // its name whenever GetAll returns that type. A repeated type ID makes ToDictionary
            // throw.
            Dictionary<int, string> KeyOpinionLeaderTypeIDNameNames = CSCKeyOpinionLeaderType947.Instance().GetAll().ToDictionary(o => o.KeyOpinionLeaderTypeID, o => o.Name);
            foreach (var item in retVal)
            {
                item.KeyOpinionLeaderTypeIDName = CSCProject947.NameOf(KeyOpinionLeaderTypeIDNameNames, item.KeyOpinionLeaderTypeID);
            }
            return retVal;
        }
    }
}
