using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project993.Business.Entities
{
    /// <summary>
    /// The scenarios of a hospital: how many and when one last changed.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CHospitalScenarioSummary993
    {
        [DataMember]
        public int HospitalID { get; set; }

        [DataMember]
        public int NumScenarios { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }
    }

    /// <summary>
    /// List of CHospitalScenarioSummary993.
    /// </summary>
    [Serializable]
    public class CHospitalScenarioSummary993s : CEntityListBase<CHospitalScenarioSummary993>
    {
    }
}
