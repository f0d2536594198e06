/*
 * Stores and looks up rows that link a user to a presentation under a role, with an active flag.
 * The entity, its list type and its column enum are the type arguments of the client, which
 * forwards saving, deleting and filtered reads to the CSCBase helpers. Reads pass each filter as a
 * column name paired with a value, and GetByForeignKey turns the integer IsActive filter into a
 * nullable boolean before handing it on.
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
    /// UserExternalPresentation947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserExternalPresentation947
    {
        [DataMember]
        public int UserExternalPresentationID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int PresentationID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// List of CEUserExternalPresentation947.
    /// </summary>
    [Serializable]
    public class CEUserExternalPresentation947s : CEntityListBase<CEUserExternalPresentation947>
    {
    }

    /// <summary>
    /// Columns of CEUserExternalPresentation947, for sorting and filtering.
    /// </summary>
    public enum enColUserExternalPresentation947
    {
        None,
        UserExternalPresentationID,
        UserID,
        PresentationID,
        RoleID,
        IsActive,
        NIL
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserExternalPresentation947" table.
    /// </summary>
    public class CSCUserExternalPresentation947 : CSCBase<CSCUserExternalPresentation947, CEUserExternalPresentation947, CEUserExternalPresentation947s, enColUserExternalPresentation947>
    {
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEUserExternalPresentation947 Save(CEAppSettings appSettings, CEUserExternalPresentation947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, IEnumerable<CEUserExternalPresentation947> items)
        {
            // ToList copies the items before the loop, so a lazily built sequence is read once,
            // before any row is deleted. A failing DeleteBase stops the loop and leaves the
            // remaining items undeleted.
            foreach (CEUserExternalPresentation947 item in items.ToList())
            {
                DeleteBase(item);
            }
        }
        /// <summary>The presentations of the user, presentation and role (0: any), active (-1: any), sorted and paged.</summary>
        public CEUserExternalPresentation947s GetByForeignKey(int filterUserId = 0, int PresentationID = 0, int RoleID = 0, int IsActive = -1, enColUserExternalPresentation947 SortColumn = enColUserExternalPresentation947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // filterUserId is matched against the "UserID" column. IsActive -1 (any negative)
            // becomes null, 1 becomes true, and any other non-negative value becomes false, so
            // both 0 and 2 select the inactive rows.
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", filterUserId, "PresentationID", PresentationID, "RoleID", RoleID, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1));
        }
    }
}
