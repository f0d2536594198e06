/*
 * Extends the ASP.NET session ID manager so that a newly added session cookie gets the configured
 * Secure flag and path.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Welravia.Web.Utils;

/// <summary>
/// Summary description for CSessionIDManager
/// </summary>
public class CSessionIDManager : SessionIDManager, ISessionIDManager
{
	public CSessionIDManager()
	{
	}
	#region ISessionIDManager Members

	/// <summary>
	/// Runs the base SaveSessionID first. Only when it reports an added cookie do the response's
	/// ASP.NET_SessionId cookie and, if present, the request's cookie get Secure from IsForceSSL
	/// and the configured path. A null CookiePath leaves the path as the base set it. Any exception
	/// here is logged and swallowed, so the session ID stays saved.
	/// </summary>
	void ISessionIDManager.SaveSessionID(System.Web.HttpContext context, string id, out bool redirected, out bool cookieAdded)
	{
		SaveSessionID(context, id, out redirected, out cookieAdded);
		if (cookieAdded)
		{
            try
            {
                string cookiePath = CAppManager.CookiePath;
                var cookie = context.Response.Cookies["ASP.NET_SessionId"];
                cookie.Secure = CAppManager.IsForceSSL;
                if (cookiePath != null) cookie.Path = cookiePath;

                cookie = context.Request.Cookies["ASP.NET_SessionId"];
                if (cookie != null)
                {
                    cookie.Secure = CAppManager.IsForceSSL;
                    if (cookiePath != null) cookie.Path = cookiePath;
                }
            }
            catch (Exception e)
            {
                CUtils.Log(e);
            }
            
		}
	}

	#endregion
}
