/*
 * Exposes the project's entities (hospitals, products, vendors, departments, hospital-department
 * links, states, scenarios with their workflow steps and participants, user hospitals, render
 * configurations, templates and offline data) as session-enabled script web methods that return a
 * CServiceResult. Most web methods follow one path: get a result from GetServiceResult, return
 * early if it already holds an error, call the matching service client singleton, put an empty
 * entity or collection in place of a null answer, and store the outcome in Data. Exceptions raised
 * in a method body become an error result through ConfigureExceptionResult instead of being
 * thrown. The save methods check name uniqueness and stamp dates before saving. The DeleteRequest
 * methods only build validation results, and EntityProcessDeleteRequest performs the deletions.
 * Workflow step and participant changes are passed to ScenarioEntityOnUpdate, which forwards
 * notifications and only logs its own failures.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Reflection;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Web.Configuration;
using Project993;
using Project993.Business.Entities;
using Project993.Service.Client;
using Module.Service.Client;
using Module.Business.Entities;
using Base.Service.Client;

using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Welravia.Library;

/// <summary>
/// Summary description for ws993
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
[CAttributeWebService(IsOfflineMethodWrapper = true)]
public class ws993 : CBaseWebService
{
    /// <summary>
    /// Sentinel date passed to service clients in place of a filter bound the caller did not
    /// supply. ForceFilterDateTime returns it for null input, and several lookups pass it directly
    /// for both bounds. Because it is static readonly and built with .Date, it is created once and
    /// has no time part.
    /// </summary>
    public readonly static DateTime FILTER_DATE_NOT_AVAILABLE = new DateTime(1900, 1, 1).Date;

    /// <summary>
    /// Typed view of the application-wide project handler. The cast throws InvalidCastException if
    /// CAppManager holds a handler of another type. Every use of this property in the methods below
    /// sits inside a try block, so that exception would come back as an error result.
    /// </summary>
    public CProjectHandler993 ProjectHandler
    {
        get { return (CProjectHandler993)CAppManager.ProjectHandler; }
    }

    public ws993()
    {
    }

    #region HospitalEntity

    /// <summary>
    /// Returns one hospital by key. A missing record is replaced by a new hospital with IsVerified
    /// set, whether the client returns null or an entity whose HospitalID is 0. The caller
    /// therefore always receives an object, and HospitalID 0 on it means nothing was found.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult HospitalGetByPrimaryKey(int HospitalID, bool DeepLoad)
    {
        // GetServiceResult prepares the result object for this call. If that result already
        // carries an error, it is returned unchanged and no data access happens. Most web methods
        // below open with the same guard.
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CEHospital993 _hospital = CSCHospital993.Instance().GetByPrimaryKey(HospitalID, DeepLoad);

            if (_hospital == null || _hospital.HospitalID == 0)
            {
                _hospital = new CEHospital993 { IsVerified = true };
            }

            _result.Data = _hospital;
        }
        catch (Exception ex)
        {
            // The exception is recorded in the result rather than propagated, so the method still
            // returns normally. Every web method in this class ends with this same catch.
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Pages and sorts hospitals filtered by name, search text, state, the two integer flags and an
    /// added-date window. The sixth client argument, which OfflineUserDataItem fills with the
    /// current user ID, is fixed at 0 here. The ninth argument is also fixed at 0.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult HospitalGetByForeignKey(string Name, string Search, int StateID, int IsVerified, int IsScenarioAvailable, DateTime? FilterMinDate, DateTime? FilterMaxDate,
        enColHospital993 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            // Null bounds become the sentinel date, and non-null bounds are cut to midnight, so a
            // maximum at 14:30 on a given day becomes 00:00 of that day. ForceFilterDateTime
            // always returns a value, so the .Value reads below cannot throw.
            FilterMinDate = ForceFilterDateTime(FilterMinDate, true);
            FilterMaxDate = ForceFilterDateTime(FilterMaxDate, true);

            // Collection results are wrapped in CServiceDataEnumerable before going into Data.
            // Single-entity results elsewhere are assigned to Data directly.
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();
            CEHospital993s _hospitals = CSCHospital993.Instance().GetByForeignKey(
                StateID, Name, Search, IsVerified, IsScenarioAvailable, 0, FilterMinDate.Value, FilterMaxDate.Value, 0, SortColumn, SortAscending, PageSize, PageNum);
            // A null collection is swapped for an empty one, so the client receives an empty list
            // rather than null. The other listing methods repeat this substitution.
            if (_hospitals == null)
            {
                _hospitals = new CEHospital993s();
            }
            _svcData.SetValue(_hospitals);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Lists recent hospitals for the current user, filtered by analysis type and review flag. The
    /// user always comes from AuthUserID, never from the request.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult HospitalGetUserRecent(int AnalysisTypeID, int IsReviewed)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();

            CEHospital993s _hospitals = CSCHospital993.Instance().GetUserRecent(AuthUserID, AnalysisTypeID, IsReviewed);
            if (_hospitals == null)
            {
                _hospitals = new CEHospital993s();
            }
            _svcData.SetValue(_hospitals);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Saves a hospital after a name-uniqueness check whose outcome depends on IsScenarioAddNew. In
    /// the scenario add-new flow, a new hospital is saved unverified. If its name already belongs
    /// to another hospital, that existing record is returned in Data and nothing is saved. In any
    /// other flow, the same clash raises a validation error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult HospitalSave(CEHospital993_JSON Hospital, bool DeepSave, bool IsScenarioAddNew)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            // Stays true unless the add-new flow finds the name already taken by another hospital.
            bool _proceedSave = true;

            //auto-check if exists
            if (IsScenarioAddNew && Hospital.HospitalID == 0)
            {
                // Hospitals created from the scenario flow start unverified. Edits and ordinary
                // adds keep whatever IsVerified the client sent.
                Hospital.IsVerified = false;
            }

            // Looks up hospitals by name alone: state 0, no search text, -1 for both integer
            // flags, user 0, the sentinel date for both bounds, and 0 for the last argument. Only
            // matches with a different HospitalID count, so re-saving an existing hospital under
            // its own name passes. A new hospital (ID 0) clashes with any match.
            CEHospital993s _checkHospitalByName = CSCHospital993.Instance().GetByForeignKey(0, Hospital.Name, null, -1, -1, 0, FILTER_DATE_NOT_AVAILABLE, FILTER_DATE_NOT_AVAILABLE, 0);
            if (_checkHospitalByName != null && _checkHospitalByName.Any(o => o.HospitalID != Hospital.HospitalID))
            {
                if (IsScenarioAddNew)
                {
                    _proceedSave = false;
                    // Returns the first row of the name lookup. The caller gets the existing
                    // hospital in Data instead of a newly saved one.
                    _result.Data = _checkHospitalByName.First();
                }
                else
                {
                    throw new CRequestValidationEx("The hospital name already exists. Unique name is required.");
                }
            }

            if (_proceedSave)
            {
                // DateAdded is stamped only for new records (ID 0), while DateModified is stamped
                // on every save. Both values come from the server clock, not from the client.
                if (Hospital.HospitalID == 0)
                {
                    Hospital.DateAdded = DateTime.Now;
                }

                Hospital.DateModified = DateTime.Now;

                // The JSON object is cast to the entity type for the save. The entity returned by
                // the client becomes Data.
                _result.Data = CSCHospital993.Instance().Save(CAppManager.AppSettings, (CEHospital993)Hospital, "save", DeepSave);
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Open only to admin and super-admin roles. Builds delete-validation results for the given
    /// hospitals under the code "hosp" and returns them. No record is deleted here; deletions go
    /// through EntityProcessDeleteRequest.
    /// </summary>
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.ADMIN, (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.SUPER_ADMIN })]
    [WebMethod(EnableSession = true)]
    public CServiceResult HospitalDeleteRequest(CWebMethodRequest methodRequest, CEHospital993_JSON[] List)
    {
        // This overload receives the request object and this method's reflection info, unlike the
        // parameterless call used by the unrestricted methods.
        CServiceResult _result = GetServiceResult(methodRequest, MethodBase.GetCurrentMethod());
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CEntityDeleteValidationResults _entityResult = new CEntityDeleteValidationResults(List, "hosp");

            _result.Data = _entityResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Loads hospitals from a fixed workbook under the project file path and saves those whose
    /// names are not already stored. Data comes from the "Data" sheet, whose four required columns
    /// are located by header text in row 0. Each row's state abbreviation is mapped to a stored
    /// state, and the hospital is built as verified. Rows are saved only after the whole sheet has
    /// been parsed, so a bad header or an unknown state aborts the import before anything is saved.
    /// </summary>
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.SUPER_ADMIN })]
    [WebMethod(EnableSession = true)]
    private CServiceResult HospitalImport(CWebMethodRequest methodRequest)
    {
        CServiceResult _result = GetServiceResult(methodRequest, MethodBase.GetCurrentMethod());
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            // All states and all hospitals are loaded up front. The states feed the abbreviation
            // map, and the hospitals feed the duplicate-name filter at the end.
            CEState993s _states = CSCState993.Instance().GetAll();
            CEHospital993s _hospitals = CSCHospital993.Instance().GetAll();
            CEHospital993s _importedHospitals = new CEHospital993s();

            CExcel _excel = new CExcel(CAppManager.ProjectFilePathBase + "AHA Summary Garbevel - Rev1.xlsx");
            SpreadsheetGear.IWorksheet _worksheet = _excel.Workbook.Worksheets["Data"];
            // The SpreadsheetGear range starts at row 0, column 0, and extends across the sheet's
            // used column count. Its cells are scanned below as the header row.
            SpreadsheetGear.IRange _rows = _worksheet.Cells[0, 0, 0, _worksheet.UsedRange.ColumnCount];
            Dictionary<string, int> _headers = new Dictionary<string, int>();

            // Each required header starts at -1. The scan replaces that value with the column
            // index whose text matches exactly, using the dictionary's default case-sensitive
            // comparison. If a header appears twice, the later column overwrites the earlier one.
            _headers.Add("AHA ID", -1);
            _headers.Add("Medicare Provider ID", -1);
            _headers.Add("Hospital Name", -1);
            _headers.Add("State (physical)", -1);

            string _key;
            for (int _col = 0; _col < _rows.ColumnCount; _col++)
            {
                _key = CLibraryUtils.ForceString(_rows.Cells[0, _col].Value, "");
                if (_headers.ContainsKey(_key))
                {
                    _headers[_key] = _col;
                }
            }

            // A header still at -1 was never found, so the import stops before reading any data
            // rows.
            if (_headers.Any(o => o.Value < 0))
            {
                throw new InvalidOperationException("Import file has malformed headers");
            }

            // Maps upper-cased state short names to states. Dictionary.Add throws if two states
            // share a short name after upper-casing, and that exception ends the import as an
            // error result.
            Dictionary<string, CEState993> _xrefState = new Dictionary<string, CEState993>();
            foreach (CEState993 state in _states)
            {
                _xrefState.Add(state.ShortName.ToUpper(), state);
            }

            // Data starts at row index 1 because row 0 holds the headers. The loop stops before
            // the used row count.
            for (int _row = 1; _row < _worksheet.UsedRange.RowCount; _row++)
            {
                CEHospital993 _hospital = new CEHospital993();
                _hospital.Name = CLibraryUtils.ForceString(_worksheet.Cells[_row, _headers["Hospital Name"]].Value);
                _hospital.AssociationID = CLibraryUtils.ForceString(_worksheet.Cells[_row, _headers["AHA ID"]].Value);
                _hospital.ProviderID = CLibraryUtils.ForceString(_worksheet.Cells[_row, _headers["Medicare Provider ID"]].Value);
                _hospital.IsVerified = true;

                // The state cell is trimmed and upper-cased to match the keys of _xrefState, so "
                // ny " looks up "NY".
                string _stateName = CLibraryUtils.ForceString(_worksheet.Cells[_row, _headers["State (physical)"]].Value).Trim().ToUpper();
                if (_stateName == "DC")
                {
                    _stateName = "WA";
                }

                if (!_xrefState.ContainsKey(_stateName))
                {
                    // The message reports the row 1-based. Loop index 4, which is the fifth sheet
                    // row, is reported as ROW 5.
                    throw new InvalidOperationException(string.Format("ROW {0} - Hospital state not available: {1}", _row + 1, _stateName));
                }

                _hospital.StateID = _xrefState[_stateName].StateID;
                _importedHospitals.Add(_hospital);
            }

            // Drops every parsed row whose name equals a stored hospital's name, ignoring case.
            // Running the import again therefore does not re-save hospitals that already exist.
            _importedHospitals.RemoveAll(o => _hospitals.Any(h => h.Name.Equals(o.Name, StringComparison.InvariantCultureIgnoreCase)));

            // Each hospital is saved in its own call, tagged "import". If a save fails part-way,
            // the earlier rows stay saved and the exception goes to the catch.
            foreach (CEHospital993 hospital in _importedHospitals)
            {
                CSCHospital993.Instance().Save(CAppManager.AppSettings, hospital, "import");
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Returns the hospital's workflow summary average exactly as CSCProject993 computes it. There
    /// is no substitute value for a null answer.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetScenarioWorkflowSummaryAverage(int HospitalID)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            _result.Data = CSCProject993.Instance().GetScenarioWorkflowSummaryAverage(HospitalID);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region ProductEntity

    /// <summary>
    /// Same not-found handling as hospitals: a null result or a ProductID of 0 becomes a new
    /// product with IsVerified set.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductGetByPrimaryKey(int ProductID, bool DeepLoad)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CEProduct993 _product = CSCProduct993.Instance().GetByPrimaryKey(ProductID, DeepLoad);
            if (_product == null || _product.ProductID == 0)
            {
                _product = new CEProduct993 { IsVerified = true };
            }

            _result.Data = _product;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Pages and sorts products by name, search text and the verification flag. A null answer
    /// becomes an empty collection.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductGetByForeignKey(string Name, string Search, int IsVerified, enColProduct993 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();

            CEProduct993s _products = null;
            _products = CSCProduct993.Instance().GetByForeignKey(Name, Search, IsVerified,
                SortColumn, SortAscending, PageSize, PageNum);
            if (_products == null)
            {
                _products = new CEProduct993s();
            }

            _svcData.SetValue(_products);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Saves a product after checking that no other product has the same name. Unlike HospitalSave,
    /// a name clash always throws. No DateAdded is stamped here.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductSave(CEProduct993_JSON Product, bool DeepSave)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            //auto-check if exists
            CEProduct993s _checkProductByName = CSCProduct993.Instance().GetByForeignKey(Product.Name, null, -1);
            // The lookup above passes only the name, no search text, and -1 for the flag. Any
            // match whose ProductID differs from the one being saved is a clash, so a new product
            // with ID 0 clashes with any match at all.
            if (_checkProductByName != null && _checkProductByName.Any(o => o.ProductID != Product.ProductID))
            {
                throw new CRequestValidationEx("The product name already exists. Unique name is required.");
            }

            // DateModified is the only field the server sets before the save.
            Product.DateModified = DateTime.Now;

            CEProduct993 _product = CSCProduct993.Instance().Save(CAppManager.AppSettings, (CEProduct993)Product, "save", DeepSave);
            
            _result.Data = _product;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Admin counterpart of HospitalDeleteRequest for products, using the code "prod". It returns
    /// validation results and deletes nothing.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.ADMIN, (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.SUPER_ADMIN })]
    public CServiceResult ProductDeleteRequest(CWebMethodRequest methodRequest, CEProduct993_JSON[] List)
    {
        CServiceResult _result = GetServiceResult(methodRequest, MethodBase.GetCurrentMethod());
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CEntityDeleteValidationResults _entityResult = new CEntityDeleteValidationResults(List, "prod");

            _result.Data = _entityResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region VendorEntity

    /// <summary>
    /// A null result or a VendorID of 0 is replaced by a new vendor with IsVerified set.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult VendorGetByPrimaryKey(int VendorID, bool DeepLoad)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CEVendor993 _vendor = CSCVendor993.Instance().GetByPrimaryKey(VendorID, DeepLoad);
            if (_vendor == null || _vendor.VendorID == 0)
            {
                _vendor = new CEVendor993 { IsVerified = true };
            }

            _result.Data = _vendor;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Pages and sorts vendors by name, search text and the verification flag. Null becomes an
    /// empty collection.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult VendorGetByForeignKey(string Name, string Search, int IsVerified, enColVendor993 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();

            CEVendor993s _vendors = CSCVendor993.Instance().GetByForeignKey(Name, Search, IsVerified,
                    SortColumn, SortAscending, PageSize, PageNum);
            if (_vendors == null)
            {
                _vendors = new CEVendor993s();
            }

            _svcData.SetValue(_vendors);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Vendor names must be unique. The save is rejected if the name lookup, with no search text
    /// and flag -1, returns any vendor whose VendorID differs from this one. Only DateModified is
    /// stamped before the save.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult VendorSave(CEVendor993_JSON Vendor, bool DeepSave)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            //auto-check if exists
            CEVendor993s _checkVendorByName = CSCVendor993.Instance().GetByForeignKey(Vendor.Name, null, -1);
            if (_checkVendorByName != null && _checkVendorByName.Any(o => o.VendorID != Vendor.VendorID))
            {
                throw new CRequestValidationEx("The vendor name already exists. Unique name is required.");
            }

            Vendor.DateModified = DateTime.Now;

            CEVendor993 _vendor = CSCVendor993.Instance().Save(CAppManager.AppSettings, (CEVendor993)Vendor, "save", DeepSave);
            
            _result.Data = _vendor;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Returns delete-validation results for vendors under the code "vendor". Nothing is deleted
    /// here.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.ADMIN, (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.SUPER_ADMIN })]
    public CServiceResult VendorDeleteRequest(CWebMethodRequest methodRequest, CEVendor993_JSON[] List)
    {
        CServiceResult _result = GetServiceResult(methodRequest, MethodBase.GetCurrentMethod());
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CEntityDeleteValidationResults _entityResult = new CEntityDeleteValidationResults(List, "vendor");

            _result.Data = _entityResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region DepartmentEntity

    /// <summary>
    /// A null result or a DepartmentID of 0 becomes a new department with IsVerified set.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentGetByPrimaryKey(int DepartmentID, bool DeepLoad)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CEDepartment993 _department = CSCDepartment993.Instance().GetByPrimaryKey(DepartmentID, DeepLoad);
            if (_department == null || _department.DepartmentID == 0)
            {
                _department = new CEDepartment993 { IsVerified = true };
            }

            _result.Data = _department;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Pages and sorts departments by name, search text and the verification flag. The fixed 0
    /// fills the argument that OfflineUserDataItem sets to the current user's ID.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentGetByForeignKey(string Name, string Search, int IsVerified, enColDepartment993 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();

            CEDepartment993s _departments = CSCDepartment993.Instance().GetByForeignKey(Name, Search, IsVerified,
                0, SortColumn, SortAscending, PageSize, PageNum);
            if (_departments == null)
            {
                _departments = new CEDepartment993s();
            }

            _svcData.SetValue(_departments);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Saves a department after a name-uniqueness check. The save is rejected when another
    /// DepartmentID has the same name.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentSave(CEDepartment993_JSON Department, bool DeepSave)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            //auto-check if exists
            CEDepartment993s _checkDepartmentByName = CSCDepartment993.Instance().GetByForeignKey(Department.Name, null, -1, 0);
            // The lookup above used no search text, flag -1 and 0 for the user argument. A match
            // on this same DepartmentID is ignored, so editing a department under its current name
            // passes.
            if (_checkDepartmentByName != null && _checkDepartmentByName.Any(o => o.DepartmentID != Department.DepartmentID))
            {
                throw new CRequestValidationEx("The department name already exists. Unique name is required.");
            }

            Department.DateModified = DateTime.Now;

            CEDepartment993 _department = CSCDepartment993.Instance().Save(CAppManager.AppSettings, (CEDepartment993)Department, "save", DeepSave);

            _result.Data = _department;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Returns delete-validation results for departments under the code "dept". Nothing is deleted
    /// here.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.ADMIN, (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.SUPER_ADMIN })]
    public CServiceResult DepartmentDeleteRequest(CWebMethodRequest methodRequest, CEDepartment993_JSON[] List)
    {
        CServiceResult _result = GetServiceResult(methodRequest, MethodBase.GetCurrentMethod());
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CEntityDeleteValidationResults _entityResult = new CEntityDeleteValidationResults(List, "dept");

            _result.Data = _entityResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region HospitalDepartmentEntity

    /// <summary>
    /// Lists hospital-department links by hospital, department and date window. An IsUserHospital
    /// value of 1 passes the current user's ID to the client; any other value passes 0.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult HospitalDepartmentGetByForeignKey(int HospitalID, int DepartmentID, int IsUserHospital, DateTime? FilterMinDate, DateTime? FilterMaxDate,
        enColHospitalDepartment993 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            FilterMinDate = ForceFilterDateTime(FilterMinDate, true);
            FilterMaxDate = ForceFilterDateTime(FilterMaxDate, true);

            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();
            CEHospitalDepartment993s _hospitalDepartments = null;

            int _userID = 0;
            if (IsUserHospital == 1)
            {
                _userID = AuthUserID;
            }

            _hospitalDepartments = CSCHospitalDepartment993.Instance().GetByForeignKey(HospitalID, DepartmentID, null, _userID, FilterMinDate.Value, FilterMaxDate.Value,
                SortColumn, SortAscending, PageSize, PageNum);
            if (_hospitalDepartments == null)
            {
                _hospitalDepartments = new CEHospitalDepartment993s();
            }

            _svcData.SetValue(_hospitalDepartments);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// In the scenario add-new flow, the link is saved in AddOrEdit mode after a duplicate check.
    /// Other flows skip the check and save with whatever SaveMode the client sent.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult HospitalDepartmentSave(CEHospitalDepartment993_JSON HospitalDepartment, bool DeepSave, bool IsScenarioAddNew)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            if (IsScenarioAddNew)
            {
                HospitalDepartment.SaveMode = enCEEntitySaveMode993.AddOrEdit;

                //handle add new reference
                //more verification if the department was added already
                CEHospitalDepartment993 _checkHospitalDepartment = null;
                // When both IDs are known, the link is loaded by its hospital and department key
                // without a deep load.
                if (HospitalDepartment.HospitalID != 0 && HospitalDepartment.DepartmentID != 0)
                {
                    _checkHospitalDepartment = CSCHospitalDepartment993.Instance().GetByPrimaryKey(HospitalDepartment.HospitalID, HospitalDepartment.DepartmentID, false);
                }
                else if (HospitalDepartment.HospitalID != 0 && HospitalDepartment.DepartmentID == 0 && CLibraryUtils.ForceString(HospitalDepartment.DepartmentIDName) != "")
                {
                    // When the department is given only by name, the hospital's links are searched
                    // for that name with page size 1 and page 1. A link counts only if exactly one
                    // row comes back.
                    CEHospitalDepartment993s _checkHospitalDepartments = CSCHospitalDepartment993.Instance().GetByForeignKey(HospitalDepartment.HospitalID,
                        0, HospitalDepartment.DepartmentIDName, 0,
                        FILTER_DATE_NOT_AVAILABLE, FILTER_DATE_NOT_AVAILABLE, 0, true,
                        1, 1);
                    if (_checkHospitalDepartments != null && _checkHospitalDepartments.Count == 1)
                    {
                        _checkHospitalDepartment = _checkHospitalDepartments.First();
                    }
                }

                // A link found on the same hospital is treated as a duplicate only when
                // TransactionID forces to 0. A non-zero TransactionID lets the save go ahead.
                if (_checkHospitalDepartment != null && _checkHospitalDepartment.HospitalID == HospitalDepartment.HospitalID
                    && CLibraryUtils.ForceInt(HospitalDepartment.TransactionID) == 0)
                {
                    // Each text part is HTML-encoded separately, so only the literal bold tags
                    // around Cancel remain markup. IsMessageHTML marks the message as HTML.
                    CRequestValidationEx _ex = new CRequestValidationEx(CUtils.HtmlEncode("This department already exists in this hospital. Please select another department or click ") + "<b>"
                        + CUtils.HtmlEncode("Cancel") + "</b>" + CUtils.HtmlEncode("."));
                    _ex.IsMessageHTML = true;

                    throw _ex;
                }
            }

            // The save is reached when the scenario add-new flow finds no duplicate, or whenever
            // IsScenarioAddNew is false.
            CEHospitalDepartment993 _hospitalDepartment = CSCHospitalDepartment993.Instance().Save(CAppManager.AppSettings, (CEHospitalDepartment993)HospitalDepartment, "save", DeepSave);

            _result.Data = _hospitalDepartment;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region StateEntity

    /// <summary>
    /// Pages and sorts all states. There are no filters besides the sort and paging arguments.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult StateGetByForeignKey(enColState993 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();

            CEState993s _states = null;
            _states = CSCState993.Instance().GetByForeignKey(
                SortColumn, SortAscending, PageSize, PageNum);
            if (_states == null)
            {
                _states = new CEState993s();
            }

            _svcData.SetValue(_states);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }


        return _result;
    }

    #endregion

    #region ScenarioEntity

    /// <summary>
    /// A missing scenario becomes a new one with UserID set to the current user and BaseTemplateID
    /// set to 1.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioGetByPrimaryKey(int ScenarioID, bool DeepLoad)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CEScenario993 _scenario = CSCScenario993.Instance().GetByPrimaryKey(ScenarioID, DeepLoad);
            if (_scenario == null || _scenario.ScenarioID == 0)
            {
                _scenario = new CEScenario993 { UserID = AuthUserID, BaseTemplateID = 1 };
            }

            _result.Data = _scenario;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Filters scenarios by analysis type, hospital, department, user, model scenario, name, date
    /// window, review flag and model-scenario flag. Here the user ID comes from the request, not
    /// from AuthUserID. The null and the two 0 arguments are fixed and not exposed to the caller.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioGetByForeignKey(int AnalysisTypeID, int HospitalID, int DepartmentID, int UserID, int? ModelScenarioID,
            string Name, DateTime? FilterMinDate, DateTime? FilterMaxDate, int IsReviewed, int HasModelScenarioID,
            enColScenario993 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            FilterMinDate = ForceFilterDateTime(FilterMinDate, true);
            FilterMaxDate = ForceFilterDateTime(FilterMaxDate, true);

            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();

            CEScenario993s _scenarios = null;
            _scenarios = CSCScenario993.Instance().GetByForeignKey(
                AnalysisTypeID, HospitalID, DepartmentID, UserID, ModelScenarioID, Name,
                FilterMinDate.Value, FilterMaxDate.Value, IsReviewed, null, HasModelScenarioID, 0, 0, SortColumn, SortAscending, PageSize, PageNum);
            if (_scenarios == null)
            {
                _scenarios = new CEScenario993s();
            }

            _svcData.SetValue(_scenarios);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Stamps dates, validates scenarios of analysis type 1, and saves.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioSave(CEScenario993_JSON Scenario, bool DeepSave)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            // Only new scenarios (ID 0) get the server's DateAdded. Existing scenarios keep the
            // value the client sent.
            if (Scenario.ScenarioID == 0)
            {
                Scenario.DateAdded = DateTime.Now;
            }
            Scenario.DateModified = DateTime.Now;

            // Only analysis type 1 gets the name, template and mode checks and the workflow
            // initialisation. Other types are saved as sent.
            if (Scenario.AnalysisTypeID == 1)
            {
                // The duplicate window is the calendar day of DateAdded. For a scenario added at
                // 10:15, _dtStart is midnight and _dtEnd is 23:59:59 of the same day.
                DateTime _dtStart = Scenario.DateAdded.Date;
                DateTime _dtEnd = _dtStart.AddDays(1).AddSeconds(-1);

                // A clash is another scenario of the same analysis type, hospital, department and
                // name added within that day. The user, model and trailing arguments are fixed at
                // 0, null or -1.
                CEScenario993s _checkScenarioByName = CSCScenario993.Instance().GetByForeignKey(Scenario.AnalysisTypeID, Scenario.HospitalID, Scenario.DepartmentID, 0, 0, Scenario.Name,
                    _dtStart, _dtEnd, -1, null, -1, 0, 0);
                if (_checkScenarioByName != null && _checkScenarioByName.Any(o => o.ScenarioID != Scenario.ScenarioID))
                {
                    throw new CRequestValidationEx("The scenario name already exists. Please specify a different scenario name.");
                }

                // A scenario with BaseScenarioID 0 is treated as a root analysis. It needs a
                // non-zero BaseTemplateID that exists in ProjectHandler.WorkflowTemplates. The Any
                // lookup runs only when _baseTemplateID is non-zero, because || stops at its first
                // true operand.
                int _baseTemplateID = CLibraryUtils.ForceInt(Scenario.BaseTemplateID);
                bool _isRootAnalysis = CLibraryUtils.ForceInt(Scenario.BaseScenarioID) == 0;
                if (_isRootAnalysis && (_baseTemplateID == 0 || !ProjectHandler.WorkflowTemplates.Any(o => o.TemplateID == Scenario.BaseTemplateID.Value)))
                {
                    throw new CRequestValidationEx("The base template ID for this analysis type is required.");
                }

                // A WorkflowMode whose ID is 0 counts as missing.
                if (Scenario.WorkflowMode == null || Scenario.WorkflowMode.WorkflowModeID == 0)
                {
                    throw new CRequestValidationEx("The mode for the analysis is required.");
                }

                // Runs only after all checks pass and before the save, so whatever it sets on the
                // scenario is included in what is stored.
                ProjectHandler.WorkflowScenarioInit(Scenario);
            }

            CEScenario993 _scenario = CSCScenario993.Instance().Save(CAppManager.AppSettings, (CEScenario993)Scenario, "save", DeepSave);

            _result.Data = _scenario;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Deletes scenarios, but only if none of them belongs to another user.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioDelete(CEScenario993_JSON[] Scenarios)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            // A null array is treated as empty. The Delete call still runs, on an empty
            // collection.
            if (Scenarios == null)
            {
                Scenarios = new CEScenario993_JSON[0];
            }

            int _currentUser = AuthUserID;
            // Each scenario is reloaded by key, and any stored one whose UserID differs from the
            // current user's rejects the whole request before anything is deleted. Any stops at
            // the first foreign scenario. IDs that load as null pass the check.
            if (Scenarios.Any(o =>
            {
                CEScenario993 _storedScenario = CSCScenario993.Instance().GetByPrimaryKey(o.ScenarioID);
                return _storedScenario != null && _storedScenario.UserID != _currentUser;
            }))
            {
                throw new CRequestValidationEx("You are not authorized to delete one or more analysis.");
            }

            CEScenario993s eScenarios = new CEScenario993s();
            // The JSON items are added straight to the entity collection, and all deletions go to
            // the client in one call.
            eScenarios.AddRange(Scenarios);
            CSCScenario993.Instance().Delete(CAppManager.AppSettings, eScenarios);

            // Data is set to true on success.
            _result.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region ScenarioStepEntity

    /// <summary>
    /// Saves one workflow step and then notifies the owning scenario.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioWorkflowStepSave(CEScenarioWorkflowStep993_JSON ScenarioStep, bool DeepSave)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            // Client-sent participants are converted to the entity array and the JSON copy is
            // cleared before the save. A null or empty JSON list leaves StepParticipants as it
            // came.
            if (ScenarioStep.StepParticipantsJSON != null && ScenarioStep.StepParticipantsJSON.Any())
            {
                ScenarioStep.StepParticipants = (CEScenarioWorkflowStepParticipant993[])ScenarioStep.StepParticipantsJSON;
                ScenarioStep.StepParticipantsJSON = null;
            }

            CEScenarioWorkflowStep993 _step = CSCScenarioWorkflowStep993.Instance().Save(CAppManager.AppSettings, (CEScenarioWorkflowStep993)ScenarioStep, "save", DeepSave);
            _result.Data = _step;

            // Notification uses the saved step. ScenarioEntityOnUpdate catches and logs its own
            // exceptions, so a failed notification never changes the result.
            ScenarioEntityOnUpdate(_result.Data);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Saves a batch of steps whose display order changed, all in one SaveAll call.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioWorkflowStepDisplayOrderSave(CEScenarioWorkflowStep993_JSON[] ScenarioSteps)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            // The steps go to SaveAll as received, tagged "save - display order". Its result feeds
            // the notification. If that result is a step array, each distinct scenario is notified
            // once.
            _result.Data = CSCScenarioWorkflowStep993.Instance().SaveAll(CAppManager.AppSettings, ScenarioSteps, "save - display order");

            ScenarioEntityOnUpdate(_result.Data);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Deletes one workflow step, then notifies.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioWorkflowStepDelete(CEScenarioWorkflowStep993_JSON ScenarioStep)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CSCScenarioWorkflowStep993.Instance().Delete(CAppManager.AppSettings, (CEScenarioWorkflowStep993)ScenarioStep);

            _result.Data = true;

            // Notification uses the incoming JSON step after the delete. An exception from Delete
            // skips it.
            ScenarioEntityOnUpdate(ScenarioStep);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region ScenarioStepParticipantEntity

    /// <summary>
    /// Saves a batch of participants in one call and passes the result to the notification.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioWorkflowStepParticipantSaveAll(CEScenarioWorkflowStepParticipant993_JSON[] ScenarioWorkflowStepParticipants, bool DeepSave)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            _result.Data = CSCScenarioWorkflowStepParticipant993.Instance().SaveAll(CAppManager.AppSettings, (CEScenarioWorkflowStepParticipant993[])ScenarioWorkflowStepParticipants, "save", DeepSave);

            ScenarioEntityOnUpdate(_result.Data);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Deletes one participant.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ScenarioWorkflowStepParticipantDelete(CEScenarioWorkflowStepParticipant993_JSON ScenarioWorkflowStepParticipant)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            // The notification is sent before the delete, so it goes out even if the delete then
            // fails.
            ScenarioEntityOnUpdate(ScenarioWorkflowStepParticipant);

            CSCScenarioWorkflowStepParticipant993.Instance().Delete(CAppManager.AppSettings, (CEScenarioWorkflowStepParticipant993)ScenarioWorkflowStepParticipant);

            _result.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region UserHospitalEntity

    /// <summary>
    /// Lists the current user's hospitals, optionally narrowed to one HospitalID.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserHospitalGetByForeignKey(int HospitalID,
        enColUserHospital993 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();

            CEUserHospital993s _hospitals = null;
            // Without an authenticated user, no query runs and an empty list is returned.
            if (AuthUserID != 0)
            {
                _hospitals = CSCUserHospital993.Instance().GetByForeignKey(AuthUserID, HospitalID,
                    SortColumn, SortAscending, PageSize, PageNum);
            }
            if (_hospitals == null)
            {
                _hospitals = new CEUserHospital993s();
            }

            _svcData.SetValue(_hospitals);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Replaces the current user's hospital list for offline use.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserHospitalSaveAll(CEUserHospital993[] UserHospitalList)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();
            CEUserHospital993s _userHospitals = new CEUserHospital993s();
            // A null list is treated as empty.
            if (UserHospitalList != null)
            {
                _userHospitals.AddRange(UserHospitalList);
            }

            // When no user is authenticated, nothing is saved and the submitted list is sent back
            // as it was.
            if (AuthUserID != 0)
            {
                // At most 40 hospitals per user: a list of 40 passes, while 41 throws before any
                // save. The HOSPITAL case of OfflineUserDataItem uses the same 40 as its page
                // size.
                if (_userHospitals.Count > 40)
                {
                    throw new CRequestValidationEx(string.Format("Total selected offline hospitals have exceeded the max allowable of {0}.", 40));
                }

                // The saved list returned by the client, keyed by the current user, replaces the
                // submitted list in the response.
                _userHospitals = CSCUserHospital993.Instance().SaveAll(CAppManager.AppSettings, _userHospitals, AuthUserID, "save");
            }

            _svcData.SetValue(_userHospitals);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Returns the user-hospital modification key as a string for an authenticated user.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserModificationKey()
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            // Instead of returning the error result, this method requests another result with
            // false and carries on. The AuthUserID check below still decides whether any data is
            // produced.
            _result = GetServiceResult(false);
        }

        try
        {
            // Data is the forced string for an authenticated user and null otherwise.
            _result.Data = AuthUserID != 0 ? CLibraryUtils.ForceString(CSCProject993.Instance().GetUserHospitalModificationKey()) : null;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region WorkflowMapRenderConfigurationEntity

    /// <summary>
    /// Open to super-admins only. Saves a map render configuration and clears the cache entry for
    /// these configurations.
    /// </summary>
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.SUPER_ADMIN })]
    [WebMethod(EnableSession = true)]
    public CServiceResult WorkflowMapRenderConfigurationSave(CWebMethodRequest methodRequest, CEWorkflowMapRenderConfiguration993 mapRenderConfiguration, bool deepSave)
    {
        CServiceResult _result = GetServiceResult(methodRequest, MethodBase.GetCurrentMethod());
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            mapRenderConfiguration = CSCWorkflowMapRenderConfiguration993.Instance().Save(CAppManager.AppSettings, mapRenderConfiguration, "save", deepSave);
            // Runs only after a successful save, because a failed save jumps to the catch and
            // leaves the cache entry in place.
            CCacheManager.ClearCacheByKey("WorkflowMapRenderConfigs");

            _result.Data = mapRenderConfiguration;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Open to super-admins only. Only a null answer is replaced with a new configuration; an
    /// entity with ID 0 is returned as the client gave it.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.SUPER_ADMIN })]
    public CServiceResult WorkflowMapRenderConfigurationGetByPrimaryKey(CWebMethodRequest methodRequest, int renderID, bool deepLoad)
    {
        CServiceResult _result = GetServiceResult(methodRequest, MethodBase.GetCurrentMethod());
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CEWorkflowMapRenderConfiguration993 _e = CSCWorkflowMapRenderConfiguration993.Instance().GetByPrimaryKey(renderID, deepLoad);
            if (_e == null)
            {
                _e = new CEWorkflowMapRenderConfiguration993();
            }

            _result.Data = _e;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Reads the configurations held by ProjectHandler rather than calling a service client. It has
    /// no role restriction.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult WorkflowMapRenderConfigurationAll()
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();

            CEWorkflowMapRenderConfiguration993s _data = ProjectHandler.WorkflowMapRenderConfigurations;
            if (_data == null)
            {
                _data = new CEWorkflowMapRenderConfiguration993s();
            }

            _svcData.SetValue(_data);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region WorkflowTemplateEntity

    /// <summary>
    /// Pages and sorts workflow templates. Null becomes an empty collection.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult WorkflowTemplateGetByForeignKey(enColWorkflowTemplate993 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();

            CEWorkflowTemplate993s _templates = null;
            _templates = CSCWorkflowTemplate993.Instance().GetByForeignKey(
                SortColumn, SortAscending, PageSize, PageNum);
            if (_templates == null)
            {
                _templates = new CEWorkflowTemplate993s();
            }

            _svcData.SetValue(_templates);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region WorkflowTemplateStepEntity

    /// <summary>
    /// Lists steps filtered by template and step ID, with the given sort and paging.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult WorkflowTemplateStepGetByForeignKey(int TemplateID, int StepID, enColWorkflowTemplateStep993 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();

            CEWorkflowTemplateStep993s _steps = null;
            _steps = CSCWorkflowTemplateStep993.Instance().GetByForeignKey(
                TemplateID, StepID, SortColumn, SortAscending, PageSize, PageNum);
            if (_steps == null)
            {
                _steps = new CEWorkflowTemplateStep993s();
            }

            _svcData.SetValue(_steps);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region OfflineDataEntity

    /// <summary>
    /// Returns one offline data set, chosen by TypeID, for the current user.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult OfflineUserDataItem(string TypeID = "hospital")
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            // Same fallback as UserModificationKey: an error result is replaced instead of
            // returned, and the AuthUserID check below decides whether data is produced.
            _result = GetServiceResult(false);
        }

        try
        {
            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();
            // Declared dynamic because each case assigns a different collection type.
            dynamic _eData = null;

            if (AuthUserID != 0)
            {
                // The match is case-sensitive. A TypeID that matches no case leaves _eData null,
                // and that null goes to SetValue.
                switch (TypeID)
                {
                    case "STATE":
                        // States come from ProjectHandler rather than a service client.
                        _eData = ProjectHandler.States;
                        if (_eData == null) _eData = new CEState993s();
                        break;
                    case "HOSPITAL_DEPARTMENT":
                        // All hospital-department links for the current user, with no hospital,
                        // department or name filter, the sentinel dates, and 0 for both page size
                        // and page number.
                        _eData = CSCHospitalDepartment993.Instance().GetByForeignKey(0, 0,
                            null, AuthUserID, FILTER_DATE_NOT_AVAILABLE, FILTER_DATE_NOT_AVAILABLE,
                            0, true, 0, 0);
                        if (_eData == null) _eData = new CEHospitalDepartment993s();
                        break;
                    case "DEPARTMENT":
                        // The current user's departments, sorted by DisplayOrderByImportance with
                        // SortAscending set to true.
                        _eData = CSCDepartment993.Instance().GetByForeignKey(null, null, -1, AuthUserID,
                            enColDepartment993.DisplayOrderByImportance, true, 0, 0);
                        if (_eData == null) _eData = new CEDepartment993s();
                        break;
                    case "HOSPITAL":
                        // Only the first 40 hospitals, sorted by LastActivityDateTime with
                        // SortAscending set to true, matching the 40-hospital cap in
                        // UserHospitalSaveAll.
                        int _pageSize = 0;
                        int _pageNum = 0;
                        _pageSize = 40;
                        _pageNum = 1;
                        _eData = CSCHospital993.Instance().GetByForeignKey(0, null,
                            null, -1, -1, AuthUserID,
                            FILTER_DATE_NOT_AVAILABLE, FILTER_DATE_NOT_AVAILABLE, 0,
                            enColHospital993.LastActivityDateTime, true, _pageSize, _pageNum);
                        if (_eData == null) _eData = new CEHospital993s();
                        break;
                    case "SCENARIO":
                        // Scenarios for the current user with open filters. AuthUserID is passed
                        // twice, in the user position and again in the twelfth argument.
                        _eData = CSCScenario993.Instance().GetByForeignKey(0, 0, 0, AuthUserID, 0,
                            null, FILTER_DATE_NOT_AVAILABLE, FILTER_DATE_NOT_AVAILABLE, -1, null, -1,
                            AuthUserID, 0);
                        if (_eData == null) _eData = new CEScenario993s();
                        break;
                    case "SCENARIO_WORKFLOW_MODE":
                        _eData = CSCScenarioWorkflowMode993.Instance().GetByForeignKey(
                            0, 0, AuthUserID);
                        if (_eData == null) _eData = new CEScenarioWorkflowMode993s();
                        break;
                    case "SCENARIO_WORKFLOW_STEP":
                        _eData = CSCScenarioWorkflowStep993.Instance().GetByForeignKey(
                            0, 0, 0, AuthUserID);
                        if (_eData == null) _eData = new CEScenarioWorkflowStep993s();
                        break;
                    case "SCENARIO_WORKFLOW_STEP_PART":
                        _eData = CSCScenarioWorkflowStepParticipant993.Instance().GetByForeignKey(
                            0, 0, 0, AuthUserID);
                        if (_eData == null) _eData = new CEScenarioWorkflowStepParticipant993s();
                        break;
                    case "SCENARIO_WORKFLOW_STEP_PART_BREAKDOWN":
                        _eData = CSCScenarioWorkflowParticipantBreakdown993.Instance().GetByForeignKey(
                            0, 0, AuthUserID);
                        if (_eData == null) _eData = new CEScenarioWorkflowParticipantBreakdown993s();
                        break;
                    case "SCENARIO_WORKFLOW_SUMMARY":
                        _eData = CSCScenarioWorkflowSummary993.Instance().GetByForeignKey(
                            0, 0, AuthUserID);
                        if (_eData == null) _eData = new CEScenarioWorkflowSummary993s();
                        break;
                    case "SCENARIO_WORKFLOW_SUMMARY_PART_RANK":
                        _eData = CSCScenarioWorkflowSummaryParticipantRank993.Instance().GetByForeignKey(
                            0, 0, 0, AuthUserID);
                        if (_eData == null) _eData = new CEScenarioWorkflowSummaryParticipantRank993s();
                        break;
                    case "MODEL_SCENARIO":
                        // Model scenarios for the current user and the online model's ID, with no
                        // sort column and no paging.
                        _eData = CSCProject993.Instance().ModelScenarioGetByForeignKey(
                            0, AuthUserID, -1, CModuleManager.OnlineModelSettings.GetModelID(), 1,
                            Base.Business.Entities.enColModelScenario.None, true, 0, 0);
                        if (_eData == null) _eData = new Base.Business.Entities.CEModelScenarios();
                        break;
                    case "HOSPITAL_SUMMARY":
                        // The hospital scenario summary list from CSCProject993, with an empty
                        // list in place of null.
                        _eData = CSCProject993.Instance().HospitalScenarioSummaryList();
                        if (_eData == null) _eData = new Project993.Business.Entities.CHospitalScenarioSummary993s();
                        break;
                }
            }

            _svcData.SetValue(_eData);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    /// <summary>
    /// Stores a temporary export option, reads the workflow summaries it selects, and always tries
    /// to remove the option afterwards.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult GetExportWorkflowSummaryList(CEUserExportOption993 exportOption)
    {
        CServiceResult _result = GetServiceResult();
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            // Each call gets a new GUID as its ExportID. The option is owned by the current user
            // and marked unprocessed.
            exportOption.ExportID = System.Guid.NewGuid().ToString();
            exportOption.UserID = AuthUserID;
            exportOption.IsProcessed = false;

            // With no hospital chosen, a workflow analysis, and exactly one selected scenario (not
            // all scenarios), the hospital is taken from that stored scenario. A scenario that
            // cannot be loaded leaves HospitalID as it was.
            if (CLibraryUtils.ForceInt(exportOption.HospitalID, 0) == 0 && exportOption.IsWorkflowAnalysis() &&
                !exportOption.IsAllScenario && exportOption.ExportScenarios != null && exportOption.ExportScenarios.Length == 1)
            {
                CEScenario993 _scenarioToGetHospitalData = CSCScenario993.Instance().GetByPrimaryKey(exportOption.ExportScenarios.First().ScenarioID);
                if (_scenarioToGetHospitalData != null && _scenarioToGetHospitalData.ScenarioID != 0)
                {
                    exportOption.HospitalID = _scenarioToGetHospitalData.HospitalID;
                }
            }

            // The option is deep-saved before the query, and the saved option replaces the local
            // one. The ExportID lookup below and the delete in finally both use that saved copy.
            exportOption = CSCUserExportOption993.Instance().Save(CAppManager.AppSettings, exportOption, "save", true);

            CServiceDataEnumerable _svcData = new CServiceDataEnumerable();
            CEScenarioWorkflowSummary993s _scenarios = new CEScenarioWorkflowSummary993s();

            // All scenarios with a hospital reads the export by hospital. A specific selection
            // reads it by ExportID. All scenarios with no hospital matches neither branch and
            // returns an empty list.
            if (exportOption.IsAllScenario && CLibraryUtils.ForceInt(exportOption.HospitalID, 0) != 0)
            {
                _scenarios = CSCScenarioWorkflowSummary993.Instance().GetExportOverall(exportOption.HospitalID.Value, null);
            }
            else if (!exportOption.IsAllScenario && CLibraryUtils.ForceString(exportOption.ExportID) != "")
            {
                _scenarios = CSCScenarioWorkflowSummary993.Instance().GetExportOverall(0, exportOption.ExportID);
            }

            if (_scenarios == null)
            {
                _scenarios = new CEScenarioWorkflowSummary993s();
            }

            _svcData.SetValue(_scenarios);
            _result.Data = _svcData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }
        finally
        {
            // Runs whether or not the query succeeded, as long as the option exists and has an
            // ExportID. This removes the stored option after each call.
            if (exportOption != null && CLibraryUtils.ForceString(exportOption.ExportID) != "")
            {
                try
                {
                    CSCUserExportOption993.Instance().Delete(CAppManager.AppSettings, exportOption);
                }
                catch (Exception ex)
                {
                    // A failed cleanup is only logged. The result already built, whether data or
                    // an error, is returned unchanged.
                    CUtils.Log(ex);
                }
            }
        }

        return _result;
    }

    #endregion

    #region EntityProcessDeleteRequest

    /// <summary>
    /// Open to admins only. Deletes validated entities of one type named by requestType: hospital,
    /// department, vendor or product.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.ADMIN, (int)CBaseEntity.ENTITY_AUTHENTICATED_ROLE_ID.SUPER_ADMIN })]
    public CServiceResult EntityProcessDeleteRequest(CWebMethodRequest methodRequest, string requestType, CEntityDeleteValidationResult[] List)
    {
        CServiceResult _result = GetServiceResult(methodRequest, MethodBase.GetCurrentMethod());
        if (IsServiceResultError(_result))
        {
            return _result;
        }

        try
        {
            // Data is always true when the method reaches the end without an exception.
            dynamic _data = true;
            IEntityMapping _eMapping;

            // Every item is checked and converted before any delete, so one invalid mapping
            // rejects the whole request with nothing deleted.
            foreach (CEntityDeleteValidationResult item in List)
            {
                if (!item.IsValidMapping())
                {
                    throw new CRequestValidationEx("One or more mapping ID is not specified.");
                }

                // Each item's Data is replaced by the entity that ToEntity builds for the request
                // type.
                item.Data = CEntityDeleteRequest993.ToEntity(requestType, item.Data);
                if (item.Data != null && item.Data is IEntityMapping)
                {
                    _eMapping = (IEntityMapping)item.Data;
                    // Entities that implement IEntityMapping receive the item's MappedID before
                    // the delete.
                    _eMapping.MappedID = item.MappedID;
                }
            }

            // Each branch casts every converted item to the entity type and deletes them in one
            // client call. A conversion to another type makes the cast throw before that call.
            switch (requestType)
            {
                case "hospital":
                    CEHospital993s _hospitals = new CEHospital993s();
                    _hospitals.AddRange(List.Select(o2 => (CEHospital993)o2.Data));
                    CSCHospital993.Instance().Delete(CAppManager.AppSettings, _hospitals);
                    break;
                case "department":
                    CEDepartment993s _departments = new CEDepartment993s();
                    _departments.AddRange(List.Select(o2 => (CEDepartment993)o2.Data));
                    CSCDepartment993.Instance().Delete(CAppManager.AppSettings, _departments);
                    break;
                case "vendor":
                    CEVendor993s _vendors = new CEVendor993s();
                    _vendors.AddRange(List.Select(o2 => (CEVendor993)o2.Data));
                    CSCVendor993.Instance().Delete(CAppManager.AppSettings, _vendors);
                    break;
                case "product":
                    CEProduct993s _products = new CEProduct993s();
                    _products.AddRange(List.Select(o2 => (CEProduct993)o2.Data));
                    CSCProduct993.Instance().Delete(CAppManager.AppSettings, _products);
                    break;
                default:
                    // An unrecognised requestType throws after conversion, so nothing is deleted.
                    throw new InvalidOperationException();
            }

            _result.Data = _data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, _result);
        }

        return _result;
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Turns an optional filter date into a concrete bound. Null becomes FILTER_DATE_NOT_AVAILABLE.
    /// With isDateOnly set, the time part is dropped, so 18:45 on a given day becomes midnight of
    /// that day. Every call in this class passes true.
    /// </summary>
    private DateTime ForceFilterDateTime(DateTime? dt, bool isDateOnly)
    {
        DateTime _dReturn = ws993.FILTER_DATE_NOT_AVAILABLE;
        if (dt.HasValue && dt.HasValue)
        {
            _dReturn = dt.Value;
        }

        if (isDateOnly)
        {
            return _dReturn.Date;
        }

        return _dReturn;
    }

    #endregion

    #region CEntityNotificationPart

    /// <summary>
    /// Sends change notifications to CSCProject993 for workflow entities, based on the runtime type
    /// of item. A null item does nothing. An unsupported type throws inside the try, so, like any
    /// failing notification call, it is only logged and never reaches the caller.
    /// </summary>
    public static void ScenarioEntityOnUpdate(object item)
    {
        try
        {
            if (item != null)
            {
                string _notificationCode = null;
                int _scenarioID = 0;
                int _scenarioEntityID = 0;

                List<int> _scenarioIDs = new List<int>();

                // A single step notifies its scenario with a null notification code and an entity
                // ID of 0.
                if (item is CEScenarioWorkflowStep993)
                {
                    _scenarioID = ((CEScenarioWorkflowStep993)item).ScenarioID;
                }
                else if (item is CEScenarioWorkflowStep993[])
                {
                    // A step array notifies each distinct ScenarioID once, so ten steps from two
                    // scenarios produce two calls. The method then returns and skips the single
                    // call at the end.
                    _scenarioIDs.AddRange(((CEScenarioWorkflowStep993[])item).Select(x => x.ScenarioID));
                    foreach (int scenarioID in _scenarioIDs.Distinct())
                    {
                        CSCProject993.Instance().ScenarioEntityOnUpdate(_notificationCode, scenarioID, _scenarioEntityID);
                    }
                    return;
                }
                else if (item is CEScenarioWorkflowStepParticipant993)
                {
                    // A single participant is identified by its participant ID under the
                    // "scenario_step_part" code, with scenario 0.
                    _notificationCode = "scenario_step_part";
                    _scenarioEntityID = ((CEScenarioWorkflowStepParticipant993)item).ScenarioStepParticipantID;
                }
                else if (item is CEScenarioWorkflowStepParticipant993[])
                {
                    List<int> _stepPartIDs = new List<int>();
                    // A participant array notifies each distinct participant ID once, with
                    // scenario 0, and returns early.
                    _stepPartIDs.AddRange(((CEScenarioWorkflowStepParticipant993[])item).Select(x => x.ScenarioStepParticipantID));
                    foreach (int stepPartID in _stepPartIDs.Distinct())
                    {
                        CSCProject993.Instance().ScenarioEntityOnUpdate("scenario_step_part", 0, stepPartID);
                    }
                    return;
                }
                else if (item is Base.Business.Entities.CEModelScenarioJSON)
                {
                    // A model scenario JSON sends its ScenarioID as the entity ID under the
                    // "model_scenario" code.
                    _notificationCode = "model_scenario";
                    _scenarioEntityID = ((Base.Business.Entities.CEModelScenarioJSON)item).ScenarioID;
                }
                else
                {
                    // Any other type, including a single CEScenarioWorkflowStepParticipant993_JSON
                    // that does not match the checks above, reaches this throw and is logged.
                    throw new InvalidOperationException();
                }

                CSCProject993.Instance().ScenarioEntityOnUpdate(_notificationCode, _scenarioID, _scenarioEntityID);
            }
        }
        catch (Exception ex)
        {
            // Failures are logged and swallowed, so notifications never change the caller's
            // result.
            CUtils.Log(ex);
        }
    }

    #endregion
}
