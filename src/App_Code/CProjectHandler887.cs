/*
 * Project-specific handler. It turns off the browser online-state validation callback and supplies
 * CReportHandler887 for reports. It returns no extra user-session data, and it returns the base
 * entities renderer output followed by a line break.
 */
using System.Text;
using System.Web;

using Base.Business.Entities;
using Welravia.Library.Utils;
using WebApplication.Base;

public class CProjectHandler887 : CProjectHandlerBase
{
    public CProjectHandler887()
    {
        this.BrowserConfiguration.IsOnlineStateValidationCallback = false;
    }

    public override string GetEntitiesRenderer()
    {
        StringBuilder sbRenderer = new StringBuilder();
        // AppendLine adds a newline after the base renderer text.
        sbRenderer.AppendLine(base.GetEntitiesRenderer());
        return sbRenderer.ToString();
    }

    public override CReportHandlerBase GetReportHandlerInstance()
    {
        return new CReportHandler887();
    }

    public override object GetUserSessionExtra()
    {
        return null;
    }

    public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
    {
        // Metadata is always an empty details object, whatever moduleID and strParams hold.
        CPropertyDetails oProperty = new CPropertyDetails();
        strParams = CLibraryUtils.ForceString(strParams);
        return oProperty;
    }
}
