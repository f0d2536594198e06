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
    /// Profile scenario detail field item of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileScenarioDetailFieldItem10
    {
        [DataMember]
        public int ProfileScenarioDetailFieldItemID { get; set; }

        /// <summary>The scenario it belongs to (the key of its ProfileScenarioDetail10 row).</summary>
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public int ProfileFieldID { get; set; }

        [DataMember]
        public int ForeignItemID { get; set; }

        [DataMember]
        public string ProfileFieldIDName { get; set; }
    }

    /// <summary>
    /// List of CEProfileScenarioDetailFieldItem10.
    /// </summary>
    [Serializable]
    public class CEProfileScenarioDetailFieldItem10s : CEntityListBase<CEProfileScenarioDetailFieldItem10>
    {
    }

    /// <summary>
    /// Columns of CEProfileScenarioDetailFieldItem10, for sorting and filtering.
    /// </summary>
    public enum enColProfileScenarioDetailFieldItem10
    {
        None,
        ProfileScenarioDetailFieldItemID,
        DisplayOrder,
        ProfileFieldID,
        ForeignItemID,
        ProfileFieldIDName
    }
}
