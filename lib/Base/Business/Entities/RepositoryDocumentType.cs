using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A document type of the repository, per component.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryDocumentType
    {
        [DataMember]
        public int DocumentTypeID { get; set; }

        [DataMember]
        public int ComponentID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CERepositoryDocumentType.
    /// </summary>
    [Serializable]
    public class CERepositoryDocumentTypes : CEntityListBase<CERepositoryDocumentType>
    {
    }

    /// <summary>
    /// Columns of CERepositoryDocumentType, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryDocumentType
    {
        None,
        DisplayOrder_Ascending,
        DocumentTypeID,
        ComponentID,
        Name,
        DisplayOrder
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryDocumentType" table.
    /// </summary>
    public class CSCRepositoryDocumentType : CSCBase<CSCRepositoryDocumentType, CERepositoryDocumentType, CERepositoryDocumentTypes, enColRepositoryDocumentType>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryDocumentTypes GetByForeignKey(int ComponentID = -1, enColRepositoryDocumentType SortColumn = enColRepositoryDocumentType.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ComponentID", ComponentID);
        }
    }
}
