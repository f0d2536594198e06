using System;
using System.Collections.Generic;
using System.Linq;
using Base.Data.DataAccess;
using Project947.Business.Entities;
using Project947.Service.Client;

namespace Project947.Data.DataAccess
{
    /// <summary>
    /// Data access of the export history: the exports per user.
    /// </summary>
    public class CDAExportHistory947
    {
        /// <summary>
        /// Per user (0: any) with that primary country and role (0: any) and deletion (-1: any): the number of exports between
        /// the dates (null: open) and the last one; sorted by the column and paged.
        /// </summary>
        public CEExportHistory947Aggregates GetExportHistory947Aggregate(int AuthUserID, int UserID, int CountryID, int RoleID, DateTime? DateFrom, DateTime? DateTo, int IsUserDeleted, enColExportHistory947Aggregate SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            List<CEExportHistory947Aggregate> rows = new List<CEExportHistory947Aggregate>();
            CDAEntityMap.Query("SELECT u.\"UserID\", u.\"Email\", COUNT(*)::int AS \"ExportNum\", MAX(h.\"DateExport\") AS \"LastExport\" FROM \"ExportHistory947\" h JOIN \"User\" u ON u.\"UserID\" = h.\"UserID\""
                + " WHERE (@p0 = 0 OR h.\"UserID\" = @p0) AND (@p1::timestamp IS NULL OR h.\"DateExport\" >= @p1) AND (@p2::timestamp IS NULL OR h.\"DateExport\" <= @p2)"
                + " AND (@p3 = -1 OR u.\"IsDeleted\" = (@p3 = 1)) GROUP BY u.\"UserID\", u.\"Email\"", new object[] { UserID, DateFrom, DateTo, IsUserDeleted }, typeof(CEExportHistory947Aggregate), rows);
            IEnumerable<CEExportHistory947Aggregate> found = rows.Where(o => CSCProject947.IsUserOf(o.UserID, CountryID, RoleID));
            System.Reflection.PropertyInfo sortProp = SortColumn == enColExportHistory947Aggregate.None ? null : typeof(CEExportHistory947Aggregate).GetProperty(SortColumn.ToString());
            CEExportHistory947Aggregates retVal = new CEExportHistory947Aggregates();
            retVal.SetSortedEntityList(found, SortAscending, PageNum, PageSize, o => sortProp == null ? (object)o.UserID : sortProp.GetValue(o));
            return retVal;
        }
    }
}
