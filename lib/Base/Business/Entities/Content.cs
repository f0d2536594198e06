using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Content (tab, html or image) of an editor group.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEContent
    {
        [DataMember]
        public int ContentID { get; set; }

        [DataMember]
        public int ContentTypeID { get; set; }

        [DataMember]
        public int EditorGroupID { get; set; }

        [DataMember]
        public int ParentContentID { get; set; }

        [DataMember]
        public int StatementID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ContentHTML { get; set; }

        /// <summary>The name to show: the Name, else "Content" and the key.</summary>
        public string GetDisplayName()
        {
            return string.IsNullOrEmpty(Name) ? "Content " + ContentID : Name;
        }
    }

    /// <summary>
    /// CEContent as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEContent_JSON : CEContent
    {
        [DataMember]
        public int TempContentID { get; set; }
    }

    /// <summary>
    /// List of CEContent.
    /// </summary>
    [Serializable]
    public class CEContents : CEntityListBase<CEContent>
    {
    }

    /// <summary>
    /// Columns of CEContent.
    /// </summary>
    public enum enColContent
    {
        None,
        ContentID,
        ContentTypeID,
        EditorGroupID,
        ParentContentID,
        StatementID,
        Name,
        ContentHTML,
        ContentIDASC
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Content" table.
    /// </summary>
    public class CSCContent : CSCBase<CSCContent, CEContent, CEContents, enColContent>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEContent GetByPrimaryKey(int ContentID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ContentID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEContents GetByForeignKey(int ContentTypeID = 0, int EditorGroupID = 0, int ParentContentID = 0, int StatementID = 0, enColContent SortColumn = enColContent.ContentIDASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ContentTypeID", ContentTypeID, "EditorGroupID", EditorGroupID, "ParentContentID", ParentContentID, "StatementID", StatementID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEContent Save(CEAppSettings appSettings, CEContent item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
