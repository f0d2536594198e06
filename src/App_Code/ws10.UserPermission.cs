/*
 * Lists permission records and replaces the full set of permissions for one user. The list method
 * forwards its filters, sort and paging to CSCUserPermission10 and wraps the result in a
 * CServiceDataEnumerable. The save method converts the incoming JSON records into a
 * CEUserPermission10s collection and hands it, together with the UserID, to SaveAllByUser in a
 * single call. In both methods, an error already on the base result stops the call early, and
 * exceptions are recorded on the result.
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
    /// Web method to retrieve a list of CEUserPermission10s by Foreign Keys with the group of parameters: UserID, PermissionID, IsActive, SortColumn, SortAscending, PageSize, PageNum
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPermissionGetByForeignKey(int UserID, int PermissionID, int IsActive, enColUserPermission10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CServiceDataEnumerable theServiceData = null;
        CEUserPermission10s theUserPermission10s = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Retrieve UserPermissions

            theServiceData = new CServiceDataEnumerable();
            theUserPermission10s = new CEUserPermission10s();

            // UserID, PermissionID, IsActive, the sort column and the page values all go to the
            // service unchanged.
            theUserPermission10s = CSCUserPermission10.Instance().GetByForeignKey(UserID, PermissionID, IsActive, SortColumn, SortAscending, PageSize, PageNum);

            // A null list becomes an empty one, so the wrapper never holds null.
            if (theUserPermission10s == null) theUserPermission10s = new CEUserPermission10s();

            theServiceData.SetValue(theUserPermission10s);

            #endregion

            #region Populate Result

            theServiceResult.Data = theServiceData;

            #endregion
        }
        catch (Exception ex)
        {
            #region Exception Handling

            ConfigureExceptionResult(ex, theServiceResult);

            #endregion
        }

        return theServiceResult;
    }

    /// <summary>
    /// Save all user permission records for the specified user. Matching existing user permission records not in the parameters will be deleted.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPermissionSaveAllByUser(int UserID, CEUserPermission10_JSON[] UserPermissions, bool DeepSave)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CEUserPermission10s theUserPermissions = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Convert Parameters

            theUserPermissions = new CEUserPermission10s();

            // If the array is null the collection stays empty, and SaveAllByUser is still called
            // for UserID with no records.
            if (UserPermissions != null)
            {
                foreach (CEUserPermission10_JSON aUserPermissionJSON in UserPermissions)
                {
                    // Records are added in the order they were received.
                    theUserPermissions.Add(aUserPermissionJSON);
                }
            }

            #endregion
            
            #region Save All By User

            // The whole collection goes to the service in one call labelled save - all. Whatever
            // SaveAllByUser returns becomes the result data.
            theServiceResult.Data = CSCUserPermission10.Instance().SaveAllByUser(CAppManager.AppSettings, UserID, theUserPermissions, "save - all", DeepSave);

            #endregion

        }
        catch (Exception ex)
        {
            #region Exception Handling

            ConfigureExceptionResult(ex, theServiceResult);

            #endregion
        }

        return theServiceResult;
    }
}
