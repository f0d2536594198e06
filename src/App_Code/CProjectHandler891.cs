using System.Web;

public class CProjectHandler891 : CProjectHandlerBase
{
    public CProjectHandler891()
    {
        // Online validation is handled by client app...
        // Default this property as such to avoid database access
        BrowserConfiguration.IsOnlineStateValidationCallback = false;
    }
    public override string GetEntitiesRenderer()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.AppendLine(base.GetEntitiesRenderer());
        return sb.ToString();
    }
    public override CReportHandlerBase GetReportHandlerInstance()
    {
        return new CReportHandler891();
    }
    /// <summary>
    /// This project adds no extra session data.
    /// </summary>
    public override object GetUserSessionExtra()
    {
        return null;
    }
    /// <summary>
    /// Returns a new, empty CPropertyDetails for every module and parameter string.
    /// </summary>
    public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
    {
        CPropertyDetails pd = new CPropertyDetails();

        // Process those params (they're a JSON string that can represent
        // basically anything the sender wants)
        strParams = Welravia.Library.Utils.CLibraryUtils.ForceString(strParams);

        return pd;
    }
}
