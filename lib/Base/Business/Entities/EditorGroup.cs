using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Editor group: the content of one component of a classification platform.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorGroup
    {
        [DataMember]
        public int EditorGroupID { get; set; }

        [DataMember]
        public int ClassificationPlatformID { get; set; }

        [DataMember]
        public int ComponentID { get; set; }

        [DataMember]
        public int? EditorForeignTypeID { get; set; }

        [DataMember]
        public string EditorGroupName { get; set; }

        [DataMember]
        public CEEditorGroupContents EditorGroupContents { get; set; }

        [DataMember]
        public CEEditorGroupCriterias EditorGroupCriterias { get; set; }

        [DataMember]
        public CEUserContentExports UserContentExports { get; set; }
    }

    /// <summary>
    /// CEEditorGroup as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorGroup_JSON : CEEditorGroup
    {
        [DataMember]
        public CEContent_JSON[] ContentList { get; set; }

        [DataMember]
        public CEEditorGroupContent_JSON[] EditorGroupContentList { get; set; }

        [DataMember]
        public CEEditorGroupCriteria_JSON[] EditorGroupCriteriaList { get; set; }
    }

    /// <summary>
    /// List of CEEditorGroup.
    /// </summary>
    [Serializable]
    public class CEEditorGroups : CEntityListBase<CEEditorGroup>
    {
    }

    /// <summary>
    /// Columns of CEEditorGroup.
    /// </summary>
    public enum enColEditorGroup
    {
        None,
        EditorGroupID,
        ClassificationPlatformID,
        ComponentID,
        EditorForeignTypeID,
        EditorGroupName
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorGroup" table.
    /// </summary>
    public class CSCEditorGroup : CSCBase<CSCEditorGroup, CEEditorGroup, CEEditorGroups, enColEditorGroup>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEEditorGroup GetByPrimaryKey(int EditorGroupID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(EditorGroupID, DeepLoad);
        }

        /// <summary>The groups of the classification platform and component (0: any) and editor foreign type (null: any); HasEditorForeignType 1/0 keeps the groups with/without one.</summary>
        public CEEditorGroups GetByForeignKey(int ClassificationPlatformID = 0, int ComponentID = 0, int? EditorForeignTypeID = 0, int HasEditorForeignType = -1, enColEditorGroup SortColumn = enColEditorGroup.EditorGroupName, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEEditorGroups all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "ClassificationPlatformID", ClassificationPlatformID, "ComponentID", ComponentID, "EditorForeignTypeID", EditorForeignTypeID);
            return PageBase(all.Where(o => HasEditorForeignType < 0 || (o.EditorForeignTypeID != null) == (HasEditorForeignType == 1)), PageSize, PageNum);
        }

        /// <summary>
        /// Inserts or updates the item; returns it with its key. A CEEditorGroup_JSON's ContentList, EditorGroupContentList
        /// (TempContentID and TempParentContentID resolved to the saved ContentID) and EditorGroupCriteriaList (its
        /// TempEditorCriteriaItem saved first) are saved with it.
        /// </summary>
        public CEEditorGroup Save(CEAppSettings appSettings, CEEditorGroup item, string comment = "", bool deepSave = false)
        {
            CEEditorGroup retVal = SaveBase(item, deepSave);
            CEEditorGroup_JSON json = retVal as CEEditorGroup_JSON;

            if (json != null)
            {
                Dictionary<int, int> contentIDs = new Dictionary<int, int>();
                Func<int, int, int> resolve = (tempID, id) => tempID != 0 && contentIDs.ContainsKey(tempID) ? contentIDs[tempID] : id;

                foreach (CEContent_JSON content in json.ContentList ?? new CEContent_JSON[0])
                {
                    content.EditorGroupID = json.EditorGroupID;
                    contentIDs[content.TempContentID] = CSCContent.Instance().Save(appSettings, content).ContentID;
                }

                foreach (CEEditorGroupContent_JSON groupContent in json.EditorGroupContentList ?? new CEEditorGroupContent_JSON[0])
                {
                    groupContent.EditorGroupID = json.EditorGroupID;
                    groupContent.ContentID = resolve(groupContent.TempContentID, groupContent.ContentID);
                    groupContent.ParentContentID = resolve(groupContent.TempParentContentID, groupContent.ParentContentID);
                    CSCEditorGroupContent.Instance().Save(appSettings, groupContent);
                }

                foreach (CEEditorGroupCriteria_JSON groupCriteria in json.EditorGroupCriteriaList ?? new CEEditorGroupCriteria_JSON[0])
                {
                    groupCriteria.EditorGroupID = json.EditorGroupID;
                    groupCriteria.EditorCriteriaID = groupCriteria.TempEditorCriteriaItem == null ? groupCriteria.EditorCriteriaID
                        : CSCEditorCriteria.Instance().Save(appSettings, groupCriteria.TempEditorCriteriaItem).EditorCriteriaID;
                    CSCEditorGroupCriteria.Instance().Save(appSettings, groupCriteria);
                }
            }

            return retVal;
        }
    }
}
