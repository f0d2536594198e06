/*
 * Serializable result of one registration attempt for an email, starting as a failure with empty
 * strings.
 */
using System;

[Serializable]
[System.Runtime.Serialization.DataContract]
public class CRegistrationProcessResult984
{
    [System.Runtime.Serialization.DataMember]
    public string Email { get; set; }

    [System.Runtime.Serialization.DataMember]
    public bool Success { get; set; }

    [System.Runtime.Serialization.DataMember]
    public string Message { get; set; }

    public CRegistrationProcessResult984()
    {
        Email = "";
        Success = false;
        Message = "";
    }
}
