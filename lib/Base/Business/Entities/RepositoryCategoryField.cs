using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A field shown in a repository category, in display order.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryCategoryField
    {
        [DataMember]
        public int CategoryFieldID { get; set; }

        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public int FieldID { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public bool IsVisible { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CERepositoryCategoryField.
    /// </summary>
    [Serializable]
    public class CERepositoryCategoryFields : CEntityListBase<CERepositoryCategoryField>
    {
    }

    /// <summary>
    /// Columns of CERepositoryCategoryField, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryCategoryField
    {
        None,
        CategoryFieldID,
        CategoryID,
        FieldID,
        IsDefault,
        IsVisible,
        DisplayOrder
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryCategoryField" table.
    /// </summary>
    public class CSCRepositoryCategoryField : CSCBase<CSCRepositoryCategoryField, CERepositoryCategoryField, CERepositoryCategoryFields, enColRepositoryCategoryField>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryCategoryFields GetByForeignKey(int CategoryID = 0, int FieldID = 0, int IsDefault = -1, int IsVisible = -1, enColRepositoryCategoryField SortColumn = enColRepositoryCategoryField.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CategoryID", CategoryID, "FieldID", FieldID, "IsDefault", IsDefault, "IsVisible", IsVisible);
        }
    }
}
