/*
 * Script-callable web service with one session-enabled method that produces the user admin report
 * as a PowerPoint export through the current project's report handler. ProjectHandler and the
 * method both cast the application-wide handler to the 891 types, so they raise
 * InvalidCastException when another project's handler is installed.
 */
using System.Web;
using System.Web.Services;

/// <summary>
/// Summary description for ws891
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class ws891 : CBaseWebService {

    public CProjectHandler891 ProjectHandler {
        get { return (CProjectHandler891)CAppManager.ProjectHandler; }
    }

    public ws891() {
    }

    #region WebService Members

    [WebMethod(EnableSession = true)]
    public CServiceResult CreateUserAdminReport() {
        CServiceResult result = GetServiceResult();

        // The document id picks which report the handler builds, and the result is returned in the
        // service result's Data.
        CReportHandler891 reportHandler = (CReportHandler891)CAppManager.ProjectHandler.GetReportHandlerInstance();
        reportHandler.DocumentId = enCExportDocumentId891.UserAdminReport.ToString();
        reportHandler.ExportType = enCReportExportType.PPT;
        CExportResult rtn = reportHandler.Generate();

        result.Data = rtn;

        return result;
    }

    #endregion
}
