using System;
using System.Reflection;
using Base.Data.DataAccess;
using Project984.Business.Entities;

namespace Project984.Data.DataAccess
{
    /// <summary>
    /// Data access of the dossier export history (ExportHistory984).
    /// </summary>
    public class CDAExportHistory984
    {
        private const string SQL_AGGREGATE = "SELECT u.\"UserID\", u.\"Email\", COUNT(*)::integer AS \"ExportNum\", MAX(h.\"DateExport\") AS \"LastExport\""
            + " FROM \"ExportHistory984\" h JOIN \"User\" u ON u.\"UserID\" = h.\"UserID\" LEFT JOIN \"UserDetail984\" d ON d.\"UserID\" = u.\"UserID\""
            + " WHERE h.\"DateExport\" >= @p0 AND h.\"DateExport\" < @p1 AND (@p2 = 0 OR u.\"UserID\" = @p2) AND (@p3 = 0 OR d.\"CountryID\" = @p3)"
            + " AND (@p4 = 0 OR EXISTS (SELECT 1 FROM \"UserRole\" r WHERE r.\"UserID\" = u.\"UserID\" AND r.\"RoleID\" = @p4))"
            + " AND (@p5 = -1 OR u.\"IsDeleted\" = (@p5 = 1))"
            + " GROUP BY u.\"UserID\", u.\"Email\" ORDER BY u.\"UserID\"";

        /// <summary>
        /// The number of dossier exports and the last one per user (asked by authUserID), of a user, country and role (0: any),
        /// exported from dateFrom to dateTo (a date without time counts the whole day), of deleted users or not (-1: any),
        /// sorted (None: by user) and paged (pageSize 0: all), with the total in NumItems.
        /// </summary>
        public CEExportHistory984Aggregates GetExportHistory984Aggregate(int authUserID, int userID, int countryID, int roleID, DateTime dateFrom, DateTime dateTo, int isUserDeleted,
            enColExportHistory984Aggregate sortColumn, bool sortAscending, int pageSize, int pageNum)
        {
            DateTime dateEnd = dateTo.TimeOfDay == TimeSpan.Zero && dateTo.Date < DateTime.MaxValue.Date ? dateTo.AddDays(1) : dateTo;
            CEExportHistory984Aggregates items = new CEExportHistory984Aggregates();
            CDAEntityMap.Query(SQL_AGGREGATE, new object[] { dateFrom, dateEnd, userID, countryID, roleID, isUserDeleted }, typeof(CEExportHistory984Aggregate), items);

            PropertyInfo prop = sortColumn == enColExportHistory984Aggregate.None ? null : typeof(CEExportHistory984Aggregate).GetProperty(sortColumn.ToString());
            CEExportHistory984Aggregates retVal = new CEExportHistory984Aggregates();
            retVal.SetSortedEntityList(o => prop == null ? null : prop.GetValue(o, null), items, sortAscending, pageNum, pageSize, 1, true);
            return retVal;
        }
    }
}
