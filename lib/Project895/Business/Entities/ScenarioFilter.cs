using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project895.Business.Entities;

namespace Project895.Business.Entities
{
    /// <summary>
    /// Filter of a scenario's analysis (one row per scenario).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioFilter895
    {
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public int? StudyTypeID { get; set; }

        [DataMember]
        public int? ComparatorTypeID { get; set; }
    }

    /// <summary>
    /// CEScenarioFilter895 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEScenarioFilter895_JSON : CEScenarioFilter895
    {
    }

    /// <summary>
    /// List of CEScenarioFilter895.
    /// </summary>
    [Serializable]
    public class CEScenarioFilter895s : CEntityListBase<CEScenarioFilter895>
    {
    }

    /// <summary>
    /// Columns of CEScenarioFilter895, for sorting and filtering.
    /// </summary>
    public enum enColScenarioFilter895
    {
        None,
        ScenarioID,
        IsEnabled,
        StudyTypeID,
        ComparatorTypeID
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "ScenarioFilter895" table.
    /// </summary>
    public class CSCScenarioFilter895 : CSCBase<CSCScenarioFilter895, CEScenarioFilter895, CEScenarioFilter895s, enColScenarioFilter895>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEScenarioFilter895 GetByPrimaryKey(int ScenarioID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ScenarioID, DeepLoad);
        }

        /// <summary>Inserts or updates the row of this ScenarioID (a key the caller gives); returns it.</summary>
        public CEScenarioFilter895 Save(CEAppSettings appSettings, CEScenarioFilter895 item, string comment = "", bool deepSave = false)
        {
            ScalarBase("INSERT INTO \"ScenarioFilter895\" (\"ScenarioID\") VALUES (@p0) ON CONFLICT DO NOTHING", item.ScenarioID);
            return SaveBase(item, deepSave);
        }
    }
}
