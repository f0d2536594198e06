using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;

using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using Base.Business.Entities;
using WebApplication.Base;

using Project10.Service.Client;
using Project10.Service.Client.Generated;
using Project10.System.Configuration;
using Project10.Business.Entities;
using Project1010.Service.Client;
using Project993.Service.Client;
using Project10.Business.Service;
using Project1010.Business.Service;
using Project948.Service.Client;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public partial class ws10 : CBaseWebService
{
    [WebMethod(true)]
    public CServiceResult AccessPlanPayerTypeSave(CEAccessPlanPayerType10 PayerType, bool DeepSave, bool ApplyAccessPlanSave, bool ApplyPayerTypeConfig)
    {
        // Any error already recorded on the service result ends the call before any work is done.
        // Every method below starts the same way.
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            // NumPayerTypes is read before the save because Save hands back a new PayerType
            // object. ForceInt turns a null or unparsable count into 0, and 0 makes the branch
            // below delete every detail of the plan.
            int numPayerTypes = CLibraryUtils.ForceInt(PayerType.NumPayerTypes, 0);
            // The plan ID is captured from the incoming object so that the sync decision does not
            // depend on what Save returns. An ID of 0 skips both sync blocks.
            int currAccessPlanID = PayerType.AccessPlanID;

            PayerType = CSCAccessPlanPayerType10.Instance().Save(CAppManager.AppSettings, PayerType, "save", DeepSave);

            //Check if we need to reflect this change to the parent access plan
            if (currAccessPlanID != 0)
            {
                if (ApplyAccessPlanSave)
                {
                    var payerDetails = CSCAccessPlanPayerTypeDetail10.Instance().GetByForeignKey(PayerType.AccessPlanID, enColAccessPlanPayerTypeDetail10.AccessPlanID, true);

                    if (payerDetails == null)
                    {
                        payerDetails = new CEAccessPlanPayerTypeDetail10s();
                    }

                    // A count of zero or less removes all details. PayerTypeDetails is not
                    // assigned on this path, so the check further down decides what the client
                    // receives.
                    if (numPayerTypes <= 0)
                    {
                        CSCAccessPlanPayerTypeDetail10.Instance().Delete(CAppManager.AppSettings, payerDetails);
                    }
                    else
                    {
                        //This will only work if the payers come in a certain order because with this implementation, we manipulate the client side list, not the db
                        var retDetails = new CEAccessPlanPayerTypeDetail10s();
                        // Skip and Take split the stored details by position. Details past the
                        // first numPayerTypes are deleted and the rest are kept. For example, with
                        // 5 stored and numPayerTypes 3, the last 2 are deleted and the first 3 are
                        // kept. Which details survive depends on the order GetByForeignKey returns
                        // them in.
                        var deleteIte = payerDetails.Skip(numPayerTypes);
                        var deleteList = new CEAccessPlanPayerTypeDetail10s();

                        if (deleteIte.Any())
                        {
                            // AddRange copies the lazy Skip sequence into a separate list before
                            // Delete runs, so the delete works on a fixed set.
                            deleteList.AddRange(deleteIte);
                            CSCAccessPlanPayerTypeDetail10.Instance().Delete(CAppManager.AppSettings, deleteList);
                        }

                        retDetails.AddRange(payerDetails.Take(numPayerTypes));

                        // This tops up when fewer details are stored than requested. For example,
                        // with 2 stored and numPayerTypes 4, two blank details are created.
                        if (retDetails.Count < numPayerTypes) //Not enough items.
                        {
                            int numNew = numPayerTypes - retDetails.Count;

                            for (var i = 0; i < numNew; i++)
                            {
                                // New details get an empty name and are linked to the plan ID
                                // captured before the save.
                                var sDet = new CEAccessPlanPayerTypeDetail10()
                                { AccessPlanID = currAccessPlanID, Name = "" };

                                // The entity returned by Save is kept, not the local one, so the
                                // client gets the persisted record.
                                sDet = CSCAccessPlanPayerTypeDetail10.Instance().Save(CAppManager.AppSettings, sDet);

                                retDetails.Add(sDet);
                            }
                        }

                        PayerType.PayerTypeDetails = retDetails.ToArray();
                    }

                    // This guarantees the client an empty array rather than null, including after
                    // the delete-all path.
                    if (PayerType.PayerTypeDetails == null)
                    {
                        PayerType.PayerTypeDetails = new CEAccessPlanPayerTypeDetail10[0];
                    }
                }
            }
            
            //Check if we need to reflect this change to the parent payer type stage
            if (currAccessPlanID != 0)
            {
                // The count is taken from the stored details, not from the request. When
                // ApplyAccessPlanSave is also set, this count reflects the additions and deletions
                // made above.
                if (ApplyPayerTypeConfig)
                {
                    var payerDetails = CSCAccessPlanPayerTypeDetail10.Instance().GetByForeignKey(PayerType.AccessPlanID, enColAccessPlanPayerTypeDetail10.AccessPlanID, true);

                    if (payerDetails == null)
                    {
                        payerDetails = new CEAccessPlanPayerTypeDetail10s();
                    }

                    PayerType.NumPayerTypes = payerDetails.Count;

                    // This is a second save of the same payer type, so only the recounted
                    // NumPayerTypes differs from the first save.
                    PayerType = CSCAccessPlanPayerType10.Instance().Save(CAppManager.AppSettings, PayerType, "update num items");
                }
            }

            result.Data = PayerType;

        }
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanPayerTypeDetailGetByPrimaryKey(int PayerTypeDetailID, bool DeepLoad)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            CEAccessPlanPayerTypeDetail10 payerDetail = CSCAccessPlanPayerTypeDetail10.Instance().GetByPrimaryKey(PayerTypeDetailID, DeepLoad);

            // A missing detail is returned as a default entity, not null, so the client always
            // receives an object.
            if (payerDetail == null)
            {
                payerDetail = new CEAccessPlanPayerTypeDetail10();
            }

            result.Data = payerDetail;
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            ConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanPayerTypeDetailSave(CEAccessPlanPayerTypeDetail10_JSON PayerTypeDetail, bool DeepSave)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            // Merging only happens for an existing detail on a deep save. A new detail (ID 0) has
            // no stored ambitions to match against.
            if (DeepSave && PayerTypeDetail.PayerTypeDetailID != 0)
            {
                var payerDetailAmbitions = CSCAccessPlanPayerTypeDetailAmbition10.Instance().GetByForeignKey(PayerTypeDetail.PayerTypeDetailID);

                if (payerDetailAmbitions == null)
                {
                    payerDetailAmbitions = new CEAccessPlanPayerTypeDetailAmbition10s();
                }

                var fillArr = new CEAccessPlanPayerTypeDetailAmbition10s();

                // When the client sends no ambitions, fillArr stays empty. The deep save then
                // receives an empty array rather than null.
                if (((CEAccessPlanPayerTypeDetail10)PayerTypeDetail).PlanPayerTypeDetailAmbitions != null)
                {
                    foreach (var payerAmbition in ((CEAccessPlanPayerTypeDetail10)PayerTypeDetail).PlanPayerTypeDetailAmbitions)
                    {
                        bool tripped = false;
                        // An incoming ambition that matches a stored one on IsPrimary and
                        // PayerAmbitionTypeID is replaced by the stored record, so its stored
                        // identity is kept. Unmatched incoming ambitions are passed through as
                        // sent. Stored ambitions that match nothing are left out of the list
                        // handed to Save.
                        foreach (var ambition in payerDetailAmbitions)
                        {
                            if (ambition.IsPrimary == payerAmbition.IsPrimary && ambition.PayerAmbitionTypeID == payerAmbition.PayerAmbitionTypeID)
                            {
                                tripped = true;
                                ambition.IsPrimary = payerAmbition.IsPrimary;
                                ambition.PayerAmbitionTypeID = payerAmbition.PayerAmbitionTypeID;

                                fillArr.Add(ambition);
                                break;
                            }
                        }

                        if (!tripped)
                        {
                            fillArr.Add(payerAmbition);
                        }
                    }
                }

                ((CEAccessPlanPayerTypeDetail10)PayerTypeDetail).PlanPayerTypeDetailAmbitions = fillArr.ToArray();
            }

            result.Data = CSCAccessPlanPayerTypeDetail10.Instance().Save(CAppManager.AppSettings, (CEAccessPlanPayerTypeDetail10)PayerTypeDetail, "save", DeepSave);
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanPayerTypeDetailDelete(int PayerTypeDetailID)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            //DELETING PAYER TYPE DETAIL AMBITIONS IS NOT REQUIRED AS IT SHOULD BE DONE AUTOMATICALLY

            CEAccessPlanPayerTypeDetail10 payerDetail = CSCAccessPlanPayerTypeDetail10.Instance().GetByPrimaryKey(PayerTypeDetailID);

            // A missing or zero-ID detail is not deleted, but the count below is still refreshed.
            if (payerDetail != null && payerDetail.PayerTypeDetailID != 0)
            {
                CSCAccessPlanPayerTypeDetail10.Instance().Delete(CAppManager.AppSettings, payerDetail);
            }

            //Update the payer type number
            var plan = CSCAccessPlanPayerType10.Instance().GetByPrimaryKey(payerDetail.AccessPlanID);

            if (plan != null && plan.AccessPlanID != 0)
            {
                var payerDetails = CSCAccessPlanPayerTypeDetail10.Instance().GetByForeignKey(plan.AccessPlanID);

                if (payerDetails == null)
                {
                    payerDetails = new CEAccessPlanPayerTypeDetail10s();
                }

                // The count is read back after the delete, so it excludes the removed detail.
                int cnt = payerDetails.Count;
                if (cnt == 0)
                {
                    // No remaining details stores null rather than 0. AccessPlanPayerTypeSave
                    // reads null back as 0.
                    plan.NumPayerTypes = null;
                }
                else
                {
                    plan.NumPayerTypes = cnt;
                }

                CSCAccessPlanPayerType10.Instance().Save(CAppManager.AppSettings, plan, "update");
            }

            result.Data = true;
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanPayerTypeDetailAmbitionSave(CEAccessPlanPayerTypeDetailAmbition10_JSON PayerAmbition, bool DeepSave)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            result.Data = CSCAccessPlanPayerTypeDetailAmbition10.Instance().Save(CAppManager.AppSettings, (CEAccessPlanPayerTypeDetailAmbition10)PayerAmbition);
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanPayerTypeDetailAmbitionDelete(int AmbitionID)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            CEAccessPlanPayerTypeDetailAmbition10 payerAmbitionType = CSCAccessPlanPayerTypeDetailAmbition10.Instance().GetByPrimaryKey(AmbitionID);

            // A missing ambition is skipped. The call still reports true.
            if (payerAmbitionType != null && payerAmbitionType.AmbitionID != 0)
            {
                CSCAccessPlanPayerTypeDetailAmbition10.Instance().Delete(CAppManager.AppSettings, payerAmbitionType);
            }

            result.Data = true;
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanSectionProgressSave(CEAccessPlanSectionProgress10 PlanSectionProgress, bool DeepSave, bool IsSectionModifiedSave)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            result.Data = plannerSectionProgressItemSave(PlanSectionProgress, DeepSave, IsSectionModifiedSave);
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanSectionProgressGetByForeignKey
    (
        int AccessPlanID
      , int SectionID
      , int IsCompleted
      , int IsFilterTemplate
      , enColAccessPlanSectionProgress10 SortColumn
      , bool SortAscending
      , int PageSize
      , int PageNum
    )
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            CServiceDataEnumerable resultList = new CServiceDataEnumerable();
            CEAccessPlanSectionProgress10s dataList = new CEAccessPlanSectionProgress10s();

            dataList = CSCAccessPlanSectionProgress10.Instance().GetByForeignKey(AccessPlanID, SectionID, IsCompleted, IsFilterTemplate, SortColumn, SortAscending, PageSize, PageNum);

            // A null lookup becomes an empty list, so the client always receives a collection.
            if (dataList == null)
            {
                dataList = new CEAccessPlanSectionProgress10s();
            }

            resultList.SetValue(dataList);
            result.Data = resultList;
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            ConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult CurrencyGetByForeignKey
    (
       enColCurrency10 SortColumn
      ,bool SortAscending
      ,int PageSize
      ,int PageNum
    )
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            CServiceDataEnumerable resultList = new CServiceDataEnumerable();
            CECurrency10s dataList = new CECurrency10s();

            dataList = CSCCurrency10.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            if (dataList == null)
            {
                dataList = new CECurrency10s();
            }

            resultList.SetValue(dataList);
            result.Data = resultList;
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            ConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanPayerMarketSave(CEAccessPlanPayerMarket10 PayerMarket, bool DeepSave)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            result.Data = CSCAccessPlanPayerMarket10.Instance().Save(CAppManager.AppSettings, PayerMarket, "save", DeepSave);
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanSituationPatientSegmentTypeSave(CEAccessPlanSituationPatientSegmentType10 PlanSituationPatientSegmentType, bool DeepSave)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            result.Data = CSCAccessPlanSituationPatientSegmentType10.Instance().Save(CAppManager.AppSettings, PlanSituationPatientSegmentType, "save", DeepSave);
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanReferenceSave(CEAccessPlanReference10_JSON PlanReference, bool DeepSave)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            result.Data = CSCAccessPlanReference10.Instance().Save(CAppManager.AppSettings, (CEAccessPlanReference10)PlanReference, "save", DeepSave);
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanReferenceDelete(int ReferenceID)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            CEAccessPlanReference10 reference = CSCAccessPlanReference10.Instance().GetByPrimaryKey(ReferenceID);

            if (reference.ReferenceID != 0)
            {
                CSCAccessPlanReference10.Instance().Delete(CAppManager.AppSettings, reference);
            }

            result.Data = true;
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanPopulationDetailCommentSave(CEAccessPlanPopulationDetailComment10 PlanPopulationDetailComment, bool DeepSave)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            result.Data = CSCAccessPlanPopulationDetailComment10.Instance().Save(CAppManager.AppSettings, PlanPopulationDetailComment, "save", DeepSave);
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanResourceAllocationSave(CEAccessPlanResourceAllocation10 PlanResourceAllocation, bool DeepSave)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            result.Data = CSCAccessPlanResourceAllocation10.Instance().Save(CAppManager.AppSettings, PlanResourceAllocation, "save", DeepSave);
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            plannerConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanSectionFileGetByPrimaryKey(int FileID, bool DeepLoad)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            CEAccessPlanSectionFile10 fileInfo = CSCAccessPlanSectionFile10.Instance().GetByPrimaryKey(FileID, DeepLoad);

            if (fileInfo == null)
            {
                fileInfo = new CEAccessPlanSectionFile10();
            }

            // The path is derived from the record rather than read from storage, and it is set
            // even on the default entity returned for a missing ID.
            fileInfo.FilePath = ProjectHandler.GetAccessPlanSectionFilePath(fileInfo);
            result.Data = fileInfo;
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            ConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanSectionFileSave(CEAccessPlanSectionFile10_JSON SectionFile, bool DeepSave)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            //We want the file path to be set before we save the record in order to correctly
            //handle the case where the file path will be saved first before the file is uploaded.
            CEAccessPlanSectionFile10 fileInfo = CSCAccessPlanSectionFile10.Instance().Save(CAppManager.AppSettings, (CEAccessPlanSectionFile10)SectionFile, "save", DeepSave);

            // After the first save, FilePath holds whatever path the client sent. An empty path
            // means the file was removed. Any other value names an uploaded file waiting to be
            // moved.
            string tempFilePath = CLibraryUtils.ForceString(fileInfo.FilePath);
            
            var planSectionDir = ProjectHandler.GetAccessPlanSectionFileDirectoryPath(SectionFile.AccessPlanID, true);

            var saveFilePath = ProjectHandler.GetAccessPlanSectionFilePath(fileInfo);

            // With no path, the stored file is deleted and the extension is cleared. The record is
            // then saved again so that it no longer points at a file.
            if (tempFilePath == "")
            {
                CUtils.DeleteFile(saveFilePath);
                fileInfo.FileExtension = "";
                
                fileInfo = CSCAccessPlanSectionFile10.Instance().Save(CAppManager.AppSettings, fileInfo, "updated - file");
            }
            //The 2nd condition ignores the file path if it won't be affected by the move step.
            //This helps in maintaining this record as unchanged
            else if (!tempFilePath.Equals(saveFilePath, StringComparison.InvariantCultureIgnoreCase))
            {
                // Only the file name from the client path is used. The source is always looked up
                // in the current user's upload folder. For example, with AuthUserID 7 and a client
                // path ending in "report.pdf", the source becomes ProjectFileUploadsPathBase +
                // "7/report.pdf".
                tempFilePath = string.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, AuthUserID, Path.GetFileName(tempFilePath));

                // If the upload is not there, nothing is moved and the record is returned as first
                // saved, with no error.
                if (File.Exists(tempFilePath))
                {
                    // The old file is deleted before the new path is built. The new path carries
                    // the upload's extension, which may differ, and the old file would otherwise
                    // be left behind under its previous name.
                    CUtils.DeleteFile(saveFilePath);

                    saveFilePath = ProjectHandler.GetAccessPlanSectionFilePath(fileInfo, Path.GetExtension(tempFilePath));

                    // Overwrite is allowed because a file with the same name and extension may
                    // still exist at the target.
                    File.Copy(tempFilePath, saveFilePath, true);

                    // The upload is removed only after the copy succeeds, so a failed copy leaves
                    // the source in place.
                    CUtils.DeleteFile(tempFilePath);

                    // Path.GetExtension includes the leading dot, or returns an empty string when
                    // the name has none.
                    fileInfo.FileExtension = Path.GetExtension(tempFilePath);

                    // This second save persists the new extension. Without it, later path lookups
                    // would build the old extension.
                    fileInfo = CSCAccessPlanSectionFile10.Instance().Save(CAppManager.AppSettings, fileInfo, "updated - file");
                }
            }

            result.Data = fileInfo;
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            ConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanSectionFileGetByForeignKey
    (
        int AccessPlanID
      , int SectionID
      , int UserID
      , enColAccessPlanSectionFile10 SortColumn
      , bool SortAscending
      , int PageSize
      , int PageNum
    )
    {

        CServiceResult result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            CServiceDataEnumerable resultList = new CServiceDataEnumerable();
            CEAccessPlanSectionFile10s dataList = new CEAccessPlanSectionFile10s();

            dataList = CSCAccessPlanSectionFile10.Instance().GetByForeignKey(AccessPlanID, SectionID, UserID, -1, 0, 0, 0, SortColumn, SortAscending, PageSize, PageNum);

            if (dataList == null)
            {
                dataList = new CEAccessPlanSectionFile10s();
            }

            resultList.SetValue(dataList);
            result.Data = resultList;
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            ConfigureExceptionResult(e, result);
        }

        return result;
    }

    [WebMethod(true)]
    public CServiceResult AccessPlanSectionFileDelete(int FilterAccessPlanID, int FilterSectionID, List<int> FileIDs)
    {
        var result = GetServiceResult();

        if (IsServiceResultError(result))
        {
            return result;
        }

        //Just to ensure all parameters are fine
        try
        {
            //Now delete any files
            var accessPlanFiles = CSCAccessPlanSectionFile10.Instance().GetByForeignKey(FilterAccessPlanID, FilterSectionID, 0, -1, 0, 0, 0, enColAccessPlanSectionFile10.FileID, true);
            // Only files already belonging to the given plan and section can be deleted. Requested
            // IDs outside that set are ignored.
            var deleteFiles = new CEAccessPlanSectionFile10s();

            // A null ID list deletes nothing and still reports true.
            if (FileIDs == null)
            {
                FileIDs = new List<int>();
            }

            //Make sure we don't have duplicate IDs
            FileIDs = FileIDs.Distinct().ToList();

            // Each ID adds at most one file because of the break, and Distinct above keeps a
            // repeated ID from adding the same file twice.
            foreach (int id in FileIDs)
            {
                foreach (var accessPlanFile in accessPlanFiles)
                {
                    if (accessPlanFile.FileID == id)
                    {
                        deleteFiles.Add(accessPlanFile);
                        break;
                    }
                }
            }

            string deletePath;
            try
            {
                // Records are deleted before the files on disk. If the record delete throws, no
                // file is touched. An InvalidOperationException from this block is rethrown as a
                // request validation error, and other exceptions pass through unchanged.
                CSCAccessPlanSectionFile10.Instance().Delete(CAppManager.AppSettings, deleteFiles);

                //Delete Files
                foreach (var file in deleteFiles)
                {
                    // The path is rebuilt from each record in the same way that
                    // AccessPlanSectionFileSave placed the file.
                    deletePath = ProjectHandler.GetAccessPlanSectionFilePath(file);

                    CUtils.DeleteFile(deletePath);
                }
            }
            catch (InvalidOperationException e)
            {
                //Handle Invalid Operation Exceptions
                throw new CRequestValidationEx(e.Message, e);
            }
            catch
            {
                //Allow Normal Exceptions To Occur
                throw;
            }

            result.Data = true;
        }
        //This exception handler catches from an invalid input data to an invalid SQL connection
        catch (Exception e)
        {
            ConfigureExceptionResult(e, result);
        }

        return result;
    }
}
