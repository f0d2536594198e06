using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// The basic details of a user that notification emails need.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserBaseDetail
    {
        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Email { get; set; }
    }
}
