/*
 * Serializable result of an export: whether it succeeded and the download path, plus flags for a
 * file-path export and for printing. Both constructors set IsFilePathExport to true and IsPrint to
 * false, and only the second one sets Success and the path from its arguments.
 */
using System;
using System.Web;

[Serializable]
public class CExportResult
{
    #region "Properties"

    public bool Success { get; set; }
    public string ExportDownloadPath { get; set; }
    public bool IsFilePathExport { get; set; }
    public bool IsPrint { get; set; }
    #endregion //"Properties"

    #region "Constructors"
    public CExportResult()
    {
        this.Success = false;
        this.ExportDownloadPath = "";
        this.IsFilePathExport = true;
        this.IsPrint = false;
    }

    public CExportResult(bool mSuccess, string mExportDownloadPath)
    {
        this.Success = mSuccess;
        this.ExportDownloadPath = mExportDownloadPath;
        this.IsFilePathExport = true;
        this.IsPrint = false;
    }
    #endregion

    #region "Event Handlers"
    #endregion //"Event Handlers"

    #region "Methods"
    #endregion

}
