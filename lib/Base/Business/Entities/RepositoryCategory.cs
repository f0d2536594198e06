using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A category of the document repository, with its fields.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryCategory
    {
        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? ContextDocumentTypeID { get; set; }

        [DataMember]
        public CERepositoryCategoryFields CategoryFields { get; set; }
    }

    /// <summary>
    /// List of CERepositoryCategory.
    /// </summary>
    [Serializable]
    public class CERepositoryCategorys : CEntityListBase<CERepositoryCategory>
    {
    }

    /// <summary>
    /// Columns of CERepositoryCategory, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryCategory
    {
        None,
        CategoryID,
        Name,
        ContextDocumentTypeID
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryCategory" table.
    /// </summary>
    public class CSCRepositoryCategory : CSCBase<CSCRepositoryCategory, CERepositoryCategory, CERepositoryCategorys, enColRepositoryCategory>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryCategorys GetByForeignKey(int ContextDocumentTypeID = 0, enColRepositoryCategory SortColumn = enColRepositoryCategory.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ContextDocumentTypeID", ContextDocumentTypeID);
        }
    }
}
