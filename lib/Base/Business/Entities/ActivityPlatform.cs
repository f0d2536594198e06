using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Link of an activity to a platform.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEActivityPlatform
    {
        [DataMember]
        public int ActivityPlatformID { get; set; }

        [DataMember]
        public int ActivityID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public string PlatformIDName { get; set; }
    }

    /// <summary>
    /// List of CEActivityPlatform.
    /// </summary>
    [Serializable]
    public class CEActivityPlatforms : CEntityListBase<CEActivityPlatform>
    {
    }
}
