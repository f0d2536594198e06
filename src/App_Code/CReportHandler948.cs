/*
 * Report handler that reads its export options from report fields and uses them to build the
 * export file name and the export result. Both option properties convert a raw field into an enum
 * through CUtils.ForceValidEnumValue, passing None as the fallback. The file name and
 * GenerateReport both branch on ExportTemplateType.
 */
using System;
using Welravia.Web.Utils;
using Welravia.Library.Utils;

[Serializable]
public class CReportHandler948 : CReportHandlerBase
{
    private const string MAP_EXPORT_REPORT_TITLE  = "Northwind Market Access Plan Status";

    public enCExportTemplateType948 ExportTemplateType
    {
        get
        {
            var retVal = CUtils.ForceValidEnumValue(GetReportField("ExportTemplateType"), enCExportTemplateType948.None);
            return retVal;
        }
    }

    public enCETriState IsExcludeSupplementarySlides
    {
        get
        {
            var retVal = CUtils.ForceValidEnumValue(GetReportField("IsExcludeSupplementarySlides"), enCETriState.None);
            return retVal;
        }
    }

    public override string GetExportReportFileName()
    {
        var retVal = base.GetExportReportFileName();

        // Only a tri-state of True counts as excluding; None and False both add the suffix, so a
        // MarketAccessPlan export with the field unset gets the base name plus "_sup_slides".
        if (ExportTemplateType == enCExportTemplateType948.MarketAccessPlan && IsExcludeSupplementarySlides != enCETriState.True)
        {
            retVal += "_sup_slides";
        }
        return retVal;
    }
    
    private void setLicensePPT()
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        license.SetLicense(CAppManager.FilePathBase + @"license\Aspose.Slides.lic");
    }

    protected override CExportResult GenerateReport(enCReportExportType reportType)
    {
        switch (ExportTemplateType)
        {
            default:
                return new CExportResult() { Success = false, ExportDownloadPath = "" };
        }
    }
}
