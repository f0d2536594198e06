using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Links a user of the presentation builder (by its mapping user id) to a platform user.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPresentationBuilderDetail
    {
        [DataMember]
        public int UserPresentationBuilderDetailID { get; set; }

        [DataMember]
        public string MappingUserID { get; set; }

        [DataMember]
        public int UserID { get; set; }
    }

    /// <summary>
    /// List of CEUserPresentationBuilderDetail.
    /// </summary>
    [Serializable]
    public class CEUserPresentationBuilderDetails : CEntityListBase<CEUserPresentationBuilderDetail>
    {
    }

    /// <summary>
    /// Columns of CEUserPresentationBuilderDetail, for sorting and filtering.
    /// </summary>
    public enum enColUserPresentationBuilderDetail
    {
        UserPresentationBuilderDetailID,
        MappingUserID,
        UserID
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "UserPresentationBuilderDetail" table.
    /// </summary>
    public class CSCUserPresentationBuilderDetail : CSCBase<CSCUserPresentationBuilderDetail, CEUserPresentationBuilderDetail, CEUserPresentationBuilderDetails, enColUserPresentationBuilderDetail>
    {
        /// <summary>The link of the mapping user id, or null.</summary>
        public CEUserPresentationBuilderDetail GetByPrimaryKey(string MappingUserID, bool DeepLoad = false)
        {
            return string.IsNullOrEmpty(MappingUserID) ? null
                : GetByForeignKeyBase(null, true, 1, 1, "MappingUserID", MappingUserID).FirstOrDefault();
        }

        /// <summary>Inserts or updates the link (one per mapping user id); returns it with its key.</summary>
        public CEUserPresentationBuilderDetail Save(CEAppSettings appSettings, CEUserPresentationBuilderDetail item, string comment = "", bool deepSave = false)
        {
            if (item.UserPresentationBuilderDetailID == 0)
            {
                CEUserPresentationBuilderDetail existing = GetByPrimaryKey(item.MappingUserID);
                item.UserPresentationBuilderDetailID = existing != null ? existing.UserPresentationBuilderDetailID : 0;
            }
            return SaveBase(item, deepSave);
        }
    }
}
