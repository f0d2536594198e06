using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Platform of an editor criteria.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorCriteriaPlatform
    {
        [DataMember]
        public int EditorCriteriaPlatformID { get; set; }

        [DataMember]
        public int EditorCriteriaID { get; set; }

        [DataMember]
        public int PlatformID { get; set; }
    }

    /// <summary>
    /// List of CEEditorCriteriaPlatform.
    /// </summary>
    [Serializable]
    public class CEEditorCriteriaPlatforms : CEntityListBase<CEEditorCriteriaPlatform>
    {
    }

    /// <summary>
    /// Columns of CEEditorCriteriaPlatform.
    /// </summary>
    public enum enColEditorCriteriaPlatform
    {
        None,
        EditorCriteriaPlatformID,
        EditorCriteriaID,
        PlatformID
    }
}
