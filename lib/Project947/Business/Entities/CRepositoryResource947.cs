/*
 * Extends the platform repository resource with a nested 947 detail record and five lists of link
 * rows, one each for countries, design types, patient population types, publication types and
 * study types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A repository resource with its 947 detail and the lookups it is linked to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CRepositoryResource947 : CERepositoryResource
    {
        [DataMember]
        public CERepositoryResourceDetail947 Detail { get; set; }

        /// <summary>
        /// Each of these lists is a separate data member, so every link set is serialized with the
        /// resource.
        /// </summary>
        [DataMember]
        public CERepositoryResourceCountry947s ResourceCountries { get; set; }

        [DataMember]
        public CERepositoryResourceDesignType947s ResourceDesignTypes { get; set; }

        [DataMember]
        public CERepositoryResourcePatientPopulationType947s ResourcePatientPopulationTypes { get; set; }

        [DataMember]
        public CERepositoryResourcePublicationType947s ResourcePublicationTypes { get; set; }

        [DataMember]
        public CERepositoryResourceStudyType947s ResourceStudyTypes { get; set; }
    }
}
