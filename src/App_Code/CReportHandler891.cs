/*
 * Builds the reports for this project on top of the shared report handler. The document ID picks
 * the PowerPoint and Word template names. For the user admin report, GenerateReport first sets a
 * dated export name and fills ReportFields with a user table; other document IDs use the fields
 * already populated from the request. Output is produced only for the PPT export type: a
 * CPresentation is built from the chosen template, ReportFields and ChartFileLookup, after a
 * file-based Slides license has been loaded.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Web;

//dll 
using Welravia.Web.Utils;
using Welravia.Library.Data;
using Welravia.Library.Utils;
using Welravia.Library.Types;
using Welravia.Library.Exceptions;
using Welravia.Base.Business.Client;
using Welravia.Base.Business.FactoryGenerator;
using CalculationEngine;

//Import Spreadsheetgear
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;

using Aspose.Words.Reporting;
using Aspose.Slides;

using Base.Service.Client;
using Aspose.Words;

[Serializable]
public class CReportHandler891 : CReportHandlerBase
{

    private const string REPORT_TITLE = "GH Waste Calculator";
    /// <summary>
    /// Each branch passes a base template name to GetTemplateFilePath, which tries ".ppt" before
    /// ".pptx" and returns an empty string when neither file exists.
    /// </summary>
    public override string TemplatePresentationFilePath
    {
        get
        {
            // DocumentId holds the enum member's name as text, so the test is an exact,
            // case-sensitive string comparison.
            if (DocumentId == enCExportDocumentId891.UserAdminReport.ToString())
            {
                return this.GetTemplateFilePath("Template_UserAdminReport", new string[] { ".ppt", ".pptx" });
            }
            else if (DocumentId == enCExportDocumentId891.ExportPatientLevel.ToString())
            {
                return this.GetTemplateFilePath("Template_PresentationReport", new string[] { ".ppt", ".pptx" });
            }
            else
            {
                return this.GetTemplateFilePath("Template_PresentationReport_Plan", new string[] { ".ppt", ".pptx" });
            }
           
        }
    }
    /// <summary>
    /// Uses the same DocumentId choice as the presentation path, but with Word templates and ".doc"
    /// tried before ".docx".
    /// </summary>
    public override string TemplateWordFilePath
    {
        get
        {
            if (DocumentId == enCExportDocumentId891.UserAdminReport.ToString())
            {
                return this.GetTemplateFilePath("Template_UserAdminReport", new string[] { ".doc", ".docx" });
            }
            else if (DocumentId == enCExportDocumentId891.ExportPatientLevel.ToString())
            {
                return this.GetTemplateFilePath("Template_ModelReport", new string[] { ".doc", ".docx" });
            }
            else
            {
                return this.GetTemplateFilePath("Template_ModelReport_Plan", new string[] { ".doc", ".docx" });
            }

        }
    }

    private void setLicensePPT()
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        // Loads the license from a file under CAppManager.FilePathBase; GenerateReport calls this
        // before every presentation is built.
        license.SetLicense(CAppManager.FilePathBase + @"license\Aspose.Slides.lic");
    }

    /// <summary>
    /// Fills ReportFields with a table the presentation template reads through keys of the form
    /// USERS_COL{column}_ROW{row} plus a style suffix. Row 0 is the header and each user takes the
    /// next row. The dictionary is assigned as a whole at the end, so any fields populated earlier
    /// are replaced.
    /// </summary>
    private void configureUserAdminReportFields()
    {
        var fieldDict = new Dictionary<string, string>();
        Dictionary<string, string> dictChart = this.ChartFileLookup;

        // Each returned user becomes one body row of the table.
        var lUsers = CSCUser.Instance().GetByForeignKey(0, null, null, -1, Base.Business.Entities.enColUser.Email, true);
        Base.Business.Entities.enColUser[] propList = new Base.Business.Entities.enColUser[] { Base.Business.Entities.enColUser.Email, Base.Business.Entities.enColUser.FirstName, Base.Business.Entities.enColUser.LastName, Base.Business.Entities.enColUser.LastLogin, Base.Business.Entities.enColUser.LoginNum, Base.Business.Entities.enColUser.IsLocked };

        // propList is used here only for its count, so USERS_COLS is 6 + 1 = 7, which matches the
        // seven cells written for each row.
        fieldDict.Add("USERS_COLS", (propList.Count() + 1).ToString());
        // Counts only the users; with 3 users this is "3", while the keys run from ROW0 (the
        // header) to ROW3.
        fieldDict.Add("USERS_ROWS", lUsers.Count().ToString());

        int row = 0;

        int col = 0;
        // The header row uses a fixed style suffix for all seven cells; col++ moves the key from
        // COL0 to COL6 across these lines.
        fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TC7FFFFFFF_BGff4f81bd" + "_CMT", "First Name");
        fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TC7FFFFFFF_BGff4f81bd" + "_CMT", "Last Name");
        fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TC7FFFFFFF_BGff4f81bd" + "_CMT", "Email");
        fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TC7FFFFFFF_BGff4f81bd" + "_CMT", "Login Count");
        fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TC7FFFFFFF_BGff4f81bd" + "_CMT", "Last Login");
        fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TC7FFFFFFF_BGff4f81bd" + "_CMT", "Role");
        fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TC7FFFFFFF_BGff4f81bd" + "_CMT", "Status");

        row++;

        string bg = "F1EFEC";

        foreach (var user in lUsers)
        {
            // Alternates the background suffix by row parity: the first user, on row 1, gets
            // "d0d8e8", and row 2 gets "e9edf4".
            if ((row & 1) == 1)
                bg = "d0d8e8";
            else
                bg = "e9edf4";

            // Resets the column for each user so that every row again uses the keys COL0 to COL6.
            col = 0;
            fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TCff000000_BG7F" + bg + "_CMT", user.FirstName);
            fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TCff000000_BG7F" + bg + "_CMT", user.LastName);
            fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TCff000000_BG7F" + bg + "_CMT", user.Email);
            fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TCff000000_BG7F" + bg + "_CMT", user.LoginNum + "");
            fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TCff000000_BG7F" + bg + "_CMT", user.LastLogin + "");

            // Roles are looked up separately for each user, which means one service call per row.
            var lassemblies = CSCUserRole.Instance().GetByForeignKey(user.UserID, 0, 0, Base.Business.Entities.enColUserRole.None, true);

            // Only the first role is shown; a user with no roles gets an empty cell.
            fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TCff000000_BG7F" + bg + "_CMT", lassemblies.Count() > 0 ? lassemblies[0].RoleIDName : "");
            // Only an IsLocked value of exactly true shows "Deactivated"; any other value shows
            // "Active".
            fieldDict.Add("USERS_COL" + col++ + "_ROW" + row + "_TCff000000_BG7F" + bg + "_CMT", user.IsLocked != true ? "Active" : "Deactivated");
           
            row++;
        }

        ReportFields = fieldDict;
    }

    /// <summary>
    /// Replaces the base dispatch for this project, so controller-mode export is not used here. PPT
    /// is the only type that produces a file; every other type returns Success false with a null
    /// download path.
    /// </summary>
    protected override CExportResult GenerateReport(enCReportExportType reportType)
    {
        if (DocumentId == enCExportDocumentId891.UserAdminReport.ToString())
        {
            // The date parts are plain integers, so the month and day are not zero-padded.
            this.ExportFileName = string.Format("User_Admin_Report_{0}_{1}_{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            configureUserAdminReportFields();
        }
        
        CExportResult exportResult = new CExportResult();

        // The path is relative to the user's export directory and has no extension yet; the
        // extension is appended after generation.
        string strExportFile = this.UserExportPathSuffix + this.GetExportReportFileName();
        CPresentation report = null;

        //Fix: Free Version - Licenses expire after 30 days, so must use file based license
        setLicensePPT();

        if (reportType == enCReportExportType.PPT)
        {
            // CPresentation receives an absolute path under CAppManager.ProjectFilePathBase
            // together with the template chosen by DocumentId.
            report = new CPresentation(CAppManager.ProjectFilePathBase + strExportFile, this.TemplatePresentationFilePath,
                                           this.ReportFields, this.ChartFileLookup, REPORT_TITLE);
            report.GenerateFromTemplate();

            //check File Extension...
            strExportFile += (report.ExportFormatType == Aspose.Slides.Export.SaveFormat.Pptx ? ".pptx" : ".ppt"); //Sets the Report's File Extension AFTER Publishing (minor Kludge...)

            // The returned download path stays relative, joining the user suffix, the file name
            // and the extension.
            exportResult.Success = report.Success;
            exportResult.ExportDownloadPath = strExportFile;

            return exportResult;
        }

        exportResult.Success = false;
        exportResult.ExportDownloadPath = null;

        return exportResult;
    }

    #region Private Helper Methods

    private IEnumerable<string> getKeyDelimitedList(string value)
    {
        return value.Split(new char[] { ';', }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }
    #endregion Private Helper Methods

}
