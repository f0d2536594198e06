using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A searchable field of repository resources and the SQL that reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryField
    {
        [DataMember]
        public int FieldID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool CanSearch { get; set; }

        [DataMember]
        public string ClassPropertyPath { get; set; }

        [DataMember]
        public string ColumnSQL { get; set; }

        [DataMember]
        public string FromSQL { get; set; }

        [DataMember]
        public int EditorDataTypeID { get; set; }

        [DataMember]
        public int? FilterEntityTypeID { get; set; }

        [DataMember]
        public bool? FilterIsNumericField { get; set; }

        [DataMember]
        public string FilterQuerySQL { get; set; }

        [DataMember]
        public string FilterClauseSQL { get; set; }

        [DataMember]
        public bool IsScalarColumn { get; set; }
        /// <summary>True when the field has its own column SQL.</summary>
        public bool HasDefinedColumnSQL()
        {
            return !string.IsNullOrEmpty(ColumnSQL);
        }

        /// <summary>True when the field filters by an entity type through its own clause.</summary>
        public bool HasEntityTypeFilterClauseSQL()
        {
            return FilterEntityTypeID.HasValue && !string.IsNullOrEmpty(FilterQuerySQL);
        }
    }

    /// <summary>
    /// List of CERepositoryField.
    /// </summary>
    [Serializable]
    public class CERepositoryFields : CEntityListBase<CERepositoryField>
    {
    }

    /// <summary>
    /// Columns of CERepositoryField, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryField
    {
        None,
        FieldID,
        Name,
        CanSearch,
        ClassPropertyPath,
        ColumnSQL,
        FromSQL,
        EditorDataTypeID,
        FilterEntityTypeID,
        FilterIsNumericField,
        FilterQuerySQL,
        FilterClauseSQL,
        IsScalarColumn
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryField" table.
    /// </summary>
    public class CSCRepositoryField : CSCBase<CSCRepositoryField, CERepositoryField, CERepositoryFields, enColRepositoryField>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryFields GetByForeignKey(int EditorDataTypeID = 0, enColRepositoryField SortColumn = enColRepositoryField.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "EditorDataTypeID", EditorDataTypeID);
        }
    }
}
