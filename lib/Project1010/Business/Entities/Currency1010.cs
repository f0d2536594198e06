using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1010.Business.Entities;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A currency that country prices are given in.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECurrency1010
    {
        [DataMember]
        public int CurrencyID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CECurrency1010.
    /// </summary>
    [Serializable]
    public class CECurrency1010s : CEntityListBase<CECurrency1010>
    {
    }

    /// <summary>
    /// Columns of CECurrency1010 (Name carries the number callers cast).
    /// </summary>
    public enum enColCurrency1010
    {
        None,
        CurrencyID,
        Name = 62725275
    }
}

namespace Project1010.Service.Client
{
    /// <summary>
    /// Client of the "Currency1010" table.
    /// </summary>
    public class CSCCurrency1010 : CSCBase<CSCCurrency1010, CECurrency1010, CECurrency1010s, enColCurrency1010>
    {
        /// <summary>All currencies, sorted and paged.</summary>
        public CECurrency1010s GetByForeignKey(enColCurrency1010 SortColumn = enColCurrency1010.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
