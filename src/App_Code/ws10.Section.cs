/*
 * Provides section data to the web client in two ways: an ordered list of planner sections built
 * from ProjectHandler, and a single section read by key through CSCSection10. Both methods return
 * a CServiceResult and exit early if the base service has already flagged an error. When a call
 * completes, neither returns null data; each substitutes an empty list or an empty entity.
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
using System.Collections.Generic;

/// <summary>
/// Summary description for the ws10 class.
/// </summary>
public partial class ws10 : CBaseWebService
{

    /// <summary>
    /// Web method to retrieve a list of CESection10s all online Select Orderings
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult SectionGetAllOrdered(bool IncludeQuestionSections)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CServiceDataEnumerable theServiceData = null;
        CESection10s theSection10s = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Initialize Variables

            theServiceData = new CServiceDataEnumerable();

            #endregion

            #region Retrieve Sections

            // When IncludeQuestionSections is true, a new list is built with the filtered sections
            // first and every entry of PlannerSections after them. The result keeps that order.
            if (IncludeQuestionSections)
            {
                theSection10s = new CESection10s();

                // The filter argument is always true in this branch.
                theSection10s.AddRange(ProjectHandler.FilteredPlannerSections(IncludeQuestionSections));
                theSection10s.AddRange(ProjectHandler.PlannerSections);
            }
            else
            {
                // Without question sections, the list from ProjectHandler.PlannerSections is
                // assigned directly, without building a new collection here.
                theSection10s = ProjectHandler.PlannerSections;
            }

            // Only the else branch can leave theSection10s null, because the other branch always
            // creates a new list.
            if (theSection10s == null) theSection10s = new CESection10s();

            theServiceData.SetValue(theSection10s);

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
    /// Retrieve a single section record by primary key.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult SectionGetByPrimaryKey(int SectionID, bool DeepLoad)
    {
        #region Variables

        CServiceResult theServiceResult = null;
        CESection10 theSection10 = null;

        #endregion

        #region Initialize

        theServiceResult = GetServiceResult();
        if (IsServiceResultError(theServiceResult)) return theServiceResult;

        #endregion

        try
        {
            #region Retrieve Data

            theSection10 = CSCSection10.Instance().GetByPrimaryKey(SectionID, DeepLoad);

            // A missing section yields an empty CESection10 rather than null data.
            if (theSection10 == null) theSection10 = new CESection10();

            #endregion

            #region Populate Result

            theServiceResult.Data = theSection10;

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
