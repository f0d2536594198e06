using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// The unsaved (working) references of a user for a model and tag.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScenarioTemp
    {
        [DataMember]
        public int ModelScenarioTempID { get; set; }

        [DataMember]
        public string ModelID { get; set; }

        [DataMember]
        public string Tag { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int? ScenarioID { get; set; }

        [DataMember]
        public string ScenarioText { get; set; }
    }

    /// <summary>
    /// List of CEModelScenarioTemp.
    /// </summary>
    [Serializable]
    public class CEModelScenarioTemps : CEntityListBase<CEModelScenarioTemp>
    {
    }

    /// <summary>
    /// Columns of CEModelScenarioTemp, for sorting and filtering.
    /// </summary>
    public enum enColModelScenarioTemp
    {
        ModelScenarioTempID,
        ModelID,
        Tag,
        UserID,
        ScenarioID,
        ScenarioText
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ModelScenarioTemp" table.
    /// </summary>
    public class CSCModelScenarioTemp : CSCBase<CSCModelScenarioTemp, CEModelScenarioTemp, CEModelScenarioTemps, enColModelScenarioTemp>
    {
        /// <summary>The user's working references of the model and tag, or null.</summary>
        public CEModelScenarioTemp GetByPrimaryKey(string ModelID, string Tag, int UserID)
        {
            return QueryBase("SELECT * FROM \"ModelScenarioTemp\" WHERE \"ModelID\" = @p0 AND COALESCE(\"Tag\", '') = @p1 AND \"UserID\" = @p2",
                ModelID ?? "", Tag ?? "", UserID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the working references (one per model, tag and user); returns them with their key.</summary>
        public CEModelScenarioTemp Save(CEAppSettings appSettings, CEModelScenarioTemp item, string comment = "", bool deepSave = false)
        {
            if (item.ModelScenarioTempID == 0)
            {
                CEModelScenarioTemp existing = GetByPrimaryKey(item.ModelID, item.Tag, item.UserID);
                item.ModelScenarioTempID = existing != null ? existing.ModelScenarioTempID : 0;
            }
            return SaveBase(item, deepSave);
        }

        /// <summary>Saves each item; returns them saved.</summary>
        public CEModelScenarioTemps SaveAll(CEAppSettings appSettings, CEModelScenarioTemps items, string comment = "")
        {
            CEModelScenarioTemps retVal = new CEModelScenarioTemps();
            foreach (CEModelScenarioTemp item in items ?? new CEModelScenarioTemps())
            {
                retVal.Add(Save(appSettings, item, comment));
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }
    }
}
