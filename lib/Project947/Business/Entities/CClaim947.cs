/*
 * Extends the platform claim with a nested 947 detail record and its country links, both
 * serialized with the claim.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A claim with its 947 detail and countries.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CClaim947 : CEClaim
    {
        [DataMember]
        public CEClaimDetail947 Detail { get; set; }

        /// <summary>
        /// CSCClaimCountry947.GetByForeignKey loads these rows and fills in their CountryStr names.
        /// </summary>
        [DataMember]
        public CEClaimCountry947s ClaimCountries { get; set; }
    }
}
