/*
 * Wraps one user-detail entity in a class marked for both binary and data-contract serialization.
 */
using Project1024.Business.Entities;
using System;
using System.Web;
using System.Runtime.Serialization;

namespace Project1024
{
    [Serializable]
    [DataContract]
    public class CUserSessionExtra1024
    {
        public CUserSessionExtra1024()
        {
            // A new instance starts with an empty detail rather than null; data-contract
            // deserialization skips this constructor.
            this.UserDetail = new CEUserDetail1024();
        }

        [DataMember]
        public CEUserDetail1024 UserDetail { get; set; }
    }
}
