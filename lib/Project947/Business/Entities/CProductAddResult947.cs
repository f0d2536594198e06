using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// The outcome of adding one product by name.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CProductAddResult947
    {
        [DataMember]
        public CEProduct947 Item { get; set; }

        [DataMember]
        public enCProductAddResultType947 ResultType { get; set; }
    }
}
