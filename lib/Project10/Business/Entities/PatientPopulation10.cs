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
    /// Patient population of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPatientPopulation10
    {
        [DataMember]
        public int PatientPopulationID { get; set; }
    }

    /// <summary>
    /// CEPatientPopulation10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPatientPopulation10_JSON : CEPatientPopulation10
    {
    }

    /// <summary>
    /// List of CEPatientPopulation10.
    /// </summary>
    [Serializable]
    public class CEPatientPopulation10s : CEntityListBase<CEPatientPopulation10>
    {
    }

    /// <summary>
    /// Columns of CEPatientPopulation10, for sorting and filtering.
    /// </summary>
    public enum enColPatientPopulation10
    {
        None,
        PatientPopulationID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "PatientPopulation10" table.
    /// </summary>
    public class CSCPatientPopulation10 : CSCBase<CSCPatientPopulation10, CEPatientPopulation10, CEPatientPopulation10s, enColPatientPopulation10>
    {
        /// <summary>The patient population with this key, or null.</summary>
        public CEPatientPopulation10 GetByPrimaryKey(int PatientPopulationID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PatientPopulationID, DeepLoad);
        }

        /// <summary>Inserts or updates the patient population; returns it with its key.</summary>
        public CEPatientPopulation10 Save(CEAppSettings appSettings, CEPatientPopulation10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the patient populations.</summary>
        public void Delete(CEAppSettings appSettings, CEPatientPopulation10s items)
        {
            foreach (CEPatientPopulation10 item in items)
            {
                DeleteBase(item);
            }
        }

        /// <summary>The patient populations that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPatientPopulation10s GetByForeignKey(enColPatientPopulation10 SortColumn = enColPatientPopulation10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
