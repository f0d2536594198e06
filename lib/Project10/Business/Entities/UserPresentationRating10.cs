using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// User presentation rating of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPresentationRating10
    {
        [DataMember]
        public int UserPresentationRatingID { get; set; }

        [DataMember]
        public double? Rating { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int PresentationRatingID { get; set; }

        [DataMember]
        public int AuthUserID { get; set; }
    }

    /// <summary>
    /// CEUserPresentationRating10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPresentationRating10_JSON : CEUserPresentationRating10
    {
    }

    /// <summary>
    /// List of CEUserPresentationRating10.
    /// </summary>
    [Serializable]
    public class CEUserPresentationRating10s : CEntityListBase<CEUserPresentationRating10>
    {
    }

    /// <summary>
    /// Columns of CEUserPresentationRating10, for sorting and filtering.
    /// </summary>
    public enum enColUserPresentationRating10
    {
        None,
        UserPresentationRatingID,
        Rating,
        UserID,
        PresentationRatingID,
        AuthUserID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "UserPresentationRating10" table.
    /// </summary>
    public class CSCUserPresentationRating10 : CSCBase<CSCUserPresentationRating10, CEUserPresentationRating10, CEUserPresentationRating10s, enColUserPresentationRating10>
    {
        /// <summary>The user presentation ratings that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEUserPresentationRating10s GetByForeignKey(int AuthUserID = 0, int PresentationRatingID = 0, enColUserPresentationRating10 SortColumn = enColUserPresentationRating10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", AuthUserID, "PresentationRatingID", PresentationRatingID);
        }

        /// <summary>Inserts or updates the user presentation rating; returns it with its key.</summary>
        public CEUserPresentationRating10 Save(CEAppSettings appSettings, CEUserPresentationRating10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the user presentation rating; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEUserPresentationRating10 item)
        {
            return DeleteBase(item);
        }
        /// <summary>Deletes the user presentation ratings.</summary>
        public void Delete(CEAppSettings appSettings, CEUserPresentationRating10s items)
        {
            foreach (CEUserPresentationRating10 item in items)
            {
                DeleteBase(item);
            }
        }

        /// <summary>The user presentation rating with this key, or null.</summary>
        public CEUserPresentationRating10 GetByPrimaryKey(int UserPresentationRatingID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(UserPresentationRatingID, DeepLoad);
        }
    }
}
