using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// A platform of a repository document.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourcePlatform
    {
        [DataMember]
        public int RepositoryResourcePlatformID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }
    }

    /// <summary>
    /// Columns of CERepositoryResourcePlatform, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourcePlatform
    {
        RepositoryResourcePlatformID,
        ResourceID,
        PlatformID
    }
}
