/*
 * Data contract for rows linking a product to a country, with a list type and sort columns but no
 * client class. It has the same shape as CEMarketAccessToolCountry947.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// ProductCountry947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProductCountry947
    {
        /// <summary>
        /// Surrogate key of the link row; the product and country pair is held in ProductID and
        /// CountryID.
        /// </summary>
        [DataMember]
        public int ProductCountryID { get; set; }

        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public int CountryID { get; set; }
    }

    /// <summary>
    /// List of CEProductCountry947.
    /// </summary>
    [Serializable]
    public class CEProductCountry947s : CEntityListBase<CEProductCountry947>
    {
    }

    /// <summary>
    /// Columns of CEProductCountry947, for sorting and filtering.
    /// </summary>
    public enum enColProductCountry947
    {
        None,
        ProductCountryID,
        ProductID,
        CountryID
    }
}
