/*
 * Renders a clickable link as an ASP.NET server control: an anchor around optional text and an
 * image, or the bare text and image when the link is disabled. When no Href is set, the href runs
 * the page's postback script. On the return trip the page calls RaisePostBackEvent, which wraps
 * the argument in CommandEventArgs and raises Click through OnClick. ImageSrc and Visible live in
 * ViewState and so survive postbacks; every other setting is a plain field or property that must
 * be set again on each request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welravia.Library.Utils;

namespace Utils
{
    /// <summary>
    /// class for a link used in the Web-based Front-End
    /// </summary>
    public class CLink : System.Web.UI.Control,
                         System.Web.UI.IPostBackEventHandler
    {
        /// <summary>
        /// the target URL of the link
        /// </summary>
        public string Href { get; set; }

        /// <summary>
        /// event that is triggered when clicked
        /// </summary>
        public event System.EventHandler Click;

        /// <summary>
        /// Determine if the link is prompted by certain javascript confirmation
        /// </summary>
        public bool IsConfirm;

        /// <summary>
        /// the confirmation message
        /// </summary>
        public string ConfirmMsg;

        /// <summary>
        /// the width of the image, in pixels
        /// </summary>
        public string ImageWidth = "";

        /// <summary>
        /// The height of the image, in pixels
        /// </summary>
        public string ImageHeight = "";

        /// <summary>
        /// gets/sets the image src
        /// </summary>
        public string ImageSrc
        {
            get
            {
                // A missing "SRC" entry yields the empty string, so the ImageSrc.Length checks in
                // Render never see null.
                object m_val = ViewState["SRC"];
                if (m_val == null)
                {
                    return String.Empty;
                }
                else
                {
                    return CLibraryUtils.ForceString(m_val);
                }
            }
            set
            {
                ViewState["SRC"] = value;
            }
        }

        public bool IsActive = true;

        public bool IsEnabled = true;

        public string Title = "";

        public string Target = "";

        public string Name = "";

        public string Text = "";

        public bool TextBeforeImage = true;

        public string OnclickJS = "";

        public string CommandArgument = "";

        public string ImgVAlign = "bottom";

        public string CSSClass = "";

        public Dictionary<string, string> CustomAttributes = new Dictionary<string, string>();

        public override bool Visible
        {
            get
            {
                object visible = ViewState["Visible"];

                // With no stored entry the control counts as visible; a stored value is converted
                // by ForceBool, with false passed as its fallback.
                return visible == null ? true : CLibraryUtils.ForceBool(visible, false);
            }
            set
            {
                ViewState["Visible"] = value;
            }
        }

        /// <summary>
        /// triggered upon a click on the link
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnClick(CommandEventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }

        #region IPostBackEventHandler Members

        /// <summary>
        /// raises the click event when the link posts back
        /// </summary>
        /// <param name="eventArgument"></param>
        public void RaisePostBackEvent(string eventArgument)
        {
            // The command name is always "action". The argument is whatever the postback script
            // carried: CommandArgument if it was set when the link was rendered, otherwise the
            // empty string.
            CommandEventArgs e = new CommandEventArgs("action", eventArgument);
            OnClick(e);
        }

        #endregion

        /// <summary>
        /// the Escape title encodes messages to encode special characters
        /// </summary>
        /// <returns></returns>
        private string GetEscapedTitle()
        {
            // Title and alt are written by hand inside single quotes, so each single quote becomes
            // &#39; to keep the attribute from ending early; for example, "it's here" becomes
            // "it&#39;s here".
            return this.Title.Replace("'", "&#39;").Replace("\"", "\"");
        }

        #region ASP Framework Overrides

        public CLink()
        {
            Href = "";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string mouseOverImageSrc = null;

            if (Visible)
            {
                HtmlTextWriter output = writer;

                if (IsEnabled)
                {
                    output.WriteBeginTag("a");

                    // Each "$" in UniqueID is replaced for client use; for example,
                    // ctl00$Main$lnkSave gives the id ctl00_Main_lnkSave and the name
                    // ctl00_X_Main_X_lnkSave.
                    output.WriteAttribute("id", this.UniqueID.Replace("$", "_"));

                    output.WriteAttribute("name", this.UniqueID.Replace("$", "_X_"));

                    // custom attributes
                    if (CustomAttributes != null && CustomAttributes.Any())
                        foreach (var key in CustomAttributes.Keys)
                        {
                            output.WriteAttribute(key, CustomAttributes[key] );
                        }

                    // OnclickJS is written here only when no confirmation applies; in the confirm
                    // case the block below writes one combined onclick, so the tag never gets two
                    // onclick attributes.
                    if (OnclickJS.Length > 0 && !(IsConfirm && !String.IsNullOrEmpty(ConfirmMsg)))
                        output.WriteAttribute("onclick", OnclickJS);

                    output.WriteAttribute("class", this.CSSClass);

                    // An empty Href posts back to this control. With CommandArgument "42", the
                    // postback reference carries "42", which reaches RaisePostBackEvent as
                    // eventArgument.
                    if (String.IsNullOrEmpty(Href))
                    {
                        if (String.IsNullOrEmpty(CommandArgument))
                            output.WriteAttribute("href", "javascript:" + Page.ClientScript.GetPostBackEventReference(this, ""));
                        else
                            output.WriteAttribute("href", "javascript:" + Page.ClientScript.GetPostBackEventReference(this, CommandArgument));
                    }
                    else
                    {
                        // WriteAttribute places the value inside double quotes, so turning the
                        // double quotes in Href into single ones keeps the attribute intact.
                        output.WriteAttribute("href", Href.Replace("\"", "'"));
                    }

                    if (IsConfirm && !String.IsNullOrEmpty(ConfirmMsg))
                    {
                        // With ConfirmMsg "Delete?" and OnclickJS "save();", the result is if
                        // (!confirm('Delete?')) return false; save(); so the custom script runs
                        // only after OK. Without OnclickJS, the confirm result alone decides
                        // whether the link is followed.
                        if (OnclickJS.Length > 0)
                            output.WriteAttribute("onclick", "if (!confirm('" + Welravia.Web.Utils.CUtils.JSEncode(ConfirmMsg) + "')) return false; " + OnclickJS);
                        else
                            output.WriteAttribute("onclick", "return confirm('" + Welravia.Web.Utils.CUtils.JSEncode(ConfirmMsg) + "')");
                    }

                    // The hover handlers call the client functions actNew and inactNew with the
                    // JS-encoded Title, and are added only for an active link that has an image.
                    if (ImageSrc.Length > 0 && IsActive)
                    {
                        output.WriteAttribute("onmouseover", "actNew(this, '" + Welravia.Web.Utils.CUtils.JSEncode(Title) + "');return true;");
                        output.WriteAttribute("onmouseout", "inactNew(this);return true;");
                    }
                    if (!String.IsNullOrEmpty(Target))
                        output.WriteAttribute("target", Target);

                    output.Write(" title='" + GetEscapedTitle() + "' ");
                    output.Write(">");
                }

                {
                    // This block runs whether or not the link is enabled, so a disabled link still
                    // shows its image and text, just without an anchor around them.
                    if (ImageSrc.Length > 0)
                    {
                        if (TextBeforeImage & (Text.Length > 0))
                        {
                            // Text is written without encoding here and in the spans below, so any
                            // markup it holds reaches the page as HTML.
                            output.Write(Text);
                        }

                        output.WriteBeginTag("img");
                        if (IsActive)
                        {
                            output.WriteAttribute("src", ImageSrc);
                        }
                        else
                        {
                            // An inactive image swaps in its over variant: "btn_up.gif" becomes
                            // "btn_over.gif" and "btn-up.jpg" becomes "btn-over.jpg". Names
                            // without those exact endings, such as .png files, pass through
                            // unchanged.
                            if (ImageSrc.IndexOf("-up.") == -1)
                                mouseOverImageSrc = ImageSrc.Replace("_up.jpg", "_over.jpg").Replace("_up.gif", "_over.gif");
                            else
                                mouseOverImageSrc = ImageSrc.Replace("-up.jpg", "-over.jpg").Replace("-up.gif", "-over.gif");

                            output.WriteAttribute("src", mouseOverImageSrc);
                        }
                        output.WriteAttribute("border", "0");
                        output.Write(" alt='" + GetEscapedTitle() + "' ");

                        // ImageWidth "16" and ImageHeight "20" give "width: 16px; height: 20px;".
                        // Height alone gives " height: 20px;", and when both are empty no style
                        // attribute is written.
                        string styleVal = "";
                        if (!String.IsNullOrEmpty(ImageWidth))
                            styleVal = "width: " + ImageWidth + "px;";
                        if (!String.IsNullOrEmpty(ImageHeight))
                            styleVal = styleVal + " height: " + ImageHeight + "px;";
                        if (styleVal.Length > 0)
                        {
                            output.WriteAttribute("style", styleVal);
                        }

                        output.Write("/>");

                        if (!TextBeforeImage & (Text.Length > 0))
                        {
                            output.Write("<span>" + Text + "</span>");
                        }
                    }
                    else
                    {
                        // no Image found, show the text only
                        output.Write("<span>" + this.Text + "</span>");
                    }

                    // The anchor is closed only when it was opened above, which also depends on
                    // IsEnabled.
                    if (IsEnabled)
                        output.WriteEndTag("a");
                }
            }
        }

        #endregion

    }

}
