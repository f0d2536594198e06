/*
 * Exposes permission group types, permission links, permission types, role permissions and user
 * details to session-enabled script callers as web methods. Each method follows the same path: get
 * a CServiceResult from the base class, return it at once if it already carries an error, delegate
 * to the matching client singleton's Instance(), and put the outcome in result.Data. List lookups
 * wrap the returned collection in a CServiceDataEnumerable, single lookups return the entity
 * itself, and saves return what Save returns. Exceptions do not leave the methods; they go to
 * ConfigureExceptionResult with the same result object.
 */
using System;
using System.Web;
using System.Web.Services;
using Welravia.Library.Data;
using Project893.Business.Entities;
using Project893.Service.Client;
using Base.Business.Entities;
using Base.Service.Client;
using Welravia.Library;
using Welravia.Web.Base;
using Welravia.Web.Utils;

/// <summary>
/// Summary description for ws893
/// </summary>
[System.Web.Script.Services.ScriptService]
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class ws893 : CBaseWebService
{
    /// <summary>
    /// Does no setup of its own; the CBaseWebService constructor still runs implicitly before this
    /// body.
    /// </summary>
    public ws893()
    {

    }

    /// <summary>
    /// Returns one page of permission group types ordered by SortColumn and SortAscending. PageSize
    /// and PageNum reach the client unchanged, with no range check here.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PermissionGroupTypeGetByForeignKey(enColPermissionGroupType893 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        // GetServiceResult is called outside the try, so an exception it throws is not routed to
        // ConfigureExceptionResult. If IsServiceResultError is true, the caller gets that result
        // as is and no client call is made.
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            CServiceDataEnumerable outputPageResult = new CServiceDataEnumerable();
            CEPermissionGroupType893s PermissionGroupType = new CEPermissionGroupType893s();

            PermissionGroupType = CSCPermissionGroupType893.Instance().GetByForeignKey(
            SortColumn,
            SortAscending,
            PageSize,
            PageNum);

            // A null from the client becomes an empty collection, so a successful call always sets
            // Data to a wrapper rather than to null.
            if (PermissionGroupType == null) PermissionGroupType = new CEPermissionGroupType893s();
            outputPageResult.SetValue(PermissionGroupType);
            result.Data = outputPageResult;
        }
        catch (Exception ex)
        {
            // Nothing is rethrown. The exception and result go to ConfigureExceptionResult, and
            // the same result object is still returned below.
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }
    /// <summary>
    /// Fetches one permission group type by ID, forwarding DeepLoad to the client unchanged.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PermissionGroupTypeGetByPrimaryKey(Int32 PermissionGroupTypeID, Boolean DeepLoad)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            CEPermissionGroupType893 PermissionGroupType = CSCPermissionGroupType893.Instance().GetByPrimaryKey(
            PermissionGroupTypeID,
            DeepLoad);

            // An ID with no record still returns a freshly constructed entity instead of null, so
            // callers must inspect its fields rather than test for null.
            if (PermissionGroupType == null) PermissionGroupType = new CEPermissionGroupType893();
            result.Data = PermissionGroupType;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }


    /// <summary>
    /// Lists permission links filtered by PermissionTypeID, then sorted and paged like the other
    /// foreign-key lookups.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PermissionLinkGetByForeignKey(Int32 PermissionTypeID, enColPermissionLink893 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            CServiceDataEnumerable outputPageResult = new CServiceDataEnumerable();
            CEPermissionLink893s PermissionLink = new CEPermissionLink893s();

            PermissionLink = CSCPermissionLink893.Instance().GetByForeignKey(
            PermissionTypeID,
            SortColumn,
            SortAscending,
            PageSize,
            PageNum);

            if (PermissionLink == null) PermissionLink = new CEPermissionLink893s();
            outputPageResult.SetValue(PermissionLink);
            result.Data = outputPageResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }
    /// <summary>
    /// Single permission link by ID. It shows the same null-to-new-entity substitution as the other
    /// primary-key lookups.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PermissionLinkGetByPrimaryKey(Int32 PermissionLinkID, Boolean DeepLoad)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            CEPermissionLink893 PermissionLink = CSCPermissionLink893.Instance().GetByPrimaryKey(
            PermissionLinkID,
            DeepLoad);

            if (PermissionLink == null) PermissionLink = new CEPermissionLink893();
            result.Data = PermissionLink;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }


    /// <summary>
    /// Takes the same filter and paging arguments as PermissionLinkGetByForeignKey but queries the
    /// PermissionLink_PermissionType client with its own sort enum.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PermissionLink_PermissionTypeGetByForeignKey(Int32 PermissionTypeID, enColPermissionLinkPermissionType893 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            CServiceDataEnumerable outputPageResult = new CServiceDataEnumerable();
            CEPermissionLinkPermissionType893s PermissionLink_PermissionType = new CEPermissionLinkPermissionType893s();

            PermissionLink_PermissionType = CSCPermissionLinkPermissionType893.Instance().GetByForeignKey(
            PermissionTypeID,
            SortColumn,
            SortAscending,
            PageSize,
            PageNum);

            if (PermissionLink_PermissionType == null) PermissionLink_PermissionType = new CEPermissionLinkPermissionType893s();
            outputPageResult.SetValue(PermissionLink_PermissionType);
            result.Data = outputPageResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }
    /// <summary>
    /// Single PermissionLink_PermissionType record by its own ID, not by PermissionTypeID.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PermissionLink_PermissionTypeGetByPrimaryKey(Int32 PermissionLink_PermissionTypeID, Boolean DeepLoad)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            CEPermissionLinkPermissionType893 PermissionLink_PermissionType = CSCPermissionLinkPermissionType893.Instance().GetByPrimaryKey(
            PermissionLink_PermissionTypeID,
            DeepLoad);

            if (PermissionLink_PermissionType == null) PermissionLink_PermissionType = new CEPermissionLinkPermissionType893();
            result.Data = PermissionLink_PermissionType;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }


    /// <summary>
    /// PermissionGroupType_ID and FilterIsDisabled are passed by position ahead of the sort and
    /// paging arguments. This method does not interpret their values.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PermissionTypeGetByForeignKey(Int32 PermissionGroupType_ID, Int32 FilterIsDisabled, enColPermissionType893 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            CServiceDataEnumerable outputPageResult = new CServiceDataEnumerable();
            CEPermissionType893s PermissionType = new CEPermissionType893s();

            PermissionType = CSCPermissionType893.Instance().GetByForeignKey(
            PermissionGroupType_ID,
            FilterIsDisabled,
            SortColumn,
            SortAscending,
            PageSize,
            PageNum);

            if (PermissionType == null) PermissionType = new CEPermissionType893s();
            outputPageResult.SetValue(PermissionType);
            result.Data = outputPageResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }
    [WebMethod(EnableSession = true)]
    public CServiceResult PermissionTypeGetByPrimaryKey(Int32 PermissionTypeID, Boolean DeepLoad)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            CEPermissionType893 PermissionType = CSCPermissionType893.Instance().GetByPrimaryKey(
            PermissionTypeID,
            DeepLoad);

            if (PermissionType == null) PermissionType = new CEPermissionType893();
            result.Data = PermissionType;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }


    /// <summary>
    /// Three filters, Role_ID, PermissionType_ID and FilterIsDisabled, precede sorting and paging.
    /// Their order must match the client's GetByForeignKey signature, because all three are plain
    /// integers and a swap would still compile.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RolePermissionTypeGetByForeignKey(Int32 Role_ID, Int32 PermissionType_ID, Int32 FilterIsDisabled, enColRolePermissionType893 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            CServiceDataEnumerable outputPageResult = new CServiceDataEnumerable();
            CERolePermissionType893s RolePermissionType = new CERolePermissionType893s();

            RolePermissionType = CSCRolePermissionType893.Instance().GetByForeignKey(
            Role_ID,
            PermissionType_ID,
            FilterIsDisabled,
            SortColumn,
            SortAscending,
            PageSize,
            PageNum);

            if (RolePermissionType == null) RolePermissionType = new CERolePermissionType893s();
            outputPageResult.SetValue(RolePermissionType);
            result.Data = outputPageResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }
    /// <summary>
    /// ScriptMethod with ResponseFormat.Json makes the response go back to script callers as JSON.
    /// Save receives the application settings, the JSON-shaped entity, a fixed label and DeepSave.
    /// Unlike the lookups, its return value is stored in Data without any null substitution.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public CServiceResult RolePermissionTypeSave(CERolePermissionType893_JSON RolePermissionType, bool DeepSave)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            result.Data = CSCRolePermissionType893.Instance().Save(CAppManager.AppSettings, RolePermissionType, "RolePermissionTypeSave - save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }

    /// <summary>
    /// Saves the elements in order and overwrites each array slot with the value Save returns, so
    /// the response mirrors the per-item results. For example, with three items where the second
    /// Save throws, the first slot already holds its returned value, the third is never passed to
    /// Save, and Data is left unset. A null array throws at Length and takes the same exception
    /// path.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RolePermissionTypeSaveAll(CERolePermissionType893[] RolePermissionType, bool DeepSave)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            for (int i = 0; i < RolePermissionType.Length; i++)
            {
                // Uses the same label string as the single-item save, so both entry points pass
                // identical text to Save.
                RolePermissionType[i] = CSCRolePermissionType893.Instance().Save(CAppManager.AppSettings, (CERolePermissionType893)RolePermissionType[i], "RolePermissionTypeSave - save", DeepSave);
            }

            result.Data = RolePermissionType;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }


    /// <summary>
    /// Lists user details belonging to User_ID, sorted and paged through the client.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDetailGetByForeignKey(Int32 User_ID, enColUserDetail893 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            CServiceDataEnumerable outputPageResult = new CServiceDataEnumerable();
            CEUserDetail893s UserDetail = new CEUserDetail893s();

            UserDetail = CSCUserDetail893.Instance().GetByForeignKey(
            User_ID,
            SortColumn,
            SortAscending,
            PageSize,
            PageNum);

            if (UserDetail == null) UserDetail = new CEUserDetail893s();
            outputPageResult.SetValue(UserDetail);
            result.Data = outputPageResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }
    /// <summary>
    /// Single user detail by ID; a missing record yields a new empty entity.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDetailGetByPrimaryKey(Int32 UserDetailID, Boolean DeepLoad)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            CEUserDetail893 UserDetail = CSCUserDetail893.Instance().GetByPrimaryKey(
            UserDetailID,
            DeepLoad);

            if (UserDetail == null) UserDetail = new CEUserDetail893();
            result.Data = UserDetail;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }
    /// <summary>
    /// Mirrors RolePermissionTypeSave: it returns JSON, takes the JSON-shaped entity, passes the
    /// settings, a fixed label and DeepSave, and stores whatever Save returns.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public CServiceResult UserDetailSave(CEUserDetail893_JSON UserDetail, bool DeepSave)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result)) return result;

        try
        {
            result.Data = CSCUserDetail893.Instance().Save(CAppManager.AppSettings, UserDetail, "UserDetailSave - save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }
}
