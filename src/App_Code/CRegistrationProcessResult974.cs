/*
 * Serializable outcome of processing one registration, keyed by email, with a success flag and a
 * message that default to false and empty.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class CRegistrationProcessResult974 {
    public CRegistrationProcessResult974() { 
        Email = "";
        Success = false;
        Message = "";
    }

    [DataMember]
    public string Email { get; set; }
    
    [DataMember]
    public bool Success { get; set; }

    [DataMember]
    public string Message { get; set; }
}
