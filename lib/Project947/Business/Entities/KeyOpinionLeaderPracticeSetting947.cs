/*
 * Links key opinion leaders to practice settings, one row per link, and serves them with names
 * filled in. GetByForeignKey takes a leader ID, with 0 standing for every leader, and reads the
 * matching rows in the direction sortAsc gives. It then resolves each PracticeSettingID against a
 * dictionary built from one full read of the PracticeSetting list.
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
    /// KeyOpinionLeaderPracticeSetting947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderPracticeSetting947
    {
        [DataMember]
        public int KeyOpinionLeaderPracticeSettingID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int PracticeSettingID { get; set; }

        /// <summary>
        /// Derived at read time from PracticeSettingID. The column enum has no member for it, so it
        /// is not sorted or filtered on.
        /// </summary>
        [DataMember]
        public string PracticeSettingIDName { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderPracticeSetting947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderPracticeSetting947s : CEntityListBase<CEKeyOpinionLeaderPracticeSetting947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderPracticeSetting947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderPracticeSetting947
    {
        None,
        KeyOpinionLeaderPracticeSettingID,
        KeyOpinionLeaderID,
        PracticeSettingID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderPracticeSetting947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderPracticeSetting947 : CSCBase<CSCKeyOpinionLeaderPracticeSetting947, CEKeyOpinionLeaderPracticeSetting947, CEKeyOpinionLeaderPracticeSetting947s, enColKeyOpinionLeaderPracticeSetting947>
    {
        /// <summary>The PracticeSetting rows of the KOL (0: any), with the names of the items.</summary>
        public CEKeyOpinionLeaderPracticeSetting947s GetByForeignKey(int KeyOpinionLeaderID = 0, bool sortAsc = true)
        {
            CEKeyOpinionLeaderPracticeSetting947s retVal = GetByForeignKeyBase(null, sortAsc, 0, 0, "KeyOpinionLeaderID", KeyOpinionLeaderID);
            // For 30 link rows this is still a single lookup read, not 30. A PracticeSettingID
            // repeated in the lookup list makes ToDictionary throw.
            Dictionary<int, string> PracticeSettingIDNameNames = CSCPracticeSetting947.Instance().GetAll().ToDictionary(o => o.PracticeSettingID, o => o.Name);
            foreach (var item in retVal)
            {
                item.PracticeSettingIDName = CSCProject947.NameOf(PracticeSettingIDNameNames, item.PracticeSettingID);
            }
            return retVal;
        }
    }
}
