using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Link of an activity to an event.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEActivityEvent
    {
        [DataMember]
        public int ActivityEventID { get; set; }

        [DataMember]
        public int ActivityID { get; set; }

        [DataMember]
        public string ActivityIDName { get; set; }

        [DataMember]
        public int EventID { get; set; }

        [DataMember]
        public string EventIDName { get; set; }
    }

    /// <summary>
    /// List of CEActivityEvent.
    /// </summary>
    [Serializable]
    public class CEActivityEvents : CEntityListBase<CEActivityEvent>
    {
    }

    /// <summary>
    /// Columns of CEActivityEvent.
    /// </summary>
    public enum enColActivityEvent
    {
        None,
        ActivityEventID,
        ActivityID,
        ActivityIDName,
        EventID,
        EventIDName
    }
}
