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
    /// UserDetail947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail947 : Project947.Business.Entities.Generated.CEUserDetail947Base
    {
        /// <summary>Sets the primary country.</summary>
        public void SetCountryValues(int countryID, string countryName)
        {
            CountryID = countryID;
            CountryIDName = countryName;
        }
    }

    /// <summary>
    /// CEUserDetail947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail947_JSON : CEUserDetail947
    {
    }

    /// <summary>
    /// List of CEUserDetail947.
    /// </summary>
    [Serializable]
    public class CEUserDetail947s : CEntityListBase<CEUserDetail947>
    {
    }

    /// <summary>
    /// Columns of CEUserDetail947, for sorting and filtering.
    /// </summary>
    public enum enColUserDetail947
    {
        None,
        UserDetailID,
        UserID,
        CountryID,
        AccountStatusID,
        Title,
        PhoneNumber,
        IsRecieveRequests,
        IsApproved,
        VerificationCode,
        LastActivated
    }

    /// <summary>
    /// Extra (computed) columns of CEUserDetail947 lists.
    /// </summary>
    public enum enColUserDetail947Ext
    {

    }
}

namespace Project947.Business.Entities.Generated
{
    /// <summary>
    /// Stored columns of CEUserDetail947.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserDetail947Base
    {
        [DataMember]
        public int UserDetailID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int? CountryID { get; set; }

        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public string UserEmail { get; set; }

        [DataMember]
        public int AccountStatusID { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public bool IsRecieveRequests { get; set; }

        [DataMember]
        public bool IsApproved { get; set; }

        [DataMember]
        public string VerificationCode { get; set; }

        [DataMember]
        public DateTime? LastActivated { get; set; }

        [IgnoreDataMember]
        public CEUserDepartment947 UserDepartment { get; set; }
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "UserDetail947" table.
    /// </summary>
    public class CSCUserDetail947 : CSCBase<CSCUserDetail947, CEUserDetail947, CEUserDetail947s, enColUserDetail947>
    {
        /// <summary>The detail of the user, or null; with the user's e-mail and country name, and the department when DeepLoad.</summary>
        public CEUserDetail947 GetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            CEUserDetail947 retVal = UserID == 0 ? null : GetByForeignKeyBase(null, true, 1, 1, "UserID", UserID).FirstOrDefault();
            if (retVal != null)
            {
                Fill(retVal, DeepLoad);
            }
            return retVal;
        }
        /// <summary>Inserts the row of UserID or updates the stored one; returns it with its key.</summary>
        public CEUserDetail947 Save(CEAppSettings appSettings, CEUserDetail947 item, string comment = "", bool deepSave = false)
        {
            CEUserDetail947 stored = item.UserDetailID == 0 ? GetByPrimaryKey(item.UserID) : null;
            if (stored != null)
            {
                item.UserDetailID = stored.UserDetailID;
            }
            return SaveBase(item, deepSave);
        }
        /// <summary>The details of the users (0 or -1: any) with that primary country, account status (2: active), role and request setting, with their e-mails.</summary>
        public CEUserDetail947s GetByForeignKey(int CountryID = 0, int AccountStatusID = 0, int RoleID = 0, int IsRecieveRequests = -1)
        {
            CEUserDetail947s all = GetByForeignKeyBase(null, true, 0, 0, "CountryID", CountryID, "AccountStatusID", AccountStatusID, "IsRecieveRequests", IsRecieveRequests < 0 ? null : (object)(IsRecieveRequests == 1));
            CEUserDetail947s retVal = PageBase(all.Where(o => CSCProject947.IsUserOf(o.UserID, 0, RoleID) && CSCProject947.IsUserDeleted(0, o.UserID)), 0, 0);
            foreach (CEUserDetail947 item in retVal)
            {
                Fill(item, false);
            }
            return retVal;
        }

        /// <summary>Sets the e-mail and country name (and the department when deep).</summary>
        private static void Fill(CEUserDetail947 item, bool deep)
        {
            CEUser user = CSCUser.Instance().GetByPrimaryKey(item.UserID);
            item.UserEmail = user == null ? null : user.Email;
            CECountry947 country = item.CountryID.GetValueOrDefault() == 0 ? null : CSCCountry947.Instance().GetByPrimaryKey(item.CountryID.Value);
            item.CountryIDName = country == null ? null : country.Name;
            if (deep)
            {
                item.UserDepartment = CSCUserDepartment947.Instance().GetByForeignKey(0, item.UserID).FirstOrDefault();
            }
        }
    }
}
