/*
 * Per-call access attribute for web methods. NewContextInstance creates a fresh copy through the
 * overridable GetInstance factory. It copies project, module, view type and control name from the
 * request, or from an empty request when the parameter isn't one. When a session exists, it then
 * validates the session and fills the authenticated user ID. Validate defers to the base class,
 * and ErrorMessage gives subclasses one way to fail with an exception that names the method.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Reflection;

// *** Web Application Namespaces
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;

 public class CAttributeWebMethodAccess : CAttributeWebMethodAccessBase
 {
    private CEUser m_user;
    /// <summary>
    /// Reads the session's 'user' entry on first get and keeps it. A null result is read again on
    /// the next get, and the setter replaces whatever the session held.
    /// </summary>
    public CEUser CurrentUser 
    {
        get 
        {
            if (m_user == null)
            {
                m_user = Session["user"] as CEUser;
            }
             return m_user; 
        }

        set { m_user = value; }
    }

    public HttpSessionState Session
    {
        get
        {
            return HttpContext.Current.Session;
        }
    }

    public CAttributeWebMethodAccess()
    {
    }

    /// <summary>
    /// Subclasses override this so NewContextInstance returns their own type and carries their
    /// constructor settings onto the per-call copy.
    /// </summary>
    public virtual CAttributeWebMethodAccess GetInstance()
    {
        return new CAttributeWebMethodAccess();
    }

    public override CAttributeWebMethodAccessBase NewContextInstance(object param)
    {
        CAttributeWebMethodAccess instance = GetInstance();

        CWebMethodRequest webMethodRequest = param as CWebMethodRequest;
        if (webMethodRequest == null)
        {
            webMethodRequest = new CWebMethodRequest();
        }

        instance.ProjectID = webMethodRequest.ProjectID;
        instance.ModuleID = webMethodRequest.ModuleID;
        instance.ModuleViewTypeID = webMethodRequest.ModuleViewTypeID;
        instance.ControlName = webMethodRequest.ControlName;

        // Inside this block the session is validated. A nonzero debug user ID replaces the
        // session's AuthUserID, which falls back to 0 through ForceInt. The ProjectID copied from
        // the request is then overwritten with the application's project number.
        if (Session != null)
        {
            // Web Application Specific Attributes
            CAppManager.ActiveSessions.ValidateSession(HttpContext.Current);
            if (CAppManager.DebugUserID != 0)
            {
                instance.AuthUserID = (int)CAppManager.DebugUserID;
            }
            else
            {
                instance.AuthUserID = CLibraryUtils.ForceInt(Session["AuthUserID"], 0);
            }

            // Module Specific Attributes            
            instance.ProjectID = CAppManager.ProjectNo;
        }

        return instance;
    }

    public override void Validate(MethodBase invocationMethod, object param)
    {
        base.Validate(invocationMethod, param);
    }

    /// <summary>
    /// Always throws; the message uses 'N/A' when no method is given.
    /// </summary>
    protected void ErrorMessage(MethodBase invocationMethod, string msg)
    {
        throw new InvalidOperationException(String.Format("METHOD: '{0}', ERROR: {1}", (invocationMethod != null) ? invocationMethod.Name : "N/A", msg));
    }
}
