/*
 * Records a web session's ID, authenticated user ID, username, creation time and a dirty flag used
 * to end it later. Populate first resets every field except CreatedOn and then reads from the
 * session; a failure while reading is swallowed and keeps whatever was read before it.
 */
using System;
using System.Web.SessionState;
using Base.Business.Entities;
using Base.Business.Entities.Generated;
using Welravia.Library.Utils;

[Serializable]
public class CSessionDetail
{
    public string SessionID { get; set; }
    public int UserID { get; set; }
    public string Username { get; set; }
    public DateTime CreatedOn { get; set; }
    public bool IsDirty { get; set; }

    public CSessionDetail()
    {
        CreatedOn = DateTime.Now;
        Populate(null);
    }
    public CSessionDetail(HttpSessionState session)
    {
        CreatedOn = DateTime.Now;
        Populate(session);
    }

    public void Populate(HttpSessionState session)
    {
        SessionID = "";
        UserID = 0;
        Username = "";
        IsDirty = false;

        if (session != null)
        {
            try
            {
                SessionID = session.SessionID;
                // A missing or non-numeric AuthUserID becomes 0, and the username is filled only
                // when "user" holds a CEUser.
                UserID = CLibraryUtils.ForceInt(session["AuthUserID"], 0);
                CEUser user = session["user"] as CEUser;
                Username = user != null ? user.Username : "";
            }
            catch (Exception)
            { }
        }
    }
}
