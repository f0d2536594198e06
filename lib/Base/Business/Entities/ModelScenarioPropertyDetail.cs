using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// The value of a model property in a scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScenarioPropertyDetail
    {
        [DataMember]
        public int ModelScenarioPropertyDetailID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int ModelPropertyID { get; set; }

        [DataMember]
        public int ReferenceIndex { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public bool IsUserModified { get; set; }
    }

    /// <summary>
    /// List of CEModelScenarioPropertyDetail.
    /// </summary>
    [Serializable]
    public class CEModelScenarioPropertyDetails : CEntityListBase<CEModelScenarioPropertyDetail>
    {
    }

    /// <summary>
    /// Columns of CEModelScenarioPropertyDetail, for sorting and filtering.
    /// </summary>
    public enum enColModelScenarioPropertyDetail
    {
        ModelScenarioPropertyDetailID,
        ScenarioID,
        ModelPropertyID,
        ReferenceIndex,
        Value,
        IsUserModified
    }

    /// <summary>
    /// Extra columns of CEModelScenarioPropertyDetail lists (none so far).
    /// </summary>
    public enum enColModelScenarioPropertyDetailExt
    {

    }
}
