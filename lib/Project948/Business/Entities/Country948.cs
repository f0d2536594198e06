using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project948.Business.Entities;

namespace Project948.Business.Entities
{
    /// <summary>
    /// A country; its logo is the file {CountryID}{LogoFileExtension} in the project folder Country\\Logo.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECountry948
    {
        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ISOCode { get; set; }

        [DataMember]
        public string LogoFileExtension { get; set; }

        [DataMember]
        public string LogoFilePath { get; set; }
    }

    /// <summary>
    /// CECountry948 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECountry948_JSON : CECountry948
    {
    }

    /// <summary>
    /// List of CECountry948.
    /// </summary>
    [Serializable]
    public class CECountry948s : CEntityListBase<CECountry948>
    {
    }

    /// <summary>
    /// Columns of CECountry948, for sorting and filtering.
    /// </summary>
    public enum enColCountry948
    {
        None,
        CountryID,
        Name,
        ISOCode,
        LogoFileExtension,
        LogoFilePath
    }

    /// <summary>
    /// Extra (derived) columns of CECountry948 lists.
    /// </summary>
    public enum enColCountry948Ext
    {

    }
}

namespace Project948.Service.Client
{
    /// <summary>
    /// Client of the "Country948" table.
    /// </summary>
    public class CSCCountry948 : CSCBase<CSCCountry948, CECountry948, CECountry948s, enColCountry948>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CECountry948 GetByPrimaryKey(int CountryID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(CountryID, DeepLoad);
        }

        /// <summary>
        /// The countries, when IsFilterUserPermission is 1 only those FilterUserID holds through an active user permission
        /// of PermissionID (0: any permission; -1: no permission filter), when IsActiveAccessPlan is 1 only those in a
        /// region with an active region permission (-1: any); sorted and paged.
        /// </summary>
        public CECountry948s GetByForeignKey(int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, int IsActiveAccessPlan = -1, enColCountry948 SortColumn = enColCountry948.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CECountry948s retVal = QueryBase("SELECT c.* FROM \"Country948\" c WHERE (@p0 <> 1 OR EXISTS (SELECT 1 FROM \"UserPermissionCountry948\" uc"
                + " JOIN \"UserPermission948\" up ON up.\"UserPermissionID\" = uc.\"UserPermissionID\""
                + " WHERE uc.\"CountryID\" = c.\"CountryID\" AND up.\"UserID\" = @p2 AND up.\"IsActive\" AND (@p1 = 0 OR up.\"PermissionID\" = @p1)))"
                + " AND (@p3 <> 1 OR EXISTS (SELECT 1 FROM \"RegionCountry948\" rc JOIN \"RegionPermission948\" rp ON rp.\"RegionID\" = rc.\"RegionID\""
                + " WHERE rc.\"CountryID\" = c.\"CountryID\" AND rp.\"IsActive\")) ORDER BY c.\"CountryID\"",
                IsFilterUserPermission, PermissionID, FilterUserID, IsActiveAccessPlan);
            retVal.SetSortedEntityList(o => typeof(CECountry948).GetProperty(SortColumn.ToString())?.GetValue(o, null), retVal, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CECountry948 Save(CEAppSettings appSettings, CECountry948 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CECountry948s items)
        {
            foreach (CECountry948 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
