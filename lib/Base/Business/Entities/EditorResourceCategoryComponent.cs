using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Component of an editor resource category.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorResourceCategoryComponent
    {
        [DataMember]
        public int CategoryComponentID { get; set; }

        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public int ComponentID { get; set; }
    }

    /// <summary>
    /// List of CEEditorResourceCategoryComponent.
    /// </summary>
    [Serializable]
    public class CEEditorResourceCategoryComponents : CEntityListBase<CEEditorResourceCategoryComponent>
    {
    }

    /// <summary>
    /// Columns of CEEditorResourceCategoryComponent.
    /// </summary>
    public enum enColEditorResourceCategoryComponent
    {
        None,
        CategoryComponentID,
        CategoryID,
        ComponentID
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorResourceCategoryComponent" table.
    /// </summary>
    public class CSCEditorResourceCategoryComponent : CSCBase<CSCEditorResourceCategoryComponent, CEEditorResourceCategoryComponent, CEEditorResourceCategoryComponents, enColEditorResourceCategoryComponent>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEEditorResourceCategoryComponents GetByForeignKey(int CategoryID = 0, int ComponentID = 0, enColEditorResourceCategoryComponent SortColumn = enColEditorResourceCategoryComponent.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "CategoryID", CategoryID, "ComponentID", ComponentID);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEEditorResourceCategoryComponent Save(CEAppSettings appSettings, CEEditorResourceCategoryComponent item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
