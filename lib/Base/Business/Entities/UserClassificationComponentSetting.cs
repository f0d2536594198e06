using System;
using System.Runtime.Serialization;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A named setting (JSON) a user keeps for a component of a classification.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserClassificationComponentSetting
    {
        [DataMember]
        public int UserClassificationComponentSettingID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int ClassificationID { get; set; }

        [DataMember]
        public int ComponentID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string JSON { get; set; }
    }

    /// <summary>
    /// List of CEUserClassificationComponentSetting.
    /// </summary>
    [Serializable]
    public class CEUserClassificationComponentSettings : CEntityListBase<CEUserClassificationComponentSetting>
    {
    }

    /// <summary>
    /// Columns of CEUserClassificationComponentSetting, for sorting and filtering.
    /// </summary>
    public enum enColUserClassificationComponentSetting
    {
        UserClassificationComponentSettingID,
        UserID,
        ClassificationID,
        ComponentID,
        Name,
        JSON
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "UserClassificationComponentSetting" table.
    /// </summary>
    public class CSCUserClassificationComponentSetting : CSCBase<CSCUserClassificationComponentSetting, CEUserClassificationComponentSetting, CEUserClassificationComponentSettings, enColUserClassificationComponentSetting>
    {
        /// <summary>The user's setting of that name for the classification's component, or null.</summary>
        public CEUserClassificationComponentSetting GetByPrimaryKey(int UserID, int ClassificationID, int ComponentID, string Name)
        {
            return QueryBase("SELECT * FROM \"UserClassificationComponentSetting\" WHERE \"UserID\" = @p0 AND \"ClassificationID\" = @p1"
                + " AND \"ComponentID\" = @p2 AND \"Name\" = @p3", UserID, ClassificationID, ComponentID, Name ?? "").FirstOrDefault();
        }

        /// <summary>Inserts or updates the setting; returns it with its key.</summary>
        public CEUserClassificationComponentSetting Save(CEAppSettings appSettings, CEUserClassificationComponentSetting item, string comment = "", bool deepSave = false)
        {
            if (item.UserClassificationComponentSettingID == 0)
            {
                CEUserClassificationComponentSetting existing = GetByPrimaryKey(item.UserID, item.ClassificationID, item.ComponentID, item.Name);
                item.UserClassificationComponentSettingID = existing != null ? existing.UserClassificationComponentSettingID : 0;
            }
            return SaveBase(item, deepSave);
        }
    }
}
