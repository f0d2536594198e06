/*
 * Defines the external presentation record with its versions, its list and column enum, and a
 * table client that reads presentations. GetByForeignKey filters IsActive in the query and then
 * keeps presentations by whether any version refers to them. To do that it loads every version
 * through CSCExternalPresentationVersion, and it pages only after this second filter.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// External presentation (dossier).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEExternalPresentation
    {
        [DataMember]
        public int PresentationID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        /// <summary>
        /// Holds versions only when something fills it; the client's GetByForeignKey leaves it as
        /// loaded.
        /// </summary>
        [DataMember]
        public CEExternalPresentationVersions Versions { get; set; }
    }

    /// <summary>
    /// List of CEExternalPresentation.
    /// </summary>
    [Serializable]
    public class CEExternalPresentations : CEntityListBase<CEExternalPresentation>
    {
    }

    /// <summary>
    /// Columns of CEExternalPresentation.
    /// </summary>
    public enum enColExternalPresentation
    {
        None,
        PresentationID,
        Name,
        IsActive,
        DisplayOrder
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ExternalPresentation" table.
    /// </summary>
    public class CSCExternalPresentation : CSCBase<CSCExternalPresentation, CEExternalPresentation, CEExternalPresentations, enColExternalPresentation>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEExternalPresentation GetByPrimaryKey(int PresentationID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(PresentationID, DeepLoad);
        }

        /// <summary>The presentations with IsActive 1/0 (-1: any); FilterHasVersions 1/0 keeps those with/without versions.</summary>
        public CEExternalPresentations GetByForeignKey(int FilterHasVersions = -1, int IsActive = -1, enColExternalPresentation SortColumn = enColExternalPresentation.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Page size 0 loads all matches, since paging here would count rows the version filter
            // later drops. IsActive -1 gives null, meaning no filter; 1 gives true, and 0 or any
            // other positive value gives false.
            CEExternalPresentations all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "IsActive", IsActive < 0 ? null : (object)(IsActive == 1));
            // Holds the IDs of presentations that at least one version refers to.
            HashSet<int> withVersions = new HashSet<int>(CSCExternalPresentationVersion.Instance().GetByForeignKey().Select(o => o.PresentationID));
            // With FilterHasVersions 1 only IDs in the set stay, with 0 only those outside it, and
            // with -1 all of them.
            return PageBase(all.Where(o => FilterHasVersions < 0 || withVersions.Contains(o.PresentationID) == (FilterHasVersions == 1)), PageSize, PageNum);
        }
    }
}
