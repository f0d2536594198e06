using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project865.Business.Entities;

namespace Project865.Business.Entities
{
    /// <summary>
    /// A facility (hospital) with its Medicare provider number and the customer ID it is known by.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEFacility865
    {
        [DataMember]
        public int FacilityID { get; set; }

        [DataMember]
        public int CityID { get; set; }

        [DataMember]
        public int StateID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CustomerID { get; set; }

        [DataMember]
        public string MedicareProviderID { get; set; }
    }

    /// <summary>
    /// List of CEFacility865.
    /// </summary>
    [Serializable]
    public class CEFacility865s : CEntityListBase<CEFacility865>
    {
    }

    /// <summary>
    /// Columns of CEFacility865, for sorting and filtering.
    /// </summary>
    public enum enColFacility865
    {
        None,
        FacilityID,
        CityID,
        StateID,
        Name,
        CustomerID,
        MedicareProviderID
    }

    /// <summary>
    /// Extra (derived) columns of CEFacility865 lists.
    /// </summary>
    public enum enColFacility865Ext
    {

    }
}

namespace Project865.Service.Client
{
    /// <summary>
    /// Client of the "Facility865" table.
    /// </summary>
    public class CSCFacility865 : CSCBase<CSCFacility865, CEFacility865, CEFacility865s, enColFacility865>
    {
        /// <summary>The item with this key, or null; with its child lists when DeepLoad.</summary>
        public CEFacility865 GetByPrimaryKey(int FacilityID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(FacilityID, DeepLoad);
        }

        /// <summary>
        /// The facilities of CityID and StateID (0: any); IsFilterBlankCustomerID 1 only those without a customer ID,
        /// 0 only those with one (-1: any); SearchCustomerID a part of the customer ID (null: any); UserID only the
        /// facilities the user selected (0: any); sorted and paged.
        /// </summary>
        public CEFacility865s GetByForeignKey(int CityID = 0, int StateID = 0, int IsFilterBlankCustomerID = -1, string SearchCustomerID = null, int UserID = 0, enColFacility865 SortColumn = enColFacility865.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEFacility865s retVal = QueryBase("SELECT f.* FROM \"Facility865\" f WHERE (@p0 = 0 OR f.\"CityID\" = @p0) AND (@p1 = 0 OR f.\"StateID\" = @p1)"
                + " AND (@p2 = -1 OR (COALESCE(f.\"CustomerID\", '') = '') = (@p2 = 1))"
                + " AND (@p3 = '' OR f.\"CustomerID\" ILIKE '%' || @p3 || '%')"
                + " AND (@p4 = 0 OR EXISTS (SELECT 1 FROM \"UserFacility865\" uf WHERE uf.\"FacilityID\" = f.\"FacilityID\" AND uf.\"UserID\" = @p4 AND NOT uf.\"Retired\"))"
                + " ORDER BY f.\"FacilityID\"", CityID, StateID, IsFilterBlankCustomerID, SearchCustomerID ?? "", UserID);
            retVal.SetSortedEntityList(o => typeof(CEFacility865).GetProperty(SortColumn.ToString())?.GetValue(o, null), retVal, SortAscending, PageNum, PageSize, 1, true);
            return retVal;
        }
    }
}
