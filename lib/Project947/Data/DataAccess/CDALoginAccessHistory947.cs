using System;
using System.Collections.Generic;
using System.Linq;
using Base.Data.DataAccess;
using Project947.Business.Entities;
using Project947.Service.Client;

namespace Project947.Data.DataAccess
{
    /// <summary>
    /// Data access of the login history: the logins per user.
    /// </summary>
    public class CDALoginAccessHistory947
    {
        /// <summary>
        /// Per user (0: any) with that primary country and role (0: any) and deletion (-1: any): the number of logins between
        /// the dates (null: open) and the last one; sorted by the column and paged.
        /// </summary>
        public CELoginAccessHistory947Aggregates GetLoginAccessHistory947Aggregate(int AuthUserID, int UserID, int CountryID, int RoleID, DateTime? DateFrom, DateTime? DateTo, int IsUserDeleted, enColLoginAccessHistory947Aggregate SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            List<CELoginAccessHistory947Aggregate> rows = new List<CELoginAccessHistory947Aggregate>();
            CDAEntityMap.Query("SELECT u.\"UserID\", u.\"FirstName\", u.\"LastName\", u.\"Email\", COUNT(*)::int AS \"LoginNum\", MAX(h.\"DateAccess\") AS \"LastLogin\" FROM \"LoginAccessHistory947\" h JOIN \"User\" u ON u.\"UserID\" = h.\"UserID\""
                + " WHERE (@p0 = 0 OR h.\"UserID\" = @p0) AND (@p1::timestamp IS NULL OR h.\"DateAccess\" >= @p1) AND (@p2::timestamp IS NULL OR h.\"DateAccess\" <= @p2)"
                + " AND (@p3 = -1 OR u.\"IsDeleted\" = (@p3 = 1)) GROUP BY u.\"UserID\", u.\"FirstName\", u.\"LastName\", u.\"Email\"", new object[] { UserID, DateFrom, DateTo, IsUserDeleted }, typeof(CELoginAccessHistory947Aggregate), rows);
            IEnumerable<CELoginAccessHistory947Aggregate> found = rows.Where(o => CSCProject947.IsUserOf(o.UserID, CountryID, RoleID));
            System.Reflection.PropertyInfo sortProp = SortColumn == enColLoginAccessHistory947Aggregate.None ? null : typeof(CELoginAccessHistory947Aggregate).GetProperty(SortColumn.ToString());
            CELoginAccessHistory947Aggregates retVal = new CELoginAccessHistory947Aggregates();
            retVal.SetSortedEntityList(found, SortAscending, PageNum, PageSize, o => sortProp == null ? (object)o.UserID : sortProp.GetValue(o));
            return retVal;
        }
    }
}
