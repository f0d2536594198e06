using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// A statement a repository document supports.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourceStatement
    {
        [DataMember]
        public int RepositoryResourceStatementID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int StatementID { get; set; }
    }

    /// <summary>
    /// Columns of CERepositoryResourceStatement, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourceStatement
    {
        RepositoryResourceStatementID,
        ResourceID,
        StatementID
    }
}
