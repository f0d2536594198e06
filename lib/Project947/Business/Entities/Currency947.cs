using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// Currency947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECurrency947
    {
        [DataMember]
        public int CurrencyID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CECurrency947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECurrency947_JSON : CECurrency947
    {
    }

    /// <summary>
    /// List of CECurrency947.
    /// </summary>
    [Serializable]
    public class CECurrency947s : CEntityListBase<CECurrency947>
    {
    }

    /// <summary>
    /// Columns of CECurrency947, for sorting and filtering.
    /// </summary>
    public enum enColCurrency947
    {
        None,
        CurrencyID,
        Name
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "Currency947" table.
    /// </summary>
    public class CSCCurrency947 : CSCBase<CSCCurrency947, CECurrency947, CECurrency947s, enColCurrency947>
    {
        /// <summary>The row with this key, or null.</summary>
        public CECurrency947 GetByPrimaryKey(int CurrencyID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(CurrencyID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CECurrency947 Save(CEAppSettings appSettings, CECurrency947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the items; refuses (InvalidOperationException) while another row refers to one of them.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CECurrency947> items)
        {
            List<CECurrency947> list = items.ToList();
            list.ForEach(o => CSCProject947.EnsureUnused("currency", o.CurrencyID, "Country947.CurrencyID", "Submission947.CurrencyID"));
            list.ForEach(o => DeleteBase(o));
        }
        /// <summary>All rows, sorted and paged.</summary>
        public CECurrency947s GetByForeignKey(enColCurrency947 SortColumn = enColCurrency947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
