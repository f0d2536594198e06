using System;
using System.Runtime.Serialization;

namespace WebApplication
{
    /// <summary>
    /// A foreign lookup field of an entity as the front end receives it: the key property, the property that holds
    /// the looked-up name, and the type of the entity looked up.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CForeignLookupFieldDetail
    {
        [DataMember]
        public string PropertyID { get; set; }

        [DataMember]
        public string PropertyIDName { get; set; }

        [DataMember]
        public string ParentType { get; set; }
    }
}
