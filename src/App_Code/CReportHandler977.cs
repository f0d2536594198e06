/*
 * Builds a slide presentation from ReportFields and exports it as PowerPoint or PDF.
 * GenerateReport loads the slide library license and picks one of two templates from the CFIsKnown
 * field. For the general template only, it calls AddStateSlides, which clones template slides once
 * for each state present in ReportFields and fills each copy through PopulateStateInfoTemplate and
 * DeleteStatesSummaryTemplate. After GenerateFromTemplate, the ReportFormat field decides the file
 * extension and whether a PDF is saved. Only the PPT export type produces a result; any other type
 * returns failure.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Aspose.Slides;
using System.IO;
using Aspose.Slides.Export;
using System.Drawing.Imaging;
using System.Drawing;
using Welravia.Library.Utils;
using Welravia.Web.Utils;



[Serializable]
public class CReportHandler977 : CReportHandlerBase
{
   

    #region CONST VARIABLES

    /// <summary>
    /// Passed to CPresentation as the title for both templates.
    /// </summary>
    private const string REPORT_TITLE = "CF Gene Mutation Prevalence Estimator";

    #endregion


    /// <summary>
    /// Resolved by GetTemplateFilePath from the template name and the two accepted extensions; used
    /// when CFIsKnown is false.
    /// </summary>
    public override string TemplatePresentationFilePath
    {
        get
        {
            return GetTemplateFilePath(
                "Template_PresentationReport",
                new string[] { ".ppt", ".pptx" }
            );
        }
    }

    /// <summary>
    /// Template chosen when CFIsKnown is true; GenerateReport builds from it without adding any
    /// state slides.
    /// </summary>
    public string TemplateKnownCFPresentationFilePath
    {
        get
        {
            return GetTemplateFilePath(
                "Template_PresentationReportKnownCFMembers",
                new string[] { ".ppt", ".pptx" }
            );
        }
    }

    /// <summary>
    /// Loads the license file under the application's base path; GenerateReport calls this before
    /// it constructs any presentation.
    /// </summary>
    private void setLicensePPT()
    {
        Aspose.Slides.License licensePPT = new Aspose.Slides.License();
        licensePPT.SetLicense(CAppManager.FilePathBase + @"license\Aspose.Slides.lic");
    }


    public override string GetExportReportFileName()
    {
        string fileName = ExportFileName;

        // When no export name was set, falls back to a timestamp name shaped
        // Export_year_month_day__hour_minute_second, with no zero padding and no extension, so
        // month 3 appears as "3"; GenerateReport adds the extension later.
        if (CLibraryUtils.ForceString(fileName) == "")
        {
            fileName = string.Format("Export_{0}_{1}_{2}__{3}_{4}_{5}",
                            DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                            DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
        }

        return fileName;
    }

    /// <summary>
    /// Fills one cloned slide. Table cells whose entire text equals a key of reportFields get that
    /// key's value, and a picture frame tagged State_Graphic gets the state's image. Returns true
    /// unless an exception escaped the shape walk.
    /// </summary>
    private bool PopulateStateInfoTemplate(Aspose.Slides.Slide slide, Dictionary<string, string> reportFields, int stateID)
    {
        bool success = false;

        try
        {
            Shapes slideShapes = slide.Shapes;

            foreach (Shape shape in slideShapes)
            {
                if (shape is Table)
                {
                    Table tableReport = shape as Table;
                    if (tableReport != null)
                    {
                        for (int col = 0; col < tableReport.ColumnsNumber; col++)
                        {
                            for (int row = 0; row < tableReport.RowsNumber; row++)
                            {
                                // Cells are visited column by column, and GetCell takes the column
                                // index first.
                                Aspose.Slides.Cell cell = tableReport.GetCell(col, row);
                                TextFrame textFrame = cell.TextFrame;

                                foreach (KeyValuePair<string, string> pair in reportFields)
                                {
                                    if (textFrame.Text == pair.Key)
                                    {
                                        if (pair.Value != null)
                                        {
                                            // Only the first run of the first paragraph is
                                            // overwritten, so the placeholder's run formatting
                                            // carries over to the value; a null value leaves the
                                            // placeholder text in place.
                                            textFrame.Paragraphs[0].Portions[0].Text = pair.Value;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


                // Graph Info
                if (shape is PictureFrame)
                {
                    PictureFrame pictFrame = shape as PictureFrame;
                    if (pictFrame != null)
                    {
                        if (pictFrame.AlternativeText == "State_Graphic")
                        {

                            // State IDs are padded to two digits under Template\States in the
                            // project base path: state 7 loads "07.png" and state 12 loads
                            // "12.png".
                            string sImagePath = string.Format(@"{0}Template\States\{1}{2}.png",
                                CAppManager.ProjectFilePathBase, ((stateID < 10) ? "0" : ""), stateID.ToString());


                            try
                            {
                                // A file that is missing or cannot be loaded is caught here, so
                                // the frame keeps its existing picture and the loop moves on to
                                // the next shape.
                                using (Bitmap bmp = new Bitmap(sImagePath))
                                {
                                    // The bitmap is added to the presentation's picture
                                    // collection, and the returned position becomes the frame's
                                    // PictureId below.
                                    int nPicPosition = slide.ParentPresentation.Pictures.Add(new Picture(slide.ParentPresentation, bmp));

                                    // Set width and height of the picture
                                    float ratio = (float)bmp.Width / (float)bmp.Height;
                                    // Keeps the image's aspect ratio at the frame's current
                                    // height: a 400x200 image (ratio 2) in a frame 100 high gives
                                    // width 200.
                                    pictFrame.Width = (int)(pictFrame.Height * ratio);

                                    // Set pictureId of the picture object
                                    pictFrame.PictureId = nPicPosition;
                                }
                            }
                            catch (Exception)
                            {

                            }

                        }
                    }
                }

                if (shape is Aspose.Slides.Rectangle && shape.IsTextHolder)
                {
                    TextFrame textFrame = shape.TextFrame;

                    // Color
                    System.Drawing.Color bkpColor = textFrame.Paragraphs[0].Portions[0].FontColor;
                    // Alignment
                    Aspose.Slides.TextAlignment bkpAlignment = textFrame.Paragraphs[0].Alignment;


                    // Restore
                    // Color
                    textFrame.Paragraphs[0].Portions[0].FontColor = bkpColor;
                    // Alignment
                    textFrame.Paragraphs[0].Alignment = bkpAlignment;
                }

            }

            success = true;
        }
        catch (Exception e)
        {
            string err = e.Message;
        }

        return success;
    }

    /// <summary>
    /// For each state number from 1 to totalNumStates that has no StateInfo_i entry in
    /// ReportFields, removes the picture frame whose alternative text is "State" plus the two-digit
    /// number. For example, state 3 matches "State03". State 0 is never checked.
    /// </summary>
    private bool DeleteStatesSummaryTemplate(Aspose.Slides.Slide slide, Dictionary<string, string> reportFields, int totalNumStates)
    {
        bool success = false;

        try
        {

            for (int i = 1; i <= totalNumStates; i++)
            {
                if (!ReportFields.ContainsKey("StateInfo_" + i.ToString()))
                {
                    Shapes slideShapes = slide.Shapes;

                    foreach (Shape shape in slideShapes)
                    {
                        if (shape is PictureFrame)
                        {
                            PictureFrame copyPictFrame = shape as PictureFrame;
                            if (copyPictFrame != null)
                            {
                                if (copyPictFrame.AlternativeText == "State" + ((i < 10) ? "0" : "") + i.ToString())
                                {
                                    slide.Shapes.Remove(shape);
                                    // Leaves the shape loop right after the removal, so only the
                                    // first matching frame is removed and the collection is not
                                    // walked again after it changed.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            success = true;
        }
        catch (Exception e)
        {
            string err = e.Message;
        }

        return success;
    }

    /// <summary>
    /// Removes the tables whose alternative text is TableMemberDistribution2 or
    /// TableMemberDistribution3 when the matching DeleteTableMemberDistribution field converts to
    /// true.
    /// </summary>
    private void DeleteMemberDistributionTables(Aspose.Slides.Slide slide, Dictionary<string, string> reportFields)
    {

        // Members distribution by states table
        bool deleteTable2 = CLibraryUtils.ForceBool(ReportFields["DeleteTableMemberDistribution2"], false);
        bool deleteTable3 = CLibraryUtils.ForceBool(ReportFields["DeleteTableMemberDistribution3"], false);

        Shapes slideShapes = slide.Shapes;
        // Tables are gathered first and removed after the loop, so the shape collection is not
        // changed while it is being enumerated.
        var shapesToDelete = new List<Table>();

        foreach (Shape shape in slideShapes)
        {
            if (shape is Table)
            {
                var tableReport = shape as Table;
                if (tableReport != null)
                {
                    if (tableReport.AlternativeText == "TableMemberDistribution2")
                    {
                        if (deleteTable2)
                        {
                            shapesToDelete.Add(tableReport);
                        }
                    }

                    if (tableReport.AlternativeText == "TableMemberDistribution3")
                    {
                        if (deleteTable3)
                        {
                            shapesToDelete.Add(tableReport);
                        }
                    }
                }
            }
        }

        foreach (var table in shapesToDelete)
        {
            slide.Shapes.Remove(table);
        }
    }

    /// <summary>
    /// Expects the last three slides of the template to be, in order, the per-state slide, the
    /// all-states summary slide and the all-states info slide. They serve as clone sources and are
    /// removed at the end.
    /// </summary>
    public void AddStateSlides(ref CPresentation presentation)
    {
        // Get the slides that need to be cloned
        Aspose.Slides.Slide stateInfoSlide = presentation.Presentation.Slides[presentation.Presentation.Slides.Count - 3];
        Aspose.Slides.Slide allStateInfoSummarySlide = presentation.Presentation.Slides[presentation.Presentation.Slides.Count - 2];
        Aspose.Slides.Slide allStateInfoSlide = presentation.Presentation.Slides[presentation.Presentation.Slides.Count - 1];
        // Max Num States
        int maxNumStates = CLibraryUtils.ForceInt(ReportFields["TotalNumStates"]);

        // Num of Age Mutation Rows and Num of Mutations
        int numAgeMutationRows = CLibraryUtils.ForceInt(ReportFields["NumAges"]);
        // NumAges and NumMutations give how many age rows and mutation columns are copied into
        // each state's field set.
        int numMutations = CLibraryUtils.ForceInt(ReportFields["NumMutations"]);

        // start with last state to clone first state
        for (int i = maxNumStates; i >= 0; i--)
        {
            // A state gets slides only if its StateInfo_i key exists. Its _Name, _Description,
            // _TotalMembers, _CFMembers, age and mutation keys are then read without checks, so
            // they must all be present.
            if (ReportFields.ContainsKey("StateInfo_" + i.ToString()))
            {
                // Per-state keys are mapped onto the generic placeholders used on the template,
                // e.g. StateInfo_5_Name becomes StateInfo_Name, so one template slide serves every
                // state.
                Dictionary<string, string> currentReportFields = new Dictionary<string, string>();

                // State Name
                currentReportFields["StateInfo_Name"] =
                    ReportFields["StateInfo_" + i.ToString() + "_Name"];

                currentReportFields["StateInfo_Description"] =
                    ReportFields["StateInfo_" + i.ToString() + "_Description"];

                currentReportFields["StateInfo_TotalMembers"] =
                    ReportFields["StateInfo_" + i.ToString() + "_TotalMembers"];
                currentReportFields["StateInfo_CFMembers"] =
                    ReportFields["StateInfo_" + i.ToString() + "_CFMembers"];

                // Age Mutation Rows
                for (int a = 1; a <= numAgeMutationRows; a++)
                {
                    // Age rows and mutation columns are numbered from 1: with NumAges 3, this
                    // copies StateInfo_i_Age_Members_1 through StateInfo_i_Age_Members_3.
                    currentReportFields["StateInfo_Age_Members_" + a.ToString()] =
                        ReportFields["StateInfo_" + i.ToString() + "_Age_Members_" + a.ToString()];
                }

                // Mutation numbers columns
                for (int m = 1; m <= numMutations; m++)
                {
                    currentReportFields["StateInfo_Mut_Members_" + m.ToString()] =
                        ReportFields["StateInfo_" + i.ToString() + "_Mut_Members_" + m.ToString()];
                }

                // ***Add first state - Summary page template
                if (i == 0)
                {
                    // Every clone is inserted at position 4, so each new one lands ahead of those
                    // added earlier, and walking the states downward leaves them in ascending
                    // order. With states 0, 1 and 2, the slides from position 4 are the summary,
                    // the state 0 info slide, state 1, then state 2.
                    Aspose.Slides.Slide allStateInfoTemplateSlide = presentation.Presentation.CloneSlide(allStateInfoSlide, 4);
                    PopulateStateInfoTemplate(allStateInfoTemplateSlide, currentReportFields, i);

                    // FOR EACH STATE ALSO ADD THE STATE SUMMARY REPORT
                    Aspose.Slides.Slide allStateInfoSummaryTemplateSlide = presentation.Presentation.CloneSlide(allStateInfoSummarySlide, 4);
                    // The summary copy is also filled with state 0's fields and looks for image
                    // "00.png"; it then loses the pictures of states that have no data.
                    PopulateStateInfoTemplate(allStateInfoSummaryTemplateSlide, currentReportFields, i);

                    //Delete state images that do not exist reports
                    DeleteStatesSummaryTemplate(allStateInfoSummaryTemplateSlide, ReportFields, maxNumStates);
                }
                else
                {
                    Aspose.Slides.Slide stateInfoTemplateSlide = presentation.Presentation.CloneSlide(stateInfoSlide, 4);
                    PopulateStateInfoTemplate(stateInfoTemplateSlide, currentReportFields, i);
                }
            }
        }


        // Remove template slides
        presentation.Presentation.Slides.Remove(stateInfoSlide);
        // The templates are removed by reference only after all cloning, because every copy is
        // made from them.
        presentation.Presentation.Slides.Remove(allStateInfoSummarySlide);
        presentation.Presentation.Slides.Remove(allStateInfoSlide);


        // Remove table for state summary page if needed
        bool isNationwide = CLibraryUtils.ForceBool(ReportFields["IsNationwide"], false);

        // Need to remove page if is nationwide
        if (isNationwide)
        {
            // Slide index 2 lies before the insert position, so the clones do not shift it. For a
            // nationwide report that slide is dropped; otherwise only the distribution tables
            // flagged for deletion are removed from it.
            presentation.Presentation.Slides.RemoveAt(2);
        }
        else
        {
            DeleteMemberDistributionTables(presentation.Presentation.Slides[2], ReportFields);
        }



    }


    /// <summary>
    /// The file name is used twice: appended to UserExportPathBase for the physical file passed to
    /// CPresentation, and to UserExportPathSuffix for the path handed back to the caller.
    /// </summary>
    protected override CExportResult GenerateReport(enCReportExportType reportType)
    {
        CExportResult export = new CExportResult();
        string exportFile = GetExportReportFileName();
        string exportDownloadPath_Base = UserExportPathSuffix + exportFile;
        string exportDownloadPath_Detail = UserExportPathBase + exportFile;
        // Creates the export folder when it is absent, so the file can be written into it.
        if (!Directory.Exists(UserExportPathBase))
        {
            Welravia.Web.Utils.CUtils.CreateDirectory(UserExportPathBase);
        }


        CPresentation presentation = null;
        setLicensePPT();

        if (reportType == enCReportExportType.PPT)
        {
            // Check if we need to use different template
            bool cFIsKnown = CLibraryUtils.ForceBool(ReportFields["CFIsKnown"], false);
            if (cFIsKnown)
            {
                // Use another template:
                presentation = new CPresentation(
                    exportDownloadPath_Detail, TemplateKnownCFPresentationFilePath,
                    ReportFields, ChartFileLookup, REPORT_TITLE);
            }
            else
            {
                presentation = new CPresentation(
                    exportDownloadPath_Detail, TemplatePresentationFilePath,
                    ReportFields, ChartFileLookup, REPORT_TITLE);

                //Add state info pages (as many as needed)
                AddStateSlides(ref presentation);
            }

            // Called only after AddStateSlides has finished changing the slide list.
            presentation.GenerateFromTemplate();


            // The output format comes from the ReportFormat field, not from reportType. PPT gets a
            // PowerPoint extension matching the presentation's save format; any other value,
            // including the None default, takes the PDF branch.
            enCReportExportType formatType = CUtils.ForceValidEnumValue(GetReportField("ReportFormat"), enCReportExportType.None);
            if (formatType == enCReportExportType.PPT)
            {
                exportDownloadPath_Detail += presentation.ExportFormatType == SaveFormat.Pptx ? ".pptx" : ".ppt";
                exportDownloadPath_Base += presentation.ExportFormatType == SaveFormat.Pptx ? ".pptx" : ".ppt";
            }
            else
            {
                exportDownloadPath_Detail += ".pdf";
                exportDownloadPath_Base += ".pdf";

                // Only the PDF branch saves in this method, writing to the physical path with its
                // .pdf extension.
                presentation.Presentation.SaveToPdf(exportDownloadPath_Detail);
            }

            // Success reflects the presentation's own status.
            export.Success = presentation.Success;
            export.ExportDownloadPath = exportDownloadPath_Detail;



            // For website-path exports, only the file name is returned and IsFilePathExport is set
            // to false; otherwise the caller receives the suffix-based path.
            if (IsExportWebsitePath == enCETriState.True)
            {
                export.ExportDownloadPath = Path.GetFileName(export.ExportDownloadPath);
                export.IsFilePathExport = false;
            }
            else
            {
                export.ExportDownloadPath = exportDownloadPath_Base;
            }

            return export;

        }
        else
        {
            // Any report type other than PPT yields a failed result with no download path.
            export.Success = false;
            export.ExportDownloadPath = null;

            return export;
        }
    }

    /// <summary>
    /// Splits on semicolons and drops empty pieces: "a;;b;" yields "a" and "b".
    /// </summary>
    private IEnumerable<string> getKeyDelimitedList(string value)
    {
        return value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
