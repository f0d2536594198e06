/*
 * Adds project rules to the base user handler. A known user may log in only when the last recorded
 * activity falls inside the activation window and the user detail is approved, and each check
 * reloads that detail. The request-access email list joins the base addresses with addresses taken
 * from project user details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Project948.Service.Client;
using Project948.Business.Entities;
using Base.Service.Client;
using Base.Business.Entities;

/// <summary>
/// Summary description for CUserHandler948
/// </summary>
public class CUserHandler948 : CUserHandler
{
    public CUserHandler948()
    {}

    public override List<String> GetRequestAccessEmails()
    {

        // The arguments (0, 1) are passed as they stand; base addresses come first in the result,
        // then one address per returned detail, and duplicates are kept.
        CEUserDetail948s userDetails = CSCUserDetail948.Instance().GetByForeignKey(0, 1);
        List<String> emails = new List<String>();

        emails.AddRange(base.GetRequestAccessEmails());
        emails.AddRange(userDetails.Select(o => o.UserEmail));

        return emails;
    }

    public override bool ProcessLogin(ref CLoginActionResult result, CEUser item)
    {
        bool succcess = false;

        // A known user goes through both project checks before the base login, while a null item
        // or UserID 0 goes straight to the base.
        if (item != null && item.UserID != 0)
        {
            // IsUserAccountActivation runs first and may save a fresh LastActivated time even when
            // the approval check that follows fails; if either check fails, base.ProcessLogin is
            // skipped and false is returned.
            if (!IsUserAccountActivation(item.UserID))
            {
                if (IsUserApproved(item.UserID))
                {
                    succcess = base.ProcessLogin(ref result, item);
                }
            }
        }
        else
        {
            succcess = base.ProcessLogin(ref result, item);
        }

        return succcess;
    }

    public bool IsUserApproved(int UserID)
    {
        bool IsApproved = false;
        CEUserDetail948 userDetail = null;

        if (UserID != 0)
        {
            userDetail = CSCUserDetail948.Instance().GetByPrimaryKey(UserID);
            // A missing detail row counts as not approved.
            return userDetail != null && userDetail.IsApproved;
        }
        return IsApproved;
    }

    public bool IsUserAccountActivation(int UserID)
    { 
         
        bool Result = false;
        DateTime? dtLastActivated = null;
        CEUserDetail948 userDetail = null;

        if (UserID != 0)
        {
            userDetail = CSCUserDetail948.Instance().GetByPrimaryKey(UserID);

            if (userDetail != null && userDetail.UserID != 0)
            {
                dtLastActivated = userDetail.LastActivated;
            }
        }

        // No stored timestamp, meaning no detail row or an unset LastActivated, is treated as
        // first activity: the time is set to now and saved, the row is created if needed, and
        // false is returned.
        if (dtLastActivated == null || !dtLastActivated.HasValue)
        {
            Result = false;

            if (userDetail == null)
            {
                userDetail = new CEUserDetail948();
                userDetail.UserID = UserID;
            }

            userDetail.LastActivated = DateTime.Now;

            CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetail, "save - userDetail");
        }
        else
        {
            // Example: a last activity 100 days ago gives 100 >= 90, so the result is true and
            // nothing is saved; 30 days ago gives false, and the timestamp is reset to now, which
            // restarts the window.
            Result = (DateTime.Now - dtLastActivated.Value).TotalDays >= CProjectHandler948.ACCOUNT_ACTIVATION_NUM_DAYS;

            if (!Result)
            {
                userDetail.LastActivated = DateTime.Now;
                CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetail, "save - userDetail");
            }
        }

        return Result;
    }
}
