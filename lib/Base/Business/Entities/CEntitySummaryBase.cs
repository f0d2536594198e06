using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// A short summary of any entity (its key and name), as the summary views list it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEntitySummaryBase
    {
        [DataMember]
        public int EntityID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
