using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Link of an event to a platform.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEventPlatform
    {
        [DataMember]
        public int EventPlatformID { get; set; }

        [DataMember]
        public int EventID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public string PlatformIDName { get; set; }
    }

    /// <summary>
    /// List of CEEventPlatform.
    /// </summary>
    [Serializable]
    public class CEEventPlatforms : CEntityListBase<CEEventPlatform>
    {
    }
}
