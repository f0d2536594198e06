/*
 * Pairs one rated value with the number of ratings that gave it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// The number of ratings of one value.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CKeyOpinionLeaderTypeRatingLevelBreakdown947
    {
        /// <summary>
        /// Declared short, the same type as UserRatedValue in CKeyOpinionLeaderTypeRating947.
        /// </summary>
        [DataMember]
        public short RatedValue { get; set; }

        [DataMember]
        public int NumRatings { get; set; }
    }
}
