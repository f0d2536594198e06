using System;
using System.Runtime.Serialization;

namespace Project969.Business.Entities
{
    /// <summary>
    /// A scenario in the user scenario summary: its name, its owner's display name and the country set in its detail.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CModelScenarioSummary969
    {
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public string ScenarioName { get; set; }

        [DataMember]
        public string UserDisplayName { get; set; }

        /// <summary>Country of the scenario's detail; null when it has none.</summary>
        [DataMember]
        public int? ScenarioDetailCountryID { get; set; }
    }

    /// <summary>
    /// Columns of CModelScenarioSummary969.
    /// </summary>
    [Serializable]
    public enum enColCModelScenarioSummary969
    {
        ScenarioID = 2,
        ScenarioName = 4,
        UserDisplayName = 6,
        ScenarioDetailCountryID = 8
    }
}
