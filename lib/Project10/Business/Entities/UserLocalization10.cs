using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using Welravia.Library.Utils;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;
using Welravia.Web.Utils;

namespace Project10.Business.Entities
{
    /// <summary>
    /// User localization of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserLocalization10
    {
        [DataMember]
        public int UserLocalizationID { get; set; }

        [DataMember]
        public int LocalizationTypeID { get; set; }
    }

    /// <summary>
    /// List of CEUserLocalization10.
    /// </summary>
    [Serializable]
    public class CEUserLocalization10s : CEntityListBase<CEUserLocalization10>
    {
    }

    /// <summary>
    /// Columns of CEUserLocalization10, for sorting and filtering.
    /// </summary>
    public enum enColUserLocalization10
    {
        None,
        UserLocalizationID,
        LocalizationTypeID
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "UserLocalization10" table.
    /// </summary>
    public class CSCUserLocalization10 : CSCBase<CSCUserLocalization10, CEUserLocalization10, CEUserLocalization10s, enColUserLocalization10>
    {
        /// <summary>The user localization with this key, or null.</summary>
        public CEUserLocalization10 GetByPrimaryKey(int UserLocalizationID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(UserLocalizationID, DeepLoad);
        }

        /// <summary>Inserts or updates the user localization; returns it with its key.</summary>
        public CEUserLocalization10 Save(CEAppSettings appSettings, CEUserLocalization10 item, string comment = "", bool deepSave = false)
        {
            // one row per user, keyed by the user's ID (none given: the signed-in user); the first save makes it
            if (item != null && item.UserLocalizationID == 0)
            {
                item.UserLocalizationID = CUtils.GetUser().AuthUserID;
            }

            if (item != null && item.UserLocalizationID != 0)
            {
                ScalarBase("INSERT INTO \"UserLocalization10\" (\"UserLocalizationID\") VALUES (@p0) ON CONFLICT DO NOTHING", item.UserLocalizationID);
            }

            return SaveBase(item, deepSave);
        }
    }
}
