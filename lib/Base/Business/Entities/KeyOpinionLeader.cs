/*
 * Serializable key opinion leader entity plus its table client. On the entity,
 * UploadProfileImageFileName and IsDeleteProfileImage are requests to change the profile image.
 * CSCKeyOpinionLeader.Save writes the row first, then acts on those requests against files named
 * after KeyOpinionLeaderID. The folder paths are ignored by serialization, so they must be set on
 * the item before Save does any file work.
 */
using System;
using System.Runtime.Serialization;
using System.Linq;
using System.IO;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Key opinion leader (KOL); its profile image is the file {KeyOpinionLeaderID}.* in BaseDestinationFolderPath.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeader : IFileEntity
    {
        /// <summary>
        /// Also names the image files: ID 42 means files matching 42.* in the destination folder.
        /// </summary>
        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Organization { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool IsPublished { get; set; }

        [DataMember]
        public int? CompanyUserID { get; set; }

        [DataMember]
        public string CompanyUserDisplayName { get; set; }

        [DataMember]
        public string CompanyUserUsername { get; set; }

        [DataMember]
        public bool HasDevelopmentPlan { get; set; }

        [DataMember]
        public DateTime? UpdatedTimestamp { get; set; }

        [DataMember]
        public bool HasProfileImage { get; set; }

        /// <summary>
        /// When true, Save deletes the stored image even if nothing is uploaded, then resets this
        /// flag to false.
        /// </summary>
        [DataMember]
        public bool IsDeleteProfileImage { get; set; }

        /// <summary>
        /// Save uses only the file-name part of this value, and the new image keeps its extension.
        /// Save sets it back to null afterwards.
        /// </summary>
        [DataMember]
        public string UploadProfileImageFileName { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderActivitys Activities { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderEvents Events { get; set; }

        [DataMember]
        public CEKeyOpinionLeaderPlatforms Platforms { get; set; }

        [DataMember]
        public CERepositoryResourceKeyOpinionLeaders Resources { get; set; }

        [IgnoreDataMember]
        public string BaseUploadFolderPath { get; set; }

        /// <summary>Folder of the profile images; made when set, so that the image can be looked up and stored.</summary>
        [IgnoreDataMember]
        public string BaseDestinationFolderPath
        {
            get { return m_baseDestinationFolderPath; }
            set
            {
                m_baseDestinationFolderPath = value;
                // A null or empty path is stored without touching the disk. CreateDirectory does
                // nothing if the folder already exists.
                if (!string.IsNullOrEmpty(value))
                {
                    System.IO.Directory.CreateDirectory(value);
                }
            }
        }

        private string m_baseDestinationFolderPath;

        [IgnoreDataMember]
        public Func<string, string> CalculateMD5 { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeader.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaders : CEntityListBase<CEKeyOpinionLeader>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeader.
    /// </summary>
    public enum enColKeyOpinionLeader
    {
        None,
        KeyOpinionLeaderID,
        Name,
        Title,
        Organization,
        Description,
        IsPublished,
        CompanyUserID,
        HasDevelopmentPlan,
        UpdatedTimestamp
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeader" table.
    /// </summary>
    public class CSCKeyOpinionLeader : CSCBase<CSCKeyOpinionLeader, CEKeyOpinionLeader, CEKeyOpinionLeaders, enColKeyOpinionLeader>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEKeyOpinionLeader GetByPrimaryKey(int KeyOpinionLeaderID, bool DeepLoad = false, int CanAdmin = -1)
        {
            return GetByPrimaryKeyBase(KeyOpinionLeaderID, DeepLoad);
        }

        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEKeyOpinionLeaders GetByForeignKey(int? CompanyUserID = 0, string Search = null, int HasDevelopmentPlan = -1, enColKeyOpinionLeader SortColumn = enColKeyOpinionLeader.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Paging is left at 0 here so that PageBase pages only after the text search. A
            // negative HasDevelopmentPlan means no filter, 1 means true, and 0 or any other
            // positive value means false; for example, 2 selects KOLs without a plan.
            CEKeyOpinionLeaders all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "CompanyUserID", CompanyUserID, "HasDevelopmentPlan", HasDevelopmentPlan < 0 ? null : (object)(HasDevelopmentPlan == 1));
            // A null or empty Search keeps every row. Otherwise a row stays if its name, title or
            // organization holds Search.
            return PageBase(all.Where(o => string.IsNullOrEmpty(Search) || Contains(o.Name, Search) || Contains(o.Title, Search) || Contains(o.Organization, Search)), PageSize, PageNum);
        }

        /// <summary>Saves the KOL, then moves an uploaded profile image into place or deletes the old one.</summary>
        public CEKeyOpinionLeader Save(CEAppSettings appSettings, CEKeyOpinionLeader item, string comment = "", bool deepSave = false)
        {
            // The row is saved before any file is touched, so a later file error leaves the saved
            // row in place.
            CEKeyOpinionLeader retVal = SaveBase(item, deepSave);
            string upload = item.UploadProfileImageFileName;
            // Nothing on disk changes, and the request flags stay set, unless a delete or upload
            // is asked for and a destination folder is known.
            if ((item.IsDeleteProfileImage || !string.IsNullOrEmpty(upload)) && !string.IsNullOrEmpty(item.BaseDestinationFolderPath))
            {
                Directory.CreateDirectory(item.BaseDestinationFolderPath);
                // Removes every extension for this ID, so a new format never sits beside the old
                // image. The pattern 42.* matches 42.jpg but not 420.jpg.
                foreach (string file in Directory.GetFiles(item.BaseDestinationFolderPath, item.KeyOpinionLeaderID + ".*"))
                {
                    File.Delete(file);
                }
                if (!string.IsNullOrEmpty(upload) && !string.IsNullOrEmpty(item.BaseUploadFolderPath))
                {
                    // Path.GetFileName drops folder parts, so for ID 42 an upload named
                    // sub/photo.png moves photo.png from the upload folder to 42.png.
                    string source = Path.Combine(item.BaseUploadFolderPath, Path.GetFileName(upload));
                    File.Move(source, Path.Combine(item.BaseDestinationFolderPath, item.KeyOpinionLeaderID + Path.GetExtension(upload)));
                }
                // Clearing the request on the item stops a second Save of the same object from
                // repeating the delete or move.
                item.UploadProfileImageFileName = null;
                item.IsDeleteProfileImage = false;
            }
            return retVal;
        }

        /// <summary>Deletes the item.</summary>
        public bool Delete(CEAppSettings appSettings, CEKeyOpinionLeader item)
        {
            return DeleteBase(item);
        }
    }
}
