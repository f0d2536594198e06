using System;
using System.Runtime.Serialization;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A reagent price of the liquid panel list: catalog number, description and price.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CReagentPrice1010
    {
        [DataMember]
        public string CatalogNo { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public decimal Price { get; set; }
    }
}
