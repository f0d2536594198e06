/*
 * Extends the JSON user with profile fields, password entry fields, an error message and child
 * collections for department, detail, presentations, countries and platform access. PopulateItem
 * copies a plain CEUser into this item by reflection and leaves the fields added here untouched.
 * The column enum lists only the scalar fields added here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;

namespace Project947.Business.Entities
{
    /// <summary>
    /// UserBase947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEUserBase947 : CEUserJSON
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string PhoneNo { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        public int RoleID { get; set; }

        [DataMember]
        public int DepartmentID { get; set; }

        [DataMember]
        public bool IsRecieveRequests { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string ConfirmPassword { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Not touched by PopulateItem, which copies only properties that CEUser declares or
        /// inherits.
        /// </summary>
        [DataMember]
        public CEUserDepartment947 UserDepartment { get; set; }

        [DataMember]
        public CEUserDetail947 UserDetail { get; set; }

        [DataMember]
        public CEUserExternalPresentation947[] UserPresentations { get; set; }

        [DataMember]
        public CEUserCountry947[] UserCountries { get; set; }

        [DataMember]
        public CEUserPlatformAccess947[] UserPlatformAccessList { get; set; }

        /// <summary>Copies the user's own fields into this item.</summary>
        public void PopulateItem(CEUser user)
        {
            // Properties are taken from CEUser, not from this type, so properties declared only
            // here are left alone; SetValue on this requires this object to be a CEUser, else
            // reflection throws.
            foreach (System.Reflection.PropertyInfo prop in typeof(CEUser).GetProperties().Where(p => p.CanRead && p.CanWrite))
            {
                // A null user makes GetValue throw; reference-typed values are assigned as the
                // same instances, not cloned.
                prop.SetValue(this, prop.GetValue(user));
            }
        }
    }

    /// <summary>
    /// List of CEUserBase947.
    /// </summary>
    [Serializable]
    public class CEUserBase947s : CEntityListBase<CEUserBase947>
    {
    }

    /// <summary>
    /// Columns of CEUserBase947, for sorting and filtering.
    /// </summary>
    public enum enColUserBase947
    {
        None,
        Title,
        PhoneNo,
        CountryID,
        RoleID,
        DepartmentID,
        IsRecieveRequests,
        Password,
        ConfirmPassword,
        ErrorMessage
    }
}
