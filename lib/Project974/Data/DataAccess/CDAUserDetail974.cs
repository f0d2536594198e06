using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Base.Business.Entities;
using Base.Service.Client;
using Project974.Business.Entities;
using Project974.Service.Client;

namespace Project974.Data.DataAccess
{
    /// <summary>
    /// Queries over the user details of project 974 joined with their users.
    /// </summary>
    public class CDAUserDetail974
    {
        /// <summary>
        /// The users with a detail of the account status (0: any) whose username, name or email contains the search
        /// text (null or empty: any), sorted by the column (None: by user), one page (PageSize 0 = all; PageNum from 1),
        /// with the total in NumItems. AuthUserID is the signed-in user running the search.
        /// </summary>
        public CEUserDetail974Searchs GetUserDetail974Search(int AuthUserID, int AccountStatusID, string SearchText, enColUserDetail974Search SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            Dictionary<int, CEUser> users = CSCUser.Instance().GetAll().ToDictionary(o => o.UserID);
            string search = (SearchText ?? "").Trim();
            List<CEUserDetail974Search> rows = new List<CEUserDetail974Search>();

            foreach (CEUserDetail974 detail in CSCUserDetail974.Instance().GetByForeignKey(0, AccountStatusID))
            {
                CEUser user;

                if (users.TryGetValue(detail.UserID, out user)
                    && (search == "" || new[] { user.Username, user.FirstName, user.LastName, user.Email }.Any(o => o != null && o.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)))
                {
                    rows.Add(new CEUserDetail974Search
                    {
                        UserID = user.UserID,
                        Username = user.Username,
                        FirstName = user.FirstName,
                        LastName = user.LastName,
                        Email = user.Email,
                        AccountStatusID = detail.AccountStatusID,
                        IsReceiveRequests = detail.IsReceiveRequests
                    });
                }
            }

            PropertyInfo sortProperty = typeof(CEUserDetail974Search).GetProperty(SortColumn == enColUserDetail974Search.None ? "UserID" : SortColumn.ToString());
            CEUserDetail974Searchs retVal = new CEUserDetail974Searchs();
            retVal.SetSortedEntityList(o => sortProperty.GetValue(o, null), rows, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }
    }
}
