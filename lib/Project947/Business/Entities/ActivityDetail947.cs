/*
 * Stores an address (lines, city, state or province, country) for an activity, with a list type, a
 * sort and filter column enum, and a table client. The client's GetByPrimaryKey looks rows up by
 * ActivityID through the base foreign-key query, not by ActivityDetailID.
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
    /// ActivityDetail947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEActivityDetail947
    {
        [DataMember]
        public int ActivityDetailID { get; set; }

        [DataMember]
        public int ActivityID { get; set; }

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
        /// Has no member in enColActivityDetail947, so it cannot be picked as a sort or filter
        /// column.
        /// </summary>
        [DataMember]
        public string CountryIDName { get; set; }
    }

    /// <summary>
    /// List of CEActivityDetail947.
    /// </summary>
    [Serializable]
    public class CEActivityDetail947s : CEntityListBase<CEActivityDetail947>
    {
    }

    /// <summary>
    /// Columns of CEActivityDetail947, for sorting and filtering.
    /// </summary>
    public enum enColActivityDetail947
    {
        None,
        ActivityDetailID,
        ActivityID,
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
    /// Client of the "ActivityDetail947" table.
    /// </summary>
    public class CSCActivityDetail947 : CSCBase<CSCActivityDetail947, CEActivityDetail947, CEActivityDetail947s, enColActivityDetail947>
    {
        /// <summary>The row of ActivityID, or null.</summary>
        public CEActivityDetail947 GetByPrimaryKey(int ActivityID, bool DeepLoad = false)
        {
            // ActivityID 0 returns null without a query. Otherwise it asks for page 1 with a page
            // size of 1, filtered on ActivityID, so at most one row comes back even if several
            // match. FirstOrDefault then gives null when none match.
            return ActivityID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "ActivityID", ActivityID).FirstOrDefault();
        }
    }
}
