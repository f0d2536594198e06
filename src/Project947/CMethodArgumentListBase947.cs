/*
 * Defines argument objects for paged, sorted and filtered list methods, as an inheritance chain
 * from a common paging base to resource and situation-rationale types. Constructors only set
 * defaults, and no member holds logic, so what the values mean is settled by the methods that
 * receive them.
 */
namespace Project947
{
    using System;
    using System.Web;

    using Base.Business.Entities;
    using Project947.Business.Entities;

    /// <summary>
    /// Paging and sort direction shared by every argument type below. By default sorting is
    /// ascending and both page values are 0.
    /// </summary>
    public class CMethodArgumentListBase
    {
        #region Properties
        //

        public Boolean SortAscending { get; set; }

        public Int32 PageSize { get; set; }
        public Int32 PageNum { get; set; }

        //
        #endregion

        #region Constructor
        //

        public CMethodArgumentListBase()
        {
            SortAscending = true;

            PageSize = 0;
            PageNum = 0;
        }

        //
        #endregion
    }

    /// <summary>
    /// IDs default to 0, while FilterIsPublicRegion and FilterIsPrimaryCountry start at -1, so a
    /// default instance differs from one explicitly set to 0.
    /// </summary>
    public class CMethodArgumentToolResourceDataListBase : CMethodArgumentListBase
    {
        #region Properties
        //

        public Int32 FilterCategoryID { get; set; }

        public Int32 FilterPlatformID { get; set; }

        public Int32 FilterRegionID { get; set; }
        public Int32 FilterIsPublicRegion { get; set; }
        public Int32 FilterIsPrimaryCountry { get; set; }
        //
        #endregion

        #region Constructor
        //

        public CMethodArgumentToolResourceDataListBase()
        {
            FilterCategoryID = 0;

            FilterPlatformID = 0;

            FilterRegionID = 0;
            FilterIsPublicRegion = -1;
            FilterIsPrimaryCountry = -1;
        }

        //
        #endregion
    }
    /// <summary>
    /// The nullable file and resource IDs default to 0 rather than null, so a new instance already
    /// carries a value for each.
    /// </summary>
    public class CMethodArgumentEditorResource : CMethodArgumentToolResourceDataListBase
    {
        #region Properties
        //

        public Int32? RepositoryResource_ID { get; set; }

        public Int32? File_ID { get; set; }

        public Int32? ThumbnailFile_ID { get; set; }

        public Int32 IsFilterResourceRoleID { get; set; }
        public enColEditorResource SortColumn { get; set; }
        //
        #endregion

        #region Constructor
        //

        public CMethodArgumentEditorResource()
        {
            RepositoryResource_ID = 0;
            File_ID = 0;
            ThumbnailFile_ID = 0;

            // IsFilterResourceRoleID uses the same -1 default as the region flags.
            IsFilterResourceRoleID = -1;
            // SortColumn is set by casting an integer constant to the enum, which C# allows even
            // when the value matches no named member.
            SortColumn = (enColEditorResource)( -1966747349 );
        }

        //
        #endregion
    }

    /// <summary>
    /// Adds a resource ID and a resource-platform filter to the shared tool and resource filters,
    /// with the same -1 role-filter default.
    /// </summary>
    public class CMethodArgumentEditorResourceCategoryFile : CMethodArgumentToolResourceDataListBase
    {
        #region Properties
        //

        public Int32 Resource_ID { get; set; }

        public Int32 FilterResourcePlatformID { get; set; }


        public Int32 IsFilterResourceRoleID { get; set; }
        public enColEditorResourceCategoryFile SortColumn { get; set; }
        //
        #endregion

        #region Constructor
        //

        public CMethodArgumentEditorResourceCategoryFile()
        {
            Resource_ID = 0;
            FilterResourcePlatformID = 0;

            IsFilterResourceRoleID = -1;
            
            SortColumn = ( enColEditorResourceCategoryFile )( -2039282492 );
        }

        //
        #endregion
    }

    /// <summary>
    /// Follows the tool and resource filter base but filters by classification instead of category;
    /// both set the region flags to -1.
    /// </summary>
    public class CMethodArgumentDataListBase : CMethodArgumentListBase
    {
        #region Properties
        //

        public Int32 FilterPlatformID { get; set; }

        public Int32 FilterClassificationID { get; set; }

        public Int32 FilterRegionID { get; set; }
        public Int32 FilterIsPublicRegion { get; set; }
        public Int32 FilterIsPrimaryCountry { get; set; }

        //
        #endregion

        #region Constructor
        //

        public CMethodArgumentDataListBase()
        {
            FilterClassificationID = 0;

            FilterPlatformID = 0;

            FilterRegionID = 0;
            FilterIsPublicRegion = -1;
            FilterIsPrimaryCountry = -1;
            
        }

        //
        #endregion
    }

    /// <summary>
    /// Identifies a situation, a rationale and a scenario group, all 0 by default. Its SortColumn
    /// default is also cast from an integer constant.
    /// </summary>
    public class CMethodArgumentEditorSituationRationale : CMethodArgumentDataListBase
    {
        #region Properties
        //

        public Int32 SituationID { get; set; }
        public Int32 RationaleID { get; set; }

        public Int32 ScenarioGroupID { get; set; }

        public enColEditorSituationRationale SortColumn { get; set; }

        //
        #endregion

        #region Constructor
        //

        public CMethodArgumentEditorSituationRationale()
        {
            SituationID = 0;
            RationaleID = 0;

            ScenarioGroupID = 0;

            SortColumn = ( enColEditorSituationRationale )( -2039282492 );
        }

        //
        #endregion
    }
}
