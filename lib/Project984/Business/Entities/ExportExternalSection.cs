using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project984.Business.Entities;

namespace Project984.Business.Entities
{
    /// <summary>
    /// An export a user can choose for the dossier: an export kind and the external section whose slides it adds (none for payer-type exports).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExportExternalSection984
    {
        [DataMember]
        public int ExportExternalSectionID { get; set; }

        [DataMember]
        public int ExportID { get; set; }

        [DataMember]
        public int? SectionID { get; set; }
    }

    /// <summary>
    /// List of CEExportExternalSection984.
    /// </summary>
    [Serializable]
    public class CEExportExternalSection984s : CEntityListBase<CEExportExternalSection984>
    {
    }

    /// <summary>
    /// Columns of CEExportExternalSection984, for sorting and filtering.
    /// </summary>
    public enum enColExportExternalSection984
    {
        None,
        ExportExternalSectionID,
        ExportID,
        SectionID
    }

    /// <summary>
    /// The export rows that are not an external section (the rows of ExportExternalSection984).
    /// </summary>
    public enum enCEExportExternalSection984
    {
        PayerTypeAccess = 1,
        CombinedResults = 2
    }

    /// <summary>
    /// Kinds of dossier export (ExportExternalSection984.ExportID) that build payer-type slides instead of section slides.
    /// </summary>
    public enum enCExport984
    {
        PayerTypeAccess = 1,
        CombinedResults = 2
    }
}

namespace Project984.Service.Client
{
    /// <summary>
    /// Client of the "ExportExternalSection984" table.
    /// </summary>
    public class CSCExportExternalSection984 : CSCBase<CSCExportExternalSection984, CEExportExternalSection984, CEExportExternalSection984s, enColExportExternalSection984>
    {
        /// <summary>The exports of an external section (0 or null: any), sorted and paged.</summary>
        public CEExportExternalSection984s GetByForeignKey(int? SectionID = null, enColExportExternalSection984 SortColumn = enColExportExternalSection984.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "SectionID", SectionID);
        }
    }
}
