using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// The platform role a user gets by default when his access request to a platform is granted.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEPlatformDefaultRequestRole
    {
        [DataMember]
        public int PlatformDefaultRequestRoleID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public string PlatformIDName { get; set; }
    }

    /// <summary>
    /// List of CEPlatformDefaultRequestRole.
    /// </summary>
    [Serializable]
    public class CEPlatformDefaultRequestRoles : CEntityListBase<CEPlatformDefaultRequestRole>
    {
    }

    /// <summary>
    /// Columns of CEPlatformDefaultRequestRole, for sorting and filtering.
    /// </summary>
    public enum enColPlatformDefaultRequestRole
    {
        None,
        ESRIComponentNameASC_RoleNameASC,
        PlatformDefaultRequestRoleID,
        PlatformID,
        RoleID
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "PlatformDefaultRequestRole" table.
    /// </summary>
    public class CSCPlatformDefaultRequestRole : CSCBase<CSCPlatformDefaultRequestRole, CEPlatformDefaultRequestRole, CEPlatformDefaultRequestRoles, enColPlatformDefaultRequestRole>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEPlatformDefaultRequestRoles GetByForeignKey(int PlatformID = 0, int RoleID = 0, enColPlatformDefaultRequestRole SortColumn = enColPlatformDefaultRequestRole.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "PlatformID", PlatformID, "RoleID", RoleID);
        }

        /// <summary>The default role of the platform (RoleID 0: whichever it is), or null.</summary>
        public CEPlatformDefaultRequestRole GetByPrimaryKey(int PlatformID, int RoleID, bool DeepLoad = false)
        {
            return GetByForeignKey(PlatformID, RoleID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the default role; forceDistinctPlatformRoleRequest keeps it the only one of its platform.</summary>
        public CEPlatformDefaultRequestRole Save(CEAppSettings appSettings, CEPlatformDefaultRequestRole item, string comment = "", bool deepSave = false, bool forceDistinctPlatformRoleRequest = false)
        {
            if (forceDistinctPlatformRoleRequest)
            {
                foreach (CEPlatformDefaultRequestRole other in GetByForeignKey(item.PlatformID).Where(o => o.PlatformDefaultRequestRoleID != item.PlatformDefaultRequestRoleID))
                {
                    DeleteBase(other);
                }
            }
            return SaveBase(item, deepSave);
        }
    }
}
