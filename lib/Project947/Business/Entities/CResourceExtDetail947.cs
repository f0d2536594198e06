using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// The 947 extension (ExtDetail) of an editor resource: its countries.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CResourceExtDetail947
    {
        [DataMember]
        public CEEditorResourceCountry947s ResourceCountries { get; set; }
    }
}
