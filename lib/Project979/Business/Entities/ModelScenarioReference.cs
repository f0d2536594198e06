using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project979.Business.Entities;

namespace Project979.Business.Entities
{
    /// <summary>
    /// A reference (citation text) of a model scenario, in its order.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScenarioReference979
    {
        [DataMember]
        public int ModelScenarioReferenceID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int OrderNo { get; set; }

        [DataMember]
        public string Content { get; set; }
    }

    /// <summary>
    /// List of CEModelScenarioReference979.
    /// </summary>
    [Serializable]
    public class CEModelScenarioReference979s : CEntityListBase<CEModelScenarioReference979>
    {
    }

    /// <summary>
    /// Columns of CEModelScenarioReference979, for sorting and filtering.
    /// </summary>
    public enum enColModelScenarioReference979
    {
        None,
        ModelScenarioReferenceID,
        ScenarioID,
        OrderNo,
        Content
    }
}

namespace Project979.Service.Client
{
    /// <summary>
    /// Client of the "ModelScenarioReference979" table.
    /// </summary>
    public class CSCModelScenarioReference979 : CSCBase<CSCModelScenarioReference979, CEModelScenarioReference979, CEModelScenarioReference979s, enColModelScenarioReference979>
    {
        /// <summary>The references of a scenario (0: any), sorted and paged.</summary>
        public CEModelScenarioReference979s GetByForeignKey(int ScenarioID = 0, enColModelScenarioReference979 SortColumn = enColModelScenarioReference979.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ScenarioID", ScenarioID);
        }

        /// <summary>Inserts or updates the reference; returns it with its key.</summary>
        public CEModelScenarioReference979 Save(CEAppSettings appSettings, CEModelScenarioReference979 item, string comment)
        {
            return SaveBase(item, false);
        }

        /// <summary>Deletes the references.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEModelScenarioReference979> items)
        {
            foreach (CEModelScenarioReference979 item in items.ToList())
            {
                DeleteBase(item);
            }
        }
    }
}
