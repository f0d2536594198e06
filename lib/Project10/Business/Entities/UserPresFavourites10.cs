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
    /// User pres favourites of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPresFavourites10
    {
        [DataMember]
        public int FavouriteID { get; set; }

        [DataMember]
        public int PresentationID { get; set; }

        [DataMember]
        public int AuthUserID { get; set; }
    }

    /// <summary>
    /// CEUserPresFavourites10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserPresFavourites10_JSON : CEUserPresFavourites10
    {
    }

    /// <summary>
    /// List of CEUserPresFavourites10.
    /// </summary>
    [Serializable]
    public class CEUserPresFavourites10s : CEntityListBase<CEUserPresFavourites10>
    {
    }

    /// <summary>
    /// Columns of CEUserPresFavourites10, for sorting and filtering.
    /// </summary>
    public enum enColUserPresFavourites10
    {
        None,
        FavouriteID,
        PresentationID,
        AuthUserID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "UserPresFavourites10" table.
    /// </summary>
    public class CSCUserPresFavourites10 : CSCBase<CSCUserPresFavourites10, CEUserPresFavourites10, CEUserPresFavourites10s, enColUserPresFavourites10>
    {
        /// <summary>The user pres favouritess that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEUserPresFavourites10s GetByForeignKey(int AuthUserID = 0, int PresentationID = 0, enColUserPresFavourites10 SortColumn = enColUserPresFavourites10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AuthUserID", AuthUserID, "PresentationID", PresentationID);
        }

        /// <summary>The user pres favourites with this key, or null.</summary>
        public CEUserPresFavourites10 GetByPrimaryKey(int UserPresFavouritesID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(UserPresFavouritesID, DeepLoad);
        }

        /// <summary>Inserts or updates the user pres favourites; returns it with its key.</summary>
        public CEUserPresFavourites10 Save(CEAppSettings appSettings, CEUserPresFavourites10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the user pres favouritess.</summary>
        public void Delete(CEAppSettings appSettings, CEUserPresFavourites10s items)
        {
            foreach (CEUserPresFavourites10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
