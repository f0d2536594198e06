using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Resource (file) of the editor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorResource
    {
        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int? RepositoryResourceID { get; set; }

        [DataMember]
        public int? FileID { get; set; }

        [DataMember]
        public int? ThumbnailFileID { get; set; }

        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public object ExtDetail { get; set; }

        [DataMember]
        public CEEditorResourcePlatforms Platforms { get; set; }

        [DataMember]
        public CEEditorResourceRoles Roles { get; set; }
    }

    /// <summary>
    /// CEEditorResource as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorResource_JSON : CEEditorResource, IFileEntity
    {
        [IgnoreDataMember]
        public string BaseUploadFolderPath { get; set; }

        [IgnoreDataMember]
        public string BaseDestinationFolderPath { get; set; }

        [IgnoreDataMember]
        public Func<string, string> CalculateMD5 { get; set; }

        /// <summary>The validation errors of the item (a name is required).</summary>
        public List<string> Validate(bool deepSave)
        {
            List<string> retVal = new List<string>();
            if (string.IsNullOrWhiteSpace(Name))
            {
                retVal.Add("Name is required.");
            }
            return retVal;
        }
    }

    /// <summary>
    /// List of CEEditorResource.
    /// </summary>
    [Serializable]
    public class CEEditorResources : CEntityListBase<CEEditorResource>
    {
    }

    /// <summary>
    /// Columns of CEEditorResource.
    /// </summary>
    public enum enColEditorResource
    {
        None,
        ResourceID,
        RepositoryResourceID,
        FileID,
        ThumbnailFileID,
        CategoryID,
        Name,
        NIL,
        ResourceName
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorResource" table.
    /// </summary>
    public class CSCEditorResource : CSCBase<CSCEditorResource, CEEditorResource, CEEditorResources, enColEditorResource>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEEditorResource GetByPrimaryKey(int ResourceID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ResourceID, DeepLoad);
        }

        /// <summary>The resources of the repository resource, file and thumbnail (0 or null: any), of the category and platform (0: any); IsFilterRoleID 1 keeps the ones limited to roles, 0 the others.</summary>
        public CEEditorResources GetByForeignKey(int? RepositoryResourceID = 0, int? FileID = 0, int? ThumbnailFileID = 0, int FilterCategoryID = 0, int FilterPlatformID = 0, int IsFilterRoleID = -1, enColEditorResource SortColumn = enColEditorResource.ResourceName, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            object sort = SortColumn == enColEditorResource.ResourceName ? enColEditorResource.Name : SortColumn;
            CEEditorResources all = GetByForeignKeyBase(sort, SortAscending, 0, 0, "RepositoryResourceID", RepositoryResourceID, "FileID", FileID, "ThumbnailFileID", ThumbnailFileID, "CategoryID", FilterCategoryID);
            HashSet<int> onPlatform = FilterPlatformID == 0 ? null : ResourceIDs("SELECT \"ResourceID\" FROM \"EditorResourcePlatform\" WHERE \"PlatformID\" = @p0", FilterPlatformID);
            HashSet<int> withRoles = IsFilterRoleID < 0 ? null : ResourceIDs("SELECT \"ResourceID\" FROM \"EditorResourceRole\"");
            return PageBase(all.Where(o => (onPlatform == null || onPlatform.Contains(o.ResourceID)) && (withRoles == null || withRoles.Contains(o.ResourceID) == (IsFilterRoleID == 1))), PageSize, PageNum);
        }

        /// <summary>The keys of the resources the link query returns.</summary>
        private HashSet<int> ResourceIDs(string linkSql, params object[] parameters)
        {
            CEEditorResources linked = QueryBase("SELECT * FROM \"EditorResource\" WHERE \"ResourceID\" IN (" + linkSql + ")", parameters);
            return new HashSet<int>(linked.Select(o => o.ResourceID));
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEEditorResource Save(CEAppSettings appSettings, CEEditorResource item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEEditorResource item)
        {
            return DeleteBase(item);
        }
    }
}
