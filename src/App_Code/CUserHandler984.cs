/*
 * User handler for this project that extends CUserHandler with two rules. The request-access
 * recipients are the base list plus users whose detail record is flagged to receive requests.
 * Login is refused for a known user once 90 or more days have passed since the recorded activation
 * date. The first check for a user with no activation date records the current time and saves it.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Welravia.Web.Utils;

using Welravia.Library.Utils;

using Project1024.Business.Entities;
using Project1024.Service.Client;

using Base.Business.Entities;
using Base.Service.Client;

using Project984.Business.Entities;
using Project984.Service.Client;

#endregion

/// <summary>
/// Defines the <see cref="CUserHandler984" />
/// </summary>
public class CUserHandler984 : CUserHandler
{

    /// <summary>
    /// Initializes a new instance of the <see cref="CUserHandler984"/> class.
    /// </summary>
    public CUserHandler984() : base()
    {

    }

    /// <summary>
    /// The GetRequestAccessEmails
    /// </summary>
    /// <returns>The <see cref="List{string}"/></returns>
    public override List<string> GetRequestAccessEmails()
    {
        // Loads every user detail and every user, then matches them by UserID in a nested loop.
        // The base addresses come first, and no duplicates are removed, so an address already in
        // the base list can appear twice.
        CEUserDetail984s listUserDetail = CSCUserDetail984.Instance().GetAll();
        CEUserDetail984s listValidUserDetail = new CEUserDetail984s();
        listValidUserDetail.AddRange(listUserDetail.Where(o => o.IsReceiveRequests));

        CEUsers listUser = CSCUser.Instance().GetAll();

        List<string> listEmail = new List<string>();

        listEmail.AddRange(base.GetRequestAccessEmails());

        foreach (CEUser item in listUser)
        {
            foreach (CEUserDetail984 item2 in listValidUserDetail)
            {
                if (item.UserID == item2.UserID)
                {
                    listEmail.Add(item.Email);
                }
            }
        }

        return listEmail;
    }

    /// <summary>
    /// The ProcessLogin
    /// </summary>
    /// <param name="result">The result<see cref="CLoginActionResult"/></param>
    /// <param name="item">The item<see cref="CEUser"/></param>
    /// <returns>The <see cref="bool"/></returns>
    public override bool ProcessLogin(ref CLoginActionResult result, CEUser item)
    {
        // A known user (non-null, non-zero UserID) reaches the base login only while the
        // activation check is false. Otherwise false is returned and result is left as passed in.
        // A null user or one with UserID 0 goes straight to the base.
        bool blnResult = false;
        if ((item != null) && (item.UserID != 0))
        {

            if (!IsUserAccountActivation(item.UserID))
            {
                blnResult = base.ProcessLogin(ref result, item);
            }
        }
        else
        {
            blnResult = base.ProcessLogin(ref result, item);
        }
        return blnResult;
    }

    /// <summary>
    /// The IsUserAccountActivation
    /// </summary>
    /// <param name="UserID">The UserID<see cref="int"/></param>
    /// <returns>The <see cref="bool"/></returns>
    public bool IsUserAccountActivation(int UserID)
    {
        // Returns true when the stored LastActivated is at least ACCOUNT_ACTIVATION_NUM_DAYS old.
        // For example, a date 100 days ago gives 100 >= 90, which is true and blocks login, while
        // 89.5 days gives false.
        bool result = false;
        DateTime? LastActivated;

        LastActivated = new DateTime?();
        CEUserDetail984 item = null;
        if (UserID != 0)
        {
            item = CSCUserDetail984.Instance().GetByPrimaryKey(UserID);
            if (item != null && item.UserID != 0)
            {
                LastActivated = item.LastActivated;
            }
        }

        // If there is no record or no date, the current time is saved as LastActivated and false
        // is returned, so the 90-day count starts at this first check.
        if ((LastActivated == null) || (LastActivated.HasValue == false))
        {

            result = false;
            if (item == null)
            {
                item = new CEUserDetail984();
            } // End if(CEUserDetail984); 
            item.LastActivated = DateTime.Now;
            item.UserID = UserID;
            CSCUserDetail984.Instance().Save(CAppManager.AppSettings, item, "save - userDetail");

        }
        else
        {
            // Uses local time, and TotalDays is fractional, so the limit is reached at exactly 90
            // times 24 hours after activation.
            result = ((DateTime.Now - LastActivated.Value).TotalDays >= CProjectHandler984.ACCOUNT_ACTIVATION_NUM_DAYS);
        }
        return result;
    }
}
