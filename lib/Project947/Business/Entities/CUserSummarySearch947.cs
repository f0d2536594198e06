using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// A user found by the user search.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserSummarySearch947 : CEUser
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string PhoneNo { get; set; }
    }
}
