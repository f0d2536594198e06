/*
 * Carries the outcome of a login between requests in a cookie. PersistAuthCookie turns the object
 * into JSON, encrypts it with CUtils.Encrypt and writes it under COOKIE_NAME with a 30-minute
 * expiry. LoadFromCookie reverses those steps, and ExpireAuthCookie removes the cookie.
 * CanOverwriteResultType tells callers whether the stored ResultType may be replaced by a new
 * outcome.
 */
using System;
using System.Linq;
using System.Web;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Welravia.Library.Utils;
using Welravia.Web.Utils;

/// <summary>
/// Cookie state that identifies the results of a Login action (LoginSSPI or AssertionUser (ACS))
/// </summary>
[DataContract]
public class CLoginActionResult
{
    public const string COOKIE_NAME = "_AUTH_ACTION_STATE";

    [DataMember]
    public enCLoginActionResultType ResultType
    {
        get;
        set;
    }

    [DataMember]
    public CEUser CurrentUser
    {
        get;
        set;
    }

    /// <summary>
    /// Left out of the data contract, so a serializer that honours the contract keeps it out of the
    /// cookie JSON and it comes back null after LoadFromCookie.
    /// </summary>
    [IgnoreDataMember]
    public object Identity
    {
        get;
        set;
    }

    /// <summary>
    /// JSON serialized string that identifies additional parameters to Login action.
    /// Depending upon the action, will encapsulate.
    /// </Summary>
    [DataMember]
    public string ParamSerializedJSON
    {
        get;
        set;
    }

    public CLoginActionResult()
    {
        this.ResultType = enCLoginActionResultType.None;
        this.CurrentUser = null;
        this.Identity = null;
        this.ParamSerializedJSON = null;
    }

    /// <summary>
    /// Only None, Failed and AccountLocked may be replaced. Any other recorded result type returns
    /// false, and callers should keep it.
    /// </summary>
    public bool CanOverwriteResultType()
    {
        bool mResult = true;
        switch (this.ResultType)
        {
            case enCLoginActionResultType.None:
            case enCLoginActionResultType.Failed:
            case enCLoginActionResultType.AccountLocked:
                mResult = true;
                break;
            default:
                mResult = false;
                break;
        }
        return mResult;
    }
    
    public static CLoginActionResult LoadFromCookie()
    {
        // Returns null when the cookie is absent or empty, or when decrypting or deserializing
        // throws. The exception is logged and not rethrown, so callers must handle null.
        CLoginActionResult _result = null;

        try
        {
            if (HttpContext.Current.Request.Cookies[COOKIE_NAME] != null)
            {
                string cookieValue = CLibraryUtils.ForceString(HttpContext.Current.Request.Cookies[COOKIE_NAME].Value);
                if (cookieValue != "")
                {
                    cookieValue = CUtils.Decrypt(cookieValue);
                    _result = CEntitiesRenderer.DeserializeJSON<CLoginActionResult>(cookieValue);
                }
            }
        }
        catch (Exception exc)
        {
            CUtils.Log(exc);
        }

        return _result;
    }

    public void PersistAuthCookie()
    {
        HttpCookie _cookie = HttpContext.Current.Response.Cookies[COOKIE_NAME];
        if (_cookie == null)
        {
            _cookie = new HttpCookie(COOKIE_NAME);
        }

        // Serialize and then encrypt, the reverse of the decrypt-then-deserialize order in
        // LoadFromCookie. The two orders must stay matched or loading fails and returns null.
        _cookie.Value = CUtils.Encrypt(CEntitiesRenderer.SerializeJSON(this));

        // Set the expire to 30 minutes from now for automatic session-like expiration
        _cookie.Expires = DateTime.UtcNow.AddMinutes(30);

        // Set the cookie
        BasePage.SetCookie(_cookie, HttpContext.Current.Response);
    }

    public static void ExpireAuthCookie()
    {
        BasePage.ExpireCookie(HttpContext.Current.Response.Cookies[COOKIE_NAME]);
    }
}
