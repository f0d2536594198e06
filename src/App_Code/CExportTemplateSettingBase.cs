using System;
using System.Web;

/// <summary>
/// Summary description for CExportTemplateSettingBase
/// </summary> 
[Serializable]
public class CExportTemplateSettingBase
{
    #region "Enums"
    #endregion

    #region "Statics"
    #endregion

    #region "Member Variables"
    #endregion

    #region "Properties"
    /// <summary>
    /// this property will be used to change the name of the specified template which will be displayed on Word, Excel or Powerpoint.
    /// </summary>
    public string ReferenceTemplateID { get; set; }
    #endregion

    #region "Constructors"
    /// <summary>
    /// Leaves ReferenceTemplateID null until it is assigned.
    /// </summary>
    public CExportTemplateSettingBase()
    {
    }

    /// <summary>
    /// Stores the given ID as passed, including null or empty.
    /// </summary>
    public CExportTemplateSettingBase(string RefID)
    {
        this.ReferenceTemplateID = RefID;
    }
    #endregion

    #region "Event Handlers"
    #endregion

    #region "Methods"
    #endregion
}

/// <summary>
/// Formatting options applied to live form text on export.
/// </summary>
[Serializable]
public class CExportFormatBase
{
    #region "Properties"
    /// <summary>
    /// using these values, user can specify the formatting of live form text after on export.
    /// </summary>
    public bool ToggleBold { get; set; }

    /// <summary>
    /// Null by default, which means no font size was given.
    /// </summary>
    public double? FontSize { get; set; } //font size will be in Point pt.

    public bool ToggleUnderline { get; set; }

    public bool ToggleItalic { get; set; }
    #endregion //"Properties"

    #region "Constructors"
    /// <summary>
    /// All toggles start off, so a new instance changes no formatting.
    /// </summary>
    public CExportFormatBase()
    {
        this.ToggleBold = false;
        this.ToggleUnderline = false;
        this.ToggleItalic = false;
        this.FontSize = null;
    }
    #endregion

}
