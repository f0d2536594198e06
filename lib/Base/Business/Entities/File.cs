using System;
using System.Runtime.Serialization;
using System.IO;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// File stored in the editor folder as {FileID}{Extension}, or an external link.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEFile : IFileEntity
    {
        [DataMember]
        public int FileID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Extension { get; set; }

        [DataMember]
        public string FileMD5 { get; set; }

        [DataMember]
        public bool IsExternal { get; set; }

        [DataMember]
        public string ExternalLink { get; set; }

        [IgnoreDataMember]
        public string BaseUploadFolderPath { get; set; }

        [IgnoreDataMember]
        public string BaseDestinationFolderPath { get; set; }

        [IgnoreDataMember]
        public Func<string, string> CalculateMD5 { get; set; }

        /// <summary>Name of the stored file in the editor folder.</summary>
        public string GetFileName()
        {
            return FileID + Extension;
        }

        /// <summary>Sets the folders and the MD5 of the stored file (when it exists).</summary>
        public void Populate(string uploadsRootPath, string editorsRootPath, Func<string, string> calculateMD5)
        {
            BaseUploadFolderPath = uploadsRootPath;
            BaseDestinationFolderPath = editorsRootPath;
            CalculateMD5 = calculateMD5;
            string path = Path.Combine(editorsRootPath, GetFileName());
            if (!IsExternal && calculateMD5 != null && File.Exists(path))
            {
                FileMD5 = calculateMD5(path);
            }
        }
    }

    /// <summary>
    /// CEFile as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEFile_JSON : CEFile
    {
    }

    /// <summary>
    /// List of CEFile.
    /// </summary>
    [Serializable]
    public class CEFiles : CEntityListBase<CEFile>
    {
    }

    /// <summary>
    /// Columns of CEFile.
    /// </summary>
    public enum enColFile
    {
        None,
        FileID,
        Name,
        Extension,
        FileMD5,
        IsExternal,
        ExternalLink
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "File" table.
    /// </summary>
    public class CSCFile : CSCBase<CSCFile, CEFile, CEFiles, enColFile>
    {
        /// <summary>Which files GetByForeignKey returns.</summary>
        public enum enResultFormat
        {
            All = 0,
            FileFS = 1
        }

        /// <summary>The row with this key, or null.</summary>
        public CEFile GetByPrimaryKey(int FileID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(FileID, DeepLoad);
        }

        /// <summary>The files; FileFS: only those stored in the file system (not external links).</summary>
        public CEFiles GetByForeignKey(enColFile SortColumn = enColFile.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0, enResultFormat ResultFormat = enResultFormat.All)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "IsExternal", ResultFormat == enResultFormat.FileFS ? (object)false : null);
        }

        /// <summary>Saves every file of the list.</summary>
        public CEFiles SaveAll(CEAppSettings appSettings, CEFiles items, string comment = "", bool deepSave = false)
        {
            foreach (CEFile item in items)
            {
                SaveBase(item, deepSave);
            }
            return items;
        }
    }
}
