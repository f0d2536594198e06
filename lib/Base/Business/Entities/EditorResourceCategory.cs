/*
 * Defines the resource category row with its nested component links and files, a front-end
 * subclass carrying a save flag, the list type, a column enum and a table client. GetByForeignKey
 * loads every category sorted, keeps those linked to one component by asking the
 * category-component client, and pages the result in memory. Save stores the category first. Then,
 * when the posted flag is set and deepSave is off, it saves each nested component link under the
 * category's key.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Category of editor resources.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorResourceCategory
    {
        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public string CategoryCode { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CEEditorResourceCategoryComponents EditorResourceCategoryComponents { get; set; }

        [DataMember]
        public CEEditorResourceCategoryFiles Files { get; set; }
    }

    /// <summary>
    /// CEEditorResourceCategory as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorResourceCategory_JSON : CEEditorResourceCategory
    {
        /// <summary>
        /// When this is true, the client's Save also saves the nested
        /// EditorResourceCategoryComponents after the category itself.
        /// </summary>
        [DataMember]
        public bool IsSaveReferenceList { get; set; }
    }

    /// <summary>
    /// List of CEEditorResourceCategory.
    /// </summary>
    [Serializable]
    public class CEEditorResourceCategorys : CEntityListBase<CEEditorResourceCategory>
    {
    }

    /// <summary>
    /// Columns of CEEditorResourceCategory.
    /// </summary>
    public enum enColEditorResourceCategory
    {
        None,
        CategoryID,
        CategoryCode,
        Name
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorResourceCategory" table.
    /// </summary>
    public class CSCEditorResourceCategory : CSCBase<CSCEditorResourceCategory, CEEditorResourceCategory, CEEditorResourceCategorys, enColEditorResourceCategory>
    {
        /// <summary>The category, or null.</summary>
        public CEEditorResourceCategory GetByPrimaryKey(int CategoryID, bool DeepLoad = false, object LoadOption = null)
        {
            return GetByPrimaryKeyBase(CategoryID, DeepLoad);
        }

        /// <summary>The categories linked to the component (0: any), sorted and paged.</summary>
        public CEEditorResourceCategorys GetByForeignKey(int FilterCategoryComponentID = 0, enColEditorResourceCategory SortColumn = enColEditorResourceCategory.CategoryCode, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Paging arguments are 0 here so that the whole sorted set is loaded; paging happens
            // after the component filter.
            CEEditorResourceCategorys all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0);
            // Queries the link table with CategoryID 0 and the component key, collecting the keys
            // of the categories linked to that component. A null set means no filtering.
            HashSet<int> linked = FilterCategoryComponentID == 0 ? null : new HashSet<int>(CSCEditorResourceCategoryComponent.Instance().GetByForeignKey(0, FilterCategoryComponentID).Select(o => o.CategoryID));
            // Where keeps the order returned by the base query, so PageBase pages a sequence that
            // is already sorted and filtered.
            return PageBase(all.Where(o => linked == null || linked.Contains(o.CategoryID)), PageSize, PageNum);
        }

        /// <summary>Saves the category; with IsSaveReferenceList also its component links.</summary>
        public CEEditorResourceCategory Save(CEAppSettings appSettings, CEEditorResourceCategory item, string comment = "", bool deepSave = false)
        {
            CEEditorResourceCategory retVal = SaveBase(item, deepSave);
            CEEditorResourceCategory_JSON posted = item as CEEditorResourceCategory_JSON;
            // Link saving needs all four conditions: a posted _JSON item, the flag set, a non-null
            // link list, and deepSave false.
            if (posted != null && posted.IsSaveReferenceList && item.EditorResourceCategoryComponents != null && !deepSave)
            {
                foreach (CEEditorResourceCategoryComponent link in item.EditorResourceCategoryComponents)
                {
                    // Each link is stamped with the category's key before it is saved, replacing
                    // whatever CategoryID it carried.
                    link.CategoryID = item.CategoryID;
                    CSCEditorResourceCategoryComponent.Instance().Save(appSettings, link, comment);
                }
            }
            // The method returns the result of SaveBase, not the outcome of the link saves.
            return retVal;
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEEditorResourceCategory item)
        {
            return DeleteBase(item);
        }
    }
}
