/*
 * Serializable holder for a registration entry: full, first and last name, email and an IsAddNew
 * flag. The constructor sets each string to empty and IsAddNew to false, so a new instance carries
 * no null values.
 */
using System;
using System.Runtime.Serialization;
using System.Web;

using Project947.Business.Entities;

namespace Project947
{
	/// <summary>
	/// A temporary entity holding database payload for user registration on the Registration web page.
	/// </summary>
    [Serializable]
    [DataContract]
    public class CRegistrationUserDetail947
    {
        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public bool IsAddNew { get; set; }

        public CRegistrationUserDetail947()
        { 
            FullName = "";
            FirstName = "";
            LastName = "";
            Email = "";
            IsAddNew = false;
        }
    }
}
