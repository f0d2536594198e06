/*
 * Produces a report file with Aspose.Words from either a loaded Word template or accumulated HTML,
 * then streams it to the current HTTP response or saves it to disk. Export names the file and
 * picks the route. With no Document, exportDocumentHTML wraps DocumentHTML and EmbedCSS into a
 * page and turns each chart placeholder into a named anchor. When any bookmark graphics exist, it
 * reloads that page as a Document for exportWordGraphic; otherwise it writes the HTML itself to
 * the response. A loaded template goes straight to exportWordGraphic, which places bookmark
 * images, runs the text mail merge, then graphic, callback and post-process fields before saving.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Saving;
using Aspose.Words.Tables;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using SD = System.Drawing;

public class CWord : CExportBase
{

    /// <summary>
    /// This path is relative to CAppManager.FilePathBase, and setLicense joins the two with a
    /// backslash.
    /// </summary>
    public const string LICENSE_PATH = @"license\v17.6\Aspose.Words.lic";

    /// <summary>
    /// Callers collect the HTML body here, and exportDocumentHTML places it inside the RootSection
    /// div; Reset replaces it with an empty builder.
    /// </summary>
    private StringBuilder m_documentHTML;

    /// <summary>
    /// The getter creates a default setting on first read, so it never returns null, even after
    /// null is assigned.
    /// </summary>
    public CWordTemplateSetting RenderSetting
    {
        get
        {
            if (m_renderSetting == null)
            {
                m_renderSetting = new CWordTemplateSetting();
            }
            return m_renderSetting;
        }
        set
        {
            m_renderSetting = value;
        }
    }
    /// <summary>
    /// This list is created lazily, like RenderSetting, so assigning null only defers creation to
    /// the next read.
    /// </summary>
    public List<CWordTemplateSetting> TemplateRenderSettings
    {
        get
        {
            if (m_templateRenderSettings == null)
            {
                m_templateRenderSettings = new List<CWordTemplateSetting>();
            }
            return m_templateRenderSettings;
        }
        set
        {
            m_templateRenderSettings = value;
        }
    }
    /// <summary>
    /// Setting a new document drops the cached builder, so DocBuilder then wraps the new document
    /// rather than the old one.
    /// </summary>
    public Document Document
    {
        get
        {
            return m_document;
        }
        private set
        {
            m_document = value;
            DocBuilder = null;
        }
    }
    /// <summary>
    /// The builder is created on first read for the current Document and is null while no Document
    /// is loaded; exportWordGraphic uses its own builder instead.
    /// </summary>
    public DocumentBuilder DocBuilder
    {
        get
        {
            if (m_documentBuilder == null && Document != null)
            {
                m_documentBuilder = new DocumentBuilder(Document);
            }
            return m_documentBuilder;
        }
        private set
        {
            m_documentBuilder = value;
        }
    }
    public StringBuilder DocumentHTML
    {
        get
        {
            return m_documentHTML;
        }
        private set
        {
            m_documentHTML = value;
        }
    }
    /// <summary>
    /// Holds the images to place at bookmarks; exportDocumentHTML also adds one for each chart it
    /// finds in the HTML.
    /// </summary>
    public CWordBookmarkGraphics BookmarkGraphics
    {
        get
        {
            return m_bookmarkGraphics;
        }
        set
        {
            m_bookmarkGraphics = value;
        }
    }

    /// <summary>
    /// The title is used only as the HTML page title, and Export falls back to the app name
    /// followed by " - Report" when it is blank.
    /// </summary>
    public string DocumentTitle
    {
        get { return m_title; }
        set { m_title = value; }
    }

    /// <summary>
    /// Invoked for Callback and PostProcess merge fields with the field, this exporter and a
    /// builder already moved to that field; while it is null, nothing is inserted for those fields.
    /// </summary>
    public DelegateWordPopulateMergeField PopulateMergeField { get; set; }

    /// <summary>
    /// Read on every access, so it only works while a request is being handled; outside one,
    /// Response dereferences a null context.
    /// </summary>
    public HttpContext CurrentContext
    {
        get
        {
            return HttpContext.Current;
        }
    }

    public HttpResponse Response
    {
        get { return CurrentContext.Response; }
    }

    #region Private Attributes

    private CWordBookmarkGraphics m_bookmarkGraphics;
    private string m_title;
    private Document m_document;
    private DocumentBuilder m_documentBuilder;
    private CWordTemplateSetting m_renderSetting;
    private List<CWordTemplateSetting> m_templateRenderSettings;

    #endregion

    #region "HTML related properties"

    public StringBuilder EmbedCSS { get; set; }

    /// <summary>
    /// GetChartPlaceHolderHTML emits this marker, and exportDocumentHTML replaces each occurrence,
    /// in order, with a bookmark anchor for the matching graphic.
    /// </summary>
    public const string TOKEN_CHART_PLACEHOLDER = "%%CHART_PLACEHOLDER%%";

    /// <summary>
    /// Decides both the extension Export appends and the Aspose save options; Reset sets it to Doc.
    /// </summary>
    public SaveFormat ExportFormatType { get; set; }

    #endregion
    #region Constructors

    public CWord()
    {
        // The license is applied before any Aspose document is created.
        setLicense();

        PopulateMergeField = null;
        Reset();
    }

    public CWord(string templateFilePath)
    {
        setLicense();
        PopulateMergeField = null;
        // Reset must run before the template loads, because it sets Document to null.
        Reset();
        Document = new Document(templateFilePath);
        // Fills MergeFields with one empty Text field per template merge field name, so any field
        // a caller leaves unset merges as blank.
        PopulateMergeFieldsFromTemplate();
    }
    #endregion

    #region Export Methods

    public string Export()
    {
        // A null name yields a generated name built from the year, month and day, and the output
        // is streamed rather than saved.
        return Export(null, false);
    }

    /// <summary>
    /// Returns the name with the extension chosen from ExportFormatType. Output goes to the
    /// response, except when exportWordGraphic runs with isExportFile true, which saves it under
    /// BaseImagesPath.
    /// </summary>
    public string Export(string exportFileName,bool isExportFile)
    {
        string fileName = CLibraryUtils.ForceString(exportFileName).Trim();
        string title = CLibraryUtils.ForceString(DocumentTitle).Trim();
        if (fileName == "")
        {
            fileName = string.Format("Export_{0}_{1}_{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        }
       
        // Only Doc and Docx get their own extension; every other format, Pdf included, gets .pdf.
        switch (ExportFormatType)
        {
            case (SaveFormat.Doc):
                fileName += ".doc";
                break;
            case (SaveFormat.Docx):
                fileName += ".docx";
                break;
            case (SaveFormat.Pdf):
            default:
                fileName += ".pdf";
                break;
        }

        if (title == "")
        {
            title = string.Format(string.Format("{0} - Report", CAppManager.AppName));
        }

        // With no template loaded the export is built from DocumentHTML; otherwise the template
        // Document is merged and saved.
        if (Document == null)
        {
            exportDocumentHTML(exportFileName, fileName, title, isExportFile);
        }
        else
        {
            exportWordGraphic(fileName, Document, isExportFile);
        }
        return fileName;
    }

    private void exportDocumentHTML(string exportFileName, string fileName, string title,bool isExportFile)
    {
        // Wraps the body in Office namespaces and a Word print-view hint, with a letter-size page
        // and half-inch margins set through the RootSection style.
        StringBuilder sbHTML = new StringBuilder();

        sbHTML.AppendLine(@"<html xmlns:o='urn:schemas-microsoft-com:office:office' xmlns:w='urn:schemas-microsoft-com:office:word'xmlns='http://www.w3.org/TR/REC-html40'>");
        sbHTML.AppendLine("<head>");
        sbHTML.AppendLine(string.Format("<title>{0}</title>", Welravia.Web.Utils.CUtils.HtmlEncode(title)));
        sbHTML.AppendLine(@"<!--[if gte mso 9]><xml><w:WordDocument><w:View>Print</w:View><w:Zoom>100</w:Zoom><w:DoNotOptimizeForBrowser/></w:WordDocument></xml><![endif]-->");
        sbHTML.AppendLine(@"<style type=""text/css"">@page RootSection   {size: 8.5in 11.0in;" +
                "    margin:0.5in 0.5in 0.5in 0.5in ;" +
                "    mso-header-margin:.5in;" +
                "    mso-footer-margin:.5in; mso-paper-source:0;} div.RootSection   {page:RootSection;}</style>");
        new System.Web.UI.Control();
        sbHTML.AppendLine(@"<style type=""text/css"">");

        // Caller CSS goes into its own style block, and a null EmbedCSS is skipped.
        if (EmbedCSS != null)
        {
            sbHTML.AppendLine(EmbedCSS.ToString());
        }
        sbHTML.AppendLine("</style>");
        sbHTML.AppendLine("</head>");
        sbHTML.AppendLine("<body class='ExportReport' style='background-color: #FFFFFF;'>");
        sbHTML.AppendLine("<div class='RootSection'>");

        sbHTML.AppendLine(DocumentHTML.ToString());

        sbHTML.AppendLine("</div>");
        sbHTML.AppendLine("</body>");
        sbHTML.AppendLine("</html>");

        string tempFilePath = null;
        try
        {
            // Captures a class name starting with CResultChart up to the closing quote, allowing
            // one space before it; for class="CResultChart7" the group is CResultChart7.
            Regex r = new Regex(@"(CResultChart.+?)\s?['""]", RegexOptions.Multiline);

            string htmlContent = sbHTML.ToString();

            MatchCollection mcMatches = r.Matches(htmlContent);

            if (BookmarkGraphics == null)
            {
                BookmarkGraphics = new CWordBookmarkGraphics();
            }

            //Check for trailing "\"
            if (!CLibraryUtils.ForceString(BaseImagesPath).EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                // The separator is stored back on BaseImagesPath, so later joins with file names,
                // here and in exportWordGraphic, resolve inside that folder.
                BaseImagesPath = BaseImagesPath + System.IO.Path.DirectorySeparatorChar;
            }

            if (mcMatches != null && mcMatches.Count > 0)
            {
                // Each chart found adds a graphic at BaseImagesPath plus its name plus .jpg, so
                // CResultChart7 expects the file CResultChart7.jpg there.
                foreach (Match m in mcMatches)
                {
                    Group g = m.Groups[1];
                    var bmName = g.Value;
                    bool hasMatch = false;

                    
                    // The name comparison ignores case, so a chart referenced twice, or already
                    // listed by the caller, is registered only once.
                    foreach (CWordBookmarkGraphic bookGraphic in BookmarkGraphics)
                    {
                        if (bookGraphic.BookmarkName.Equals(bmName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            hasMatch = true;
                            break;//no need to add
                        }
                    }
                    if (!hasMatch)
                    {
                        BookmarkGraphics.Add(new CWordBookmarkGraphic() { BookmarkName = bmName, FilePath = BaseImagesPath + string.Format("{0}.jpg", bmName) });
                    }
                }

            }

            //insert html graphics
            if (BookmarkGraphics.Any())
            {
                // A fresh GUID names the temp file so concurrent exports do not overwrite each
                // other; the finally block deletes it.
                tempFilePath = string.Format(@"{0}\{1}\Temp\Users\{2}.html", CAppManager.FilePathBase, (int)CAppManager.ProjectNo, System.Guid.NewGuid().ToString());

                if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(tempFilePath)))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tempFilePath));
                }

                // Graphics and placeholders are paired by position, so the nth graphic in the list
                // takes the nth placeholder, including graphics the caller added before the scan.
                // Each replacement removes its placeholder, so searching again from the same
                // offset finds the next one. The loop stops once no placeholder remains.
                int phLength = TOKEN_CHART_PLACEHOLDER.Length;
                int searchFrom = 0;
                foreach (CWordBookmarkGraphic bookGraphic in BookmarkGraphics)
                {
                    searchFrom = htmlContent.IndexOf(TOKEN_CHART_PLACEHOLDER, searchFrom);
                    if (searchFrom < 0)
                        break;

                    // exportWordGraphic moves to this empty anchor, named after the bookmark,
                    // before it inserts the image.
                    htmlContent = htmlContent.Substring(0, searchFrom) + string.Format("<p><a name='{0}'></a></p>", bookGraphic.BookmarkName) + htmlContent.Substring(searchFrom + phLength, htmlContent.Length - searchFrom - phLength);
                }

                // The page is written to disk so that Aspose can load it as a Document in the next
                // step.
                System.IO.File.WriteAllText(tempFilePath, htmlContent);

                exportWordGraphic(fileName, new Document(tempFilePath),isExportFile);
            }
            else
            {
                // Without graphics, the HTML itself is sent as the file body and the request is
                // completed, with no Word conversion.
                CUtils.PrepareResponseForExport(Response, fileName, System.IO.Path.GetExtension(exportFileName));
                Response.Write(htmlContent);
                Response.Flush();
                CurrentContext.ApplicationInstance.CompleteRequest();
            }
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            try
            {
                // tempFilePath stays null on the no-graphics branch, so nothing is deleted there;
                // a failed delete is ignored and does not replace the export's outcome.
                if (tempFilePath != null)
                {
                    System.IO.File.Delete(tempFilePath);
                }
            }
            catch (Exception)
            {
            }
        }
    }
   
    #endregion
    private void setLicense() {
        var licObj = new Aspose.Words.License();
        licObj.SetLicense(CAppManager.FilePathBase + @"\" + LICENSE_PATH);
    }

    #region Private Methods

    /// <summary>
    /// Receives either the loaded template or the Document parsed from the temp HTML.
    /// </summary>
    private void exportWordGraphic(string exportFileName, Document docHTML, bool isExportFile)
    {
        var wordDoc = new DocumentBuilder(docHTML);

        foreach (CWordBookmarkGraphic bookmarkGraphic in BookmarkGraphics)
        {
            // MoveToBookmark returns false for a missing bookmark, so a graphic with no anchor is
            // skipped.
            if (wordDoc.MoveToBookmark(bookmarkGraphic.BookmarkName))
            {
                wordDoc.InsertImage(bookmarkGraphic.FilePath);
            }
        }

        // The text merge gets names and values as parallel arrays, built by filtering the same
        // list in the same order, so index n of each belongs to one field. With no merge fields,
        // the document is saved unchanged.
        if (MergeFields.Any())
        {
            //document render text merge fields
            wordDoc.Document.MailMerge.Execute(
                MergeFields.GetTextFieldNamesList().ToArray(),
                MergeFields.GetTextFieldValuesList().ToArray());

            //render graphic merge fields
            foreach (CReportMergeField field in MergeFields.Where(o => o.FieldType == enCReportMergeFieldType.Callback || o.FieldType == enCReportMergeFieldType.Graphic))
            {
                // The builder is placed at the field first, so the image or callback output lands
                // where the field stood.
                wordDoc.MoveToMergeField(field.FieldName);
                if (field.FieldType == enCReportMergeFieldType.Graphic)
                {
                    if (field.IsEnabled)
                    {
                        // Inserts the image only when its file exists under BaseImagesPath.
                        InsertMergeFieldImage(field, ref wordDoc);
                    }
                    else
                    {
                        // A disabled graphic field gets empty content in place of the image.
                        wordDoc.InsertHtml("");
                    }
                }
                else if (field.FieldType == enCReportMergeFieldType.Callback && PopulateMergeField != null)
                {
                    PopulateMergeField.Invoke(field, this, wordDoc);
                }
            }
            // PostProcess fields run after every graphic and callback field, so their callback
            // sees the document with those already filled.
            foreach (CReportMergeField field in MergeFields.Where(o => o.FieldType == enCReportMergeFieldType.PostProcess))
            {
                wordDoc.MoveToMergeField(field.FieldName);
                if (PopulateMergeField != null) PopulateMergeField.Invoke(field, this, wordDoc);
            }
        }
        SaveOptions saveOptions = null;
        // The save options follow ExportFormatType, matching the extension Export appended.
        saveOptions = SaveOptions.CreateSaveOptions(ExportFormatType);


        if (!isExportFile)
        {
            // The sanitized name is used both in the temp path and in the attachment header.
            exportFileName = CLibraryUtils.SanitizeFileName(exportFileName);
            string authTicket = string.Format(@"{0}\Temp\TempWordExport\", CAppManager.FilePathBase);

            if (!System.IO.Directory.Exists(authTicket))
            {
                Welravia.Web.Utils.CUtils.CreateDirectory(authTicket);
            }
            // A GUID prefix keeps concurrent exports with the same name apart in the shared temp
            // folder.
            authTicket += string.Format("{0}_{1}", System.Guid.NewGuid().ToString(), exportFileName);

            try
            {
                // SaveOutputParameters supplies the content type sent in the header.
                SaveOutputParameters sop = wordDoc.Document.Save(authTicket, saveOptions);

                Response.Expires = 0;
                Response.Buffer = true;
                Response.ClearContent();
                Response.AddHeader("Content-Type", sop.ContentType);
                Response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"{0}\";", exportFileName));
                Response.WriteFile(authTicket);
                // Flush sends the buffered file before the finally block deletes it.
                Response.Flush();
                Welravia.Web.Utils.CUtils.CustomResponseEnd(System.Web.HttpContext.Current);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                try
                {
                    if (System.IO.File.Exists(authTicket))
                    {
                        // A failed delete is ignored.
                        CUtils.DeleteFile(authTicket);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        else
        {
            // The file stays on disk under BaseImagesPath, and nothing is sent to the response.
            wordDoc.Document.Save(BaseImagesPath + exportFileName, saveOptions);
         }
    }
    #endregion

    /// <summary>
    /// Returns the exporter to an empty HTML-mode state: no template, no graphics or merge fields,
    /// and the Doc format.
    /// </summary>
    public void Reset()
    {
        DocumentHTML = new StringBuilder();
        BookmarkGraphics = new CWordBookmarkGraphics();
        MergeFields = new CReportMergeFields();
        Document = null;
        EmbedCSS = new StringBuilder();
        ExportFormatType = SaveFormat.Doc;
        RenderSetting = new CWordTemplateSetting();
        TemplateRenderSettings = new List<CWordTemplateSetting>();
    }

    public string GetChartPlaceHolderHTML(string chartID)
    {
        // chartID becomes the div class, so an ID starting with CResultChart is what the scan in
        // exportDocumentHTML picks up.
        return string.Format("<div class=\"{0}\">{1}</div>", chartID, TOKEN_CHART_PLACEHOLDER);
    }

    public string[] GetTemplateMailMergeFields()
    {
        string[] fields = new string[0];
        if (Document != null)
        {
            // Without a Document, the result is an empty array rather than null.
            fields = Document.MailMerge.GetFieldNames();
        }
        return fields;
    }

    public void PopulateMergeFieldsFromTemplate()
    {
        var mergeFields = GetTemplateMailMergeFields();
        // Replaces the current merge fields rather than adding to them.
        MergeFields = new CReportMergeFields();
        foreach (var field in mergeFields)
        {
            MergeFields.Add(new CReportMergeField(field));
        }
    }

    #region Static Factory methods

    public static void InsertDocumentBuilderImage(DocumentBuilder docBuilder, string imgPath)
    {
        // A resize factor of 0 is raised to 1, so the image goes in at its pixel size.
        InsertDocumentBuilderImage(docBuilder, imgPath, null, null, 0);
    }

    public void InsertMergeFieldImage(CReportMergeField field, ref DocumentBuilder docBuilder)
     {
            if (field.FieldType == enCReportMergeFieldType.Graphic)
            {
                // ImageFileName is relative to BaseImagesPath, and a missing file inserts nothing.
                var imgPath = BaseImagesPath + field.ImageFileName;
                if(System.IO.File.Exists(imgPath))
                {
                    InsertDocumentBuilderImage(docBuilder, imgPath);
                }
            }
    }
    public static void InsertDocumentBuilderImage(DocumentBuilder docBuilder, string imgPath, double resizeFactor)
    {
        InsertDocumentBuilderImage(docBuilder, imgPath, null, null, resizeFactor);
    }

    public static void InsertDocumentBuilderImageOnlyWidth(DocumentBuilder docBuilder, string imgPath, double width)
    {
        Image image = null;
        try
        {
            image = Image.FromFile(imgPath);

            // Keeps the aspect ratio: a 400 by 300 image given width 200 gets ratio 0.5 and height
            // 150.
            var ratio =width / image.Width;
            var height = image.Height * ratio;
            //resize to require width and proportional height
            docBuilder.InsertImage(image, RelativeHorizontalPosition.Column, 0, RelativeVerticalPosition.Paragraph, 0, width, height, WrapType.Inline);
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            // The image is disposed whether or not the insertion succeeds.
            if (image != null)
                image.Dispose();
        }
    }

    public static void InsertDocumentBuilderImage(DocumentBuilder docBuilder, string imgPath, double? width, double? height, double resizeFactor)
    {
        Image image = null;
        // Null or negative sizes become 0, meaning not given.
        double imgWidth = Math.Max(CLibraryUtils.ForceDouble(width, 0), 0);
        double imgHeight = Math.Max(CLibraryUtils.ForceDouble(height, 0), 0);
        if (resizeFactor <= 0)
        {
            // A non-positive factor means no scaling.
            resizeFactor = 1;
        }

        try
        {
            image = Image.FromFile(imgPath);
            // When only one side is given, the other comes from the image scaled by the factor,
            // not from the aspect ratio; a 400 by 300 image with height 100 and factor 1 gets
            // width 400.
            if (imgWidth <= 0 && imgHeight > 0)
            {
                // height has value but width is empty
                imgWidth = (image.Width * resizeFactor);
            }
            else if (imgHeight <= 0 && imgWidth > 0)
            {
                // width has value but height is empty
                imgHeight = (image.Height * resizeFactor);
            }
            else
            {
                // no explicit values, resize according to resizeFactor
                if (imgWidth <= 0 && imgHeight <= 0)
                {
                    // When neither side is given, both scale, so factor 0.5 turns 400 by 300 into
                    // 200 by 150; when both are given, they are used as they are and the factor is
                    // ignored.
                    imgWidth = image.Width * resizeFactor;
                    imgHeight = image.Height * resizeFactor;
                }
            }

            //resize to require width and height
            docBuilder.InsertImage(image, RelativeHorizontalPosition.Column, 0, RelativeVerticalPosition.Paragraph, 0, imgWidth, imgHeight, WrapType.Inline);
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            if (image != null)
                image.Dispose();
        }
    }

    /// <summary>
    /// Build the word document table to the selected position of the document. Make sure the document
    /// builder cursor is at the correct position. Recommended to use immediately after the AddParagraph calls.
    /// </summary>
    /// <param name="docBuilder">The Document Builder</param>
    /// <param name="contents">An array of array of string containing the table contents</param>
    /// <param name="styleIdentifier">The table's main underlying style</param>
    /// <param name="styleOptions">Whether to enable special per cell formatting based on column and row entries</param>
    /// <param name="autoFitBehavior">Defines the auto fit behavior of the table</param>
    /// <returns>The inserted table</returns>
    public static Table InsertDocumentBuilderTable(DocumentBuilder docBuilder, string[][] contents, StyleIdentifier styleIdentifier, TableStyleOptions styleOptions, AutoFitBehavior autoFitBehavior)
    {
        //insert table
        Table table = docBuilder.StartTable();

        //populate table data
        for (int row = 0; row < contents.Count(); row++)
        {
            // Rows may have different cell counts; each row's cells are written in order, and
            // EndRow closes the row.
            for (int cell = 0; cell < contents[row].Count(); cell++)
            {
                docBuilder.InsertCell();
                docBuilder.Write(contents[row][cell]);
            }
            docBuilder.EndRow();
        }

        // Styling and auto-fit are applied after the table is ended.
        docBuilder.EndTable();


        //custom styling of table
        table.StyleIdentifier = styleIdentifier;
        table.StyleOptions = styleOptions;
        table.AutoFit(autoFitBehavior);

        return table;
    }

    #endregion Static Factory methods
}
