/*
 * Exposes script-callable web service methods that each start by asking the base class for a
 * result object and return it at once if that object already carries an error. The two account
 * methods answer with fixed values. The model-resource methods go through the project handler to
 * describe a locally stored model document, or to refresh it from a configured web address first.
 * Exceptions are recorded in the returned result instead of being thrown to the caller.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Net;

using Project1010.Business.Entities;
using Project947.Business.Entities;
using Welravia.Library;
using Welravia.Web.Base.Services;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using Base.Business.Entities;
using WebApplication.Base;


[System.Web.Script.Services.ScriptService]
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class ws968 : CBaseWebService {
  /// <summary>
  /// Casts the application-wide handler, so any call fails with an invalid cast if the running
  /// handler is not a CProjectHandler968.
  /// </summary>
  public CProjectHandler968 ProjectHandler {
    get { return (CProjectHandler968)CAppManager.ProjectHandler; }
  }

  public ws968()
  {
  }

  [WebMethod(EnableSession = false)]
  public CServiceResult IsUserAccountActivation(string Username, string Password)
  {
    CServiceResult xServiceResult = GetServiceResult(false);
    if (IsServiceResultError(xServiceResult))
      return xServiceResult;

    xServiceResult.Data = false;

    return xServiceResult;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult ProcessAccountReactivation(int UserID, string VerificationCode)
  {
    CServiceResult xServiceResult = GetServiceResult(false);
    if (IsServiceResultError(xServiceResult))
      return xServiceResult;

    xServiceResult.Data = true;

    return xServiceResult;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult GetExternalModelResourceDetail() {
    CServiceResult xServiceResult = GetServiceResult(true);
    if (IsServiceResultError(xServiceResult))
      return xServiceResult;

    try {
      xServiceResult.Data = ProjectHandler.GetModelDocumentDetail();
    }
    catch (Exception ex) {
      ConfigureExceptionResult(ex, xServiceResult, false, false);
    }
    return xServiceResult;
  }

  [WebMethod(EnableSession = true)]
  public CServiceResult SyncExternalModelResource() {
    CServiceResult xServiceResult = GetServiceResult(true);
    if (IsServiceResultError(xServiceResult))
      return xServiceResult;

    try {
      WebClient webClient = new WebClient();
      // The address comes from the ExternalModelResourceURL setting, with the built-in value as
      // fallback. DownloadFile overwrites the file at the handler's model document path, so the
      // detail read next describes the fresh copy.
      webClient.DownloadFile(CAppManager.GetApplicationSetting("ExternalModelResourceURL", "http://files.example/files/uspi_lumacaftor_ivacaftor.pdf"), ProjectHandler.GetModelDocumentFilePath());
      xServiceResult.Data = ProjectHandler.GetModelDocumentDetail();
    }
    catch (Exception ex) {
      // The error is logged here as well as placed in the result, unlike
      // GetExternalModelResourceDetail.
      CUtils.Log(ex, false);
      ConfigureExceptionResult(ex, xServiceResult, false, false);
    }
    return xServiceResult;
  }
}
