/*
 * Attaches key opinion leader roles to each leader, one row per role held, and returns the rows
 * with each role's name. GetByForeignKey reads the rows for a leader, or for all leaders when
 * given 0. It maps every KeyOpinionLeaderRole row by KeyOpinionLeaderRoleID to its Name in one
 * read and writes that name onto each row before returning the list.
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
    /// KeyOpinionLeaderRoleDetail947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderRoleDetail947
    {
        [DataMember]
        public int KeyOpinionLeaderRoleDetailID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderRoleID { get; set; }

        /// <summary>
        /// Filled from the KeyOpinionLeaderRole rows' Name during GetByForeignKey. The column enum
        /// lacks it, so it is not a sort or filter column.
        /// </summary>
        [DataMember]
        public string KeyOpinionLeaderRoleIDName { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderRoleDetail947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderRoleDetail947s : CEntityListBase<CEKeyOpinionLeaderRoleDetail947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderRoleDetail947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderRoleDetail947
    {
        None,
        KeyOpinionLeaderRoleDetailID,
        KeyOpinionLeaderID,
        KeyOpinionLeaderRoleID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderRoleDetail947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderRoleDetail947 : CSCBase<CSCKeyOpinionLeaderRoleDetail947, CEKeyOpinionLeaderRoleDetail947, CEKeyOpinionLeaderRoleDetail947s, enColKeyOpinionLeaderRoleDetail947>
    {
        /// <summary>The KeyOpinionLeaderRole rows of the KOL (0: any), with the names of the items.</summary>
        public CEKeyOpinionLeaderRoleDetail947s GetByForeignKey(int KeyOpinionLeaderID = 0, bool sortAsc = true)
        {
            CEKeyOpinionLeaderRoleDetail947s retVal = GetByForeignKeyBase(null, sortAsc, 0, 0, "KeyOpinionLeaderID", KeyOpinionLeaderID);
            // The full role list is read once per call through the same client whose
            // GetByForeignKey pages that table. A role ID appearing twice in it makes ToDictionary
            // throw.
            Dictionary<int, string> KeyOpinionLeaderRoleIDNameNames = CSCKeyOpinionLeaderRole947.Instance().GetAll().ToDictionary(o => o.KeyOpinionLeaderRoleID, o => o.Name);
            foreach (var item in retVal)
            {
                item.KeyOpinionLeaderRoleIDName = CSCProject947.NameOf(KeyOpinionLeaderRoleIDNameNames, item.KeyOpinionLeaderRoleID);
            }
            return retVal;
        }
    }
}
