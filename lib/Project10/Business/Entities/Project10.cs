using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Project of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProject10
    {
        [DataMember]
        public int ProjectID { get; set; }
    }

    /// <summary>
    /// List of CEProject10.
    /// </summary>
    [Serializable]
    public class CEProject10s : CEntityListBase<CEProject10>
    {
    }

    /// <summary>
    /// Columns of CEProject10, for sorting and filtering.
    /// </summary>
    public enum enColProject10
    {
        None,
        ProjectID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Project10" table.
    /// </summary>
    public class CSCProject10 : CSCBase<CSCProject10, CEProject10, CEProject10s, enColProject10>
    {

        /// <summary>
        /// The users (IsDeleted: 0, 1, -1 any) that hold the permission (0: any), filtered by a role of that permission,
        /// a country of it and whether that country may be edited (0/-1: any), sorted and paged.
        /// </summary>
        public CEUsers UserGetByForeignKeyPermissionFilter(int IsDeleted, int PermissionID, int FilterPermissionRoleID, int FilterPermissionCountryID, int FilterPermissionCountryCanEdit, enColUser SortColumn, bool SortAscending, int PageSize, int PageNum)
        {
            string sql = "SELECT u.* FROM \"User\" u WHERE (@p0 < 0 OR u.\"IsDeleted\" = (@p0 = 1)) AND (@p1 <= 0 OR EXISTS (SELECT 1 FROM \"UserPermission10\" up"
                + " WHERE up.\"UserID\" = u.\"UserID\" AND up.\"PermissionID\" = @p1"
                + " AND (@p2 <= 0 OR EXISTS (SELECT 1 FROM \"UserPermissionRole10\" r WHERE r.\"UserPermissionID\" = up.\"UserPermissionID\" AND r.\"RoleID\" = @p2))"
                + " AND (@p3 <= 0 OR EXISTS (SELECT 1 FROM \"UserPermissionCountry10\" c WHERE c.\"UserPermissionID\" = up.\"UserPermissionID\" AND c.\"CountryID\" = @p3"
                + " AND (@p4 < 0 OR c.\"CanEdit\" = (@p4 = 1))))))";
            CEUsers found = new CEUsers();
            Base.Data.DataAccess.CDAEntityMap.Query(sql, new object[] { IsDeleted, PermissionID, FilterPermissionRoleID, FilterPermissionCountryID, FilterPermissionCountryCanEdit }, typeof(CEUser), found);
            global::System.Reflection.PropertyInfo property = typeof(CEUser).GetProperty(SortColumn.ToString()) ?? typeof(CEUser).GetProperty("UserID");
            CEUsers retVal = new CEUsers();
            retVal.SetSortedEntityList(found, SortAscending, PageNum, PageSize, o => property.GetValue(o, null));
            return retVal;
        }

        /// <summary>
        /// Recalculates the job result (the percentage of completed sections) of each access plan matching the filters
        /// (plan, country, a country of the region, the plan's status as its workflow step; 0 or null: any).
        /// </summary>
        public void CalculateAccessPlanJobHistory(int FilterAccessPlanID, int FilterCountryID, int FilterRegionID, int? JobResultStep)
        {
            IEnumerable<CEAccessPlan10> plans = CSCAccessPlan10.Instance().GetByForeignKey(null, FilterCountryID, JobResultStep ?? 0);

            if (FilterAccessPlanID != 0)
            {
                plans = plans.Where(o => o.AccessPlanID == FilterAccessPlanID);
            }

            if (FilterRegionID != 0)
            {
                HashSet<int> regionCountryIDs = new HashSet<int>(CSCRegionCountry10.Instance().GetByForeignKey(FilterRegionID).Select(o => o.CountryID));
                plans = plans.Where(o => regionCountryIDs.Contains(o.CountryID));
            }

            foreach (CEAccessPlan10 plan in plans.ToList())
            {
                CEAccessPlanSectionProgress10s progress = CSCAccessPlanSectionProgress10.Instance().GetByForeignKey(plan.AccessPlanID);
                CEJobAccessPlan10 job = CSCJobAccessPlan10.Instance().GetByForeignKey(plan.AccessPlanID).FirstOrDefault() ?? new CEJobAccessPlan10 { AccessPlanID = plan.AccessPlanID };
                job.CalculatedProgressPct = progress.Count == 0 ? 0 : 100.0 * progress.Count(o => o.IsCompleted) / progress.Count;
                CSCJobAccessPlan10.Instance().Save(job);
            }
        }
    }
}
