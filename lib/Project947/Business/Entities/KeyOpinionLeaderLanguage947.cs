/*
 * Keeps the languages linked to each key opinion leader as link rows and returns them with each
 * language's name. A call reads the link rows for the given leader, with 0 reading every leader's
 * rows. It loads all Language rows once into a dictionary from LanguageID to Name and sets
 * LanguageIDName on every returned row from that dictionary.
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
    /// KeyOpinionLeaderLanguage947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderLanguage947
    {
        [DataMember]
        public int KeyOpinionLeaderLanguageID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int LanguageID { get; set; }

        /// <summary>
        /// Set during GetByForeignKey from the Language list. It has no column enum member, so it
        /// cannot drive sorting or filtering.
        /// </summary>
        [DataMember]
        public string LanguageIDName { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderLanguage947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderLanguage947s : CEntityListBase<CEKeyOpinionLeaderLanguage947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderLanguage947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderLanguage947
    {
        None,
        KeyOpinionLeaderLanguageID,
        KeyOpinionLeaderID,
        LanguageID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderLanguage947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderLanguage947 : CSCBase<CSCKeyOpinionLeaderLanguage947, CEKeyOpinionLeaderLanguage947, CEKeyOpinionLeaderLanguage947s, enColKeyOpinionLeaderLanguage947>
    {
        /// <summary>The Language rows of the KOL (0: any), with the names of the items.</summary>
        public CEKeyOpinionLeaderLanguage947s GetByForeignKey(int KeyOpinionLeaderID = 0, bool sortAsc = true)
        {
            CEKeyOpinionLeaderLanguage947s retVal = GetByForeignKeyBase(null, sortAsc, 0, 0, "KeyOpinionLeaderID", KeyOpinionLeaderID);
            Dictionary<int, string> LanguageIDNameNames = CSCLanguage947.Instance().GetAll().ToDictionary(o => o.LanguageID, o => o.Name);
            foreach (var item in retVal)
            {
                // Each row is updated in place, so the list returned below is the same one the
                // base call produced, now with names set.
                item.LanguageIDName = CSCProject947.NameOf(LanguageIDNameNames, item.LanguageID);
            }
            return retVal;
        }
    }
}
