/*
 * Session-enabled web methods for access plans. They restore a section to template defaults, set
 * plan status, record meeting requests, list template sections and statuses, run job-history
 * calculations, page job rows, and save chart images sent as base64 PNG. Each method first gets a
 * service result and returns it at once if it already carries an error. Its work runs inside a
 * try/catch that records exceptions in the result instead of throwing. A loaded plan or review
 * with an id of 0 counts as not found. Restoring a section saves the plan and then touches that
 * section's progress record through a save helper that retries on conflict.
 */
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Project1010.Business.Entities;
using Project1010.Business.Service;
using Project1010.Service.Client;
using Project10.Business.Entities;
using Project10.Service.Client;
using Project865.Service.Client;
using Project895.Service.Client;
using Project947.Service.Client;
using Project948.Service.Client;
using Project969.Service.Client;
using Project974.Service.Client;
using Project984.Service.Client;
using Project993.Service.Client;
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using WebApplication.Base;

public partial class ws10 : CBaseWebService {

    #region ProjectPlanner Services

    /// <summary>
    /// set access plan to back to default template settings
    /// </summary>
    /// <param name="PlanID">the access plan id</param>
    /// <param name="RestoreSectionID">the section to default</param>
    [WebMethodAttribute(EnableSession = true)]
    public CServiceResult PlannerRestoreDefault(int PlanID, int RestoreSectionID)
    {
        CServiceResult result = GetServiceResult();
        // Returns the pre-built error result unchanged before any data access.
        if (this.IsServiceResultError(result))
        {
            return result;
        }
        try
        {
            // The "as" cast gives null when Data holds something other than an access plan; that
            // case then takes the else branch and throws.
            CEAccessPlan10 oPlan = this.PlannerGetAccessPlan(PlanID, true, RestoreSectionID).Data as CEAccessPlan10;
            // The section id goes through its string form into the enum; an id that is not a
            // defined value becomes None.
            enCESection10 oSectionToRestore = CUtils.ForceValidEnumValue<enCESection10>(RestoreSectionID.ToString(), enCESection10.None);
            if (oPlan != null && oPlan.AccessPlanID != 0)
            {
                // Passed by ref, so the handler may replace the plan object that is saved next.
                this.ProjectHandler.ConfigureAccessPlanDefaults(ref oPlan, oSectionToRestore);
                // Limits the deep save to the restored section and leaves user permissions out of
                // it.
                oPlan.DeepSaveSection = oSectionToRestore;
                oPlan.DeepSaveUserPermissions = false;
                result.Data = CSCAccessPlan10.Instance().Save(CAppManager.AppSettings, oPlan, "save - restore section defaults", true);
                // The progress update has its own try, so a failure here is swallowed and the
                // already saved plan is still returned.
                try
                {
                    CEAccessPlanSectionProgress10 sectionProgress = CSCAccessPlanSectionProgress10.Instance().GetByPrimaryKey(oPlan.AccessPlanID, (int)oSectionToRestore);
                    // When no progress row exists for this plan and section, a new one is built
                    // and marked not completed.
                    if (sectionProgress == null || sectionProgress.AccessPlanID == 0)
                    {
                        sectionProgress = new CEAccessPlanSectionProgress10();
                        sectionProgress.AccessPlanID = oPlan.AccessPlanID;
                        sectionProgress.SectionID = (int)oSectionToRestore;
                        sectionProgress.IsCompleted = false;
                    }
                    // A section-modified save: it stamps LastEditOn and retries once if the save
                    // reports a transaction conflict.
                    this.plannerSectionProgressItemSave(sectionProgress, false, true);
                }
                catch (Exception ex)
                {
                    // do nothing
                }
            }
            else
            {
                // Routed to plannerConfigureExceptionResult, which reports it as a data-item
                // conflict.
                throw new Exception(SP_INVALID_TRANSACTION_SAVE_EXCEPTION_MSG);
            }
        }
        catch (Exception ex)
        {
            this.plannerConfigureExceptionResult(ex, result);
        }
        return result;
    }

