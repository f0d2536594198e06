using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// A field of a user's repository view, in display order.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CERepositoryUserViewField
    {
        [DataMember]
        public int ViewFieldID { get; set; }

        [DataMember]
        public int ViewID { get; set; }

        [DataMember]
        public int FieldID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// List of CERepositoryUserViewField.
    /// </summary>
    [Serializable]
    public class CERepositoryUserViewFields : CEntityListBase<CERepositoryUserViewField>
    {
    }

    /// <summary>
    /// Columns of CERepositoryUserViewField, for sorting and filtering.
    /// </summary>
    public enum enColRepositoryUserViewField
    {
        ViewFieldID,
        ViewID,
        FieldID,
        DisplayOrder
    }
}
