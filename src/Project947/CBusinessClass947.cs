/*
 * Defines three serializable data carriers: options for a presentation export, extra data kept
 * with a user session, and an export detail for one subsection. The export options start with an
 * empty merge list and null paths. SaveToFile writes the options as JSON under a new GUID-based
 * file name, creating the folder first if it is missing, and returns the full path of the written
 * file.
 */
using Welravia.Web.Utils;
using Project947.Business.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Base.Business.Entities;
using File = System.IO.File;
using CEUserPlatformAccess947 = Project947.Business.Entities.CEUserPlatformAccess947;

namespace Project947
{
    [Serializable]
    [DataContract]
    public class CExportOptionArgument947
    {
        [DataMember]
        public String BaseFolderPath { get; set; }

        [DataMember]
        public List<String> MergePresentationFileNames { get; set; }

        [DataMember]
        public String SaveDestinationFolderPath { get; set; }

        [DataMember]
        public String SaveFileName { get; set; }

        public CExportOptionArgument947()
        {
            Init();
        }

        protected void Init()
        {
            BaseFolderPath = null;
            // Starting with an empty list rather than null lets callers add file names at once
            // without a null check.
            MergePresentationFileNames = new List<String>();
            SaveDestinationFolderPath = null;
            SaveFileName = null;
        }

        public String SaveToFile(String folderPath)
        {
            // A new GUID per call gives each save its own file name, so repeated saves into one
            // folder do not overwrite each other.
            String filePath = Path.Combine(folderPath, System.Guid.NewGuid().ToString() + ".json");
            if(!Directory.Exists(folderPath))
            {
                // The folder must exist before the write, because File.WriteAllText throws when
                // the target directory is absent.
                CUtils.CreateDirectory(folderPath);
            }
            File.WriteAllText(filePath, CEntitiesRenderer.SerializeJSON(this));
            return filePath;
        }
    }

    [Serializable]
    [DataContract]
    public class CUserSessionExtra947
    {
        [DataMember]
        public CEUserExternalPresentation947[] UserExternalPresentaitons { get; set; }

        [DataMember]
        public Dictionary<String, CEClassification> LookupUserClassificationAccess { get; set; }

        [DataMember]
        public Dictionary<String, CEUserPlatformAccess947> LookupUserAdminPlatformAccess { get; set; }

        public CUserSessionExtra947()
        {
            // A new session holds an empty array and empty dictionaries, so lookups and loops work
            // before any data is loaded.
            UserExternalPresentaitons = new CEUserExternalPresentation947[] { };
            LookupUserClassificationAccess = new Dictionary<string, CEClassification>();
            LookupUserAdminPlatformAccess = new Dictionary<string, CEUserPlatformAccess947>();
        }
    }

    [Serializable]
    public class CExportPresentationDetail947
    {
        [DataMember]
        public Int32 SubsectionID { get; set; }

        [DataMember]
        public Boolean HasPPT { get; set; }

        [DataMember]
        public Boolean IsExclude { get; set; }
        public CExportPresentationDetail947()
        {
            this.SubsectionID = 0;
            this.HasPPT = false;
            this.IsExclude = false;
        }
    }
}
