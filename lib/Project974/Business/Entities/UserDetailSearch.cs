using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project974.Business.Entities
{
    /// <summary>
    /// A row of the user detail search: the user's name and email with the registration detail.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail974Search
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
        public string Email { get; set; }

        [DataMember]
        public int AccountStatusID { get; set; }

        [DataMember]
        public bool IsReceiveRequests { get; set; }
    }

    /// <summary>
    /// List of CEUserDetail974Search.
    /// </summary>
    [Serializable]
    public class CEUserDetail974Searchs : CEntityListBase<CEUserDetail974Search>
    {
    }

    /// <summary>
    /// Columns of CEUserDetail974Search, for sorting.
    /// </summary>
    public enum enColUserDetail974Search
    {
        None,
        UserID,
        Username,
        FirstName,
        LastName,
        Email,
        AccountStatusID,
        IsReceiveRequests
    }
}
