using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using Welravia.Library.Utils;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;
using Welravia.Web.Utils;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Country of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECountry10
    {
        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string LocalCurrency { get; set; }

        [DataMember]
        public string LogoFileExtension { get; set; }

        [DataMember]
        public string LogoFilePath { get; set; }

        [DataMember]
        public string ISOCode { get; set; }

        /// <summary>The country's name (the CountryIDName of the rows that name the country).</summary>
        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CECountry10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CECountry10_JSON : CECountry10
    {
    }

    /// <summary>
    /// List of CECountry10.
    /// </summary>
    [Serializable]
    public class CECountry10s : CEntityListBase<CECountry10>
    {
    }

    /// <summary>
    /// Columns of CECountry10, for sorting and filtering.
    /// </summary>
    public enum enColCountry10
    {
        None,
        CountryID,
        LocalCurrency,
        LogoFileExtension,
        LogoFilePath,
        ISOCode
    }

    /// <summary>
    /// Extra columns of CECountry10 lists (none so far).
    /// </summary>
    public enum enColCountry10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Country10" table.
    /// </summary>
    public class CSCCountry10 : CSCBase<CSCCountry10, CECountry10, CECountry10s, enColCountry10>
    {
        /// <summary>The country with this key, or null.</summary>
        public CECountry10 GetByPrimaryKey(int CountryID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(CountryID, DeepLoad);
        }

        /// <summary>The countrys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CECountry10s GetByForeignKey(int IsFilterUserPermission = -1, int PermissionID = 0, int FilterUserID = 0, int IsFilterActiveAccessPlan = -1, int IsFilterArchivedAccessPlan = -1, enColCountry10 SortColumn = enColCountry10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            if (IsFilterUserPermission != 1 && IsFilterActiveAccessPlan != 1)
            {
                return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
            }

            // the countries the user may view under the permission (user 0: the signed-in user), and/or those with an access plan (archived or not: IsFilterArchivedAccessPlan)
            int userID = FilterUserID != 0 ? FilterUserID : CUtils.GetUser().AuthUserID;
            string sql = "SELECT c.* FROM \"Country10\" c WHERE (@p0 <> 1 OR EXISTS (SELECT 1 FROM \"UserPermissionCountry10\" pc JOIN \"UserPermission10\" p ON p.\"UserPermissionID\" = pc.\"UserPermissionID\""
                + " WHERE pc.\"CountryID\" = c.\"CountryID\" AND pc.\"CanView\" AND p.\"UserID\" = @p1 AND (@p2 = 0 OR p.\"PermissionID\" = @p2)))"
                + " AND (@p3 <> 1 OR EXISTS (SELECT 1 FROM \"AccessPlan10\" a WHERE a.\"CountryID\" = c.\"CountryID\" AND (@p4 < 0 OR COALESCE(a.\"IsArchived\", false) = (@p4 = 1))))"
                + " ORDER BY c.\"CountryID\"";
            return PageBase(QueryBase(sql, IsFilterUserPermission, userID, PermissionID, IsFilterActiveAccessPlan, IsFilterArchivedAccessPlan), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the country; returns it with its key.</summary>
        public CECountry10 Save(CEAppSettings appSettings, CECountry10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the countrys.</summary>
        public void Delete(CEAppSettings appSettings, CECountry10s items)
        {
            foreach (CECountry10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
