/*
 * Web-method access attribute that can also require the online model setting ToggleDynamicContent.
 * When built with true, Validate runs the base checks and then throws through ErrorMessage if that
 * setting is off.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Reflection;

// *** Web Application Namespaces
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;


public class CAttributeWebMethodOnlineModelAccess : CAttributeWebMethodAccess
{
    public bool RequireDynamicContent { get; set; }

    public CAttributeWebMethodOnlineModelAccess()
    {
        RequireDynamicContent = false;
    }

    public CAttributeWebMethodOnlineModelAccess(bool mRequireDynamicContent)
    {
        RequireDynamicContent = mRequireDynamicContent;
    }

    /// <summary>
    /// Passes RequireDynamicContent to the per-call instance; without it, the copy made by
    /// NewContextInstance would lose the flag and skip the setting check.
    /// </summary>
    public override CAttributeWebMethodAccess GetInstance()
    {
        return new CAttributeWebMethodOnlineModelAccess(RequireDynamicContent);
    }

    public override void Validate(MethodBase invocationMethod, object param)
    {
        base.Validate(invocationMethod, param);

        if (RequireDynamicContent)
        {
            if (!CModuleManager.OnlineModelSettings.ToggleDynamicContent)
            {
                ErrorMessage(invocationMethod, "Module settings requires 'ToggleDynamicContent' to be enabled; Module Settings for ID: " + 1004); 
            }
        }
    }
}
