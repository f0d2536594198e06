using System;
using System.Runtime.Serialization;

namespace Project993.Business.Entities
{
    /// <summary>
    /// Turnaround time (seconds) and number of steps over several workflow scenarios: lowest, highest and mean.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CScenarioReportSummary993
    {
        [DataMember]
        public decimal MinOverallDuration { get; set; }

        [DataMember]
        public decimal MaxOverallDuration { get; set; }

        [DataMember]
        public decimal AvgOverallDuration { get; set; }

        [DataMember]
        public int MinNumberSteps { get; set; }

        [DataMember]
        public int MaxNumberSteps { get; set; }

        [DataMember]
        public int AvgNumberSteps { get; set; }
    }
}
