/*
 * Builds downloadable reports of two kinds, chosen by the ExportTemplateType report field: a
 * SiteStats spreadsheet of export-history aggregates filled into an Excel template through
 * SpreadsheetGear, and a Dossier PowerPoint assembled with Aspose.Slides by cloning slides from
 * template .pptx files. GenerateReport picks the builder, then decides which download path to
 * return. For the dossier, a JSON list of selections drives the run: each one appends either an
 * external section or payer-type, hurdle and value-message slides whose tokens and notes are then
 * filled. Lookups loaded from service clients are built lazily and shared across selections. A
 * Slides.Count taken before each append marks which new slides a token pass may touch.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Project984.Business.Entities;
using Project984.Service.Client;
using Base.Business.Entities;
using Base.Service.Client;

using Aspose.Slides;
using Aspose.Slides.Export;
using Aspose.Slides.Pptx;

using SpreadsheetGear;
using SpreadsheetGear.Drawing;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

using Project984.Data.DataAccess;


[Serializable]
public class CReportHandler984 : CReportHandlerBase
{
    /// <summary>
    /// Every new handler sets the Aspose.Slides license before any presentation is built, so the
    /// slides this instance produces run under the license file.
    /// </summary>
    public CReportHandler984()
    {
        SetLicensePPT();
    }

    /// <summary>
    /// Static, so it can be called without a handler; the license file is read from the license
    /// folder under CAppManager.FilePathBase.
    /// </summary>
    public static void SetLicensePPT()
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        license.SetLicense(CAppManager.FilePathBase + @"license\" + @"Aspose.Slides.lic");
    }

    public enCExportTemplateType984 ExportTemplateType
    {
        get
        {
            // Missing or invalid values become None. With None, GenerateReport builds no file and
            // never sets Success, but it still fills in the download path and print flag.
            enCExportTemplateType984 enumVal = CUtils.ForceValidEnumValue(GetReportField("ExportTemplateType"), enCExportTemplateType984.None);
            return enumVal;
        }
    }

    public string SiteStatsExcelTemplateFilePath
    {
        // Resolves the SiteStats template through the base class, accepting either spreadsheet
        // extension.
        get { return GetTemplateFilePath("Template_SiteStats", new string[] { ".xls", ".xlsx" }); }
    }

    /// <summary>
    /// Builds the file for the chosen template type, then fills a CExportResult. The full path and
    /// the suffix path both begin as base plus file name, and each gets the extension of the file
    /// that was written. ExportDownloadPath is finally set from the website-path flag below, so it
    /// is either a bare file name or the suffix path.
    /// </summary>
    protected override CExportResult GenerateReport(enCReportExportType reportType)
    {
        CExportResult ret = new CExportResult();

        string exportFileName = GetExportReportFileName();
        string exportFileNamePathSuffix = UserExportPathSuffix + exportFileName;
        string exportFileNamePathFull = UserExportPathBase + exportFileName;

        if (ExportTemplateType == enCExportTemplateType984.SiteStats)
        {
            // The builder is given the name without an extension. ".xls" is then added to both
            // paths, whichever template extension was found.
            GenerateSiteStatsReport(exportFileName);
            exportFileNamePathFull += ".xls";
            exportFileNamePathSuffix += ".xls";

            ret.Success = true;
            ret.ExportDownloadPath = exportFileNamePathFull;
        }
        else if (ExportTemplateType == enCExportTemplateType984.Dossier)
        {
            // exportDossierPowerPoint saves to UserExportPathBase + name + ".pptx", which matches
            // the extension added to the paths here.
            exportDossierPowerPoint(exportFileName);
            exportFileNamePathFull += ".pptx";
            exportFileNamePathSuffix += ".pptx";

            ret.Success = true;
            ret.ExportDownloadPath = exportFileNamePathFull;

            // record to export history

            CEExportHistory984 export = new CEExportHistory984()
            {
                UserID = (int)AuthUserID,
                DateExport = DateTime.Now
            };

            // Only dossier exports are recorded. A failed history save is logged and swallowed, so
            // the file that was already written is still returned as a success.
            try
            {
                CSCExportHistory984.Instance().Save(CAppManager.AppSettings, export, "dossier export");
            }
            catch (Exception ex)
            {
                // ignore errors
                CUtils.Log(ex);
            }
        }


        // With Yes, only the file name is returned; for example, a full path ending in abc.pptx
        // becomes abc.pptx, and IsFilePathExport is cleared. In every other case the user-relative
        // suffix path is returned.
        if (IsExportWebsitePath == enCETriState.Yes)
        {
            ret.ExportDownloadPath = Path.GetFileName(ret.ExportDownloadPath);
            ret.IsFilePathExport = false;
        }
        else
        {
            ret.ExportDownloadPath = exportFileNamePathSuffix;
        }

        // Only the tri-state value Yes counts as print; No and any other value give false.
        ret.IsPrint = IsPrint == enCETriState.Yes;

        return ret;

    }


    /// <summary>
    /// Writes one cell of the active worksheet at (row, col), then moves col one to the right, so
    /// repeated calls fill a row from left to right. Both cursors are passed by ref because
    /// SetWorksheetCellText takes them that way.
    /// </summary>
    private void AddCellTextAndIncrementCol(ref int row, ref int col, string text, CExcel excel)
    {
        excel.SetWorksheetCellText(ref row, ref col, text, excel.ActiveWorksheet.Index, false, false, -1);
        col++;
    }


    /// <summary>
    /// Opens the SiteStats template and fills two sheets. Worksheet index 1 gets one row per
    /// export-history aggregate; worksheet index 0 gets the filter values at fixed cells and a
    /// generation timestamp. The workbook is then exported under fileName into the user's export
    /// folder.
    /// </summary>
    private void GenerateSiteStatsReport(string fileName)
    {
        CExcel excel = new CExcel(SiteStatsExcelTemplateFilePath);

        // These dates mean "no date filter". ForceDate falls back to them when a field is missing
        // or invalid, and comparing against them later decides whether a date is printed on the
        // summary sheet.
        DateTime minDate = new DateTime(1900, 1, 1);
        DateTime maxDate = new DateTime(2099, 12, 31);

        // An ID of 0 means the filter is not set. A nonzero ID is passed to the query and also
        // causes its display text to be written on the summary sheet.
        int filterCountryID = CUtils.ForceInt(GetReportField("FilterCountry"), 0);
        int filterUserRoleID = CUtils.ForceInt(GetReportField("FilterRole"), 0);

        DateTime filterDateFrom = CUtils.ForceDate(GetReportField("FilterDateFrom"), minDate);
        DateTime filterDateTo = CUtils.ForceDate(GetReportField("FilterDateTo"), maxDate);

        // row and col are shared cursors that both the data loop and the filter section reposition
        // before each write.
        int row = 0;
        int col = 0;

        IRange range = null;

        // Data rows alternate between dataRowColor4 and dataRowColor3.
        Color dataRowColor1 = SpreadsheetGear.Drawing.Color.FromArgb(247, 247, 247);
        Color dataRowColor2 = SpreadsheetGear.Drawing.Color.FromArgb(242, 242, 242);
        Color dataRowColor3 = SpreadsheetGear.Drawing.Color.FromArgb(250, 247, 242);
        Color dataRowColor4 = SpreadsheetGear.Drawing.Color.FromArgb(255, 255, 255);

        // alt starts false, so the first data row gets dataRowColor4, the second dataRowColor3,
        // and so on; it is flipped after every row.
        bool alt = false;

        //FILL IN THE DATA 

        row = 1;
        // Data writing starts at row index 1 of worksheet index 1, so row 0 keeps whatever the
        // template holds there.
        excel.SetActiveWorksheet(1);

        // defaults to all time
        CEExportHistory984Aggregates lst = new CDAExportHistory984().GetExportHistory984Aggregate((int)AuthUserID, 0, filterCountryID, filterUserRoleID, filterDateFrom, filterDateTo, 0, enColExportHistory984Aggregate.LastExport, true, 0, 0);

        // Each aggregate fills columns 0 to 2 of one row: email, export count and last export
        // time, in the order the query returns them.
        foreach (CEExportHistory984Aggregate history in lst)

        {

            col = 0;

            // Columns 0 to 2 of the current row are styled before any text is written: background
            // color, no bold, left and top alignment.
            range = excel.ActiveWorksheet.Cells[row, 0, row, 2];
            range.Interior.Color = alt ? dataRowColor3 : dataRowColor4;

            range.Font.Bold = false;
            range.HorizontalAlignment = HAlign.Left;
            range.Style.VerticalAlignment = VAlign.Top;



            AddCellTextAndIncrementCol(ref row, ref col, history.Email, excel);
            AddCellTextAndIncrementCol(ref row, ref col, history.ExportNum.ToString(), excel);
            AddCellTextAndIncrementCol(ref row, ref col, history.LastExport.ToString(), excel);
            // After three writes col is 3, so the last-export cell (column 2) is addressed
            // explicitly to give it a date-time number format.
            range = excel.ActiveWorksheet.Cells[row, 2, row, 2];

            range.NumberFormat = "MM/DD/YYYY HH:mm:ss";

            // Move to the next row and flip the fill color for it.
            row++;
            alt = !alt;
        }
        //FILL IN THE DATA 

        excel.SetActiveWorksheet(0);

        //Fill in filter sections

        string filterCountryStr = "";
        // The summary sheet (index 0) is now active. Each filter below is written only when it is
        // set, into column 1 of a fixed row, so unset filters leave the template's cell as it is.
        string filterUserRoleStr = "";

        // The country's display text comes from the separate FilterCountryStr field, not from a
        // lookup of the ID; it goes to row 9, column 1.
        if (filterCountryID != 0)
        {
            filterCountryStr = CUtils.ForceString(GetReportField("FilterCountryStr"));
            row = 9;
            col = 1;
            excel.SetWorksheetCellText(ref row, ref col, filterCountryStr, 0, false, false, -1);
        }

        // The role's display text comes from FilterRoleStr and goes to row 10, column 1.
        if (filterUserRoleID != 0)
        {
            filterUserRoleStr = CUtils.ForceString(GetReportField("FilterRoleStr"));
            row = 10;
            col = 1;
            excel.SetWorksheetCellText(ref row, ref col, filterUserRoleStr, 0, false, false, -1);
        }

        // defaults to all time
        if (filterDateFrom != minDate)
        {
            // A start date other than the 1900 sentinel is written at row 11, column 1, with a
            // date-only format.
            row = 11;
            col = 1;
            excel.SetWorksheetCellText(ref row, ref col, filterDateFrom.ToString(), 0, false, false, -1);
            range = excel.ActiveWorksheet.Cells[row, col, row, col];
            range.NumberFormat = "MM/DD/YYYY";
        }


        // defaults to all time
        if (filterDateTo != maxDate)
        {

            // An end date other than the 2099 sentinel is written at row 12, column 1, with a
            // date-only format.
            row = 12;
            col = 1;
            excel.SetWorksheetCellText(ref row, ref col, filterDateTo.ToString(), 0, false, false, -1);
            range = excel.ActiveWorksheet.Cells[row, col, row, col];
            range.NumberFormat = "MM/DD/YYYY";

        }

        // The time the report was generated is always written at row 14, column 1, with a
        // date-time format.
        row = 14;
        col = 1;
        excel.SetWorksheetCellText(ref row, ref col, DateTime.Now.ToString(), 0, false, false, -1);
        range = excel.ActiveWorksheet.Cells[row, col, row, col];
        range.NumberFormat = "MM/DD/YYYY HH:mm:ss";


        // Image paths for the export are resolved against the user's export folder, which is also
        // where the workbook is written.
        excel.BaseImagesPath = UserExportPathBase;

        //SAVE FILE

        excel.Export(fileName);
    }


    /// <summary>
    /// Builds the dossier deck in memory and saves it as UserExportPathBase + exportFileName +
    /// ".pptx". Any exception is logged and rethrown, so GenerateReport does not report success for
    /// a failed dossier.
    /// </summary>
    private void exportDossierPowerPoint(string exportFileName)
    {
        try
        {
            // 1. resolve payer type export selection
            string exportSelections = GetReportField("ExportSelectionJSON", "");
            // With no ExportSelectionJSON, the array stays empty and the saved deck holds only the
            // Title slides.
            CExportSelection984[] temp = new CExportSelection984[0];
            if (exportSelections != "")
            {
                temp = CUtils.DeserializeFromJSON<CExportSelection984[]>(exportSelections);
            }

            // Makes sure the user's export folder exists before the final save writes into it.
            if (!Directory.Exists(UserExportPathBase))
            {
                CUtils.CreateDirectory(UserExportPathBase);
            }

            // 2. Start with new presentation object

            PresentationEx presExportSet = new PresentationEx();
            // A new Aspose presentation starts with one blank slide; removing it makes the Title
            // template's slides the first slides of the output.
            presExportSet.Slides.RemoveAt(0);
            // The title slides are cloned without CHART token processing.
            appendExportPresentationSlides(presExportSet, "Title", false);

            // 3. Resolve External Tokens in designated slides
            CEExportExternalSection984s lstFileSection = CSCExportExternalSection984.Instance().GetByForeignKey(0, (enColExportExternalSection984)ColumnValue.DEFAULT, true);

            // These caches stay null until the first selection that needs them. They are then
            // reused for every later selection in the same export.
            CEUserPayerType984s lstUserPayerTypeAll = null;
            CEUserPayerType984s lstUserPayerType = null;
            CEPayerType984s payerTypes = null;
            Dictionary<int, CEPayerTypeHurdle984s> lookupPayerTypeHurdle = null;
            Dictionary<int, CEUserPayerTypeHurdle984s> lookupUserPayerTypeHurdleGlobal = null;
            Dictionary<int, CEUserPayerTypeHurdle984s> lookupUserPayerTypeHurdle = null;
            Dictionary<int, CEHurdleValueMessage984s> hurdleExportLookup = null;

            foreach (CExportSelection984 exportSelection in temp)
            {
                // Any export other than PayerTypeAccess and CombinedResults is an external
                // section. The first entry in lstFileSection with the same ExportID is used; if
                // there is no match or it has no SectionID, no slides are added.
                if (exportSelection.ExportID != (int)enCExport984.PayerTypeAccess && exportSelection.ExportID != (int)enCExport984.CombinedResults)
                {
                    // external section
                    CEExportExternalSection984 sectionToken = null;
                    foreach (CEExportExternalSection984 file in lstFileSection)
                    {
                        if (file.ExportID == exportSelection.ExportID)
                        {
                            sectionToken = file;
                            break;
                        }
                    }

                    if (sectionToken != null)
                    {
                        // The section's slides come from a file named by its ID; for example,
                        // SectionID 7 loads Section_7.pptx, with CHART tokens replaced by images.
                        if (sectionToken.SectionID != null && sectionToken.SectionID.HasValue)
                        {
                            if (sectionToken.SectionID != null && sectionToken.SectionID.HasValue)
                            {

                                appendExportPresentationSlides(presExportSet, string.Format("Section_{0}", sectionToken.SectionID.Value), true);             
                            }
                        }
                    }

                    // Section selections skip all payer-type handling below.
                    continue;
                }

                // payer type
                int slideStartOffset = -1;

                // CombinedResults replaces whatever global IDs the JSON held with a single 0, so
                // exactly one combined pass runs. Its UserPayerTypeIDs are still processed
                // afterwards.
                if (exportSelection.ExportID == (int)enCExport984.CombinedResults)
                {
                    exportSelection.GlobalPayerTypeIDs = new int[] { 0 };  // payer type combine = 0
                }

                // This block runs while lookupUserPayerTypeHurdle is still null, which stays the
                // case until a selection with UserPayerTypeIDs has been processed.
                // hurdleExportLookup is built here and then handed to every
                // configurePayerTypeSlide call.
                if (lookupUserPayerTypeHurdle == null)
                {
                    CEHurdleValueMessage984s lstHurdleVM = CSCHurdleValueMessage984.Instance().GetByForeignKey(0, 0, 0, (enColHurdleValueMessage984)ColumnValue.DEFAULT, true);
                    if (lstHurdleVM == null)
                    {
                        lstHurdleVM = new CEHurdleValueMessage984s();
                    }

                    // Groups value messages by HurdleID and keeps service order within each group.
                    // For example, (hurdle 3, message 10), (3, 11) and (5, 12) become {3: [10,
                    // 11], 5: [12]}.
                    hurdleExportLookup = new Dictionary<int, CEHurdleValueMessage984s>();

                    foreach (CEHurdleValueMessage984 hurdleVM in lstHurdleVM)
                    {
                        int hurdleID = hurdleVM.HurdleID;
                        CEHurdleValueMessage984s lstHurdleVMTemp = null;
                        if (hurdleExportLookup.ContainsKey(hurdleID))
                        {
                            lstHurdleVMTemp = hurdleExportLookup[hurdleID];
                        }
                        else
                        {
                            lstHurdleVMTemp = new CEHurdleValueMessage984s();
                            hurdleExportLookup.Add(hurdleID, lstHurdleVMTemp);
                        }
                        lstHurdleVMTemp.Add(hurdleVM);
                    }
                }

                // Global payer types are handled first; a selection may hold both global and user
                // IDs.
                if (exportSelection.GlobalPayerTypeIDs != null && exportSelection.GlobalPayerTypeIDs.Any() == true)
                {
                    // load payer types
                    if (payerTypes == null)
                    {
                        // A null result from the service becomes an empty list, so the later
                        // fallback search simply finds nothing.
                        payerTypes = CSCPayerType984.Instance().GetAll();
                        if (payerTypes == null)
                        {
                            payerTypes = new CEPayerType984s();
                        }
                    }

                    // load payer type
                    if (lstUserPayerType == null)
                    {
                        // The user's payer types fetched with the flag 1; the global branch
                        // matches them by BasePayerTypeID.
                        lstUserPayerType = CSCUserPayerType984.Instance().GetByForeignKey(0, CAppManager.ProjectHandler.AuthUserID, 1); // User global settings
                        if (lstUserPayerType == null)
                        {
                            lstUserPayerType = new CEUserPayerType984s();
                        }
                    }

                    if (lookupPayerTypeHurdle == null)
                    {
                        // Global payer-type hurdles are grouped by PayerTypeID in the same way as
                        // the value messages above.
                        CEPayerTypeHurdle984s lstPayerTypeHurdle = CSCPayerTypeHurdle984.Instance().GetByForeignKey(0, 0, (enColPayerTypeHurdle984)ColumnValue.DEFAULT, true);
                        if (lstPayerTypeHurdle == null)
                        {
                            lstPayerTypeHurdle = new CEPayerTypeHurdle984s();
                        }

                        lookupPayerTypeHurdle = new Dictionary<int, CEPayerTypeHurdle984s>();
                        foreach (CEPayerTypeHurdle984 payerTypeHurdle in lstPayerTypeHurdle)
                        {
                            int payerTypeID = payerTypeHurdle.PayerTypeID;
                            CEPayerTypeHurdle984s lstPayerTypeHurdleTemp = null;
                            if (lookupPayerTypeHurdle.ContainsKey(payerTypeID))
                            {
                                lstPayerTypeHurdleTemp = lookupPayerTypeHurdle[payerTypeID];
                            }
                            else
                            {
                                lstPayerTypeHurdleTemp = new CEPayerTypeHurdle984s();
                                lookupPayerTypeHurdle.Add(payerTypeID, lstPayerTypeHurdleTemp);
                            }
                            lstPayerTypeHurdleTemp.Add(payerTypeHurdle);
                        }
                    }
                    // global hurdle list end

                    if (lookupUserPayerTypeHurdleGlobal == null)
                    {
                        // The user's hurdles for base-linked payer types, keyed by the user payer
                        // type's own PayerTypeID.
                        lookupUserPayerTypeHurdleGlobal = constructUserPayerTypeHurdleLookup(true);
                    }

                    // Slides.Count is taken before the template is appended, so
                    // configurePayerTypeSlide fills the name token only on the slides this payer
                    // type added.
                    foreach (int payerTypeID in exportSelection.GlobalPayerTypeIDs)
                    {
                        // get slide offset (if new presentation has another slide) 
                        slideStartOffset = presExportSet.Slides.Count;
                        object dataItem = null;
                        object payerHurdleList = null;

                        // For a normal selection, the first user payer type whose BasePayerTypeID
                        // equals the global ID wins. Its hurdles come from the user lookup, keyed
                        // by the user record's own PayerTypeID.
                        if (exportSelection.ExportID != (int)enCExport984.CombinedResults)
                        {
                            // lookup global user payer_type
                            foreach (CEUserPayerType984 userPayerType in lstUserPayerType)
                            {
                                if (userPayerType.BasePayerTypeID != null && userPayerType.BasePayerTypeID.HasValue)
                                {
                                    if (userPayerType.BasePayerTypeID.Value == payerTypeID)
                                    {
                                        dataItem = userPayerType;
                                        if (lookupUserPayerTypeHurdleGlobal.ContainsKey(userPayerType.PayerTypeID))
                                        {
                                            payerHurdleList = lookupUserPayerTypeHurdleGlobal[userPayerType.PayerTypeID];
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Combined results use a placeholder payer type named "Other". Its
                            // hurdle list holds one PayerTypeID 0 entry for each hurdle returned
                            // by the PayerComment query.
                            dataItem = new CEPayerType984()
                            {
                                Name = "Other"
                            };

                            CEPayerTypeHurdle984s defaultHurdleList = new CEPayerTypeHurdle984s();
                            CEHurdle984s lstHurdle = CSCHurdle984.Instance().GetByForeignKey(1, enColHurdle984.PayerComment, true);
                            if (lstHurdle == null)
                            {
                                lstHurdle = new CEHurdle984s();
                            }

                            foreach (CEHurdle984 hurdle in lstHurdle)
                            {
                                // CombinedResults Payertype
                                defaultHurdleList.Add(new CEPayerTypeHurdle984()
                                {
                                    PayerTypeID = 0,
                                    HurdleID = hurdle.HurdleID
                                });
                            }

                            payerHurdleList = defaultHurdleList;
                        }

                        // fall back to global payer type
                        if (dataItem == null)
                        {
                            // When the user has no payer type based on this ID, the global payer
                            // type and its global hurdles are used. If neither is found, dataItem
                            // stays null, the name token receives CUtils.ForceString(null), and no
                            // hurdle slides follow.
                            foreach (CEPayerType984 payerType in payerTypes)
                            {
                                if (payerType.PayerTypeID == payerTypeID)
                                {
                                    dataItem = payerType;
                                    if (lookupPayerTypeHurdle.ContainsKey(payerType.PayerTypeID))
                                    {
                                        payerHurdleList = lookupPayerTypeHurdle[payerType.PayerTypeID];
                                    }
                                    break;
                                }
                            }
                        }

                        // The template is chosen by the ID; combined results use 0, so
                        // PayerType_Template_ID_0.pptx. A missing template adds no slides, because
                        // this overload has no fallback.
                        appendExportPresentationSlides(presExportSet, string.Format("PayerType_Template_ID_{0}", payerTypeID), false);

                        // Adds this payer type's hurdle and value-message slides, then fills the
                        // payer-type name on the template slides.
                        configurePayerTypeSlide(exportSelection.ExportID, presExportSet, slideStartOffset, payerTypeID, true, dataItem, payerHurdleList, hurdleExportLookup);

                    }
                }


                // User payer types are matched by their own PayerTypeID within the list fetched
                // with -1, and always use the single PayerType_Template_User template.
                if (exportSelection.UserPayerTypeIDs != null && exportSelection.UserPayerTypeIDs.Any() == true)
                {
                    if (lstUserPayerTypeAll == null)
                    {
                        lstUserPayerTypeAll = CSCUserPayerType984.Instance().GetByForeignKey(0, CAppManager.ProjectHandler.AuthUserID, -1); // User global settings
                        if (lstUserPayerTypeAll == null)
                        {
                            lstUserPayerTypeAll = new CEUserPayerType984s();
                        }
                    }


                    if (lookupUserPayerTypeHurdle == null)
                    {
                        lookupUserPayerTypeHurdle = constructUserPayerTypeHurdleLookup(false);
                    }

                    foreach (int payerTypeID in exportSelection.UserPayerTypeIDs)
                    {
                        object dataItem = null;
                        object payerHurdleList = null;
                        // lookup user payer_type
                        foreach (CEUserPayerType984 userPayerType in lstUserPayerTypeAll)
                        {
                            if (userPayerType.PayerTypeID == payerTypeID)
                            {
                                dataItem = userPayerType;
                                if (lookupUserPayerTypeHurdle.ContainsKey(userPayerType.PayerTypeID))
                                {
                                    payerHurdleList = lookupUserPayerTypeHurdle[userPayerType.PayerTypeID];
                                }
                                break;
                            }
                        }

                        // The offset is taken before the user template is appended, so the name
                        // fill starts on its first slide.
                        slideStartOffset = presExportSet.Slides.Count;
                        appendExportPresentationSlides(presExportSet, "PayerType_Template_User", false);
                        configurePayerTypeSlide(exportSelection.ExportID, presExportSet, slideStartOffset, payerTypeID, false, dataItem, payerHurdleList, hurdleExportLookup);
                    }



                }
            }

            // save output
            presExportSet.Save(UserExportPathBase + exportFileName + ".pptx", SaveFormat.Pptx);


        }
        catch (Exception ex)
        {
            // The error is logged here and then rethrown unchanged to the caller.
            CUtils.Log(ex);

            throw;
        }
    }


    /// <summary>
    /// One entry of ExportSelectionJSON: an export kind plus the global and user payer-type IDs to
    /// include. The constructor starts the arrays empty, and the loop also checks them for null
    /// before use.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CExportSelection984
    {
        public CExportSelection984()
        {
            this.ExportID = 0;
            this.GlobalPayerTypeIDs = new int[0];
            this.UserPayerTypeIDs = new int[0];
        }

        [DataMember]
        public int ExportID { get; set; }

        [DataMember]
        public int[] GlobalPayerTypeIDs { get; set; }

        [DataMember]
        public int[] UserPayerTypeIDs { get; set; }

    }

    [Serializable]
    public enum enColCExportSelection984 : int
    {
        ExportID = 2,
        UserPayerTypeIDs = 4,
        GlobalPayerTypeIDs = 6,
    }

    /// <summary>
    /// The fallback-free form of the method below; whether the file was found is discarded.
    /// </summary>
    private void appendExportPresentationSlides(PresentationEx dest, string fileName, bool isProcessTokens)
    {
        appendExportPresentationSlides(dest, fileName, null, isProcessTokens);
    }


    /// <summary>
    /// Loads ProjectFilePathBase\Template\ExportPresentations\{fileName}.pptx and appends clones of
    /// all its slides to dest. If that file is missing, the fallback file is used instead and is
    /// opened without an existence check. The return value reports only whether the primary file
    /// existed, so it is false even when fallback slides were added.
    /// </summary>
    private bool appendExportPresentationSlides(PresentationEx dest, string fileName, string fallbackFileNameOnNotFound, bool isProcessTokens)
    {
        bool isValidSourcePresentationFilePath = true;
        string srcFilePath = string.Format(@"{0}Template\ExportPresentations\{1}.pptx", CAppManager.ProjectFilePathBase, fileName);

        if (!File.Exists(srcFilePath))
        {
            srcFilePath = null;
            isValidSourcePresentationFilePath = false;
        }

        if (srcFilePath == null && fallbackFileNameOnNotFound != null)
        {
            srcFilePath = string.Format(@"{0}Template\ExportPresentations\{1}.pptx", CAppManager.ProjectFilePathBase, fallbackFileNameOnNotFound);
        }

        // Append Export file
        if (srcFilePath != null)
        {
            PresentationEx srcPres = new PresentationEx(srcFilePath);

            foreach (SlideEx slideSrc in srcPres.Slides)
            {
                // AddClone appends at the end and returns the new slide's index, which is used to
                // reach the copy that belongs to dest.
                int newSlideIndex = dest.Slides.AddClone(slideSrc);

                // Token processing runs only on the cloned slides, never on the source template.
                if (isProcessTokens)
                {

                    // 3. Process External Tokens
                    SlideEx destSlide = dest.Slides[newSlideIndex];

                    // The shapes are copied to a list first because insertSlideImage adds a
                    // picture frame and removes the placeholder. The loop walks this fixed
                    // snapshot, so new frames are not revisited and removals do not shift the
                    // iteration.
                    List<ShapeEx> lstShape = new List<ShapeEx>();
                    foreach (ShapeEx shape in destSlide.Shapes)
                    {
                        lstShape.Add(shape);
                    }

                    for (int shapeIdx = 0; shapeIdx < lstShape.Count; shapeIdx++)
                    {
                        ShapeEx shape = lstShape[shapeIdx];

                        string altText = CUtils.ForceString(shape.AlternativeText);
                        // Every "%" is stripped, then the text is split on "|". For example,
                        // "%%CHART|Sales Q1%%" becomes ["CHART", "Sales Q1"], which loads
                        // ExternalToken\Charts\Sales Q1.png after SanitizeFileName. Alt text
                        // without "|" gives one element and is ignored.
                        string[] toks = altText.Replace("%", "").Split(new string[] { "|" }, StringSplitOptions.None);
                        if (toks.Length > 1)
                        {
                            string tokName = toks[0];
                            if (tokName == "CHART")
                            {
                                if (toks.Length > 1)
                                {
                                    // A missing chart image makes insertSlideImage throw, which
                                    // aborts the whole dossier through the rethrow in
                                    // exportDossierPowerPoint.
                                    insertSlideImage(dest, destSlide, shape, string.Format(@"{0}ExternalToken\Charts\{1}.png", CAppManager.ProjectFilePathBase, CLibraryUtils.SanitizeFileName(toks[1])), fileName);
                                }
                            }
                        }
                    }
                }
            }
        }

        return isValidSourcePresentationFilePath;
    }

    /// <summary>
    /// Created on the first value message and kept for the handler's lifetime, so export options
    /// and references are loaded once per instance.
    /// </summary>
    private DictionaryValueMessageExportOption984 m_dossierValueMessageExportOptLookup = null;

    /// <summary>
    /// Takes a hurdle list of either kind. Any other dataItem, including null, adds nothing. For
    /// each hurdle it appends a hurdle header slide, then one slide file per value message of that
    /// hurdle, filling in error text and reference notes.
    /// </summary>
    private void appendExportHurdlePresentationSlides(int exportSelectionID, PresentationEx pres, object dataItem, Dictionary<int, CEHurdleValueMessage984s> lookupHurdleVM)
    {
        CEPayerTypeHurdle984s temp1 = null;
        CEUserPayerTypeHurdle984s temp2 = null;
        int totalSlide = 0;
        bool isGlobalPayerType = false;

        if (dataItem is CEPayerTypeHurdle984s)
        {
            temp1 = (CEPayerTypeHurdle984s)dataItem;
            totalSlide = temp1.Count;
            isGlobalPayerType = true;
        }
        else if (dataItem is CEUserPayerTypeHurdle984s)
        {
            temp2 = (CEUserPayerTypeHurdle984s)dataItem;
            totalSlide = temp2.Count;
            isGlobalPayerType = false;
        }

        for (int i = 0; i < totalSlide; i++)
        {
            // The count before appending marks the first slide of this hurdle, so the header loop
            // touches only slides added for it.
            int slideOffset = pres.Slides.Count;
            string hurdleName = null;
            int hurdleID = 0;
            if (isGlobalPayerType)
            {
                hurdleID = temp1[i].HurdleID;
                hurdleName = temp1[i].HurdleIDName;
            }
            else
            {
                hurdleID = temp2[i].HurdleID;
                hurdleName = temp2[i].HurdleIDName;
            }

            // Combined results get no hurdle template. The header loop then runs over zero slides,
            // and only value-message slides are added for each hurdle.
            if (exportSelectionID != (int)enCExport984.CombinedResults)
            {
                appendExportPresentationSlides(pres, "PayerType_Template_Hurdle", false);
            }

            // set hurdle header
            for (int slidePos = slideOffset; slidePos < pres.Slides.Count; slidePos++)
            {
                var slide = pres.Slides[slidePos];
                // Every slide appended for this hurdle that has a %%HURDLE_NAME%% shape gets the
                // hurdle's name.
                ShapeEx shapeHeaderHurdle = slide.FindShapeByAltText("%%HURDLE_NAME%%");
                if (shapeHeaderHurdle != null)
                {
                    setTextFrameValue(shapeHeaderHurdle, hurdleName);
                }
            }


            // set value messages
            if (lookupHurdleVM != null)
            {
                // A hurdle with no entry in the lookup gets only its header slide.
                if (lookupHurdleVM.ContainsKey(hurdleID))
                {
                    CEHurdleValueMessage984s lstValueMessage = lookupHurdleVM[hurdleID];
                    if (lstValueMessage != null)
                    {
                        if (m_dossierValueMessageExportOptLookup == null)
                        {
                            m_dossierValueMessageExportOptLookup = new DictionaryValueMessageExportOption984();
                        }

                        foreach (CEHurdleValueMessage984 hurdleVM in lstValueMessage)
                        {
                            int valueMessageID = hurdleVM.ValueMessageID;

                            int slideOffset2 = pres.Slides.Count;

                            // The slide file is named by the value message ID; for example, 42
                            // loads 42.pptx with CHART tokens processed. If it is missing,
                            // Error_Slide is appended instead and isSuccess is false.
                            bool isSuccess = appendExportPresentationSlides(pres, string.Format("{0}", valueMessageID), "Error_Slide", true);

                            // Options are deserialized on first request and cached; a message
                            // without options gives null, which skips the reference notes.
                            CProjectHandler984.CValueMessageExportOption984 exportOpt = m_dossierValueMessageExportOptLookup.GetExportOption(valueMessageID);

                            // The first appended slide, which here is the Error_Slide copy, gets
                            // the message in its %%LBL_ERROR_MESSAGE%% shape; debug mode adds the
                            // ID and name.
                            if (isSuccess == false)
                            {
                                SlideEx vmErrorSlide = pres.Slides[slideOffset2];
                                string  vmErrorMessage = null;
                                if (CProjectHandler984.IS_DEBUG_EXPORT == false)
                                {
                                    vmErrorMessage = "Content for this slide is not available.";
                                }
                                else
                                {
                                    vmErrorMessage = string.Format("ID: {0} - content for this slide is not available || KVD: \"{1}\"", valueMessageID, hurdleVM.ValueMessageIDName);
                                }
                                setTextFrameValue(vmErrorSlide.FindShapeByAltText("%%LBL_ERROR_MESSAGE%%"), vmErrorMessage);
                            }

                            // only for value message with reference; replace reference notes
                            if (isSuccess == true && exportOpt != null && exportOpt.ListReferenceTokenName != null && exportOpt.ListReferenceTokenName.Any()==true)
                            {
                                // iterate all subsequent slides
                                int lstTokenCount = 0;

                                // Every slide appended for this value message gets the same
                                // reference notes.
                                for (int x = slideOffset2; x < pres.Slides.Count; x++)
                                {
                                    var slideTemp = pres.Slides[x];

                                    TextFrameEx frame = null;
                                    // lstTokenCount is the 1-based position of the slide within
                                    // this value message. A missing notes slide is reported only
                                    // for position 1; later slides without notes are skipped
                                    // silently. In debug mode LogError throws instead of logging.
                                    lstTokenCount++;
                                    if (slideTemp.NotesSlide == null)
                                    {
                                        if (lstTokenCount > 1) continue; // only log warning once if we have more than one

                                        // log warning, than plain slide
                                        LogError(new InvalidOperationException(string.Format("Notes slide is not configured for export file - ValueMessageID: {0}, Slide Position: {1}.\n ACTION: {2}", valueMessageID, lstTokenCount, "Insert the placeholder text of '%%NOTES%%' for the slide's Notes.")));
                                        continue; // process other slides
                                    }
                                    else
                                    {
                                        frame = slideTemp.NotesSlide.NotesTextFrame;
                                    }

                                    // initialize empty row for reference
                                    int len = exportOpt.ListReferenceTokenName.Length;
                                    // Two "\r" per reference make the paragraphs that are filled
                                    // next. For example, 3 references give six "\r", and
                                    // references go to paragraphs 0, 2 and 4 with a blank
                                    // paragraph between them.
                                    string str1 = "";
                                    for (int row = 0; row < len; row++)
                                    {
                                        str1 += "\r\r"; //empty row for following text body Author, Source, Details
                                    }
                                    
                                    frame.Text = str1;
                                    ParagraphExCollection lstParagraph = frame.Paragraphs;

                                    int targetRow = 0;
                                    for (int refIdx = 0; refIdx < len; refIdx++)
                                    {
                                        string refName = exportOpt.ListReferenceTokenName[refIdx];
                                        CExternalTokenReference reference = m_dossierValueMessageExportOptLookup.GetReference(refName);

                                        // The target paragraph's existing portions are cleared, so
                                        // only the reference's own portions remain.
                                        ParagraphEx p1 = lstParagraph[targetRow];
                                        p1.Portions.Clear();
                                        // always generate 4 row token reference: Author, Source, Details, FileLink
                                        for (int rowToken = 0; rowToken < 4 && reference != null; rowToken++)
                                        {
                                            string textVal = "";

                                            bool isBold = false;
                                            bool isItalic = false;

                                            switch (rowToken)
                                            {
                                                // The four parts share one line. Author is bold,
                                                // Source italic and Details plain, and FileLink is
                                                // wrapped in brackets only when not empty; each part
                                                // after the first is prefixed with a space, giving
                                                // "Author Source Details [link]".
                                                case 0:
                                                    textVal = reference.Author;
                                                    isBold = true;
                                                    break;
                                                case 1:
                                                    textVal = reference.Source;
                                                    isItalic = true;
                                                    break;
                                                case 2:
                                                    textVal = reference.Details;
                                                    break;
                                                case 3:
                                                    textVal = CUtils.ForceString(reference.FileLink);
                                                    if (textVal != "") textVal = string.Format("[{0}]", textVal);
                                                    break;
                                                default:
                                                    textVal = "";
                                                    break;
                                            }

                                            PortionEx p2 = null;
                                            p2 = new PortionEx(((rowToken > 0) ? " " : "") + textVal);

                                            // append result portion to target text body
                                            if (isBold)
                                            {
                                                p2.PortionFormat.FontBold = NullableBool.True;
                                            }
                                            if (isItalic)
                                            {
                                                p2.PortionFormat.FontItalic = NullableBool.True;
                                            }

                                            p1.Portions.Add(p2);
                                        }
                                        // Skips the blank separator paragraph. An unknown
                                        // reference name runs no portions, but its paragraph slot
                                        // is still used.
                                        targetRow += 2;
                                    }
                                }
                            }

                            // remove all other leftover notes placeholder slides
                            for (int x = slideOffset2; x < pres.Slides.Count; x++)
                            {
                                // Any notes still exactly "%%NOTES%%" (ignoring case) are cleared,
                                // which covers slides with no reference options and error slides.
                                var slideTemp = pres.Slides[x];
                                if (slideTemp.NotesSlide != null && slideTemp.NotesSlide.NotesTextFrame != null)
                                {
                                    if (CUtils.ForceString(slideTemp.NotesSlide.NotesTextFrame.Text).Equals("%%NOTES%%", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        slideTemp.NotesSlide.NotesTextFrame.Text = "";
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// In debug export mode the exception is thrown, which stops the export; otherwise it is only
    /// logged and processing continues.
    /// </summary>
    private static void LogError(Exception ex)
    {
        if (CProjectHandler984.IS_DEBUG_EXPORT)
        {
            throw ex;
        }

        CUtils.Log(ex);
    }

    /// <summary>
    /// Replaces a placeholder shape with a picture frame showing the image file. The frame takes
    /// the placeholder's position and size, so the image is stretched to fit. A missing file
    /// throws, naming both the source template and the image path. The frame's line color is set to
    /// transparent, the placeholder is removed, and the new frame is returned.
    /// </summary>
    private PictureFrameEx insertSlideImage(PresentationEx pres, SlideEx slide, ShapeEx frame, string filePath, string srcFileName)
    {
        PictureFrameEx copy = null;

        float width = frame.Width;
        float height = frame.Height;

        if (!File.Exists(filePath))
        {
            throw new InvalidOperationException(string.Format("insertSlideImage :: FILE: '{0}' :: image file not found '{1}'", srcFileName, filePath));
        }

        using (System.Drawing.Image imgStatic = new System.Drawing.Bitmap(filePath))
        {
            ImageEx img = pres.Images.AddImage(imgStatic);

            int newShapeIndex = slide.Shapes.AddPictureFrame(ShapeTypeEx.Rectangle, frame.X, frame.Y, width, height, img);

            copy = (PictureFrameEx)slide.Shapes[newShapeIndex];
        }

        // algorithm to mask image
        copy.LineFormat.FillFormat.SolidFillColor.Color = System.Drawing.Color.Transparent;

        // The placeholder is removed only after the frame exists, so newShapeIndex was read before
        // the collection shifted.
        slide.Shapes.Remove(frame);

        return copy;
    }

    /// <summary>
    /// Appends hurdle and value-message slides for this payer type, then fills %%PAYER_TYPE_NAME%%
    /// on the payer-type template slides only.
    /// </summary>
    private void configurePayerTypeSlide(int exportSelectionID, PresentationEx pres, int slideOffset, int payerTypeID, bool isGlobal, object dataItem, object payerHurdleList, Dictionary<int, CEHurdleValueMessage984s> lookupHurdleVM)
    {
        // iterate new slides by %%PAYER_TYPE_NAME%%
        string[] arrToken = new string[] {
            "%%PAYER_TYPE_NAME%%"
        };


        // The count is taken before the hurdle slides are appended, so the name loop covers only
        // slideOffset up to here and never the hurdle or value-message slides.
        int slideLen = pres.Slides.Count;

        appendExportHurdlePresentationSlides(exportSelectionID, pres, payerHurdleList, lookupHurdleVM);

        for (int i = slideOffset; i < slideLen; i++)
        {
            var slide = pres.Slides[i];

            foreach (string token in arrToken)
            {
                ShapeEx shape = slide.FindShapeByAltText(token);
                if (shape != null)
                {
                    bool isMatch = true;
                    string valStr = null;
                    switch (token)
                    {
                        case "%%PAYER_TYPE_NAME%%":
                            // A CEPayerType984, including the combined "Other", supplies Name. A
                            // CEUserPayerType984 supplies its base payer type's name when reached
                            // through global IDs and its own Name when reached through user IDs.
                            if (dataItem is CEPayerType984)
                            {
                                valStr = ((CEPayerType984)dataItem).Name;
                            }
                            else if (dataItem is CEUserPayerType984)
                            {
                                var temp = (CEUserPayerType984)dataItem;
                                if (isGlobal)
                                {
                                    valStr = temp.BasePayerTypeIDName;

                                }
                                else
                                {
                                    valStr = temp.Name;
                                }
                            }
                            break;

                        default:
                            isMatch = false;
                            break;
                    }

                    if (isMatch)
                    {
                        setTextFrameValue(shape, valStr);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Requires an AutoShapeEx with at least one paragraph holding at least one portion. Only the
    /// first portion's text is replaced, so that portion keeps its formatting and later portions
    /// are left untouched. null becomes CUtils.ForceString's result.
    /// </summary>
    private void setTextFrameValue(ShapeEx shape, string val)
    {
        val = CUtils.ForceString(val);

        TextFrameEx txFrame = ((AutoShapeEx)shape).TextFrame;
        txFrame.Paragraphs[0].Portions[0].Text = val;

    }

    /// <summary>
    /// Fetches the user's payer-type hurdles, passing 1 when isBasePayerTypeFilter is set and 0
    /// otherwise, and groups them by PayerTypeID in service order. The global branch calls it with
    /// true and the user branch with false.
    /// </summary>
    private Dictionary<int, CEUserPayerTypeHurdle984s> constructUserPayerTypeHurdleLookup(bool isBasePayerTypeFilter)
    {

        Dictionary<int, CEUserPayerTypeHurdle984s> result = new Dictionary<int, CEUserPayerTypeHurdle984s>();

        CEUserPayerTypeHurdle984s lstUserPayerHurdle = CSCUserPayerTypeHurdle984.Instance().GetByForeignKey(0, 0, CAppManager.ProjectHandler.AuthUserID, isBasePayerTypeFilter ? 1 : 0, (enColUserPayerTypeHurdle984)ColumnValue.DEFAULT, true);
        if (lstUserPayerHurdle == null)
        {
            lstUserPayerHurdle = new CEUserPayerTypeHurdle984s();
        }

        foreach (CEUserPayerTypeHurdle984 temp in lstUserPayerHurdle)
        {
            int payerTypeID = temp.PayerTypeID;
            CEUserPayerTypeHurdle984s tempUPTH = null;
            if (result.ContainsKey(payerTypeID))
            {
                tempUPTH = result[payerTypeID];
            }
            else
            {
                tempUPTH = new CEUserPayerTypeHurdle984s();
                result.Add(payerTypeID, tempUPTH);
            }
            tempUPTH.Add(temp);
        }

        return result;
    }


    /// <summary>
    /// Holds the reference fields of an external token. The JSON must contain an object "d" whose
    /// properties each carry a "Value", for example {"d":{"author":{"Value":"..."}}}.
    /// </summary>
    public class CExternalTokenReference
    {
        string m_contentJSON = null;

        public string ShortName { get; set; }
        public string Author { get; set; }
        public string Source { get; set; }
        public string Details { get; set; }
        public string FileLink { get; set; }

        public CExternalTokenReference()
        {
            init();
        }

        /// <summary>
        /// Rejects null and any token that is not of type Reference, then parses at once.
        /// </summary>
        public CExternalTokenReference(CEExternalToken token)
        {
            if (token == null || token.TokenTypeID != (int)enCEExternalTokenType.Reference)
            {
                throw new InvalidOperationException("CExternalTokenReference :: expected token type must be a Reference");
            }

            m_contentJSON = token.ContentJSON;
            Parse();
        }

        /// <summary>
        /// this is used for field where ContentJSON field is excluded
        /// </summary>
        public CExternalTokenReference(string str, bool lazyLoad)
        {
            // With lazyLoad the raw JSON is kept and the properties stay null until Parse is
            // called.
            m_contentJSON = str;
            if (lazyLoad == false)
            {
                Parse();
            }
        }

        /// <summary>
        /// Parses the stored JSON into the five properties, then drops it. A second call therefore
        /// returns false and leaves the properties as they are, which is how GetReference runs its
        /// one-time processing.
        /// </summary>
        public bool Parse()
        {
            bool isSuccess = false;
            if (m_contentJSON != null)
            {
                JObject json = JObject.Parse(m_contentJSON);

                JObject r1 = json.GetValue("d").ToObject<JObject>();

                ShortName   = getPropertyValue(r1, "short_name");
                Author      = getPropertyValue(r1, "author");
                Source      = getPropertyValue(r1, "source");
                Details     = getPropertyValue(r1, "details");
                FileLink    = getPropertyValue(r1, "file_link");

                m_contentJSON = null;

                isSuccess = true;
            }

            return isSuccess;
        }

        private string getPropertyValue(JObject item, string propName)
        {
            // Reads the path "{propName}.Value"; a missing property gives null.
            return (string)item.SelectToken(string.Format("{0}.Value", propName));
        }




        /// <summary>
        /// Only the parameterless constructor starts with empty strings; the other constructors
        /// leave unparsed fields null.
        /// </summary>
        private void init()
        {
            this.ShortName  = "";
            this.Author     = "";
            this.Source     = "";
            this.Details    = "";
            this.FileLink   = "";

            m_contentJSON = null;
        }
    }

    /// <summary>
    /// Caches value-message export options by value message ID and resolves reference tokens by
    /// name. The constructor loads every option JSON and every Reference token at once;
    /// deserializing options and parsing references happen on first request.
    /// </summary>
    public class DictionaryValueMessageExportOption984 : Dictionary<int, CProjectHandler984.CValueMessageExportOption984>
    {
        Dictionary<int, string> m_lookupExportOptionJSON = null;
        Dictionary<string, CExternalTokenReference> m_lookupReference = null;

        NameValueCollection m_fileLinkTokens;

        public DictionaryValueMessageExportOption984()
        {
            init();
        }

        private void init()
        {
            CEValueMessage984s lstValueMessage = CSCValueMessage984.Instance().GetByForeignKey(0, -1, 1);
            if (lstValueMessage == null)
            {
                lstValueMessage = new CEValueMessage984s();
            }

            m_lookupExportOptionJSON = new Dictionary<int, string>();
            m_lookupReference = new Dictionary<string, CExternalTokenReference>();

            this.Clear();

            foreach (CEValueMessage984 valueMessage in lstValueMessage)
            {
                // Dictionary.Add throws if the service returns the same ValueMessageID twice.
                m_lookupExportOptionJSON.Add(valueMessage.ValueMessageID, valueMessage.ExportOptionJSON);
            }

            CEExternalTokens lstToken = CSCExternalToken.Instance().GetByForeignKey((int)enCEExternalTokenType.Reference, null, null);
            if (lstToken == null)
            {
                lstToken = new CEExternalTokens();
            }

            foreach (CEExternalToken tok in lstToken)
            {
                // References are stored unparsed, keyed by token Name; a duplicate Name would
                // throw here.
                m_lookupReference.Add(tok.Name, new CExternalTokenReference(tok.ContentJSON, true));
            }
        }

        /// <summary>
        /// On a cache miss the JSON is deserialized and stored. An ID with no JSON stores null, so
        /// later calls return null from the cache without checking again.
        /// </summary>
        public CProjectHandler984.CValueMessageExportOption984 GetExportOption(int valueMessageID)
        {
            CProjectHandler984.CValueMessageExportOption984 item = null;
            if (this.ContainsKey(valueMessageID))
            {
                item = this[valueMessageID];
            }
            else
            {
                if (m_lookupExportOptionJSON.ContainsKey(valueMessageID))
                {
                    item = CUtils.DeserializeFromJSON<CProjectHandler984.CValueMessageExportOption984>(m_lookupExportOptionJSON[valueMessageID]);
                }
                this.Add(valueMessageID, item);
            }
            return item;
        }

        /// <summary>
        /// Returns null for an unknown name. The first request parses the reference and replaces
        /// %%SITE_URL%% in a non-empty FileLink with CAppManager.SiteURL. Later requests get the
        /// same object with Parse returning false, so the replacement is never applied twice.
        /// </summary>
        public CExternalTokenReference GetReference(string refName)
        {
            CExternalTokenReference ret = null;
            if (m_lookupReference.ContainsKey(refName))
            {
                ret = m_lookupReference[refName];
                if (ret.Parse()) // lazy load
                {
                    if (CUtils.ForceString(ret.FileLink) != "")
                    {
                        if (m_fileLinkTokens == null)
                        {
                            m_fileLinkTokens = new NameValueCollection();
                            m_fileLinkTokens.Add("%%SITE_URL%%", CAppManager.SiteURL);
                        }
                        ret.FileLink = CUtils.ReplaceToks(ret.FileLink, m_fileLinkTokens);
                    }
                }
            }

            return ret;
        }
    }


}
