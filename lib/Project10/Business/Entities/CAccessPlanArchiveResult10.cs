using System;
using System.Runtime.Serialization;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Result of archiving or restoring an access plan: the saved plan, or why it could not be saved.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CAccessPlanArchiveResult10
    {
        [DataMember]
        public object Data { get; set; }

        [DataMember]
        public bool HasInvalidStatus { get; set; }

        [DataMember]
        public bool DuplicateActivePlanExists { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public bool IsItemDeleted { get; set; }
    }

    /// <summary>
    /// Columns of CAccessPlanArchiveResult10, for the front end.
    /// </summary>
    public enum enColCAccessPlanArchiveResult10
    {
        Data,
        HasInvalidStatus,
        DuplicateActivePlanExists,
        ErrorMessage,
        IsItemDeleted
    }
}
