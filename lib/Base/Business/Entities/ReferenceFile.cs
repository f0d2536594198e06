using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// A file a model reference points to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEReferenceFile
    {
        [DataMember]
        public int ReferenceFileID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string FileName { get; set; }
    }

    /// <summary>
    /// CEReferenceFile as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEReferenceFile_JSON : CEReferenceFile
    {
    }

    /// <summary>
    /// Columns of CEReferenceFile, for sorting and filtering.
    /// </summary>
    public enum enColReferenceFile
    {
        ReferenceFileID,
        Name,
        FileName
    }
}
