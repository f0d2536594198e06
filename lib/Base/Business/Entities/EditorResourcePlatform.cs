using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Platform of an editor resource.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorResourcePlatform
    {
        [DataMember]
        public int ResourcePlatformID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }
    }

    /// <summary>
    /// List of CEEditorResourcePlatform.
    /// </summary>
    [Serializable]
    public class CEEditorResourcePlatforms : CEntityListBase<CEEditorResourcePlatform>
    {
    }

    /// <summary>
    /// Columns of CEEditorResourcePlatform.
    /// </summary>
    public enum enColEditorResourcePlatform
    {
        None,
        ResourcePlatformID,
        ResourceID,
        PlatformID
    }
}
