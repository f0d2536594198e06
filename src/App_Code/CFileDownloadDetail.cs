using System;
using System.Linq;
using System.Web;

///<summary>
/// Provides details (including security tokens) of a file download to the client.
///</summary>
[Serializable]
public class CFileDownloadDetail
{
    ///<summary>
    /// Local file path of the file for download
    ///</summary>
    public string FilePath { get; set; }

    ///<summary>
    /// File name to download from the client to their computer. When present, normally the ExportFileName is preferred to FilePath, as the FilePath is a virtual
    /// location (and only supported through the secure token mechanism.
    ///</summary>
    public string ExportFileName { get; set; }

    /// <summary>
    /// Whether the download is actually a Redirect to another page. This option is configurable through CAppManager.AppSettings, so no coding changes necessary.
    /// This is useful to avoid issues with Chrome (forever loading animation) and with IE (too many redirects prompt).
    /// </summary>
    public bool IsRedirect { get; set; }

    /// <summary>
    /// When IsRedirect is true, this is the path of the final download request (e.g. /download.aspx)
    /// </summary>
    public string RedirectURL { get; set; }

    /// <summary>
    /// A new instance describes a direct, non-redirect download with no file set yet.
    /// </summary>
    public CFileDownloadDetail()
    {
        // File names start empty rather than null, so callers can read them without a null check.
        FilePath = "";
        ExportFileName = "";
        IsRedirect = false;
        // RedirectURL alone stays null; it only matters once IsRedirect is true, which starts
        // false.
        RedirectURL = null;
    }
}
