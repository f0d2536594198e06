using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Access plan section file of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanSectionFile10
    {
        [DataMember]
        public int FileID { get; set; }

        [DataMember]
        public string Active { get; set; }

        [DataMember]
        public bool IsDocument { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public string FileExtension { get; set; }

        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// CEAccessPlanSectionFile10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAccessPlanSectionFile10_JSON : CEAccessPlanSectionFile10
    {
    }

    /// <summary>
    /// List of CEAccessPlanSectionFile10.
    /// </summary>
    [Serializable]
    public class CEAccessPlanSectionFile10s : CEntityListBase<CEAccessPlanSectionFile10>
    {
    }

    /// <summary>
    /// Columns of CEAccessPlanSectionFile10, for sorting and filtering.
    /// </summary>
    public enum enColAccessPlanSectionFile10
    {
        None,
        FileID,
        Active,
        IsDocument,
        AccessPlanID,
        SectionID,
        FileExtension,
        FilePath,
        UserID,
        IsActive
    }

    /// <summary>
    /// Extra columns of CEAccessPlanSectionFile10 lists (none so far).
    /// </summary>
    public enum enColAccessPlanSectionFile10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "AccessPlanSectionFile10" table.
    /// </summary>
    public class CSCAccessPlanSectionFile10 : CSCBase<CSCAccessPlanSectionFile10, CEAccessPlanSectionFile10, CEAccessPlanSectionFile10s, enColAccessPlanSectionFile10>
    {
        /// <summary>
        /// The access plan section files that match the filters (0, -1 or null: any; FileID picks one file), sorted and
        /// paged. The user permission filter is not applied, as for the access plans themselves (CSCAccessPlan10).
        /// </summary>
        public CEAccessPlanSectionFile10s GetByForeignKey(int AccessPlanID = 0, int SectionID = 0, int UserID = 0, int IsActive = -1, int IsFilterUserPermission = 0, int FilterUserID = 0, int FileID = 0, enColAccessPlanSectionFile10 SortColumn = enColAccessPlanSectionFile10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "SectionID", SectionID, "UserID", UserID, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1), "FileID", FileID);
        }

        /// <summary>The access plan section file with this key, or null.</summary>
        public CEAccessPlanSectionFile10 GetByPrimaryKey(int FileID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(FileID, DeepLoad);
        }

        /// <summary>Inserts or updates the access plan section file; returns it with its key.</summary>
        public CEAccessPlanSectionFile10 Save(CEAppSettings appSettings, CEAccessPlanSectionFile10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the access plan section files.</summary>
        public void Delete(CEAppSettings appSettings, CEAccessPlanSectionFile10s items)
        {
            foreach (CEAccessPlanSectionFile10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
