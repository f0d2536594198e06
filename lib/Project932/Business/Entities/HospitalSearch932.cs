/*
 * Carries a hospital search's text, state and hospital type as one serializable data contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// The criteria of a hospital search.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalSearch932
    {
        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// Serialized with the text and hospital type as one criteria object.
        /// </summary>
        [DataMember]
        public int StateID { get; set; }

        [DataMember]
        public int HospitalTypeID { get; set; }
    }
}
