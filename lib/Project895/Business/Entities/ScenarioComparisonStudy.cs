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
    /// A study selected for comparison in a scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioComparisonStudy895
    {
        [DataMember]
        public int ScenarioComparisonStudyID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public bool ComparisonSelected { get; set; }
    }

    /// <summary>
    /// List of CEScenarioComparisonStudy895.
    /// </summary>
    [Serializable]
    public class CEScenarioComparisonStudy895s : CEntityListBase<CEScenarioComparisonStudy895>
    {
    }

    /// <summary>
    /// Columns of CEScenarioComparisonStudy895, for sorting and filtering.
    /// </summary>
    public enum enColScenarioComparisonStudy895
    {
        None,
        ScenarioComparisonStudyID,
        ScenarioID,
        StudyID,
        ComparisonSelected
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioComparisonStudy895" table.
    /// </summary>
    public class CSCScenarioComparisonStudy895 : CSCChildBase895<CSCScenarioComparisonStudy895, CEScenarioComparisonStudy895, CEScenarioComparisonStudy895s, enColScenarioComparisonStudy895>
    {
    }
}
