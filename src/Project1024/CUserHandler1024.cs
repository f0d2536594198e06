/*
 * Tightens the base active-user check so a user also needs a stored detail record whose account
 * status is Active.
 */
using System.Web;
using Base.Business.Entities;
using Welravia.Library.Utils;
using Project1024.Business.Entities;

namespace Project1024
{
    public class CUserHandler1024 : CUserHandler
    {
        /// <summary>
        /// Keeps a base false result. Otherwise pending, denied or detail-less users count as
        /// inactive.
        /// </summary>
        public override bool IsActive(CEUser item) {
            var res = base.IsActive(item);

            if (res && item != null) {
                var detail = Project1024.Service.Client.CSCUserDetail1024.Instance().GetByPrimaryKey(item.UserID);
                res = detail != null && CLibraryUtils.ForceInt(detail.AccountStatusID, 0) == (int)enCE1024UserAccountStatus.Active;
            }

            return res;
        }
        public CUserHandler1024() {

        }
    }
}
