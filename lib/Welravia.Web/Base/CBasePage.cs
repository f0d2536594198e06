using System.Web.UI;
using Welravia.Web.Utils;

namespace Welravia.Web.Base
{
    /// <summary>
    /// Base of the platform's pages: the page title and which login checks the page makes.
    /// </summary>
    public class CBasePage : Page
    {
        /// <summary>Title of the page (the site adds the application name).</summary>
        public string PageTitle { get; set; }

        /// <summary>True when the page requires a logged-in user.</summary>
        public bool CheckUser { get; set; }

        /// <summary>True when a user who must change the password is sent to the profile page.</summary>
        public bool CheckPasswordExpiry { get; set; }

        /// <summary>Shows a message (HTML) at the top of the page's form.</summary>
        public void AddMessage(string message, cPageMessageType messageType)
        {
            Control container = (this.Form != null) ? (Control)this.Form : this;
            container.Controls.AddAt(0, new LiteralControl(string.Format("<div class=\"page-message page-message-{0}\">{1}</div>",
                messageType.ToString().ToLowerInvariant(), message)));
        }
    }
}
