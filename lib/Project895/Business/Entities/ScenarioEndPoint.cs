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
    /// An end point selected in a scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioEndPoint895
    {
        [DataMember]
        public int ScenarioEndPointID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int EndPointID { get; set; }

        [DataMember]
        public string EndPointIDName { get; set; }
    }

    /// <summary>
    /// List of CEScenarioEndPoint895.
    /// </summary>
    [Serializable]
    public class CEScenarioEndPoint895s : CEntityListBase<CEScenarioEndPoint895>
    {
    }

    /// <summary>
    /// Columns of CEScenarioEndPoint895, for sorting and filtering.
    /// </summary>
    public enum enColScenarioEndPoint895
    {
        None,
        ScenarioEndPointID,
        ScenarioID,
        EndPointID
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioEndPoint895" table.
    /// </summary>
    public class CSCScenarioEndPoint895 : CSCChildBase895<CSCScenarioEndPoint895, CEScenarioEndPoint895, CEScenarioEndPoint895s, enColScenarioEndPoint895>
    {
        /// <summary>The end points of the scenario, with their names.</summary>
        internal override CEScenarioEndPoint895[] GetByParent(string parentColumn, int parentID)
        {
            return QueryBase("SELECT c.*, e.\"Name\" AS \"EndPointIDName\" FROM \"ScenarioEndPoint895\" c LEFT JOIN \"EndPoint895\" e ON e.\"EndPointID\" = c.\"EndPointID\" WHERE c.\"ScenarioID\" = @p0 ORDER BY c.\"ScenarioEndPointID\"", parentID).ToArray();
        }
    }
}
