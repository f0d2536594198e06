using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// StakeholderMap947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStakeholderMap947
    {
        [DataMember]
        public int StakeholderMapID { get; set; }

        [DataMember]
        public int StakeholderID { get; set; }

        [DataMember]
        public int PlanID { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public string FileOriginalName { get; set; }

        [DataMember]
        public string FileExtension { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        /// <summary>True when the map belongs to the stakeholder.</summary>
        public bool IsMatchStakeholder(CEStakeholder947 stakeholder)
        {
            return stakeholder != null && StakeholderID == stakeholder.StakeholderID;
        }

        /// <summary>The name to show for the file: its original name, else the name in its path.</summary>
        public string GetProperFileName()
        {
            return !string.IsNullOrEmpty(FileOriginalName) ? FileOriginalName : System.IO.Path.GetFileName(FilePath ?? "");
        }
    }

    /// <summary>
    /// List of CEStakeholderMap947.
    /// </summary>
    [Serializable]
    public class CEStakeholderMap947s : CEntityListBase<CEStakeholderMap947>
    {
    }

    /// <summary>
    /// Columns of CEStakeholderMap947, for sorting and filtering.
    /// </summary>
    public enum enColStakeholderMap947
    {
        None,
        StakeholderMapID,
        StakeholderID,
        PlanID,
        DisplayOrder,
        FilePath,
        FileOriginalName,
        FileExtension,
        DateAdded
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "StakeholderMap947" table.
    /// </summary>
    public class CSCStakeholderMap947 : CSCBase<CSCStakeholderMap947, CEStakeholderMap947, CEStakeholderMap947s, enColStakeholderMap947>
    {
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEStakeholderMap947 Save(CEAppSettings appSettings, CEStakeholderMap947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEStakeholderMap947 item)
        {
            return DeleteBase(item);
        }
        /// <summary>The maps of the stakeholder and plan (0: any) whose file name holds the search (null: any), sorted and paged.</summary>
        public CEStakeholderMap947s GetByForeignKey(int StakeholderID = 0, int PlanID = 0, string Search = null, enColStakeholderMap947 SortColumn = enColStakeholderMap947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEStakeholderMap947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "StakeholderID", StakeholderID, "PlanID", PlanID);
            return PageBase(all.Where(o => string.IsNullOrEmpty(Search) || Contains(o.FileOriginalName, Search)), PageSize, PageNum);
        }
    }
}
