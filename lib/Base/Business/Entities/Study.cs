using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Business.Entities.Generated;

namespace Base.Business.Entities
{
    /// <summary>
    /// A (clinical) study, with its platforms and users.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudy : CEStudyGenerated
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public bool IsCompleted { get; set; }

        [DataMember]
        public DateTime? DueDate { get; set; }

        [DataMember]
        public string IntroSplashMediaFile { get; set; }

        [DataMember]
        public int EditorGroupID { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public bool IsFullStartDate { get; set; }

        [DataMember]
        public bool IsFullEndDate { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        [DataMember]
        public object ExtDetail { get; set; }

        [DataMember]
        public CEStudyPlatforms StudyPlatforms { get; set; }

        [DataMember]
        public CEStudyUsers StudyUsers { get; set; }
    }

    /// <summary>
    /// CEStudy as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudy_JSON : CEStudy
    {
    }

    /// <summary>
    /// List of CEStudy.
    /// </summary>
    [Serializable]
    public class CEStudys : CEntityListBase<CEStudy>
    {
    }

    /// <summary>
    /// Columns of CEStudy, for sorting and filtering.
    /// </summary>
    public enum enColStudy
    {
        StudyID,
        Name,
        Status,
        IsCompleted,
        DueDate,
        IntroSplashMediaFile,
        EditorGroupID
    }
}

namespace Base.Business.Entities.Generated
{
    /// <summary>
    /// The generated part of a study: its key.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStudyGenerated
    {
        [DataMember]
        public int StudyID { get; set; }
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Study" table.
    /// </summary>
    public class CSCStudy : CSCBase<CSCStudy, CEStudy, CEStudys, enColStudy>
    {
        /// <summary>Name of the editor role of studies: the metadata parameter of the study editor.</summary>
        public const string ROLE_NAME_EDITOR_STUDY = "EditorStudy";

        /// <summary>The row with this key, or null.</summary>
        public CEStudy GetByPrimaryKey(int StudyID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(StudyID, DeepLoad);
        }

        /// <summary>
        /// The rows that match the filters (0, -1 or null: any) due by DueDate (null or 1900-01-01: any), sorted and paged; the platform,
        /// classification and component filters keep the studies with a StudyPlatform of that platform, of a platform of the
        /// classification, of a classification platform that holds the component.
        /// </summary>
        public CEStudys GetByForeignKey(int FilterPlatformID = 0, int IsCompleted = -1, DateTime? DueDate = null, string FilterID = null, int ClassificationID = 0, int ComponentID = 0, enColStudy SortColumn = enColStudy.Status, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // A null DueDate, or one on or before 1900-01-01, means no due filter. Otherwise a
            // study stays only if its DueDate is on or before the given one, and studies without a
            // DueDate drop out.
            bool anyDueDate = !DueDate.HasValue || DueDate.Value <= new DateTime(1900, 1, 1);
            // Built only when a platform, classification or component filter is set; null means
            // none of them applies. Each "@pN = 0" test switches its condition off. The LEFT JOIN
            // lets a platform filter alone match study platforms that have no classification. A
            // classification or component filter needs a joined ClassificationPlatform row.
            HashSet<int> platformStudies = FilterPlatformID == 0 && ClassificationID == 0 && ComponentID == 0 ? null : new HashSet<int>(QueryBase("SELECT DISTINCT sp.\"StudyID\" FROM \"StudyPlatform\" sp"
                + " LEFT JOIN \"ClassificationPlatform\" cp ON cp.\"PlatformID\" = sp.\"PlatformID\" WHERE (@p0 = 0 OR sp.\"PlatformID\" = @p0) AND (@p1 = 0 OR cp.\"ClassificationID\" = @p1)"
                + " AND (@p2 = 0 OR EXISTS (SELECT 1 FROM \"ClassificationPlatformComponent\" c WHERE c.\"ClassificationPlatformID\" = cp.\"ID\" AND c.\"ComponentID\" = @p2))",
                FilterPlatformID, ClassificationID, ComponentID).Select(o => o.StudyID));
            // Only IsCompleted goes to the store. The due and platform filters run in memory, so
            // the store fetch is unpaged and PageBase pages last.
            return PageBase(GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "IsCompleted", IsCompleted)
                .Where(o => (anyDueDate || (o.DueDate.HasValue && o.DueDate.Value <= DueDate.Value)) && (platformStudies == null || platformStudies.Contains(o.StudyID))), PageSize, PageNum);
        }

        /// <summary>Inserts or updates the row, stamping when it was added and modified; returns it with its key.</summary>
        public CEStudy Save(CEAppSettings appSettings, CEStudy item, string comment = "", bool deepSave = false)
        {
            // DateModified is local time and is set on every save.
            item.DateModified = DateTime.Now;
            // DateAdded is set only while it is null. A first save stamps both dates with the same
            // instant, and later saves keep the original DateAdded.
            item.DateAdded = item.DateAdded ?? item.DateModified;
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the row.</summary>
        public bool Delete(CEAppSettings appSettings, CEStudy item)
        {
            return DeleteBase(item);
        }
    }
}
