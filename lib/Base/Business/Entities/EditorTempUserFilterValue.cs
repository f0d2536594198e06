using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Value of a filter a user saved for a while (FilterID: a GUID of the client).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorTempUserFilterValue
    {
        [DataMember]
        public int TempUserFilterValueID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string FilterID { get; set; }

        [DataMember]
        public int EntityTypeID { get; set; }

        [DataMember]
        public int ItemID { get; set; }

        [DataMember]
        public int? FilterValueNumeric { get; set; }

        [DataMember]
        public string FilterValueText { get; set; }
    }

    /// <summary>
    /// List of CEEditorTempUserFilterValue.
    /// </summary>
    [Serializable]
    public class CEEditorTempUserFilterValues : CEntityListBase<CEEditorTempUserFilterValue>
    {
    }

    /// <summary>
    /// Columns of CEEditorTempUserFilterValue.
    /// </summary>
    public enum enColEditorTempUserFilterValue
    {
        None,
        TempUserFilterValueID,
        UserID,
        FilterID,
        EntityTypeID,
        ItemID,
        FilterValueNumeric,
        FilterValueText
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorTempUserFilterValue" table.
    /// </summary>
    public class CSCEditorTempUserFilterValue : CSCBase<CSCEditorTempUserFilterValue, CEEditorTempUserFilterValue, CEEditorTempUserFilterValues, enColEditorTempUserFilterValue>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorTempUserFilterValues GetByForeignKey(int UserID = 0, string FilterID = null, int EntityTypeID = 0, enColEditorTempUserFilterValue SortColumn = enColEditorTempUserFilterValue.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "FilterID", FilterID, "EntityTypeID", EntityTypeID);
        }

        /// <summary>Deletes every item of the list.</summary>
        public bool Delete(CEAppSettings appSettings, CEEditorTempUserFilterValues items)
        {
            bool retVal = true;
            foreach (CEEditorTempUserFilterValue item in items)
            {
                retVal = DeleteBase(item) && retVal;
            }
            return retVal;
        }

        /// <summary>Replaces the values saved under the filter and entity type (0: any) by the list (isAppend: keeps the old ones); returns the list, or with returnSavedList all values now saved.</summary>
        public CEEditorTempUserFilterValues SaveAllByFilterEntityType(CEAppSettings appSettings, string FilterID, int EntityTypeID, CEEditorTempUserFilterValues List = null, bool returnSavedList = false, bool isAppend = false)
        {
            CEEditorTempUserFilterValues retVal = new CEEditorTempUserFilterValues();
            if (string.IsNullOrEmpty(FilterID))
            {
                return retVal;
            }
            if (!isAppend)
            {
                Delete(appSettings, GetByForeignKey(0, FilterID, EntityTypeID));
            }
            if (List != null)
            {
                foreach (CEEditorTempUserFilterValue item in List)
                {
                    item.TempUserFilterValueID = 0;
                    item.FilterID = FilterID;
                    retVal.Add(SaveBase(item, false));
                }
            }
            return returnSavedList ? GetByForeignKey(0, FilterID, EntityTypeID) : retVal;
        }
    }
}
