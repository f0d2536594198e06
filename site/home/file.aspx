<%@ Page Language="C#" Inherits="BasePage" %>
<script runat="server">
    // Sends a file of the site's private file folder (FilePathBase): ?Path=<full path>&ExportFileName=<name to save as>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsLoggedIn)
        {
            return; // BasePage has redirected to the login page
        }
        string root = System.IO.Path.GetFullPath(CAppManager.FilePathBase);
        string path = System.IO.Path.GetFullPath(Welravia.Library.Utils.CLibraryUtils.ForceString(Request.QueryString["Path"]));
        if (!path.StartsWith(root) || !System.IO.File.Exists(path))
        {
            Response.StatusCode = 404;
            Response.End();
            return;
        }
        string name = Welravia.Library.Utils.CLibraryUtils.ForceString(Request.QueryString["ExportFileName"]);
        Response.Clear();
        Response.ContentType = MimeMapping.GetMimeMapping(path);
        Response.AddHeader("Content-Disposition", "attachment; filename=\"" + (name != "" ? name : System.IO.Path.GetFileName(path)) + "\"");
        Response.TransmitFile(path);
        Response.End();
    }
</script>
