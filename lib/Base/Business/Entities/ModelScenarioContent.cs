using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A named content (value) of a model scenario, by content type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScenarioContent
    {
        [DataMember]
        public int ModelScenarioContentID { get; set; }

        [DataMember]
        public int ModelContentTypeID { get; set; }

        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string ModelID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// CEModelScenarioContent as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScenarioContent_JSON : CEModelScenarioContent
    {
    }

    /// <summary>
    /// List of CEModelScenarioContent.
    /// </summary>
    [Serializable]
    public class CEModelScenarioContents : CEntityListBase<CEModelScenarioContent>
    {
    }

    /// <summary>
    /// Columns of CEModelScenarioContent, for sorting and filtering.
    /// </summary>
    public enum enColModelScenarioContent
    {
        ModelScenarioContentID,
        ModelContentTypeID,
        ScenarioID,
        UserID,
        ModelID,
        Name,
        Value
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ModelScenarioContent" table.
    /// </summary>
    public class CSCModelScenarioContent : CSCBase<CSCModelScenarioContent, CEModelScenarioContent, CEModelScenarioContents, enColModelScenarioContent>
    {
        /// <summary>The content with this key, or null.</summary>
        public CEModelScenarioContent GetByPrimaryKey(int ModelScenarioContentID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ModelScenarioContentID, DeepLoad);
        }

        /// <summary>The contents that match (0 or null: any), sorted and paged.</summary>
        public CEModelScenarioContents GetByForeignKey(int ModelContentTypeID = 0, int ScenarioID = 0, string Name = null, int UserID = 0, string ModelID = null, enColModelScenarioContent SortColumn = enColModelScenarioContent.ModelScenarioContentID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ModelContentTypeID", ModelContentTypeID, "ScenarioID", ScenarioID,
                "Name", Name, "UserID", UserID, "ModelID", ModelID);
        }

        /// <summary>Inserts or updates the content; returns it with its key.</summary>
        public CEModelScenarioContent Save(CEAppSettings appSettings, CEModelScenarioContent item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Saves each content, in the scenario given (0: their own); returns them saved.</summary>
        public CEModelScenarioContents SaveAll(CEAppSettings appSettings, CEModelScenarioContents items, int ScenarioID, string comment = "", bool deepSave = false)
        {
            CEModelScenarioContents retVal = new CEModelScenarioContents();
            foreach (CEModelScenarioContent item in items ?? new CEModelScenarioContents())
            {
                item.ScenarioID = ScenarioID != 0 ? ScenarioID : item.ScenarioID;
                retVal.Add(SaveBase(item, deepSave));
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>Deletes the content.</summary>
        public bool Delete(CEAppSettings appSettings, CEModelScenarioContent item)
        {
            return DeleteBase(item);
        }
    }
}
