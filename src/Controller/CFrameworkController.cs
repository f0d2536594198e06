/*
 * Exposes a web method that writes the Username, Password, RememberMe and KeepMeLoggedIn cookies,
 * taking the credentials from the application cookie detail service.
 */
using System.Collections.Generic;
using System.Web.Services;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using System.Web;

namespace Controller
{
  public class CFrameworkController : CControllerBase
  {
    public CFrameworkController() {}
    
    [WebMethod(EnableSession = false)]
    public void SetSessionCookies(bool RememberMe = false, bool KeepMeLoggedIn = false)
    {
      wsGlobal gService = new wsGlobal();
      // With neither flag set, the cookies become session cookies and carry an empty detail, since
      // the service is asked only when a flag is set.
      bool isSessionCookie = (!RememberMe && !KeepMeLoggedIn);
      CApplicationCookieDetail detail = (RememberMe || KeepMeLoggedIn) ? gService.GetAppCookieDetail(true) : null;

      Dictionary<string, string> collCookies = new Dictionary<string, string>();
      if(null == detail) detail = new CApplicationCookieDetail();

      collCookies.Add("Username", detail.Username);
      collCookies.Add("Password", detail.Password);
      collCookies.Add("RememberMe", (RememberMe ? 1 : 0).ToString());
      collCookies.Add("KeepMeLoggedIn", (KeepMeLoggedIn ? 1 : 0).ToString());

      string sValue;
      foreach (string key in collCookies.Keys)
      {
        sValue = collCookies[key];
        // Only non-empty credentials are URL-encoded; the flags are written as 1 or 0.
        if ((key == "Username" || key == "Password") && CLibraryUtils.ForceString(sValue) != "")
        {
          sValue = CUtils.URLEncode(sValue);
        }
        var cookie = BasePage.GetCookie(key, true, HttpContext.Current.Request, HttpContext.Current.Response);
        BasePage.ConfigureCookie(cookie, sValue, isSessionCookie, true);
        BasePage.SetCookie(cookie, HttpContext.Current.Response);
      }
    }

  }

}
