/*
 * Serializable saved-filter entity holding only a key and a name.
 */
using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Saved filter.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEFilter
    {
        [DataMember]
        public int FilterID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
