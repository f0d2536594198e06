/*
 * Gives derived user controls a Page property typed as BasePage by casting the underlying page.
 */
using Welravia.Web.Base;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public class BaseUserControl : CBaseUserControl
{
    public BasePage Page
    {
        get
        {
            return (BasePage)base.Page;
        }
    }

    public BaseUserControl() { }
}
