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
    /// A type of study an article reports.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyType948
    {
        [DataMember]
        public int StudyTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// CEStudyType948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyType948_JSON : CEStudyType948
    {
    }

    /// <summary>
    /// List of CEStudyType948.
    /// </summary>
    [Serializable]
    public class CEStudyType948s : CEntityListBase<CEStudyType948>
    {
    }

    /// <summary>
    /// Columns of CEStudyType948, for sorting and filtering.
    /// </summary>
    public enum enColStudyType948
    {
        None,
        StudyTypeID,
        Name,
        DisplayOrder
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "StudyType948" table.
    /// </summary>
    public class CSCStudyType948 : CSCBase<CSCStudyType948, CEStudyType948, CEStudyType948s, enColStudyType948>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CEStudyType948 GetByPrimaryKey(int StudyTypeID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(StudyTypeID, DeepLoad);
        }

        /// <summary>All items, sorted and paged.</summary>
        public CEStudyType948s GetByForeignKey(enColStudyType948 SortColumn = enColStudyType948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEStudyType948 Save(CEAppSettings appSettings, CEStudyType948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CEStudyType948s items)
        {
            foreach (CEStudyType948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
