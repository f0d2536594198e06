/*
 * Builds reports for the cost calculator. GenerateReport loads the Aspose.Slides license, then
 * fills the PowerPoint template with the report fields and chart lookup. It appends .pptx or .ppt
 * according to the presentation's save format. Any other export type returns an unsuccessful
 * result with no path. GenerateCostsEmail pairs semicolon-separated field ids with values and
 * selects the costs Word template through DocumentId. It then requests a Word export through
 * Generate and attaches the file at the returned path to an HTML email.
 */
using Aspose.Slides.Export;
using Welravia.Library.Utils;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using Welravia.Web.Utils;

[Serializable]
public class CReportHandler887 : CReportHandlerBase
{
    const string REPORT_TITLE = "Ironwell Hospital Cost Calculator";

    #region Report Handler Properties

    public enCExportTemplateType10 ExportTemplateType
    {
        get
        {
            // A missing or unrecognized ExportTemplateType field yields None rather than an
            // exception.
            var result = CUtils.ForceValidEnumValue<enCExportTemplateType10>(this.GetReportField("ExportTemplateType"), enCExportTemplateType10.None);
            return result;
        }
    }

    public override string TemplatePresentationFilePath
    {
        get
        {
            // Template lookup accepts either the old or the new PowerPoint extension.
            return this.GetTemplateFilePath("Template_PresentationReport", new string[] { ".ppt", ".pptx" });
        }
    }

    public override string TemplateWordFilePath
    {
        get
        {
            // GenerateCostsEmail sets DocumentId to "costs_details", which picks the costs
            // template; any other id uses the model report template.
            switch (this.DocumentId)
            {
        	    case "costs_details":
                    return this.GetTemplateFilePath("Template_ModelCosts", new string[] { ".doc", ".docx" });
        	    default:
                    return this.GetTemplateFilePath("Template_ModelReport", new string[] { ".doc", ".docx" });
            }
        }
    }

    private void setLicensePPT()
    {
        Aspose.Slides.License oPPtLic = new Aspose.Slides.License();
        // The license file is read from a "license" folder under the application file base path.
        oPPtLic.SetLicense(string.Concat(CAppManager.FilePathBase, "license\\Aspose.Slides.lic"));
    }

    protected override CExportResult GenerateReport(enCReportExportType reportType)
    {
        CExportResult result = new CExportResult();
        // A path relative to the project file base and without an extension; the extension is
        // appended only after generation, once the save format is known.
        string fileDownloadPath = this.UserExportPathSuffix + this.GetExportReportFileName();
        CPresentation oPPT = null;
        this.setLicensePPT();
        
        if (reportType == enCReportExportType.PPT)
        {
            oPPT = new CPresentation(
                        CAppManager.ProjectFilePathBase + fileDownloadPath,
                        this.TemplatePresentationFilePath,
                        this.ReportFields,
                        this.ChartFileLookup,
                        REPORT_TITLE
                        );
            oPPT.GenerateFromTemplate();
            // For example, a presentation saved as Pptx gives "...\Export\name.pptx"; any other
            // format gives ".ppt".
            fileDownloadPath += (oPPT.ExportFormatType == SaveFormat.Pptx) ? ".pptx" : ".ppt";
            result.Success = oPPT.Success;
            result.ExportDownloadPath = fileDownloadPath;
            return result;
        }

        // Only PPT is produced here; other report types return Success false and a null download
        // path.
        result.Success = false;
        result.ExportDownloadPath = null;
        return result;
    }

    #endregion

    #region Email Costs

    private IEnumerable<string> getKeyDelimitedList(string value)
    {
        // Empty entries are dropped, so "A;;B;" yields A and B.
        return value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// generates a email for datatable fields email
    /// </summary>
    public CEmailDetail GenerateCostsEmail(string Email, string Fields, string Values)
    {
        CEmailDetail email = new CEmailDetail();

        // Must be set before Generate so that TemplateWordFilePath chooses the costs template.
        this.DocumentId = "costs_details";
        this.FieldIDs.AddRange(this.getKeyDelimitedList(Fields));
        int k = 0;
        List<string> sValues = new List<string>();
        // Values keep their empty entries, so an empty value still takes its slot. Values pair
        // with FieldIDs by index: surplus values are ignored, and fields past the last value get
        // no entry.
        sValues.AddRange(Values.Split(new char[] { ';' }));
        foreach (var s in sValues)
        {
            if (k >= this.FieldIDs.Count)
                break;
            // Each value is made a non-null string and HTML-decoded before it is stored under its
            // field id.
            this.ReportFields.Add(this.FieldIDs[k++], CLibraryUtils.HtmlDecode(CLibraryUtils.ForceString(s)));
        }

        this.ExportType = enCReportExportType.WordDocx;

        // get mail options and report objects
        CExportResult result = this.Generate(false);
        email.ToEmail = Email;
        email.Subject = "Additional Costs";
        email.IsBodyHTML = true;
        email.Body = "";
        // The attachment is opened from the project file base plus the path returned by Generate.
        Attachment oReport = new Attachment(CAppManager.ProjectFilePathBase + result.ExportDownloadPath);
        email.Attachments.Add(oReport);
        
        // done.
        return email;
    }

    #endregion
}
