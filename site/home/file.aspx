<%@ Page Language="C#" Inherits="BasePage" %>
<script runat="server">
    // Sends a file of the site's private file folder (FilePathBase): ?Path=<full path>&ExportFileName=<name to save as>,
    // or the file that the project handler maps a download type to: ?DownloadTypeID=<id> (GetDownloadFileDetail), open to
    // visitors who are not signed in where IsDownloadFileDisableLogin says so.
    private string DownloadTypeID
    {
        get { return Welravia.Library.Utils.CLibraryUtils.ForceString(Request.QueryString["DownloadTypeID"]); }
    }

    protected override void OnPreInit(EventArgs e)
    {
        CheckUser = DownloadTypeID == "" || !ProjectHandler.IsDownloadFileDisableLogin(DownloadTypeID);
        base.OnPreInit(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (CheckUser && !IsLoggedIn)
        {
            return; // BasePage has redirected to the login page
        }
        string path = Welravia.Library.Utils.CLibraryUtils.ForceString(Request.QueryString["Path"]);
        string name = Welravia.Library.Utils.CLibraryUtils.ForceString(Request.QueryString["ExportFileName"]);
        if (DownloadTypeID != "")
        {
            CFileDownloadDetail detail = ProjectHandler.GetDownloadFileDetail(DownloadTypeID) ?? new CFileDownloadDetail();
            if (detail.IsRedirect)
            {
                GoToURL(detail.RedirectURL);
                return;
            }
            path = Welravia.Library.Utils.CLibraryUtils.ForceString(detail.FilePath);
            name = Welravia.Library.Utils.CLibraryUtils.ForceString(detail.ExportFileName);
        }
        if (path != "" && !System.IO.Path.GetFullPath(path).StartsWith(System.IO.Path.GetFullPath(CAppManager.FilePathBase)))
        {
            path = "";
        }
        if (path == "" || !System.IO.File.Exists(path))
        {
            Response.StatusCode = 404;
            Response.End();
            return;
        }
        Response.Clear();
        Response.ContentType = MimeMapping.GetMimeMapping(path);
        Response.AddHeader("Content-Disposition", "attachment; filename=\"" + (name != "" ? name : System.IO.Path.GetFileName(path)) + "\"");
        Response.TransmitFile(path);
        Response.End();
    }
</script>
