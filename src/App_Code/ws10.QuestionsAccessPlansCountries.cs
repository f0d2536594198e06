/*
 * Session-enabled web service endpoints to read, save and delete questions, access plans, access
 * plan status history, access plan section comments and countries. Every endpoint calls
 * GetServiceResult first, returns that result at once if it already reports an error, calls a
 * singleton service client, and stores either the outcome in Data or any exception through
 * ConfigureExceptionResult. The three batch deletes load every record, keep those whose IDs were
 * requested, delete them together, and then remove the plan directories or logo files on disk.
 * Country results pass through configureCountryItem, so LogoFilePath is set only when a logo
 * extension is stored. CountrySave moves an uploaded logo from the caller's upload folder into the
 * country logo directory and saves the country a second time to record the new extension.
 */
using Welravia.Library.Utils;
using Welravia.Web.Base;
using Welravia.Web.Utils;
using Project10.Business.Entities;
using Project10.Service.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Web.Script.Services;

/// <summary>
/// Summary description for ws10
/// </summary>
public partial class ws10 : CBaseWebService
{
    #region QUESTION

    /// <summary>
    /// A missing question comes back as an empty CEQuestion10 rather than null, so the client
    /// always receives an object whose QuestionID can be tested.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult QuestionGetByPrimaryKey(Int32 QuestionID, Boolean DeepLoad)
    {
        CServiceResult lcResult = GetServiceResult();
        // If GetServiceResult already reports an error, that result is returned unchanged and no
        // data call is made; every endpoint below repeats this guard.
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CEQuestion10 lcData = CSCQuestion10.Instance().GetByPrimaryKey(QuestionID, DeepLoad);
            if (lcData == null) lcData = new CEQuestion10();
            lcResult.Data = lcData;
        }
        catch (Exception x)
        {
            // Exceptions are not thrown to the caller; they are recorded on the result, and Data
            // keeps whatever was assigned before the failure.
            ConfigureExceptionResult(x, lcResult);
        }

