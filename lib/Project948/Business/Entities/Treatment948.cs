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
    /// A treatment an article covers.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETreatment948
    {
        [DataMember]
        public int TreatmentID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// CETreatment948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CETreatment948_JSON : CETreatment948
    {
    }

    /// <summary>
    /// List of CETreatment948.
    /// </summary>
    [Serializable]
    public class CETreatment948s : CEntityListBase<CETreatment948>
    {
    }

    /// <summary>
    /// Columns of CETreatment948, for sorting and filtering.
    /// </summary>
    public enum enColTreatment948
    {
        None,
        TreatmentID,
        Name,
        DisplayOrder
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "Treatment948" table.
    /// </summary>
    public class CSCTreatment948 : CSCBase<CSCTreatment948, CETreatment948, CETreatment948s, enColTreatment948>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CETreatment948 GetByPrimaryKey(int TreatmentID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(TreatmentID, DeepLoad);
        }

        /// <summary>All items, sorted and paged.</summary>
        public CETreatment948s GetByForeignKey(enColTreatment948 SortColumn = enColTreatment948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CETreatment948 Save(CEAppSettings appSettings, CETreatment948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CETreatment948s items)
        {
            foreach (CETreatment948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
