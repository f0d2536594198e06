using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Link of a claim to a platform.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClaimPlatform
    {
        [DataMember]
        public int ClaimPlatformID { get; set; }

        [DataMember]
        public int ClaimID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public string PlatformIDName { get; set; }
    }

    /// <summary>
    /// List of CEClaimPlatform.
    /// </summary>
    [Serializable]
    public class CEClaimPlatforms : CEntityListBase<CEClaimPlatform>
    {
    }

    /// <summary>
    /// Columns of CEClaimPlatform.
    /// </summary>
    public enum enColClaimPlatform
    {
        None,
        ClaimPlatformID,
        ClaimID,
        PlatformID,
        PlatformIDName
    }
}
