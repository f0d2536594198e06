using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A reagent a scenario uses (Name: catalog number) with the price the scenario gives it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScenarioReagent1010
    {
        [DataMember]
        public int ModelScenarioReagentID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int ReagentID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public decimal Price { get; set; }
    }

    /// <summary>
    /// List of CEModelScenarioReagent1010.
    /// </summary>
    [Serializable]
    public class CEModelScenarioReagent1010s : CEntityListBase<CEModelScenarioReagent1010>
    {
    }

    /// <summary>
    /// Columns of CEModelScenarioReagent1010.
    /// </summary>
    public enum enColModelScenarioReagent1010
    {
        None,
        ModelScenarioReagentID,
        ScenarioID,
        ReagentID,
        Name,
        Price
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "ModelScenarioReagent1010" table.
    /// </summary>
    public class CSCModelScenarioReagent1010 : CSCBase<CSCModelScenarioReagent1010, CEModelScenarioReagent1010, CEModelScenarioReagent1010s, enColModelScenarioReagent1010>
    {
        /// <summary>The reagents of a scenario (0: of all scenarios), sorted and paged.</summary>
        public CEModelScenarioReagent1010s GetByForeignKey(int ScenarioID = 0, enColModelScenarioReagent1010 SortColumn = enColModelScenarioReagent1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ScenarioID", ScenarioID);
        }

        /// <summary>Inserts or updates the reagent of a scenario.</summary>
        internal CEModelScenarioReagent1010 Save(CEModelScenarioReagent1010 item)
        {
            return SaveBase(item, false);
        }

        /// <summary>Deletes the reagent of a scenario.</summary>
        internal bool Delete(CEModelScenarioReagent1010 item)
        {
            return DeleteBase(item);
        }
    }
}
