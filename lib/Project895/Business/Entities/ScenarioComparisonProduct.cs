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
    /// A product selected for comparison in a scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioComparisonProduct895
    {
        [DataMember]
        public int ScenarioComparisonProductID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public bool ComparisonSelected { get; set; }
    }

    /// <summary>
    /// List of CEScenarioComparisonProduct895.
    /// </summary>
    [Serializable]
    public class CEScenarioComparisonProduct895s : CEntityListBase<CEScenarioComparisonProduct895>
    {
    }

    /// <summary>
    /// Columns of CEScenarioComparisonProduct895, for sorting and filtering.
    /// </summary>
    public enum enColScenarioComparisonProduct895
    {
        None,
        ScenarioComparisonProductID,
        ScenarioID,
        ProductID,
        ComparisonSelected
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioComparisonProduct895" table.
    /// </summary>
    public class CSCScenarioComparisonProduct895 : CSCChildBase895<CSCScenarioComparisonProduct895, CEScenarioComparisonProduct895, CEScenarioComparisonProduct895s, enColScenarioComparisonProduct895>
    {
    }
}
