using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A KOL calendar entry with the address of its venue.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEntityCalendarSummary947 : CEntityCalendarSummaryBase
    {
        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string StateProvince { get; set; }
    }
}
