/*
 * Holds one product search hit: the product ID, its name and its specification, for data-contract
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A product found by search.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CProductSearch947
    {
        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Specification { get; set; }
    }
}
