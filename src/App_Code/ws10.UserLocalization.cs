/*
 * Reads and saves a user's localization record through the CSCUserLocalization10 service. The read
 * is keyed by UserID and returns an empty CEUserLocalization10 when nothing is found. The save
 * passes the client's entity, the application settings and the DeepSave flag to the service, and
 * returns whatever the service gives back. Both methods return the base service's result unchanged
 * if it already reports an error, and both record exceptions on the result instead of throwing.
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
    /// Retrieve a single user localization record by primary key.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserLocalizationGetByPrimaryKey(int UserID, bool DeepLoad)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CEUserLocalization10 theUserLocalization10 = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Retrieve Data

            // UserID is the primary key passed to the service, and DeepLoad is forwarded as given.
            theUserLocalization10 = CSCUserLocalization10.Instance().GetByPrimaryKey(UserID, DeepLoad);

            // When the service finds no record, the client gets an empty entity rather than null.
            if (theUserLocalization10 == null) theUserLocalization10 = new CEUserLocalization10();

            #endregion

            #region Populate Result

            theServiceResult.Data = theUserLocalization10;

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
    /// Save a single user localization record.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserLocalizationSave(CEUserLocalization10 UserLocalization, bool DeepSave)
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
            #region Save Record

            // The entity is passed to the service exactly as received, with no checks in this
            // method, under the label save. The service's return value becomes the result data.
            theServiceResult.Data = CSCUserLocalization10.Instance().Save(CAppManager.AppSettings, UserLocalization, "save", DeepSave);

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
