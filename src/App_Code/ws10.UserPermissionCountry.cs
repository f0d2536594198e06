/*
 * Returns user-permission-country records, filtered by user permission, country, user and
 * permission, inside a CServiceResult. All filters, the sort column and the paging values go
 * unchanged to CSCUserPermissionCountry10, and the returned list is placed in a
 * CServiceDataEnumerable. If the base result already reports an error, the method returns early.
 * Exceptions inside the try are recorded on the result by ConfigureExceptionResult.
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
    /// Web method to retrieve a list of CEUserPermissionCountry10s by Foreign Keys with the group of parameters: UserPermissionID, CountryID, UserID, PermissionID, SortColumn, SortAscending, PageSize, PageNum
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPermissionCountryGetByForeignKey(int UserPermissionID, int CountryID, int UserID, int PermissionID, enColUserPermissionCountry10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CServiceDataEnumerable theServiceData = null;
        CEUserPermissionCountry10s theUserPermissionCountry10s = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Retrieve UserPermissionCountries

            theServiceData = new CServiceDataEnumerable();
            theUserPermissionCountry10s = new CEUserPermissionCountry10s();

            theUserPermissionCountry10s = CSCUserPermissionCountry10.Instance().GetByForeignKey(UserPermissionID, CountryID, UserID, PermissionID, SortColumn, SortAscending, PageSize, PageNum);

            // A null from the service becomes an empty list, so a successful call never returns
            // null data.
            if (theUserPermissionCountry10s == null) theUserPermissionCountry10s = new CEUserPermissionCountry10s();

            theServiceData.SetValue(theUserPermissionCountry10s);

            #endregion

            #region Populate Result

            theServiceResult.Data = theServiceData;

            #endregion
        }
        catch (Exception ex)
        {
            #region Exception Handling

            // The exception is recorded on the result object, which is then returned instead of
            // the exception propagating.
            ConfigureExceptionResult(ex, theServiceResult);

            #endregion
        }

        return theServiceResult;
    }
}
