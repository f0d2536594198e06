using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// An item of a filter group: text and value.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CFilterGroupItem947
    {
        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public int Value { get; set; }
    }
}
