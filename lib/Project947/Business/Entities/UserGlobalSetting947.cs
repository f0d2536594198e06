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
    /// UserGlobalSetting947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserGlobalSetting947
    {
        [DataMember]
        public int UserGlobalSettingID { get; set; }

        [DataMember]
        public int GlobalSettingID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// List of CEUserGlobalSetting947.
    /// </summary>
    [Serializable]
    public class CEUserGlobalSetting947s : CEntityListBase<CEUserGlobalSetting947>
    {
    }

    /// <summary>
    /// Columns of CEUserGlobalSetting947, for sorting and filtering.
    /// </summary>
    public enum enColUserGlobalSetting947
    {
        None,
        UserGlobalSettingID,
        GlobalSettingID,
        UserID,
        Value
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserGlobalSetting947" table.
    /// </summary>
    public class CSCUserGlobalSetting947 : CSCBase<CSCUserGlobalSetting947, CEUserGlobalSetting947, CEUserGlobalSetting947s, enColUserGlobalSetting947>
    {
        /// <summary>The row of GlobalSettingID, UserID, or null.</summary>
        public CEUserGlobalSetting947 GetByPrimaryKey(int GlobalSettingID, int UserID, bool DeepLoad = false)
        {
            return GlobalSettingID == 0 || UserID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "GlobalSettingID", GlobalSettingID, "UserID", UserID).FirstOrDefault();
        }
        /// <summary>Inserts the row of GlobalSettingID, UserID or updates the stored one; returns it with its key.</summary>
        public CEUserGlobalSetting947 Save(CEAppSettings appSettings, CEUserGlobalSetting947 item, string comment = "", bool deepSave = false)
        {
            CEUserGlobalSetting947 stored = item.UserGlobalSettingID == 0 ? GetByPrimaryKey(item.GlobalSettingID, item.UserID) : null;
            if (stored != null)
            {
                item.UserGlobalSettingID = stored.UserGlobalSettingID;
            }
            return SaveBase(item, deepSave);
        }
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEUserGlobalSetting947s GetByForeignKey(int GlobalSettingID = 0, int UserID = 0, enColUserGlobalSetting947 SortColumn = enColUserGlobalSetting947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "GlobalSettingID", GlobalSettingID, "UserID", UserID);
        }
    }
}
