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
    /// Profile scenario field of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileScenarioField10
    {
        [DataMember]
        public int ProfileScenarioFieldID { get; set; }
    }

    /// <summary>
    /// List of CEProfileScenarioField10.
    /// </summary>
    [Serializable]
    public class CEProfileScenarioField10s : CEntityListBase<CEProfileScenarioField10>
    {
    }

    /// <summary>
    /// Columns of CEProfileScenarioField10, for sorting and filtering.
    /// </summary>
    public enum enColProfileScenarioField10
    {
        None,
        ProfileScenarioFieldID
    }
}
