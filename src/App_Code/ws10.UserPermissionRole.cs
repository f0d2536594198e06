/*
 * Returns user-permission-role records, filtered by user permission, role and user, inside a
 * CServiceResult. The filters, sort column and paging go unchanged to CSCUserPermissionRole10, and
 * the returned list is wrapped in a CServiceDataEnumerable. If the base result already reports an
 * error, the method returns it before any query runs.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using System.Web.UI;
using Welravia.Library;
using Welravia.Library.Utils;
using Base.Business.Entities;
using Model.Base.Business.Service;
using Base.Service.Client;
using Project10.Business.Service;
using Project10.Service.Client;
using Project10.Business.Entities.Generated;
using Project10.Business.Entities;

/// <summary>
/// Summary description for the ws10 class.
/// </summary>
public partial class ws10 : CBaseWebService
{

    /// <summary>
    /// Web method to retrieve a list of CEUserPermissionRole10s by Foreign Keys with the group of parameters: UserPermissionID, RoleID, UserID, SortColumn, SortAscending, PageSize, PageNum
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPermissionRoleGetByForeignKey(int UserPermissionID, int RoleID, int UserID, enColUserPermissionRole10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CServiceDataEnumerable theServiceData = null;
        CEUserPermissionRole10s theUserPermissionRole10s = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Retrieve UserPermissionRoles

            theServiceData = new CServiceDataEnumerable();
            theUserPermissionRole10s = new CEUserPermissionRole10s();

            theUserPermissionRole10s = CSCUserPermissionRole10.Instance().GetByForeignKey(UserPermissionID, RoleID, UserID, SortColumn, SortAscending, PageSize, PageNum);

            // A null list from the service is replaced by an empty one, so the client always gets
            // an enumerable on success.
            if (theUserPermissionRole10s == null) theUserPermissionRole10s = new CEUserPermissionRole10s();

            theServiceData.SetValue(theUserPermissionRole10s);

            #endregion

            #region Populate Result

            theServiceResult.Data = theServiceData;

            #endregion
        }
        catch (Exception ex)
        {
            #region Exception Handling

            // The exception is recorded on the same result object, which is then returned to the
            // client rather than thrown.
            ConfigureExceptionResult(ex, theServiceResult);

            #endregion
        }

        return theServiceResult;
    }
}
