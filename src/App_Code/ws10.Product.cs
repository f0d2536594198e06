/*
 * Returns one page of products, filtered by name, permission and active flag, inside a
 * CServiceResult. There are two ways to retrieve them. When a paged request asks for DisplayOrder
 * sorting, the full set is fetched with no sort or paging and handed to CUtils.SetSortedEntityList
 * along with the caller's direction and page values. Otherwise the CSCProduct10 service does the
 * sorting and paging itself. Errors raised inside the try are recorded on the result by
 * ConfigureExceptionResult.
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
    /// Web method to retrieve a list of CEProduct10s by Foreign Keys with the group of parameters: Name, PermissionID, IsActive, SortColumn, SortAscending, PageSize, PageNum
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductGetByForeignKey(string Name, int PermissionID, int IsActive, enColProduct10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CServiceDataEnumerable theServiceData = null;
        CEProduct10s theProduct10s = null;
        CEProduct10s theProduct10sSort = null;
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
            theProduct10s = new CEProduct10s();
            // For example, PageSize 20 with SortColumn DisplayOrder takes the local sort path.
            // PageSize 0 with DisplayOrder, or any other column, goes straight to the service.
            isSortDisplayOrder = (PageSize != 0 && SortColumn == enColProduct10.DisplayOrder);

            #endregion

            #region Retrieve Products

            if (isSortDisplayOrder)
            {
                // The service gets enColProduct10.Unknown and zero page values. Ordering by
                // DisplayOrder, and the caller's PageNum and PageSize, are left to
                // SetSortedEntityList.
                theProduct10sSort = CSCProduct10.Instance().GetByForeignKey(Name, PermissionID, IsActive, -1, -1, 0,
                    enColProduct10.Unknown, true, 0, 0);

                if (theProduct10sSort == null) theProduct10sSort = new CEProduct10s();

                // theEntityList is a separate variable that holds the same object as
                // theProduct10s. Only changes made to that list in place reach theProduct10s; a
                // new list assigned through the ref parameter would not.
                IEntityList theEntityList = theProduct10s;
                CUtils.SetSortedEntityList<CEProduct10>(CUtils.GetProperty<CEProduct10>(o => o.DisplayOrder), theProduct10sSort, SortAscending, PageNum, PageSize, ref theEntityList);
            }
            else
            {
                theProduct10s = CSCProduct10.Instance().GetByForeignKey(Name, PermissionID, IsActive, -1, -1, 0, SortColumn, SortAscending, PageSize, PageNum);
            }

            // This covers a null result from the service in the else branch; the sort branch
            // already starts from an empty list.
            if (theProduct10s == null) theProduct10s = new CEProduct10s();

            theServiceData.SetValue(theProduct10s);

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
