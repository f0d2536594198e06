using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Content of an editor group in its place.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorGroupContent
    {
        [DataMember]
        public int EditorGroupContentID { get; set; }

        [DataMember]
        public int EditorGroupID { get; set; }

        [DataMember]
        public int ContentID { get; set; }

        [DataMember]
        public int ParentContentID { get; set; }

        [DataMember]
        public int ContentStateID { get; set; }

        [DataMember]
        public int ContentTypeID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public int Weight { get; set; }

        [DataMember]
        public string Subject { get; set; }
    }

    /// <summary>
    /// CEEditorGroupContent as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorGroupContent_JSON : CEEditorGroupContent
    {
        [DataMember]
        public int TempContentID { get; set; }

        [DataMember]
        public int TempParentContentID { get; set; }
    }

    /// <summary>
    /// List of CEEditorGroupContent.
    /// </summary>
    [Serializable]
    public class CEEditorGroupContents : CEntityListBase<CEEditorGroupContent>
    {
    }

    /// <summary>
    /// Columns of CEEditorGroupContent.
    /// </summary>
    public enum enColEditorGroupContent
    {
        None,
        EditorGroupContentID,
        EditorGroupID,
        ContentID,
        ParentContentID,
        ContentStateID,
        ContentTypeID,
        DisplayOrder,
        Weight,
        Subject,
        WeightASC_DisplayOrderASC_CaseInsensitiveSubjectASC
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorGroupContent" table.
    /// </summary>
    public class CSCEditorGroupContent : CSCBase<CSCEditorGroupContent, CEEditorGroupContent, CEEditorGroupContents, enColEditorGroupContent>
    {
        /// <summary>The contents of the group, parent, content, state and content type (0: any), sorted and paged.</summary>
        public CEEditorGroupContents GetByForeignKey(int EditorGroupID = 0, int ParentContentID = 0, int ContentID = 0, int ContentStateID = 0, int FilterContentTypeID = 0, enColEditorGroupContent OrderBy = enColEditorGroupContent.WeightASC_DisplayOrderASC_CaseInsensitiveSubjectASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(OrderBy, SortAscending, PageSize, PageNum, "EditorGroupID", EditorGroupID, "ParentContentID", ParentContentID, "ContentID", ContentID, "ContentStateID", ContentStateID, "ContentTypeID", FilterContentTypeID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEEditorGroupContent Save(CEAppSettings appSettings, CEEditorGroupContent item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
