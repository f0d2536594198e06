using System;
using System.Web;
using Welravia.Web.Utils;
using Welravia.Library.Utils;
using Base.Service.Client;
using System.Xml.Serialization;

/// <remarks>
/// Serializable object that is stored to vtb_custom_setting::setting_data
/// </remarks>
[Serializable]
public class CCustomSettings
{
    /// <summary>
    /// Retrieves/Saves the current language session setting.
    /// </Summary>
    public string Language
    {
        // Stored as given; nothing here checks the value against the available translation
        // folders.
        get;
        set;
    }
}
