using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Version of an external presentation.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExternalPresentationVersion
    {
        [DataMember]
        public int VersionID { get; set; }

        [DataMember]
        public int PresentationID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string SourceReference { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public bool AllowExternalUse { get; set; }

        [DataMember]
        public DateTime? TransactionDateTime { get; set; }

        [DataMember]
        public CEExternalSections Sections { get; set; }
    }

    /// <summary>
    /// CEExternalPresentationVersion as the front end posts and reads it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExternalPresentationVersion_JSON : CEExternalPresentationVersion
    {
    }

    /// <summary>
    /// List of CEExternalPresentationVersion.
    /// </summary>
    [Serializable]
    public class CEExternalPresentationVersions : CEntityListBase<CEExternalPresentationVersion>
    {
    }

    /// <summary>
    /// Columns of CEExternalPresentationVersion.
    /// </summary>
    public enum enColExternalPresentationVersion
    {
        None,
        VersionID,
        PresentationID,
        Name,
        SourceReference,
        DisplayOrder,
        AllowExternalUse,
        TransactionDateTime,
        AllowExternalUse_ExternalPresentationVersionID,
        DisplayOrderDESC_TransactionDateTimeDESC,
        VersionNameSourceReference_SortLevel
    }

    /// <summary>
    /// Extended (non-table) properties of CEExternalPresentationVersion.
    /// </summary>
    public enum enColExternalPresentationVersionExt
    {
        None,
        Sections
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ExternalPresentationVersion" table.
    /// </summary>
    public class CSCExternalPresentationVersion : CSCBase<CSCExternalPresentationVersion, CEExternalPresentationVersion, CEExternalPresentationVersions, enColExternalPresentationVersion>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEExternalPresentationVersion GetByPrimaryKey(int VersionID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(VersionID, DeepLoad);
        }

        /// <summary>The versions of the presentation (0: any) whose presentation has IsActive 1/0 (-1: any), sorted and paged.</summary>
        public CEExternalPresentationVersions GetByForeignKey(int PresentationID = 0, int IsPresentationActive = -1, enColExternalPresentationVersion SortColumn = enColExternalPresentationVersion.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEExternalPresentationVersions all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "PresentationID", PresentationID);
            HashSet<int> active = IsPresentationActive < 0 ? null : new HashSet<int>(CSCExternalPresentation.Instance().GetByForeignKey(-1, 1).Select(o => o.PresentationID));
            return PageBase(all.Where(o => active == null || active.Contains(o.PresentationID) == (IsPresentationActive == 1)), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEExternalPresentationVersion Save(CEAppSettings appSettings, CEExternalPresentationVersion item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
    }
}
