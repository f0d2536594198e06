/*
 * Extends the platform activity with start and end dates, venue, last-modified time, a nested
 * detail record and its list of type links, all sent through data-contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// An activity with the 947 fields: dates, venue, detail and types.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CActivity947 : CEActivity
    {
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public string Venue { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        /// <summary>
        /// A nested CEActivityDetail947 record that is serialized inside the activity.
        /// </summary>
        [DataMember]
        public CEActivityDetail947 Detail { get; set; }

        /// <summary>
        /// Each link carries the ActivityTypeID and its display name, ActivityTypeIDName.
        /// </summary>
        [DataMember]
        public CEActivityTypeDetail947s TypeDetailList { get; set; }
    }
}
