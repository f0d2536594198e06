using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// A badge of a value message.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEValueMessageBadge
    {
        [DataMember]
        public int ValueMessageBadgeID { get; set; }

        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public int BadgeID { get; set; }
    }

    /// <summary>
    /// Columns of CEValueMessageBadge, for sorting and filtering.
    /// </summary>
    public enum enColValueMessageBadge
    {
        ValueMessageBadgeID,
        ValueMessageID,
        BadgeID
    }
}
