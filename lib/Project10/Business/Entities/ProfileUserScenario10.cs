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
    /// Profile user scenario of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileUserScenario10
    {
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public int UserID { get; set; }
    }

    /// <summary>
    /// CEProfileUserScenario10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileUserScenario10_JSON : CEProfileUserScenario10
    {
    }

    /// <summary>
    /// List of CEProfileUserScenario10.
    /// </summary>
    [Serializable]
    public class CEProfileUserScenario10s : CEntityListBase<CEProfileUserScenario10>
    {
    }

    /// <summary>
    /// Columns of CEProfileUserScenario10, for sorting and filtering.
    /// </summary>
    public enum enColProfileUserScenario10
    {
        None,
        ScenarioID,
        UserID
    }

    /// <summary>
    /// Extra columns of CEProfileUserScenario10 lists (none so far).
    /// </summary>
    public enum enColProfileUserScenario10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileUserScenario10" table.
    /// </summary>
    public class CSCProfileUserScenario10 : CSCBase<CSCProfileUserScenario10, CEProfileUserScenario10, CEProfileUserScenario10s, enColProfileUserScenario10>
    {
        /// <summary>The profile user scenario with this key, or null.</summary>
        public CEProfileUserScenario10 GetByPrimaryKey(int ScenarioID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ScenarioID, DeepLoad);
        }

        /// <summary>Inserts or updates the profile user scenario; returns it with its key.</summary>
        public CEProfileUserScenario10 Save(CEAppSettings appSettings, CEProfileUserScenario10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the profile user scenario; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEProfileUserScenario10 item)
        {
            return DeleteBase(item);
        }

        /// <summary>The profile user scenarios that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileUserScenario10s GetByForeignKey(int UserID = 0, enColProfileUserScenario10 SortColumn = enColProfileUserScenario10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID);
        }
    }
}
