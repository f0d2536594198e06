using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1024.Business.Entities;

namespace Project1024.Business.Entities
{
    /// <summary>
    /// A country or region users register with, with its currency and language.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECountry1024
    {
        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string CountryName { get; set; }

        [DataMember]
        public int CurrencyID { get; set; }

        [DataMember]
        public int LanguageID { get; set; }
    }

    /// <summary>
    /// List of CECountry1024.
    /// </summary>
    [Serializable]
    public class CECountry1024s : CEntityListBase<CECountry1024>
    {
    }

    /// <summary>
    /// Columns of CECountry1024.
    /// </summary>
    public enum enColCountry1024
    {
        None,
        CountryID,
        CountryName,
        CurrencyID,
        LanguageID
    }
}

namespace Project1024.Service.Client
{
    /// <summary>
    /// Client of the "Country1024" table.
    /// </summary>
    public class CSCCountry1024 : CSCBase<CSCCountry1024, CECountry1024, CECountry1024s, enColCountry1024>
    {
        /// <summary>The countries of a currency and language (0: any), sorted and paged.</summary>
        public CECountry1024s GetByForeignKey(int CurrencyID = 0, int LanguageID = 0, enColCountry1024 SortColumn = enColCountry1024.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CurrencyID", CurrencyID, "LanguageID", LanguageID);
        }
    }
}
