using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// File of an editor resource category.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEditorResourceCategoryFile
    {
        [DataMember]
        public int CategoryFileID { get; set; }

        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public int FileID { get; set; }

        [DataMember]
        public int ResourceID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsSaveReferenceList { get; set; }
    }

    /// <summary>
    /// List of CEEditorResourceCategoryFile.
    /// </summary>
    [Serializable]
    public class CEEditorResourceCategoryFiles : CEntityListBase<CEEditorResourceCategoryFile>
    {
    }

    /// <summary>
    /// Columns of CEEditorResourceCategoryFile.
    /// </summary>
    public enum enColEditorResourceCategoryFile
    {
        None,
        CategoryFileID,
        CategoryID,
        FileID,
        ResourceID,
        Name
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "EditorResourceCategoryFile" table.
    /// </summary>
    public class CSCEditorResourceCategoryFile : CSCBase<CSCEditorResourceCategoryFile, CEEditorResourceCategoryFile, CEEditorResourceCategoryFiles, enColEditorResourceCategoryFile>
    {
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEEditorResourceCategoryFile Save(CEAppSettings appSettings, CEEditorResourceCategoryFile item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEEditorResourceCategoryFile item)
        {
            return DeleteBase(item);
        }
    }
}
