/*
 * Records which education levels are linked to each key opinion leader, one row per pairing, and
 * returns those rows with a readable name attached. GetByForeignKey reads the link rows for one
 * leader, or for all leaders when given 0. It then loads every EducationLevel row once into an
 * ID-to-name map and writes each row's name from that map before handing the list back.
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
    /// KeyOpinionLeaderEducationLevel947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderEducationLevel947
    {
        [DataMember]
        public int KeyOpinionLeaderEducationLevelID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int EducationLevelID { get; set; }

        /// <summary>
        /// Filled on read by GetByForeignKey. It is absent from the column enum below, so no sort
        /// or filter can name it.
        /// </summary>
        [DataMember]
        public string EducationLevelIDName { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderEducationLevel947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderEducationLevel947s : CEntityListBase<CEKeyOpinionLeaderEducationLevel947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderEducationLevel947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderEducationLevel947
    {
        None,
        KeyOpinionLeaderEducationLevelID,
        KeyOpinionLeaderID,
        EducationLevelID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderEducationLevel947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderEducationLevel947 : CSCBase<CSCKeyOpinionLeaderEducationLevel947, CEKeyOpinionLeaderEducationLevel947, CEKeyOpinionLeaderEducationLevel947s, enColKeyOpinionLeaderEducationLevel947>
    {
        /// <summary>The EducationLevel rows of the KOL (0: any), with the names of the items.</summary>
        public CEKeyOpinionLeaderEducationLevel947s GetByForeignKey(int KeyOpinionLeaderID = 0, bool sortAsc = true)
        {
            // No sort column is passed, so sortAsc is the only ordering input the base receives.
            CEKeyOpinionLeaderEducationLevel947s retVal = GetByForeignKeyBase(null, sortAsc, 0, 0, "KeyOpinionLeaderID", KeyOpinionLeaderID);
            Dictionary<int, string> EducationLevelIDNameNames = CSCEducationLevel947.Instance().GetAll().ToDictionary(o => o.EducationLevelID, o => o.Name);
            foreach (var item in retVal)
            {
                item.EducationLevelIDName = CSCProject947.NameOf(EducationLevelIDNameNames, item.EducationLevelID);
            }
            return retVal;
        }
    }
}
