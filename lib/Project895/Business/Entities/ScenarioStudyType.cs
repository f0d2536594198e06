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
    /// A study type selected in a scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioStudyType895
    {
        [DataMember]
        public int ScenarioStudyTypeID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int StudyTypeID { get; set; }
    }

    /// <summary>
    /// List of CEScenarioStudyType895.
    /// </summary>
    [Serializable]
    public class CEScenarioStudyType895s : CEntityListBase<CEScenarioStudyType895>
    {
    }

    /// <summary>
    /// Columns of CEScenarioStudyType895, for sorting and filtering.
    /// </summary>
    public enum enColScenarioStudyType895
    {
        None,
        ScenarioStudyTypeID,
        ScenarioID,
        StudyTypeID
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioStudyType895" table.
    /// </summary>
    public class CSCScenarioStudyType895 : CSCChildBase895<CSCScenarioStudyType895, CEScenarioStudyType895, CEScenarioStudyType895s, enColScenarioStudyType895>
    {
    }
}
