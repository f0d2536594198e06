using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;
using Base.Business.Entities.Generated;

namespace Base.Business.Entities
{
    /// <summary>
    /// A scenario (saved inputs) of the online model, owned by a user and shared by its share type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScenario : CEModelScenarioBase
    {
        [DataMember]
        public Dictionary<string, object> ExtScenarioDetailLookup { get; set; }
        /// <summary>A new scenario with an empty detail lookup.</summary>
        public CEModelScenario()
        {
            ExtScenarioDetailLookup = new Dictionary<string, object>();
        }
    }

    /// <summary>
    /// CEModelScenario as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScenarioJSON : CEModelScenario
    {
        /// <summary>True to save the scenario's child lists too.</summary>
        [DataMember]
        public bool DeepSaveReferences { get; set; }
    }

    /// <summary>
    /// List of CEModelScenario.
    /// </summary>
    [Serializable]
    public class CEModelScenarios : CEntityListBase<CEModelScenario>
    {
    }

    /// <summary>
    /// Columns of CEModelScenario, for sorting and filtering.
    /// </summary>
    public enum enColModelScenario
    {
        None,
        ScenarioID,
        ScenarioIDDESC,
        ApplicationID,
        ModelID,
        UserID,
        ShareTypeID,
        Name,
        ScenarioJSON,
        IsDefault,
        TransactionID,
        DateAdded,
        DateModified
    }

    /// <summary>
    /// Extra columns of CEModelScenario lists (none so far).
    /// </summary>
    public enum enColModelScenarioExt
    {

    }

    /// <summary>
    /// Who sees a model scenario: the default one, its owner only, or everyone.
    /// </summary>
    public enum enCEModelScenarioShareType
    {
        Personal = 1,
        Default = 2,
        Public = 100
    }
}

namespace Base.Business.Entities.Generated
{
    /// <summary>
    /// The stored columns of a model scenario.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScenarioBase
    {
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int ApplicationID { get; set; }

        [DataMember]
        public string ModelID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public short ShareTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ScenarioJSON { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public int TransactionID { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ModelScenario" table.
    /// </summary>
    public class CSCModelScenario : CSCBase<CSCModelScenario, CEModelScenario, CEModelScenarios, enColModelScenario>
    {
        /// <summary>The scenario with this key, or null.</summary>
        public CEModelScenario GetByPrimaryKey(int ScenarioID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ScenarioID, DeepLoad);
        }

        /// <summary>The scenarios that match (0, -1 or null: any; IsDefault 0/1), sorted and paged.</summary>
        public CEModelScenarios GetByForeignKey(int ShareTypeID = 0, int UserID = 0, int IsDefault = -1, string ModelID = null, enColModelScenario SortColumn = enColModelScenario.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0, int ApplicationID = 0)
        {
            if (SortColumn == enColModelScenario.ScenarioIDDESC)
            {
                SortAscending = false;
            }
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ShareTypeID", ShareTypeID, "UserID", UserID,
                "IsDefault", IsDefault, "ModelID", ModelID, "ApplicationID", ApplicationID);
        }

        /// <summary>GetByForeignKey for callers that name the share type Share_Type_ID.</summary>
        public CEModelScenarios GetByForeignKey(int Share_Type_ID, int UserID, int IsDefault, string ModelID, enColModelScenario SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            return GetByForeignKey(Share_Type_ID, UserID, IsDefault, ModelID, SortColumn, SortAscending, PageSize, PageNum, 0);
        }

        /// <summary>GetByForeignKey for callers that name the sort column orderByExpression.</summary>
        public CEModelScenarios GetByForeignKey(int ShareTypeID, int UserID, int IsDefault, string ModelID, enColModelScenario orderByExpression)
        {
            return GetByForeignKey(ShareTypeID, UserID, IsDefault, ModelID, orderByExpression, true, 0, 0, 0);
        }

        /// <summary>Inserts or updates the scenario (stamping its dates); returns it with its key.</summary>
        public CEModelScenario Save(CEAppSettings appSettings, CEModelScenario item, string comment = "", bool deepSave = false)
        {
            item.DateAdded = item.DateAdded ?? DateTime.Now;
            item.DateModified = DateTime.Now;
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the scenario.</summary>
        public bool Delete(CEAppSettings appSettings, CEModelScenario item)
        {
            return DeleteBase(item);
        }

        /// <summary>Deletes the scenarios.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEModelScenario> items)
        {
            foreach (CEModelScenario item in items.ToList())
            {
                DeleteBase(item);
            }
        }
    }
}