    /// <summary>
    /// set user plan status to active
    /// </summary>
    /// <param name="PlanID">the access plan id</param>
    [WebMethodAttribute(EnableSession = true)]
    public CServiceResult PlannerSetActiveStatus(int PlanID)
    {
        CServiceResult result = GetServiceResult();
        if (this.IsServiceResultError(result))
        {
            return result;
        }
        try
        {
            CEAccessPlan10 oPlan = CSCAccessPlan10.Instance().GetByPrimaryKey(PlanID);
            // A missing plan becomes an empty one with id 0, so nothing is saved and the empty
            // plan is returned as Data.
            if (oPlan == null)
            {
                oPlan = new CEAccessPlan10();
            }
            int planID = oPlan.AccessPlanID;
            if (planID != 0)
            {
                int nStatus = (int)enCEStatus10.Active;
                // A history entry is requested only when the status actually changes; a plan that
                // is already Active records no history.
                oPlan.FlagStatusHistoryUpdate = (oPlan.StatusID != nStatus);
                oPlan.StatusID = (int)enCEStatus10.Active;
                oPlan = CSCAccessPlan10.Instance().Save(CAppManager.AppSettings, oPlan, "save - status in progress");
            }
            result.Data = oPlan;
        }
        catch (Exception e)
        {
            this.ConfigureExceptionResult(e, result, false);
        }
        return result;
    }

    /// <summary>
    /// set access plan new review status
    /// </summary>
    /// <param name="PlanID">the access plan id</param>
    /// <param name="NewStatus">the new service status</param>
    [WebMethodAttribute(EnableSession = true)]
    public CServiceResult PlannerSetReviewStatus(int PlanID, enCEStatus10 NewStatus)
    {
        CServiceResult result = GetServiceResult();
        if (this.IsServiceResultError(result))
        {
            return result;
        }
        try
        {
            CEAccessPlan10 oPlan = CSCAccessPlan10.Instance().GetByPrimaryKey(PlanID);
            if (oPlan == null)
            {
                oPlan = new CEAccessPlan10();
            }
            int planID = oPlan.AccessPlanID;
            if (planID != 0)
            {
                // validate
                CEAccessPlanReview10 review = CSCAccessPlanReview10.Instance().GetByPrimaryKey(planID);
                // A plan can change status only after a review row exists under the same id.
                if (review == null || review.AccessPlanID == 0)
                {
                    throw new CRequestValidationEx("Market Access Plan has not been reviewed and approved for submission.");
                }
                // Setting the status the plan already has is rejected as an invalid transaction.
                if (oPlan.StatusID == (int)NewStatus)
                {
                    throw new Exception(SP_INVALID_TRANSACTION_SAVE_EXCEPTION_MSG);
                }
                oPlan.StatusID = (int)NewStatus;
                oPlan.FlagStatusHistoryUpdate = true;
                oPlan = CSCAccessPlan10.Instance().Save(CAppManager.AppSettings, oPlan, "save - status update - submit review");
                // The review is saved after the plan, so if this save fails the plan's new status
                // is already stored.
                review = CSCAccessPlanReview10.Instance().Save(CAppManager.AppSettings, review, "save - submit review");
            }
            result.Data = oPlan;
        }
        catch (Exception e)
        {
            this.ConfigureExceptionResult(e, result, false);
        }
        return result;
    }

    /// <summary>
    /// meeting request
    /// </summary>
    /// <param name="PlanID">the access plan id</param>
    [WebMethodAttribute(EnableSession = true)]
    public CServiceResult PlannerMeetingRequest(int PlanID)
    {
        CServiceResult result = GetServiceResult();
        if (this.IsServiceResultError(result))
        {
            return result;
        }
        try
        {
            // PlanID is used as the review's primary key.
            CEAccessPlanReview10 review = CSCAccessPlanReview10.Instance().GetByPrimaryKey(PlanID);
            if (review == null || review.AccessPlanID == 0)
            {
                throw new CRequestValidationEx("Market Access Plan has not been reviewed and approved for submission.");
            }
            // Stamps the request with the server's local time.
            review.MeetingRequest = DateTime.Now;
            review = CSCAccessPlanReview10.Instance().Save(CAppManager.AppSettings, review, "save - submit review");
            result.Data = review;
        }
        catch (Exception e)
        {
            this.ConfigureExceptionResult(e, result, false);
        }
        return result;
    }

