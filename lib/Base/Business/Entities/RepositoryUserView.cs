using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// A view (set of fields) of the repository a user keeps.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryUserView
    {
        [DataMember]
        public int ViewID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CERepositoryUserViewFields ViewFields { get; set; }

        /// <summary>A new view with no fields (RepositoryDefaultUserView adds them).</summary>
        public CERepositoryUserView()
        {
            ViewFields = new CERepositoryUserViewFields();
        }
    }

    /// <summary>
    /// Columns of CERepositoryUserView, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryUserView
    {
        ViewID,
        UserID,
        Name
    }
}
