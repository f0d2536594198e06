using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Profile user scenario field item of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileUserScenarioFieldItem10
    {
        [DataMember]
        public int ProfileUserScenarioFieldItemID { get; set; }
    }

    /// <summary>
    /// List of CEProfileUserScenarioFieldItem10.
    /// </summary>
    [Serializable]
    public class CEProfileUserScenarioFieldItem10s : CEntityListBase<CEProfileUserScenarioFieldItem10>
    {
    }

    /// <summary>
    /// Columns of CEProfileUserScenarioFieldItem10, for sorting and filtering.
    /// </summary>
    public enum enColProfileUserScenarioFieldItem10
    {
        None,
        ProfileUserScenarioFieldItemID
    }
}
