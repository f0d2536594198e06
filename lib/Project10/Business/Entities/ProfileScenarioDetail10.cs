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
    /// Profile scenario detail of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileScenarioDetail10
    {
        [DataMember]
        public int ScenarioID { get; set; }

        [DataMember]
        public CEProfileScenarioDetailCountry10[] ProfileScenarioCountries { get; set; }

        [DataMember]
        public CEProfileScenarioDetailFieldItem10[] ProfileScenarioFieldItems { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string BasedOnScenarioIDName { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int? BasedOnScenarioID { get; set; }

        [DataMember]
        public bool IsTemp { get; set; }
    }

    /// <summary>
    /// CEProfileScenarioDetail10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProfileScenarioDetail10_JSON : CEProfileScenarioDetail10
    {
    }

    /// <summary>
    /// List of CEProfileScenarioDetail10.
    /// </summary>
    [Serializable]
    public class CEProfileScenarioDetail10s : CEntityListBase<CEProfileScenarioDetail10>
    {
    }

    /// <summary>
    /// Columns of CEProfileScenarioDetail10, for sorting and filtering.
    /// </summary>
    public enum enColProfileScenarioDetail10
    {
        None,
        ScenarioID,
        Name,
        BasedOnScenarioIDName,
        UserID,
        BasedOnScenarioID,
        IsTemp
    }

    /// <summary>
    /// Extra columns of CEProfileScenarioDetail10 lists (none so far).
    /// </summary>
    public enum enColProfileScenarioDetail10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "ProfileScenarioDetail10" table.
    /// </summary>
    public class CSCProfileScenarioDetail10 : CSCBase<CSCProfileScenarioDetail10, CEProfileScenarioDetail10, CEProfileScenarioDetail10s, enColProfileScenarioDetail10>
    {
        /// <summary>The profile scenario detail with this key (with its countries and field items unless DeepLoad is false), or null.</summary>
        public CEProfileScenarioDetail10 GetByPrimaryKey(int ScenarioID, bool DeepLoad = true)
        {
            return GetByPrimaryKeyBase(ScenarioID, DeepLoad);
        }

        /// <summary>The profile scenario details that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEProfileScenarioDetail10s GetByForeignKey(int UserID = 0, int? BasedOnScenarioID = null, int IsTemp = -1, enColProfileScenarioDetail10 SortColumn = enColProfileScenarioDetail10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "BasedOnScenarioID", BasedOnScenarioID, "IsTemp", IsTemp < 0 ? null : (object)(IsTemp == 1));
        }

        /// <summary>Inserts or updates the profile scenario detail; returns it with its key.</summary>
        public CEProfileScenarioDetail10 Save(CEAppSettings appSettings, CEProfileScenarioDetail10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the profile scenario detail; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEProfileScenarioDetail10 item)
        {
            return DeleteBase(item);
        }
    }
}
