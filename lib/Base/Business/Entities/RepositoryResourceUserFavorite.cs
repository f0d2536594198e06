using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A repository document a user marked as favourite.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryResourceUserFavorite
    {
        [DataMember]
        public int RepositoryResourceUserFavoriteID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public int UserID { get; set; }
    }

    /// <summary>
    /// List of CERepositoryResourceUserFavorite.
    /// </summary>
    [Serializable]
    public class CERepositoryResourceUserFavorites : CEntityListBase<CERepositoryResourceUserFavorite>
    {
    }

    /// <summary>
    /// Columns of CERepositoryResourceUserFavorite, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryResourceUserFavorite
    {
        RepositoryResourceUserFavoriteID,
        ResourceID,
        UserID
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "RepositoryResourceUserFavorite" table.
    /// </summary>
    public class CSCRepositoryResourceUserFavorite : CSCBase<CSCRepositoryResourceUserFavorite, CERepositoryResourceUserFavorite, CERepositoryResourceUserFavorites, enColRepositoryResourceUserFavorite>
    {
        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CERepositoryResourceUserFavorite Save(CEAppSettings appSettings, CERepositoryResourceUserFavorite item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the row.</summary>
        public bool Delete(CEAppSettings appSettings, CERepositoryResourceUserFavorite item)
        {
            return DeleteBase(item);
        }

        /// <summary>The user's favourite mark of the document, or null.</summary>
        public CERepositoryResourceUserFavorite GetByPrimaryKey(int ResourceID, int UserID)
        {
            return GetByForeignKeyBase(null, true, 0, 0, "ResourceID", ResourceID, "UserID", UserID).FirstOrDefault(o => o.ResourceID == ResourceID && o.UserID == UserID);
        }
    }
}
