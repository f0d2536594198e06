/*
 * Carries four strings for remember-me, keep-logged-in and credentials, marked for binary and
 * data-contract serialization, with no logic of its own.
 */
using CalculationEngine;
using System;
using System.Runtime.Serialization;
using System.Web;

/// <summary>
/// Summary description for CApplicationCookieDetail
/// </summary>
[Serializable]
[DataContract]
public class CApplicationCookieDetail
{
    [DataMember]
    public string RememberMe { get; set; }
    [DataMember]
    public string KeepMeLoggedIn { get; set; }
    [DataMember]
    public string Username { get; set; }
    [DataMember]
    public string Password { get; set; }

    public CApplicationCookieDetail()
    {
        // All four members start null, which is distinct from an empty string.
        RememberMe = null;
        KeepMeLoggedIn = null;
        Username = null;
        Password = null;
    }
}
