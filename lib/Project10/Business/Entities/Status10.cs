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
    /// Status of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStatus10
    {
        [DataMember]
        public int StatusID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public string Undefined { get; set; }

        [DataMember]
        public bool CanModify { get; set; }

        [DataMember]
        public string ViewPermissions { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string BannerHex { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// GetByForeignKey filters on this column and on ViewPermissionsRoleID; 0 leaves them
        /// unfiltered.
        /// </summary>
        [DataMember]
        public int CanModifyRoleID { get; set; }

        [DataMember]
        public int ViewPermissionsRoleID { get; set; }
    }

    /// <summary>
    /// CEStatus10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStatus10_JSON : CEStatus10
    {
    }

    /// <summary>
    /// List of CEStatus10.
    /// </summary>
    [Serializable]
    public class CEStatus10s : CEntityListBase<CEStatus10>
    {
    }

    /// <summary>
    /// Columns of CEStatus10, for sorting and filtering.
    /// </summary>
    public enum enColStatus10
    {
        /// <summary>
        /// None is the default SortColumn and names no property.
        /// </summary>
        None,
        StatusID,
        DisplayOrder,
        Undefined,
        CanModify,
        ViewPermissions,
        Name,
        BannerHex,
        IsActive,
        CanModifyRoleID,
        ViewPermissionsRoleID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Status10" table.
    /// </summary>
    public class CSCStatus10 : CSCBase<CSCStatus10, CEStatus10, CEStatus10s, enColStatus10>
    {
        /// <summary>The statuss that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEStatus10s GetByForeignKey(int CanModifyRoleID = 0, int ViewPermissionsRoleID = 0, int IsActive = -1, int Filter3 = -1, int Filter4 = -1, int DisplayOrder = 0, string Name = null, enColStatus10 SortColumn = enColStatus10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // With Filter3 1 the page size is 0, so the display-order filter below sees every row
            // before paging. IsActive below 0 passes null and leaves the column unfiltered; 1
            // gives true, any other value false.
            CEStatus10s retVal = GetByForeignKeyBase(SortColumn, SortAscending, Filter3 == 1 ? 0 : PageSize, PageNum, "CanModifyRoleID", CanModifyRoleID, "ViewPermissionsRoleID", ViewPermissionsRoleID, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1), "Name", Name);

            // Filter3 1: the statuses before (Filter4 1) or after (Filter4 0) the display order, as a move swaps with them
            return Filter3 != 1 ? retVal : PageBase(retVal.Where(o => Filter4 == 1 ? o.DisplayOrder < DisplayOrder : o.DisplayOrder > DisplayOrder), PageSize, PageNum);
        }

        /// <summary>The status with this key, or null.</summary>
        public CEStatus10 GetByPrimaryKey(int StatusID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(StatusID, DeepLoad);
        }

        /// <summary>Inserts or updates the status; returns it with its key.</summary>
        public CEStatus10 Save(CEAppSettings appSettings, CEStatus10 item, string comment = "", bool deepSave = false)
        {
            // A new status with no display order goes last, counting every stored status: with
            // orders 1, 2 and 5 stored it gets 6, and with none stored DefaultIfEmpty makes it 1.
            if (item != null && item.StatusID == 0 && item.DisplayOrder == 0)
            {
                item.DisplayOrder = GetAll().Select(o => o.DisplayOrder).DefaultIfEmpty(0).Max() + 1;
            }

            // Only the item and deepSave reach SaveBase; appSettings and comment stay here.
            return SaveBase(item, deepSave);
        }
    }
}
