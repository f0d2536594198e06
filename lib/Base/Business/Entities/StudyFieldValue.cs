using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// The value of a study field for a study.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyFieldValue
    {
        [DataMember]
        public int StudyFieldValueID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        [DataMember]
        public int StudyFieldID { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// Columns of CEStudyFieldValue, for sorting and filtering.
    /// </summary>
    public enum enColStudyFieldValue
    {
        StudyFieldValueID,
        StudyID,
        StudyFieldID,
        Value
    }
}
