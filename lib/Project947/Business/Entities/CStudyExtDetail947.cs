using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// The 947 extension (ExtDetail) of a study: its countries.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CStudyExtDetail947
    {
        [DataMember]
        public CEStudyCountry947s StudyCountries { get; set; }
    }
}