    /// <summary>
    /// get template sections by template or access plan id
    /// </summary>
    /// <param name="TemplateID">the template id</param>
    /// <param name="AccessPlanID">the access plan id</param>
    [WebMethodAttribute(EnableSession = true)]
    public CServiceResult PlannerTemplateSections(int? TemplateID, int AccessPlanID)
    {
        CServiceResult result = GetServiceResult();
        if (this.IsServiceResultError(result))
        {
            return result;
        }
        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CESection10s sections = new CESection10s();
            // A nonzero AccessPlanID takes precedence, and that plan's PlanTypeID is used as the
            // template id. An unknown plan yields an empty list.
            if (AccessPlanID != 0)
            {
                CEAccessPlan10 oAccessPlan = CSCAccessPlan10.Instance().GetByPrimaryKey(AccessPlanID);
                if (oAccessPlan != null && oAccessPlan.AccessPlanID != 0)
                {
                    sections = this.ProjectHandler.PlannerTemplateSections(oAccessPlan.PlanTypeID);
                }
            }
            else
            {
                sections = this.ProjectHandler.PlannerTemplateSections(TemplateID);
            }
            // A null from the handler becomes an empty collection, so callers always receive a
            // list.
            if (sections == null)
            {
                sections = new CESection10s();
            }
            data.SetValue(sections);
            result.Data = data;
        }
        catch (Exception e)
        {
            this.ConfigureExceptionResult(e, result, false);
        }
        return result;
    }

    /// <summary>
    /// get template status list by template or access plan id
    /// </summary>
    /// <param name="TemplateID">the template id</param>
    /// <param name="AccessPlanID">the access plan id</param>
    [WebMethodAttribute(EnableSession = true)]
    public CServiceResult PlannerTemplateStatusList(int? TemplateID, int AccessPlanID)
    {
        CServiceResult result = GetServiceResult();
        if (this.IsServiceResultError(result))
        {
            return result;
        }
        try
        {
            CTemplateStatusList10 statusList = new CTemplateStatusList10();
            // Same choice as for sections: the plan's PlanTypeID when AccessPlanID is nonzero,
            // otherwise TemplateID.
            if (AccessPlanID != 0)
            {
                CEAccessPlan10 oAccessPlan = CSCAccessPlan10.Instance().GetByPrimaryKey(AccessPlanID);
                if (oAccessPlan != null && oAccessPlan.AccessPlanID != 0)
                {
                    statusList = this.ProjectHandler.PlannerTemplateStatusList(oAccessPlan.PlanTypeID, true);
                }
            }
            else
            {
                statusList = this.ProjectHandler.PlannerTemplateStatusList(TemplateID, true);
            }
            // A null status list becomes an empty one.
            if (statusList == null)
            {
                statusList = new CTemplateStatusList10();
            }
            result.Data = statusList;
        }
        catch (Exception e)
        {
            this.ConfigureExceptionResult(e, result, false);
        }
        return result;
    }

    #region ProjectPlanner Service Support

    /// <summary>
    /// The exception itself is ignored; every failure in the restore method is reported as a
    /// data-item save conflict.
    /// </summary>
    private void plannerConfigureExceptionResult(Exception ex, CServiceResult result)
    {
        this.ConfigureDataItemConflictSaveResult(result);
    }

    /// <summary>
    /// Saves a section progress row. For a section-modified save it first stamps LastEditOn with
    /// the current time. If that save fails with the invalid-transaction message, it reloads the
    /// stored row, or builds one when none exists. It copies only the new edit time onto that row
    /// and saves once more. Any other failure of a modified save is swallowed, and the unsaved
    /// input is returned.
    /// </summary>
    private CEAccessPlanSectionProgress10 plannerSectionProgressItemSave(CEAccessPlanSectionProgress10 planSectionProgress, bool deepSave, bool isSectionModifiedSave)
    {
        CEAccessPlanSectionProgress10 returnPlanSectionProgress = planSectionProgress;
        try
        {
            if (isSectionModifiedSave)
            {
                planSectionProgress.LastEditOn = DateTime.Now;
            }
            returnPlanSectionProgress = CSCAccessPlanSectionProgress10.Instance().Save(CAppManager.AppSettings, planSectionProgress, "save", deepSave);
        }
        catch (Exception ex)
        {
            // Saves that are not section-modified pass every exception to the caller.
            if (!isSectionModifiedSave)
            {
                throw ex; // section saving - return the exception
            }
            if (ex.Message == SP_INVALID_TRANSACTION_SAVE_EXCEPTION_MSG)
            {
                // retrieve the latest datetime and use it to save progress item when
                // exception occurs on first attempt to save only when saving section date
                CEAccessPlanSectionProgress10 rePlanSectionProgress = CSCAccessPlanSectionProgress10.Instance().GetByPrimaryKey(planSectionProgress.AccessPlanID, planSectionProgress.SectionID);
                if (rePlanSectionProgress == null || rePlanSectionProgress.AccessPlanID == 0)
                {
                    rePlanSectionProgress = new CEAccessPlanSectionProgress10();
                    rePlanSectionProgress.AccessPlanID = planSectionProgress.AccessPlanID;
                    rePlanSectionProgress.SectionID = planSectionProgress.SectionID;
                    rePlanSectionProgress.IsCompleted = planSectionProgress.IsCompleted;
                }
                // Only the edit time is carried over; every other field comes from the freshly
                // loaded row.
                rePlanSectionProgress.LastEditOn = planSectionProgress.LastEditOn;
                returnPlanSectionProgress = CSCAccessPlanSectionProgress10.Instance().Save(CAppManager.AppSettings, rePlanSectionProgress, "save");
            }
        }
        return returnPlanSectionProgress;
    }

    private CEAccessPlanPriceRbmMilestone10[] getPriceRbmMilestonesOrdered(int planID)
    {
        CEAccessPlanPriceRbmMilestone10s oMilestones = CSCAccessPlanPriceRbmMilestone10.Instance().GetByForeignKey(planID, 0);
        if (oMilestones == null)
        {
            oMilestones = new CEAccessPlanPriceRbmMilestone10s();
        }
        // Sorts by start year, then start month, then DateAdded, placing missing values last
        // through int.MaxValue. For example, (2025, 3), (none, 1) and (2025, none) sort as 2025/3,
        // then 2025/none, then none/1.
        return oMilestones.OrderBy(o => (o.ExpectedStartYear.HasValue) ? o.ExpectedStartYear.Value : int.MaxValue)
                .ThenBy(o2 => (o2.ExpectedStartMonth.HasValue) ? o2.ExpectedStartMonth.Value : int.MaxValue)
                .ThenBy(o3 => o3.DateAdded).ToArray<CEAccessPlanPriceRbmMilestone10>();
    }

    #endregion

    #endregion

    private class ProfileCategoryReturnableObject
    {
        public int CountryID { get; set; }
        public string RegulatoryIndication { get; set; }
        public string LocalCurrency { get; set; }
        public float ExchangeRate { get; set; }
        public float DailyPTW01 { get; set; }
        public float DailyPTW02 { get; set; }
        public float DailyPTW03 { get; set; }
        public float ApprovedPrice1 { get; set; }
        public float ApprovedPrice2 { get; set; }
        public float ApprovedPrice3 { get; set; }
        public float ApprovedPrice4 { get; set; }
        public float RelativePrice01 { get; set; }
        public float RelativePrice02 { get; set; }
        public float RelativePrice03 { get; set; }
        public float RelativePrice04 { get; set; }
        public string OtherComparator { get; set; }
        public float GovernmentDiscount { get; set; }
        public float NetPrice { get; set; }
        public float PackSize { get; set; }
        public float PricePerPack { get; set; }
        public string Reimbursed { get; set; }
        public float PatientCoPay { get; set; }
        public float ReimbursementTarget { get; set; }
        public string FormularyListed { get; set; }
        public string CoverageOnPar { get; set; }
        public string MarketAuth { get; set; }
        public string SubmissionDate { get; set; }
        public string LaunchDate { get; set; }
        public string ReimbursementDate { get; set; }
        public string MABoardMeetings { get; set; }
        public string Launch01 { get; set; }
        public string Launch02 { get; set; }
        public string FlagInSlide { get; set; }
        public string Status { get; set; }
        public string DateOfAddSubs { get; set; }
        public string Comments { get; set; }
        public string Findings { get; set; }
    }

    #region PriceCalculator Services

    /// <summary>
    /// calculates the access plan job history by filter access plan and result step provided
    /// </summary>
    /// <param name="FilterAccessPlanID">the filter access plan id</param>
    /// <param name="FilterCountryID">the filter country id</param>
    /// <param name="FilterRegionID">the filter region id</param>
    /// <param name="JobResultStep">the job result step</param>
    [WebMethodAttribute(EnableSession = true)]
    public CServiceResult CalculateAccessPlanJobHistory(int FilterAccessPlanID, int FilterCountryID, int FilterRegionID, int? JobResultStep)
    {
        CServiceResult result = GetServiceResult();
        if (this.IsServiceResultError(result))
        {
            return result;
        }
        try
        {
            // True only means the calculation returned without throwing; nothing computed is
            // passed back.
            CSCProject10.Instance().CalculateAccessPlanJobHistory(FilterAccessPlanID, FilterCountryID, FilterRegionID, JobResultStep);
            result.Data = true;
        }
        catch (Exception e)
        {
            this.ConfigureExceptionResult(e, result, false);
        }
        return result;
    }


    /// <summary>
    /// job selection calculation
    /// </summary>
    /// <param name="AccessPlanID">the access plan id</param>
    /// <param name="SortColumn">sort column</param>
    /// <param name="SortAscending">sort in ascending order</param>
    /// <param name="PageSize">the page size</param>
    /// <param name="PageNum">the page number</param>
    [WebMethodAttribute(EnableSession = true)]
    public CServiceResult JobAccessPlanGetByForeignKey(int AccessPlanID, enColJobAccessPlan10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (this.IsServiceResultError(result))
        {
            return result;
        }
        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEJobAccessPlan10s eJobAccessPlans = new CEJobAccessPlan10s();
            // Progress percent is sorted in memory: all rows are fetched unsorted and unpaged (0,
            // 0), then sorted and cut to the requested page. Other columns are sorted and paged by
            // the service call.
            if (SortColumn == enColJobAccessPlan10.CalculatedProgressPct)
            {
                CEJobAccessPlan10s items = CSCJobAccessPlan10.Instance().GetByForeignKey(AccessPlanID, enColJobAccessPlan10.None, true, 0, 0);
                CUtils.SetSortedEntityList(o => o.CalculatedProgressPct, items, SortAscending, PageNum, PageSize);
                eJobAccessPlans = items;
            }
            else
            {
                eJobAccessPlans = CSCJobAccessPlan10.Instance().GetByForeignKey(AccessPlanID, SortColumn, SortAscending, PageSize, PageNum);
            }
            // A null from the service becomes an empty collection.
            if (eJobAccessPlans == null)
            {
                eJobAccessPlans = new CEJobAccessPlan10s();
            }
            data.SetValue(eJobAccessPlans);
            result.Data = data;
        }
        catch (Exception e)
        {
            this.ConfigureExceptionResult(e, result, false);
        }
        return result;
    }

    #endregion

    #region ProjectGanttChart Services
    //User based path to save images
    public string UserExportPathSuffix
    {
        get
        {
            // Relative per-user export folder, for example Temp\User\42\Export\ for user 42.
            return string.Format(@"Temp\User\{0}\Export\", AuthUserID);
        }
    }
    public string UserExportPathBase
    {
        get
        {
            // The same folder prefixed with the project file base path.
            return String.Format(@"{0}{1}", CAppManager.ProjectFilePathBase, UserExportPathSuffix);
        }
    }

    /// <summary>
    /// Decodes a base64 PNG and writes it to Temp/User/{user id}/Gantt_Images/name.extension under
    /// the project file base. Data is true on success and false when decoding or writing fails.
    /// </summary>
    [WebMethodAttribute(EnableSession = true)]
    public CServiceResult SaveImage(string img, string name, string extension)
    {
        CServiceResult result = this.GetServiceResult();
        if (this.IsServiceResultError(result))
        {
            return result;
        }
        // Starts true and each failure branch sets it false; exceptions never leave the method.
        result.Data = true;
        String basePath = CAppManager.ProjectFilePathBase;
        // GetFileName keeps only the last path segment of name and extension, so "a/b/chart"
        // becomes "chart" and the file stays in the user's image folder.
        name = System.IO.Path.GetFileName(name);
        extension = System.IO.Path.GetFileName(extension);
        string fileName = basePath + String.Format(@"Temp/User/{0}/Gantt_Images/", AuthUserID) + name + "." + extension;

        byte[] bytes = null;
        try
        {
            // Only the PNG data-URL prefix is stripped; the remainder must be plain base64.
            bytes = Convert.FromBase64String(img.Replace("data:image/png;base64,", ""));
        }
        catch (ArgumentNullException)
        {
            System.Console.WriteLine("Base 64 string is null.");
            result.Data = false;
        }
        catch (FormatException)
        {
            System.Console.WriteLine("Base 64 string length is not 4 or is not an even multiple of 4.");
            result.Data = false;
        }

        System.IO.FileStream stream = null;
        try
        {
            string loc = System.IO.Path.GetDirectoryName(fileName);
            bool isValid = System.IO.Directory.Exists(loc);

            // The per-user image folder is created on first use.
            if (!isValid)
                CUtils.CreateDirectory(loc);

            // FileMode.Create overwrites an existing image with the same name.
            stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            stream.Write(bytes, 0, bytes.Length);
            stream.Close();
        }
        catch (Exception exp)
        {
            // The stream is closed on failure as well, so the file handle is not held.
            if (stream != null)
                stream.Close();
            System.Console.WriteLine("{0}", exp.Message);
            result.Data = false;
        }
        return result;
    }
    #endregion
}
