using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;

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
        None,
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

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ModelScenarioPropertyDetail" table.
    /// </summary>
    public class CSCModelScenarioPropertyDetail : CSCBase<CSCModelScenarioPropertyDetail, CEModelScenarioPropertyDetail, CEModelScenarioPropertyDetails, enColModelScenarioPropertyDetail>
    {
        /// <summary>The values of the filters (0, -1 or null: any; ReferenceIndex -1: any), sorted.</summary>
        public CEModelScenarioPropertyDetails GetByForeignKey(int ScenarioID = 0, int ModelPropertyID = 0, int ReferenceIndex = -1, string Value = null, enColModelScenarioPropertyDetail SortColumn = enColModelScenarioPropertyDetail.None, bool SortAscending = true)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ScenarioID", ScenarioID, "ModelPropertyID", ModelPropertyID, "ReferenceIndex", ReferenceIndex, "Value", Value);
        }
    }
}
