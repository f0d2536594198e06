using System;
using System.Runtime.Serialization;

namespace WebApplication
{
    /// <summary>
    /// A group item for the front end: an id and a display name.
    /// </summary>
    [Serializable]
    [DataContract]
    public class gi<TID, TName>
    {
        [DataMember]
        public TID ID { get; set; }

        [DataMember]
        public TName Name { get; set; }

        public gi(TID id, TName name)
        {
            this.ID = id;
            this.Name = name;
        }
    }
}
