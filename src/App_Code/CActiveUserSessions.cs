/*
 * Keeps one CSessionDetail per session ID so that every session of a user can be flagged and then
 * ended on that session's next validated request. SetItem records or refreshes the entry for a
 * session, RemoveItem drops it, and EndUserSessions marks each entry with a matching user ID as
 * dirty. ValidateSession asks IsSessionValid about the current request's session and calls
 * BasePage.EndSession when its entry is dirty. Dictionary access in these methods goes through one
 * static lock that is shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using Base.Business.Entities;
using Welravia.Web.Utils;

[Serializable]
public class CActiveUserSessions : Dictionary<string, CSessionDetail>
{
    /// <summary>
    /// Static, so the lock is taken across every instance, not just per dictionary.
    /// </summary>
    private static object m_lock = new object();

    public CActiveUserSessions()
        : base()
    { }

    public void RemoveItem(HttpSessionState session)
    {
        lock (m_lock)
        {
            if (session != null)
            {
                string key = session.SessionID;
                if (this.ContainsKey(key))
                {
                    this.Remove(key);
                }
            }
        }
    }

    public void SetItem(HttpSessionState session)
    {
        lock (m_lock)
        {
            if (session != null)
            {
                string key = session.SessionID;
                CSessionDetail item = null;
                if (this.ContainsKey(key))
                {
                    item = this[key];
                }
                if (item == null)
                {
                    item = new CSessionDetail();
                }
                item.CreatedOn = DateTime.Now;
                // Populate resets IsDirty to false, so calling SetItem on a flagged session clears
                // its flag.
                item.Populate(session);
                this[key] = item;
            }
        }
    }

    public void ValidateSession(HttpContext context)
    {
        if (context != null && context.Session != null)
        {
            string sessionId = context.Session.SessionID;
            // A session ID with no entry counts as valid, so untracked sessions are never ended
            // here.
            if (!IsSessionValid(sessionId))
            {
                // Any exception from ending the session is swallowed, so validation never fails
                // the request.
                try
                {
                    // end session here ...
                    BasePage.EndSession(context); 
                }
                catch (Exception)
                { }
            }
        }
    }

    public void EndUserSessions(int userID)
    {
        lock (m_lock)
        {
            CSessionDetail item = null;
            foreach (string key in this.Keys)
            {
                item = this[key];
                if (item.UserID == userID)
                {
                    // Entries are only flagged, not removed; changing a value object's field does
                    // not alter the dictionary, so the key enumeration stays valid.
                    item.IsDirty = true;
                }
            }
        }
    }

    public bool IsSessionValid(string id)
    {
        // Stays true unless an entry exists and is dirty; after a logged exception the session is
        // also reported valid.
        bool result = true; // valid by default ...

        try
        {
            lock (m_lock)
            {
                if (this.ContainsKey(id))
                {
                    CSessionDetail detail = this[id];
                    result = !detail.IsDirty;
                }
            }
        }
        catch (Exception ex)
        {
            CUtils.Log(ex, false);
        }
        return result;
    }
}
