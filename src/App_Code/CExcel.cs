/*
 * Wraps a SpreadsheetGear workbook for building report exports. A workbook is created blank,
 * loaded from a template file, or opened from a stream. Cells are written at row/column offsets
 * that the caller's ref counters can advance, and the result is either streamed to an HTTP
 * response or saved as an XLS97 file. When a template file is loaded, its "Settings" sheet is
 * parsed into per-template render settings (colours, fonts, placement, column overrides) and then
 * deleted. RenderSetting supplies the header and even/odd row styling, and the stored active sheet
 * index drives ActiveWorksheet, which the styling and merge helpers draw on.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using SpreadsheetGear;
using System.IO;
using Welravia.Library.Utils;
using System.Web;
using SpreadsheetGear.Shapes;
using Welravia.Web.Utils;

public class CExcel : CExportBase
{
    /// <summary>
    /// Points per inch. The pixel size is divided by the image DPI and multiplied by this value to
    /// get the picture size in points: 144 px at 96 DPI becomes 144 * 72 / 96 = 108 points.
    /// </summary>
    private const double EXCEL_IMAGE_FACTOR = 72;

    private IWorkbook m_workbook;
    /// <summary>
    /// Index into Workbook.Worksheets. It is -1 after SetActiveWorksheet(null), and any value
    /// outside the sheet range makes ActiveWorksheet return null.
    /// </summary>
    private int m_activeWorksheetIndex;
    private CCellLocation m_currentCell;
    private CExcelTemplateSetting m_renderSetting;
    /// <summary>
    /// Filled by LoadSettings with one entry per Settings row that has a template ID. It is
    /// replaced with an empty list whenever CloseWorkbook runs.
    /// </summary>
    private List<CExcelTemplateSetting> m_templateRenderSettings;

    public IWorkbook Workbook
    {
        get { return m_workbook; }
        set { m_workbook = value; }
    }
 
    /// <summary>
    /// Returns null instead of throwing when the stored index is outside the current sheet range.
    /// </summary>
    public IWorksheet ActiveWorksheet
    {
        get
        {
            IWorksheet ws = null;

            if (m_activeWorksheetIndex >= 0 && m_activeWorksheetIndex < Workbook.Worksheets.Count)
            {
                ws = m_workbook.Worksheets[m_activeWorksheetIndex];
            }

            return ws;
        }
    }

    /// <summary>
    /// Created on first read, so callers never get null from the getter.
    /// </summary>
    public CCellLocation CurrentCell
    {
        get
        {
            if (m_currentCell == null)
            {
                m_currentCell = new CCellLocation();
            }
            return m_currentCell;
        }
        set
        {
            m_currentCell = value;
        }
    }

    public CExcelTemplateSetting RenderSetting
    {
        get
        {
            if (m_renderSetting == null)
            {
                m_renderSetting = new CExcelTemplateSetting();
            }
            return m_renderSetting;
        }
        set { m_renderSetting = value; }
    }

    public List<CExcelTemplateSetting> TemplateRenderSettings
    {
        get
        {
            if (m_templateRenderSettings == null) {
                m_templateRenderSettings = new List<CExcelTemplateSetting>();
            }
            return m_templateRenderSettings; 
        }
        set { m_templateRenderSettings = value; }
    }

    /// <summary>
    /// Starts with a blank workbook that has at least one sheet, so index 0 is usable straight
    /// away.
    /// </summary>
    public CExcel()
    {
        NewWorkbook(null);
    }

    public CExcel(string filePath)
    {
        NewWorkbook(filePath);
    }

    public CExcel(Stream workbookStream)
    {
        OpenWorkbookFromStream(workbookStream);
    }

    /// <summary>
    /// Closes and resets any current workbook first. It then either loads the file at filePath and
    /// extracts its Settings sheet, or creates an empty workbook and adds a sheet if there is none.
    /// LoadSettings must run after CloseWorkbook, because init clears TemplateRenderSettings.
    /// </summary>
    public void NewWorkbook(string filePath)
    {
        CloseWorkbook();
        if (CLibraryUtils.ForceString(filePath) != "")
        {
            Workbook = Factory.GetWorkbook(filePath);
            LoadSettings();
        }
        else
        {
            Workbook = Factory.GetWorkbook();
            if (Workbook.Worksheets.Count == 0)
            {
                AddNewWorksheet();
            }
        }
    }

    public IWorksheet AddNewWorksheet() {
        if (Workbook != null) {
            return Workbook.Worksheets.Add();
        }
        return null;
    }

    public IWorksheet GetWorksheetByIndex(int index) {
        return GetWorksheetByIndex(index, true);
    }

    /// <summary>
    /// A valid 0-based index returns the sheet. An out-of-range index throws when
    /// forceErrorOnInvalidIndex is true and returns null otherwise. A null Workbook always gives
    /// null.
    /// </summary>
    public IWorksheet GetWorksheetByIndex(int index, bool forceErrorOnInvalidIndex)
    {
        if (Workbook != null) {
            int totalSheets = Workbook.Worksheets.Count;
            if (index >= 0 && index < totalSheets) {
                return Workbook.Worksheets[index];
            } else if (forceErrorOnInvalidIndex) {
                throw new Exception(String.Format("GetWorksheetByIndex :: is an invalid index. Specified index {0} with total sheets found of {1}", index, Workbook.Worksheets.Count));
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike NewWorkbook with a path, this does not call LoadSettings, so a Settings sheet in the
    /// stream is left in place and no template settings are read.
    /// </summary>
    public void OpenWorkbookFromStream(Stream workbookStream)
    {
        CloseWorkbook();
        Workbook = Factory.GetWorkbookSet().Workbooks.OpenFromStream(workbookStream);
    }

    /// <summary>
    /// The trimmed name gets a .xls extension. An empty name falls back to
    /// Export_{year}_{month}_{day}, with month and day not zero-padded. The returned name includes
    /// the extension even when Workbook is null and nothing is written.
    /// </summary>
    public String Export(HttpResponse response, String exportFileName)
    {
        string exportName = CLibraryUtils.ForceString(exportFileName).Trim();
        if (exportName == "") {
            exportName = String.Format("Export_{0}_{1}_{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        }

        exportName = String.Format("{0}.xls", exportName);
        if (Workbook != null)
        {
            string mImagesPath = CLibraryUtils.ForceString(BaseImagesPath);
            // Makes sure BaseImagesPath ends with a directory separator, so the save-to-disk
            // branch can append the file name directly.
            if (!mImagesPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                BaseImagesPath += Path.DirectorySeparatorChar;

            if (response != null)
            {
                // Clears anything already buffered so that the response body holds only the
                // workbook bytes, sent as an attachment with the computed file name.
                response.Clear();
                response.ContentType = "application/vnd.ms-excel";
                response.AddHeader("Content-Disposition", "attachment; filename=" + exportName);
                Workbook.SaveToStream(response.OutputStream, FileFormat.XLS97);
                response.End();
            }
            else
            {
                // Without a response, the file is written to disk inside the BaseImagesPath
                // directory.
                Workbook.SaveAs(BaseImagesPath + exportName, FileFormat.XLS97);
            }         
        }
        return exportName;
    }

    public String Export(string exportFileName)
    {
        return Export(null, exportFileName);
    }

    public static string GetStandardExportFileName() {
        return GetStandardExportFileName("Export");
    }

    /// <summary>
    /// Uses hyphens between the date parts, while Export's fallback name uses underscores. A blank
    /// or whitespace prefix becomes "Export".
    /// </summary>
    public static string GetStandardExportFileName(string prefix) {
        DateTime TODAY = DateTime.Now;
        prefix = CLibraryUtils.ForceString(prefix).Trim();
        if (prefix == "") {
            prefix = "Export";
        }
        return String.Format("{0}_{1}-{2}-{3}", prefix, TODAY.Year, TODAY.Month, TODAY.Day);
    }


    public static object GetWorksheetCellValue(ref IWorksheet ws, ref int rowOffset, ref int colOffset)
    {
        return GetWorksheetCellValue(ref ws, ref rowOffset, ref colOffset, false, false);
    }

    /// <summary>
    /// Reads the cell at the current offsets and only then advances them, so repeated calls with
    /// incrementCol walk along a row. ws is not reassigned.
    /// </summary>
    public static object GetWorksheetCellValue(ref IWorksheet ws, ref int rowOffset, ref int colOffset, bool incrementRow, bool incrementCol) {
        IRange cell = ws.Range[rowOffset, colOffset];
        if (incrementRow) {
            rowOffset++;
        }

        if (incrementCol) {
            colOffset++;
        }
        return cell.Value;
    }


    public static string GetWorksheetCellText(ref IWorksheet ws, ref int rowOffset, ref int colOffset)
    {
        return GetWorksheetCellText(ref ws, ref rowOffset, ref colOffset, false, false);
    }

    /// <summary>
    /// Returns the cell's displayed, formatted text, whereas GetWorksheetCellValue returns the raw
    /// value.
    /// </summary>
    public static string GetWorksheetCellText(ref IWorksheet ws, ref int rowOffset, ref int colOffset, bool incrementRow, bool incrementCol) {
        IRange cell = ws.Range[rowOffset, colOffset];
        if (incrementRow) {
            rowOffset++;
        }

        if (incrementCol) {
            colOffset++;
        }
        return cell.Text;
    }

    /// <summary>
    /// -1 leaves the column width unchanged, because the full overload only applies widths greater
    /// than 0.
    /// </summary>
    public static void SetWorksheetCellText(ref IWorksheet ws, ref int rowOffset, ref int colOffset, String value)
    {
        const double NO_WIDTH_DEFINED = -1;
 
        SetWorksheetCellText(ref ws, ref rowOffset, ref colOffset, value, false, false, NO_WIDTH_DEFINED);
    }

    /// <summary>
    /// A null value is written as an empty string. The width, if positive, applies to the whole
    /// column of the cell.
    /// </summary>
    public static void SetWorksheetCellText(ref IWorksheet ws, ref int rowOffset, ref int colOffset, String value, bool incrementRow, bool incrementCol, double colWidth)
    {
        IRange cell = ws.Range[rowOffset, colOffset];
        cell.Value = CLibraryUtils.ForceString(value, "");
        if (colWidth > 0)
        {
            cell.ColumnWidth = colWidth;
        }

        if (incrementRow){
            rowOffset++;
        }
        if (incrementCol){
            colOffset++;
        }
    }

    //This is done so that it is fast to work with strings
    public void SetWorksheetCellText(ref int rowOffset, ref int colOffset, String value)
    {
        // Writes to worksheet 0 and passes false for both increments, so neither offset moves.
        this.SetWorksheetCellText(ref rowOffset, ref colOffset, value, 0, false, false, -1);
    }

    /// <summary>
    /// Unlike the static version, the defaults advance the column after writing.
    /// GetWorksheetByIndex is called in its throwing form, so an invalid worksheetIndex raises an
    /// exception rather than skipping the write.
    /// </summary>
    public void SetWorksheetCellText(ref int rowOffset, ref int colOffset, String value, int worksheetIndex, bool incrementRow = false, bool incrementCol = true, double colWidth = -1)
    {
        IWorksheet ws = null;
        if (Workbook != null)
        {
            ws = GetWorksheetByIndex(worksheetIndex);
        }
        if (ws != null)
        {
            IRange cell = ws.Range[rowOffset, colOffset];
            cell.Value = CLibraryUtils.ForceString(value, "");
            if (colWidth > 0)
            {
                cell.ColumnWidth = colWidth;
            }

            if (incrementRow)
            {
                rowOffset++;
            }
            if (incrementCol)
            {
                colOffset++;
            }
        }
    }

    /// <summary>
    /// Colours the single cell at the offsets on sheet 0 as an odd content row. The counts of 0
    /// become 0 extra rows and columns.
    /// </summary>
    public void SetCellsBackgroundColour(ref int rowOffset, ref int colOffset)
    {
        SetCellsBackgroundColour(ref rowOffset, ref colOffset, 0, 0, 0, false, false, false, false);
    }

    /// <summary>
    /// Sets the background through SetCellsBackgroundColour on the active sheet, then picks a font
    /// colour. The header colour is tried first, then the even or odd row colour. A header row with
    /// no foreground colour therefore falls through to the content row colour that matches
    /// isEvenRow. ActiveWorksheet must be non-null here, because its Index is read.
    /// </summary>
    public IRange ApplyCellRangeRenderStyles(int rowOffset, int colOffset, int rowCount, int colCount, bool isHeader, bool isEvenRow = false)
    {
        IRange cell = SetCellsBackgroundColour(ref rowOffset, ref colOffset, rowCount, colCount, ActiveWorksheet.Index, isHeader, isEvenRow, false, false);
        if (cell != null) {
            Color? fgColor = null;
            if (RenderSetting != null) {
                if (isHeader && hasColourValue(RenderSetting.HeaderRow.ForegroundColor))
                {
                    fgColor = RenderSetting.HeaderRow.ForegroundColor;
                }
                else if (isEvenRow && hasColourValue(RenderSetting.ContentRowEven.ForegroundColor))
                {
                    fgColor = RenderSetting.ContentRowEven.ForegroundColor;
                }
                else if (!isEvenRow && hasColourValue(RenderSetting.ContentRowOdd.ForegroundColor))
                {
                    fgColor = RenderSetting.ContentRowOdd.ForegroundColor;
                }
            }

            if (fgColor != null && fgColor.HasValue)
            {
                cell.Font.Color = fgColor.Value;
            }
        }
        return cell;
    }

    /// <summary>
    /// rowCount and colCount are turned into inclusive end offsets. A header row with no background
    /// colour keeps its existing fill, and content rows are not used as its fallback. The offsets
    /// are incremented even when no sheet was found.
    /// </summary>
    public IRange SetCellsBackgroundColour(ref int rowOffset, ref int colOffset, int rowCount, int colCount, int worksheetIndex, bool isHeader, bool isEvenRow = false, bool incrementRow = false, bool incrementCol = false)
    {
        IWorksheet ws = GetWorksheetByIndex(worksheetIndex);
        IRange cell = null;
        if (ws != null)
        {
            // For example, rowCount 3 at row 5 covers rows 5 to 7, while a count of 0 or 1 covers
            // just the starting row.
            rowCount = Math.Max(0, rowCount - 1);
            colCount = Math.Max(0, colCount - 1);
            IRange range = ws.Cells[rowOffset, colOffset, rowOffset + rowCount, colOffset + colCount];

            if (isHeader
                && RenderSetting.HeaderRow != null 
                && hasColourValue(RenderSetting.HeaderRow.BackgroundColor))
            {
                range.Interior.Color = RenderSetting.HeaderRow.BackgroundColor.Value;
            }
            else if (!isHeader)
            {

                if (isEvenRow
                    && RenderSetting.ContentRowEven != null 
                    && hasColourValue(RenderSetting.ContentRowEven.BackgroundColor))
                {
                    range.Interior.Color = RenderSetting.ContentRowEven.BackgroundColor.Value;
                }
                else if (!isEvenRow
                    && RenderSetting.ContentRowOdd != null 
                    && hasColourValue(RenderSetting.ContentRowOdd.BackgroundColor))
                {
                    range.Interior.Color = RenderSetting.ContentRowOdd.BackgroundColor.Value;                
                }
            }
            cell = range;
        }

        if (incrementRow)
        {
            rowOffset++;
        }
        if (incrementCol)
        {
            colOffset++;
        }
        return cell;
    }

    /// <summary>
    /// The end coordinates are inclusive and refer to the active worksheet.
    /// </summary>
    public IRange MergeCells(int rowOffset, int colOffset, int endRowOffset, int endColOffset)
    {
        IRange mergeRange = ActiveWorksheet.Cells[rowOffset, colOffset, endRowOffset, endColOffset];
        mergeRange.Merge();
        return mergeRange;
    }

    /// <summary>
    /// Silently skips when the workbook is null. An invalid index throws, because the throwing
    /// overload of GetWorksheetByIndex is used.
    /// </summary>
    public void AddComment(int rowOffset, int colOffset, int worksheetIndex, String text)
    {
        IWorksheet ws = GetWorksheetByIndex(worksheetIndex);
        if (ws != null)
        {
            IRange cell = ws.Cells[rowOffset, colOffset];
            cell.AddComment(CLibraryUtils.ForceString(text));
        }
    }

    public IShape AddImageFromFile(string sourceImgFilePath, int worksheetIndex, int row, int col, enCExcelToPointPlacement rowPlacement, enCExcelToPointPlacement columnPlacement, int? maxImageWidth = null, bool isFitCellToImage = false)
    {
        IWorksheet ws = GetWorksheetByIndex(worksheetIndex);
        return AddImageFromFile(sourceImgFilePath, ref ws, row, col, rowPlacement, columnPlacement, maxImageWidth, isFitCellToImage);
    }

    /// <summary>
    /// Reads the image's pixel size, scales it down to maxImageWidth while keeping the aspect
    /// ratio, and converts it to points using the image DPI. It then anchors the picture at the
    /// row/column position shifted by the placement fraction, and can optionally resize the column.
    /// For example, a 400x300 image with max width 200 has ratio 0.75, so it becomes 200x150 px,
    /// which at 96 DPI is 150x112.5 points.
    /// </summary>
    public IShape AddImageFromFile(string sourceImgFilePath, ref IWorksheet ws, int row, int col, enCExcelToPointPlacement rowPlacement, enCExcelToPointPlacement columnPlacement, int? maxImageWidth = null, bool isFitCellToImage = false)
    {
        string imgPath = CLibraryUtils.ForceString(sourceImgFilePath);

        IShape shape = null;
        double height;
        double width;
        double x = 0;
        double y = 0;

        using (System.Drawing.Image img = System.Drawing.Image.FromFile(imgPath))
        {
            int iWidth = img.Width;
            int iHeight = img.Height;

            // Scaling only happens for a positive limit that the image actually exceeds. Height is
            // rounded up, so it never shrinks below the proportional value.
            if (maxImageWidth.HasValue && maxImageWidth.HasValue && maxImageWidth.Value > 0 && iWidth > maxImageWidth.Value)
            {
                double imgRatio = (double)iHeight / (double)iWidth;
                iWidth = maxImageWidth.Value;
                iHeight = (int)Math.Ceiling((double)iWidth * imgRatio);
            }


            width = (iWidth * EXCEL_IMAGE_FACTOR) / img.HorizontalResolution;
            height = (iHeight * EXCEL_IMAGE_FACTOR) /  img.VerticalResolution;
        }
        {
            IWorksheetWindowInfo windowInfo = ws.WindowInfo;

            // Placement adds 0, 0.5 or 1 to the index, so Middle anchors halfway into the row or
            // column, and Bottom anchors at the start of the next one.
            y = windowInfo.RowToPoints(row + this.getPlacementOffset(rowPlacement));
            x = windowInfo.ColumnToPoints(col + this.getPlacementOffset(columnPlacement));


            shape = ws.Shapes.AddPicture(imgPath, x, y, width, height);
            if (isFitCellToImage)
            {
                // Sets the width of the target cell's column to 0.16 times the shape width in
                // points. A 150-point picture gives a width of 24.
                double newColWidth = shape.Width * 0.16d;
                IRange cell = ws.Cells[row, col];
                cell.ColumnWidth = newColWidth;
            }

            return shape;
        }
    }

    /// <summary>
    /// Any value other than Top, Middle or Bottom is treated as Top.
    /// </summary>
    private double getPlacementOffset(enCExcelToPointPlacement placement)
    {
        double offset = 0;
        switch (placement)
        {
            case enCExcelToPointPlacement.Top:
                offset = 0;
                break;
            case enCExcelToPointPlacement.Middle:
                offset = 0.5d;
                break;
            case enCExcelToPointPlacement.Bottom:
                offset = 1.0d;
                break;
            default:
                offset = 0;
                break;
        }
        return offset;
    }



    /// <summary>
    /// Also resets CurrentCell to 0,0. The overload taking a position keeps the one given, and the
    /// IWorksheet overload leaves CurrentCell untouched.
    /// </summary>
    public void SetActiveWorksheet(int index)
    {
        m_activeWorksheetIndex = index;
        CurrentCell = new CCellLocation();
    }
    public void SetActiveWorksheet(int index, CCellLocation pos)
    {
        m_activeWorksheetIndex = index;
        CurrentCell = pos;
    }

    public void SetActiveWorksheet(IWorksheet ws)
    {
        if ( ws != null)
        {
            m_activeWorksheetIndex = ws.Index;
        }
        else
        {
            m_activeWorksheetIndex = -1;
        }
    }

    /// <summary>
    /// Errors raised while closing are swallowed. init runs in every case, even when no workbook
    /// was open, so settings and merge fields are always reset.
    /// </summary>
    public void CloseWorkbook()
    {
        try
        {
            if (Workbook != null)
            {
                Workbook.Close();
                Workbook = null;
            }
        }
        catch (Exception)
        {
        }
        init();
    }

    /// <summary>
    /// Resets merge fields, points the active sheet back at index 0, clears the loaded template
    /// settings and installs a default RenderSetting.
    /// </summary>
    private void init()
    {
        this.MergeFields = new CReportMergeFields();
        m_activeWorksheetIndex = 0;
        TemplateRenderSettings = new List<CExcelTemplateSetting>();
        RenderSetting = new CExcelTemplateSetting();
    }

    ~CExcel()
    {
        CloseWorkbook();
    }

    private Boolean hasColourValue(Color? mColor)
    {
        return mColor != null && mColor.HasValue;
    }

    /// <summary>
    /// Parses the Settings sheet row by row until column A is empty. In each row, cells are read
    /// left to right until the first empty one. Column 0 is the template ID, column 1 the row
    /// placement and column 2 the column placement. Later cells either name a row style, taken from
    /// that cell's own formatting, or hold a pipe-delimited directive. If the sheet is missing or
    /// any step throws, parsing stops silently: rows added so far are kept, and the sheet is not
    /// deleted.
    /// </summary>
    public void LoadSettings()
    {
        if (Workbook != null)
        {
            IWorksheet settingSheet = null;
            try
            {
                settingSheet = Workbook.Worksheets["Settings"];
                int rowCursor = 0;
                int colCursor = 0;
                IRange cell = settingSheet.Cells[rowCursor, colCursor];

                while (CLibraryUtils.ForceString(cell.Text) != "")
                {
                    List<String> rowTemplateIdConfig = new List<String>();
                    // Reading starts at column 0 and moves right after each cell, so the inner
                    // loop stops at the first blank cell in the row.
                    String str = GetWorksheetCellText(ref settingSheet, ref rowCursor, ref colCursor, false, true);
                    CExcelTemplateSetting item = new CExcelTemplateSetting();

                    while (CLibraryUtils.ForceString(str) != "")
                    {
                        rowTemplateIdConfig.Add(str);
                        str = GetWorksheetCellText(ref settingSheet, ref rowCursor, ref colCursor, false, true);
                    }

                    for (int ctr = 0; ctr < rowTemplateIdConfig.Count; ctr++)
                    {
                        string strValue = rowTemplateIdConfig[ctr];
                        switch (ctr) { 
                            case 0: //Referencing Template ID
                                item.ReferenceTemplateID = strValue;
                                break;
                            case 1:
                            case 2: //Image Placement
                                // The sheet uses 1-based numbers, which are converted to 0-based
                                // here, and results below 0 clamp to 0. For example, 5 gives index
                                // 4. A leading + or - stores the value as an offset instead of an
                                // absolute start.
                                int val = CLibraryUtils.ForceInt(strValue, 0) - 1;
                                Boolean isOffset = strValue.StartsWith("+") || strValue.StartsWith("-");
                                val = Math.Max(val, 0);
                                if (ctr == 1) //Rows
                                {
                                    if (isOffset)
                                    {
                                        item.OffsetRow = val;
                                    }
                                    else
                                    {
                                        item.StartRowIndex = val;
                                    }
                                }
                                else //Columns
                                { 
                                    if (isOffset)
                                    {
                                        item.OffsetColumn = val;
                                    }
                                    else
                                    {
                                        item.StartColumnIndex = val;
                                    }
                                }
                                break;
                            default: //Colour codes
                                // rowCursor does not move inside a row, so this is the cell that
                                // holds the keyword, and its fill, font and alignment become the
                                // style.
                                IRange settingCell = settingSheet.Cells[rowCursor, ctr];
                                CExcelTableRowSetting cellSetting = getSettingFromCell(settingCell);
                                CExcelCellOverride colOverride = null;
                                switch (strValue.ToUpper()) { 
                                    case "LABEL_CONTENT":
                                        item.LabelContent = cellSetting;   
                                        break;
                                    case "SETTING_HEADER_ROW":
                                        item.HeaderRow = cellSetting;
                                        break;
                                    case "SETTING_CONTENT_ROW_EVEN":
                                        item.ContentRowEven = cellSetting;
                                        break;
                                    case "SETTING_CONTENT_ROW_ODD":
                                        item.ContentRowOdd = cellSetting;
                                        break;
                                    default:
                                        /*
                                         * Scan multiple items
                                         * COLUMN_WIDTHS|{COLUMN_INDEX},{COLUMN_WIDTH}|{COLUMN_INDEX},{COLUMN_WIDTH}|...
                                         * WRAP_TEXT|YES_NO
                                         * OVERRIDE_COLUMN_ALIGN|{COLUMN_INDEX} (format taken from the setting cell)
                                         */
                                        String[] settingArr = strValue.Split(new String[] { "|" }, StringSplitOptions.None);
                                        // For example, COLUMN_WIDTHS|2,15|*,10 stores width 15
                                        // under key "1" and width 10 under "*". Pairs that do not
                                        // have exactly two parts, or whose column gives no key,
                                        // are skipped.
                                        if (settingArr != null && settingArr.Any()) {
                                            String key = settingArr.First();
                                            int totalItems = settingArr.Length;
                                            if (key.Equals("COLUMN_WIDTHS", StringComparison.InvariantCulture))
                                            {
                                                String[] pairs = settingArr.Skip(1).ToArray();
                                                foreach (String p in pairs)
                                                {
                                                    String[] pair = p.Split(new String[] { "," }, StringSplitOptions.None);
                                                    //It is assumed that the columns start at index 1, as such there needs to be a subtraction by 1
                                                    String colKey = getOverrideLookupKey(pair);

                                                    if (colKey != "" && pair.Length == 2)
                                                    {
                                                        double width = CLibraryUtils.ForceDouble(pair[1], 0);
                                                        // A width that cannot be parsed becomes 0 and is
                                                        // still stored. Only negative widths are ignored.
                                                        if (width >= 0)
                                                        {
                                                            if (!item.ColumnOverrides.ContainsKey(colKey))
                                                            {
                                                                item.ColumnOverrides[colKey] = new CExcelCellOverride();
                                                            }
                                                            colOverride = item.ColumnOverrides[colKey];
                                                            colOverride.Width = width;
                                                        }
                                                    }
                                                }
                                            }
                                            else if (key.Equals("WRAP_TEXT", StringComparison.InvariantCulture) && totalItems == 2)
                                            {
                                                // A value that does not parse as the tri-state enum
                                                // keeps the current setting, which starts as true
                                                // for a new item.
                                                enCETriState toggle = CUtils.ForceValidEnumValue<enCETriState>(settingArr[1], item.ToggleWrapText ? enCETriState.Yes : enCETriState.No);
                                                item.ToggleWrapText = toggle == enCETriState.Yes;
                                            } 
                                            else if (key.Equals("OVERRIDE_COLUMN_ALIGN") && totalItems == 2)
                                            {
                                                // Unlike the other keys, this one is compared with
                                                // the default ordinal Equals. The alignment, wrap
                                                // and bold/italic/underline flags come from the
                                                // setting cell.
                                                String cKey = getOverrideLookupKey(settingArr.Skip(1).ToArray());
                                                //It is assumed that the columns start at index 1, as such there needs to be a subtraction by 1
                                                if (cKey != "")
                                                {
                                                    if (!item.ColumnOverrides.ContainsKey(cKey)){
                                                        item.ColumnOverrides[cKey] = new CExcelCellOverride();
                                                    }
                                                    colOverride = item.ColumnOverrides[cKey];
                                                    configureFormatProperties(colOverride, settingCell);
                                                }
                                            }
                                        }
                                        break;
                                }
                                break;
                        }
                    }

                    // Rows with an empty template ID are parsed but discarded.
                    if (item.ReferenceTemplateID != "") { 
                        TemplateRenderSettings.Add(item);
                    }

                    rowCursor++;
                    colCursor = 0;
                    cell = settingSheet.Cells[rowCursor, colCursor];
                }

                // The sheet is removed after parsing, so it does not appear in exported output.
                settingSheet.Delete();
            }
            catch (Exception) {
                settingSheet = null;
            }
        }
    }

    /// <summary>
    /// Turns a 1-based column number into a 0-based string key, so "3" becomes "2". "*" is kept as
    /// a wildcard. Anything else, including "0", gives "" and the caller ignores it.
    /// </summary>
    private String getOverrideLookupKey(String[] arr) {
        String key = "";

        if (arr != null && arr.Any())
        {
            int c = CLibraryUtils.ForceInt(arr[0], -1) - 1;
            if (c >= 0)
            {
                key = c.ToString();
            }
            else if (arr[0].Equals("*", StringComparison.InvariantCulture))
            {
                key = arr[0];
            }
        }
        return key;
    }


    /// <summary>
    /// Only a single-cell range is read. Otherwise the defaults are returned: white background,
    /// black text and no style. Font size is recorded only when the cell defines one, and is null
    /// otherwise.
    /// </summary>
    private CExcelTableRowSetting getSettingFromCell(IRange cell)
    {
        CExcelTableRowSetting mSetting = new CExcelTableRowSetting();
        if (cell != null && cell.CellCount == 1 && cell.RowCount == 1) {
            mSetting.BackgroundColor = cell.Interior.Color;
            mSetting.ForegroundColor = cell.Font.Color;
            mSetting.CellStyle = cell.Style;

            if (cell.Style != null && cell.Font != null && cell.Font.SizeDefined) {
                mSetting.FontSize = cell.Font.Size;
            }
            else {
                mSetting.FontSize = null;
            }

            configureFormatProperties(mSetting, cell);
        }
        return mSetting;
    }

    /// <summary>
    /// Any underline style other than None counts as underlined. A null item leaves everything
    /// unchanged.
    /// </summary>
    private void configureFormatProperties(CExcelCellFormatBase item, IRange cell) {
        if (item != null) {
            item.VerticalAlignment = cell.VerticalAlignment;
            item.HorizontalAlignment = cell.HorizontalAlignment;
            item.WrapText = cell.WrapText;

            if (cell.Font != null) {
                item.ToggleBold = cell.Font.Bold;
                item.ToggleUnderline = cell.Font.Underline != UnderlineStyle.None;
                item.ToggleItalic = cell.Font.Italic;
            }
        }
    }
}

