/*
 * Adjusts the base user handler in two ways. The access-request email list is the base list plus
 * the email of each user that GetAll returns. A login for a user with a nonzero ID goes ahead only
 * when that ID loads a stored user.
 */
using Base.Business.Entities;
using Base.Service.Client;
using System.Collections.Generic;

public class CUserHandler977 : CUserHandler
{
    public CUserHandler977()
        : base()
    {
    }

    public override List<string> GetRequestAccessEmails()
    {
        CEUsers adminUsers = CSCUser.Instance().GetAll();

        List<string> requestAccessEmails = new List<string>();
        requestAccessEmails.AddRange(base.GetRequestAccessEmails());

        foreach (var adminUser in adminUsers)
        {
            requestAccessEmails.Add(adminUser.Email);
        }

        return requestAccessEmails;
    }

    public override bool ProcessLogin(ref CLoginActionResult result, CEUser item)
    {
        bool res = false;

        // A null user or a user with ID 0 goes straight to the base logic; an identified user
        // whose lookup fails gets false without the base being called.
        if ((item != null) && (item.UserID != 0))
        {
            if (IsUserApproved(item.UserID))
            {
                res = base.ProcessLogin(ref result, item);
            }
        }
        else
        {
            res = base.ProcessLogin(ref result, item);
        }

        return res;
    }

    public bool IsUserApproved(int UserID)
    {
        bool res = false;

        if (UserID != 0)
        {
            var existingUser = CSCUser.Instance().GetByPrimaryKey(UserID);
            if ((existingUser != null) && (existingUser.UserID != 0))
            {
                res = true;
            }
        }

        return res;
    }

}
