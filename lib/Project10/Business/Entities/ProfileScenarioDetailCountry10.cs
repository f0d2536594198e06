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
    /// Profile scenario detail country of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileScenarioDetailCountry10
    {
        [DataMember]
        public int ProfileScenarioDetailCountryID { get; set; }

        /// <summary>The scenario it belongs to (the key of its ProfileScenarioDetail10 row).</summary>
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEProfileScenarioDetailCountry10.
    /// </summary>
    [Serializable]
    public class CEProfileScenarioDetailCountry10s : CEntityListBase<CEProfileScenarioDetailCountry10>
    {
    }

    /// <summary>
    /// Columns of CEProfileScenarioDetailCountry10, for sorting and filtering.
    /// </summary>
    public enum enColProfileScenarioDetailCountry10
    {
        None,
        ProfileScenarioDetailCountryID,
        DisplayOrder,
        CountryIDName,
        CountryID
    }
}
