using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Currency of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECurrency10
    {
        [DataMember]
        public int CurrencyID { get; set; }

        [DataMember]
        public string CoreF { get; set; }
    }

    /// <summary>
    /// List of CECurrency10.
    /// </summary>
    [Serializable]
    public class CECurrency10s : CEntityListBase<CECurrency10>
    {
    }

    /// <summary>
    /// Columns of CECurrency10, for sorting and filtering.
    /// </summary>
    public enum enColCurrency10
    {
        None,
        CurrencyID,
        CoreF
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Currency10" table.
    /// </summary>
    public class CSCCurrency10 : CSCBase<CSCCurrency10, CECurrency10, CECurrency10s, enColCurrency10>
    {
        /// <summary>The currency with this key, or null.</summary>
        public CECurrency10 GetByPrimaryKey(int CurrencyID)
        {
            return GetByPrimaryKeyBase(CurrencyID, false);
        }

        /// <summary>The currencys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CECurrency10s GetByForeignKey(enColCurrency10 SortColumn = enColCurrency10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
