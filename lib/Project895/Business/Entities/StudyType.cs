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
    /// Type of study.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyType895
    {
        [DataMember]
        public int StudyTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Note { get; set; }
    }

    /// <summary>
    /// CEStudyType895 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyType895_JSON : CEStudyType895
    {
    }

    /// <summary>
    /// List of CEStudyType895.
    /// </summary>
    [Serializable]
    public class CEStudyType895s : CEntityListBase<CEStudyType895>
    {
    }

    /// <summary>
    /// Columns of CEStudyType895, for sorting and filtering.
    /// </summary>
    public enum enColStudyType895
    {
        None,
        StudyTypeID,
        Name,
        Note,
        AllMinus895Specific
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "StudyType895" table.
    /// </summary>
    public class CSCStudyType895 : CSCBase<CSCStudyType895, CEStudyType895, CEStudyType895s, enColStudyType895>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEStudyType895 GetByPrimaryKey(int StudyTypeID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(StudyTypeID, DeepLoad);
        }

        /// <summary>The study types of a name (null: any), sorted and paged.</summary>
        public CEStudyType895s GetByForeignKey(string Name = null, enColStudyType895 SortColumn = enColStudyType895.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "Name", Name);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEStudyType895 Save(CEAppSettings appSettings, CEStudyType895 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the rows; refuses (InvalidOperationException) a study type that studies use.</summary>
        public void Delete(CEAppSettings appSettings, CEStudyType895s items)
        {
            foreach (CEStudyType895 item in items)
            {
                if (Convert.ToInt32(ScalarBase("SELECT COUNT(*) FROM \"Study895\" WHERE \"StudyTypeID\" = @p0", item.StudyTypeID)) > 0)
                {
                    throw new InvalidOperationException(string.Format("The study type \"{0}\" is used by one or more studies and cannot be deleted.", item.Name));
                }
                DeleteBase(item);
            }
        }
    }
}
