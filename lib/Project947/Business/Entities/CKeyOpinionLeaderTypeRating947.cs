using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// The ratings of a KOL for one KOL type, with the signed-in user's own.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CKeyOpinionLeaderTypeRating947
    {
        [DataMember]
        public int KeyOpinionLeaderTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public int NumRatings { get; set; }

        [DataMember]
        public decimal? RatedAverage { get; set; }

        [DataMember]
        public short? UserRatedValue { get; set; }

        [DataMember]
        public DateTime? UserRatedDate { get; set; }
    }
}
