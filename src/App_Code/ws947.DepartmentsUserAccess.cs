/*
 * Session-enabled web methods that read, save and delete departments, a user's department, a
 * user's countries, a user's country access and global access, plus account statuses and user
 * details. Most methods have the same shape: GetServiceResult builds the result,
 * IsServiceResultError can end the call early, a service-client singleton does the work inside a
 * try, and the entity or a CServiceDataEnumerable wrapper goes into srvResult.Data. Exceptions are
 * caught and passed to ConfigureExceptionResult, so faults come back inside the CServiceResult.
 * Several save methods first read existing rows, either to enforce a unique department name or to
 * update a user's row in place.
 */
#region Using Directives

using System;
using System.Web.Services;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using System.Web.Script.Services;
using Base.Business.Entities;
using Base.Service.Client;
using WebApplication;
using Base.Utils.Common;
using Base.Utils.Common.Caching;
using Project947.Business.Entities;
using Project947.Service.Client;
using DymaxiumWeb = Welravia.Web.Utils;
using System.Linq;
using System.Data;
using System.Drawing.Imaging;
using Newtonsoft.Json;
using System.DirectoryServices.AccountManagement;
using System.Net.Mail;
using System.Security.Cryptography;
using Welravia.Library;
using Module = Base.Business.Entities.Module;
using Utils = Welravia.Web.Utils;
using Base.Old.Business.Entities;
using Base;
using System.IO.Compression;
using Welravia.Web.Utils.Security;
using System.Drawing.Drawing2D;
using Svg;
using Project906.Business.Entities;
using SCProject906 = Project906.Service.Client.CSCProject906;
using CEProject906 = Project906.Business.Entities.CEProject906;
using CEProject906s = Project906.Business.Entities.CEProject906s;
using enCol906 = Project906.Business.Entities.enCol906;
using EnBaseStructureObjectType = Project918.Business.Entities.EnBaseStructureObjectType;
using CEBaseStructure918 = Project918.Business.Entities.CEBaseStructure918;
using SCBaseStructure918 = Project918.Service.Client.CSCBaseStructure918;
using SCProject893 = Project893.Service.Client.CSCProject893;
using CEProject893 = Project893.Business.Entities.CEProject893;
using CEProject874 = Project874.Business.Entities.CEProject874;
using CEProject873 = Project873.Business.Entities.CEProject873;
using CEProject868 = Project868.Business.Entities.CEProject868;
using SCProject927 = Project927.Service.Client.CSCProject927;
using CEProject927 = Project927.Business.Entities.CEProject927;
using SCPlatform = Base.Service.Client.CSCPlatform;
using CEPlatform = Base.Business.Entities.CEPlatform;
using CEPlatforms = Base.Business.Entities.CEPlatforms;
using enColPlatform = Base.Business.Entities.enColPlatform;
using CEPlatformRole = Base.Business.Entities.CEPlatformRole;
using SCPlatformRole = Base.Service.Client.CSCPlatformRole;
using CEUserRegistration947 = Project947.Business.Entities.CEUserRegistration947;
using CEUserRegistration947s = Project947.Business.Entities.CEUserRegistration947s;
using enColUserRegistration947 = Project947.Business.Entities.enColUserRegistration947;
using SCUserRegistration947 = Project947.Service.Client.CSCUserRegistration947;
using CEUserRegistrationPlatformRole947 = Project947.Business.Entities.CEUserRegistrationPlatformRole947;
using CEUserRegistrationPlatformRole947s = Project947.Business.Entities.CEUserRegistrationPlatformRole947s;
using enColUserRegistrationPlatformRole947 = Project947.Business.Entities.enColUserRegistrationPlatformRole947;
using SCUserRegistrationPlatformRole947 = Project947.Service.Client.CSCUserRegistrationPlatformRole947;
using SCNotification947 = Project947.Service.Client.CSCNotification947;
using enColStakeholderType947 = Project947.Business.Entities.enColStakeholderType947;
using enColCountry947 = Project947.Business.Entities.enColCountry947;
using enColAccountStatus947 = Project947.Business.Entities.enColAccountStatus947;
using enColSubmissionStatus947 = Project947.Business.Entities.enColSubmissionStatus947;
using CEDepartment947 = Project947.Business.Entities.CEDepartment947;
using CEDepartment947s = Project947.Business.Entities.CEDepartment947s;
using enColDepartment947 = Project947.Business.Entities.enColDepartment947;
using SCDepartment947 = Project947.Service.Client.CSCDepartment947;
using CEUserDepartment947 = Project947.Business.Entities.CEUserDepartment947;
using CEUserDepartment947s = Project947.Business.Entities.CEUserDepartment947s;
using enColUserDepartment947 = Project947.Business.Entities.enColUserDepartment947;
using SCUserDepartment947 = Project947.Service.Client.CSCUserDepartment947;
using CEUserCountry947 = Project947.Business.Entities.CEUserCountry947;
using CEUserCountry947s = Project947.Business.Entities.CEUserCountry947s;
using enColUserCountry947 = Project947.Business.Entities.enColUserCountry947;
using SCUserCountry947 = Project947.Service.Client.CSCUserCountry947;
using CERegionCountry947 = Project947.Business.Entities.CERegionCountry947;
using CERegionCountry947s = Project947.Business.Entities.CERegionCountry947s;
using enColRegionCountry947 = Project947.Business.Entities.enColRegionCountry947;
using SCRegionCountry947 = Project947.Service.Client.CSCRegionCountry947;
using CEUserCountryAccess947 = Project947.Business.Entities.CEUserCountryAccess947;
using CEUserCountryAccess947s = Project947.Business.Entities.CEUserCountryAccess947s;
using enColUserCountryAccess947 = Project947.Business.Entities.enColUserCountryAccess947;
using SCUserCountryAccess947 = Project947.Service.Client.CSCUserCountryAccess947;
using CEUserGlobalAccess947 = Project947.Business.Entities.CEUserGlobalAccess947;
using CEUserGlobalAccess947s = Project947.Business.Entities.CEUserGlobalAccess947s;
using enColUserGlobalAccess947 = Project947.Business.Entities.enColUserGlobalAccess947;
using SCUserGlobalAccess947 = Project947.Service.Client.CSCUserGlobalAccess947;
using Base.Structure.Business.Entities;
using Project947.Utils.Mssql;
using Newtonsoft.Json.Linq;
using SCProductionProcess953 = Project953.Service.Client.CSCProductionProcess953;
using BHWebManager = System.Web.HttpContext;
using System.Web.Security;
using Project984.Data.DataAccess;
using SCProject984 = Project984.Service.Client.CSCProject984;
using CEProject984 = Project984.Business.Entities.CEProject984;

