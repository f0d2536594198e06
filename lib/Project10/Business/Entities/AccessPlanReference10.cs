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
    /// Access plan reference of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanReference10
    {
        [DataMember]
        public int ReferenceID { get; set; }

        [DataMember]
        public string OrderNo { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }
    }

    /// <summary>
    /// CEAccessPlanReference10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanReference10_JSON : CEAccessPlanReference10
    {
    }

    /// <summary>
    /// List of CEAccessPlanReference10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanReference10s : CEntityListBase<CEAccessPlanReference10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanReference10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanReference10
    {
        None,
        ReferenceID,
        OrderNo,
        Name,
        DateAdded,
        AccessPlanID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanReference10" table.
    /// </summary>
    public class CSCAccessPlanReference10 : CSCBase<CSCAccessPlanReference10, CEAccessPlanReference10, CEAccessPlanReference10s, enColAccessPlanReference10>
    {
        /// <summary>Inserts or updates the access plan reference; returns it with its key.</summary>
        public CEAccessPlanReference10 Save(CEAppSettings appSettings, CEAccessPlanReference10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>The access plan reference with this key, or null.</summary>
        public CEAccessPlanReference10 GetByPrimaryKey(int ReferenceID)
        {
            return GetByPrimaryKeyBase(ReferenceID, false);
        }

        /// <summary>Deletes the access plan reference; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEAccessPlanReference10 item)
        {
            return DeleteBase(item);
        }

        /// <summary>The access plan references that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAccessPlanReference10s GetByForeignKey(int AccessPlanID = 0, enColAccessPlanReference10 SortColumn = enColAccessPlanReference10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID);
        }
    }
}
