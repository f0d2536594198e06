using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project984.Business.Entities;

namespace Project984.Business.Entities
{
    /// <summary>
    /// A kind of payer the dossier is exported for.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPayerType984
    {
        [DataMember]
        public int PayerTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CEPayerTypeHurdle984s PayerTypeHurdles { get; set; }
    }

    /// <summary>
    /// List of CEPayerType984.
    /// </summary>
    [Serializable]
    public class CEPayerType984s : CEntityListBase<CEPayerType984>
    {
    }

    /// <summary>
    /// Columns of CEPayerType984, for sorting and filtering.
    /// </summary>
    public enum enColPayerType984
    {
        None,
        PayerTypeID,
        Name
    }

    /// <summary>
    /// Payer types the code names: 0 is the combined results of all payer types (no PayerType984 row).
    /// </summary>
    public enum enCEPayerType984
    {
        Combined = 0
    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "PayerType984" table.
    /// </summary>
    public class CSCPayerType984 : CSCBase<CSCPayerType984, CEPayerType984, CEPayerType984s, enColPayerType984>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEPayerType984s GetByForeignKey(enColPayerType984 SortColumn = enColPayerType984.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }

        /// <summary>The row with this key (with its child lists when DeepLoad), or null.</summary>
        public CEPayerType984 GetByPrimaryKey(int PayerTypeID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PayerTypeID, DeepLoad);
        }
    }
}
