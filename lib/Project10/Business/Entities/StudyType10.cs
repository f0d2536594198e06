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
    /// Study type of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyType10
    {
        [DataMember]
        public int StudyTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CEStudyType10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyType10_JSON : CEStudyType10
    {
    }

    /// <summary>
    /// List of CEStudyType10.
    /// </summary>
    [Serializable]
    public class CEStudyType10s : CEntityListBase<CEStudyType10>
    {
    }

    /// <summary>
    /// Columns of CEStudyType10, for sorting and filtering.
    /// </summary>
    public enum enColStudyType10
    {
        None,
        StudyTypeID,
        Name
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "StudyType10" table.
    /// </summary>
    public class CSCStudyType10 : CSCBase<CSCStudyType10, CEStudyType10, CEStudyType10s, enColStudyType10>
    {
        /// <summary>The study types that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEStudyType10s GetByForeignKey(enColStudyType10 SortColumn = enColStudyType10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>The study type with this key, or null.</summary>
        public CEStudyType10 GetByPrimaryKey(int StudyTypeID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(StudyTypeID, DeepLoad);
        }

        /// <summary>Inserts or updates the study type; returns it with its key.</summary>
        public CEStudyType10 Save(CEAppSettings appSettings, CEStudyType10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the study types.</summary>
        public void Delete(CEAppSettings appSettings, CEStudyType10s items)
        {
            foreach (CEStudyType10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
