using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// File attached to an editor criteria.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorCriteriaFile
    {
        [DataMember]
        public int EditorCriteriaFileID { get; set; }

        [DataMember]
        public int EditorCriteriaID { get; set; }

        [DataMember]
        public int FileID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// CEEditorCriteriaFile as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorCriteriaFile_JSON : CEEditorCriteriaFile
    {
    }

    /// <summary>
    /// List of CEEditorCriteriaFile.
    /// </summary>
    [Serializable]
    public class CEEditorCriteriaFiles : CEntityListBase<CEEditorCriteriaFile>
    {
    }

    /// <summary>
    /// Columns of CEEditorCriteriaFile.
    /// </summary>
    public enum enColEditorCriteriaFile
    {
        None,
        EditorCriteriaFileID,
        EditorCriteriaID,
        FileID,
        Name
    }
}
