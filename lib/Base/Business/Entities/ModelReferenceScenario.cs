using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A scenario of model references (binary text) for a model and tag, owned by a user and shared by its share type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelReferenceScenario
    {
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int ShareTypeID { get; set; }

        [DataMember]
        public string ModelID { get; set; }

        [DataMember]
        public string Tag { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsCurrent { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public int VersionNo { get; set; }

        [DataMember]
        public string ScenarioBinaryText { get; set; }

        [DataMember]
        public bool SetIsCurrentFlag { get; set; }

        [DataMember]
        public bool SetIsDefaultFlag { get; set; }
    }

    /// <summary>
    /// CEModelReferenceScenario as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelReferenceScenario_JSON : CEModelReferenceScenario
    {
    }

    /// <summary>
    /// List of CEModelReferenceScenario.
    /// </summary>
    [Serializable]
    public class CEModelReferenceScenarios : CEntityListBase<CEModelReferenceScenario>
    {
    }

    /// <summary>
    /// Columns of CEModelReferenceScenario, for sorting and filtering.
    /// </summary>
    public enum enColModelReferenceScenario
    {
        All,
        ScenarioID,
        UserID,
        ShareTypeID,
        ModelID,
        Tag,
        Name,
        IsCurrent,
        IsDefault,
        VersionNo,
        ScenarioBinaryText
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ModelReferenceScenario" table.
    /// </summary>
    public class CSCModelReferenceScenario : CSCBase<CSCModelReferenceScenario, CEModelReferenceScenario, CEModelReferenceScenarios, enColModelReferenceScenario>
    {
        /// <summary>The scenario with this key, or null.</summary>
        public CEModelReferenceScenario GetByPrimaryKey(int ScenarioID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ScenarioID, DeepLoad);
        }

        /// <summary>
        /// The scenarios that match (0, -1 or null: any); IsFilterUserScenarios 1 keeps those of FilterUserID or of share type
        /// FilterShareTypeID; FilterInvalidVersionID keeps those of another version. Sorted and paged.
        /// </summary>
        public CEModelReferenceScenarios GetByForeignKey(int UserID = 0, int ShareTypeID = 0, string ModelID = null, int IsCurrent = -1, int IsDefault = -1, string Tag = null, int IsFilterUserScenarios = -1, int FilterUserID = 0, int FilterShareTypeID = 0, string Name = null, int FilterInvalidVersionID = 0, enColModelReferenceScenario SortColumn = enColModelReferenceScenario.All, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Asks the store for every match (page size 0) because the two filters below run in
            // memory. Paging comes last, so a page counts only the kept rows.
            IEnumerable<CEModelReferenceScenario> items = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "UserID", UserID, "ShareTypeID", ShareTypeID,
                "ModelID", ModelID, "IsCurrent", IsCurrent, "IsDefault", IsDefault, "Tag", Tag, "Name", Name);

            // Only the value 1 turns this filter on; -1 or any other value keeps every row.
            if (IsFilterUserScenarios == 1)
            {
                // Keeps the scenarios that FilterUserID owns or that carry share type
                // FilterShareTypeID.
                items = items.Where(o => o.UserID == FilterUserID || o.ShareTypeID == FilterShareTypeID);
            }
            if (FilterInvalidVersionID != 0)
            {
                // Drops the scenarios whose VersionNo is FilterInvalidVersionID; 0 drops none.
                items = items.Where(o => o.VersionNo != FilterInvalidVersionID);
            }
            return PageBase(items, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the scenario; SetIsCurrentFlag/SetIsDefaultFlag clear the flag on the user's other scenarios of the model and tag.</summary>
        public CEModelReferenceScenario Save(CEAppSettings appSettings, CEModelReferenceScenario item, string comment = "", bool deepSave = false)
        {
            CEModelReferenceScenario retVal = SaveBase(item, deepSave);

            // The cascade runs only after a successful save, and only when a flag is being set to
            // true. Saving with IsCurrent false leaves other scenarios alone.
            if (retVal != null && (item.SetIsCurrentFlag && item.IsCurrent || item.SetIsDefaultFlag && item.IsDefault))
            {
                // Default is unique per model and tag across all users (UserID 0 asks for any
                // user); current is unique only per user. The saved row is skipped by retVal's
                // key, since a new row gets its key only from the save.
                foreach (CEModelReferenceScenario other in GetByForeignKey(item.SetIsDefaultFlag ? 0 : item.UserID, 0, item.ModelID, -1, -1, item.Tag)
                    .Where(o => o.ScenarioID != retVal.ScenarioID && (item.SetIsCurrentFlag && o.IsCurrent && o.UserID == item.UserID || item.SetIsDefaultFlag && o.IsDefault)))
                {
                    // A row picked only for its default flag keeps IsCurrent, because current is
                    // cleared only on the same user's rows.
                    other.IsCurrent = other.IsCurrent && !(item.SetIsCurrentFlag && other.UserID == item.UserID);
                    other.IsDefault = other.IsDefault && !item.SetIsDefaultFlag;
                    // Uses SaveBase rather than Save, so clearing a flag starts no cascade of its
                    // own.
                    SaveBase(other, false);
                }
            }
            return retVal;
        }

        /// <summary>Deletes the scenario.</summary>
        public bool Delete(CEAppSettings appSettings, CEModelReferenceScenario item)
        {
            return DeleteBase(item);
        }
    }
}
