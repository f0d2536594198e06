using System;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project969.Business.Entities;

namespace Project969.Business.Entities
{
    /// <summary>
    /// Project detail of a model scenario (one per scenario): the country it is set for.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScenarioDetail969
    {
        [DataMember]
        public int ModelScenarioDetailID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEModelScenarioDetail969.
    /// </summary>
    [Serializable]
    public class CEModelScenarioDetail969s : CEntityListBase<CEModelScenarioDetail969>
    {
    }

    /// <summary>
    /// Columns of CEModelScenarioDetail969, for sorting and filtering.
    /// </summary>
    public enum enColModelScenarioDetail969
    {
        None,
        ModelScenarioDetailID,
        ScenarioID,
        CountryID
    }
}

namespace Project969.Service.Client
{
    /// <summary>
    /// Client of the "ModelScenarioDetail969" table.
    /// </summary>
    public class CSCModelScenarioDetail969 : CSCBase<CSCModelScenarioDetail969, CEModelScenarioDetail969, CEModelScenarioDetail969s, enColModelScenarioDetail969>
    {
        /// <summary>The detail of the scenario, or null.</summary>
        public CEModelScenarioDetail969 GetByPrimaryKey(int ScenarioID)
        {
            return GetByForeignKeyBase(null, true, 1, 1, "ScenarioID", ScenarioID).FirstOrDefault(o => o.ScenarioID == ScenarioID);
        }
    }
}
