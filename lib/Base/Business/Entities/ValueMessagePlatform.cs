using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// A platform of a value message.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEValueMessagePlatform
    {
        [DataMember]
        public int ValueMessagePlatformID { get; set; }

        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }
    }

    /// <summary>
    /// Columns of CEValueMessagePlatform, for sorting and filtering.
    /// </summary>
    public enum enColValueMessagePlatform
    {
        ValueMessagePlatformID,
        ValueMessageID,
        PlatformID
    }
}
