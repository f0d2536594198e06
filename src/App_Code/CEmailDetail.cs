/*
 * Holds one outgoing email (recipients, sender, subject, body, attachments and HTML flag) plus a
 * token collection for filling placeholders in the body. Callers add tokens with AddToken and call
 * ReplaceMessageTokens to substitute them into Body. They then call one of the Send methods, which
 * pass the current fields to CUtils as they stand.
 */
using Welravia.Web.Utils;
using Welravia.Library.Utils;
using System.Net.Mail;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;


public class CEmailDetail
{
    private NameValueCollection m_tokens;

    public string Subject { get; set; }
    public string ToEmail { get; set; }
    public string[] ToEmailList { get; set; }
    public string FromEmail { get; set; }
    public string Body { get; set; }
    public List<Attachment> Attachments { get; set; }
    public bool IsBodyHTML { get; set; }

    /// <summary>
    /// Created on first read so AddToken and ReplaceMessageTokens never see null; setting null
    /// makes the next read start a fresh empty collection.
    /// </summary>
    public NameValueCollection Tokens
    {
        get
        {
            if (m_tokens == null)
            {
                m_tokens = new NameValueCollection();
            }

            return m_tokens;
        }

        set
        {
            m_tokens = value;
        }
    }

    public CEmailDetail()
    {
        this.ToEmail = "";
        this.ToEmailList = new string[0];
        this.FromEmail = "";
        this.Subject = "";
        this.Body = "";
        this.IsBodyHTML = true;
        this.Attachments = new List<Attachment>();
    }

    public CEmailDetail(string mToEmail, string mSubject, string mBody)
    {
        this.ToEmail = mToEmail;
        this.ToEmailList = new string[0];
        this.FromEmail = "";
        this.Subject = mSubject;
        this.Body = mBody;
        this.IsBodyHTML = true;
        this.Attachments = new List<Attachment>();
    }

    public CEmailDetail(string[] mToEmailList, string mSubject, string mBody)
    {
        this.ToEmail = "";
        this.ToEmailList = mToEmailList;
        this.FromEmail = "";
        this.Subject = mSubject;
        this.Body = mBody;
        this.IsBodyHTML = true;
        this.Attachments = new List<Attachment>();

        // A null list becomes empty so the Send methods fall back to ToEmail.
        if (this.ToEmailList == null)
        {
            this.ToEmailList = new string[0];
        }
    }

    public string ReplaceMessageTokens(bool IsUpdateMessage = true)
    {
        string newMessage = CLibraryUtils.ForceString(Body);

        // Removing and re-adding the font style entry moves it to the end of the collection's
        // order. Remove comes first because Add on an existing key would append a second value. If
        // the key was absent, the indexer returns null and a null-valued entry is added.
        string FontStyleStr = Tokens["%%FONT_STYLE%%"];
        Tokens.Remove("%%FONT_STYLE%%");
        Tokens.Add("%%FONT_STYLE%%", FontStyleStr);

        newMessage = CUtils.ReplaceToks(newMessage, Tokens);
        // With IsUpdateMessage false the substituted text is only returned, and Body keeps its
        // placeholders.
        if (IsUpdateMessage)
        {
            Body = newMessage;
        }

        return newMessage;
    }

    public void AddToken(string key, string val, bool IsEncodeHTML = false)
    {
        // The indexer replaces any earlier value for the key, so adding the same key twice keeps
        // only the last value.
        Tokens[key] = (IsEncodeHTML) ? CUtils.HtmlEncode(val) : val;
    }

    public void SendApplicationEmail()
    {
        // A non-empty ToEmailList wins; ToEmail is used only when the list is null or empty.
        if (ToEmailList != null && ToEmailList.Any())
        {
            CUtils.SendApplicationEmail(ToEmailList, Subject, Body, IsBodyHTML, Attachments);
        }
        else
        {
            CUtils.SendApplicationEmail(ToEmail, Subject, Body, IsBodyHTML, Attachments);
        }    
    }

    public void SendAdminEmail()
    {
        // Uses ToEmail only; ToEmailList is ignored here.
        CUtils.SendApplicationAdminEmail(ToEmail, Subject, Body, IsBodyHTML, Attachments);
    }

    public void SendCustomEmail()
    {
        if (ToEmailList != null && ToEmailList.Any())
        {
            CUtils.SendCustomEmail(ToEmailList, FromEmail, null, null, null, Subject, Body, IsBodyHTML, Attachments);
        }
        else
        {
            CUtils.SendCustomEmail(ToEmail, FromEmail, null, null, null, Subject, Body, IsBodyHTML, Attachments);
        }
    }
}
