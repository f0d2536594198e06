/*
 * Script-callable web service for project 922, where every method follows one pattern: take the
 * session's service result, return it at once if it already holds an error, and otherwise do the
 * work inside try/catch, with ConfigureExceptionResult recording any exception.
 * ExportRenderAllChartImages writes chart images and title lists into a per-user folder, then has
 * the project report handler build the export from that folder. The section methods wrap service
 * lookups, and LanguageDirectoryExists checks for a content folder on disk.
 */
using System;
using System.Text;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Services;
using System.Collections.Generic;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using Base.Business.Entities;
using Project922.Business.Entities;
using Project922.Service.Client;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[ScriptService]
public class ws922 : CBaseWebService
{
    /// <summary>
    /// Casts the application-wide handler, so the configured handler must be a CProjectHandler922
    /// or this property throws InvalidCastException.
    /// </summary>
    public CProjectHandler922 ProjectHandler { get { return (CProjectHandler922)CAppManager.ProjectHandler; } }

    public ws922()
    {

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ExportRenderAllChartImages(CExportChartResult922 ExportResult)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            if (ExportResult == null)
            {
                // A null request becomes a default result object, so the chart lists and flags
                // below read its default values.
                ExportResult = new CExportChartResult922();
            }

            // Example: user 42 exports into "{ProjectFilePathBase}User/42/Export/", with one
            // subfolder per chart group beneath it.
            String exportFilePathBase = string.Format("{0}User/{1}/Export/", CAppManager.ProjectFilePathBase, AuthUserID);

            Dictionary<String, CExportChartItem922[]> chartDictionary = new Dictionary<string, CExportChartItem922[]>();
            // Both groups share this counter, so numbering carries on: with three BIM charts named
            // chart-1 to chart-3, the first fracture chart becomes chart-4.
            int imageIndex = 1;

            // The dictionary keys also serve as the subfolder names.
            chartDictionary.Add("MODEL_BIM_CHARTS", ExportResult.ChartListBIM);
            chartDictionary.Add("MODEL_FRACTURE_CHARTS", ExportResult.ChartListFracture);

            foreach (String chartKey in chartDictionary.Keys)
            {
                StringBuilder titleText = new StringBuilder();

                string exportFilePath = exportFilePathBase + chartKey + "/";
                CExportChartItem922[] chartList = chartDictionary[chartKey];

                if (!System.IO.Directory.Exists(exportFilePath))
                {
                    // The folder is created before any image is written, and titles.txt is written
                    // for every group, left empty when the group has no charts.
                    CUtils.CreateDirectory(exportFilePath);
                }

                if (chartList != null && chartList.Any())
                {
                    foreach (CExportChartItem922 chart in chartList)
                    {
                        string imageFileName = string.Format("chart-{0}", imageIndex++);

                        CChartExporter cce = new CChartExporter(chart.SVG, "", exportFilePath, 800, enCChartFileExportType.PNG);
                        cce.ExportToFile(imageFileName);

                        // Each titles.txt line pairs an image file with its title, such as
                        // "chart-1.png|Sales", after ForceString is applied to the title.
                        titleText.AppendLine(string.Format("{0}.png|{1}", imageFileName, CLibraryUtils.ForceString(chart.Title)));
                    }
                }

                System.IO.File.WriteAllText(exportFilePath + "titles.txt", titleText.ToString());
            }




            // The report step runs only after every image and title file exists; it receives the
            // folder path in ExportChartFilePathBase, the PPT flag as "1" or "0", and the version
            // ID.
            CReportHandlerBase reportHandler = ProjectHandler.GetReportHandlerInstance();
            reportHandler.ReportFields.Add("IsPPT", string.Format("{0}", ExportResult.IsExportPPT ? 1 : 0));
            reportHandler.ReportFields.Add("PresentationVersionID", ExportResult.PresentationVersionID.ToString());
            reportHandler.ReportFields.Add("ExportChartFilePathBase", exportFilePathBase);

            reportHandler.ExportType = enCReportExportType.Dynamic;
            CExportResult r = null;
            r = reportHandler.Generate();

            // Data holds the download path, or an empty string when Generate returns null; an
            // exception sets it to false instead.
            result.Data = r != null ? r.ExportDownloadPath : "";
        }
        catch (Exception ex)
        {
            result.Data = false;
            ConfigureExceptionResult(ex, result);
        }

        return result;
    }

    #region Section
    [WebMethod(EnableSession = true)]
    public CServiceResult SectionGetByForeignKey(enColSection922 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CServiceDataEnumerable sde = new CServiceDataEnumerable();
            CESection922s items = new CESection922s();

            items = CSCSection922.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            // A null reply becomes an empty collection, so the client always receives a list.
            if (items == null)
            {
                items = new CESection922s();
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

    [WebMethod(EnableSession = true)]
    public CServiceResult SectionGetByPrimaryKey(int SectionID)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            CESection922 item = CSCSection922.Instance().GetByPrimaryKey(SectionID);
            // A missing section comes back as a blank CESection922 instead of null.
            if (item == null)
            {
                item = new CESection922();
            }

            result.Data = item;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }

        return result;
    }
    #endregion Section

    #region Content
    [WebMethod(EnableSession = true)]
    public CServiceResult LanguageDirectoryExists(string Language)
    {
        CServiceResult result = GetServiceResult();
        if (IsServiceResultError(result))
        {
            return result;
        }

        try
        {
            bool doesDirectoryExist = false;

            // Lowercasing makes "EN" and "en" check the same folder, and an empty name returns
            // false without touching the disk.
            Language = CLibraryUtils.ForceString(Language).ToLower();

            if (Language != "")
            {
                // The path is the project's content folder under the application root, keyed by
                // the integer project number, with the language name appended as the last segment.
                string d = Server.MapPath("~/modules/UserControls/home/private/" + (int)CAppManager.ProjectNo + "/content/") + Language;

                doesDirectoryExist = System.IO.Directory.Exists(d);
            }

            result.Data = doesDirectoryExist;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, result);
        }

        return result;
    }
    #endregion
}