/// <summary>
/// Defaults to row 0, column 0.
/// </summary>
[Serializable]
public class CCellLocation
{
    public int RowIndex { get; set; }
    public int ColumnIndex { get; set; }

    public CCellLocation()
    {
        SetLocation(0, 0);
    }

    public CCellLocation(int rIndex, int cIndex)
    {
        SetLocation(rIndex, cIndex);
    }
    public void SetLocation(int rIndex, int cIndex)
    {
        this.RowIndex = rIndex;
        this.ColumnIndex = cIndex;
    }
}

/// <summary>
/// A start index of -1 means the Settings sheet gave no absolute start for that row or column. Keys
/// in ColumnOverrides are 0-based column numbers written as strings, or "*".
/// </summary>
[Serializable]
public class CExcelTemplateSetting : CExportTemplateSettingBase {
    public int StartRowIndex { get; set; }
    public int StartColumnIndex { get; set; }
    public int OffsetColumn { get; set; }
    public int OffsetRow { get; set; }
    public  CExcelTableRowSetting HeaderRow { get; set; }
    public CExcelTableRowSetting ContentRowEven { get; set; }
    public CExcelTableRowSetting ContentRowOdd { get; set; }
    public CExcelTableRowSetting FooterRow { get; set; }
    public CExcelTableRowSetting LabelContent { get; set; }
    public Dictionary<String, CExcelCellOverride> ColumnOverrides { get; set; }
    public Boolean ToggleWrapText { get; set; }
    public CExcelTemplateSetting() {
        this.ReferenceTemplateID = "";
        StartRowIndex = -1;
        StartColumnIndex = -1;
        OffsetColumn = 0;
        OffsetRow = 0;
        HeaderRow = new CExcelTableRowSetting();
        ContentRowEven = new CExcelTableRowSetting();
        ContentRowOdd = new CExcelTableRowSetting();
        FooterRow = new CExcelTableRowSetting();
        LabelContent = new CExcelTableRowSetting();
        ColumnOverrides = new Dictionary<String, CExcelCellOverride>();
        ToggleWrapText = true;
    }

}

