/*
 * Part of the project 947 web service, exposing value messages, login and export history
 * aggregates, and platform default request roles to script callers. Each method takes the
 * session's service result, returns it early on an error, and otherwise calls a service client
 * inside try/catch, with ConfigureExceptionResult handling failures. List methods wrap their
 * collections in CServiceDataEnumerable, and the two history methods also pass the signed-in
 * user's ID and copy the returned item count. A private row class for email tables closes the
 * file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using Welravia.Library.Utils;
using Base.Business.Entities;
using Project947.Business.Entities;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using Project947.Service.Client;
using Project984.Service.Client;
using Project1024.Service.Client;
using Project1010.Service.Client;

public partial class ws947 : CBaseWebService
{
    #region ValueMessage
    [WebMethod(EnableSession = true)]
    public CServiceResult ValueMessageGetByPrimaryKey(int ValueMessageID, bool DeepLoad)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            // DeepLoad goes to the service client unchanged, and a missing message comes back as a
            // blank CEValueMessage947 instead of null.
            CEValueMessage947 item = CSCValueMessage947.Instance().GetByPrimaryKey(ValueMessageID, DeepLoad);
            if (item == null)
            {
                item = new CEValueMessage947();
            }

            result.Data = item;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }

        return result;
    }
    #endregion ValueMessage

    #region ValueMessage
    [WebMethod(EnableSession = true)]
    public CServiceResult ValueMessageGetByForeignKey(int ValueMessageCategoryID, int SubsectionID, enColValueMessage947 SortColumn, bool SortAscending, int PageSize, int PageNum, bool DeepLoad)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CServiceDataEnumerable sde = new CServiceDataEnumerable();

            // The page is fetched without DeepLoad; that flag takes effect only in the badge step
            // below.
            CEValueMessage947s items = CSCValueMessage947.Instance().GetByForeignKey(ValueMessageCategoryID, SubsectionID, SortColumn, SortAscending, PageSize, PageNum);
            if (items == null)
            {
                items = new CEValueMessage947s();
            }

            if (DeepLoad)
            {
                // All badges are loaded once and matched in memory, so the cost grows with
                // messages times badges. Example: badges for message IDs 5, 5 and 7 give message 5
                // two badges and message 7 one, while any other message gets an empty array.
                var valueMessageCategoryBadges = CSCValueMessageCategoryBadge947.Instance().GetAll();
                foreach (var valueMessage in items)
                {
                    var vmBadges = new List<CEValueMessageCategoryBadge947>();
                    foreach (var badge in valueMessageCategoryBadges)
                    {
                        if (badge.ValueMessageID == valueMessage.ValueMessageID)
                        {
                            vmBadges.Add(badge);
                        }
                    }
                    // This replaces whatever badge array the service client had set on the
                    // message.
                    valueMessage.ValueMessageCategoryBadges = vmBadges.ToArray();
                }
            }

            sde.SetValue(items);

            result.Data = sde;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }

        return result;
    }
    #endregion ValueMessage

    #region LoginAccessHistoryAggregate
    [WebMethod(EnableSession = true)]
    public CServiceResult LoginAccessHistoryAggregateGetByForeignKey(int UserID, int CountryID, int RoleID, DateTime DateFrom, DateTime DateTo, int IsUserDeleted, bool DeepLoad, enColLoginAccessHistory947Aggregate SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CServiceDataEnumerable sde = new CServiceDataEnumerable();
            // The session's AuthUserID is passed alongside the UserID filter, so the service
            // receives both the caller and the user being filtered on, followed by dates, deletion
            // flag, sort and paging.
            CELoginAccessHistory947Aggregates items = CSCLoginAccessHistory947.Instance().GetLoginAccessHistory947Aggregate(AuthUserID, UserID, CountryID, RoleID, DateFrom, DateTo, IsUserDeleted, SortColumn
                , SortAscending, PageSize, PageNum);

            sde.SetValue(items);
            // The collection's NumItems is copied onto the wrapper after SetValue, so the client
            // gets the count the service reported together with the page.
            sde.NumItems = items.NumItems;
            result.Data = sde;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }

        return result;
    }
    #endregion LoginAccessHistoryAggregate

    #region ExportHistoryAggregate
    [WebMethod(EnableSession = true)]
    public CServiceResult ExportHistoryAggregateGetByForeignKey(int UserID, int CountryID, int RoleID, DateTime DateFrom, DateTime DateTo, int IsUserDeleted, bool DeepLoad, enColExportHistory947Aggregate SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CServiceDataEnumerable sde = new CServiceDataEnumerable();
            // Same shape as the login history method: caller ID first, then filters, sort and
            // paging, with NumItems copied to the wrapper.
            CEExportHistory947Aggregates items = CSCExportHistory947.Instance().GetExportHistory947Aggregate(AuthUserID, UserID, CountryID, RoleID, DateFrom, DateTo, IsUserDeleted, SortColumn, SortAscending, PageSize, PageNum);
            sde.SetValue(items);
            sde.NumItems = items.NumItems;
            result.Data = sde;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }
    #endregion ExportHistoryAggregate

    #region PlatformDefaultRequestRole
    /// <summary>
    /// With IsObjectParametersBased set, each parameter's CAttributeParameter pairs it with a value
    /// of 0, None or true for the web method framework.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
    public CServiceResult PlatformDefaultRequestRoleGetByForeignKey([CAttributeParameter(0)] int PlatformID, [CAttributeParameter(0)] int RoleID, [CAttributeParameter(enColPlatformDefaultRequestRole.None)] enColPlatformDefaultRequestRole SortColumn, [CAttributeParameter(true)] bool SortAscending, [CAttributeParameter(0)] int PageSize, [CAttributeParameter(0)] int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CServiceDataEnumerable sde = new CServiceDataEnumerable();
            CEPlatformDefaultRequestRoles items = null;

            // The summary call on CSCProject947 supplies the rows, and a null reply becomes an
            // empty collection so callers always receive a list.
            items = CSCProject947.Instance().PlatformDefaultRequestRoleGetByForeignKeySummary(PlatformID, RoleID, SortColumn, SortAscending, PageSize, PageNum);

            if (items == null)
            {
                items = new CEPlatformDefaultRequestRoles();
            }

            sde.SetValue(items);

            result.Data = sde;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }
        return result;
    }
    #endregion PlatformDefaultRequestRole

    #region Test
    /// <summary>
    /// Private holder for one heading and content row of an email table, with optional CSS for each
    /// cell and a flag marking HTML content; both constructors leave every string non-null.
    /// </summary>
    private class CEmailTableRow947
    {
        public string Heading { get; set; }
        public string Content { get; set; }
        public bool IsContentHTML { get; set; }
        public string HeadingCellCss { get; set; }
        public string ContentCellCss { get; set; }

        public CEmailTableRow947()
        {
            this.Heading = "";
            this.Content = "";
            this.IsContentHTML = false;
            this.HeadingCellCss = "";
            this.ContentCellCss = "";
        }

        /// <summary>
        /// Takes heading and content as given, while the HTML flag stays false and both CSS strings
        /// stay empty.
        /// </summary>
        public CEmailTableRow947(string mHeading, string mContent)
        {
            this.Heading = mHeading;
            this.Content = mContent;
            this.IsContentHTML = false;
            this.HeadingCellCss = "";
            this.ContentCellCss = "";
        }
    }

    #endregion
}
