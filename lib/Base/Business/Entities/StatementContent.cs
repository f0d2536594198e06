using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A content item of a statement, in display order.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStatementContent
    {
        [DataMember]
        public int StatementContentID { get; set; }

        [DataMember]
        public int StatementID { get; set; }

        [DataMember]
        public int ContentID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CEStatementContent.
    /// </summary>
    [Serializable]
    public class CEStatementContents : CEntityListBase<CEStatementContent>
    {
    }

    /// <summary>
    /// Columns of CEStatementContent, for sorting and filtering.
    /// </summary>
    public enum enColStatementContent
    {
        StatementContentID,
        StatementID,
        ContentID,
        DisplayOrder
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "StatementContent" table.
    /// </summary>
    public class CSCStatementContent : CSCBase<CSCStatementContent, CEStatementContent, CEStatementContents, enColStatementContent>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEStatementContents GetByForeignKey(int StatementID = 0, enColStatementContent OrderBy = enColStatementContent.StatementContentID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(OrderBy, SortAscending, PageSize, PageNum, "StatementID", StatementID);
        }
    }
}
