using System;

namespace Base.Business.Entities
{
    /// <summary>
    /// An entity with files: where uploads wait and where the stored files go (CBaseServiceEntity.PopulateFileEntityValues sets them).
    /// </summary>
    public interface IFileEntity
    {
        /// <summary>Folder of the user's uploads.</summary>
        string BaseUploadFolderPath { get; set; }

        /// <summary>Folder of the stored files.</summary>
        string BaseDestinationFolderPath { get; set; }

        /// <summary>Computes the MD5 of a file path.</summary>
        Func<string, string> CalculateMD5 { get; set; }
    }
}
