using Welravia.Library.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Utils
{
    /// <summary>
    /// Renders a textarea, a hidden input and an options script. Edited HTML comes back through the
    /// hidden input.
    /// </summary>
    public class CEditor : Control
    {
        /// <summary>
        /// Static, so it is shared by every instance. It is used when CSSClass is empty.
        /// </summary>
        public static string DefaultCSSClass = "";
        public string CSSClass = "";
        // convenient if we just want to pass in arbitrary attributes for scripting
        public Dictionary<string, string> CustomAttributes = new Dictionary<string, string>();

        #region Constructors

        public CEditor() : base()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Stays null until set, so Render can tell "never set" from empty and only then read the
        /// posted form.
        /// </summary>
        public string ContentHTML
        {
            get
            {
                object html = ViewState["ContentHTML"];
                if (html == null) return null;
                return CLibraryUtils.ForceString(html);
            }
            set
            {
                ViewState["ContentHTML"] = value;
            }
        }

        /// <summary>
        /// True when nothing is stored in ViewState yet.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                object enabled = ViewState["IsEnabled"];
                if (enabled == null) return true;
                return CLibraryUtils.ForceBool(enabled, true);
            }
            set
            {
                ViewState["IsEnabled"] = value;
            }
        }
        #endregion

        #region "Event Handlers"
        #endregion

        #region Methods

        /// <summary>
        /// For example, UniqueID ctl00$Main$Ed gives ctl00_Main_Ed.
        /// </summary>
        private string getControlID()
        {
            return this.UniqueID.Replace("$", "_");
        }

        /// <summary>
        /// For example, ctl00_Main_Ed_hidden. Render writes this name and GetContentHTML reads it,
        /// so both must match.
        /// </summary>
        private string getHiddenFieldID()
        {
            return string.Format("{0}_hidden", this.getControlID());
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // A hidden control writes nothing, not even the options script.
            if (this.Visible)
            {
                // core textarea tags and attributes
                HtmlTextWriter t = writer;

                string editorId = this.getControlID();
                t.WriteBeginTag("textarea");
                t.WriteAttribute("id", editorId);
                // The name uses _X_, so it differs from the id. For example, ctl00$Main$Ed gives
                // ctl00_X_Main_X_Ed.
                t.WriteAttribute("name", this.UniqueID.Replace("$", "_X_"));
                if (!this.IsEnabled) t.WriteAttribute("disabled", "disabled");
                String cssClass = CLibraryUtils.ForceString(CSSClass, DefaultCSSClass);
                cssClass = (cssClass == "") ? DefaultCSSClass : CSSClass;
                if (cssClass != "") t.WriteAttribute("class", cssClass);
                if (CustomAttributes != null && CustomAttributes.Any())
                {
                    foreach (string k in CustomAttributes.Keys)
                    {
                        t.WriteAttribute(k, CustomAttributes[k]);
                    }
                }
                t.Write(">");    // (terminate the textarea tag)

                // render any content inside the textarea
                // we cache the content in the ViewState so we can fetch it later from the CKEditor
                if (this.ContentHTML == null) this.ContentHTML = this.GetContentHTML();
                // Encoded so the stored HTML appears as textarea text rather than as markup.
                t.Write(HttpUtility.HtmlEncode(this.ContentHTML));

                t.WriteEndTag("textarea");

                // store the hidden field needed for CKEditor to use when posting back
                // (we have to do this because AUI and ASP.Net UniqueIDs are incompatible)
                t.Write(string.Format("<input type='hidden' id='{0}' name='{0}' />", this.getHiddenFieldID()));

                // add the client-side javascript with the editor override options
                {
                    string filebrowserUploadUrl = "#";
                    string filebrowserImageUploadUrl = "#";

                    t.Write("<script type=\"text/javascript\" language=\"javascript\">" +
                        "var EDITOR_OVERRIDE_OPTIONS = { filebrowserUploadUrl: '" + filebrowserUploadUrl +
                        "', filebrowserImageUploadUrl: '" + filebrowserImageUploadUrl +
                        "'} </script>");
                }
            }
        }

        /// <summary>
        /// Gets the ContentHTML value from the request form
        /// </summary>
        public string GetContentHTML()
        {
            // Starts from the current value, which is returned when the field is absent or reading
            // it fails.
            string html = this.ContentHTML;
            string hiddenId = this.getHiddenFieldID();
            try
            {
                System.Web.HttpRequest Request = System.Web.HttpContext.Current.Request;
                // A request without the hidden field keeps the current value.
                if (Request.Form[hiddenId] != null)
                {
                    // update ContentHTML with the editor's HTML posted in the hidden field
                    html = HttpUtility.UrlDecode(System.Web.HttpContext.Current.Request.Form[hiddenId]).Trim();
                }
            }
            catch (Exception)
            {
                // ignore errors
            }
            return html;
        }
        #endregion
    }
}
