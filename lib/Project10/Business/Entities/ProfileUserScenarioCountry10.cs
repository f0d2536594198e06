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
    /// Profile user scenario country of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileUserScenarioCountry10
    {
        [DataMember]
        public int ProfileUserScenarioCountryID { get; set; }
    }

    /// <summary>
    /// List of CEProfileUserScenarioCountry10.
    /// </summary>
    [Serializable]
    public class CEProfileUserScenarioCountry10s : CEntityListBase<CEProfileUserScenarioCountry10>
    {
    }

    /// <summary>
    /// Columns of CEProfileUserScenarioCountry10, for sorting and filtering.
    /// </summary>
    public enum enColProfileUserScenarioCountry10
    {
        None,
        ProfileUserScenarioCountryID
    }
}
