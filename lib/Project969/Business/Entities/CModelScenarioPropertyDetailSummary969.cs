using System;
using System.Runtime.Serialization;

namespace Project969.Business.Entities
{
    /// <summary>
    /// A model property (at a reference index) in the scenario summary, with the number of scenarios whose value
    /// deviates from the base comparison scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CModelScenarioPropertyDetailSummary969
    {
        [DataMember]
        public int ModelPropertyID { get; set; }

        [DataMember]
        public int ReferenceIndex { get; set; }

        [DataMember]
        public int NumDeviations { get; set; }
    }

    /// <summary>
    /// Columns of CModelScenarioPropertyDetailSummary969.
    /// </summary>
    [Serializable]
    public enum enColCModelScenarioPropertyDetailSummary969
    {
        ModelPropertyID = 2,
        ReferenceIndex = 4,
        NumDeviations = 6
    }
}