/// <summary>
/// By default text wraps, horizontal alignment is General and vertical alignment is Top.
/// </summary>
[Serializable]
public class CExcelCellFormatBase : CExportFormatBase
{
    public bool WrapText { get; set; }
    public SpreadsheetGear.HAlign HorizontalAlignment { get; set; }
    public SpreadsheetGear.VAlign VerticalAlignment { get; set; }
    public CExcelCellFormatBase()
    {
        WrapText = true;
        HorizontalAlignment = HAlign.General;
        VerticalAlignment = VAlign.Top;
    }
}

/// <summary>
/// Colours default to white background and black text. A null colour makes the styling methods in
/// CExcel leave that attribute unchanged.
/// </summary>
[Serializable]
public class CExcelTableRowSetting : CExcelCellFormatBase {
    public Color? BackgroundColor { get; set; }
    public Color? ForegroundColor { get; set; }
    public IStyle CellStyle { get; set; }
    
    public CExcelTableRowSetting() {
        BackgroundColor = Color.White;
        ForegroundColor = Color.Black;
        CellStyle = null;
    }
}

/// <summary>
/// A width of 0 is the default when the Settings sheet gives no width.
/// </summary>
[Serializable]
public class CExcelCellOverride : CExcelCellFormatBase
{
    public double Width { get; set; }

    public CExcelCellOverride() {
        Width = 0d;
    }
}
