using System;
using System.Runtime.Serialization;
using System.Linq;
using System.Web;
using Welravia.Library.Utils;
using Base.Business.Entities;
using Welravia.Web.Utils;

namespace Base.Business.Entities
{
    /// <summary>
    /// A document (file or external link) of the repository.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResource
    {
        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        [Welravia.Library.Attributes.CAttributeFieldSetting(DBFieldName = "[DocumentTypeID]")]
        public int? DocumentTypeID { get; set; }

        [DataMember]
        public int? FileID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string title { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string ExternalMD5 { get; set; }

        [DataMember]
        public bool IsExternalLink { get; set; }

        [DataMember]
        public bool IsUserFavorite { get; set; }

        [DataMember]
        public string PropertyStr { get; set; }
        /// <summary>Fills PropertyStr with the document's name and file, for display.</summary>
        public void PopulatePropertyStr()
        {
            PropertyStr = string.Join(" ", new[] { Name, FileName }.Where(o => !string.IsNullOrEmpty(o)));
        }
    }

    /// <summary>
    /// CERepositoryResource as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResource_JSON : CERepositoryResource
    {
    }

    /// <summary>
    /// List of CERepositoryResource.
    /// </summary>
    [Serializable]
    public class CERepositoryResources : CEntityListBase<CERepositoryResource>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResource, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResource
    {
        ResourceID,
        DocumentTypeID,
        FileID,
        UserID,
        Name,
        title,
        FileName,
        ExternalMD5,
        IsExternalLink
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResource" table.
    /// </summary>
    public class CSCRepositoryResource : CSCBase<CSCRepositoryResource, CERepositoryResource, CERepositoryResources, enColRepositoryResource>
    {
        /// <summary>The row with this key, or null.</summary>
        public CERepositoryResource GetByPrimaryKey(int ResourceID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(ResourceID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CERepositoryResources GetByForeignKey(int? DocumentTypeID = 0, int UserID = 0, int FileID = 0, string SearchExternalMD5 = null, int IsExternalLinkSearch = -1, int ExcludeResourceID = 0, string SearchFileName = null, enColRepositoryResource SortColumn = enColRepositoryResource.title, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "DocumentTypeID", DocumentTypeID, "UserID", UserID, "FileID", FileID, "ExternalMD5", SearchExternalMD5, "IsExternalLink", IsExternalLinkSearch, "FileName", SearchFileName).Where(o => o.ResourceID != ExcludeResourceID), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the row (a new one is owned by the signed-in user); returns it with its key.</summary>
        public CERepositoryResource Save(CEAppSettings appSettings, CERepositoryResource item, string comment = "", bool deepSave = false)
        {
            if (item.ResourceID == 0 && item.UserID == 0)
            {
                item.UserID = CUtils.GetUser().AuthUserID;
            }
            return SaveBase(item, deepSave);
        }

        /// <summary>True when the signed-in user added the document.</summary>
        public bool IsOwner(int ResourceID)
        {
            CERepositoryResource item = GetByPrimaryKeyBase(ResourceID, false);
            return item != null && item.UserID != 0 && item.UserID == CUtils.GetUser().AuthUserID;
        }

        /// <summary>Deletes the document; unless IsForceDelete (which removes its links first), the database refuses it while an entity links to it.</summary>
        public bool Delete(CEAppSettings appSettings, CERepositoryResource item, bool IsForceDelete = false)
        {
            if (IsForceDelete)
            {
                ScalarBase("DELETE FROM \"RepositoryResourceActivity\" WHERE \"ResourceID\" = @p0; DELETE FROM \"RepositoryResourceEvent\" WHERE \"ResourceID\" = @p0;"
                    + " DELETE FROM \"RepositoryResourceKeyOpinionLeader\" WHERE \"ResourceID\" = @p0; DELETE FROM \"RepositoryResourceStudy\" WHERE \"ResourceID\" = @p0", item.ResourceID);
            }
            return DeleteBase(item);
        }
    }
}
