using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A content item a user has put in his export basket, in display order.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserContentExport
    {
        [DataMember]
        public int UserContentExportID { get; set; }

        [DataMember]
        public int ClassificationPlatformID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int EditorGroupID { get; set; }

        [DataMember]
        public int ContentID { get; set; }

        [DataMember]
        public int ValueMessageID { get; set; }

        [DataMember]
        public int StatementID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public bool IsValid { get; set; }

        [DataMember]
        public int TransactionID { get; set; }
        /// <summary>Name (without extension) of the cached export file of this item.</summary>
        public string UniqueFileName
        {
            get { return string.Format("{0}_{1}_{2}_{3}_{4}_{5}", ClassificationPlatformID, UserID, EditorGroupID, ContentID, ValueMessageID, StatementID); }
        }

        /// <summary>True when the item is a content of an editor group.</summary>
        public bool IsEditorGroupContent
        {
            get { return EditorGroupID != 0 && ContentID != 0; }
        }

        /// <summary>True when the item is a statement of a value message.</summary>
        public bool IsValueMessageStatementContent
        {
            get { return ValueMessageID != 0 && StatementID != 0; }
        }

        /// <summary>True when the item belongs to a value message.</summary>
        public bool HasValueMessageID()
        {
            return ValueMessageID != 0;
        }
    }

    /// <summary>
    /// List of CEUserContentExport.
    /// </summary>
    [Serializable]
    public class CEUserContentExports : CEntityListBase<CEUserContentExport>
    {
    }

    /// <summary>
    /// Columns of CEUserContentExport, for sorting and filtering.
    /// </summary>
    public enum enColUserContentExport
    {
        None,
        UserContentExportID,
        ClassificationPlatformID,
        UserID,
        EditorGroupID,
        ContentID,
        ValueMessageID,
        StatementID,
        DisplayOrder,
        IsValid,
        TransactionID
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "UserContentExport" table.
    /// </summary>
    public class CSCUserContentExport : CSCBase<CSCUserContentExport, CEUserContentExport, CEUserContentExports, enColUserContentExport>
    {
        /// <summary>The user's item of exactly these keys, or null.</summary>
        public CEUserContentExport GetByPrimaryKey(int ClassificationPlatformID, int UserID, int EditorGroupID, int ContentID, int ValueMessageID, int StatementID)
        {
            return QueryBase("SELECT * FROM \"UserContentExport\" WHERE \"ClassificationPlatformID\" = @p0 AND \"UserID\" = @p1 AND \"EditorGroupID\" = @p2"
                + " AND \"ContentID\" = @p3 AND \"ValueMessageID\" = @p4 AND \"StatementID\" = @p5",
                ClassificationPlatformID, UserID, EditorGroupID, ContentID, ValueMessageID, StatementID).FirstOrDefault();
        }

        /// <summary>The items that match (0: any; IsValid 0/1, -1 any), sorted and paged; ContextParentEditorGroupID is not stored.</summary>
        public CEUserContentExports GetByForeignKey(int ClassificationPlatformID = 0, int UserID = 0, int EditorGroupID = 0, int ContentID = 0, int ValueMessageID = 0, int StatementID = 0, int IsValid = -1, int ContextParentEditorGroupID = 0, enColUserContentExport SortColumn = enColUserContentExport.DisplayOrder, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ClassificationPlatformID", ClassificationPlatformID, "UserID", UserID,
                "EditorGroupID", EditorGroupID, "ContentID", ContentID, "ValueMessageID", ValueMessageID, "StatementID", StatementID, "IsValid", IsValid);
        }

        /// <summary>Inserts or updates the item (one per user and keys); returns it with its key.</summary>
        public CEUserContentExport Save(CEAppSettings appSettings, CEUserContentExport item, string comment = "", bool deepSave = false)
        {
            if (item.UserContentExportID == 0)
            {
                CEUserContentExport existing = GetByPrimaryKey(item.ClassificationPlatformID, item.UserID, item.EditorGroupID, item.ContentID, item.ValueMessageID, item.StatementID);
                item.UserContentExportID = existing != null ? existing.UserContentExportID : 0;
                item.IsValid = existing == null || existing.IsValid;
            }
            return SaveBase(item, deepSave);
        }

        /// <summary>Saves each item (e.g. a new display order); returns them saved.</summary>
        public CEUserContentExports SaveAll(CEAppSettings appSettings, CEUserContentExports items, string comment = "")
        {
            CEUserContentExports retVal = new CEUserContentExports();
            foreach (CEUserContentExport item in items ?? new CEUserContentExports())
            {
                retVal.Add(Save(appSettings, item, comment));
            }
            retVal.NumItems = retVal.Count;
            return retVal;
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEUserContentExport item)
        {
            CEUserContentExport existing = item.UserContentExportID != 0 ? item
                : GetByPrimaryKey(item.ClassificationPlatformID, item.UserID, item.EditorGroupID, item.ContentID, item.ValueMessageID, item.StatementID);
            return existing != null && DeleteBase(existing);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEUserContentExport> items)
        {
            foreach (CEUserContentExport item in items.ToList())
            {
                Delete(appSettings, item);
            }
        }
    }
}
