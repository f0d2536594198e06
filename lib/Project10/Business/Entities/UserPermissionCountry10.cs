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
    /// User permission country of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPermissionCountry10
    {
        [DataMember]
        public int UserPermissionCountryID { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public bool CanEdit { get; set; }

        [DataMember]
        public bool CanView { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public int UserPermissionID { get; set; }

        [DataMember]
        public int AuthUserID { get; set; }
    }

    /// <summary>
    /// List of CEUserPermissionCountry10.
    /// </summary>
    [Serializable]
    public class CEUserPermissionCountry10s : CEntityListBase<CEUserPermissionCountry10>
    {
    }

    /// <summary>
    /// Columns of CEUserPermissionCountry10, for sorting and filtering.
    /// </summary>
    public enum enColUserPermissionCountry10
    {
        None,
        UserPermissionCountryID,
        CountryIDName,
        CanEdit,
        CanView,
        CountryID,
        UserPermissionID,
        AuthUserID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "UserPermissionCountry10" table.
    /// </summary>
    public class CSCUserPermissionCountry10 : CSCBase<CSCUserPermissionCountry10, CEUserPermissionCountry10, CEUserPermissionCountry10s, enColUserPermissionCountry10>
    {
        /// <summary>The user permission countrys that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEUserPermissionCountry10s GetByForeignKey(int UserPermissionID = 0, int CountryID = 0, int AuthUserID = 0, int PermissionID = 0, enColUserPermissionCountry10 SortColumn = enColUserPermissionCountry10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEUserPermissionCountry10s retVal = GetByForeignKeyBase(SortColumn, SortAscending, AuthUserID == 0 && PermissionID == 0 ? PageSize : 0, PageNum, "UserPermissionID", UserPermissionID, "CountryID", CountryID);

            // the user and permission are those of the user permission the row belongs to
            if (AuthUserID != 0 || PermissionID != 0)
            {
                CEUserPermission10s permissions = CSCUserPermission10.Instance().GetByForeignKey(AuthUserID, PermissionID);
                retVal = PageBase(retVal.Where(o => permissions.Any(p => p.UserPermissionID == o.UserPermissionID)), PageSize, PageNum);
            }

            CECountry10s countries = CSCCountry10.Instance().GetAll();
            foreach (CEUserPermissionCountry10 item in retVal)
            {
                item.CountryIDName = countries.Where(o => o.CountryID == item.CountryID).Select(o => o.Name).FirstOrDefault();
            }

            return retVal;
        }
    }
}