        return lcResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult QuestionSave(CEQuestion10_JSON Question, Boolean DeepSave)
    {
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            // Whatever the client's Save returns is sent back as Data; the action text "save" is
            // passed along with the application settings.
            lcResult.Data = CSCQuestion10.Instance().Save(CAppManager.AppSettings, Question, "save");
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        return lcResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult QuestionDelete(List<Int32> QuestionIDs)
    {
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            // Every question is loaded and matched in memory, so requested IDs with no matching
            // record are ignored without error.
            CEQuestion10s lcQuestions = CSCQuestion10.Instance().GetAll();
            CEQuestion10s lcDeleteQuestions = new CEQuestion10s();

            // A null list is treated as empty: Delete then receives an empty collection and the
            // call still reports true.
            if (QuestionIDs == null) QuestionIDs = new List<Int32>();

            // Duplicates are removed first so the same entity is not queued twice; for example,
            // [5, 5, 7] becomes [5, 7].
            QuestionIDs = QuestionIDs.Distinct().ToList();
            foreach (Int32 item in QuestionIDs)
            {
                foreach (CEQuestion10 lcQuestion in lcQuestions)
                {
                    if (lcQuestion.QuestionID == item)
                    {
                        lcDeleteQuestions.Add(lcQuestion);
                        // IDs are treated as unique, so the search stops at the first match.
                        break;
                    }
                }
            }

            try
            {
                CSCQuestion10.Instance().Delete(CAppManager.AppSettings, lcDeleteQuestions);
            }
            catch (InvalidOperationException x)
            {
                // An InvalidOperationException from Delete is rewrapped as a CRequestValidationEx
                // that keeps the message and the inner exception; any other exception is rethrown
                // unchanged. Both kinds end up in the outer catch.
                throw new CRequestValidationEx(x.Message, x);
            }
            catch
            {
                throw;
            }
            // This line is reached only when Delete did not throw.
            lcResult.Data = true;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        return lcResult;
    }


    protected String GetQuestionDirectoryPath()
    {
        // "Answer\" is appended directly to ProjectFilePathBase with no separator inserted, so the
        // base value decides whether the two parts join cleanly.
        String lcResponse = String.Format("{0}Answer\\", CAppManager.ProjectFilePathBase);

        return lcResponse;
    }

    /// <summary>
    /// Returns null when the question is null or its AnswerID is 0. Otherwise the path is directory
    /// + AnswerID + extension; for example, AnswerID 42 with FileExt "pdf" or ".pdf" gives
    /// "...Answer\42.pdf", and an empty FileExt gives "...Answer\42".
    /// </summary>
    protected string GetQuestonFilePath(CEQuestion10 question)
    {
        string lcResponse = null;

        if (question != null && question.AnswerID != 0)
        {
            string lcFileExt = CLibraryUtils.ForceString(question.FileExt);
            // A dot is added only when the extension is non-empty and does not already start with
            // one.
            if (lcFileExt != "" && !lcFileExt.StartsWith(".")) lcFileExt = "." + lcFileExt;

            string lcDirPath = GetQuestionDirectoryPath();
            lcResponse = string.Format("{0}{1}{2}", lcDirPath, question.AnswerID, lcFileExt);
        }

        return lcResponse;
    }
    #endregion

    #region ACCESS PLAN
    /// <summary>
    /// Passes every filter, sort and paging argument through to the client. The rows are wrapped in
    /// a CServiceDataEnumerable through SetValue, and a null result becomes an empty set.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanGetByForeignKey(Int32? PlanTypeID, Int32 CountryID, Int32 StatusID, Int32 IsFilterUserPermission, Int32 PermissionID, Int32 FilterUserID, Int32 IsArchived, enColAccessPlan10 SortColumn, Boolean SortAscending, Int32 PageSize, Int32 PageNum)
    {
        // result
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CServiceDataEnumerable lcPagedDataSet = new CServiceDataEnumerable();
            CEAccessPlan10s lcDataSet = new CEAccessPlan10s();

            // set return value
            lcDataSet = CSCAccessPlan10.Instance().GetByForeignKey(PlanTypeID, CountryID, StatusID, IsFilterUserPermission, PermissionID, FilterUserID, IsArchived, SortColumn, SortAscending, PageSize, PageNum);

            if (lcDataSet == null) lcDataSet = new CEAccessPlan10s();
            lcPagedDataSet.SetValue(lcDataSet);
            lcResult.Data = lcPagedDataSet;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        // return
        return lcResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanGetByPrimaryKey(Int32 AccessPlanID, Boolean DeepLoad)
    {
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CEAccessPlan10 lcData = CSCAccessPlan10.Instance().GetByPrimaryKey(AccessPlanID, DeepLoad);
            if (lcData == null) lcData = new CEAccessPlan10();

            // configureCountryItem tolerates a null Country, so this is safe when the plan was not
            // found or has no country loaded.
            configureCountryItem(lcData.Country);

            // deep loading

            if (DeepLoad && lcData.AccessPlanID != 0)
            {
                // Reviewers are loaded only when DeepLoad is set, the plan exists (nonzero ID) and
                // it has a nonzero StatusID. They are filtered by this plan and its current
                // status, with 0 for the user filter, the listed columns combined as flags,
                // ascending order, and 0 for page size and page number.
                if (lcData.StatusID != 0)
                {
                    CEAccessPlanReviewer10s lcDataReviewers = CSCAccessPlanReviewer10.Instance().GetByForeignKey(lcData.AccessPlanID, lcData.StatusID, 0, enColAccessPlanReviewer10.AccessPlanID | enColAccessPlanReviewer10.StatusID | enColAccessPlanReviewer10.UserID | enColAccessPlanReviewer10.CreatedDate | enColAccessPlanReviewer10.IsInitial | enColAccessPlanReviewer10.Email | enColAccessPlanReviewer10.UserFullName, true, 0, 0);
                    if (lcDataReviewers == null) lcDataReviewers = new CEAccessPlanReviewer10s();
                    // A null reviewer result becomes an empty array, so PlanReviewers is never
                    // left null on this path.
                    lcData.PlanReviewers = lcDataReviewers.ToArray();
                }
            }

            lcResult.Data = lcData;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        return lcResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanSave(CEAccessPlan10_JSON AccessPlan, Boolean DeepSave, bool ConfigureDefaults)
    {
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            //Validate Access Plan
            CEAccessPlan10s lcAccessPlans = CSCAccessPlan10.Instance().GetByForeignKey(0, AccessPlan.CountryID, 0, -1, 0, 0, 0);
            //check
            if (lcAccessPlans != null && lcAccessPlans.Any() && AccessPlan.AccessPlanID == 0 && AccessPlan.CountryID != 0)
            {
                // Only one plan per country may be created. The lookup by CountryID always runs,
                // but the check rejects only a new plan (AccessPlanID 0) with a nonzero country.
                // For example, a new plan for country 12, when country 12 already has a plan, is
                // refused, while an edit of existing plan 31 passes.
                throw new CRequestValidationEx("Market Access Plan already exists for the specified country.");
            }

            // With ConfigureDefaults, the country entity is loaded when CountryID is nonzero,
            // before ConfigureAccessPlanDefaults runs, and DeepSaveSection is then reset to None.
            // Without it, DeepSave only turns on DeepSaveOverrideSectionSave.
            if (ConfigureDefaults)
            {
                CEAccessPlan10 lcItem = AccessPlan;
                if (AccessPlan.CountryID != 0)
                {
                    lcItem.Country = CSCCountry10.Instance().GetByPrimaryKey(AccessPlan.CountryID);
                }

                // The item is passed by ref, so ConfigureAccessPlanDefaults can replace the
                // reference held in lcItem.
                ProjectHandler.ConfigureAccessPlanDefaults(ref lcItem, enCESection10.None);
                lcItem.DeepSaveSection = enCESection10.None;
            }
            else if (DeepSave) AccessPlan.DeepSaveOverrideSectionSave = true;

            // Set on every path, after any defaults are configured, so saving user permissions
            // always follows DeepSave.
            AccessPlan.DeepSaveUserPermissions = DeepSave;
            lcResult.Data = CSCAccessPlan10.Instance().Save(CAppManager.AppSettings, AccessPlan, "save", DeepSave);
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        return lcResult;
    }


    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanDelete(List<Int32> AccessPlanIDs)
    {
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CEAccessPlan10s lcItems = CSCAccessPlan10.Instance().GetAll();
            CEAccessPlan10s lcDeleteItems = new CEAccessPlan10s();

            if (AccessPlanIDs == null) AccessPlanIDs = new List<Int32>();

            AccessPlanIDs = AccessPlanIDs.Distinct().ToList();
            foreach (Int32 item in AccessPlanIDs)
            {
                foreach (CEAccessPlan10 lcItem in lcItems)
                {
                    if (lcItem.AccessPlanID == item)
                    {
                        lcDeleteItems.Add(lcItem);
                        break;
                    }
                }
            }

            try
            {
                // Plan directories are removed only after the database delete succeeds. Because
                // the removal sits inside this inner try, an InvalidOperationException from
                // DeleteDirectory also becomes a validation error.
                CSCAccessPlan10.Instance().Delete(CAppManager.AppSettings, lcDeleteItems);

                foreach (CEAccessPlan10 lcItem in lcDeleteItems)
                {
                    string lcFilePath = ProjectHandler.GetAccessPlanDirectoryPath(lcItem.AccessPlanID);
                    CUtils.DeleteDirectory(lcFilePath);
                }
            }
            catch (InvalidOperationException x)
            {
                throw new CRequestValidationEx(x.Message, x);
            }
            catch
            {
                throw;
            }
            lcResult.Data = true;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        return lcResult;
    }

    /// <summary>
    /// Archive conflicts are reported as fields of a CAccessPlanArchiveResult10 placed in Data, not
    /// as a service error, so the client must inspect that object.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanSetArchivedFlag(CEAccessPlan10_JSON AccessPlan, Boolean IsArchived, Int32 RestoreDefaultStatusID)
    {
        // result
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            // resp object
            CAccessPlanArchiveResult10 lcRespObj = new CAccessPlanArchiveResult10();

            // check if exists
            CEAccessPlan10 lcArchData = CSCAccessPlan10.Instance().GetByPrimaryKey(AccessPlan.AccessPlanID);
            // The stored plan must exist with a nonzero ID; otherwise nothing is saved and the
            // response only sets IsItemDeleted.
            if (lcArchData != null && lcArchData.AccessPlanID != 0)
            {
                // CExceptionAccessPlanArchive10 is converted into response fields on a fresh
                // response object, so no partial Data remains; any other exception is rethrown to
                // the outer catch.
                try
                {
                    AccessPlan.IsArchived = IsArchived;
                    // check status
                    if (!IsArchived && RestoreDefaultStatusID != 0)
                    {
                        // When un-archiving with a nonzero RestoreDefaultStatusID, the status is
                        // forced to that value, and the history flag is raised only if the status
                        // actually changes. For example, status 3 restored to 3 gives false, and
                        // status 3 restored to 1 gives true with StatusID 1.
                        AccessPlan.FlagStatusHistoryUpdate = AccessPlan.StatusID != RestoreDefaultStatusID;
                        AccessPlan.StatusID = RestoreDefaultStatusID;
                    }
                    // save flag
                    AccessPlan.FlagArchiveUpdate = true;
                    // FlagArchiveUpdate is set before this save, which runs with deep save off and
                    // its own action text.
                    lcRespObj.Data = CSCAccessPlan10.Instance().Save(CAppManager.AppSettings, AccessPlan, "save - toggle archived flag", false);
                }
                catch (CExceptionAccessPlanArchive10 x)
                {
                    // response object
                    lcRespObj = new CAccessPlanArchiveResult10();

                    // invalid status configuration
                    lcRespObj.HasInvalidStatus = (x.TemplateStatusNotFound || x.TemplateNotFound);

                    // duplicate plan exists
                    lcRespObj.DuplicateActivePlanExists = x.MultipleActivePlanNotAllowed;

                    // error message
                    lcRespObj.ErrorMessage = CLibraryUtils.ForceString(x.FriendlyErrorMessage);
                    // The friendly message is preferred, and the exception's own Message is used
                    // when that message is null or empty.
                    if (lcRespObj.ErrorMessage == "") lcRespObj.ErrorMessage = x.Message;
                }
                catch
                {
                    throw;
                }
            }
            else
            {
                lcRespObj.IsItemDeleted = true;
            }

            lcResult.Data = lcRespObj;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        // return
        return lcResult;
    }
    #endregion

    #region ACCESS PLAN STATUS HISTORY

    /// <summary>
    /// Converts the optional date filters into concrete dates before querying; the client receives
    /// IsFilterDateRange alongside them.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanStatusHistoryGetByForeignKey(Int32 AccessPlanID, Int32 StatusID, Int32 RegionID, Int32 FilterPlanIsArchived, Int32 IsFilterDateRange, DateTime? FilterMinDate, DateTime? FilterMaxDate, enColAccessPlanStatusHistory10 SortColumn, Boolean SortAscending, Int32 PageSize, Int32 PageNum)
    {
        // result
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CServiceDataEnumerable lcPagedDataSet = new CServiceDataEnumerable();
            CEAccessPlanStatusHistory10s lcDataSet = new CEAccessPlanStatusHistory10s();

            // When a filter is absent, 1900-01-01 is sent in its place.
            DateTime lcFilterMinDate = new DateTime(1900, 1, 1);
            DateTime lcFilterMaxDate = new DateTime(1900, 1, 1);

            // The minimum date is truncated to midnight, so any time of day the caller sent is
            // dropped.
            if (FilterMinDate != null && FilterMinDate.HasValue) lcFilterMinDate = FilterMinDate.Value.Date;
            if (FilterMaxDate != null && FilterMaxDate.HasValue)
            {
                lcFilterMaxDate = FilterMaxDate.Value.Date;
                // The maximum date is truncated and moved to the start of the following day; for
                // example, any day at 15:30 becomes midnight of the next day, so the whole chosen
                // day is covered.
                lcFilterMaxDate = lcFilterMaxDate.AddDays(1);
            }

            // set return value
            lcDataSet = CSCAccessPlanStatusHistory10.Instance().GetByForeignKey(AccessPlanID, StatusID, RegionID, FilterPlanIsArchived, IsFilterDateRange, lcFilterMinDate, lcFilterMaxDate, SortColumn, SortAscending, PageSize, PageNum);

            if (lcDataSet == null) lcDataSet = new CEAccessPlanStatusHistory10s();
            lcPagedDataSet.SetValue(lcDataSet);
            lcResult.Data = lcPagedDataSet;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        // return
        return lcResult;
    }

    #endregion

    #region ACCESS PLAN SECTION COMMENT

    /// <summary>
    /// Passes the plan, section, user, review and export filters with sorting and paging, and
    /// returns an empty set instead of null.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanSectionCommentGetByForeignKey(Int32 AccessPlanID, Int32 SectionID, Int32 UserID, Int32 IsReview, Int32 IsExport, enColAccessPlanSectionComment10 SortColumn, Boolean SortAscending, Int32 PageSize, Int32 PageNum)
    {
        // result
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CServiceDataEnumerable lcPagedDataSet = new CServiceDataEnumerable();
            CEAccessPlanSectionComment10s lcDataSet = new CEAccessPlanSectionComment10s();

            // set return value
            lcDataSet = CSCAccessPlanSectionComment10.Instance().GetByForeignKey(AccessPlanID, SectionID, UserID, IsReview, IsExport, SortColumn, SortAscending, PageSize, PageNum);

            if (lcDataSet == null) lcDataSet = new CEAccessPlanSectionComment10s();
            lcPagedDataSet.SetValue(lcDataSet);
            lcResult.Data = lcPagedDataSet;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        // return
        return lcResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanSectionCommentDelete(Int32 CommentID)
    {
        // result
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            // check if exists
            CEAccessPlanSectionComment10 lcArchData = CSCAccessPlanSectionComment10.Instance().GetByPrimaryKey(CommentID);
            // The comment is deleted only if it exists with a nonzero CommentID; a missing comment
            // still yields Data = true.
            if (lcArchData != null && lcArchData.CommentID != 0)
            {
                CSCAccessPlanSectionComment10.Instance().Delete(CAppManager.AppSettings, lcArchData);
            }
            lcResult.Data = true;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        // return
        return lcResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AccessPlanSectionCommentSave(CEAccessPlanSectionComment10_JSON AccessPlanSectionComment, Boolean DeepSave)
    {
        // result
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            // DeepSave is forwarded to the client together with the action text "save".
            lcResult.Data = CSCAccessPlanSectionComment10.Instance().Save(CAppManager.AppSettings, AccessPlanSectionComment, "save", DeepSave);
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        return lcResult;
    }

    #endregion

    #region COUNTRY

    [WebMethod(EnableSession = true)]
    public CServiceResult CountryGetByForeignKey(Int32 IsFilterUserPermission, Int32 PermissionID, Int32 FilterUserID, enColCountry10 SortColumn, Boolean SortAscending, Int32 PageSize, Int32 PageNum)
    {
        // result
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CServiceDataEnumerable lcPagedDataSet = new CServiceDataEnumerable();
            CECountry10s lcDataSet = new CECountry10s();

            // set return value
            lcDataSet = CSCCountry10.Instance().GetByForeignKey(IsFilterUserPermission, PermissionID, FilterUserID, -1, -1, SortColumn, SortAscending, PageSize, PageNum);

            if (lcDataSet == null) lcDataSet = new CECountry10s();
            //configure logo file path
            foreach (CECountry10 lcItem in lcDataSet)
            {
                // Every returned country gets LogoFilePath set or cleared according to its stored
                // extension.
                configureCountryItem(lcItem);
            }

            lcPagedDataSet.SetValue(lcDataSet);
            lcResult.Data = lcPagedDataSet;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        // return
        return lcResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult CountryGetByPrimaryKey(Int32 CountryID, Boolean DeepLoad)
    {
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CECountry10 lcData = CSCCountry10.Instance().GetByPrimaryKey(CountryID, DeepLoad);
            if (lcData == null) lcData = new CECountry10();
            // This also runs for the empty placeholder country, which has no extension, so its
            // LogoFilePath becomes null.
            configureCountryItem(lcData);
            lcResult.Data = lcData;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        return lcResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult CountrySave(CECountry10_JSON Country, Boolean DeepSave)
    {
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CECountry10 lcResp;
            lcResp = CSCCountry10.Instance().Save(CAppManager.AppSettings, Country, "save", DeepSave);
            // The LogoFilePath on the saved entity is treated as the logo the caller asked for; an
            // empty value means the logo should be removed.
            string lcReqLogoFile = CLibraryUtils.ForceString(lcResp.LogoFilePath);

            // configure logo file
            GetCountryLogoDirectoryPath(true);
            // The logo directory is created first if missing, so the delete and copy below have a
            // target. lcPath is the country's current logo location.
            string lcPath = GetCountryLogoFilePath(lcResp, null);

            // An empty requested path deletes the current file, clears the extension and saves the
            // country again, so a second write follows the first save.
            if (lcReqLogoFile == "")
            {
                //delete existing file
                CUtils.DeleteFile(lcPath);
                lcResp.LogoFileExtension = "";
                lcResp = CSCCountry10.Instance().Save(CAppManager.AppSettings, lcResp, "updated - logo");

            }
            else if (!lcReqLogoFile.Equals(lcPath, StringComparison.InvariantCultureIgnoreCase))
            {
                //path with user folder
                lcReqLogoFile = String.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, this.AuthUserID, Path.GetFileName(lcReqLogoFile));

                // Only the file name from the request is kept and rebuilt under the caller's
                // upload folder; for example, ".../tmp/flag.png" for user 7 becomes "{uploads
                // base}7/flag.png". If that file does not exist, nothing changes and the first
                // save's entity is returned, and a request equal to lcPath (ignoring case) skips
                // all file work.
                if (File.Exists(lcReqLogoFile))
                {
                    //delete existing file
                    CUtils.DeleteFile(lcPath);

                    //configure for new file
                    lcPath = GetCountryLogoFilePath(lcResp, Path.GetExtension(lcReqLogoFile));

                    //copy new file
                    File.Copy(lcReqLogoFile, lcPath, true);

                    //delete new file location
                    CUtils.DeleteFile(lcReqLogoFile);

                    // save new extension to database
                    lcResp.LogoFileExtension = Path.GetExtension(lcReqLogoFile);
                    // The new extension is stored only after the file has been copied with
                    // overwrite and the upload removed, so the database reflects a logo that is
                    // actually in place.
                    lcResp = CSCCountry10.Instance().Save(CAppManager.AppSettings, lcResp, "updated - logo");
                }
            }

            lcResult.Data = lcResp;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        return lcResult;
    }

    /// <summary>
    /// Same matching rules as the other batch deletes; after the database delete, each country's
    /// logo file is also removed.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryDelete(List<Int32> CountryIDs)
    {
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CECountry10s lcItems = CSCCountry10.Instance().GetAll();
            CECountry10s lcDeleteItems = new CECountry10s();

            if (CountryIDs == null) CountryIDs = new List<Int32>();

            CountryIDs = CountryIDs.Distinct().ToList();
            foreach (Int32 item in CountryIDs)
            {
                foreach (CECountry10 lcItem in lcItems)
                {
                    if (lcItem.CountryID == item)
                    {
                        lcDeleteItems.Add(lcItem);
                        break;
                    }
                }
            }

            try
            {
                // InvalidOperationException from either the delete or the file removal below is
                // turned into a validation error.
                CSCCountry10.Instance().Delete(CAppManager.AppSettings, lcDeleteItems);

                foreach (CECountry10 lcItem in lcDeleteItems)
                {
                    //configure logo file path
                    string lcFilePath = GetCountryLogoFilePath(lcItem, null);
                    CUtils.DeleteFile(lcFilePath);
                }
            }
            catch (InvalidOperationException x)
            {
                throw new CRequestValidationEx(x.Message, x);
            }
            catch
            {
                throw;
            }
            lcResult.Data = true;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        return lcResult;
    }

    /// <summary>
    /// An IsFilterUserPermission of -1 drops the user filter and passes 0 for permission and user.
    /// Any other value filters by the session's AuthUserID, not by a user ID sent by the client.
    /// Both branches pass 1 and -1 for the two access-plan filters.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryFilteredUserActiveAccessPlan(Int32 IsFilterUserPermission, Int32 PermissionID, enColCountry10 SortColumn, Boolean SortAscending, Int32 PageSize, Int32 PageNum)
    {
        // result
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CServiceDataEnumerable lcPagedDataSet = new CServiceDataEnumerable();
            CECountry10s lcDataSet = new CECountry10s();

            // set return value
            if (IsFilterUserPermission == -1)
            {
                //no user permission filter (all users): show countries with an active access plan
                lcDataSet = CSCCountry10.Instance().GetByForeignKey(-1, 0, 0, 1, -1, SortColumn, SortAscending, PageSize, PageNum);
            }
            else
            {
                //apply filter usr perm else
                lcDataSet = CSCCountry10.Instance().GetByForeignKey(IsFilterUserPermission, PermissionID, AuthUserID, 1, -1, SortColumn, SortAscending, PageSize, PageNum);
            }

            if (lcDataSet == null) lcDataSet = new CECountry10s();

            //configure logo file path
            foreach (CECountry10 lcItem in lcDataSet)
            {
                configureCountryItem(lcItem);
            }

            lcPagedDataSet.SetValue(lcDataSet);
            lcResult.Data = lcPagedDataSet;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        // return
        return lcResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult CountryGetAllCodeISO()
    {
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CECountry10s lcData = CSCCountry10.Instance().GetAll();
            if (lcData == null) lcData = new CECountry10s();

            // Distinct is applied after ToArray and is deferred, so Data holds a lazy sequence
            // over the array that is evaluated when it is read; duplicate codes collapse to one
            // entry.
            lcResult.Data = lcData.Select(o => o.ISOCode).ToArray().Distinct();
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        return lcResult;
    }

    /// <summary>
    /// Exposes every country filter, including the active and archived access-plan filters that the
    /// other country listings fix.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryGetByForeignKeyAll(Int32 IsFilterUserPermission, Int32 PermissionID, Int32 FilterUserID, Int32 IsFilterActiveAccessPlan, Int32 IsFilterArchivedAccessPlan, enColCountry10 SortColumn, Boolean SortAscending, Int32 PageSize, Int32 PageNum)
    {
        // result
        CServiceResult lcResult = GetServiceResult();
        if (IsServiceResultError(lcResult)) return lcResult;

        try
        {
            CServiceDataEnumerable lcPagedDataSet = new CServiceDataEnumerable();
            CECountry10s lcDataSet = new CECountry10s();

            // set return value
            lcDataSet = CSCCountry10.Instance().GetByForeignKey(IsFilterUserPermission, PermissionID, FilterUserID, IsFilterActiveAccessPlan, IsFilterArchivedAccessPlan, SortColumn, SortAscending, PageSize, PageNum);

            if (lcDataSet == null) lcDataSet = new CECountry10s();

            //configure logo file path
            foreach (CECountry10 lcItem in lcDataSet)
            {
                configureCountryItem(lcItem);
            }

            lcPagedDataSet.SetValue(lcDataSet);
            lcResult.Data = lcPagedDataSet;
        }
        catch (Exception x)
        {
            ConfigureExceptionResult(x, lcResult);
        }

        // return
        return lcResult;
    }

    /// <summary>
    /// Sets LogoFilePath to the computed logo path only when a non-empty extension is stored, and
    /// otherwise to null, overwriting any value it held. A null country is ignored.
    /// </summary>
    private void configureCountryItem(CECountry10 country)
    {
        if (country != null)
        {
            //configure logo file path
            string lcFilePath = GetCountryLogoFilePath(country, null);
            //check if extension exists
            string lcLogoFileExtension = CLibraryUtils.ForceString(country.LogoFileExtension);
            if (lcLogoFileExtension != "")
            {
                country.LogoFilePath = lcFilePath;
            }
            else
            {
                country.LogoFilePath = null;
            }
        }
    }

    protected String GetCountryLogoDirectoryPath()
    {
        // This overload never creates the directory.
        return GetCountryLogoDirectoryPath(false);
    }

    protected String GetCountryLogoDirectoryPath(Boolean createIfNotFound)
    {
        // "Country/Logo/" is appended directly to ProjectFilePathBase. With createIfNotFound set,
        // the directory is created when missing, and the path is returned in either case.
        String lcResponse = String.Format("{0}Country/Logo/", CAppManager.ProjectFilePathBase);

        if (createIfNotFound && !Directory.Exists(lcResponse))
        {
            CUtils.CreateDirectory(lcResponse);
        }

        return lcResponse;
    }
    #endregion
}
