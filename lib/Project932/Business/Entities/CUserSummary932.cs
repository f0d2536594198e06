using System;
using System.Runtime.Serialization;

namespace Project932.Business.Entities
{
    /// <summary>
    /// A user as the user administration lists it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserSummary932
    {
        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public int AccountStatusID { get; set; }
    }

    /// <summary>
    /// Columns of CUserSummary932.
    /// </summary>
    public enum enColCUserSummary932
    {
        None,
        UserID,
        Username,
        FirstName,
        LastName,
        AccountStatusID
    }
}
