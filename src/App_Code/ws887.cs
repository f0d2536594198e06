/*
 * Exposes a script-callable web method that emails a costs summary. EmailCosts picks the recipient
 * and asks the project's report handler to build the email from the submitted field names and
 * values. It then sends the email through the application mailer.
 */
using System;
using System.Web;
using System.Web.Services;
using Base.Business.Entities;
using Base.Service.Client;
using CalculationEngine;
using Welravia.Web.Utils;

/// <summary>
/// Summary description for ws887
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class ws887 : CBaseWebService
{
    #region properties
    public new CProjectHandler887 ProjectHandler
    {
        // The cast throws InvalidCastException if the application's handler is not a
        // CProjectHandler887.
        get { return (CProjectHandler887)CAppManager.ProjectHandler; }
    }

    #endregion properties
    #region methods
    [WebMethod(EnableSession = true)]
    public CServiceResult EmailCosts(string Email, string Fields, string Values)
    {
        CServiceResult Result = GetServiceResult(false);

        var reportHandler = (CReportHandler887)CAppManager.ProjectHandler.GetReportHandlerInstance();

        string toAddress = Email;

        if(toAddress == null)
        {
            // A null Email falls back to the authenticated user's stored address, while an empty
            // string is passed on as given.
            var user = CSCUser.Instance().GetByPrimaryKey(this.AuthUserID, true);
            toAddress = user.Email;
        }

        var emailDetail = reportHandler.GenerateCostsEmail(toAddress, Fields, Values);

        // The email is built before this check, and a recipient that is still null ends the call
        // with the generic error instead of sending.
        if(toAddress != null)
        {
            CUtils.SendApplicationEmail(emailDetail.ToEmail, emailDetail.Subject, emailDetail.Body, emailDetail.IsBodyHTML, emailDetail.Attachments);
            Result.Data = true;
        }
        else
        {
            throw new Exception(UNEXPECTED_ERROR_MSG);
        }
        return Result;
    }
    #endregion methods
}
