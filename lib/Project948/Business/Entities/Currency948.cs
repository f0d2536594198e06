using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project948.Business.Entities;

namespace Project948.Business.Entities
{
    /// <summary>
    /// A currency.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECurrency948
    {
        [DataMember]
        public int CurrencyID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Symbol { get; set; }
    }

    /// <summary>
    /// List of CECurrency948.
    /// </summary>
    [Serializable]
    public class CECurrency948s : CEntityListBase<CECurrency948>
    {
    }

    /// <summary>
    /// Columns of CECurrency948, for sorting and filtering.
    /// </summary>
    public enum enColCurrency948
    {
        None,
        CurrencyID,
        Name,
        Code,
        Symbol
    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "Currency948" table.
    /// </summary>
    public class CSCCurrency948 : CSCBase<CSCCurrency948, CECurrency948, CECurrency948s, enColCurrency948>
    {
        /// <summary>All currencies, sorted and paged.</summary>
        public CECurrency948s GetByForeignKey(enColCurrency948 SortColumn = enColCurrency948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
