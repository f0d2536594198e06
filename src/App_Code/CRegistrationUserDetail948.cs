/*
 * Serializable data contract holding a registered user's full, first and last name, email and an
 * IsAddNew flag.
 */
using System;
using System.Web;

[Serializable]
[System.Runtime.Serialization.DataContract]
public class CRegistrationUserDetail948
{
    [System.Runtime.Serialization.DataMember]
    public string FullName { set; get; }

    [System.Runtime.Serialization.DataMember]
    public string FirstName { set; get; }

    [System.Runtime.Serialization.DataMember]
    public string LastName { set; get; }

    [System.Runtime.Serialization.DataMember]
    public string Email { set; get; }

    [System.Runtime.Serialization.DataMember]
    public bool IsAddNew { set; get; }

    public CRegistrationUserDetail948()
    {
       
        // These empty strings and false flag apply only to instances made with new, since
        // DataContractSerializer skips the constructor.
        FullName = "";
        FirstName = "";
        LastName = "";
        Email = "";
        IsAddNew = false;
    }

}
