/*
 * Adds a login gate and a lookup of recipients for action e-mails. ProcessLogin passes a known
 * user to the base login only when IsUserAccountActivation reports false, and passes null or
 * zero-ID users straight through. GetActionEmails asks the service for matching recipients and
 * falls back to the contact and IT addresses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welravia.Library.Utils;
using WebApplication.Base;
using Project1010.Service.Client;
using Base.Business.Entities;

namespace Project1010
{
    public class CUserHandler1010 : CUserHandler
    {
        public override bool ProcessLogin(ref CLoginActionResult result, CEUser item)
        {            
            bool re = false;
            // A user with a nonzero ID is blocked when IsUserAccountActivation returns true: the
            // base login is skipped, false is returned and result is left unchanged.
            if (item != null && item.UserID != 0)
            {
                if (!IsUserAccountActivation(item.UserID))
                {
                    re = base.ProcessLogin(ref result, item);
                }
            }
            else
            {
                re = base.ProcessLogin(ref result, item);
            }
            return re;
        }

        public bool IsUserAccountActivation(int UserID)
        {
            return false;
        }
        public List<string> GetActionEmails(int? CountryID, enCETriState IsRequestAccess = enCETriState.None, enCETriState IsExportApproval = enCETriState.None, enCETriState IsCustomerScenarioSubmission = enCETriState.None, enCETriState IsRestrictUserCountryRequests = enCETriState.None,
            enCETriState IsReceiveScenarioDeleteRequests = enCETriState.None)
        {
            List<string> emails = CSCProject1010.Instance().ActionUserEmails(CountryID.ForceInt(), (int)IsRequestAccess, (int)IsExportApproval, (int)IsCustomerScenarioSubmission, (int)IsRestrictUserCountryRequests, (int)IsReceiveScenarioDeleteRequests);
            // When the service yields null or nothing, recipients fall back to the contact address
            // and the IT addresses, skipping blank entries and removing exact duplicates.
            if (emails == null || !emails.Any())
            {
                emails = new List<string>();
                if (CAppManager.ContactUsEmail.ForceString() != "")
                    emails.Add(CAppManager.ContactUsEmail);
                emails.AddRange(CAppManager.ITEmails.Where(o=>o.ForceString() != ""));
                emails = emails.Distinct().ToList();
            }
            return emails;
        }
    }
}
