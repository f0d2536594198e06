using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// The 947 extension (ExtDetail) of a rationale: its countries.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CRationaleExtDetail947
    {
        [DataMember]
        public CEEditorRationaleCountry947s RationaleCountries { get; set; }
    }
}
