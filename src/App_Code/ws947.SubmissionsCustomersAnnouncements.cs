/*
 * Web service methods for product categories, product types, submission statuses and types,
 * submissions, customers and announcements, each wrapping one or more calls to a singleton service
 * client obtained through Instance(). Every method follows the same path: it takes a
 * CServiceResult from GetServiceResult and returns it early when IsServiceResultError flags it.
 * Otherwise it calls the client, replaces a null entity or collection with a new empty one, and
 * stores the outcome in Data, wrapping lists in CServiceDataEnumerable. Any exception is passed to
 * ConfigureExceptionResult, so the caller gets the result object back rather than a fault. Saves
 * and deletes pass CAppManager.AppSettings to the client, and AnnouncementSave can also send email
 * to users after saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Xml.Serialization;
using System.Configuration;
using System.Linq.Expressions;

using Base.Business.Entities;
using Welravia.Library.Utils;
using Project947.Business.Entities;
using Base.Service.Client;
using Welravia.Library.ExceptionUtilities;
using Project947.Service.Client;
using Base.Business.Entities.Extensions;
using Project10.Service.Client;
using Project10.Business.Entities;
using Project1010.Business.Entities;
using Project893.Business.Entities;
using Project984.Business.Entities;
using Project1047.Business.Entities;
using Project1047.Service.Client;
using Project1047.Business.Entities.Extensions;
using Project1010.Service.Client;
using Welravia.Web.Utils;

public partial class ws947 : CBaseWebService
{
    /* Custom Methods - These methods are preserved between generations. Place webMethods here that aren't standard Provide justification in comments for any method flagged as WebMethod(true) (EnableSession = true) */

    [WebMethod(EnableSession = true)]
    public CServiceResult ProductCategorySetDisplayOrder(CEProductCategory947_JSON ProductCategory, bool IsMoveUp)
    {
        // The result comes from GetServiceResult and is returned untouched, before any data
        // access, when IsServiceResultError flags it; every method here begins this way.
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            // A null payload or a ProductCategoryID of 0 leaves the result as GetServiceResult
            // produced it, and nothing is saved.
            if (ProductCategory != null && ProductCategory.ProductCategoryID != 0)
            {
                // The neighbour is searched among all stored categories, but the moved category's
                // own DisplayOrder is taken from the request payload, not from the stored row.
                CEProductCategory947s ProductCategories = CSCProductCategory947.Instance().GetAll();
                if (ProductCategories != null)
                {
                    IEnumerable<CEProductCategory947> SortedProductCategories;
                    // Moving up considers only categories with a strictly smaller DisplayOrder,
                    // and moving down only those with a strictly larger one, so a category with
                    // the same DisplayOrder is never chosen. Example: with orders 1, 2 and 5,
                    // moving the 5 up gives candidates 1 and 2 in ascending order.
                    if (IsMoveUp)
                    {
                        SortedProductCategories = ProductCategories.OrderBy(o => o.DisplayOrder).Where(o2 => o2.ProductCategoryID != ProductCategory.ProductCategoryID && o2.DisplayOrder < ProductCategory.DisplayOrder);
                    }
                    else
                    {
                        SortedProductCategories = ProductCategories.OrderBy(o => o.DisplayOrder).Where(o2 => o2.ProductCategoryID != ProductCategory.ProductCategoryID && o2.DisplayOrder > ProductCategory.DisplayOrder);
                    }

                    CEProductCategory947 OtherProductCategory = null;
                    if (SortedProductCategories.Any())
                    {
                        // The candidates are ascending, so Last is the closest smaller value and
                        // First the closest larger one; in the example, Last gives the category at
                        // 2.
                        OtherProductCategory = IsMoveUp ? SortedProductCategories.Last() : SortedProductCategories.First();
                    }

                    // With no neighbour, as when the lowest category is moved up, nothing is saved
                    // and this method leaves Data unset.
                    if (OtherProductCategory != null)
                    {
                        //Swap display orders.
                        int DisplayOrderNew = ProductCategory.DisplayOrder;
                        // Only these two values are exchanged, so in the example the moved
                        // category takes 2 and the other takes 5; no other category's order
                        // changes.
                        ProductCategory.DisplayOrder = OtherProductCategory.DisplayOrder;
                        OtherProductCategory.DisplayOrder = DisplayOrderNew;

                        //Save product category.
                        oResult.Data = CSCProductCategory947.Instance().Save(CAppManager.AppSettings, ProductCategory, "save - reorder product category");
                        // The two saves run one after the other. Only the moved category's saved
                        // entity goes back to the caller, and the neighbour's saved entity stays
                        // in the local variable.
                        OtherProductCategory = CSCProductCategory947.Instance().Save(CAppManager.AppSettings, OtherProductCategory, "save - reorder product category");
                    }
                }
            }
        }
        catch (Exception Ex)
        {
            // Exceptions from loading or from either save go to ConfigureExceptionResult; if the
            // second save throws, the first one has already been written.
            ConfigureExceptionResult(Ex, oResult, false);
        }

        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProductTypeGetByForeignKey(string Name, enColProductType947 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            CServiceDataEnumerable oData = new CServiceDataEnumerable();
            CEProductType947s oProductTypes = new CEProductType947s();

            // Only NumSubmissions takes the in-memory route; every other column is sorted and
            // paged by the service client query with the caller's values.
            if (SortColumn == enColProductType947.NumSubmissions)
            {
                //Sort on calcualted field, get all product types and perform in memory sort.
                CEProductType947s oProductTypesAll = CSCProductType947.Instance().GetByForeignKey(Name, enColProductType947.ProductName, true, 0, 0);
                if (oProductTypesAll == null) { oProductTypesAll = new CEProductType947s(); }

                //Perfrom manual sorting on entire list.
                Expression<Func<CEProductType947, object>> oFilterExpression = o => o.NumSubmissions;
                // oProductTypes is the list that gets returned, and it reaches the helper only
                // through this IEntityList variable passed by ref. This helper takes PageNum
                // before PageSize, while the query in the other branch takes PageSize before
                // PageNum.
                WebApplication.IEntityList oFilteredOutEntityList = oProductTypes;
                CUtils.SetSortedEntityList<CEProductType947>(CUtils.GetProperty<CEProductType947>(oFilterExpression), oProductTypesAll, SortAscending, PageNum, PageSize, ref oFilteredOutEntityList);
            }
            else
            {
                //Use optimized query.
                oProductTypes = CSCProductType947.Instance().GetByForeignKey(Name, SortColumn, SortAscending, PageSize, PageNum);
            }
            // A null from either branch becomes an empty collection, so the response always
            // carries a list.
            if (oProductTypes == null) { oProductTypes = new CEProductType947s(); }
            oData.SetValue(oProductTypes);
            oResult.Data = oData;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }

        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProductTypeGetByPrimaryKey(int ProductTypeID, bool DeepLoad)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            CEProductType947 oProductType = CSCProductType947.Instance().GetByPrimaryKey(ProductTypeID, DeepLoad);
            // An unknown ID yields a new default CEProductType947 rather than null, so a miss
            // shows only in the returned entity's fields.
            if (oProductType == null) { oProductType = new CEProductType947(); }
            oResult.Data = oProductType;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }

        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProductTypeSave(CEProductType947_JSON ProductType, bool DeepSave)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            // Types are looked up with the submitted name as the filter, unpaged, before saving,
            // so the name check below sees every candidate.
            CEProductType947s oProductTypes = CSCProductType947.Instance().GetByForeignKey(ProductType.Name, enColProductType947.ProductName, true, 0, 0);
            if (oProductTypes != null && oProductTypes.Any())
            {
                string strProductName = CLibraryUtils.ForceString(ProductType.Name);
                // Comparing IDs lets a type keep its own name when edited. Example: a stored type
                // 3 named Widget blocks saving type 0 or type 7 as widget, since the comparison
                // ignores case, but it does not block type 3 itself.
                if (oProductTypes.Any(o => o.ProductTypeID != ProductType.ProductTypeID && strProductName.Equals(o.Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // This is caught below like any other exception and reaches
                    // ConfigureExceptionResult, so no save takes place.
                    throw new CRequestValidationEx("The specified product type name already exists. The product type name must be unique.");
                }
            }
            oResult.Data = CSCProductType947.Instance().Save(CAppManager.AppSettings, ProductType, "save", DeepSave);
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProductTypeDelete(List<int> ProductTypeIDs)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            CEProductType947s AllItems = CSCProductType947.Instance().GetAll();
            CEProductType947s TempItems = new CEProductType947s();

            if (ProductTypeIDs == null) { ProductTypeIDs = new List<int>(); }
            // Duplicate IDs are removed, and IDs with no stored product type are skipped without
            // error; because of the break, each ID adds at most one item.
            ProductTypeIDs = ProductTypeIDs.Distinct().ToList();          
            foreach (int TempID in ProductTypeIDs)
            {
                foreach (CEProductType947 OrigItem in AllItems)
                {
                    if (OrigItem.ProductTypeID == TempID)
                    {
                        TempItems.Add(OrigItem);
                        break;
                    }
                }
            }
            // All matched types go to a single Delete call. An InvalidOperationException from it
            // is rewrapped as CRequestValidationEx with the same message, while other exceptions
            // pass through unchanged.
            CSCProductType947.Instance().Delete(CAppManager.AppSettings, TempItems);
            oResult.Data = true;
        }
        catch (InvalidOperationException ex)
        {            
	        ConfigureExceptionResult(new CRequestValidationEx(ex.Message, ex), oResult, false);
        }
        catch (Exception ex)
        {            
	        ConfigureExceptionResult(ex, oResult, false);
        }
        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult SubmissionStatusGetByForeignKey(enColSubmissionStatus947 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            CServiceDataEnumerable oData = new CServiceDataEnumerable();
            // The list is requested sorted by Priority ascending, with page size and page number
            // 0.
            CESubmissionStatus947s oList = CSCSubmissionStatus947.Instance().GetByForeignKey(enColSubmissionStatus947.Priority, true, 0, 0);
            if (oList == null) { oList = new CESubmissionStatus947s(); }
            oData.SetValue(oList);
            oResult.Data = oData;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult SubmissionTypeGetByForeignKey(enColSubmissionType947 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            CServiceDataEnumerable oData = new CServiceDataEnumerable();
            // Submission types are requested the same way, sorted by Priority ascending with page
            // size and page number 0.
            CESubmissionType947s oList = CSCSubmissionType947.Instance().GetByForeignKey(enColSubmissionType947.Priority, true, 0, 0);
            if (oList == null) { oList = new CESubmissionType947s(); }
            oData.SetValue(oList);
            oResult.Data = oData;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult SubmissionGetByPrimaryKey(int SubmissionID, bool DeepLoad)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            CESubmission947 oSubmission = CSCSubmission947.Instance().GetByPrimaryKey(SubmissionID, DeepLoad);
            // A missing submission is replaced by a new default entity, as in the other
            // GetByPrimaryKey methods.
            if (oSubmission == null) { oSubmission = new CESubmission947(); }
            oResult.Data = oSubmission;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult SubmissionGetByForeignKey(int SubmissionTypeID = 0, int TenderOwner = 0, int CountryID = 0, int CurrencyID = 0, int CustomerID = 0, int SubmissionStatusID = 0, int? ProductTypeID = 0, int ClassificationID = 0, DateTime? DateFrom = null, DateTime? DateTo = null, int IsPublicRegion = -1, int IsFilterPrimaryCountry = -1, int RegionID = 0, enColSubmission947 SortColumn = enColSubmission947.Priority, bool SortAscending = true, int PageSize = 0, int PageNum = 0, bool DeepLoad = false, string FilterID = null, int HasExtendedFilters = -1)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            // Missing dates default to the base class filter bounds. Supplied dates keep only
            // their Date part, so a DateTo of 17:30 on some day becomes midnight at the start of
            // that day.
            DateTime dtDateFrom = CBaseWebService.SQL_FILTER_MIN_DATE;
            DateTime dtDateTo = CBaseWebService.SQL_FILTER_MAX_DATE;

            if (DateFrom != null) { dtDateFrom = ((DateTime)DateFrom).Date; }
            if (DateTo != null) { dtDateTo = ((DateTime)DateTo).Date; }

            CServiceDataEnumerable oData = new CServiceDataEnumerable();
            // All filters go to one service client query, and the signature's defaults of 0 and -1
            // are forwarded as given.
            CESubmission947s oList = CSCSubmission947.Instance().GetByForeignKey(SubmissionTypeID, TenderOwner, CountryID, CurrencyID, CustomerID, SubmissionStatusID, (int?)ProductTypeID, ClassificationID, dtDateFrom, dtDateTo, IsPublicRegion, IsFilterPrimaryCountry, RegionID, FilterID, HasExtendedFilters, SortColumn, SortAscending, PageSize, PageNum);
            if (oList == null) { oList = new CESubmission947s(); }
            if (DeepLoad == true)
            {
                // A deep load fetches submission products in one query for SubmissionID 0, active
                // only, with the same classification, FilterID and extended-filter flag, rather
                // than one query per submission.
                CESubmissionProduct947s oSubmissionProducts = CSCSubmissionProduct947.Instance().GetByForeignKey(SubmissionID: 0, IsPrimaryOnly: 0, ClassificationID: ClassificationID, FilterID: FilterID, IsActiveFlag: 1, HasExtendedFilters: HasExtendedFilters, SortColumn: enColSubmissionProduct947.SubmissionID, SortAscending: true, PageSize: 0, PageNum: 0);
                if (oSubmissionProducts == null) { oSubmissionProducts = new CESubmissionProduct947s(); }

                //Refresh submission product data on submissions.
                var oGroups = oSubmissionProducts.GroupBy(x => x.SubmissionID).Select(g => new { SubmissionID = g.Key, List = g });
                foreach (var oGroup in oGroups)
                {
                    CESubmission947 oTempSubmission = null;
                    // Each group needs a linear search, so the cost grows with the number of
                    // groups times the number of submissions in the list.
                    foreach (CESubmission947 obj in oList)
                    {
                        if (obj.SubmissionID == oGroup.SubmissionID)
                        {
                            oTempSubmission = obj;
                            break;
                        }
                    }
                    if (oTempSubmission != null)
                    {
                        oTempSubmission.SubmissionProducts = oGroup.List.ToArray();
                    }
                }
            }
            oData.SetValue(oList);
            oResult.Data = oData;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult SubmissionSave(CESubmission947_JSON Submission, int ModuleID, bool DeepSave)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            // The entity returned by the client's Save, not the submitted JSON, goes back to the
            // caller.
            CESubmission947 oSubmission = CSCSubmission947.Instance().Save(CAppManager.AppSettings, Submission, "save", DeepSave);

            oResult.Data = oSubmission;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult CustomerGetByPrimaryKey(int CustomerID, bool DeepLoad)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            CECustomer947 oCustomer = CSCCustomer947.Instance().GetByPrimaryKey(CustomerID, DeepLoad);
            if (oCustomer == null) { oCustomer = new CECustomer947(); }
            oResult.Data = oCustomer;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }

    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult CustomerGetByForeignKey(int CountryID = 0, int IsFilterHasSubmission = -1, string Search = null, enColCustomer947 SortColumn = enColCustomer947.CustomerName, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            CServiceDataEnumerable oData = new CServiceDataEnumerable();
            CECustomer947s oCustomers = new CECustomer947s();

            // Filtering, search text, sorting and paging are all left to the service client; only
            // a null result is replaced here.
            oCustomers = CSCCustomer947.Instance().GetByForeignKey(CountryID, IsFilterHasSubmission, Search, SortColumn, SortAscending, PageSize, PageNum);

            if (oCustomers == null) { oCustomers = new CECustomer947s(); }
            oData.SetValue(oCustomers);
            oResult.Data = oData;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }

        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult CustomerSave(CECustomer947_JSON Customer, bool DeepSave)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            CECustomer947 oCustomer = CSCCustomer947.Instance().Save(CAppManager.AppSettings, Customer, "save", DeepSave);

            oResult.Data = oCustomer;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }

        return oResult;
    }


    [WebMethod(EnableSession = true)]
    public CServiceResult CustomerDelete(List<int> CustomerIDs)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {

            CECustomer947s AllItems = CSCCustomer947.Instance().GetAll();
            CECustomer947s TempItems = new CECustomer947s();

            if (CustomerIDs == null) { CustomerIDs = new List<int>(); }
            CustomerIDs = CustomerIDs.Distinct().ToList();
            // Unlike ProductTypeDelete, this loop has no break, so every stored customer whose
            // CustomerID matches is added; duplicate IDs in the request were removed just above.
            foreach (int TempID in CustomerIDs)
            {
                foreach (CECustomer947 OrigItem in AllItems)
                {
                    if (TempID == OrigItem.CustomerID)
                    {
                        TempItems.Add(OrigItem);
                    }
                }
            }

            // The inner try turns an InvalidOperationException from Delete into a
            // CRequestValidationEx with the same message and inner exception, and rethrows
            // anything else unchanged; both then reach the outer catch.
            try
            {
                CSCCustomer947.Instance().Delete(CAppManager.AppSettings, TempItems);
            }
            catch (InvalidOperationException ex)
            {
                //Business rule validation fail. Throw friendly exception.
                throw new CRequestValidationEx(ex.Message, ex);
            }
            catch (Exception)
            {
                throw;
            }

            // Data becomes true only when Delete returned without throwing.
            oResult.Data = true;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }

    //ANNOUCEMENT WEBMETHODS
    [WebMethod(EnableSession = true)]
    public CServiceResult AnnouncementGetByForeignKey(int UserID, int PresentationVersionID, int FilterUserID, int IsViewed, int IsFilterUserPermission, int IsFilterExpireDate, enColAnnouncement947 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {

            CServiceDataEnumerable oData = new CServiceDataEnumerable();
            CEAnnouncement947s oAnnouncements = new CEAnnouncement947s();
            // All ten arguments go straight to the service client, and its result replaces the
            // empty collection created just above.
            oAnnouncements = CSCAnnouncement947.Instance().GetByForeignKey(UserID, PresentationVersionID, FilterUserID, IsViewed, IsFilterUserPermission, IsFilterExpireDate, SortColumn, SortAscending, PageSize, PageNum);

            if (oAnnouncements == null) { oAnnouncements = new CEAnnouncement947s(); }
            oData.SetValue(oAnnouncements);
            oResult.Data = oData;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AnnouncementGetByPrimaryKey(int AnnouncementID, bool DeepLoad)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            CEAnnouncement947 oAnnouncement = CSCAnnouncement947.Instance().GetByPrimaryKey(AnnouncementID, DeepLoad);
            // An unknown ID yields a new default announcement rather than null.
            if (oAnnouncement == null) { oAnnouncement = new CEAnnouncement947(); }
            oResult.Data = oAnnouncement;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AnnouncementSave(CEAnnouncement947_JSON Announcement, bool DeepSave)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            // The announcement is saved first. If the email step below throws, the catch is
            // reached with Data already holding the saved announcement.
            CEAnnouncement947 oAnnouncement = CSCAnnouncement947.Instance().Save(CAppManager.AppSettings, Announcement, "save", DeepSave);
            oResult.Data = oAnnouncement;

            //Send announcement email alerts for general announcements.
            if (CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["IsEmailOnAnnouncementSave"], 1) == 1)
            {
                string strModuleName = "General";
                // The module name stays General unless VersionID is set, non-zero and found by
                // CSCExternalPresentationVersion.
                if (Announcement.VersionID != null && Announcement.VersionID != 0)
                {
                    CEExternalPresentationVersion oModule = CSCExternalPresentationVersion.Instance().GetByPrimaryKey(Announcement.VersionID.Value);
                    if (oModule != null)
                        strModuleName = oModule.Name;
                }
                // Every user returned by GetAll gets one message, through one SendApplicationEmail
                // call each.
                CEUsers oUsers = CSCUser.Instance().GetAll();

                // The details are normalised to Environment.NewLine, trimmed and HTML-encoded,
                // then their braces are doubled so the final string.Format does not read user text
                // as placeholders. Example: details of a {b} become a {{b}} here and come out as a
                // {b} in the sent email.
                string strDesc = CLibraryUtils.ForceString(Announcement.Details).Replace("\n", Environment.NewLine);
                strDesc = strDesc.Trim();
                strDesc = Welravia.Web.Utils.CUtils.HtmlEncode(strDesc);
                strDesc = strDesc.Replace("{", "{{").Replace("}", "}}");

                StringBuilder sbBody = new StringBuilder();
                // The template keeps a single {0} placeholder for the recipient's first name,
                // which is filled in per user below.
                sbBody.AppendLine(Welravia.Web.Utils.CUtils.HtmlEncode("Dear {0},"));
                sbBody.AppendLine("");
                sbBody.Append("There is a new General Announcement:");
                sbBody.AppendLine("");
                sbBody.AppendLine("");
                string strHTML = "<p style='margin-top: 3.0pt'><span style='font-weight: bold; color:#f76e17'>{0}</span><br /><span>{1}</span></p>";
                // string.Format inserts the already-doubled text as it is, so the module name and
                // details keep their doubled braces until the per-user Format.
                sbBody.Append(string.Format(strHTML, "Module", Welravia.Web.Utils.CUtils.HtmlEncode(CLibraryUtils.ForceString(strModuleName)).Replace("{", "{{").Replace("}", "}}")));
                sbBody.Append(string.Format(strHTML, "Details", strDesc));
                sbBody.Append(getEmailSignoffText());
                // Line breaks from AppendLine and from the details all become <br /> tags, which
                // is why the details were converted to Environment.NewLine first.
                string sEmailHTMLTemplate = @"<div style='font-family: Helvetica Neue,Helvetica,Arial,sans-serif'>" + sbBody.ToString().Replace(Environment.NewLine, "<br />") + "</div>";
                
                foreach (CEUser oUser in oUsers)
                {
                    // Only this Format call fills {0}, using the HTML-encoded first name, and it
                    // collapses every doubled brace back to one.
                    string sEmailBody = string.Format(sEmailHTMLTemplate, Welravia.Web.Utils.CUtils.HtmlEncode(CLibraryUtils.ForceString(oUser.FirstName)));
                    // Users are mailed one at a time; an exception from any send ends the loop, so
                    // later users get no message.
                    CUtils.SendApplicationEmail(oUser.Email, "New General Announcement", sEmailBody, true, null);
                }

            }

        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AnnouncementDelete(CEAnnouncement947_JSON Announcement)
    {
        CServiceResult oResult = GetServiceResult();
        if (IsServiceResultError(oResult)) { return oResult; }

        try
        {
            // The submitted JSON entity is passed to Delete as it is, with no lookup by ID
            // beforehand.
            CSCAnnouncement947.Instance().Delete(CAppManager.AppSettings, Announcement);

            //no data
            oResult.Data = true;
        }
        catch (Exception Ex)
        {
            ConfigureExceptionResult(Ex, oResult, false);
        }
        return oResult;
    }
}
