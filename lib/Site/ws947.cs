using System.Text;
using Welravia.Web.Utils;

/// <summary>
/// ws947: the email sign-off shared by the service's notification emails.
/// </summary>
public partial class ws947
{
    /// <summary>
    /// Returns the closing lines of an application email ("From, {AppName} Team" and the contact-us address),
    /// HTML-encoded with a mailto link when isHTML.
    /// </summary>
    private string getEmailSignoffText(bool isHTML = true)
    {
        StringBuilder sbText = new StringBuilder();
        sbText.AppendLine("");
        sbText.AppendLine("From,");
        sbText.AppendLine(string.Format("{0} Team", CAppManager.AppName));
        sbText.AppendLine("");
        sbText.AppendLine("Please feel free to forward any questions or comments to TOKEN_CONTACT_US_EMAIL");

        string retVal = sbText.ToString();
        string contactEmail = CAppManager.ContactUsEmail;
        if (isHTML)
        {
            retVal = CUtils.HtmlEncode(retVal, true, false);
            contactEmail = string.Format("<a href='mailto:{0}'>{0}</a>", CUtils.HtmlEncode(contactEmail));
        }

        return retVal.Replace("TOKEN_CONTACT_US_EMAIL", contactEmail);
    }
}
