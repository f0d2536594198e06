/*
 * Models a request to change a user's profile as eight field objects, each pairing a current and a
 * new string value, plus a list of module access ids and free-text comments. Both classes are
 * serializable data contracts. GetModifiedFields gathers the eight fields in a fixed order and
 * keeps only those whose two values differ.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;

using Welravia.Library.Utils;
using Project947.Business.Entities;

namespace Project947
{
    [Serializable]
    [DataContract]
    public class CProfileChangeRequest947
    {
        [DataMember]
        public CProfileChangeRequestField947 FirstName { get; set; }

        [DataMember]
        public CProfileChangeRequestField947 LastName { get; set; }

        [DataMember]
        public CProfileChangeRequestField947 Email { get; set; }

        [DataMember]
        public CProfileChangeRequestField947 Title { get; set; }

        [DataMember]
        public CProfileChangeRequestField947 PhoneNo { get; set; }

        [DataMember]
        public CProfileChangeRequestField947 Department { get; set; }

        [DataMember]
        public CProfileChangeRequestField947 Country { get; set; }

        [DataMember]
        public CProfileChangeRequestField947 WebsiteRole { get; set; }

        [DataMember]
        public int[] PresentationModuleAccessList { get; set; }

        [DataMember]
        public string Comments { get; set; }

        /// <summary>
        /// Every field starts as an empty object and the list as an empty array, so callers can set
        /// values without null checks. Data contract deserialization does not run this constructor,
        /// so members missing from a payload can still be null.
        /// </summary>
        public CProfileChangeRequest947() 
        {
            FirstName = new CProfileChangeRequestField947();
            LastName = new CProfileChangeRequestField947();
            Email = new CProfileChangeRequestField947();
            Title = new CProfileChangeRequestField947();
            PhoneNo = new CProfileChangeRequestField947();
            Department = new CProfileChangeRequestField947();
            Country = new CProfileChangeRequestField947();
            WebsiteRole = new CProfileChangeRequestField947();

            Comments = "";
            PresentationModuleAccessList = new int[0];
        }

        /// <summary>
        /// The result keeps declaration order, from FirstName through WebsiteRole, and can be empty
        /// when nothing changed.
        /// </summary>
        public List<CProfileChangeRequestField947> GetModifiedFields()
        {
            List<CProfileChangeRequestField947> fields = new List<CProfileChangeRequestField947>();

            fields.Add(FirstName);
            fields.Add(LastName);
            fields.Add(Email);
            fields.Add(Title);
            fields.Add(PhoneNo);
            fields.Add(Department);
            fields.Add(Country);
            fields.Add(WebsiteRole);

            // Null entries are dropped before IsModified is called, so a member left null by
            // deserialization is skipped rather than throwing.
            fields.RemoveAll((o) =>
            {
                return ((o == null) || (!o.IsModified()));
            });

            return fields;
        }
    }

    [Serializable]
    [DataContract]
    public class CProfileChangeRequestField947
    {
        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string CurrentValue { get; set; }

        [DataMember]
        public string NewValue { get; set; }

        public CProfileChangeRequestField947() 
        {
            FieldName = "";
            CurrentValue = "";
            NewValue = "";
        }

        public bool IsModified()
        {
            // Both values go through the same ForceString call before an InvariantCulture
            // comparison, which is case-sensitive. For example, "Smith" against "smith" counts as
            // modified.
            return (!CLibraryUtils.ForceString(CurrentValue).Equals(CLibraryUtils.ForceString(NewValue), StringComparison.InvariantCulture));
        }
    }
}
