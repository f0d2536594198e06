/*
 * Holds an event's address (two lines, city, state or province, country key and name) and reads
 * back the first row found for a given EventID through the shared base query.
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
    /// EventDetail947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEventDetail947
    {
        [DataMember]
        public int EventDetailID { get; set; }

        [DataMember]
        public int EventID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public string AddressLine1 { get; set; }

        [DataMember]
        public string AddressLine2 { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string StateProvince { get; set; }

        /// <summary>
        /// Sent with the other members, but it has no member in enColEventDetail947, so it cannot
        /// be chosen as a sort or filter column through that enum.
        /// </summary>
        [DataMember]
        public string CountryIDName { get; set; }
    }

    /// <summary>
    /// List of CEEventDetail947.
    /// </summary>
    [Serializable]
    public class CEEventDetail947s : CEntityListBase<CEEventDetail947>
    {
    }

    /// <summary>
    /// Columns of CEEventDetail947, for sorting and filtering.
    /// </summary>
    public enum enColEventDetail947
    {
        None,
        EventDetailID,
        EventID,
        CountryID,
        AddressLine1,
        AddressLine2,
        City,
        StateProvince
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "EventDetail947" table.
    /// </summary>
    public class CSCEventDetail947 : CSCBase<CSCEventDetail947, CEEventDetail947, CEEventDetail947s, enColEventDetail947>
    {
        /// <summary>The row of EventID, or null.</summary>
        public CEEventDetail947 GetByPrimaryKey(int EventID, bool DeepLoad = false)
        {
            // EventID 0 returns null without a query. Any other value asks the base for page 1
            // with page size 1, a null sort column and a filter on EventID. FirstOrDefault then
            // yields null when no row matches.
            return EventID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "EventID", EventID).FirstOrDefault();
        }
    }
}
