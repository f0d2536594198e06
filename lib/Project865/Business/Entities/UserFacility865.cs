using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project865.Business.Entities;

namespace Project865.Business.Entities
{
    /// <summary>
    /// A facility a user selected.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserFacility865
    {
        [DataMember]
        public int UserFacilityID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int FacilityID { get; set; }

        [DataMember]
        public int StateID { get; set; }

        [DataMember]
        public bool Retired { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        [DataMember]
        public int? TransactionID { get; set; }
    }

    /// <summary>
    /// CEUserFacility865 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserFacility865JSON : CEUserFacility865
    {
    }

    /// <summary>
    /// List of CEUserFacility865.
    /// </summary>
    [Serializable]
    public class CEUserFacility865s : CEntityListBase<CEUserFacility865>
    {
    }

    /// <summary>
    /// Columns of CEUserFacility865, for sorting and filtering.
    /// </summary>
    public enum enColUserFacility865
    {
        None,
        UserFacilityID,
        UserID,
        FacilityID,
        StateID,
        Retired,
        DateAdded,
        DateModified,
        TransactionID
    }
}

namespace Project865.Service.Client
{
    /// <summary>
    /// Client of the "UserFacility865" table.
    /// </summary>
    public class CSCUserFacility865 : CSCBase<CSCUserFacility865, CEUserFacility865, CEUserFacility865s, enColUserFacility865>
    {
        /// <summary>The selections of UserID, FacilityID and StateID (0: any), sorted and paged.</summary>
        public CEUserFacility865s GetByForeignKey(int UserID = 0, int FacilityID = 0, int StateID = 0, enColUserFacility865 SortColumn = enColUserFacility865.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "UserID", UserID, "FacilityID", FacilityID, "StateID", StateID);
        }

        /// <summary>Inserts or updates the selection (stamping DateAdded or DateModified); returns it with its key.</summary>
        public CEUserFacility865 Save(CEAppSettings appSettings, CEUserFacility865 item, string comment = "", bool deepSave = false)
        {
            if (item != null && item.UserFacilityID == 0)
            {
                item.DateAdded = DateTime.Now;
            }
            else if (item != null)
            {
                item.DateModified = DateTime.Now;
            }
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the items.</summary>
        public void Delete(CEAppSettings appSettings, CEUserFacility865s items)
        {
            foreach (CEUserFacility865 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
