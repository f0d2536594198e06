/*
 * Describes a component of a classification platform, with its label and whether it has several
 * editor groups, along with its list type, its column enum and the table client. GetByForeignKey
 * sends the two keys and a three-way flag, as column-name and value pairs, to the shared base
 * query.
 */
using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Component (module) of a classification platform.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEClassificationPlatformComponent
    {
        [DataMember]
        public int ClassificationPlatformComponentID { get; set; }

        [DataMember]
        public int ClassificationPlatformID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }

        [DataMember]
        public int ComponentID { get; set; }

        [DataMember]
        public string ComponentLabelName { get; set; }

        [DataMember]
        public bool HasMultipleEditorGroups { get; set; }
    }

    /// <summary>
    /// List of CEClassificationPlatformComponent.
    /// </summary>
    [Serializable]
    public class CEClassificationPlatformComponents : CEntityListBase<CEClassificationPlatformComponent>
    {
    }

    /// <summary>
    /// Columns of CEClassificationPlatformComponent.
    /// </summary>
    public enum enColClassificationPlatformComponent
    {
        None,
        ClassificationPlatformComponentID,
        ClassificationPlatformID,
        PlatformID,
        ComponentID,
        ComponentLabelName,
        HasMultipleEditorGroups,
        /// <summary>
        /// A sort-only value with no matching entity property; it is the default SortColumn of
        /// GetByForeignKey, and CEntityListBase.Sort finds no property by this name and leaves a
        /// list unchanged.
        /// </summary>
        CaseInsensitiveNameASC,
        _Unexpected
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ClassificationPlatformComponent" table.
    /// </summary>
    public class CSCClassificationPlatformComponent : CSCBase<CSCClassificationPlatformComponent, CEClassificationPlatformComponent, CEClassificationPlatformComponents, enColClassificationPlatformComponent>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEClassificationPlatformComponents GetByForeignKey(int ClassificationPlatformID = 0, int PlatformID = 0, int HasMultipleEditorGroups = -1, enColClassificationPlatformComponent SortColumn = enColClassificationPlatformComponent.CaseInsensitiveNameASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // The int flag becomes a nullable bool filter: any negative value such as -1 gives
            // null, 1 gives true, and 0 or 2 give false. So 0 here filters for false rather than
            // meaning any, unlike the two key filters.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ClassificationPlatformID", ClassificationPlatformID, "PlatformID", PlatformID, "HasMultipleEditorGroups", HasMultipleEditorGroups < 0 ? null : (object)(HasMultipleEditorGroups == 1));
        }
    }
}
