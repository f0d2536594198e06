/*
 * Holds password strings and on/off validation flags as a serializable data contract, so every
 * property with DataMember crosses WCF or binary serialization. A new instance has all flags false
 * and all password strings null.
 */
using System;
using System.Security.Principal;
using System.Web;

using System.Runtime.Serialization;

/// <summary>
/// Summary description for CUserValidationSetting
/// </summary>
[Serializable]
[DataContract]
public class CUserValidationSetting
{
    #region Accessors Properties

    [DataMember]
    public bool IsValidatePassword { get; set; }

    [DataMember]
    public string Password { get; set; }

    [DataMember]
    public string ConfirmPassword { get; set; }

    [DataMember]
    public string CurrentPassword { get; set; }

    [DataMember]
    public bool IsCheckCurrentPassword { get; set; }

    [DataMember]
    public bool IsRestrictUsernameEmailFormat { get; set; }

    [DataMember]
    public bool IsCurrentPasswordSpecified { get; set; }

    [DataMember]
    public bool IsValidatePrivilegeEscalation { get; set; }

    #endregion

    /// <summary>
    /// These assignments repeat the CLR defaults. CurrentPassword is not assigned here, but it
    /// stays null too, so a fresh instance sets no flag and no password.
    /// </summary>
    public CUserValidationSetting()
    {
        IsValidatePassword = false;
        IsCheckCurrentPassword = false;
        Password = null;
        ConfirmPassword = null;
        IsRestrictUsernameEmailFormat = false;
        IsCurrentPasswordSpecified = false;
        IsValidatePrivilegeEscalation = false;
    }
}
