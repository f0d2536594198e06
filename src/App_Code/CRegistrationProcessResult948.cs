/*
 * Serializable data-contract result for one registration attempt, carrying the email, a success
 * flag and a message; the constructor starts it as a failure with empty strings.
 */
using System;
using System.Runtime.Serialization;
using System.Web;

/// <summary>
/// Summary description for CRegistrationProcessResult948
/// </summary>
[Serializable]
[DataContract]
public class CRegistrationProcessResult948
{
    [DataMember]
    public String Email { get; set; }
    [DataMember]
    public bool Success { get; set; }
    [DataMember]
    public string Message { get; set; }

    public CRegistrationProcessResult948()
    {
        this.Email = "";
        this.Success = false;
        this.Message = "";
    }
}
