using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// UserExport947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserExport947
    {
        [DataMember]
        public int UserExportID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int SubsectionID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public bool IsSelected { get; set; }

        [DataMember]
        public int OrderNo { get; set; }
    }

    /// <summary>
    /// CEUserExport947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserExport947_JSON : CEUserExport947
    {
    }

    /// <summary>
    /// List of CEUserExport947.
    /// </summary>
    [Serializable]
    public class CEUserExport947s : CEntityListBase<CEUserExport947>
    {
    }

    /// <summary>
    /// Columns of CEUserExport947, for sorting and filtering.
    /// </summary>
    public enum enColUserExport947
    {
        None,
        UserExportID,
        UserID,
        SubsectionID,
        IsActive,
        IsSelected,
        OrderNo
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserExport947" table.
    /// </summary>
    public class CSCUserExport947 : CSCBase<CSCUserExport947, CEUserExport947, CEUserExport947s, enColUserExport947>
    {
        /// <summary>The row of UserID, SubsectionID, or null.</summary>
        public CEUserExport947 GetByPrimaryKey(int UserID, int SubsectionID)
        {
            return UserID == 0 || SubsectionID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "UserID", UserID, "SubsectionID", SubsectionID).FirstOrDefault();
        }
        /// <summary>Inserts the row of UserID, SubsectionID or updates the stored one; returns it with its key.</summary>
        public CEUserExport947 Save(CEAppSettings appSettings, CEUserExport947 item, string comment = "", bool deepSave = false)
        {
            CEUserExport947 stored = item.UserExportID == 0 ? GetByPrimaryKey(item.UserID, item.SubsectionID) : null;
            if (stored != null)
            {
                item.UserExportID = stored.UserExportID;
            }
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEUserExport947 item)
        {
            return DeleteBase(item);
        }
        /// <summary>The export settings of the user and subsection (0: any), active and selected (-1: any), sorted and paged.</summary>
        public CEUserExport947s GetByForeignKey(int UserID = 0, int SubsectionID = 0, int IsActive = -1, int IsSelected = -1, enColUserExport947 SortColumn = enColUserExport947.OrderNo, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "SubsectionID", SubsectionID, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1), "IsSelected", IsSelected < 0 ? null : (object)(IsSelected == 1));
        }
    }
}
