/*
 * Stores the employment statuses tied to each key opinion leader and serves them with names
 * resolved. The client reads the link rows filtered by leader (0 for every leader) and pulls the
 * whole EmploymentStatus list into a dictionary keyed by its ID. It then sets
 * EmploymentStatusIDName on each row from that dictionary, so a row with status 3 gets the Name of
 * the status whose ID is 3.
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
    /// KeyOpinionLeaderEmploymentStatus947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderEmploymentStatus947
    {
        [DataMember]
        public int KeyOpinionLeaderEmploymentStatusID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int EmploymentStatusID { get; set; }

        /// <summary>
        /// Display text derived from EmploymentStatusID at read time. The column enum has no member
        /// for it, so sorting and filtering go by the ID instead.
        /// </summary>
        [DataMember]
        public string EmploymentStatusIDName { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderEmploymentStatus947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderEmploymentStatus947s : CEntityListBase<CEKeyOpinionLeaderEmploymentStatus947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderEmploymentStatus947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderEmploymentStatus947
    {
        None,
        KeyOpinionLeaderEmploymentStatusID,
        KeyOpinionLeaderID,
        EmploymentStatusID
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderEmploymentStatus947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderEmploymentStatus947 : CSCBase<CSCKeyOpinionLeaderEmploymentStatus947, CEKeyOpinionLeaderEmploymentStatus947, CEKeyOpinionLeaderEmploymentStatus947s, enColKeyOpinionLeaderEmploymentStatus947>
    {
        /// <summary>The EmploymentStatus rows of the KOL (0: any), with the names of the items.</summary>
        public CEKeyOpinionLeaderEmploymentStatus947s GetByForeignKey(int KeyOpinionLeaderID = 0, bool sortAsc = true)
        {
            CEKeyOpinionLeaderEmploymentStatus947s retVal = GetByForeignKeyBase(null, sortAsc, 0, 0, "KeyOpinionLeaderID", KeyOpinionLeaderID);
            // Built once per call, so name lookups stay one read however many link rows come back.
            // Duplicate EmploymentStatusID values in the lookup list make ToDictionary throw.
            Dictionary<int, string> EmploymentStatusIDNameNames = CSCEmploymentStatus947.Instance().GetAll().ToDictionary(o => o.EmploymentStatusID, o => o.Name);
            foreach (var item in retVal)
            {
                item.EmploymentStatusIDName = CSCProject947.NameOf(EmploymentStatusIDNameNames, item.EmploymentStatusID);
            }
            return retVal;
        }
    }
}
