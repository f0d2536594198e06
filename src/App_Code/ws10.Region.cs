/*
 * Handles region searches, single-region reads, saves, deletes and reordering for the web client.
 * Each method returns a CServiceResult that carries either data or the error recorded by
 * ConfigureExceptionResult. Every method first gets the result from the base service and returns
 * it untouched if it already reports an error. For searches, a DisplayOrder sort fetches the
 * unsorted set and orders it through CUtils.SetSortedEntityList, while other columns are sorted by
 * CSCRegion10. Saving rejects a name already used by a different region, deleting looks up the
 * requested IDs among all regions, and reordering swaps DisplayOrder with a neighbouring region
 * and saves both.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Data;
using System.Collections.Generic;
using System.Linq;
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
    /// Web method to retrieve a list of CERegion10s by the search criteria of a CERegion10 entity.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionGetByForeignKey(string Name, enColRegion10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CServiceDataEnumerable theServiceData = null;
        CERegion10s theRegion10s = null;
        CERegion10s theRegion10sSort = null;
        bool isSortDisplayOrder = false;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Initialize Variables

            theServiceData = new CServiceDataEnumerable();
            theRegion10s = new CERegion10s();
            // DisplayOrder sorting is done locally only for paged requests. With PageSize 0 the
            // DisplayOrder column is passed to the service itself.
            isSortDisplayOrder = (PageSize != 0 && SortColumn == enColRegion10.DisplayOrder);

            #endregion

            #region Retrieve Regions

            if (isSortDisplayOrder)
            {
                // Only Name comes from the caller here; the other filter arguments are fixed. The
                // sort column is Unknown and the page values are zero, so ordering and paging by
                // DisplayOrder happen in SetSortedEntityList.
                theRegion10sSort = CSCRegion10.Instance().GetByForeignKey(Name, 0, -1, -1, -1, 0, 0, -1, -1, -1, -1,
                    enColRegion10.Unknown, true, 0, 0);

                // theEntityList refers to the same list as theRegion10s, so results reach
                // theRegion10s only if SetSortedEntityList fills that list in place.
                IEntityList theEntityList = theRegion10s;
                CUtils.SetSortedEntityList<CERegion10>(CUtils.GetProperty<CERegion10>(o => o.DisplayOrder), theRegion10sSort, SortAscending, PageNum, PageSize, ref theEntityList);
            }
            else
            {
                theRegion10s = CSCRegion10.Instance().GetByForeignKey(Name, 0, -1, -1, -1, 0, 0, -1, -1, -1, -1, SortColumn, SortAscending, PageSize, PageNum);
            }

            // A null from the service in the else branch becomes an empty list, so the enumerable
            // wrapper never holds null.
            if (theRegion10s == null) theRegion10s = new CERegion10s();

            theServiceData.SetValue(theRegion10s);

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
    /// Web method to retrieve a list of CERegion10s by the search criteria of a CERegion10 entity.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionGetByForeignKeyAll(string Name, int PermissionID, int IsActive, int FilterUserID, int IsFilterUserRegionPermission,
        int IsRequireRegionCountryPermissionExist, int IsFilterAccessPlanPermission, int IsFilterArchivedAccessPlan,
        enColRegion10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CServiceDataEnumerable theServiceData = null;
        CERegion10s theRegion10s = null;
        CERegion10s theRegion10sSort = null;
        bool isSortDisplayOrder = false;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Initialize Variables

            theServiceData = new CServiceDataEnumerable();
            theRegion10s = new CERegion10s();
            // Unlike RegionGetByForeignKey, this check ignores PageSize, so a DisplayOrder request
            // is always sorted locally, even when PageSize is 0.
            isSortDisplayOrder = (SortColumn == enColRegion10.DisplayOrder);

            #endregion

            #region Retrieve Regions

            if (isSortDisplayOrder)
            {
                // All of the caller's filters, including the user and permission flags, are passed
                // through. Only the sort and page values are replaced, so that SetSortedEntityList
                // applies the caller's direction and paging.
                theRegion10sSort = CSCRegion10.Instance().GetByForeignKey(Name, PermissionID, IsActive, -1, -1, 0, FilterUserID,
                    IsFilterUserRegionPermission, IsRequireRegionCountryPermissionExist, IsFilterAccessPlanPermission, IsFilterArchivedAccessPlan,
                    enColRegion10.Unknown, true, 0, 0);

                IEntityList theEntityList = theRegion10s;
                CUtils.SetSortedEntityList<CERegion10>(CUtils.GetProperty<CERegion10>(o => o.DisplayOrder), theRegion10sSort, SortAscending, PageNum, PageSize, ref theEntityList);
            }
            else
            {
                // Here the service receives the caller's filters, sort column, direction and page
                // values all in one call.
                theRegion10s = CSCRegion10.Instance().GetByForeignKey(Name, PermissionID, IsActive, -1, -1, 0, FilterUserID,
                    IsFilterUserRegionPermission, IsRequireRegionCountryPermissionExist, IsFilterAccessPlanPermission,
                    IsFilterArchivedAccessPlan, SortColumn, SortAscending, PageSize, PageNum);
            }

            if (theRegion10s == null) theRegion10s = new CERegion10s();

            theServiceData.SetValue(theRegion10s);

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
    /// Retrieve a given region, including its collection of countries
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionGetByPrimaryKey(int RegionID, bool DeepLoad)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CERegion10 theRegion10 = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Retrieve Region

            // DeepLoad is forwarded to the service. It also decides below whether RegionCountries
            // are reordered.
            theRegion10 = CSCRegion10.Instance().GetByPrimaryKey(RegionID, DeepLoad);

            // Return an empty object if null
            if (theRegion10 == null) theRegion10 = new CERegion10();

            // Child countries are ordered by DisplayOrder, with CountryIDName breaking ties. For
            // example, two countries both at DisplayOrder 1, named Beta and Alpha, come back as
            // Alpha then Beta. The null check stops a region without loaded countries, including
            // the empty placeholder, from throwing.
            if (DeepLoad && theRegion10.RegionCountries != null)
            {
                theRegion10.RegionCountries = theRegion10.RegionCountries.OrderBy(o => o.DisplayOrder).ThenBy(o => o.CountryIDName).ToArray();
            }
            #endregion

            #region Populate Result

            theServiceResult.Data = theRegion10;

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
    /// Save a new or existing Region
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionSave(CERegion10_JSON Region, bool DeepSave)
    {
        #region Variables

        CServiceResult theServiceResult = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Validate Name

            // Fetches the regions that match the submitted name so that uniqueness can be checked
            // before saving. A null Region throws here, and the catch below turns that into an
            // error result.
            CERegion10s theRegion10s = CSCRegion10.Instance().GetByForeignKey(Region.Name, 0, -1, -1, -1, 0, 0, -1, -1, -1, -1);
            if (theRegion10s != null && theRegion10s.Any())
            {
                string theRegionName = CLibraryUtils.ForceString(Region.Name);

                foreach (var aRegion10 in theRegion10s)
                {
                    // A match with the region's own RegionID is skipped, so an existing region may
                    // keep its own name or change only its case. Both names go through
                    // CLibraryUtils.ForceString and are compared with InvariantCultureIgnoreCase.
                    // For example, saving RegionID 5 as north while RegionID 7 is North throws.
                    if (aRegion10.RegionID != Region.RegionID &&
                        theRegionName.Equals(CLibraryUtils.ForceString(aRegion10.Name), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The outer handler catches this exception like any other, so the client
                        // gets an error result and nothing is saved.
                        throw new CRequestValidationEx("The specified name already exists. The region name must be unique.");
                    }
                }
            }

            #endregion

            #region Save Region

            // The JSON parameter is cast to CERegion10 and saved with the label save. The saved
            // entity returned by the service becomes the result data.
            theServiceResult.Data = CSCRegion10.Instance().Save(CAppManager.AppSettings, (CERegion10)Region, "save", DeepSave);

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
    /// Delete one or more regions.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionDelete(List<int> RegionIDs)
    {
        #region Variables

        CServiceResult theServiceResult = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Get Regions to be Deleted

            // All regions are loaded once, and each requested ID is then looked up in memory.
            CERegion10s allRegions = CSCRegion10.Instance().GetAll();
            CERegion10s regionsToDelete = new CERegion10s();

            if (RegionIDs == null) RegionIDs = new List<int>();

            // Duplicate IDs are removed so a region cannot be added to the delete list twice. For
            // example, 3, 3, 9 becomes 3, 9, and if no region has ID 9 it is skipped with no
            // error.
            RegionIDs = RegionIDs.Distinct().ToList();

            // Get each entity.
            foreach (var aRegionID in RegionIDs)
            {
                foreach (var aRegion in allRegions)
                {
                    if (aRegion.RegionID == aRegionID)
                    {
                        regionsToDelete.Add(aRegion);
                        // The search stops at the first region with this ID, so at most one entity
                        // is added for each requested ID.
                        break;
                    }
                }
            }

            #endregion

            #region Delete Region(s)

            // Send the regions to the service for deletion
            try
            {
                // Send the regions to be deleted
                CSCRegion10.Instance().Delete(CAppManager.AppSettings, regionsToDelete);
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException from Delete is rethrown as CRequestValidationEx,
                // keeping the same message and the original as the inner exception. It therefore
                // reaches the outer handler as a validation error.
                throw new CRequestValidationEx(ex.Message, ex);
            }
            catch (Exception)
            {
                // Other exceptions are rethrown unchanged to the outer handler.
                throw;
            }

            // There are no validation issues. Indicate success.
            theServiceResult.Data = true;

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
    /// Sets the display order of a region
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionSetDisplayOrder(CERegion10_JSON Region, bool IsMoveUp)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CERegion10s theRegion10s;
        IEnumerable<CERegion10> theRegion10sSort;
        CERegion10 moveRegion = null;
        int originalDisplayOrder;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Validation

            // Region must be specified with valid ID
            if (Region != null && Region.RegionID != 0)
            {
                // Get the regions between the anchor display order and the move direction
                theRegion10s = CSCRegion10.Instance().GetByForeignKey(null, 0, -1, 1,
                    IsMoveUp ? 1 : 0,
                    Region.DisplayOrder, 0, -1, -1, -1, -1);

                // If the lookup returns null, the method ends with no changes. The same happens
                // earlier when Region is null or its RegionID is 0, and later when no neighbour
                // remains. In each of these cases Data is left as GetServiceResult produced it.
                if (theRegion10s != null)
                {
                    // Sort by display order
                    theRegion10sSort = theRegion10s.OrderBy(o => o.DisplayOrder)
                        .Where(o2 => o2.RegionID != Region.RegionID && o2.DisplayOrder != Region.DisplayOrder);

                    // Get region one up or down to swap with
                    moveRegion = null;
                    // The filtered sequence is lazy, so Any, Last and First each run the ordering
                    // and filter again over theRegion10s.
                    if (theRegion10sSort.Any())
                    {
                        // The region itself, and any region sharing its DisplayOrder, have already
                        // been filtered out. Moving up takes the highest remaining order and
                        // moving down takes the lowest. For example, a region at 5 moving up, with
                        // returned orders 2, 4 and 5, drops the 5 and picks the region at 4.
                        moveRegion = IsMoveUp ? theRegion10sSort.Last() : theRegion10sSort.First();
                    }

                    // Swap display order
                    if (moveRegion != null)
                    {
                        // The anchor's DisplayOrder comes from the Region sent by the client, not
                        // from a fresh read. The two values are exchanged, so 5 and 4 become 4 and
                        // 5.
                        originalDisplayOrder = Region.DisplayOrder;
                        Region.DisplayOrder = moveRegion.DisplayOrder;
                        moveRegion.DisplayOrder = originalDisplayOrder;

                        // The moved region is saved first and becomes the result data. The
                        // neighbour is saved in a separate call, so if that second save throws,
                        // the first save has already been made and an error result is returned.
                        theServiceResult.Data = CSCRegion10.Instance()
                            .Save(CAppManager.AppSettings, Region, "save - reorder region");
                        // The neighbour's saved copy is stored in moveRegion but is not part of
                        // the result.
                        moveRegion = CSCRegion10.Instance()
                            .Save(CAppManager.AppSettings, moveRegion, "save - reorder region");
                    }
                }
            }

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
