/*
 * Builds a PowerPoint export from a template presentation by expanding token slides into one slide
 * per PNG chart image found on disk. GenerateReport prepares a per-user output folder, picks a
 * .ppt or .pptx template by presentation version, and sets the Aspose license before either format
 * generator opens the template. Both generators call configureTokenSlides, which uses
 * getSlideTokenLookup to map each token to its slide and to load chart files, clones that slide
 * for each chart, then deletes the chart files and the token slide. CExportChartItem922 and
 * CExportChartResult922 hold SVG chart text, titles and export settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Services;
using System.Web.Security;

using Welravia.Base;
using Welravia.Library.Utils;

using Aspose.Slides;
using Svg;

using Base.Business.Entities;
using Welravia.Web.Utils;

/// <summary>
/// Summary description for CReportHandler922
/// </summary>
[Serializable]
public class CReportHandler922 : CReportHandlerBase
{
    public CReportHandler922()
	{
	}

    protected override CExportResult GenerateReport(enCReportExportType reportType)
    {
        CExportResult result = new CExportResult();

        string exportFileName = GetExportReportFileName();
        // Output goes to a per-user folder under the project path, for example ending in
        // "GeneratedReports\42\" when AuthUserID is 42.
        string exportFilePathBase = string.Format("{0}GeneratedReports\\{1}\\", CAppManager.ProjectFilePathBase, AuthUserID);
        // exportFileName has no extension here; the format generator appends ".ppt" or ".pptx" and
        // returns the final path.
        string exportFilePathFull = exportFilePathBase + exportFileName;

        if (!Directory.Exists(exportFilePathBase))
        {
            Welravia.Web.Utils.CUtils.CreateDirectory(exportFilePathBase);
        }

        //PRE-CLEANUP
        CUtils.EmptyDirectoryContents(exportFilePathBase);

        //Set File Locations and Prepare
        bool isPPT = CUtils.ForceTriState(GetReportField("IsPPT"), enCETriState.null_value) == enCETriState.YES;
        // A missing or unparsable version falls back to 0. A missing IsPPT value is not YES, so
        // the .pptx path is used.
        int presentationVersionID = CLibraryUtils.ForceInt(GetReportField("PresentationVersionID"), 0);
        List<string> templateFileValidExtensions = new List<string>();
        // The template's extension must match the output format, because each generator opens it
        // with the matching Aspose presentation class.
        templateFileValidExtensions.Add(isPPT ? ".ppt" : ".pptx");
        string templateFilePath = GetTemplateFilePath(presentationVersionID.ToString(), templateFileValidExtensions.ToArray());

        //inject our license
        License asposeSlideLicense = new License();
        // The license is set before any Presentation or PresentationEx is constructed below.
        asposeSlideLicense.SetLicense(CAppManager.FilePathBase + "license\\Aspose.Slides.lic");

        if (isPPT)
        {
            exportFilePathFull = generateExportPPT(templateFilePath, exportFilePathFull);
        }
        else //.pptx
        {
            exportFilePathFull = generateExportPPTX(templateFilePath, exportFilePathFull);
        }

        //SET RESULT
        result.Success = true;
        // This is the path returned by a generator, so it already includes the file extension.
        result.ExportDownloadPath = exportFilePathFull;
        return result;
    }

    /// <summary>
    /// Opens the legacy .ppt template, replaces its token slides with chart slides, and saves it as
    /// "&lt;prefix&gt;.ppt".
    /// </summary>
    private string generateExportPPT(string templateFilePath, string exportFilePathPrefix)
    {
        Presentation lTemplatePresentation = new Presentation(templateFilePath);
        string exportFilePathFull = string.Format("{0}.ppt", exportFilePathPrefix);

        //configure via bookmarks
        configureTokenSlides(lTemplatePresentation);

        lTemplatePresentation.Save(exportFilePathFull, Aspose.Slides.Export.SaveFormat.Ppt);
        return exportFilePathFull;
    }

    /// <summary>
    /// Same flow as generateExportPPT, but uses the PresentationEx model and saves as
    /// "&lt;prefix&gt;.pptx".
    /// </summary>
    private string generateExportPPTX(string templateFilePath, string exportFilePathPrefix)
    {
        Aspose.Slides.Pptx.PresentationEx lTemplatePresentation = new Aspose.Slides.Pptx.PresentationEx(templateFilePath);
        string exportFilePathFull = string.Format("{0}.pptx", exportFilePathPrefix);

        //configure via bookmarks
        configureTokenSlides(lTemplatePresentation);

        lTemplatePresentation.Save(exportFilePathFull, Aspose.Slides.Export.SaveFormat.Pptx);
        return exportFilePathFull;
    }

        /// <summary>
        /// For each token slide, inserts one clone per chart image with the chart title and picture
        /// filled in, then deletes the chart files and removes the original token slide. Charts are
        /// walked in reverse so the clones end up in file order in both formats. For charts [a, b]
        /// in .ppt, b is cloned to index+1, giving [T, b], then a, giving [T, a, b]. In .pptx,
        /// InsertClone puts b at index, giving [b, T], then a, giving [a, b, T]. Removing T leaves
        /// [a, b] in both cases.
        /// </summary>
        private void configureTokenSlides(object templatePresentation)
        {
            // Filled through ref by getSlideTokenLookup. It only holds tokens found on a slide,
            // and each of those is also a key of lTokenLookup, so the lookup at the render-option
            // step cannot miss.
            Dictionary<string, int> mSlideLookup = new Dictionary<string, int>();  //key=bookmarkName, Value=slideIndex
            Dictionary<string, CExportSlideRenderOption922> lTokenLookup = this.getSlideTokenLookup(templatePresentation, ref mSlideLookup);

            // Nothing changes this, so currSlideIndex always equals the slide index recorded for
            // the token.
            int offsetIndex = 0;

            //ABOUT TEMPLATE TYPE
            bool isPPT = templatePresentation is Presentation;
            Presentation ppTemplatePresentation = isPPT ? (Presentation)templatePresentation : null;
            Aspose.Slides.Pptx.PresentationEx pptTemplatePresentation = !isPPT ? (Aspose.Slides.Pptx.PresentationEx)templatePresentation : null;

            //ensure proper insert order for the render slides, so that they don't disrupt each others' indicies
            //order the bookmarkNames by whichever order requires the least amount of shifting
            //(eg. slideIndex in descending order - because then the insertions won't disrupt your slideIndex)
            var tokenOrderedList = mSlideLookup.OrderByDescending(o => o.Value).Select(o2 => o2.Key);

            // Tokens run from the highest slide index down. With tokens on slides 3 and 7, slide 7
            // is expanded first, so the slides inserted and removed there leave slide 3 at the
            // same index.
            foreach (string tokenName in tokenOrderedList)
            {
                int currSlideIndex = mSlideLookup[tokenName] + offsetIndex;

                object mSlide = null;
                object mTemplateBookmarkShape = null;

                if (isPPT)
                {
                    mSlide = this.getSlide<Slide>(templatePresentation, currSlideIndex);
                    mTemplateBookmarkShape = this.findShapeByAlternateText<Shape>(mSlide, tokenName);
                }
                else
                {
                    mSlide = this.getSlide<Aspose.Slides.Pptx.SlideEx>(templatePresentation, currSlideIndex);
                    mTemplateBookmarkShape = this.findShapeByAlternateText<Aspose.Slides.Pptx.ShapeEx>(mSlide, tokenName);
                }

                // Cleanup and removal of the token slide happen only when the token shape is still
                // found on the slide.
                if (mTemplateBookmarkShape != null)
                {
                    var mRenderOption = lTokenLookup[tokenName];
                    if (mRenderOption.ChartFilePaths != null && mRenderOption.ChartFilePaths.Any())
                    {
                        //go from last to first (descending order)
                        for (int i = mRenderOption.ChartFilePaths.Count - 1; i >= 0; i--)
                        {
                            string lChartFilePath = mRenderOption.ChartFilePaths[i];
                            string localFileName = Path.GetFileName(lChartFilePath);

                            object mNewRenderSlide = null;
                            if (isPPT)
                            {
                                // CloneSlide puts the copy directly after the token slide, at
                                // currSlideIndex + 1.
                                mNewRenderSlide = ppTemplatePresentation.CloneSlide((Slide)mSlide, currSlideIndex + 1);
                            }
                            else
                            {
                                // InsertClone puts the copy at currSlideIndex and pushes the token
                                // slide one place later. Re-reading that index returns the clone,
                                // while mSlide still refers to the original.
                                pptTemplatePresentation.Slides.InsertClone(currSlideIndex, (Aspose.Slides.Pptx.SlideEx)mSlide);
                                mNewRenderSlide = pptTemplatePresentation.Slides[currSlideIndex];
                            }

                            // Titles are keyed by bare file name, for example "chart1.png". A
                            // chart with no entry in titles.txt gets "Chart".
                            string cardTitle = mRenderOption.LookupFileChartTitle.ContainsKey(localFileName) ? mRenderOption.LookupFileChartTitle[localFileName] : "Chart";
                            if (isPPT)
                            {
                                // The title replaces the text of the first portion of the first
                                // paragraph, so the placeholder's formatting is kept.
                                Shape cardTitleShape = this.findShapeByAlternateText<Shape>(mNewRenderSlide, "%%CHART_TITLE%%");
                                if (cardTitleShape != null)
                                {
                                    //apply the cardTitle to the shape
                                    ((Paragraph)cardTitleShape.TextFrame.Paragraphs[0]).Portions[0].Text = cardTitle;
                                }
                            }
                            else
                            {
                                var cardTitleShape = this.findShapeByAlternateText<Aspose.Slides.Pptx.ShapeEx>(mNewRenderSlide, "%%CHART_TITLE%%");
                                // In .pptx only an AutoShapeEx has a text frame here, so a title
                                // placeholder of another shape kind is left unchanged.
                                if (cardTitleShape is Aspose.Slides.Pptx.AutoShapeEx)
                                {
                                    ((Aspose.Slides.Pptx.PortionEx)((Aspose.Slides.Pptx.AutoShapeEx)cardTitleShape).TextFrame.Paragraphs[0].Portions[0]).Text = cardTitle;
                                }
                            }

                            // The bitmap is opened from the chart file and disposed at the end of
                            // each chart's iteration.
                            using (System.Drawing.Bitmap mRenderImage = new System.Drawing.Bitmap(lChartFilePath))
                            {
                                if (isPPT)
                                {
                                    Slide mNewRenderSlidePPT = (Slide)mNewRenderSlide;
                                    // The placeholder's position and size are read from the token
                                    // slide. The clone's own copy of the placeholder is then
                                    // removed, so the picture takes its place.
                                    var imageTokenShape = findShapeByAlternateText<Shape>(mSlide, "%%CHART_IMAGE%%");
                                    if (imageTokenShape != null)
                                    {
                                        var lImage = new Picture(ppTemplatePresentation, mRenderImage);
                                        var lImageIndex = ppTemplatePresentation.Pictures.Add(lImage);

                                        mNewRenderSlidePPT.Shapes.AddPictureFrame(lImageIndex, imageTokenShape.X, imageTokenShape.Y, imageTokenShape.Width, imageTokenShape.Height);
                                        mNewRenderSlidePPT.Shapes.Remove(this.findShapeByAlternateText<Shape>(mNewRenderSlide, "%%CHART_IMAGE%%"));
                                    }
                                }
                                else
                                {
                                    Aspose.Slides.Pptx.SlideEx mNewRenderSlidePPTX = (Aspose.Slides.Pptx.SlideEx)mNewRenderSlide;
                                    var imageTokenShape = findShapeByAlternateText<Aspose.Slides.Pptx.ShapeEx>(mSlide, "%%CHART_IMAGE%%");
                                    if (imageTokenShape != null)
                                    {
                                        var mImage = pptTemplatePresentation.Images.AddImage(mRenderImage);
                                        mNewRenderSlidePPTX.Shapes.AddPictureFrame(Aspose.Slides.Pptx.ShapeTypeEx.Rectangle, imageTokenShape.X, imageTokenShape.Y, imageTokenShape.Width, imageTokenShape.Height, mImage);
                                        var newImageTokenShape = this.findShapeByAlternateText<Aspose.Slides.Pptx.ShapeEx>(mNewRenderSlide, "%%CHART_IMAGE%%");
                                        if (newImageTokenShape != null)
                                        {
                                            mNewRenderSlidePPTX.Shapes.Remove(newImageTokenShape);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Deletes this token's PNG files and titles.txt once all its clones have been
                    // built.
                    mRenderOption.Cleanup();

                    if (isPPT)
                    {
                        ppTemplatePresentation.Slides.Remove((Slide)mSlide);
                    }
                    else
                    {
                        pptTemplatePresentation.Slides.Remove((Aspose.Slides.Pptx.SlideEx)mSlide);
                    }
                }
            }
        }

    /// <summary>
    /// Returns render options for both chart tokens when ExportChartFilePathBase is set, and an
    /// empty dictionary otherwise. It also fills slideLookup with the index of the first slide that
    /// carries each token. Each option reads its own subfolder, for example
    /// "&lt;base&gt;\MODEL_BIM_CHARTS", when it is constructed.
    /// </summary>
    private Dictionary<string, CExportSlideRenderOption922> getSlideTokenLookup(object templatePresentation, ref Dictionary<string, int> slideLookup)
    {
        Dictionary<string, CExportSlideRenderOption922> tokenLookup = new Dictionary<string, CExportSlideRenderOption922>();

        string mFolderPath = GetReportField("ExportChartFilePathBase");
        if (mFolderPath != "")
        {
            string localDirectory = mFolderPath;
            // Ensures a trailing separator before subfolder names are appended, for example
            // "C:\charts" becomes "C:\charts\".
            if (!localDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                mFolderPath += Path.DirectorySeparatorChar;
            }

            // Bim Token
            tokenLookup.Add("%%MODEL_BIM_CHARTS%%", new CExportSlideRenderOption922(mFolderPath + "MODEL_BIM_CHARTS"));

            // Fracture Token
            tokenLookup.Add("%%MODEL_FRACTURE_CHARTS%%", new CExportSlideRenderOption922(mFolderPath + "MODEL_FRACTURE_CHARTS"));

            Presentation ppTemplatePresentation = null;
            Aspose.Slides.Pptx.PresentationEx pptTemplatePresentation = null;
            if (templatePresentation is Presentation)
            {
                ppTemplatePresentation = (Presentation)templatePresentation;
            }
            else if (templatePresentation is Aspose.Slides.Pptx.PresentationEx)
            {
                pptTemplatePresentation = (Aspose.Slides.Pptx.PresentationEx)templatePresentation;
            }
            bool isPPT = ppTemplatePresentation != null;

            var tokenOrderedList = tokenLookup.Keys.ToList();
            // Slides are scanned in order. Each slide is matched to at most one token, the first
            // in list order. A matched token is dropped from the list, so only its first slide is
            // recorded and slideLookup.Add never sees a duplicate. The scan stops early once every
            // token is matched.
            for (int i = 0, numSlides = isPPT ? ppTemplatePresentation.Slides.Count : pptTemplatePresentation.Slides.Count; i < numSlides; i++)
            {
                object mSlide = null;
                if (isPPT)
                {
                    mSlide = getSlide<Slide>(ppTemplatePresentation, i);
                }
                else
                {
                    mSlide = getSlide<Aspose.Slides.Pptx.SlideEx>(pptTemplatePresentation, i);
                }

                string tokenName = null;
                foreach (string tName in tokenOrderedList)
                {
                    object slideTokenShape = null;
                    if (isPPT)
                    {
                        slideTokenShape = ((Slide)mSlide).FindShape(tName);
                    }
                    else
                    {
                        slideTokenShape = ((Aspose.Slides.Pptx.SlideEx)mSlide).FindShapeByAltText(tName);
                    }

                    if (slideTokenShape != null)
                    {
                        slideLookup.Add(tName, i);
                        tokenName = tName;
                        break;
                    }
                }

                if (tokenName != null)
                {
                    tokenOrderedList.Remove(tokenName);
                    if (!tokenOrderedList.Any())
                    {
                        break;
                    }
                }
            }
        }

        return tokenLookup;
    }

    /// <summary>
    /// T selects both the cast and the slide collection to index. The object passed in must be the
    /// presentation class that matches T, or the cast throws.
    /// </summary>
    private T getSlide<T>(object mPresentation, int index)
    {
        object mSlide = null;
        Type slideType = typeof(T);
        if (slideType == typeof(Slide))
        {
            mSlide = ((Presentation)mPresentation).Slides[index];
        }
        else if (slideType == typeof(Aspose.Slides.Pptx.SlideEx))
        {
            mSlide = ((Aspose.Slides.Pptx.PresentationEx)mPresentation).Slides[index];
        }
        return (T)mSlide;
    }

    /// <summary>
    /// Searches a slide for a shape by its alternative text: FindShape for .ppt slides,
    /// FindShapeByAltText for .pptx slides. Callers treat a null result as "not present".
    /// </summary>
    private T findShapeByAlternateText<T>(object slide, string searchText)
    {
        object mShape = default(T);
        Type shapeType = typeof(T);
        if (shapeType == typeof(Shape))
        {
            mShape = ((Slide)slide).FindShape(searchText);
        }
        else if (shapeType == typeof(Aspose.Slides.Pptx.ShapeEx))
        {
            mShape = ((Aspose.Slides.Pptx.SlideEx)slide).FindShapeByAltText(searchText);
        }
        return (T)mShape;
    }
}

/// <summary>
/// Summary description for CExportSlideRenderOption922
/// </summary>
[Serializable]
public class CExportSlideRenderOption922
{
    /// <summary>
    /// Empty when the folder does not exist; otherwise the folder path with a trailing separator.
    /// Cleanup uses it to locate titles.txt.
    /// </summary>
    public string FolderPath { get; set; }

    /// <summary>
    /// Maps a chart's file name, without its directory, to its title, as read from titles.txt.
    /// </summary>
    public Dictionary<string, string> LookupFileChartTitle { get; set; }

    /// <summary>
    /// Full paths of the top-level PNG files, sorted by name with string ordering, so "chart10.png"
    /// comes before "chart2.png".
    /// </summary>
    public List<string> ChartFilePaths { get; set; }

    public CExportSlideRenderOption922(string folderPath)
    {
        LoadFolderPath(folderPath);
    }
    /// <summary>
    /// Each call resets all three properties first, so a missing folder leaves empty lists and an
    /// empty FolderPath instead of stale data.
    /// </summary>
    public void LoadFolderPath(string mFolderPath)
    {
        mFolderPath = CLibraryUtils.ForceString(mFolderPath);
        LookupFileChartTitle = new Dictionary<string, string>();
        ChartFilePaths = new List<string>();
        FolderPath = "";

        if (Directory.Exists(mFolderPath))
        {
            string localDirectory = mFolderPath;
            if (!localDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                mFolderPath += Path.DirectorySeparatorChar;
            }
            DirectoryInfo mDirectory = new DirectoryInfo(mFolderPath);
            FolderPath = mFolderPath;

            #region Png Chart Images Fetch in Directory
            // Only PNG files directly in the folder are used; subfolders are ignored.
            foreach (FileInfo file in mDirectory.GetFiles("*.png", SearchOption.TopDirectoryOnly).OrderBy(o => o.Name))
            {
                ChartFilePaths.Add(file.FullName);
            }
            #endregion
            #region Chart Titles
            {
                // Each line of titles.txt has the form "name|title", for example
                // "chart1.png|Porosity". A line that does not split into exactly two parts is
                // skipped, including a title that itself contains '|'. A later line with the same
                // file name replaces the earlier title.
                var strLineSplitter = new char[] { '|' };
                var file = mFolderPath + "titles.txt";
                if (File.Exists(file))
                {
                    string[] lineList = File.ReadAllLines(file);
                    foreach (string lineItem in lineList)
                    {
                        string[] lineItemList = lineItem.Split(strLineSplitter);
                        if (lineItemList.Length == 2)
                        {
                            string fileNameKey = lineItemList[0];
                            string titleValue = lineItemList[1];
                            if (LookupFileChartTitle.ContainsKey(fileNameKey))
                            {
                                LookupFileChartTitle[fileNameKey] = titleValue;
                            }
                            else
                            {
                                LookupFileChartTitle.Add(fileNameKey, titleValue);
                            }
                        }
                    }
                }
            }
            #endregion
        }
    }
    /// <summary>
    /// Deletes every listed PNG and the titles.txt file, but not the folder itself.
    /// configureTokenSlides calls this only after that token's bitmaps have been disposed.
    /// </summary>
    public void Cleanup()
    {
        #region Chart Images
        if (ChartFilePaths != null && ChartFilePaths.Any())
        {
            foreach (string chartFilePath in ChartFilePaths)
            {
                CUtils.DeleteFile(chartFilePath);
            }
        }
        #endregion
        #region Lookup Info
        if (CLibraryUtils.ForceString(FolderPath) != "")
        {
            CUtils.DeleteFile(FolderPath + "titles.txt");
        }
        #endregion
    }
}

/// <summary>
/// Summary description for CExportChartItem922
/// </summary>
[Serializable]
[DataContract]
public class CExportChartItem922
{
    /// <summary>
    /// Holds chart markup as SVG text. The constructor sets this and Title to empty strings.
    /// </summary>
    [DataMember]
    public string SVG { get; set; }

    [DataMember]
    public string Title { get; set; }

    public CExportChartItem922()
    {
        SVG = "";
        Title = "";
    }
}

/// <summary>
/// Summary description for CExportChartResult922
/// </summary>
[Serializable]
[DataContract]
public class CExportChartResult922
{
    /// <summary>
    /// Chart items for the BIM and fracture chart groups. The constructor starts both as empty
    /// arrays, not null.
    /// </summary>
    public CExportChartItem922[] ChartListBIM { get; set; }
    public CExportChartItem922[] ChartListFracture { get; set; }
    public bool IsExportPPT { get; set; }
    public int PresentationVersionID { get; set; }

    /// <summary>
    /// Defaults: no charts, .ppt export selected, and presentation version 0.
    /// </summary>
    public CExportChartResult922()
    {
        ChartListBIM = new CExportChartItem922[0];
        ChartListFracture = new CExportChartItem922[0];
        IsExportPPT = true;
        PresentationVersionID = 0;
    }
}
