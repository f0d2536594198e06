/*
 * Fills a PowerPoint template with report data through Aspose.Slides and saves the result to disk.
 * A caller builds the object with a template path, a dictionary of text fields keyed by
 * placeholder text, and a dictionary of image paths keyed by picture alternative text, then calls
 * GenerateFromTemplate. That method first lets the UpdatePermissions delegate edit those
 * dictionaries and the slide-removal list, then walks every shape of every slide. Tables tagged
 * TBL_ in their first cell are rebuilt by BuildTable from encoded cell keys, while other table
 * cells, picture frames and LBL_ text boxes are replaced in place. Slides whose table or chart
 * cannot be filled are removed before saving, and Success reports whether the pass reached the
 * save.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Aspose.Slides;
using Aspose.Slides.Export;
using Welravia.Web.Utils;
using Rectangle = Aspose.Slides.Rectangle;

/// <summary>
/// Holds one template presentation and the data merged into it. Only the constructors that take a
/// path load a template; after the parameterless one, Presentation stays null and generation ends
/// with Success false.
/// </summary>
public class CPresentation
{
    /// <summary>
    /// Report field value that deletes the cell's whole row instead of writing text, when a table
    /// cell's text equals the field's key.
    /// </summary>
    public const string FIELD_VALUE_DELETE_ROW_TABLE = "#DeleteRow#";
    private StringBuilder m_presentationHTML;
    private string m_title;
    private string m_baseImagesPath;
    private Presentation m_presentation;
    /// <summary>
    /// Keys are placeholder texts matched exactly against table cell text, or special keys such as
    /// %%SLIDENOTES%% and the TBL_ row, column and cell keys; values are the replacement text.
    /// </summary>
    private Dictionary<string, string> m_reportFields;
    /// <summary>
    /// Keys are picture alternative texts and values are image file paths; a null value drops the
    /// slide holding that picture.
    /// </summary>
    private Dictionary<string, string> m_charts;
    /// <summary>
    /// Zero-based slide indices removed after all slides are filled, before the slides queued by
    /// failed tables or charts.
    /// </summary>
    private List<int> m_slideRemoval;
    /// <summary>
    /// Bounds value to the inclusive range min..max; for example Clamp(4, 10, 1000) returns 10 and
    /// Clamp(50, 10, 1000) returns 50.
    /// </summary>
    public static int Clamp(int value, int min, int max)
    {
        if (value < min)
            return min;
        if (value > max)
            return max;
        return value;
    }
    /// <summary>
    /// When set, it is invoked by GenerateFromTemplate before any slide is touched, so it can
    /// change field and chart entries and replace the slide-removal list by reference.
    /// </summary>
    public DelegateUpdateDictionariesForPermissions UpdatePermissions { get; set; }
    public List<int> SlideRemoval
    {
        set
        {
            m_slideRemoval = value;
        }
        get
        {
            return m_slideRemoval;
        }
    }
    private string m_filepath;
    /// <summary>
    /// Set only by GenerateFromTemplate; true when population and saving both completed.
    /// </summary>
    public bool Success = false;
    public Presentation Presentation
    {
        get
        {
            return m_presentation;
        }
        private set
        {
            m_presentation = value;
        }
    }
    public StringBuilder PresentationHTML
    {
        get
        {
            return m_presentationHTML;
        }
        private set
        {
            m_presentationHTML = value;
        }
    }
    /// <summary>
    /// Holds a path without extension at construction; generation appends .ppt, .pptx or .pdf to
    /// match ExportFormatType, so reading it afterwards gives the saved file.
    /// </summary>
    public string PresentationFilePath
    {
        get
        {
            return m_filepath;
        }
        set
        {
            m_filepath = value;
        }
    }
    public string PresentationTitle
    {
        get
        {
            return m_title;
        }
        set
        {
            m_title = value;
        }
    }
    public string BaseImagesPath
    {
        set
        {
            m_baseImagesPath = value;
        }
        get
        {
            return m_baseImagesPath;
        }
    }
    /// <summary>
    /// HttpContext.Current is null outside a request, so this property and Response only work on a
    /// request thread.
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
        get
        {
            return CurrentContext.Response;
        }
    }
    public StringBuilder EmbedCSS { get; set; }
    public SaveFormat ExportFormatType { get; set; }
    public bool IsPopulateFromParagraphPortion { get; set; }
    /// <summary>
    /// Resets all state and loads no template.
    /// </summary>
    public CPresentation()
    {
        setLicense();
        Initialize();
        IsPopulateFromParagraphPortion = true;
    }
    /// <summary>
    /// Loads the template at once and defaults the export to PPT; Initialize is not called, so
    /// PresentationHTML and EmbedCSS stay null here.
    /// </summary>
    public CPresentation(string filePath, string templateFilePath, Dictionary<string, string> ReportFields, Dictionary<string, string> Charts, string Title)
    {
        setLicense();
        m_title = Title;
        m_filepath    = filePath;
        m_slideRemoval = null;
        ExportFormatType = SaveFormat.Ppt;
        Presentation = new Presentation(templateFilePath);
        m_reportFields = ReportFields;
        m_charts = Charts;
        IsPopulateFromParagraphPortion = true;
    }
    /// <summary>
    /// Same as the other loading constructor, but the caller chooses the export format.
    /// </summary>
    public CPresentation(string filePath, string templateFilePath, Dictionary<string, string> ReportFields, Dictionary<string, string> Charts, string Title, SaveFormat saveFormat)
    {
        setLicense();
        m_title = Title;
        m_filepath = filePath;
        m_slideRemoval = null;
        ExportFormatType = saveFormat;
        Presentation = new Presentation(templateFilePath);
        m_reportFields = ReportFields;
        m_charts = Charts;
        IsPopulateFromParagraphPortion = true;
    }
    /// <summary>
    /// The permissions delegate runs first because it may change the dictionaries and removal list
    /// that the merge reads.
    /// </summary>
    public void GenerateFromTemplate()
    {
        if (UpdatePermissions != null)
        {
            UpdatePermissions(m_reportFields, m_charts, ref m_slideRemoval);
        }
        Success = PopulateMergeFieldsFromTemplate();
    }
    /// <summary>
    /// Clears the report data and the presentation; the parameterless constructor relies on this to
    /// start empty.
    /// </summary>
    public void Initialize()
    {
        PresentationHTML = new StringBuilder();
        Presentation = null;
        EmbedCSS = new StringBuilder();
        m_reportFields = null;
        m_charts = null;
        m_slideRemoval = null;
        ExportFormatType = SaveFormat.Ppt;
    }
    /// <summary>
    /// Points Aspose.Slides at a license file under the application base path; every constructor
    /// runs this before a presentation is opened.
    /// </summary>
    private void setLicense()
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        license.SetLicense(CAppManager.FilePathBase + "\\license\\Aspose.Slides.lic");
    }
    /// <summary>
    /// Rebuilds a template table into a grid of Rows by Columns cells, using the template's first
    /// cells as a style sample. Returns false when both counts are zero or anything throws, which
    /// makes the caller drop the slide.
    /// </summary>
    private bool BuildTable(Table Table, int Columns, int Rows, List<FormattedCell> FormattedCells)
    {
        if (Rows == 0 && Columns == 0)
        {
            return false;
        }

        try
        {
            //Save table formats
            Color headerTextColor = Table.GetCell(0, 0).TextFrame.Paragraphs[0].Portions[0].FontColor;

            // Column 0 rows 0, 1 and 2 act as samples (GetCell takes column first, then row): row
            // 0 gives header text color, size and boldness; odd rows later pair row 1's fill with
            // row 2's text color, and even rows pair row 2's fill with row 1's text color.
            Color headerBackColor = Table.GetCell(0, 1).FillFormat.ForeColor;
            Color backColor = Table.GetCell(0, 2).FillFormat.ForeColor;

            Color textColor = Table.GetCell(0, 2).TextFrame.Paragraphs[0].Portions[0].FontColor;
            Color textBackColor = Table.GetCell(0, 1).TextFrame.Paragraphs[0].Portions[0].FontColor;

            Int16 headerFontHeight = Table.GetCell(0, 0).TextFrame.Paragraphs[0].Portions[0].FontHeight;
            bool headerBold = Table.GetCell(0, 0).TextFrame.Paragraphs[0].Portions[0].FontBold;
          
            //Prepare the table to set values
            Table.GetCell(0, 0).TextFrame.Text = "";

            // Row height is the sample row's height shared among the rows: a 400-high row split
            // over 8 rows gives 50, while over 100 rows it gives 4, which Clamp raises to 10.
            int RowHeight = 0;
            if (Rows != 0)
            {
                RowHeight = Clamp(Table.GetRowHeight(0) / Rows, 10, 1000);
            }
            int ColumnWidth = 0;
            if (Columns != 0)
            {
                // Column width follows the same rule, dividing the first column's width by Columns
                // and clamping to 10..1000.
                ColumnWidth = Clamp(Table.GetColumnWidth(0) / Columns, 10, 1000);
            }
           

            // Adds Rows − 1 rows; the row at index Rows is removed later, after the columns are
            // added.
            for (int i = 0; i < Rows - 1; i++)
            {
                Table.AddRow();
            }
            // Alternates fills down column 0 only: odd rows get the shaded fill, even rows after
            // the header get the plain fill, and row 0 keeps its template look.
            for (int i = 0; i < Rows; i++)
            {
                Table.SetRowHeight(i, RowHeight);
                if ((i & 1) == 1)
                {
                    Table.GetCell(0, i).FillFormat.ForeColor = headerBackColor;
                    Table.GetCell(0, i).TextFrame.Paragraphs[0].Portions[0].FontColor = textColor;
                    Table.GetCell(0, i).TextFrame.FillFormat.BackColor = headerBackColor;
                }
                else if (i > 0)
                {
                    Table.GetCell(0, i).FillFormat.ForeColor = backColor;
                    Table.GetCell(0, i).TextFrame.Paragraphs[0].Portions[0].FontColor = textBackColor;
                    Table.GetCell(0, i).TextFrame.FillFormat.BackColor = backColor;
                }
            }
            // The last row is colored with the opposite parity to the loop above: an even last
            // index gets the shaded fill, an odd one the plain fill.
            int LastRow = Table.RowsNumber - 1;
            if ((LastRow & 1) != 1)
            {
                Table.GetCell(0, LastRow).FillFormat.ForeColor = headerBackColor;
                Table.GetCell(0, LastRow).TextFrame.Paragraphs[0].Portions[0].FontColor = textColor;
                Table.GetCell(0, LastRow).TextFrame.FillFormat.BackColor = headerBackColor;
            }
            else
            {
                Table.GetCell(0, LastRow).FillFormat.ForeColor = backColor;
                Table.GetCell(0, LastRow).TextFrame.Paragraphs[0].Portions[0].FontColor = textBackColor;
                Table.GetCell(0, LastRow).TextFrame.FillFormat.BackColor = backColor;
            }
            // Each existing column is set to ColumnWidth before a new one is added, so Columns − 1
            // columns get the computed width and the last one is not set here.
            for (int i = 0; i < Columns - 1; i++)
            {
                Table.SetColumnWidth(i, ColumnWidth);
                Table.AddColumn();
            }
            //Remove cursor landing row
            Table.DeleteRow(Rows);
            //Fill in rows and apply format
            foreach (FormattedCell cell in FormattedCells)
            {
                // Each data cell gets its own text, text color and background, while size and
                // boldness come from the header sample, so all data shares the header font.
                Cell tableCell = Table.GetCell(cell.column, cell.row);
                tableCell.TextFrame.Text = cell.text;
                foreach (Paragraph paragraph in tableCell.TextFrame.Paragraphs)
                {
                    foreach (Portion portion in paragraph.Portions)
                    {
                            portion.FontColor = cell.textColor;
                            portion.FontHeight = headerFontHeight;
                            portion.FontBold = headerBold;
                    }
                }
                tableCell.FillFormat.ForeColor = cell.backgroundColor;
                
            }

            // Records cells already given a comment so that later, different comments on the same
            // cell can be placed lower.
            List<FormattedCell> commentList = new List<FormattedCell>();
            foreach (FormattedCell cell in FormattedCells)
            {
                Cell tableCell = Table.GetCell(cell.column,cell.row);
                    if (cell.comment != null && cell.comment != "")
                    {
                        // Comments go under one author named Notes, which is created the first
                        // time it is needed and reused after that.
                        CommentAuthor[] authors = m_presentation.CommentAuthors.FindByName("Notes");
                        if(authors.Length == 0)
                        {
                            authors = new CommentAuthor[] { m_presentation.CommentAuthors.AddAuthor("Notes") };
                        }
                        
                        // A comment sits 150 units left of the cell's right edge, at its top. Each
                        // earlier comment on the same cell with different text pushes it down 150,
                        // so a third distinct comment lands 300 lower.
                        var Location = new System.Drawing.Point((tableCell.TextFrame.ShapeRectangle.Right - 150), tableCell.TextFrame.ShapeRectangle.Top);
                        foreach (FormattedCell c in commentList)
                        {
                            if (c.row == cell.row && c.column == cell.column && !c.comment.Equals(cell.comment))
                            {
                                Location.Y += 150;
                            }
                        }

                        // The slide is looked up by the table's parent slide id, so the comment
                        // joins the slide holding the table.
                        m_presentation.GetSlideById(Table.ParentSlide.SlideId).SlideComments.AddComment(authors[0], "N", cell.comment, DateTime.Now, Location);
                        commentList.Add(cell);
                    }

            }
            //Reset table header and header's formatting
            for (int i = 0; i < Columns; i++)
            {
                // Data writes may have recolored the header row, so row 0 of columns 0 to Columns
                // − 1 gets the saved header text color back.
                Table.GetCell(i, 0).TextFrame.Paragraphs[0].Portions[0].FontColor = headerTextColor;
            }
        }
        catch (Exception e)
        {
            // Errors are logged and reported as false, which the caller turns into removing the
            // slide.
            CUtils.LogMessage(e.Message, enLogLevel.logERROR);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Walks every shape on every slide, fills tables, pictures and labels, removes unwanted
    /// slides, then saves. Any exception skips the rest, including the save, and yields false.
    /// </summary>
    private bool PopulateMergeFieldsFromTemplate()
    {
        // Slides are queued here rather than removed during the loop, because the slide collection
        // is being enumerated.
        List<Slide> deletedSlides = new List<Slide>();
        bool ReturnValue = false;
        try
        {
            Slides slides = m_presentation.Slides;
            foreach (Slide slide in slides)
            {
                Shapes shapes = slide.Shapes;
                foreach (Shape shape in shapes)
                {
                    // Tables 
                    if (shape is Table)
                    {
                        Table table = (Table)shape;
                        // A table is dynamic when its first cell contains TBL_; the text after the
                        // first four characters is the ID that prefixes its report keys.
                        if (table.GetCell(0, 0).TextFrame.Text.Contains("TBL_"))
                        {
                            string tableID = table.GetCell(0, 0).TextFrame.Text.Substring(4);
                            Dictionary<string, string> cells = new Dictionary<string, string>();
                            int Row = 0;
                            int Column = 0;
                            //Get cells to be inserted and column/rows
                            foreach (KeyValuePair<string, string> keyvalue in m_reportFields)
                            {

                                // Each tagged table on a slide copies the %%SLIDENOTES%% value
                                // into that slide's notes, creating the notes when absent.
                                if (keyvalue.Key == "%%SLIDENOTES%%")
                                {
                                    (slide.Notes ?? slide.AddNotes()).Text = keyvalue.Value;
                                }

                                // The _ROWS and _COLS tests come before the _COL prefix test
                                // because a key ending in _COLS also starts with ID_COL and would
                                // otherwise be taken as a cell. Both counts must fit a short.
                                if (keyvalue.Key == tableID + "_ROWS")
                                {
                                    Row = short.Parse(keyvalue.Value);
                                }
                                else if (keyvalue.Key == tableID + "_COLS")
                                {
                                    Column = short.Parse(keyvalue.Value);
                                }
                                else if (keyvalue.Key.StartsWith(tableID + "_COL"))
                                {
                                    cells.Add(keyvalue.Key, keyvalue.Value);
                                }
                            }

                            List<FormattedCell> formattedCells = new List<FormattedCell>();
                            //Parse formattedCells
                            foreach (KeyValuePair<string, string> cell in cells)
                            {
                                // Cell keys encode position, colors and comment; for example,
                                // T1_COL2_ROW3_TC..._BG..._CMTcheck gives column 2, row 3 and
                                // comment check. A missing part leaves an empty group, and the
                                // number parse then throws.
                                Regex r = new Regex("_COL(.*)_ROW");
                                Match m = r.Match(cell.Key);
                                String data = m.Groups[1].ToString();
                                int column = short.Parse(data);

                                r = new Regex("_ROW(.*)_TC");
                                m = r.Match(cell.Key);
                                data = m.Groups[1].ToString();
                                int row = short.Parse(data);

                                r = new Regex("_TC(.*)_BG");
                                m = r.Match(cell.Key);
                                data = m.Groups[1].ToString();
                                // The group is parsed as hex, so eight digits such as FF0000FF
                                // still fit an int as two's complement.
                                int backgroundColor = int.Parse(data, System.Globalization.NumberStyles.AllowHexSpecifier);

                                r = new Regex("_BG(.*)_CMT");
                                m = r.Match(cell.Key);
                                data = m.Groups[1].ToString();
                                int textcolor = int.Parse(data, System.Globalization.NumberStyles.AllowHexSpecifier);

                                r = new Regex("_CMT(.*)");
                                m = r.Match(cell.Key);
                                data = m.Groups[1].ToString();

                                // The hex after _TC is passed as the cell's text color and the hex
                                // after _BG as its background. Color.FromArgb reads the int as
                                // AARRGGBB, so FF0000FF is opaque blue.
                                formattedCells.Add(new FormattedCell(row, column, cell.Value, Color.FromArgb(backgroundColor), Color.FromArgb(textcolor),data));
                                    
                            }
                            // A table that cannot be built marks its whole slide for removal.
                            if (!BuildTable(table, Column, Row, formattedCells))
                            {
                                deletedSlides.Add(slide);
                            }
                        }
                        //Notes
                        if (slide.Notes != null && slide.Notes.Text != null)
                        {
                            // When the slide's notes text equals a report key, that key's value
                            // sets the table's row count and the notes are cleared; this applies
                            // to any table, tagged or not.
                            foreach (KeyValuePair<string, string> keyvalue in m_reportFields)
                            {
                                if (keyvalue.Key == slide.Notes.Text)
                                {
                                    slide.Notes.Text = "";
                                    int NewRows = short.Parse(keyvalue.Value);
                                    int tableLRow = (int)(table.RowsNumber - 1);
                                    // Shrinking deletes from the last row back to index NewRows,
                                    // so a 10-row table with NewRows 4 keeps rows 0 to 3.
                                    if (NewRows < tableLRow)
                                    {
                                        for (int tRow = tableLRow; tRow >= NewRows; tRow--)
                                            table.DeleteRow(tRow);
                                    }
                                    else if (NewRows - 1 > tableLRow)
                                    {
                                        // Growing adds NewRows − tableLRow rows: a 4-row table
                                        // (last index 3) with NewRows 7 gets four more.
                                        for (int tRow = (int)(NewRows); tRow > tableLRow; tRow--)
                                            table.AddRow();
                                    }
                                }
                            }
                        }

                        //Enumerate column major
                        for (int col = 0; col < table.ColumnsNumber; col++)
                        {
                            // Scans column by column, handling every cell whose whole text equals
                            // a report key.
                            for (int ro = 0; ro < table.RowsNumber; ro++)
                            {
                                Cell c = table.GetCell(col, ro);
                                TextFrame oldTf = c.TextFrame;
                                foreach (KeyValuePair<string, string> keyvalue in m_reportFields)
                                {
                                    if (oldTf.Text == keyvalue.Key)
                                    {
                                        if (keyvalue.Value == FIELD_VALUE_DELETE_ROW_TABLE)
                                        {
                                            // Deleting shifts later rows up, so ro is stepped back
                                            // to read the row that moved into this index.
                                            table.DeleteRow(ro);
                                            ro--;
                                        }
                                        else if (keyvalue.Value != null)
                                        {
                                            //Insert Text
                                            if (IsPopulateFromParagraphPortion)
                                            {
                                                // Writes only into the first portion of the first
                                                // paragraph; the other path sets the first
                                                // paragraph's text instead.
                                                oldTf.Paragraphs[0].Portions[0].Text = keyvalue.Value;
                                            }
                                            else
                                            {
                                                oldTf.Paragraphs[0].Text = keyvalue.Value;
                                            }
                                        }
                                        else
                                        {
                                            // A null value removes the whole column. col is
                                            // stepped back so the column that shifts in gets
                                            // scanned, and setting ro past the end together with
                                            // the break ends work on the deleted column.
                                            table.DeleteColumn(col);
                                            col--;
                                            ro = table.RowsNumber;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Pictures
                    if (shape is PictureFrame)
                    {
                        // Picture frames are matched to chart entries by alternative text. A path
                        // value loads that image file as a new presentation picture and points the
                        // frame at it; a null value queues the slide for removal.
                        PictureFrame pictureFrame = (PictureFrame)shape;
                        foreach (KeyValuePair<string, string> keyvalue in m_charts)
                        {
                            if (pictureFrame.AlternativeText == keyvalue.Key)
                            {
                                if (keyvalue.Value != null)
                                {
                                    // The bitmap is disposed when the using block ends, after the
                                    // picture has been added.
                                    using (Bitmap bitmap = new Bitmap(keyvalue.Value))
                                    {
                                        int imageIndex = m_presentation.Pictures.Add(new Picture(m_presentation, bitmap));
                                        pictureFrame.PictureId = imageIndex;
                                    }
                                }
                                else
                                {
                                    deletedSlides.Add(slide);
                                }
                            }
                        }
                    }
                    //Text V1 and V0
                    if (shape is Rectangle && shape.IsTextHolder)
                    {
                        // Only LBL_SCENARIO and LBL_DATE are replaced. For every text holder, the
                        // first-portion color and first-paragraph alignment are saved beforehand
                        // and written back afterwards, so new text keeps the template's look.
                        TextFrame oldTf = shape.TextFrame;
                        Color temp = oldTf.Paragraphs[0].Portions[0].FontColor;
                        TextAlignment textAligment = oldTf.Paragraphs[0].Alignment;
                        if (oldTf.Text == "LBL_SCENARIO" ) // Changing the Title of the Cover Page
                        {
                            oldTf.Text = m_title;
                            oldTf.FitTextToShape();
                        }
                        else if (oldTf.Text == "LBL_DATE")
                        {
                            // The format gives a three-letter month, a two-digit day and a
                            // four-digit year, with the month name following the current thread
                            // culture.
                            oldTf.Text = DateTime.Today.ToString("MMM dd yyyy");
                        }
                        oldTf.Paragraphs[0].Alignment = textAligment;
                        oldTf.Paragraphs[0].Portions[0].FontColor = temp;
                    }
                }
            }

            // Removal indices are applied in list order, before the queued slides are removed.
            if (m_slideRemoval != null)
            {
                foreach (int slideNumber in m_slideRemoval)
                {
                    m_presentation.Slides.RemoveAt(slideNumber);
                }
            }
            foreach (Slide slide in deletedSlides)
            {
                m_presentation.Slides.Remove(slide);
            }
            // The extension follows the export format; any other format saves to the path as
            // given.
            if (ExportFormatType == SaveFormat.Ppt)
            {
                m_filepath = m_filepath + ".ppt";
            }
            else if (ExportFormatType == SaveFormat.Pptx)
            {
                m_filepath = m_filepath + ".pptx";
            }
            else if (ExportFormatType == SaveFormat.Pdf)
            {
                m_filepath = m_filepath + ".pdf";
            }

            m_presentation.Save(m_filepath, ExportFormatType);

            ReturnValue = true;
        }
        catch (Exception e)
        {
            // The exception ends the pass; ReturnValue stays false, so Success reports the
            // failure.
            string message = e.Message;
        }
        return ReturnValue;
    }
}
/// <summary>
/// Carries one table cell's position, text, colors and optional comment from parsed report keys to
/// BuildTable.
/// </summary>
class FormattedCell
    {
        public String comment { get; set; }
        public String text { get; set; }
        public System.Drawing.Color backgroundColor { get; set; }
        public System.Drawing.Color textColor { get; set; }
        public int row { get; set; }
        public int column { get; set; }
        /// <summary>
        /// Leaves comment null, which BuildTable treats as no comment.
        /// </summary>
        public FormattedCell(int Row, int Column, String Text, System.Drawing.Color TextColor, System.Drawing.Color BackgroundColor)
        {
            row = Row;
            column = Column;
            text = Text;
            textColor = TextColor;
            backgroundColor = BackgroundColor;
            comment = null;
        }
        public FormattedCell(int Row, int Column, String Text, System.Drawing.Color TextColor, System.Drawing.Color BackgroundColor, String Comment)
        {
            row = Row;
            column = Column;
            text = Text;
            textColor = TextColor;
            backgroundColor = BackgroundColor;
            comment = Comment;
        }
        /// <summary>
        /// Leaves every property at its default.
        /// </summary>
        public FormattedCell()
        {

        }
    }
