using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A statement of a value message.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStatement
    {
        [DataMember]
        public int StatementID { get; set; }

        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CEStatement as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStatement_JSON : CEStatement
    {
    }

    /// <summary>
    /// List of CEStatement.
    /// </summary>
    [Serializable]
    public class CEStatements : CEntityListBase<CEStatement>
    {
    }

    /// <summary>
    /// Columns of CEStatement, for sorting and filtering.
    /// </summary>
    public enum enColStatement
    {
        CaseInsensitiveNameASC,
        StatementID,
        ValueMessageID,
        Name
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Statement" table.
    /// </summary>
    public class CSCStatement : CSCBase<CSCStatement, CEStatement, CEStatements, enColStatement>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEStatements GetByForeignKey(int ValueMessageID = 0, enColStatement SortColumn = enColStatement.CaseInsensitiveNameASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ValueMessageID", ValueMessageID);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEStatement Save(CEAppSettings appSettings, CEStatement item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
