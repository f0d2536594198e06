using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project948.Business.Entities;

namespace Project948.Business.Entities
{
    /// <summary>
    /// A patient population an article covers.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPatientPopulation948
    {
        [DataMember]
        public int PatientPopulationID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// CEPatientPopulation948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPatientPopulation948_JSON : CEPatientPopulation948
    {
    }

    /// <summary>
    /// List of CEPatientPopulation948.
    /// </summary>
    [Serializable]
    public class CEPatientPopulation948s : CEntityListBase<CEPatientPopulation948>
    {
    }

    /// <summary>
    /// Columns of CEPatientPopulation948, for sorting and filtering.
    /// </summary>
    public enum enColPatientPopulation948
    {
        None,
        PatientPopulationID,
        Name,
        DisplayOrder
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "PatientPopulation948" table.
    /// </summary>
    public class CSCPatientPopulation948 : CSCBase<CSCPatientPopulation948, CEPatientPopulation948, CEPatientPopulation948s, enColPatientPopulation948>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CEPatientPopulation948 GetByPrimaryKey(int PatientPopulationID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PatientPopulationID, DeepLoad);
        }

        /// <summary>All items, sorted and paged.</summary>
        public CEPatientPopulation948s GetByForeignKey(enColPatientPopulation948 SortColumn = enColPatientPopulation948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEPatientPopulation948 Save(CEAppSettings appSettings, CEPatientPopulation948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CEPatientPopulation948s items)
        {
            foreach (CEPatientPopulation948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
