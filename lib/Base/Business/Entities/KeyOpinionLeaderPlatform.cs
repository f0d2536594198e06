using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Link of a KOL to a platform.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderPlatform
    {
        [DataMember]
        public int KeyOpinionLeaderPlatformID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public string PlatformIDName { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderPlatform.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderPlatforms : CEntityListBase<CEKeyOpinionLeaderPlatform>
    {
    }
}
