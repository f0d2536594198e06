using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// User role of a classification platform.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClassificationPlatformRole
    {
        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CEClassificationPlatformRoleComponents RoleComponents { get; set; }
    }

    /// <summary>
    /// CEClassificationPlatformRole as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClassificationPlatformRole_JSON : CEClassificationPlatformRole
    {
    }

    /// <summary>
    /// List of CEClassificationPlatformRole.
    /// </summary>
    [Serializable]
    public class CEClassificationPlatformRoles : CEntityListBase<CEClassificationPlatformRole>
    {
    }

    /// <summary>
    /// Columns of CEClassificationPlatformRole.
    /// </summary>
    public enum enColClassificationPlatformRole
    {
        None,
        RoleID,
        ClassificationID,
        PlatformID,
        Name,
        ALL_COLUMNS,
        CaseInsensitiveNameASC
    }

    /// <summary>
    /// Extended (non-table) properties of CEClassificationPlatformRole.
    /// </summary>
    public enum enColClassificationPlatformRoleExt
    {
        None,
        RoleComponents
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ClassificationPlatformRole" table.
    /// </summary>
    public class CSCClassificationPlatformRole : CSCBase<CSCClassificationPlatformRole, CEClassificationPlatformRole, CEClassificationPlatformRoles, enColClassificationPlatformRole>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEClassificationPlatformRole GetByPrimaryKey(int RoleID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(RoleID, DeepLoad);
        }

        /// <summary>The roles of the classification and platform (0: any) with this name (null: any), sorted and paged.</summary>
        public CEClassificationPlatformRoles GetByForeignKey(int ClassificationID = 0, int PlatformID = 0, string Name = null, enColClassificationPlatformRole SortColumn = enColClassificationPlatformRole.CaseInsensitiveNameASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ClassificationID", ClassificationID, "PlatformID", PlatformID, "Name", Name);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEClassificationPlatformRole Save(CEAppSettings appSettings, CEClassificationPlatformRole item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes every item of the list.</summary>
        public bool Delete(CEAppSettings appSettings, CEClassificationPlatformRoles items)
        {
            bool retVal = true;
            foreach (CEClassificationPlatformRole item in items)
            {
                retVal = DeleteBase(item) && retVal;
            }
            return retVal;
        }
    }
}