using App.DynamicForm.ProjectExtension947;
using Welravia.Web.Utils;
#endregion

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public partial class ws947 : CBaseWebService
{
    /// <summary>
    /// Casts the application-wide handler to the project-specific type, so any access throws
    /// InvalidCastException if CAppManager holds a handler of another type.
    /// </summary>
    public Project947.CProjectHandler947 ProjectHandler
    {
        get { return (Project947.CProjectHandler947)CAppManager.ProjectHandler; }
    }

    /// <summary>
    /// Goes through ProjectHandler, so it depends on the same cast, and the handler's UserManager
    /// must itself be a CUserHandler947.
    /// </summary>
    public Project947.CUserHandler947 UserManager
    {
        get { return (Project947.CUserHandler947)ProjectHandler.UserManager; }
    }

    /// <summary>
    /// Backing field for ProjectController; it stays null until the getter first runs and is then
    /// reused for the life of this service instance.
    /// </summary>
    private Project947.CProjectController947 m_projectController = null;
    public Project947.CProjectController947 ProjectController
    {
        get
        {
            // Lazy load: the first read asks the handler for the "Project" controller, and later
            // reads return the cached object without calling the handler again.
            if (m_projectController == null)
            {
                m_projectController = ProjectHandler.GetController<Project947.CProjectController947>("Project", false);
            }

            return m_projectController;
        }
    }

    #region 62 - Account Status
    /// <summary>
    /// Returns one page of account statuses, sorted by the given column and direction; the paging
    /// values go straight to the service client.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult AccountStatusGetByForeignKey(enColAccountStatus947 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        // GetServiceResult supplies the result object that every later step fills in, including
        // any error set up before the work starts.
        CServiceResult srvResult = GetServiceResult();
        // If the result already carries an error, it goes back untouched and no service client is
        // called.
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEAccountStatus947s accountStatuses = CSCAccountStatus947.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);
            // A null list from the client becomes an empty list, so callers get an empty
            // enumeration instead of null data.
            if (accountStatuses == null)
            {
                accountStatuses = new CEAccountStatus947s();
            }
            data.SetValue(accountStatuses);
            srvResult.Data = data;
        }
        catch (Exception ex)
        {
            // Any failure is written into srvResult instead of escaping as a SOAP fault, and the
            // method still returns normally.
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 64 - Department
    /// <summary>
    /// Returns one page of departments, using one of two sorting paths chosen by SortColumn.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentGetByForeignKey(enColDepartment947 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEDepartment947s departments = new CEDepartment947s();
            // Sorting by the Department column is done here in memory by DisplayOrder, not by the
            // service client, so the list follows the order that DepartmentSetDisplayOrder
            // maintains.
            bool fixSortDepartment = SortColumn == enColDepartment947.Department;
            if (fixSortDepartment)
            {
                // This path loads every department unfiltered, because sorting and paging happen
                // after the fetch.
                CEDepartment947s originalDepartments = SCDepartment947.Instance().GetByForeignKey();
                if (originalDepartments == null)
                {
                    originalDepartments = new CEDepartment947s();
                }
                // The helper takes its target list by ref as IEntityList, so the departments
                // collection is passed in through that interface variable.
                IEntityList departmentsList = departments;
                // The helper gets PageNum before PageSize, the reverse of the order the
                // service-client call below uses; keep this order when editing either call.
                CUtils.SetSortedEntityList<CEDepartment947>(CUtils.GetProperty<CEDepartment947>(o => o.DisplayOrder), originalDepartments, SortAscending, PageNum, PageSize, ref departmentsList);
            }
            else
            {
                // For any other column, the service client sorts and pages; null is passed as the
                // first filter argument.
                departments = SCDepartment947.Instance().GetByForeignKey(null, SortColumn, SortAscending, PageSize, PageNum);
            }

            // Covers the service-client path, which can return null; the in-memory path starts
            // from an empty list.
            if (departments == null)
            {
                departments = new CEDepartment947s();
            }
            data.SetValue(departments);
            srvResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 65 - Department
    /// <summary>
    /// Loads one department by key, with DeepLoad passed through to decide how much related data
    /// comes back.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentGetByPrimaryKey(int DepartmentID, bool DeepLoad)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            CEDepartment947 department = SCDepartment947.Instance().GetByPrimaryKey(DepartmentID, DeepLoad);
            // When nothing matches, a blank CEDepartment947 is returned instead of null, so
            // clients must treat a default ID as "not found".
            if (department == null)
            {
                department = new CEDepartment947();
            }

            srvResult.Data = department;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 66 - Department
    /// <summary>
    /// Saves a department after checking that its name is unique.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentSave(CEDepartment947_JSON Department, bool DeepSave)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            //Fetch departments with the same name
            var departments = SCDepartment947.Instance().GetByForeignKey(Department.Name);
            //Fail validation if another department already uses this name
            if (departments != null && departments.Where(o => o.DepartmentID != Department.DepartmentID).Any())
            {
                // This validation exception is caught below and turned into an error result, so
                // nothing is saved.
                throw new CRequestValidationEx("The specified name already exists. The department name must be unique.");
            }
            // The save result, not the incoming JSON object, is returned to the client.
            srvResult.Data = SCDepartment947.Instance().Save(CAppManager.AppSettings, Department, "save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 67 - Department
    /// <summary>
    /// Deletes the departments whose IDs are given, in a single batch call.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentDelete(List<int> DepartmentIDs)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            // All departments are loaded, and the requested ones are picked from this list, so IDs
            // with no matching department are skipped.
            CEDepartment947s departments = SCDepartment947.Instance().GetAll();
            CEDepartment947s departmentsDel = new CEDepartment947s();

            //delete duplicates
            if (DepartmentIDs == null) DepartmentIDs = new List<int>();
            // Duplicate IDs are removed so each department goes into the batch once. Example: [3,
            // 3, 5] becomes [3, 5]. A null list was first turned into an empty one, giving an
            // empty batch.
            DepartmentIDs = DepartmentIDs.Distinct().ToList();
            // Nested scan: for each requested ID, every loaded department is compared, and all
            // departments carrying that ID are added.
            foreach (int departmentID in DepartmentIDs)
            {
                foreach (CEDepartment947 department in departments)
                {
                    if (departmentID == department.DepartmentID)
                    {
                        departmentsDel.Add(department);
                    }
                }
            }
            
            // An InvalidOperationException from the delete is rethrown as a request-validation
            // error that keeps its message; any other exception is rethrown unchanged. Both then
            // reach the outer catch.
            try
            {
                SCDepartment947.Instance().Delete(CAppManager.AppSettings, departmentsDel);
            }
            catch (InvalidOperationException ex)
            {
                throw new CRequestValidationEx(ex.Message, ex);
            }

            catch (Exception)
            {
                throw;
            }

            // Reached only if the batch delete did not throw.
            srvResult.Data = true;           
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 68 - Department
    /// <summary>
    /// Moves a department one step up or down by swapping its DisplayOrder with its nearest
    /// neighbour in that direction.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentSetDisplayOrder(CEDepartment947_JSON Department, bool IsMoveUp)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            // With a null department or an ID of 0 nothing happens, and the result keeps whatever
            // GetServiceResult put in it.
            if (Department != null && Department.DepartmentID != 0)
            {
                CEDepartment947s departments = SCDepartment947.Instance().GetByForeignKey();
                if (departments != null)
                {
                    // Candidates are the other departments whose DisplayOrder differs and lies
                    // strictly on the move side, sorted ascending. Departments sharing the same
                    // DisplayOrder are never swapped.
                    IEnumerable<CEDepartment947> adjacentDepartments = departments.OrderBy(o => o.DisplayOrder).Where(o2 => o2.DepartmentID != Department.DepartmentID && o2.DisplayOrder != Department.DisplayOrder && (IsMoveUp ? o2.DisplayOrder < Department.DisplayOrder : o2.DisplayOrder > Department.DisplayOrder));
                    CEDepartment947 adjacentDepartment = null;
                    if (adjacentDepartments.Any())
                    {
                        // Moving up takes the largest order below, and moving down takes the
                        // smallest order above. Example: orders 1, 2, 4 with the department at 4
                        // moving up gives candidates 1 and 2; Last picks 2, so the department
                        // becomes 2 and the neighbour becomes 4.
                        adjacentDepartment = IsMoveUp ? adjacentDepartments.Last() : adjacentDepartments.First();
                    }

                    // A department already first or last has no neighbour, so nothing is saved and
                    // Data is not set.
                    if (adjacentDepartment != null)
                    {
                        // The swap uses the DisplayOrder sent by the client, not a freshly loaded
                        // value, so the client copy must be current.
                        int displayOrder = Department.DisplayOrder;
                        Department.DisplayOrder = adjacentDepartment.DisplayOrder;
                        adjacentDepartment.DisplayOrder = displayOrder;

                        // Both rows are saved, but only the moved department's saved result goes
                        // into Data. The two saves are separate, so if the second throws, the
                        // first has already been stored.
                        srvResult.Data = SCDepartment947.Instance().Save(CAppManager.AppSettings, Department, "save - reorder product");
                        adjacentDepartment = SCDepartment947.Instance().Save(CAppManager.AppSettings, adjacentDepartment, "save - reorder product");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 70 - User Department
    /// <summary>
    /// Returns one page of user-department links; every filter and the paging values pass straight
    /// through to the service client.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDepartmentGetByForeignKey(int DepartmentID, int UserID, int IsUserDeleted, enColUserDepartment947 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            // This empty list is replaced at once by the client call; the null check below is what
            // guarantees a non-null result.
            CEUserDepartment947s userDepartments = new CEUserDepartment947s();
            userDepartments = SCUserDepartment947.Instance().GetByForeignKey(DepartmentID, UserID, IsUserDeleted, SortColumn, SortAscending, PageSize, PageNum);
            if (userDepartments == null)
            {
                userDepartments = new CEUserDepartment947s();
            }
            data.SetValue(userDepartments);
            srvResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 71 - User Department
    /// <summary>
    /// Keeps one department link per user: an existing link is updated in place, and otherwise the
    /// incoming one is inserted.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDepartmentSave(CEUserDepartment947_JSON UserDepartment, bool DeepSave)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            //Fetch user departments
            var userDepartments = SCUserDepartment947.Instance().GetByForeignKey(0, UserDepartment.UserID, -1, enColUserDepartment947.UserID, true, 0, 0);
            CEUserDepartment947 userDepartment = null;
            if (userDepartments != null && userDepartments.Any())
            {
                // Only the first returned link gets the new DepartmentID. Any further links for
                // the same user are left as they are.
                userDepartment = userDepartments.First();
                userDepartment.DepartmentID = UserDepartment.DepartmentID;
                srvResult.Data = SCUserDepartment947.Instance().Save(CAppManager.AppSettings, userDepartment, "save", DeepSave);
            }
            else
            {
                // When the user has no link yet, the incoming JSON object is saved as sent.
                srvResult.Data = SCUserDepartment947.Instance().Save(CAppManager.AppSettings, UserDepartment, "save", DeepSave);
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 72 - User Country
    /// <summary>
    /// Returns one page of the user's countries, filtered by user and country, with sorting and
    /// paging passed through.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserCountryGetByForeignKey(int UserID, int CountryID, enColUserCountry947 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEUserCountry947s userCountries = new CEUserCountry947s();
            userCountries = SCUserCountry947.Instance().GetByForeignKey(UserID, CountryID, SortColumn, SortAscending, PageSize, PageNum);
            if (userCountries == null)
            {
                userCountries = new CEUserCountry947s();
            }
            data.SetValue(userCountries);
            srvResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 74 - User Country
    /// <summary>
    /// Makes the stored countries for UserID match exactly the given array: rows not in the array
    /// are deleted, and every row in it is saved.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserCountrySave(int UserID, CEUserCountry947[] UserCountries)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            // A new client instance is created here, not the shared Instance() used elsewhere, and
            // it serves every read, delete and save in this method.
            SCUserCountry947 scUserCountry = new SCUserCountry947();

            CEUserCountry947[] _userCountries = UserCountries;
            CEUserCountry947s existUserCountries = new CEUserCountry947s();
            existUserCountries = scUserCountry.GetByForeignKey(UserID, 0);

            // A null array is treated as "no countries selected", so every existing country of the
            // user is deleted below.
            if (_userCountries == null)
            {
                _userCountries = new CEUserCountry947[] { };
            }
            if (existUserCountries == null)
            {
                existUserCountries = new CEUserCountry947s();
            }

            //Get existing user country that is not in the selected countries
            IEnumerable<CEUserCountry947> toRemove = existUserCountries.Where(x => !_userCountries.Any(o => o.CountryID == x.CountryID));

            //Delete exising user country that is not in the selected countries
            foreach (CEUserCountry947 item in toRemove)
            {
                // Removals are deleted one by one, so a failure partway leaves the earlier
                // deletions in place.
                scUserCountry.Delete(CAppManager.AppSettings, item);
            }

            //Assign user id and save all selected countries
            for (int i = 0; i < _userCountries.Length; i++)
            {
                var item = _userCountries[i];
                item.UserID = UserID;

                // Each slot in the array is replaced by the object returned from the save.
                _userCountries[i] = scUserCountry.Save(CAppManager.AppSettings, item, "save user-country");
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 86 - User Country Access
    /// <summary>
    /// Returns one page of country-access rows for the user and country filters, with sorting and
    /// paging passed through.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserCountryAccessGetByForeignKey(int UserID, int CountryID, enColUserCountryAccess947 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEUserCountryAccess947s userCountries = new CEUserCountryAccess947s();
            userCountries = SCUserCountryAccess947.Instance().GetByForeignKey(UserID, CountryID, SortColumn, SortAscending, PageSize, PageNum);
            if (userCountries == null)
            {
                userCountries = new CEUserCountryAccess947s();
            }
            data.SetValue(userCountries);
            srvResult.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 85 - User Country Access
    /// <summary>
    /// Gives the user access to every country in the region that the user does not already have.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserCountryAccessSaveAllCountriesRegion(int UserID, int RegionID, bool DeepSave)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            var regionCountries = SCRegionCountry947.Instance().GetByForeignKey(RegionID);
            // Only the user's existing access rows are read; they serve as the lookup list for the
            // skip test below.
            var userCountries = SCUserCountryAccess947.Instance().GetByForeignKey(UserID);
            if (userCountries == null)
                userCountries = new CEUserCountryAccess947s();
            var countryList = new List<CEUserCountryAccess947>();
            foreach (CERegionCountry947 regionCountry in regionCountries)
            {
                var exist = false;
                // Linear scan by CountryID; one match is enough to skip that region country.
                foreach (CEUserCountryAccess947 userCountry in userCountries)
                {
                    if (userCountry.CountryID == regionCountry.CountryID)
                    {
                        exist = true;
                        break;
                    }
                }
                if (!exist)
                {
                    // New access rows are built with only CountryID and UserID set before the
                    // save.
                    var countryAccess = new CEUserCountryAccess947();
                    countryAccess.CountryID = regionCountry.CountryID;
                    countryAccess.UserID = UserID;
                    SCUserCountryAccess947.Instance().Save(CAppManager.AppSettings, countryAccess, "save", DeepSave);
                    // The locally built object is added, not the value returned by Save. Example:
                    // region {10, 11, 12} with existing {11} creates 10 and 12, and Data lists
                    // only those two.
                    countryList.Add(countryAccess);
                }

            }
            srvResult.Data = countryList;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 75 - User Country Access
    /// <summary>
    /// Keeps one country-access row per user: the first existing row is given the new CountryID,
    /// and otherwise the incoming row is inserted.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserCountryAccessSave(CEUserCountryAccess947_JSON UserCountry, bool DeepSave)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            // Looks up by UserID with CountryID 0, sorted by UserID ascending, and paging values
            // 0, 0 as filter arguments.
            var userCountries = SCUserCountryAccess947.Instance().GetByForeignKey(UserCountry.UserID, 0, enColUserCountryAccess947.UserID, true, 0, 0);
            CEUserCountryAccess947 userCountry = null;
            if (userCountries != null && userCountries.Any())
            {
                userCountry = userCountries.First();
                // Only the first row changes; any other access rows for the user stay as they are,
                // so this overwrites rather than adds.
                userCountry.CountryID = UserCountry.CountryID;
                srvResult.Data = SCUserCountryAccess947.Instance().Save(CAppManager.AppSettings, userCountry, "save", DeepSave);
            }
            else
            {
                srvResult.Data = SCUserCountryAccess947.Instance().Save(CAppManager.AppSettings, UserCountry, "save", DeepSave);
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 87 - User Country Access
    /// <summary>
    /// ASMX web methods cannot share a message name, so this overload is exposed as
    /// UserCountryAccessDeleteItem.
    /// </summary>
    [WebMethod(EnableSession = true, MessageName = "UserCountryAccessDeleteItem")]
    public CServiceResult UserCountryAccessDelete(CEUserCountryAccess947 UserCountryAccess)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            // Deletes the entity exactly as the client sent it, with no lookup first.
            SCUserCountryAccess947.Instance().Delete(CAppManager.AppSettings, UserCountryAccess);
            srvResult.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 87 - User Country Access
    /// <summary>
    /// Deletes every access row matching both UserID and CountryID, after turning a null lookup
    /// into an empty list.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserCountryAccessDelete(int UserID, int CountryID)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            var userCountries = SCUserCountryAccess947.Instance().GetByForeignKey(UserID, CountryID);
            if (userCountries == null)
                userCountries = new CEUserCountryAccess947s();
            SCUserCountryAccess947.Instance().Delete(CAppManager.AppSettings, userCountries);
            srvResult.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 89 - User Global Access
    /// <summary>
    /// Returns the user's global-access record. Unlike DepartmentGetByPrimaryKey, a missing record
    /// is not replaced, so Data holds whatever the client returns.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserGlobalAccessGetByPrimaryKey(int UserID)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            CEUserGlobalAccess947 userGlobalAccess = SCUserGlobalAccess947.Instance().GetByPrimaryKey(UserID);
            srvResult.Data = userGlobalAccess;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 88 - User Global Access
    /// <summary>
    /// Saves the global-access record as sent, with DeepSave passed through and the saved result
    /// returned.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserGlobalAccessSave(CEUserGlobalAccess947_JSON UserGlobalAccess, bool DeepSave)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            srvResult.Data = SCUserGlobalAccess947.Instance().Save(CAppManager.AppSettings, UserGlobalAccess, "save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion

    #region 92 - User Global Access
    /// <summary>
    /// Deletes all global-access rows found for UserID in a single call.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserGlobalAccessDelete(int UserID)
    {
        CServiceResult srvResult = GetServiceResult();
        if (IsServiceResultError(srvResult)) return srvResult;

        try
        {
            CEUserGlobalAccess947s userGlobalAccess = SCUserGlobalAccess947.Instance().GetByForeignKey(UserID);
            try
            {
                SCUserGlobalAccess947.Instance().Delete(CAppManager.AppSettings, userGlobalAccess);
            }
            catch (InvalidOperationException ex)
            {
                // As in DepartmentDelete, an InvalidOperationException becomes a validation error
                // with the same message, and other exceptions are rethrown unchanged.
                throw new CRequestValidationEx(ex.Message, ex);
            }

            catch (Exception)
            {
                throw;
            }

            srvResult.Data = true;           
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }
        return srvResult;
    }
    #endregion
    
    
    #region 198 - Registration - User Detail
    /// <summary>
    /// Saves a user detail. The result object is built directly, with no GetServiceResult and no
    /// IsServiceResultError check before the save.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDetailSave(Project947.Business.Entities.CEUserDetail947_JSON userDetail)
    {
        CServiceResult srvResult = new CServiceResult();

        try
        {
            CEUserDetail947 returnData = null;

            // Saves under the "save - userDetail" label and returns the saved entity, while
            // exceptions still go through ConfigureExceptionResult.
            returnData = CSCUserDetail947.Instance().Save(CAppManager.AppSettings, userDetail, "save - userDetail");

            srvResult.Data = returnData;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, srvResult);
        }

        return srvResult;
    }
    #endregion
}
