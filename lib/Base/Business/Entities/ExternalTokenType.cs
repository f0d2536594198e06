using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Type of an external token.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExternalTokenType
    {
        [DataMember]
        public int TokenTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEExternalTokenType.
    /// </summary>
    [Serializable]
    public class CEExternalTokenTypes : CEntityListBase<CEExternalTokenType>
    {
    }

    /// <summary>
    /// Columns of CEExternalTokenType.
    /// </summary>
    public enum enColExternalTokenType
    {
        None,
        TokenTypeID,
        Name
    }

    /// <summary>
    /// Token types (TokenTypeID).
    /// </summary>
    public enum enCEExternalTokenType
    {
        None = 0,
        Content = 1,
        Reference = 2
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ExternalTokenType" table.
    /// </summary>
    public class CSCExternalTokenType : CSCBase<CSCExternalTokenType, CEExternalTokenType, CEExternalTokenTypes, enColExternalTokenType>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEExternalTokenTypes GetByForeignKey(enColExternalTokenType SortColumn = enColExternalTokenType.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
