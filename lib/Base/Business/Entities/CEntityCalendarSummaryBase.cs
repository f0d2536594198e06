using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// An entity summary as the calendar view shows it: with the venue.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEntityCalendarSummaryBase : CEntitySummaryBase
    {
        [DataMember]
        public string Venue { get; set; }
    }
}
