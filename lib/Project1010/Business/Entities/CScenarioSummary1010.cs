/*
 * Holds one review-list row as a serializable data contract, plus an enum whose members other than
 * None each name a row property; ModelID, UserID, UserEmail, ShareTypeID, IsDefault, CountryID,
 * BDUserID and PendingDelete have no column.
 */
using System;
using System.Runtime.Serialization;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A row of the 1010 scenario review list: the scenario, its owner, country, status and representative.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CScenarioSummary1010
    {
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ModelID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string UserFullName { get; set; }

        [DataMember]
        public string UserEmail { get; set; }

        /// <summary>
        /// A short, unlike the int ids here, so a share type must fit in -32768 to 32767.
        /// </summary>
        [DataMember]
        public short ShareTypeID { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        /// <summary>
        /// Nullable, like the dates and BDUserID below, so a row can lack a value here while
        /// StatusID cannot.
        /// </summary>
        [DataMember]
        public int? CountryID { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public int StatusID { get; set; }

        [DataMember]
        public DateTime? DateSubmitted { get; set; }

        [DataMember]
        public DateTime? DateApproved { get; set; }

        [DataMember]
        public int? BDUserID { get; set; }

        [DataMember]
        public string BDUserFullName { get; set; }

        [DataMember]
        public bool PendingDelete { get; set; }
    }

    /// <summary>
    /// Columns of CScenarioSummary1010 lists.
    /// </summary>
    public enum enColCScenarioSummary1010
    {
        /// <summary>
        /// None takes value 0, the enum's default, so an unset column reads as None; the rest count
        /// up from 1 in order.
        /// </summary>
        None,
        ScenarioID,
        Name,
        UserFullName,
        CountryIDName,
        StatusID,
        DateModified,
        DateSubmitted,
        DateApproved,
        BDUserFullName
    }
}
