/*
 * Returns region-country links, filtered by region, country and user permission settings, inside a
 * CServiceResult. Both methods call CSCRegionCountry10 with the same argument order.
 * RegionCountryGetByForeignKey fixes the region-activity and extra permission filters at -1, -1,
 * 0, -1, -1, while RegionCountryGetByForeignKeyAll passes the caller's values for them. In both
 * methods the service gets the caller's sort and paging. For unpaged DisplayOrder requests, the
 * returned list is also run through CUtils.SetSortedEntityList. Errors inside the try are recorded
 * on the result instead of thrown.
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
using WebApplication;
using Welravia.Web.Utils;

/// <summary>
/// Summary description for the ws10 class.
/// </summary>
public partial class ws10 : CBaseWebService
{

    /// <summary>
    /// Web method to retrieve a list of CERegionCountry10s by the search criteria of a CERegionCountry10 entity.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionCountryGetByForeignKey(int RegionID, int CountryID, 
        int IsFilterUserPermission, int PermissionID, int FilterUserID,
        enColRegionCountry10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CServiceDataEnumerable theServiceData = null;
        CERegionCountry10s theRegionCountry10s = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Retrieve RegionCountries

            theServiceData = new CServiceDataEnumerable();
            theRegionCountry10s = new CERegionCountry10s();

            // The five fixed arguments after FilterUserID fill the positions that
            // RegionCountryGetByForeignKeyAll fills with IsRegionActive through
            // IsFilterArchivedAccessPlan.
            theRegionCountry10s = CSCRegionCountry10.Instance().GetByForeignKey(RegionID, CountryID, 
                IsFilterUserPermission, PermissionID, FilterUserID,
                -1, -1, 0, -1, -1, SortColumn, SortAscending, PageSize, PageNum);

            if (theRegionCountry10s == null) theRegionCountry10s = new CERegionCountry10s();

            // This runs only when PageSize is 0 and the column is DisplayOrder. The loaded list is
            // passed to SetSortedEntityList as both source and target, with the caller's
            // SortAscending and PageNum and the zero PageSize. Paged DisplayOrder requests rely on
            // the service's ordering alone.
            if (PageSize == 0 && SortColumn == enColRegionCountry10.DisplayOrder)
            {
                // theEntityList refers to the same object as theRegionCountry10s, so only in-place
                // changes to that list reach the returned data.
                IEntityList theEntityList = theRegionCountry10s;
                CUtils.SetSortedEntityList<CERegionCountry10>(CUtils.GetProperty<CERegionCountry10>(o => o.DisplayOrder), theRegionCountry10s, SortAscending, PageNum, PageSize, ref theEntityList);
            }

            theServiceData.SetValue(theRegionCountry10s);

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
    /// Web method to retrieve a list of CERegionCountry10s by the search criteria of a CERegionCountry10 entity.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionCountryGetByForeignKeyAll(int RegionID, int CountryID, 
        int IsFilterUserPermission, int PermissionID, int FilterUserID,
        int IsRegionActive, int IsFilterUserRegionPermission, int IsRequireRegionCountryPermissionExist, 
        int IsFilterAccessPlanPermission, int IsFilterArchivedAccessPlan,
        enColRegionCountry10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CServiceDataEnumerable theServiceData = null;
        CERegionCountry10s theRegionCountry10s = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Retrieve RegionCountries

            theServiceData = new CServiceDataEnumerable();
            theRegionCountry10s = new CERegionCountry10s();

            // Every filter flag from the caller reaches the service, including region activity and
            // the access-plan flags.
            theRegionCountry10s = CSCRegionCountry10.Instance().GetByForeignKey(RegionID, CountryID, 
                IsFilterUserPermission, PermissionID, FilterUserID,
                IsRegionActive, IsFilterUserRegionPermission, IsRequireRegionCountryPermissionExist, 
                IsFilterAccessPlanPermission, IsFilterArchivedAccessPlan, 
                SortColumn, SortAscending, PageSize, PageNum);

            if (theRegionCountry10s == null) theRegionCountry10s = new CERegionCountry10s();

            // This is the same local DisplayOrder pass as in RegionCountryGetByForeignKey, again
            // applied only to unpaged requests.
            if (PageSize == 0 && SortColumn == enColRegionCountry10.DisplayOrder)
            {
                IEntityList theEntityList = theRegionCountry10s;
                CUtils.SetSortedEntityList<CERegionCountry10>(CUtils.GetProperty<CERegionCountry10>(o => o.DisplayOrder), theRegionCountry10s, SortAscending, PageNum, PageSize, ref theEntityList);
            }

            theServiceData.SetValue(theRegionCountry10s);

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
}
