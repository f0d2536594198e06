/*
 * Represents a signed-in user built from the claims of a ClaimsIdentity, reading the
 * name-identifier claim plus claims named "Firstname", "Lastname" and "Email". IsValid checks that
 * all four values are present, and ToHTML renders them as HTML-encoded label/value lines for
 * display.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Claims;

public class CSamlUser
{
    public string GlobalID { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }

    public CSamlUser()
    {
        Init();
    }

    /// <summary>
    /// A missing identity or claim yields null from GetClaimValue. GlobalID stores that null as is,
    /// while the other three values pass through ForceString before being trimmed.
    /// </summary>
    public CSamlUser(ClaimsIdentity identity)
    {
        Init();

        GlobalID = GetClaimValue(identity, ClaimTypes.NameIdentifier);
        FirstName = Welravia.Library.Utils.CLibraryUtils.ForceString(GetClaimValue(identity, "Firstname")).Trim();
        LastName = Welravia.Library.Utils.CLibraryUtils.ForceString(GetClaimValue(identity, "Lastname")).Trim();
        Email = Welravia.Library.Utils.CLibraryUtils.ForceString(GetClaimValue(identity, "Email")).Trim();
    }

    /// <summary>
    /// The user is valid only when GlobalID is non-empty and each of the other three values is
    /// non-empty after ForceString. Whitespace-only input is already emptied by the constructor's
    /// Trim.
    /// </summary>
    public bool IsValid
    {
        get
        {
            bool ret = GlobalID != null && !string.IsNullOrEmpty(GlobalID);
            if (ret)
            {
                var items = new[] { FirstName, LastName, Email };
                foreach (var item in items)
                {
                    if (Welravia.Library.Utils.CLibraryUtils.ForceString(item) == "")
                    {
                        ret = false;
                        break;
                    }
                }
            }

            return ret;
        }
    }

    /// <summary>
    /// Called first by both constructors, so every property starts as an empty string before any
    /// claims are applied.
    /// </summary>
    protected virtual void Init()
    {
        GlobalID = "";
        FirstName = "";
        LastName = "";
        Email = "";
    }

    /// <summary>
    /// Reads the current HTTP request's user. A missing user, or an identity that is not a
    /// ClaimsIdentity, makes the result null.
    /// </summary>
    public string GetClaimValue(string search)
    {

        var identity = System.Web.HttpContext.Current.User == null ? null : System.Web.HttpContext.Current.User.Identity as ClaimsIdentity;
        return GetClaimValue(identity, search);
    }

    /// <summary>
    /// FindFirst returns only the first claim of the given type. Any later duplicates are ignored.
    /// </summary>
    protected string GetClaimValue(ClaimsIdentity identity, string search)
    {
        string ret = null;
        if (identity != null)
        {
            var claim = identity.FindFirst(search);
            if (claim != null)
            {
                ret = claim.Value;
            }
        }

        return ret;
    }

    /// <summary>
    /// Each label and value is HTML-encoded. Each AppendLine newline is then replaced with a
    /// line-break tag, giving one HTML line per entry.
    /// </summary>
    public string ToHTML()
    {
        var d = new Dictionary<string, string>();
        var sb = new StringBuilder();

        d.Add("ID", GlobalID);
        d.Add("First Name", FirstName);
        d.Add("Last Name", LastName);
        d.Add("E-mail", Email);
        d.Add("Is Valid?", (IsValid ? "Yes" : "No"));
        foreach (string itemKey in d.Keys)
        {
            sb.AppendLine(string.Format("<span style='color: #666666; font-weight: 600;'>{0}</span>: {1}", Welravia.Web.Utils.CUtils.HtmlEncode(itemKey), Welravia.Web.Utils.CUtils.HtmlEncode(d[itemKey])));
        }

        return sb.ToString().Replace(Environment.NewLine, "<br />");
    }
}
