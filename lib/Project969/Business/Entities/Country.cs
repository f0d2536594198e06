using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project969.Business.Entities;

namespace Project969.Business.Entities
{
    /// <summary>
    /// A country a scenario can be set for: its model code and the key of its name's translation.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECountry969
    {
        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ModelCode { get; set; }

        [DataMember]
        public string LanguageTranslationKey { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CECountry969.
    /// </summary>
    [Serializable]
    public class CECountry969s : CEntityListBase<CECountry969>
    {
    }

    /// <summary>
    /// Columns of CECountry969, for sorting and filtering.
    /// </summary>
    public enum enColCountry969
    {
        None,
        CountryID,
        Name,
        ModelCode,
        LanguageTranslationKey,
        DisplayOrder
    }

    /// <summary>
    /// Keys of the Country969 rows (none are seeded).
    /// </summary>
    public enum enCECountry969
    {

    }
}

namespace Project969.Service.Client
{
    /// <summary>
    /// Client of the "Country969" table.
    /// </summary>
    public class CSCCountry969 : CSCBase<CSCCountry969, CECountry969, CECountry969s, enColCountry969>
    {
    }
}
