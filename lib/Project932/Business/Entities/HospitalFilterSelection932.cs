using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// One filter a user selected on the hospital list (EntityType: an enCFilterSelectionEntityType value).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEHospitalFilterSelection932
    {
        [DataMember]
        public int EntityType { get; set; }

        [DataMember]
        public int Value { get; set; }
    }
}
