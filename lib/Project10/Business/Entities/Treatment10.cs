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
    /// Treatment of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETreatment10
    {
        [DataMember]
        public int TreatmentID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CETreatment10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETreatment10_JSON : CETreatment10
    {
    }

    /// <summary>
    /// List of CETreatment10.
    /// </summary>
    [Serializable]
    public class CETreatment10s : CEntityListBase<CETreatment10>
    {
    }

    /// <summary>
    /// Columns of CETreatment10, for sorting and filtering.
    /// </summary>
    public enum enColTreatment10
    {
        None,
        TreatmentID,
        Name
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Treatment10" table.
    /// </summary>
    public class CSCTreatment10 : CSCBase<CSCTreatment10, CETreatment10, CETreatment10s, enColTreatment10>
    {
        /// <summary>The treatments that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CETreatment10s GetByForeignKey(enColTreatment10 SortColumn = enColTreatment10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>The treatment with this key, or null.</summary>
        public CETreatment10 GetByPrimaryKey(int TreatmentID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(TreatmentID, DeepLoad);
        }

        /// <summary>Inserts or updates the treatment; returns it with its key.</summary>
        public CETreatment10 Save(CEAppSettings appSettings, CETreatment10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the treatments.</summary>
        public void Delete(CEAppSettings appSettings, CETreatment10s items)
        {
            foreach (CETreatment10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
