/*
 * Publishes a session-enabled ASMX web service, callable from script, that reads and writes
 * products, study types, end points, studies, labels, scenarios, filters, metadata and
 * comparisons, and runs user self-registration. Every web method asks the base class for a
 * CServiceResult and returns it unchanged if it already signals an error. Otherwise it does its
 * work inside a try whose catch passes the exception to ConfigureExceptionResult, so failures
 * travel inside the result. Reads swap null for an empty entity or list, and list reads wrap the
 * list in CServiceDataEnumerable. Several saves and deletes then clear ProjectHandler caches, and
 * registration e-mails link to ProcessRegistrationRequest through verification codes.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Handlers;
using System.Net.Mail;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.DirectoryServices.AccountManagement;

using Welravia.Library.Utils;
using Welravia.Library;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using Welravia.Data.Reporting;

using Welravia.Web.Base.Base;
using Base.Business.Entities;
using Base.Business.Entities.Generated;
using Base.Service.Client;

using Project895.Business.Entities;
using Project895.Business.Entities.Generated;
using Project895.Service.Client;
using Project895.Service.Client.Generated;


/// <summary>
/// The ScriptService attribute lets ASP.NET AJAX client script call these web methods and exchange
/// JSON. EnableSession on each WebMethod turns on session state for that call.
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class ws895 : CBaseWebService  {
    /// <summary>
    /// Casts the base class's handler to CProjectHandler895; if the base returns any other handler
    /// type, the cast throws InvalidCastException. Cache clearing, the analysis lookup lists, the
    /// user's default scenario and the user manager are all reached through this property.
    /// </summary>
    public CProjectHandler895 ProjectHandler
    {
        get
        {
            return (CProjectHandler895) base.ProjectHandler;
        }
    }

    public ws895()
    {
    }

    #region Protected Method(s)
    /// <summary>
    /// Builds ProjectFilePathBase followed by Product\Logo\, then turns every backslash in the
    /// whole string into the platform's directory separator; where the separator is '/', the result
    /// ends in Product/Logo/. The base is joined with no separator added, so it must already end in
    /// one. The directory is created when missing, so every caller, including
    /// GetProductLogoFilePath, can write into it straight away.
    /// </summary>
    protected string GetProductLogoDirectoryPath()
    {
        string dirPath = string.Format("{0}Product\\Logo\\", CAppManager.ProjectFilePathBase).Replace('\\', Path.DirectorySeparatorChar);

        if( !Directory.Exists(dirPath) ) {
            CUtils.CreateDirectory( dirPath );
        }

        return dirPath;
    }

    /// <summary>
    /// Returns null for a null product or a ProductID of 0, so unsaved or not-found products have
    /// no logo path. Otherwise product 17 maps to the logo directory plus 17.jpg. Because it calls
    /// GetProductLogoDirectoryPath, asking for a path also creates the directory. Callers pass the
    /// result to File.Exists, which returns false for a null path.
    /// </summary>
    protected string GetProductLogoFilePath(CEProduct895 product)
    {
        string filePath = null;

        if( product != null && product.ProductID != 0 ) {
            filePath = string.Format("{0}{1}.jpg", GetProductLogoDirectoryPath(), product.ProductID);
        }

        return filePath;
    }
    #endregion Protected Method(s)

    #region Web Method(s): ChartType
    [WebMethod(EnableSession = true)]
    public CServiceResult ChartTypeGetByForeignKey(enColChartType895 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        // The base class builds the result; when IsServiceResultError reports an error, the method
        // returns it without calling the data layer. Every web method below starts with this same
        // guard.
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ChartTypeGetByForeignKey

        try
        {
            // The list goes to the client wrapped in CServiceDataEnumerable through SetValue
            // rather than as a bare collection. The empty list created on the next line is only a
            // placeholder that the query result replaces.
            CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
            CEChartType895s data = new CEChartType895s();
            data = CSCChartType895.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);
            // A null query result becomes an empty collection, so on success the client always
            // receives a list, never a missing value.
            if(data == null){
                data = new CEChartType895s();
            }
            serviceData.SetValue(data);
            serviceResult.Data = serviceData;
        }
        catch (Exception ex)
        {
            // ConfigureExceptionResult writes the exception into the result. The method still
            // returns normally, so the caller sees the error only through the returned
            // CServiceResult.
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - ChartTypeGetByForeignKey
        
        return serviceResult;
    }
    #endregion Web Method(s): ChartType

    #region Web Method(s): ComparatorType
    [WebMethod(EnableSession = true)]
    public CServiceResult ComparatorTypeGetByForeignKey(enColComparatorType895 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ComparatorTypeGetByForeignKey

        try
        {
            CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
            CEComparatorType895s data = new CEComparatorType895s();
            // Sort column, direction, page size and page number go to the service client
            // unchanged; this method adds no filters of its own.
            data = CSCComparatorType895.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);
            if(data == null){
                data = new CEComparatorType895s();
            }
            serviceData.SetValue(data);
            serviceResult.Data = serviceData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - ComparatorTypeGetByForeignKey
        
        return serviceResult;
    }
    #endregion Web Method(s): ComparatorType

    #region Web Method(s): Product
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductGetByForeignKey(string Name, string Strength, enColProduct895 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ProductGetByForeignKey

            try
            {
                CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
                CEProduct895s data = new CEProduct895s();
                // Name and Strength come from the client. The following null, 0, 0 and -1 fill the
                // positions where ProductSave passes an abbreviation, AnalysisStudyInformation
                // passes a study ID, and AnalysisAllProductByScenario passes a scenario ID and a
                // scenario-result flag.
                data = CSCProduct895.Instance().GetByForeignKey(Name, Strength, null, 0, 0, -1, SortColumn, SortAscending, PageSize, PageNum);
                if(data == null){
                    data = new CEProduct895s();
                }
                serviceData.SetValue(data);
                serviceResult.Data = serviceData;
            }
            catch (Exception ex)
            {
                ConfigureExceptionResult(ex, serviceResult);
            }

        // -------- END - ProductGetByForeignKey
        
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProductGetByPrimaryKey(int ProductID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ProductGetByPrimaryKey

            try
            {
                // A missing product comes back as a new empty CEProduct895 with ProductID 0
                // instead of null.
                CEProduct895 data = CSCProduct895.Instance().GetByPrimaryKey(ProductID, DeepLoad);
                if( data == null ) {
                    data = new CEProduct895();
                }

                // For the empty product the path is null and File.Exists is false, so LogoFilePath
                // is set only when a JPEG named after this product's ID is on disk. The value
                // stored is the server-side file path.
                string logoFilePath = GetProductLogoFilePath(data);
                if( File.Exists(logoFilePath) ) {
                    data.LogoFilePath = logoFilePath;
                }
                serviceResult.Data = data;
            }
            catch (Exception ex)
            {
                ConfigureExceptionResult(ex, serviceResult);
            }

        // -------- END - ProductGetByPrimaryKey

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProductSave(CEProduct895_JSON Product, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ProductSave

        try
        {
            // Looks up products sharing the submitted name, strength and abbreviation before
            // anything is written, so a rejected save leaves the database and logo files
            // untouched.
            CEProduct895s duplicateData = CSCProduct895.Instance().GetByForeignKey(Product.Name, Product.Strength, Product.Abbreviation);
            if( duplicateData != null && duplicateData.Any() ) {
                string modificationProductStrength = CLibraryUtils.ForceString(Product.Strength);

                foreach( CEProduct895 duplicateProduct in duplicateData ) {
                    // The record being edited is skipped by matching ProductID, so re-saving
                    // product 5 never conflicts with itself, while a match on any other ID counts.
                    if( duplicateProduct.ProductID != Product.ProductID ) {
                        string duplicateProductStrength = CLibraryUtils.ForceString(duplicateProduct.Strength);

                        StringComparison comparison = StringComparison.InvariantCultureIgnoreCase;
                        // Strength is compared again, ignoring case in the invariant culture,
                        // after ForceString. For example, saving strength "10 mg" when product 8
                        // holds "10 MG" throws the validation error, which reaches the client
                        // through ConfigureExceptionResult.
                        if( modificationProductStrength.Equals(duplicateProductStrength, comparison) ) {
                            throw new CRequestValidationEx("The specified generic name, strength, and abbreviation already exists. The product generic name, strength, and abbreviation must be unique.");
                        }
                    }
                }
            }

            // The saved entity, not the submitted one, drives the logo steps, so a newly created
            // product's logo is filed under the ProductID that Save returns.
            CEProduct895 modificationData = CSCProduct895.Instance().Save(CAppManager.AppSettings, Product);

            // Handle logo file path
            string logoPath = CLibraryUtils.ForceString(modificationData.LogoFilePath);
            string logoDirPath = GetProductLogoDirectoryPath();

            string saveLogoFilePath = GetProductLogoFilePath(modificationData);
            // An empty LogoFilePath deletes any existing JPEG stored for this product.
            if( logoPath == "" ) {
                if( File.Exists(saveLogoFilePath) ) {
                    CUtils.DeleteFile(saveLogoFilePath);
                }
            }
            else if( !logoPath.Equals(saveLogoFilePath, StringComparison.InvariantCultureIgnoreCase) ) {
                // A path that differs, ignoring case, from the product's own logo path is handled
                // as a new upload. Path.GetFileName keeps only the file name, which is looked up
                // in the current user's upload folder, ProjectFileUploadsPathBase followed by
                // AuthUserID. A path equal to the stored one leaves the logo alone.
                logoPath = Path.Combine(CAppManager.ProjectFileUploadsPathBase + AuthUserID, Path.GetFileName(logoPath));
                if( File.Exists(logoPath) ) {
                    // The upload is written as a JPEG at the product's logo path and then removed
                    // from the upload folder. If the named upload is not there, nothing changes
                    // and any existing logo stays.
                    CUtils.SaveImageJPEG(logoPath, saveLogoFilePath);
                    CUtils.DeleteFile(logoPath);
                }
            }

            serviceResult.Data = modificationData;

            // Runs only after the save and the logo steps finish; an exception in either skips the
            // cache clear.
            ProjectHandler.CacheClearProductGroups();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - ProductSave
        
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProductDelete(List<int> ProductIDs)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ProductDelete

        try
        {
            // Every product is loaded and the requested IDs are matched against that list, so IDs
            // that match no product are dropped without error.
            CEProduct895s dataFull = CSCProduct895.Instance().GetAll();
            CEProduct895s dataToDelete = new CEProduct895s();

            if( ProductIDs == null ) {
                ProductIDs = new List<int>();
            }
            // Distinct keeps each ID once; for example, [3, 3, 9] with no product 9 leaves one
            // product, 3, to delete. A null list becomes empty, and Delete is then called with an
            // empty collection.
            ProductIDs = ProductIDs.Distinct().ToList();
            foreach( int ProductID in ProductIDs ) {
                foreach( CEProduct895 item in dataFull ) {
                    if(item.ProductID == ProductID){
                        dataToDelete.Add(item);
                        break;
                    }
                }
            }

            try {
                CSCProduct895.Instance().Delete(CAppManager.AppSettings, dataToDelete);

                ProjectHandler.CacheClearProductGroups();
            }
            catch (InvalidOperationException e) {
                // An InvalidOperationException from Delete is rethrown as CRequestValidationEx
                // with the same message and the original as inner exception, so
                // ConfigureExceptionResult handles it as a validation error. Any other exception
                // passes on unchanged. The cache clear sits after Delete inside this try, so it
                // runs only when Delete succeeds.
                throw new CRequestValidationEx(e.Message, e);
            }
            catch {
                throw;
            }

            // Reached only when the delete and the cache clear did not throw.
            serviceResult.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - ProductDelete
        
        return serviceResult;
    }
    #endregion Web Method(s): Product

    #region Web Method(s): StudyType
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeGetByForeignKey(string Name, enColStudyType895 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudyTypeGetByForeignKey
        try
        {
            CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
            CEStudyType895s data = new CEStudyType895s();
            // Only the Name filter plus the sort and paging values reach the service client.
            data = CSCStudyType895.Instance().GetByForeignKey(Name, SortColumn, SortAscending, PageSize, PageNum);
            if(data == null){
                data = new CEStudyType895s();
            }
            serviceData.SetValue(data);
            serviceResult.Data = serviceData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - StudyTypeGetByForeignKey
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeGetByPrimaryKey(int StudyTypeID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudyTypeGetByPrimaryKey
        try
        {
            // A missing study type becomes a new empty CEStudyType895, so Data is never null on
            // success.
            CEStudyType895 data = CSCStudyType895.Instance().GetByPrimaryKey(StudyTypeID, DeepLoad);
            if(data == null){
                data = new CEStudyType895();
            }
            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - StudyTypeGetByPrimaryKey
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeSave(CEStudyType895_JSON StudyType, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudyTypeSave
        try
        {
            // Candidates are fetched by name, then each one with a different StudyTypeID is
            // compared, ignoring case in the invariant culture. For example, renaming type 2 to
            // "Phase" when type 6 is named "PHASE" throws the uniqueness error, while type 2
            // matching itself does not.
            CEStudyType895s duplicateData = CSCStudyType895.Instance().GetByForeignKey(StudyType.Name);
            if( duplicateData != null && duplicateData.Any() ) {
                string modificationStudyTypeName = CLibraryUtils.ForceString(StudyType.Name);

                foreach( CEStudyType895 duplicateStudyType in duplicateData ) {
                    if( duplicateStudyType.StudyTypeID != StudyType.StudyTypeID ) {
                        string duplicateStudyTypeName = CLibraryUtils.ForceString(duplicateStudyType.Name);

                        StringComparison comparison = StringComparison.InvariantCultureIgnoreCase;
                        if( modificationStudyTypeName.Equals(duplicateStudyTypeName, comparison) ) {
                            throw new CRequestValidationEx("The specified name already exists. The study type name must be unique.");
                        }
                    }
                }
            }

            serviceResult.Data =  CSCStudyType895.Instance().Save(CAppManager.AppSettings, StudyType);

            // Runs only after Save returns; a duplicate error or a failed save skips it.
            ProjectHandler.CacheClearStudyTypes();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - StudyTypeSave
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeDelete(List<int> StudyTypeIDs)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudyTypeDelete

        try
        {
            // Uses the same resolution as ProductDelete: all study types are loaded, the requested
            // IDs are de-duplicated, and IDs with no matching record are ignored.
            CEStudyType895s dataFull = CSCStudyType895.Instance().GetAll();
            CEStudyType895s dataToDelete = new CEStudyType895s();

            if( StudyTypeIDs == null ) {
                StudyTypeIDs = new List<int>();
            }
            StudyTypeIDs = StudyTypeIDs.Distinct().ToList();
            foreach( int StudyTypeID in StudyTypeIDs ) {
                foreach( CEStudyType895 item in dataFull ) {
                    if(item.StudyTypeID == StudyTypeID){
                        dataToDelete.Add(item);
                        break;
                    }
                }
            }

            try {
                CSCStudyType895.Instance().Delete(CAppManager.AppSettings, dataToDelete);
                
                ProjectHandler.CacheClearStudyTypes();
            }
            catch (InvalidOperationException e) {
                // An InvalidOperationException from the delete becomes a validation error; the
                // study-type cache is cleared only after a successful delete.
                throw new CRequestValidationEx(e.Message, e);
            }
            catch {
                throw;
            }

            serviceResult.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - StudyTypeDelete
        
        return serviceResult;
    }
    #endregion Web Method(s): StudyType

    #region Web Method(s): EndPoint
    [WebMethod(EnableSession = true)]
    public CServiceResult EndPointGetByForeignKey(int ChartTypeID, string Name, enColEndPoint895 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - EndPointGetByForeignKey
        try
        {
            CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
            CEEndPoint895s data = new CEEndPoint895s();
            // ChartTypeID and Name are the filters here; EndPointSave passes 0 in the ChartTypeID
            // position.
            data = CSCEndPoint895.Instance().GetByForeignKey(ChartTypeID, Name, SortColumn, SortAscending, PageSize, PageNum);
            if(data == null){
                data = new CEEndPoint895s();
            }
            serviceData.SetValue(data);
            serviceResult.Data = serviceData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - EndPointGetByForeignKey
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult EndPointGetByPrimaryKey(int EndPointID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - EndPointGetByPrimaryKey

        try
        {
            // A missing end point becomes a new empty CEEndPoint895 rather than null.
            CEEndPoint895 data = CSCEndPoint895.Instance().GetByPrimaryKey(EndPointID, DeepLoad);
            if( data == null ) {
                data = new CEEndPoint895();
            }

            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - EndPointGetByPrimaryKey

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult EndPointSave(CEEndPoint895_JSON EndPoint, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - EndPointSave
        try
        {
            // Looks for end points with the submitted name, passing 0 in the ChartTypeID position
            // used by EndPointGetByForeignKey. Any result with another EndPointID whose name
            // matches, ignoring case, rejects the save before anything is written.
            CEEndPoint895s duplicateData = CSCEndPoint895.Instance().GetByForeignKey(0, EndPoint.Name);
            if( duplicateData != null && duplicateData.Any() ) {
                string modificationEndPointName = CLibraryUtils.ForceString(EndPoint.Name);

                foreach( CEEndPoint895 duplicateEndPoint in duplicateData ) {
                    if( duplicateEndPoint.EndPointID != EndPoint.EndPointID ) {
                        string duplicateEndPointName = CLibraryUtils.ForceString(duplicateEndPoint.Name);

                        StringComparison comparison = StringComparison.InvariantCultureIgnoreCase;
                        if( modificationEndPointName.Equals(duplicateEndPointName, comparison) ) {
                            throw new CRequestValidationEx("The specified name already exists. The end point name must be unique.");
                        }
                    }
                }
            }

            serviceResult.Data =  CSCEndPoint895.Instance().Save(CAppManager.AppSettings, EndPoint);

            // Runs only after a successful Save, so a rejected duplicate leaves the end point
            // cache as it was.
            ProjectHandler.CacheClearEndPoints();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - EndPointSave
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult EndPointDelete(List<int> EndPointIDs)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - EndPointDelete

        try
        {
            // All end points are loaded and the de-duplicated IDs are matched against them;
            // unknown IDs are ignored.
            CEEndPoint895s dataFull = CSCEndPoint895.Instance().GetAll();
            CEEndPoint895s dataToDelete = new CEEndPoint895s();

            if( EndPointIDs == null ) {
                EndPointIDs = new List<int>();
            }
            EndPointIDs = EndPointIDs.Distinct().ToList();
            foreach( int EndPointID in EndPointIDs ) {
                foreach( CEEndPoint895 item in dataFull ) {
                    if(item.EndPointID == EndPointID){
                        dataToDelete.Add(item);
                        break;
                    }
                }
            }

            try {
                CSCEndPoint895.Instance().Delete(CAppManager.AppSettings, dataToDelete);
                
                ProjectHandler.CacheClearEndPoints();
            }
            catch (InvalidOperationException e) {
                // Converts InvalidOperationException into a validation error; the end point cache
                // is cleared only after a successful delete.
                throw new CRequestValidationEx(e.Message, e);
            }
            catch {
                throw;
            }

            serviceResult.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - EndPointDelete
        
        return serviceResult;
    }
    #endregion Web Method(s): EndPoint

    #region Web Method(s): Study
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyGetByForeignKey(int StudyTypeID, int ComparatorTypeID, enColStudy895 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudyGetByForeignKey

        try
        {
            CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
            CEStudy895s data = new CEStudy895s();
            // StudyTypeID and ComparatorTypeID come from the client. The 0 and -1 fill the
            // positions where AnalysisAllStudyByScenario passes a scenario ID and a
            // scenario-result flag.
            data = CSCStudy895.Instance().GetByForeignKey(StudyTypeID, ComparatorTypeID, 0, -1, SortColumn, SortAscending, PageSize, PageNum);
            if(data == null){
                data = new CEStudy895s();
            }
            serviceData.SetValue(data);
            serviceResult.Data = serviceData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - StudyGetByForeignKey
        
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult StudyGetByPrimaryKey(int StudyID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudyGetByPrimaryKey

        try
        {
            // A missing study becomes a new empty CEStudy895 rather than null.
            CEStudy895 data = CSCStudy895.Instance().GetByPrimaryKey(StudyID, DeepLoad);
            if( data == null ) {
                data = new CEStudy895();
            }

            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - StudyGetByPrimaryKey

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult StudySave(CEStudy895_JSON Study, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudySave
        try
        {
            // Only an existing study (StudyID not 0) saved with DeepSave goes through the
            // child-list pass; new studies and shallow saves go straight to Save.
            if( Study.StudyID != 0 ) {
                if( DeepSave ) {
                    // The stored study is loaded with its children so the submitted end point and
                    // product lists can be matched against what is already saved.
                    CEStudy895 originalStudy = CSCStudy895.Instance().GetByPrimaryKey(Study.StudyID, true);

                    if( Study.StudyEndPoints != null ) {
                        CEStudyEndPoint895s originalRelatedItems = new CEStudyEndPoint895s();
                        bool foundItem;

                        // Construct list of current related items that should remain related
                        if( originalStudy.StudyEndPoints == null ) {
                            // A stored study with no end points gets an empty array, so the
                            // matching loop below can iterate it.
                            originalStudy.StudyEndPoints = new CEStudyEndPoint895[] { };
                        }

                        foreach( CEStudyEndPoint895 relatedItem in Study.StudyEndPoints ) {
                            foundItem = false;
                            foreach( CEStudyEndPoint895 originalItem in originalStudy.StudyEndPoints ) {
                                // End point links are matched by EndPointID; a match copies the
                                // submitted StudyID and Note onto the stored link.
                                if( relatedItem.EndPointID == originalItem.EndPointID ) {
                                    originalItem.StudyID = relatedItem.StudyID;
                                    originalItem.Note = relatedItem.Note;

                                    originalRelatedItems.Add(relatedItem);
                                    break;
                                }
                            }
                            if( !foundItem ) {
                                originalRelatedItems.Add(relatedItem);
                            }
                        }

                        // Bind original parent to the list items that should remain related
                        originalStudy.StudyEndPoints = originalRelatedItems.ToArray();
                    }

                    if( Study.StudyProducts != null ) {
                        CEStudyProduct895s originalRelatedItems = new CEStudyProduct895s();
                        bool foundItem;

                        // Construct list of current related items that should remain related
                        if( originalStudy.StudyProducts == null ) {
                            originalStudy.StudyProducts = new CEStudyProduct895[] { };
                        }

                        foreach( CEStudyProduct895 relatedItem in Study.StudyProducts ) {
                            foundItem = false;
                            foreach( CEStudyProduct895 originalItem in originalStudy.StudyProducts ) {
                                // Product links are matched by StudyProductID; a match copies the
                                // submitted ProductID, StudyID, Note and StudyProductResults onto
                                // the stored record, which is then collected.
                                if( relatedItem.StudyProductID == originalItem.StudyProductID ) {
                                    originalItem.ProductID = relatedItem.ProductID;
                                    originalItem.StudyID = relatedItem.StudyID;
                                    originalItem.Note = relatedItem.Note;
                                    originalItem.StudyProductResults = relatedItem.StudyProductResults;

                                    originalRelatedItems.Add(originalItem);
                                    break;
                                }
                            }
                            if( !foundItem ) {
                                originalRelatedItems.Add(relatedItem);
                            }
                        }

                        // Bind original parent to the list items that should remain related
                        originalStudy.StudyProducts = originalRelatedItems.ToArray();
                    }
                }
            }

            // Save receives the submitted Study together with the "save" label and the DeepSave
            // flag.
            serviceResult.Data = CSCStudy895.Instance().Save(CAppManager.AppSettings, Study, "save",DeepSave);

            // After a study save, the cache is cleared for all users rather than for a single
            // lookup list.
            ProjectHandler.ClearAllUsersCache();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - StudySave
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult StudyDelete(List<int> StudyIDs)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudyDelete

        try
        {
            // All studies are loaded and the de-duplicated IDs are matched against them; IDs with
            // no study are ignored.
            CEStudy895s dataFull = CSCStudy895.Instance().GetAll();
            CEStudy895s dataToDelete = new CEStudy895s();

            if( StudyIDs == null ) {
                StudyIDs = new List<int>();
            }
            StudyIDs = StudyIDs.Distinct().ToList();
            foreach( int StudyID in StudyIDs ) {
                foreach( CEStudy895 item in dataFull ) {
                    if(item.StudyID == StudyID){
                        dataToDelete.Add(item);
                        break;
                    }
                }
            }

            try {
                CSCStudy895.Instance().Delete(CAppManager.AppSettings, dataToDelete);
            }
            catch (InvalidOperationException e) {
                // An InvalidOperationException from the delete is reported to the client as a
                // validation error carrying the same message.
                throw new CRequestValidationEx(e.Message, e);
            }
            catch {
                throw;
            }

            serviceResult.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - StudyDelete
        
        return serviceResult;
    }
    #endregion Web Method(s): Study

    #region Web Method(s): StudyProductResult
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyProductResultGetByPrimaryKey(int StudyProductResultID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudyProductResultGetByPrimaryKey

        try
        {
            // A missing result becomes a new empty CEStudyProductResult895 with StudyProductID 0.
            CEStudyProductResult895 result = CSCStudyProductResult895.Instance().GetByPrimaryKey(StudyProductResultID, DeepLoad);
            if( result == null ) {
                result = new CEStudyProductResult895();
            }

            // With DeepLoad and a linked StudyProductID, the parent study product is loaded and
            // its Note copied into StudyProductNote. An empty result has StudyProductID 0 and
            // skips this lookup.
            if( DeepLoad && result.StudyProductID != 0 ) {
                CEStudyProduct895 studyProduct = CSCStudyProduct895.Instance().GetByPrimaryKey(result.StudyProductID);
                if( studyProduct != null && studyProduct.StudyProductID != 0 ) {
                    result.StudyProductNote = studyProduct.Note;
                }
            }

            serviceResult.Data = result;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - StudyProductResultGetByPrimaryKey

        return serviceResult;
    }
    #endregion Web Method(s): StudyProductResult

    #region Web Method(s): StudyLabel
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyLabelGetByForeignKey(int StudyID, enColStudyLabel895 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudyLabelGetByForeignKey
        try
        {
            CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
            CEStudyLabel895s data = new CEStudyLabel895s();
            data = CSCStudyLabel895.Instance().GetByForeignKey(StudyID, SortColumn, true, 0, 0);
            if(data == null){
                data = new CEStudyLabel895s();
            }
            serviceData.SetValue(data);
            serviceResult.Data = serviceData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - StudyLabelGetByForeignKey
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult StudyLabelGetByPrimaryKey(int StudyLabelID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudyLabelGetByPrimaryKey
        try
        {
            // A missing label becomes a new empty CEStudyLabel895 rather than null.
            CEStudyLabel895 data = CSCStudyLabel895.Instance().GetByPrimaryKey(StudyLabelID, DeepLoad);
            if(data == null){
                data = new CEStudyLabel895();
            }
            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - StudyLabelGetByPrimaryKey
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult StudyLabelSaveAll(int StudyID, CEStudyLabel895_JSON[] Items)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - StudyLabelSaveAll
        try
        {
            CEStudyLabel895s data = new CEStudyLabel895s();
            // A null Items array becomes empty, which with a nonzero StudyID deletes every stored
            // label for the study.
            if( Items == null ) {
                Items = new CEStudyLabel895_JSON[] { };
            }

            // With a nonzero StudyID, each stored label whose StudyLabelID is absent from Items is
            // collected for deletion. For example, stored labels 4, 5 and 6 with Items holding 5
            // and a new label with ID 0 deletes 4 and 6. With StudyID 0, nothing is deleted.
            if( StudyID != 0 ) {
                CEStudyLabel895s currentLabelList = CSCStudyLabel895.Instance().GetByForeignKey(StudyID);
                CEStudyLabel895s deleteLabelList = new CEStudyLabel895s();

                bool foundLabel;
                foreach( CEStudyLabel895 currentLabel in currentLabelList ) {
                    foundLabel = false;

                    foreach( CEStudyLabel895 item in Items ) {
                        if( currentLabel.StudyLabelID == item.StudyLabelID ) {
                            foundLabel = true;
                            break;
                        }
                    }

                    if( !foundLabel ) {
                        deleteLabelList.Add(currentLabel);
                    }
                }

                // Deletion runs before any save, and Delete is called even when the list is empty.
                CSCStudyLabel895.Instance().Delete(CAppManager.AppSettings, deleteLabelList);
            }

            // Each submitted label is saved in array order, and the saved entities are returned in
            // that same order.
            for( int i = 0; i < Items.Length; i++ ) {
                data.Add(CSCStudyLabel895.Instance().Save(CAppManager.AppSettings, Items[i]));
            }

            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - StudyLabelSaveAll
        return serviceResult;
    }
    #endregion Web Method(s): StudyLabel

    #region Web Method(s): Analysis
    [WebMethod(EnableSession = true)]
    public CServiceResult AnalysisGetProductGroups()
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - AnalysisGetProductGroups

        try
        {
            // The product group list comes from ProjectHandler; ProductSave and ProductDelete call
            // CacheClearProductGroups after their changes.
            CProductGroup895s productGroups = ProjectHandler.AnalysisProductGroups;
            if( productGroups == null ) {
                productGroups = new CProductGroup895s();
            }

            serviceResult.Data = productGroups;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - AnalysisGetProductGroups
    
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AnalysisEndPoints()
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - AnalysisEndPoints

        try
        {
            // The end point list comes from ProjectHandler; EndPointSave and EndPointDelete call
            // CacheClearEndPoints after their changes.
            CEEndPoint895s endPoints = ProjectHandler.AnalysisEndPoints;
            if( endPoints == null ) {
                endPoints = new CEEndPoint895s();
            }

            serviceResult.Data = endPoints;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - AnalysisEndPoints
    
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AnalysisStudyTypes()
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - AnalysisStudyTypes

        try
        {
            // The study type list comes from ProjectHandler; StudyTypeSave and StudyTypeDelete
            // call CacheClearStudyTypes after their changes.
            CEStudyType895s data = ProjectHandler.AnalysisStudyTypes;
            if( data == null ) {
                data = new CEStudyType895s();
            }

            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - AnalysisStudyTypes
    
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AnalysisStudyProductResults(int ScenarioID, int EndPointID, int ProductID, int StudyTypeID, int IsFilterScenarioResult, enCComparisonResultFilter895 ComparisonFilterView, bool IncludeNotes)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - AnalysisStudyProductResults

        try
        {
            int analysisScenarioID = 0;
            // For the All and Placebo views, the client's IsFilterScenarioResult is overridden
            // with -1 and the fixed value 32 is passed as the last query argument. Every other
            // view, including Difference, keeps the client's flag and passes 0.
            switch( ComparisonFilterView ) {
                case enCComparisonResultFilter895.All:
                case enCComparisonResultFilter895.Placebo: {
                        IsFilterScenarioResult = -1;
                        analysisScenarioID = 32;
                    }
                    break;
            }

            // A null query result becomes an empty list, so the later loops and the sort run on an
            // empty set.
            CEStudyProductResult895s aggregateResult = CSCStudyProductResult895.Instance().GetAllByScenarioFilter(ScenarioID, EndPointID, ProductID, StudyTypeID, IsFilterScenarioResult, analysisScenarioID);
            if( aggregateResult == null ) {
                aggregateResult = new CEStudyProductResult895s();
            }

            if( ComparisonFilterView == enCComparisonResultFilter895.Difference ) {
                // In the Difference view, a second set is loaded for the same scenario, end point
                // and study type, with ProductID 0, flag -1 and the fixed 32, and held in
                // placeboResult.
                CEStudyProductResult895s placeboResult = CSCStudyProductResult895.Instance().GetAllByScenarioFilter(
                        ScenarioID, EndPointID, 0, StudyTypeID, -1, 32);
                if( placeboResult == null ) {
                    placeboResult = new CEStudyProductResult895s();
                }

                // The second set is grouped by StudyID so each aggregate row finds its study's
                // rows in one lookup; one study may map to several rows.
                Dictionary<int, CEStudyProductResult895s> placeboStudyDictionary = new Dictionary<int, CEStudyProductResult895s>();
                foreach( CEStudyProductResult895 item in placeboResult ) {
                    int ikey = item.StudyID;

                    if( !placeboStudyDictionary.ContainsKey(ikey) ) {
                        placeboStudyDictionary[ikey] = new CEStudyProductResult895s();
                    }
                    placeboStudyDictionary[ikey].Add(item);
                }

                foreach( CEStudyProductResult895 item in aggregateResult ) {
                    CEStudyProductResult895s subResults = new CEStudyProductResult895s();
                    if( placeboStudyDictionary.ContainsKey(item.StudyID) ) {
                        subResults = placeboStudyDictionary[item.StudyID];
                    }

                    if( subResults != null && subResults.Any() ) {
                        // Handle difference calculation, single placebo value for current study
                        if( subResults.Count == 1 ) {
                            CEStudyProductResult895 placeboItem = subResults.First();

                            // Calculate difference, only when both results are available
                            if( item.Result != null && item.Result != null
                                    && placeboItem.Result != null && placeboItem.Result != null ) {
                                double result = (double) item.Result.Value - (double) placeboItem.Result.Value;
                                item.Result = result;
                            }
                        }
                        // Cannot perform difference calculation for current study, wrong number of placebo records
                        else {
                            // Two or more rows for the study leave no single value to subtract, so
                            // the Result is cleared and the error type is set to
                            // MultipleAggregateResults.
                            item.Result = null;
                            item.ResultCalcErrorType = enCStudyProductResultCalcErrorType895.MultipleAggregateResults;
                        }
                    }
                    // Since the placebo record set is empty, there should be no placebo result for current study
                    else {
                        // A study with no row in the second set gets a null Result and the
                        // DifferenceCalculationNotPossible error type.
                        item.Result = null;
                        item.ResultCalcErrorType = enCStudyProductResultCalcErrorType895.DifferenceCalculationNotPossible;
                    }

                    // Using transaction ID to store information about the record set
                    item.TransactionID = -1;
                }
            }

            // When IncludeNotes is false, both Note and StudyProductNote are blanked on every
            // returned row after all calculations.
            if( !IncludeNotes ) {
                foreach( CEStudyProductResult895 item in aggregateResult ) {
                    item.Note = "";
                    item.StudyProductNote = "";
                }
            }

            // Rows are sorted ascending by Result, with null Results given double.MaxValue so they
            // fall to the end. For example, results 3.0, null and -1.5 are returned as -1.5, 3.0,
            // null. LINQ OrderBy is stable, so rows with equal keys keep their query order.
            serviceResult.Data = aggregateResult
                    .OrderBy(o => ((o.Result != null && o.Result != null) ? o.Result.Value : double.MaxValue))
                    .ToArray();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - AnalysisStudyProductResults
    
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AnalysisStudyInformation(int StudyID)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - AnalysisStudyInformation

        try
        {
            CEStudy895 data = CSCStudy895.Instance().GetByPrimaryKey(StudyID);

            // Products are fetched only for a nonzero StudyID that was found, using the fourth
            // argument of GetByForeignKey as the study filter. They are ordered by the numeric
            // part of their strength and then by its suffix, both taken from CProjectHandler895
            // helpers.
            if( StudyID != 0 && data != null ) {
                CEProduct895s products = CSCProduct895.Instance().GetByForeignKey(null, null, null, StudyID);
                if( products == null ) {
                    products = new CEProduct895s();
                }

                var sortedProducts = products
                        .OrderBy(o => CProjectHandler895.GetProductStrengthNumeric(o))
                        .ThenBy(o2 => CProjectHandler895.GetProductStrengthSuffix(o2))
                        ;
                data.ProductList = sortedProducts.ToArray();
            }

            // The empty substitute is created after the product step, so a missing study is
            // returned without a product list.
            if( data == null ) {
                data = new CEStudy895();
            }

            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - AnalysisStudyInformation
    
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AnalysisAllStudyByScenario(int ScenarioID, int StudyTypeID, int IsFilterScenarioResult)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - AnalysisAllStudyByScenario

        try
        {
            // Passes ComparatorTypeID 0, the client's scenario and flag, and the
            // ForeignKeyDistinct sort column. The rows are then re-sorted in memory by Description
            // and then Name, and returned as a List.
            CEStudy895s data = CSCStudy895.Instance().GetByForeignKey(StudyTypeID, 0, ScenarioID, IsFilterScenarioResult, enColStudy895.ForeignKeyDistinct, true);
            if( data == null ) {
                data = new CEStudy895s();
            }

            serviceResult.Data = data
                .OrderBy(o => o.Description)
                .ThenBy(o2 => o2.Name)
                .ToList();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - AnalysisAllStudyByScenario
    
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult AnalysisAllProductByScenario(int ScenarioID, int IsFilterScenarioResult, enCComparisonResultFilter895 ComparisonFilterView)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - AnalysisAllProductByScenario

        try
        {
            // Products for the scenario are fetched with the ForeignKeyDistinct sort and no name,
            // strength, abbreviation or study filter.
            CEProduct895s data = CSCProduct895.Instance().GetByForeignKey(null, null, null, 0, ScenarioID, IsFilterScenarioResult, enColProduct895.ForeignKeyDistinct, true);
            if( data == null ) {
                data = new CEProduct895s();
            }

            switch( ComparisonFilterView ) {
                case enCComparisonResultFilter895.All:
                case enCComparisonResultFilter895.Placebo: {
                        // In the All view, every row with ProductID 32 is removed and the record
                        // with ID 32 is reinserted at index 0, so it appears once and first; for
                        // example, IDs 7, 32, 11 become 32, 7, 11. The Placebo view returns only
                        // that record. If it is not found, All returns the list without it and
                        // Placebo returns an empty list. Other views return the query result as
                        // is.
                        if( ComparisonFilterView == enCComparisonResultFilter895.All ) {
                            data.RemoveAll(o => o.ProductID == 32);
                        }
                        else {
                            data = new CEProduct895s();
                        }

                        CEProduct895 placebo = CSCProduct895.Instance().GetByPrimaryKey(32);
                        if( placebo != null && placebo.ProductID != 0 ) {
                            data.Insert(0, placebo);
                        }
                    }
                    break;
            }
            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - AnalysisAllProductByScenario

        return serviceResult;
    }
    #endregion Web Method(s): Analysis

    #region Web Method(s): Scenario
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioUserDefault()
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioUserDefault

        try
        {
            // Returns the handler's default scenario for the current user, or an empty entity when
            // the handler gives null.
            CEScenario895 data = ProjectHandler.ScenarioUserDefault();
            if( data == null ) {
                data = new CEScenario895();
            }

            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - ScenarioUserDefault
    
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioSave(CEScenario895_JSON Scenario, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioSave
        try
        {
            // Saving is delegated entirely to ProjectHandler.ScenarioSave; the handler's return
            // value, not the submitted scenario, is sent back.
            CEScenario895 data = ProjectHandler.ScenarioSave(Scenario, DeepSave);
            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - ScenarioSave
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioUpdateCurrent(int ScenarioID, string NewScenarioName)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioUpdateCurrent

        try
        {
            CEScenario895 data = null;
            // Nothing happens for ID 0 or for the user's own default scenario, and Data is then
            // null. The default is requested from ProjectHandler again at each use in this method.
            if( ScenarioID != 0 && ScenarioID != ProjectHandler.ScenarioUserDefault().ScenarioID ) {
                data = CSCScenario895.Instance().GetByPrimaryKey(ScenarioID);
                if( data != null && data.ScenarioID != 0 ) {
                    // Save scenario
                    data = ProjectHandler.ScenarioSave(data, true);

                    // Update saved scenario with properties from current user's default scenario
                    CEScenario895 userDefault = ProjectHandler.ScenarioUserDefault();

                    // The new name is assigned before CloneItemExt copies the default scenario's
                    // properties onto the loaded record, which is then saved a second time. The
                    // response carries that second save's result.
                    data.Name = NewScenarioName;
                    userDefault.CloneItemExt(ref data);

                    // Save the updated scenario
                    data = ProjectHandler.ScenarioSave(data, true);
                }
            }

            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - ScenarioUpdateCurrent
    
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioSaveCurrentAs(string scenarioName)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioSaveCurrentAs

        try
        {
            CEScenario895 userDefaultScenario = ProjectHandler.ScenarioUserDefault();

            // CloneItem copies the default scenario. The copy is given the new name, owned by
            // AuthUserID and flagged neither current nor default before ScenarioSave.
            CEScenario895 data = userDefaultScenario.CloneItem();
            data.Name = scenarioName;
            data.UserID = AuthUserID;
            data.IsCurrent = false;
            data.IsDefault = false;

            data = ProjectHandler.ScenarioSave(data, true);

            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - ScenarioSaveCurrentAs

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioSetCurrent(int ScenarioID)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioSetCurrent

        try
        {
            CEScenario895 data = null;
            // Uses the same guard as ScenarioUpdateCurrent: ID 0 or the current default leaves
            // Data null and changes nothing.
            if( ScenarioID != 0 && ScenarioID != ProjectHandler.ScenarioUserDefault().ScenarioID ) {
                data = CSCScenario895.Instance().GetByPrimaryKey(ScenarioID, true);
                if( data != null && data.ScenarioID != 0 ) {
                    // Save current user's default scenario as a stand alone scenario, actually as an unlinked scenario
                    CEScenario895 currentUserDefault = CSCScenario895.Instance().GetByPrimaryKey(ProjectHandler.ScenarioUserDefault().ScenarioID);
                    currentUserDefault = ProjectHandler.ScenarioSave(currentUserDefault, true);

                    // Use saved scenario as the current user's default scenario, in preparation for save
                    currentUserDefault = CSCScenario895.Instance().GetByPrimaryKey(currentUserDefault.ScenarioID);
                    // LinkScenarioID records which scenario the default was taken from;
                    // ScenarioDelete compares a deleted scenario's ID with this field to decide
                    // whether to rebuild the default.
                    currentUserDefault.LinkScenarioID = data.ScenarioID;

                    // Update the default scenario to be the saved scenario properties, must still use the user's default scenario record
                    // since all of the user's component scenario configurations are built off of this scenario record
                    data.CloneItemExt(ref currentUserDefault);
                    // Owner, IsDefault true and IsCurrent false are set after cloning, so these
                    // values hold whatever CloneItemExt copied.
                    currentUserDefault.UserID = AuthUserID;
                    currentUserDefault.IsDefault = true;
                    currentUserDefault.IsCurrent = false;

                    // Save the updated scenario
                    currentUserDefault = ProjectHandler.ScenarioSave(currentUserDefault, true);
                }
            }

            // The response carries the selected scenario, not the rewritten default record.
            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - ScenarioSetCurrent
    
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioResetDefault(CEScenario895_JSON Scenario)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioResetDefault
        try
        {
            // The submitted scenario goes to ConfigureDefaultScenario, and the scenario it returns
            // is sent back; ScenarioDelete calls the same method when a linked scenario is
            // deleted.
            CEScenario895 data = ProjectHandler.ConfigureDefaultScenario(Scenario);
            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - ScenarioResetDefault
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioDefaultFilter()
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioDefaultFilter
        try
        {
            int data_ScenarioID = ProjectHandler.ScenarioUserDefault().ScenarioID;
            // Filters are keyed by scenario ID, so the default scenario's ID is used as the
            // filter's primary key.
            CEScenarioFilter895 data = CSCScenarioFilter895.Instance().GetByPrimaryKey(data_ScenarioID);

            // When no filter exists, a new one carrying the default scenario's ID is returned,
            // unlike ScenarioFilterGetByPrimaryKey, whose empty substitute has no ScenarioID set.
            if(data == null){
                data = new CEScenarioFilter895();
                data.ScenarioID = data_ScenarioID;
            }
            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - ScenarioDefaultFilter
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioGetByPrimaryKey(int ScenarioID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioGetByPrimaryKey

        try
        {
            // A missing scenario becomes a new empty CEScenario895 rather than null.
            CEScenario895 data = CSCScenario895.Instance().GetByPrimaryKey(ScenarioID, DeepLoad);
            if( data == null ) {
                data = new CEScenario895();
            }

            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - ScenarioGetByPrimaryKey

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioGetByForeignKey(int UserID, int IsDefault, enColScenario895 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioGetByForeignKey

        try
        {
            CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
            CEScenario895s data = new CEScenario895s();
            // UserID and IsDefault go to the service client as filters, together with the client's
            // sort and paging values.
            data = CSCScenario895.Instance().GetByForeignKey(UserID, IsDefault, SortColumn, SortAscending, PageSize, PageNum);
            if(data == null){
                data = new CEScenario895s();
            }
            serviceData.SetValue(data);
            serviceResult.Data = serviceData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - ScenarioGetByForeignKey
        
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioDelete(int ScenarioID)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioDelete

        try
        {
            // ScenarioID 0 or an unknown ID deletes nothing but still reports true.
            if( ScenarioID != 0 ) {
                CEScenario895 record = CSCScenario895.Instance().GetByPrimaryKey(ScenarioID);
                if( record != null && record.ScenarioID != 0 ) {
                    CSCScenario895.Instance().Delete(CAppManager.AppSettings, record);

                    CEScenario895 userDefaultScenario;
                    // The link check runs after the delete. If the deleted scenario is the one the
                    // user's default was last set from (its LinkScenarioID), the default record is
                    // reloaded and passed to ConfigureDefaultScenario.
                    if( record.ScenarioID == ProjectHandler.ScenarioUserDefault().LinkScenarioID ) {
                        userDefaultScenario = CSCScenario895.Instance().GetByPrimaryKey(ProjectHandler.ScenarioUserDefault().ScenarioID);
                        ProjectHandler.ConfigureDefaultScenario(userDefaultScenario);
                    }
                }
            }

            serviceResult.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - ScenarioDelete
        
        return serviceResult;
    }
    #endregion Web Method(s): Scenario

    #region Web Method(s): ScenarioFilter
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioFilterGetByPrimaryKey(int ScenarioID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioFilterGetByPrimaryKey
        try
        {
            // The filter's key is the scenario ID; a missing filter becomes a new empty entity.
            CEScenarioFilter895 data = CSCScenarioFilter895.Instance().GetByPrimaryKey(ScenarioID, DeepLoad);

            if( data == null ) {
                data = new CEScenarioFilter895();
            }
            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - ScenarioFilterGetByPrimaryKey
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioFilterSave(CEScenarioFilter895_JSON ScenarioFilter, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ScenarioFilterSave
        try
        {
            CEScenarioFilter895 modificationData = CSCScenarioFilter895.Instance().Save(CAppManager.AppSettings, ScenarioFilter, "save", DeepSave);
            serviceResult.Data = modificationData;


            // After saving, the owning scenario is loaded, and the UserDefaultScenario cache is
            // cleared for that scenario's UserID, which may differ from the signed-in user. If the
            // scenario is not found, no cache is cleared.
            CEScenario895 scenario = CSCScenario895.Instance().GetByPrimaryKey(modificationData.ScenarioID);
            if( scenario != null && scenario.ScenarioID != 0 ) {
                CCacheManager.ClearCacheTypeForUser(enCECacheType.UserDefaultScenario, scenario.UserID);
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - ScenarioFilterSave
        return serviceResult;
    }
    #endregion Web Method(s): ScenarioFilter

    #region Web Method(s): Metadata
    [WebMethod(EnableSession = true)]
    public CServiceResult MetadataGetByPrimaryKey(int MetadataID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - MetadataGetByPrimaryKey
        try
        {
            // A missing metadata record becomes a new empty CEMetadata895 rather than null.
            CEMetadata895 data = CSCMetadata895.Instance().GetByPrimaryKey(MetadataID, DeepLoad);
            if(data == null){
                data = new CEMetadata895();
            }
            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - MetadataGetByPrimaryKey
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult MetadataSave(CEMetadata895_JSON Metadata, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - MetadataSave
        try
        {
            CEMetadata895 modificationData = CSCMetadata895.Instance().Save(CAppManager.AppSettings, Metadata);
            serviceResult.Data = modificationData;

            // Only the metadata record with ID 1 clears the METADATA_SITE_REVISION cache entry;
            // saves of other records leave caches untouched.
            if( modificationData.MetadataID == 1 ) {
                CCacheManager.ClearCacheByKey("METADATA_SITE_REVISION");
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - MetadataSave
        return serviceResult;
    }
    #endregion Web Method(s): Metadata

    #region Web Method(s): Miscellaneous
    [WebMethod(EnableSession = true)]
    public CServiceResult RegistrationRequest(string Email, string Password, string ConfirmPassword)
    {
        // Calls GetServiceResult with false, as RegisterNewUser and ProcessRegistrationRequest
        // also do, whereas UploadRegistrationApprovedUsers passes true and the other methods pass
        // nothing.
        CServiceResult serviceResult = GetServiceResult(false);
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - RegistrationRequest

        try
        {
            // Validate password
            List<string> securityValidationResult = CSecurity.ValidatePassword(Password, ConfirmPassword);
            // Every password rule failure is joined with newlines into one validation error,
            // raised before any user lookup.
            if( securityValidationResult != null && securityValidationResult.Any() ) {
                throw new CRequestValidationEx(string.Join(Environment.NewLine, securityValidationResult.ToArray()));
            }

            // Start true registration process
            enCRegistrationResult895 registrationResult = enCRegistrationResult895.None;

            // An address with no user yields NewUser and nothing is saved. An address with a user
            // is rejected as a duplicate unless the pre-approval branch below applies.
            CEUser user = ProjectHandler.UserManager.UserByEmail(Email);
            bool foundUser = user != null && user.UserID != 0;
            if( foundUser ) {
                // Check approval status
                CEUserDetail895s userDetail = CSCUserDetail895.Instance().GetByForeignKey(user.UserID, 1);
                // The result starts at DuplicateEmail. Only when exactly one detail comes back and
                // it is approved does it change; zero or several details keep the duplicate
                // outcome.
                registrationResult = enCRegistrationResult895.DuplicateEmail;
                if( userDetail != null && userDetail.Count == 1 ) {
                    CEUserDetail895 userDetl = userDetail.First();

                    if( userDetl.IsApproved ) {
                        // A pre-approved user, such as one created by
                        // UploadRegistrationApprovedUsers, gets the submitted password and fresh
                        // registration and verification codes. The activation e-mail carries the
                        // new verification code.
                        registrationResult = enCRegistrationResult895.PreApproved;

                        user.PasswordEncrypted = CUtils.Encrypt(Password);
                        user = ProjectHandler.UserManager.Save(user, "save - registration approved user", false);

                        userDetl.RegistrationCode = System.Guid.NewGuid().ToString();
                        userDetl.VerificationCode = System.Guid.NewGuid().ToString();
                        userDetl = CSCUserDetail895.Instance().Save(CAppManager.AppSettings, userDetl, "save - registration reset code");

                        // Create e-mail message to user
                        StringBuilder strMessage = new StringBuilder();
                        NameValueCollection tokens = new NameValueCollection();
                        tokens.Add("%%FIRST_NAME%%", user.FirstName);
                        tokens.Add("%%LAST_NAME%%", user.LastName);
                        tokens.Add("%%APP_NAME%%", CAppManager.AppName);
                        // The link is built with grant and user-activation both True, so
                        // ProcessRegistrationRequest unlocks the account and, because activation
                        // is True, shows a message instead of sending another e-mail.
                        tokens.Add("%%ACTIVATE_ACCOUNT_URL%%", constructRegistrationProcessURL(user.UserID, userDetl.VerificationCode, enCETriState.True, enCETriState.True));
                        tokens.Add("%%USERNAME%%", user.Username);

                        strMessage.AppendLine("Dear %%FIRST_NAME%% %%LAST_NAME%%,");
                        strMessage.AppendLine("");
                        strMessage.AppendLine("You have requested access to the %%APP_NAME%%.");
                        strMessage.AppendLine("");
                        strMessage.AppendLine("Please click, or copy and paste, the following link to activate your account:");
                        strMessage.AppendLine("{b}URL{/b}: %%ACTIVATE_ACCOUNT_URL%%");
                        strMessage.AppendLine("{b}Username{/b}: %%USERNAME%%");
                        strMessage.AppendLine("");
                        strMessage.AppendLine("If you did not initiate this request, then please disregard this e-mail and no further action is required.");

                        // Tokens are replaced in plain text first, and the whole body, user names
                        // included, is then HTML-encoded. Only after that are newlines and the {b}
                        // markers turned into tags, so the added tags are not escaped.
                        string strBody = CUtils.ReplaceToks(strMessage.ToString(), tokens);

                        tokens.Clear();
                        tokens.Add(Environment.NewLine, "<br />");
                        tokens.Add("{b}", "<b>");
                        tokens.Add("{/b}", "</b>");

                        strBody = CUtils.ReplaceToks(strBody.HtmlEncode(), tokens) + getEmailSignoffText(true);

                        //Send email
                        CUtils.SendApplicationEmail( user.Email, "Registration Request - Account Activation", strBody, true);
                    }
                }

                // Reached for every found user who is not pre-approved, which includes a user
                // whose approval is still pending.
                if( registrationResult == enCRegistrationResult895.DuplicateEmail ) {
                    throw new CRequestValidationEx(string.Format("The {0} specified is currently in use. A unique {0} is required.", "e-mail address"));
                }
            }
            else {
                registrationResult = enCRegistrationResult895.NewUser;
            }

            serviceResult.Data = registrationResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - RegistrationRequest

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult RegisterNewUser(CEUserJSON User, CUserValidationSetting ValidationSetting)
    {
        CServiceResult serviceResult = GetServiceResult(false);
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - RegisterNewUser

        try
        {
                // Set role as a general user, i.e. 2
                User.UserRoles = new CEUserRoles() {
                    new CEUserRole() {
                        RoleID = 2
                    }
                }.ToArray();

                CEUserDetail895 userDetail = new CEUserDetail895();

                // Roles are replaced before validation, so whatever roles the client sent are
                // discarded. Only the first validation error is reported.
                List<string> validationErrorList = ProjectHandler.UserManager.Validate(User, ValidationSetting);
                if( validationErrorList != null && validationErrorList.Any() ) {
                    throw new CRequestValidationEx(validationErrorList.First());
                }

                // Registration only creates users; a nonzero UserID is refused with
                // InvalidOperationException, which ConfigureExceptionResult receives like any
                // other exception.
                if( User.UserID != 0 ) {
                    throw new InvalidOperationException("Cannot register an existing user.");
                }

                // Re-set password
                User.PasswordEncrypted = CUtils.Encrypt(ValidationSetting.Password);

                // Save user
                CEUser user = ProjectHandler.UserManager.Save(User, "registration", true);

                // Create and bind user detail
                userDetail.UserID = user.UserID;
                // The new detail starts unapproved, with no registration code and a fresh
                // verification code. The same code goes into both administrator links, and
                // ProcessRegistrationRequest compares it exactly.
                userDetail.IsApproved = false;
                userDetail.RegistrationCode = null;
                userDetail.VerificationCode = System.Guid.NewGuid().ToString();

                // Save user detail
                userDetail = CSCUserDetail895.Instance().Save(CAppManager.AppSettings, userDetail, "registration");

                // Create and send e-mail
                CEmailDetail emailDetail = new CEmailDetail();
                StringBuilder strMessage = new StringBuilder();

                // The grant link passes grant True and activation False, and the deny link grant
                // False and activation False, so either choice makes ProcessRegistrationRequest
                // e-mail the user.
                string grantAccessURL = constructRegistrationProcessURL(user.UserID, userDetail.VerificationCode, enCETriState.True, enCETriState.False);
                string denyAccessURL = constructRegistrationProcessURL(user.UserID, userDetail.VerificationCode, enCETriState.False, enCETriState.False);

                strMessage.AppendLine("Dear Administrator,".HtmlEncode());
                strMessage.AppendLine("");
                strMessage.Append(string.Format("The following user has registered and is requesting access to the {0}:", CAppManager.AppName).HtmlEncode());

                strMessage.Append("<table border=\"0\" cellpadding=\"3\" cellspacing=\"0\" style='margin-left: 10px; margin-top: 5px;'>");
                strMessage.Append("<tr style=\"display: hidden;\">"
                        + "    <td style=\"display: hidden; border-bottom: %border_style%;\"></td>"
                        + "    <td style=\"display: hidden; border-bottom: %border_style%;\"></td>"
                        + "</tr>");

                NameValueCollection registrationDetail = new NameValueCollection();
                registrationDetail.Add("First Name", User.FirstName);
                registrationDetail.Add("Last Name", User.LastName);
                registrationDetail.Add("E-mail", User.Email);
                // The role name is looked up from the role forced onto the user above.
                registrationDetail.Add("Role", CSCRole.Instance().GetByPrimaryKey(User.UserRoles.First().RoleID).Name);

                bool blnAlternate = false;
                // Rows alternate background, starting with #FAF5EE for First Name. Each key and
                // value is HTML-encoded before insertion.
                foreach( string key in registrationDetail.Keys ) {
                    strMessage.Append(string.Format("<tr style=\"background-color: {0};\">", blnAlternate ? "#FFFFFF" : "#FAF5EE"));
                    strMessage.Append(string.Format("<td style=\"border: %border_style%; border-right-style: none; border-top-style: none;\">{0}</td>"
                            + "<td style=\"border: %border_style%; border-top-style: none;\">{1}</td>",
                            key.HtmlEncode(), registrationDetail[key].HtmlEncode()));
                    strMessage.Append("</tr>");

                    blnAlternate = !blnAlternate;
                }

                strMessage.Append("</tbody>");
                strMessage.AppendLine("</table>");

                strMessage.AppendLine("Click, or copy and paste, the following link if you want to {b}grant{/b} access to this user and send a follow up e-mail:".HtmlEncode().Replace("{b}", "<b>").Replace("{/b}", "</b>"));
                strMessage.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"{0}\">{1}</a>", grantAccessURL, grantAccessURL));
                strMessage.AppendLine("");
                strMessage.AppendLine("Click, or copy and paste, the following link if you want to {b}deny{/b} access to this user and send a follow up e-mail:".HtmlEncode().Replace("{b}", "<b>").Replace("{/b}", "</b>"));
                strMessage.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"{0}\">{1}</a>", denyAccessURL, denyAccessURL));

                // Newlines become <br /> and every %border_style% placeholder becomes a one-pixel
                // grey border only after the table is assembled; the HTML sign-off is then
                // appended.
                string strBody = strMessage.ToString().Replace(Environment.NewLine, "<br />").Replace("%border_style%", "1px solid #999999")
                        + getEmailSignoffText(true);

                // Set email detail properties and send e-mail
                emailDetail.ToEmailList = CAppManager.RegistrationEmails;
                // The message goes as HTML to the addresses in CAppManager.RegistrationEmails.
                emailDetail.Subject = "Registration Request";
                emailDetail.Body = strBody;
                emailDetail.IsBodyHTML = true;

                emailDetail.SendApplicationEmail();

                serviceResult.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - RegisterNewUser

        return serviceResult;
    }

    /// <summary>
    /// Builds an absolute link to the Admin module's ProcessRegistration page with the query items
    /// RUID (user ID), VC (verification code), IGA (grant flag) and IUA (activation flag). The
    /// flags are written as the integer values of enCETriState. These items match the parameters of
    /// ProcessRegistrationRequest.
    /// </summary>
    private string constructRegistrationProcessURL(int userID, string verificationCode, enCETriState isGrantAccess, enCETriState isUserActivation)
    {
        string resultURL = CUtils.GetAbsoluteURL(CUtils.ConstructModuleURL(enCEModule.Admin, null, "ProcessRegistration"));
        resultURL = CUtils.AppendQueryStringItem(resultURL, "RUID", userID.ToString());
        resultURL = CUtils.AppendQueryStringItem(resultURL, "VC", verificationCode);
        resultURL = CUtils.AppendQueryStringItem(resultURL, "IGA", ((int) isGrantAccess).ToString());
        resultURL = CUtils.AppendQueryStringItem(resultURL, "IUA", ((int) isUserActivation).ToString());

        return resultURL;
    }

    /// <summary>
    /// Builds the sign-off block appended to every registration e-mail. With isHTML, the text is
    /// HTML-encoded through CUtils.HtmlEncode before the contact token is replaced, so the inserted
    /// contact value is not encoded.
    /// </summary>
    private string getEmailSignoffText(bool isHTML)
    {
        StringBuilder strMessage = new StringBuilder();

        strMessage.AppendLine("");
        strMessage.AppendLine("From,");
        strMessage.AppendLine(string.Format("{0} Team", CAppManager.AppName));
        strMessage.AppendLine("");
        strMessage.AppendLine("Please feel free to forward any questions or comments to TOKEN_CONTACT_US_EMAIL");

        string strResult = strMessage.ToString();

        if( isHTML ) {
            strResult = CUtils.HtmlEncode(strResult, true, false);
        }

        strResult = strResult.Replace("TOKEN_CONTACT_US_EMAIL", isHTML ? CAppManager.ContactUsEmail : string.Format("<a href='mailto: {0}'>{0}</a>", CAppManager.ContactUsEmail));

        return strResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProcessRegistrationRequest(int UserID, string VerificationCode, enCETriState IsGrantAccess, enCETriState IsUserActivation)
    {
        CServiceResult serviceResult = GetServiceResult(false);
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ProcessRegistrationRequest

        try
        {
                CRegistrationProcessResult895 result = new CRegistrationProcessResult895();
                CEUser user = null;
                // Details are keyed by user ID, so the detail is loaded with the same UserID as
                // the user.
                CEUserDetail895 userDetail = CSCUserDetail895.Instance().GetByPrimaryKey(UserID);

                result.Success = false;
                if( UserID != 0 ) {
                    user = ProjectHandler.UserManager.UserByID(UserID, true);
                }

                if( userDetail == null ) {
                    userDetail = new CEUserDetail895();
                }

                // The incoming code is compared exactly, case-sensitive, with the stored one. A
                // missing user or detail, or a wrong code, throws the invalid-link error.
                VerificationCode = CLibraryUtils.ForceString(VerificationCode);
                string grantAccessStatus = IsGrantAccess == enCETriState.True ? "granted" : "denied";

                if( user != null && user.UserID != 0
                        && userDetail.UserID != 0
                        && VerificationCode.Equals(userDetail.VerificationCode, StringComparison.InvariantCulture) ) {
                    // Grant user access
                    if( IsGrantAccess == enCETriState.True ) {
                        // Granting unlocks the account; denying deletes the user through the user
                        // manager.
                        user.IsLocked = false;
                        user = ProjectHandler.UserManager.Save(user, "Process Registration - " + grantAccessStatus, false);
                    }
                    // Deny user access
                    else {
                        // Delete user and all details using workflow violation forced connection
                        ProjectHandler.UserManager.Delete(user, false, "process registration - denied");
                    }

                    // Both codes are cleared after processing, so reusing the same link fails the
                    // code check and returns the invalid-link error.
                    userDetail.RegistrationCode = null;
                    userDetail.VerificationCode = null;
                    userDetail.IsApproved = false;

                    userDetail = CSCUserDetail895.Instance().Save(CAppManager.AppSettings, userDetail, "Process Registration");

                    result.Success = true;
                    result.Email = user.Email;
                    result.Message = "";

                    // Create and send confirmation e-mail message to user
                    try {
                        // The confirmation e-mail sits in its own try, so a failure there leaves
                        // the grant or denial in place and puts an explanation in Message instead
                        // of failing the call.
                        StringBuilder strMessage = new StringBuilder();
                        NameValueCollection tokens = new NameValueCollection();
                        tokens.Add("%%FIRST_NAME%%", user.FirstName);
                        tokens.Add("%%LAST_NAME%%", user.LastName);
                        tokens.Add("%%APP_NAME%%", CAppManager.AppName);
                        tokens.Add("%%URL%%", CAppManager.SiteURL);
                        tokens.Add("%%USERNAME%%", user.Username);

                        strMessage.AppendLine("Dear %%FIRST_NAME%% %%LAST_NAME%%,");
                        strMessage.AppendLine("");

                        if( IsGrantAccess == enCETriState.True ) {
                            strMessage.AppendLine("You have been successfully granted access to the %%APP_NAME%%.");
                            strMessage.AppendLine("");
                            strMessage.AppendLine("To access the application, please use the following information:");
                            strMessage.AppendLine("{b}URL{/b}: %%URL%%");
                            strMessage.AppendLine("{b}Username{/b}: %%USERNAME%%");
                            strMessage.AppendLine("");
                            strMessage.AppendLine("The login password is the same as what you had specified during your initial registration process. If you have forgotten or wish to reset your password, please use the above link to access the Forgot Password feature.");
                        }
                        else {
                            strMessage.AppendLine("The Administrator has reviewed your registration request and unfortunately at this time has decided to deny you access to the %%APP_NAME%%.");
                            strMessage.AppendLine("");
                            strMessage.AppendLine("Please contact the Administrator personally if this is a mistake and you wish to discuss this further. Otherwise, no further action is required from you at this time.");
                        }

                        string strBody = CUtils.ReplaceToks(strMessage.ToString(), tokens);

                        tokens.Clear();
                        tokens.Add(Environment.NewLine, "<br />");
                        tokens.Add("{b}", "<b>");
                        tokens.Add("{/b}", "</b>");

                        strBody = CUtils.ReplaceToks(strBody.HtmlEncode(), tokens) + getEmailSignoffText(true);

                        //Send email
                        if( IsUserActivation != enCETriState.True ) {
                            // Only non-activation requests send the confirmation e-mail; an
                            // activation link instead sets a success Message.
                            CUtils.SendApplicationEmail(user.Email, string.Format("Registration Request - {0}", (IsGrantAccess == enCETriState.True ? "Granted" : "Denied")), strBody, true);
                        }
                        else {
                            result.Message = "The user account has been successfully activated.";
                        }
                    }
                    catch (Exception) {
                        result.Message = string.Format("The user ({0}) has been {1} access, however unable to send a confirmation e-mail to the user due to an unexpected error.", user.Email, grantAccessStatus);
                    }
                }
                else {
                    throw new CRequestValidationEx("The link specified is either invalid or the user registration was previously processed.");
                } 

                serviceResult.Data = result;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - ProcessRegistrationRequest

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult UploadRegistrationApprovedUsers(string UploadFileName, bool IsTestRun)
    {
        CServiceResult serviceResult = GetServiceResult(true);
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - UploadRegistrationApprovedUsers

        try
        {
                List<CRegistrationUserDetail895> result = new List<CRegistrationUserDetail895>();

                // Only the file name of UploadFileName is kept and looked up in the current user's
                // upload folder. If no such file exists, the method returns an empty array.
                string uploadFilePath = Path.Combine(CAppManager.ProjectFileUploadsPathBase + AuthUserID, Path.GetFileName(UploadFileName));
                if( File.Exists(uploadFilePath) ) {
                    CExcel cExcel = new CExcel(uploadFilePath);
                    var activeSheet = cExcel.GetWorksheetByIndex(0);

                    NameValueCollection rolePrefixList = new NameValueCollection();
                    string[] rolePrefixes = new string[] {
                    };
                    int currentRow = 0;
                    string cellVal = "";

                    // Rows are read from the first worksheet starting at row 0, with column 0
                    // holding the full name and column 1 the e-mail. Reading stops at the first
                    // row whose column-0 text is empty after trimming.
                    cellVal = activeSheet.Cells[currentRow, 0].Text.ForceString().Trim();

                    foreach( string rolePrefix in rolePrefixes ) {
                        rolePrefixList.Add(rolePrefix, "");
                    }

                    // Requires exactly one comma: group 1 before it becomes the last name and
                    // group 3 after it the first name, so "Last, First" yields first name First
                    // and last name Last. A name with no comma or with two commas is invalid.
                    Regex nameEmailRegEx = new Regex(@"^([^,]+?)(,)([^,]+)$", RegexOptions.Compiled);
                    // Matches one trailing suffix preceded by whitespace: text starting with PH/,
                    // R&D or GZ/, or one of (SAF), (QC) and (EBM).
                    Regex titleFilterRegEx = new Regex(@"\s((PH[/].+?)|(R[&]D.+?)|(GZ[/].+?)|(\(SAF\))|(\(QC\))|(\(EBM\)))$", RegexOptions.Compiled);

                    while( cellVal != "" ) {
                        CRegistrationUserDetail895 registrationUser = new CRegistrationUserDetail895();

                        // Setting cellValues and default textValue 
                        registrationUser.FullName = cellVal;
                        registrationUser.Email = activeSheet.Cells[currentRow, 1].Text.ForceString();
                        bool isValid = true;

                        registrationUser.FullName = registrationUser.FullName.ReplaceToks(rolePrefixList);

                        MatchCollection titleFilterMatches = titleFilterRegEx.Matches(registrationUser.FullName);
                        // Strips matching suffixes repeatedly until none is left, so stacked
                        // suffixes are all removed.
                        while( titleFilterMatches != null && titleFilterMatches.Count > 0 ) {
                            registrationUser.FullName = titleFilterRegEx.Replace(registrationUser.FullName, "").Trim();
                            titleFilterMatches = titleFilterRegEx.Matches(registrationUser.FullName);
                        }
                        registrationUser.FullName = registrationUser.FullName.Trim();

                        // Handling name and email
                        Match match = nameEmailRegEx.Match(registrationUser.FullName);
                        if( isValid ) {
                            if( match == null || !match.Success ) {
                                isValid = false;
                            }
                            else {
                                registrationUser.FirstName = match.Groups[3].Value.Trim();
                                registrationUser.LastName = match.Groups[1].Value.Trim();
                            }
                        }

                        // ValidateName and ValidateEmail signal problems by throwing. Any
                        // exception just marks the row invalid, and the e-mail check is skipped
                        // for rows that are already invalid.
                        try {
                            CSecurity.ValidateName(registrationUser.FirstName, "First Name");
                            CSecurity.ValidateName(registrationUser.LastName, "Last Name");
                        }
                        catch (Exception) {
                            isValid = false;
                        }

                        try {
                            if( isValid ) {
                                CSecurity.ValidateEmail(registrationUser.Email, "E-mail");
                            }
                        }
                        catch (Exception) {
                            isValid = false;
                        }

                        // Invalid rows are skipped. In a test run, the first invalid row stops the
                        // reading, so only the valid rows before it are reported.
                        if( isValid ) {
                            result.Add(registrationUser);
                        }
                        else if( IsTestRun ) {
                            break;
                        }

                        currentRow += 1;
                        cellVal = activeSheet.Cells[currentRow, 0].Text.ForceString().Trim();
                    }

                    // Validate only unique e-mail addresses exist in the data
                    if( result.Select(o => o.Email.ToLower()).Distinct().Count() != result.Count ) {
                        // Duplicate addresses among valid rows, compared after ToLower, fail the
                        // whole upload before anything is saved.
                        throw new CRequestValidationEx("One or more e-mail address is duplicated; require unique e-mail addresses for the user list.");
                    }

                    // Validate only unique users are added

                    // Find all existing users to calculate duplicates, validation using entity list instead of dataset; saves memory and speed in the long run
                    CEUsers existingUserList = ProjectHandler.UserManager.UserByForeignKey(0, null, null, enColUser.EmailForeignKeyDistinct);
                    List<CRegistrationUserDetail895> uploadUserList = new List<CRegistrationUserDetail895>();

                    if( existingUserList == null ) {
                        existingUserList = new CEUsers();
                    }

                    // Rows whose e-mail matches an existing user, ignoring case, are dropped
                    // silently, so the result lists only addresses that would create new accounts.
                    foreach( CRegistrationUserDetail895 uploadUser in result ) {
                        bool foundUser = false;

                        foreach( CEUser existingUser in existingUserList ) {
                            if( uploadUser.Email.Equals(existingUser.Email, StringComparison.InvariantCultureIgnoreCase) ) {
                                foundUser = true;
                                break;
                            }
                        }

                        if( !foundUser ) {
                            uploadUserList.Add(uploadUser);
                        }
                    }

                    // Reset results list to only users approved for upload, i.e. valid users
                    result = uploadUserList;

                    CEUser user;

                    // A test run stops here and returns the list without saving.
                    if( !IsTestRun ) {
                        foreach( CRegistrationUserDetail895 item in result ) {
                            // Each user gets the e-mail as username, a random encrypted password,
                            // a locked account and role 2, plus a detail marked approved.
                            // RegistrationRequest later treats such a user as PreApproved, sets
                            // the real password and mails an activation link.
                            user = new CEUser();

                            user.FirstName = item.FirstName;
                            user.LastName = item.LastName;
                            user.Email = item.Email;
                            user.Username = user.Email;
                            user.PasswordEncrypted = CUtils.Encrypt(Guid.NewGuid().ToString());
                            user.IsDeleted = false;
                            user.IsLocked = true;

                            // Set role as a general user, i.e. 2
                            user.UserRoles = new CEUserRoles() {
                                new CEUserRole() {
                                    RoleID = 2
                                }
                            }.ToArray();

                            // Save user
                            user = ProjectHandler.UserManager.Save(user, "preapproved user", true);

                            // Configure pre-approved user detail
                            CEUserDetail895 userDetail = new CEUserDetail895();
                            userDetail.UserID = user.UserID;
                            userDetail.IsApproved = true;

                            // Save user detail
                            userDetail = CSCUserDetail895.Instance().Save(CAppManager.AppSettings, userDetail, "preapproved user detail");
                        }
                    }

                    // CloseWorkbook runs only after normal processing of an existing file.
                    cExcel.CloseWorkbook();
                }

                serviceResult.Data = result.ToArray();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - UploadRegistrationApprovedUsers

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult SetUserViewedWelcomeVideo()
    {
        CServiceResult serviceResult = GetServiceResult();
        if (IsServiceResultError(serviceResult)) {
            return serviceResult;
        }

        // -------- BEGIN - SetUserViewedWelcomeVideo

        try
        {
            // The detail is keyed by the signed-in user's ID; if none exists, an unsaved,
            // unapproved one is made for that user.
            CEUserDetail895 userDetail = CSCUserDetail895.Instance().GetByPrimaryKey(AuthUserID);

            if( userDetail == null || userDetail.UserID == 0 ) {
                userDetail = new CEUserDetail895();
                userDetail.UserID = AuthUserID;
                userDetail.IsApproved = false;
                userDetail.IsViewIntro = false;
            }

            // Saves only when the flag is still false, so repeated calls write once and afterwards
            // just return the stored detail.
            if( !userDetail.IsViewIntro ) {
                userDetail.IsViewIntro = true;
                userDetail = CSCUserDetail895.Instance().Save(CAppManager.AppSettings, userDetail, "viewed welcome video");
            }

            serviceResult.Data = userDetail;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - SetUserViewedWelcomeVideo

        return serviceResult;
    }
    #endregion Web Method(s): Miscellaneous

    #region Web Method(s): ComparisonProduct
    [WebMethod(EnableSession = true)]
    public CServiceResult ComparisonProductGetByPrimaryKey(int ComparisonID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ComparisonProductGetByPrimaryKey

        try
        {
            // A missing comparison becomes a new empty CEComparisonProduct895 rather than null.
            CEComparisonProduct895 data = CSCComparisonProduct895.Instance().GetByPrimaryKey(ComparisonID, DeepLoad);
            if( data == null ) {
                data = new CEComparisonProduct895();
            }

            serviceResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - ComparisonProductGetByPrimaryKey

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ComparisonProductSave(CEComparisonProduct895_JSON ComparisonProduct, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ComparisonProductSave
        try
        {
            CEComparisonProduct895s duplicateData = CSCComparisonProduct895.Instance().GetByForeignKey(ComparisonProduct.ProductID, ComparisonProduct.CompareProductID);

            // Save receives the submitted comparison with the "save" label and the DeepSave flag,
            // and the saved entity is returned.
            serviceResult.Data =  CSCComparisonProduct895.Instance().Save(CAppManager.AppSettings, ComparisonProduct, "save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }
        // -------- END - ComparisonProductSave
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ComparisonProductGetByForeignKey(int ProductID, int ComparisonProductID, enColComparisonProduct895 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ComparisonProductGetByForeignKey

        try
        {
            CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
            CEComparisonProduct895s data = new CEComparisonProduct895s();
            // ProductID and ComparisonProductID go through as filters with the client's sort and
            // paging values.
            data = CSCComparisonProduct895.Instance().GetByForeignKey(ProductID, ComparisonProductID, SortColumn, SortAscending, PageSize, PageNum);
            if(data == null){
                data = new CEComparisonProduct895s();
            }
            serviceData.SetValue(data);
            serviceResult.Data = serviceData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - ComparisonProductGetByForeignKey
        
        return serviceResult;
    }
    #endregion Web Method(s): ComparisonProduct

    #region Web Method(s): ComparisonRule
    [WebMethod(EnableSession = true)]
    public CServiceResult ComparisonRuleGetByForeignKey(enColComparisonRule895 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult serviceResult = GetServiceResult();
        if( IsServiceResultError(serviceResult) ) {
            return serviceResult;
        }

        // -------- BEGIN - ComparisonRuleGetByForeignKey

        try
        {
            // Returns the comparison rules wrapped in CServiceDataEnumerable, with an empty
            // collection substituted for null.
            CServiceDataEnumerable serviceData = new CServiceDataEnumerable();
            CEComparisonRule895s data = new CEComparisonRule895s();
            data = CSCComparisonRule895.Instance().GetByForeignKey(SortColumn, true, 0, 0);
            if(data == null){
                data = new CEComparisonRule895s();
            }
            serviceData.SetValue(data);
            serviceResult.Data = serviceData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, serviceResult);
        }

        // -------- END - ComparisonRuleGetByForeignKey
        
        return serviceResult;
    }
    #endregion Web Method(s): ComparisonRule
}
