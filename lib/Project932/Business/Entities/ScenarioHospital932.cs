using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project932.Business.Entities;

namespace Project932.Business.Entities
{
    /// <summary>
    /// A hospital of a scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioHospital932
    {
        [DataMember]
        public int ScenarioHospitalID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int HospitalID { get; set; }
    }

    /// <summary>
    /// Columns of CEScenarioHospital932, for sorting and filtering.
    /// </summary>
    public enum enColScenarioHospital932
    {
        None,
        ScenarioHospitalID,
        ScenarioID,
        HospitalID
    }
}
