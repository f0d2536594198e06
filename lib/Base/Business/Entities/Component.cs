using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Component (module) of the platform.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEComponent
    {
        [DataMember]
        public int ComponentID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public int TYPE_ID { get; set; }

        [DataMember]
        public int? LinkEditorForeignTypeID { get; set; }

        [DataMember]
        public string OptionJSON { get; set; }
    }

    /// <summary>
    /// List of CEComponent.
    /// </summary>
    [Serializable]
    public class CEComponents : CEntityListBase<CEComponent>
    {
    }

    /// <summary>
    /// Columns of CEComponent.
    /// </summary>
    public enum enColComponent
    {
        None,
        ComponentID,
        Name,
        DisplayName,
        TYPE_ID,
        LinkEditorForeignTypeID,
        OptionJSON,
        CaseInsensitiveNameASC,
        EvidenceCompendium
    }

    /// <summary>
    /// Components the code names (ComponentID).
    /// </summary>
    public enum enCEComponent
    {
        None = 0,
        EditorModuleDocument = 1
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Component" table.
    /// </summary>
    public class CSCComponent : CSCBase<CSCComponent, CEComponent, CEComponents, enColComponent>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEComponent GetByPrimaryKey(int ComponentID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ComponentID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEComponents GetByForeignKey(int? LinkEditorForeignTypeID = 0, enColComponent SortColumn = enColComponent.CaseInsensitiveNameASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "LinkEditorForeignTypeID", LinkEditorForeignTypeID);
        }
    }
}
