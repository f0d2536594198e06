/*
 * Extends the platform event with start and end dates, last-modified time, venue and a nested
 * detail record, all serialized with the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// An event with the 947 fields: dates, venue and detail.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEvent947 : CEEvent
    {
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        [DataMember]
        public string Venue { get; set; }

        /// <summary>
        /// A nested CEEventDetail947 record that is serialized inside the event.
        /// </summary>
        [DataMember]
        public CEEventDetail947 Detail { get; set; }
    }
}
