/*
 * Describes one piece of layout content, an HTML string and a location path, tied to a
 * classification, a component, a layout type and an editor group. The file also holds its list
 * type, its column enum and the table client. GetByForeignKey passes each key with its column name
 * to the shared base query, and SaveAll saves the list's items one at a time.
 */
using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Layout content of a classification component.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClassificationLayoutContent
    {
        [DataMember]
        public int ClassificationLayoutContentID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int ComponentID { get; set; }

        [DataMember]
        public int LayoutTypeID { get; set; }

        [DataMember]
        public int EditorGroupID { get; set; }

        [DataMember]
        public string LayoutContentLocationPath { get; set; }

        [DataMember]
        public string ContentHTML { get; set; }
    }

    /// <summary>
    /// List of CEClassificationLayoutContent.
    /// </summary>
    [Serializable]
    public class CEClassificationLayoutContents : CEntityListBase<CEClassificationLayoutContent>
    {
    }

    /// <summary>
    /// Columns of CEClassificationLayoutContent.
    /// </summary>
    public enum enColClassificationLayoutContent
    {
        /// <summary>
        /// None is the first value, so a default-initialized column means no column.
        /// </summary>
        None,
        ClassificationLayoutContentID,
        ClassificationID,
        ComponentID,
        LayoutTypeID,
        EditorGroupID,
        LayoutContentLocationPath,
        ContentHTML
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ClassificationLayoutContent" table.
    /// </summary>
    public class CSCClassificationLayoutContent : CSCBase<CSCClassificationLayoutContent, CEClassificationLayoutContent, CEClassificationLayoutContents, enColClassificationLayoutContent>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEClassificationLayoutContents GetByForeignKey(int ClassificationID = 0, int ComponentID = 0, int LayoutTypeID = 0, int EditorGroupID = 0, enColClassificationLayoutContent SortColumn = enColClassificationLayoutContent.LayoutContentLocationPath, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Column names and values alternate in pairs, in parameter order; with every default
            // the call sorts by LayoutContentLocationPath ascending.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ClassificationID", ClassificationID, "ComponentID", ComponentID, "LayoutTypeID", LayoutTypeID, "EditorGroupID", EditorGroupID);
        }

        /// <summary>Saves every item of the list.</summary>
        public CEClassificationLayoutContents SaveAll(CEAppSettings appSettings, CEClassificationLayoutContents items, string comment = "", bool deepSave = false)
        {
            // Items are saved in list order, with one SaveBase call for each.
            foreach (CEClassificationLayoutContent item in items)
            {
                // The item SaveBase returns is discarded; the list keeps its own item references.
                SaveBase(item, deepSave);
            }
            // Returns the same list instance that was passed in, not a new list.
            return items;
        }
    }
}
