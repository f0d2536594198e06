/*
 * Stores users' ratings of key opinion leaders and reads and writes them through a CSCBase table
 * client. A rating is found by the triple KeyOpinionLeaderID, KeyOpinionLeaderTypeID and UserID.
 * Save uses GetByPrimaryKey on that triple to take over the stored row's ID, so a fresh object for
 * an existing triple updates that row. GetByForeignKey returns filtered, sorted and paged lists.
 * It then fills each row's user names from CSCUser, with one lookup per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// KeyOpinionLeaderUserRating947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderUserRating947
    {
        [DataMember]
        public int KeyOpinionLeaderUserRatingID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderTypeID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public short RatedValue { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        /// <summary>
        /// Not a sort column. GetByForeignKey overwrites this and Username from the user of UserID,
        /// and sets both to null when no such user is found.
        /// </summary>
        [DataMember]
        public string UserDisplayName { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public DateTime? RatedTimestamp { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderUserRating947.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderUserRating947s : CEntityListBase<CEKeyOpinionLeaderUserRating947>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderUserRating947, for sorting and filtering.
    /// </summary>
    public enum enColKeyOpinionLeaderUserRating947
    {
        /// <summary>
        /// RatedValue, UserDisplayName and Username have no member here, so GetByForeignKey cannot
        /// sort by them.
        /// </summary>
        None,
        KeyOpinionLeaderUserRatingID,
        KeyOpinionLeaderID,
        KeyOpinionLeaderTypeID,
        UserID,
        DateModified,
        RatedTimestamp
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderUserRating947" table.
    /// </summary>
    public class CSCKeyOpinionLeaderUserRating947 : CSCBase<CSCKeyOpinionLeaderUserRating947, CEKeyOpinionLeaderUserRating947, CEKeyOpinionLeaderUserRating947s, enColKeyOpinionLeaderUserRating947>
    {
        /// <summary>The row of KeyOpinionLeaderID, KeyOpinionLeaderTypeID, UserID, or null.</summary>
        public CEKeyOpinionLeaderUserRating947 GetByPrimaryKey(int KeyOpinionLeaderID, int KeyOpinionLeaderTypeID, int UserID)
        {
            // If any key part is zero, null is returned without a query. Otherwise one row is
            // asked for (page size 1, page 1, no sort column), and FirstOrDefault gives null when
            // nothing matches. For example, (5, 2, 0) returns null at once.
            return KeyOpinionLeaderID == 0 || KeyOpinionLeaderTypeID == 0 || UserID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "KeyOpinionLeaderID", KeyOpinionLeaderID, "KeyOpinionLeaderTypeID", KeyOpinionLeaderTypeID, "UserID", UserID).FirstOrDefault();
        }
        /// <summary>Inserts the row of KeyOpinionLeaderID, KeyOpinionLeaderTypeID, UserID or updates the stored one; returns it with its key.</summary>
        public CEKeyOpinionLeaderUserRating947 Save(CEAppSettings appSettings, CEKeyOpinionLeaderUserRating947 item, string comment = "", bool deepSave = false)
        {
            // Only an item whose ID is 0 is looked up by its triple. A triple with any zero part
            // gives null here, and the item is saved as given.
            CEKeyOpinionLeaderUserRating947 stored = item.KeyOpinionLeaderUserRatingID == 0 ? GetByPrimaryKey(item.KeyOpinionLeaderID, item.KeyOpinionLeaderTypeID, item.UserID) : null;
            if (stored != null)
            {
                // Copying the stored ID makes SaveBase write to the existing rating rather than
                // add a second row for the same leader, type and user.
                item.KeyOpinionLeaderUserRatingID = stored.KeyOpinionLeaderUserRatingID;
            }
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEKeyOpinionLeaderUserRating947 item)
        {
            return DeleteBase(item);
        }
        /// <summary>The ratings of the KOL, type, user and value (0: any), with the users' names; sorted and paged.</summary>
        public CEKeyOpinionLeaderUserRating947s GetByForeignKey(int KeyOpinionLeaderID = 0, int KeyOpinionLeaderTypeID = 0, int UserID = 0, int RatedValue = 0, enColKeyOpinionLeaderUserRating947 sortCol = enColKeyOpinionLeaderUserRating947.DateModified, bool sortAsc = false, int pageSize = 0, int pageNum = 0)
        {
            // A RatedValue of 0 is sent as null instead of as a zero rating. Other values are
            // boxed as short to match the RatedValue property.
            CEKeyOpinionLeaderUserRating947s retVal = GetByForeignKeyBase(sortCol, sortAsc, pageSize, pageNum, "KeyOpinionLeaderID", KeyOpinionLeaderID, "KeyOpinionLeaderTypeID", KeyOpinionLeaderTypeID, "UserID", UserID, "RatedValue", RatedValue == 0 ? null : (object)(short)RatedValue);
            foreach (CEKeyOpinionLeaderUserRating947 item in retVal)
            {
                CEUser user = CSCUser.Instance().GetByPrimaryKey(item.UserID);
                item.UserDisplayName = user == null ? null : user.GetFullDisplayName();
                item.Username = user == null ? null : user.Username;
            }
            return retVal;
        }
    }
}
