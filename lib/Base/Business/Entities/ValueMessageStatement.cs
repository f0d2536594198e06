using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A statement of a value message, in display order.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEValueMessageStatement
    {
        [DataMember]
        public int ValueMessageStatementID { get; set; }

        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public int StatementID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public string ValueMessageIDName { get; set; }

        [DataMember]
        public string StatementIDName { get; set; }

        [DataMember]
        public bool IsSaveReferenceList { get; set; }
    }

    /// <summary>
    /// List of CEValueMessageStatement.
    /// </summary>
    [Serializable]
    public class CEValueMessageStatements : CEntityListBase<CEValueMessageStatement>
    {
    }

    /// <summary>
    /// Columns of CEValueMessageStatement, for sorting and filtering.
    /// </summary>
    public enum enColValueMessageStatement
    {
        ValueMessageStatementID,
        ValueMessageID,
        StatementID,
        DisplayOrder
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ValueMessageStatement" table.
    /// </summary>
    public class CSCValueMessageStatement : CSCBase<CSCValueMessageStatement, CEValueMessageStatement, CEValueMessageStatements, enColValueMessageStatement>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEValueMessageStatements GetByForeignKey(int ValueMessageID = 0, int StatementID = 0, int EditorGroupID = 0, int ClassificationPlatformID = 0, enColValueMessageStatement SortColumn = enColValueMessageStatement.DisplayOrder, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ValueMessageID", ValueMessageID, "StatementID", StatementID);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEValueMessageStatement Save(CEAppSettings appSettings, CEValueMessageStatement item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the row.</summary>
        public bool Delete(CEAppSettings appSettings, CEValueMessageStatement item)
        {
            return DeleteBase(item);
        }

        /// <summary>The statement of the value message, or null.</summary>
        public CEValueMessageStatement GetByPrimaryKey(int ValueMessageID, int StatementID)
        {
            return GetByForeignKey(ValueMessageID, StatementID).FirstOrDefault(o => o.ValueMessageID == ValueMessageID && o.StatementID == StatementID);
        }
    }
}
