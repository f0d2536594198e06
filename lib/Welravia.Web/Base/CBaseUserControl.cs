using System.Web.UI;

namespace Welravia.Web.Base
{
    /// <summary>
    /// Base of the platform's user controls.
    /// </summary>
    public class CBaseUserControl : UserControl
    {
    }
}
