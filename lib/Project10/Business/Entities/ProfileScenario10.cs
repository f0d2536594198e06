using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Profile scenario of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileScenario10
    {
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public bool IsCurrent { get; set; }
    }

    /// <summary>
    /// CEProfileScenario10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileScenario10_JSON : CEProfileScenario10
    {
    }

    /// <summary>
    /// List of CEProfileScenario10.
    /// </summary>
    [Serializable]
    public class CEProfileScenario10s : CEntityListBase<CEProfileScenario10>
    {
    }

    /// <summary>
    /// Columns of CEProfileScenario10, for sorting and filtering.
    /// </summary>
    public enum enColProfileScenario10
    {
        None,
        ScenarioID,
        UserID,
        IsDefault,
        IsCurrent
    }

    /// <summary>
    /// Extra columns of CEProfileScenario10 lists (none so far).
    /// </summary>
    public enum enColProfileScenario10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileScenario10" table.
    /// </summary>
    public class CSCProfileScenario10 : CSCBase<CSCProfileScenario10, CEProfileScenario10, CEProfileScenario10s, enColProfileScenario10>
    {
        /// <summary>The profile scenarios that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileScenario10s GetByForeignKey(int UserID = 0, int IsDefault = -1, int IsCurrent = -1, enColProfileScenario10 SortColumn = enColProfileScenario10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "IsDefault", IsDefault < 0 ? null : (object)(IsDefault == 1), "IsCurrent", IsCurrent < 0 ? null : (object)(IsCurrent == 1));
        }

        /// <summary>The profile scenario with this key, or null.</summary>
        public CEProfileScenario10 GetByPrimaryKey(int ScenarioID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ScenarioID, DeepLoad);
        }

        /// <summary>Inserts or updates the profile scenario; returns it with its key.</summary>
        public CEProfileScenario10 Save(CEAppSettings appSettings, CEProfileScenario10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the profile scenario; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEProfileScenario10 item)
        {
            return DeleteBase(item);
        }
    }
}
