using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project895.Business.Entities;

namespace Project895.Business.Entities
{
    /// <summary>
    /// A study type selected for comparison in a scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioComparisonStudyType895
    {
        [DataMember]
        public int ScenarioComparisonStudyTypeID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int StudyTypeID { get; set; }

        [DataMember]
        public bool ComparisonSelected { get; set; }
    }

    /// <summary>
    /// List of CEScenarioComparisonStudyType895.
    /// </summary>
    [Serializable]
    public class CEScenarioComparisonStudyType895s : CEntityListBase<CEScenarioComparisonStudyType895>
    {
    }

    /// <summary>
    /// Columns of CEScenarioComparisonStudyType895, for sorting and filtering.
    /// </summary>
    public enum enColScenarioComparisonStudyType895
    {
        None,
        ScenarioComparisonStudyTypeID,
        ScenarioID,
        StudyTypeID,
        ComparisonSelected
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioComparisonStudyType895" table.
    /// </summary>
    public class CSCScenarioComparisonStudyType895 : CSCChildBase895<CSCScenarioComparisonStudyType895, CEScenarioComparisonStudyType895, CEScenarioComparisonStudyType895s, enColScenarioComparisonStudyType895>
    {
    }
}
