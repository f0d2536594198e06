using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A field of studies, by editor data type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyField
    {
        [DataMember]
        public int StudyFieldID { get; set; }

        [DataMember]
        public int EditorDataTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEStudyField.
    /// </summary>
    [Serializable]
    public class CEStudyFields : CEntityListBase<CEStudyField>
    {
    }

    /// <summary>
    /// Columns of CEStudyField, for sorting and filtering.
    /// </summary>
    public enum enColStudyField
    {
        CaseInsensitiveNameASC,
        StudyFieldID,
        EditorDataTypeID,
        Name
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "StudyField" table.
    /// </summary>
    public class CSCStudyField : CSCBase<CSCStudyField, CEStudyField, CEStudyFields, enColStudyField>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEStudyFields GetByForeignKey(int EditorDataTypeID = 0, string Name = null, enColStudyField SortColumn = enColStudyField.CaseInsensitiveNameASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "EditorDataTypeID", EditorDataTypeID, "Name", Name);
        }
    }
}
