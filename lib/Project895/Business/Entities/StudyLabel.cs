using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project895.Business.Entities;

namespace Project895.Business.Entities
{
    /// <summary>
    /// A label (criterion) of a study.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyLabel895
    {
        [DataMember]
        public int StudyLabelID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Note { get; set; }
    }

    /// <summary>
    /// CEStudyLabel895 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyLabel895_JSON : CEStudyLabel895
    {
    }

    /// <summary>
    /// List of CEStudyLabel895.
    /// </summary>
    [Serializable]
    public class CEStudyLabel895s : CEntityListBase<CEStudyLabel895>
    {
    }

    /// <summary>
    /// Columns of CEStudyLabel895, for sorting and filtering.
    /// </summary>
    public enum enColStudyLabel895
    {
        None,
        StudyLabelID,
        StudyID,
        Name,
        Note
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "StudyLabel895" table.
    /// </summary>
    public class CSCStudyLabel895 : CSCBase<CSCStudyLabel895, CEStudyLabel895, CEStudyLabel895s, enColStudyLabel895>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEStudyLabel895 GetByPrimaryKey(int StudyLabelID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(StudyLabelID, DeepLoad);
        }

        /// <summary>The labels of a study (0: any), sorted and paged.</summary>
        public CEStudyLabel895s GetByForeignKey(int StudyID = 0, enColStudyLabel895 SortColumn = enColStudyLabel895.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "StudyID", StudyID);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEStudyLabel895 Save(CEAppSettings appSettings, CEStudyLabel895 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the rows.</summary>
        public void Delete(CEAppSettings appSettings, CEStudyLabel895s items)
        {
            foreach (CEStudyLabel895 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
