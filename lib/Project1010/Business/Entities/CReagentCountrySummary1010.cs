using System;
using System.Runtime.Serialization;

namespace Project1010.Business.Entities
{
    /// <summary>
    /// A reagent with its price in a country (price, key and date null when the country has none).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CReagentCountrySummary1010
    {
        [DataMember]
        public int ReagentID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public int? ReagentCountryID { get; set; }

        [DataMember]
        public decimal? Price { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }
    }

    /// <summary>
    /// Columns of CReagentCountrySummary1010 lists; LeastRecentlySourced sorts by the price date, oldest (or none) first.
    /// </summary>
    public enum enColReagentCountrySummary1010
    {
        None,
        ReagentID,
        Name,
        Description,
        Price,
        DateModified,
        LeastRecentlySourced
    }
}
