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
    /// GlobalSetting947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEGlobalSetting947
    {
        [DataMember]
        public int GlobalSettingID { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// List of CEGlobalSetting947.
    /// </summary>
    [Serializable]
    public class CEGlobalSetting947s : CEntityListBase<CEGlobalSetting947>
    {
    }

    /// <summary>
    /// Columns of CEGlobalSetting947, for sorting and filtering.
    /// </summary>
    public enum enColGlobalSetting947
    {
        None,
        GlobalSettingID,
        Value
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "GlobalSetting947" table.
    /// </summary>
    public class CSCGlobalSetting947 : CSCBase<CSCGlobalSetting947, CEGlobalSetting947, CEGlobalSetting947s, enColGlobalSetting947>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEGlobalSetting947 GetByPrimaryKey(int GlobalSettingID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(GlobalSettingID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEGlobalSetting947 Save(CEAppSettings appSettings, CEGlobalSetting947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
