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
    /// A product selected in a scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioProduct895
    {
        [DataMember]
        public int ScenarioProductID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int ProductID { get; set; }
    }

    /// <summary>
    /// List of CEScenarioProduct895.
    /// </summary>
    [Serializable]
    public class CEScenarioProduct895s : CEntityListBase<CEScenarioProduct895>
    {
    }

    /// <summary>
    /// Columns of CEScenarioProduct895, for sorting and filtering.
    /// </summary>
    public enum enColScenarioProduct895
    {
        None,
        ScenarioProductID,
        ScenarioID,
        ProductID
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioProduct895" table.
    /// </summary>
    public class CSCScenarioProduct895 : CSCChildBase895<CSCScenarioProduct895, CEScenarioProduct895, CEScenarioProduct895s, enColScenarioProduct895>
    {
    }
}
