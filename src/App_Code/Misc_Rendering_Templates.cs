/*
 * Report templates (tables and labels) render themselves into either a spreadsheet export (CExcel)
 * or a Word export (CWord), received as a CExportBase. The base Render looks up the per-template
 * setting whose ReferenceTemplateID equals the template ID and stores it on the export. In Excel
 * it then moves the current cell; in Word it moves the document builder to the merge field named
 * by the ID. It then calls the export's ConfigureTemplateRender hook. Subclasses call base.Render
 * first and write their content from the position it leaves. In Excel the current cell is then
 * moved past what was written, so the next template continues from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Drawing;

using Welravia.Library.Utils;
using Aspose.Words;
using Aspose.Words.Tables;

/// <summary>
/// The ID links a template to its render setting, compared case-insensitively. In Word it also
/// links the template to the merge field of the same name. The parameterless constructor gives a
/// fresh GUID, so that template matches only settings or fields created with that GUID.
/// </summary>
[Serializable()]
public class CReportDataTemplateBase
{
    public string ID { get; set; }

    public CReportDataTemplateBase()
    {
        this.ID = Guid.NewGuid().ToString();
    }

    public CReportDataTemplateBase(string mID)
    {
        this.ID = CLibraryUtils.ForceString(mID);
    }

    /// <summary>
    /// This must run before a subclass writes anything: it chooses the render setting and moves the
    /// output position that the subclass reads.
    /// </summary>
    public virtual void Render(CExportBase instance)
    {
        // Instance type check
        if (this.IsExcelInstance(instance))
        {
            CExcel lCExcelInstance = (CExcel)instance;
            CExcelTemplateSetting lSetting = null;

            // Template Setting of the base render data
            if (lCExcelInstance.TemplateRenderSettings != null)
            {
                // Only the first setting with a matching ID is used; later duplicates are ignored.
                foreach (CExcelTemplateSetting item in lCExcelInstance.TemplateRenderSettings)
                {
                    if (item.ReferenceTemplateID.Equals(this.ID, StringComparison.InvariantCultureIgnoreCase))
                    {
                        lSetting = item;
                        break;
                    }
                }
            }

            // This is assigned even when no setting matched, so a setting left by a previously
            // rendered template does not carry over.
            lCExcelInstance.RenderSetting = lSetting;

            // Evaluate current position
            if (lSetting != null)
            {
                // Row
                if (lSetting.StartRowIndex >= 0)
                {
                    lCExcelInstance.CurrentCell.RowIndex = lSetting.StartRowIndex;
                }
                else
                {
                    lCExcelInstance.CurrentCell.RowIndex = lCExcelInstance.CurrentCell.RowIndex + lSetting.OffsetRow;
                }

                // Column
                if (lSetting.StartColumnIndex >= 0)
                {
                    lCExcelInstance.CurrentCell.ColumnIndex = lSetting.StartColumnIndex;
                }
                else
                {
                    lCExcelInstance.CurrentCell.ColumnIndex = lCExcelInstance.CurrentCell.ColumnIndex + lSetting.OffsetColumn;
                }
            }
        }
        else if (this.IsWordInstance(instance))
        {
            CWord lCWordInstance = (CWord)instance;

            // Navigate to the merge field with the template name
            bool lIsNavigated = lCWordInstance.DocBuilder.MoveToMergeField(this.ID, true, true);

            if (lIsNavigated == false)
            {
                // Every template rendered into Word needs a merge field with exactly its ID in the
                // document.
                throw new InvalidOperationException(string.Format("Render :: Word document builder could not navigate to the merge field with name: {0}", this.ID));
            }

            // Template Setting of the base render data
            CWordTemplateSetting lSetting = null;
            if (lCWordInstance.TemplateRenderSettings != null)
            {
                foreach (CWordTemplateSetting item in lCWordInstance.TemplateRenderSettings)
                {
                    if (item.ReferenceTemplateID.Equals(this.ID, StringComparison.InvariantCultureIgnoreCase))
                    {
                        lSetting = item;
                        break;
                    }
                }
            }
            lCWordInstance.RenderSetting = lSetting;
        }

        // Handle some common configurations here
        instance.ConfigureTemplateRender(ref instance, this);
    }

    /// <summary>
    /// The type comparison is exact, so a subclass of CExcel or CWord matches neither branch, and
    /// Render only positions and calls the hook.
    /// </summary>
    protected bool IsExcelInstance(CExportBase instance)
    {
        return instance != null && instance.GetType() == typeof(CExcel);
    }

    protected bool IsWordInstance(CExportBase instance)
    {
        return instance != null && instance.GetType() == typeof(CWord);
    }

    /// <summary>
    /// Returns true only when the nullable color holds a value.
    /// </summary>
    protected bool HasColor(Color? item)
    {
        return item.HasValue && item.HasValue == true;
    }

}

/// <summary>
/// A table is a list of rows. Each row holds either plain strings (Cells) or sectioned cells
/// (CellList); the sectioned form is used whenever CellList has items.
/// </summary>
[Serializable()]
public class CTableTemplate : CReportDataTemplateBase
{
    public CTableTemplateRows Rows { get; set; }

    public CTableTemplate()
    {
        this.Rows = new CTableTemplateRows();
    }

    public CTableTemplate(string mID) : base(mID)
    {
        this.Rows = new CTableTemplateRows();
    }

    /// <summary>
    /// The list is recreated if it was set to null, so rows can still be added.
    /// </summary>
    public void AddRow(CTableTemplateRow row)
    {
        if (this.Rows == null)
        {
            this.Rows = new CTableTemplateRows();
        }

        this.Rows.Add(row);
    }

    public override void Render(CExportBase instance)
    {
        base.Render(instance);

        if (instance != null && this.Rows != null)
        {
            if (this.IsExcelInstance(instance))
            {
                CExcel lCExcelInstance = (CExcel)instance;
                SpreadsheetGear.IWorksheet lWorksheet = lCExcelInstance.ActiveWorksheet;
                CExcelTemplateSetting lSetting = lCExcelInstance.RenderSetting;
                bool lIsEven = true;

                if (lWorksheet != null)
                {
                    // lStartRowIndex is the top row of the template row being written. It only
                    // moves down as rows are completed.
                    int lStartRowIndex = lCExcelInstance.CurrentCell.RowIndex;
                    int lStartColumnIndex = lCExcelInstance.CurrentCell.ColumnIndex;
                    // An empty dictionary stands in when there are no overrides, so the lookups
                    // below need no null check.
                    Dictionary<string, CExcelCellOverride> lColumnOverrides = new Dictionary<string, CExcelCellOverride>();

                    if (lSetting != null && lSetting.ColumnOverrides != null)
                    {
                        lColumnOverrides = lSetting.ColumnOverrides;
                    }

                    foreach (CTableTemplateRow lRow in this.Rows)
                    {
                        int lRowIndex = lStartRowIndex;
                        int lColumnIndex = lStartColumnIndex;

                        if (lRow.CellList != null && lRow.CellList.Any())
                        {
                            int lMaxRowIndex = lStartRowIndex;
                            lColumnIndex = lStartColumnIndex;

                            // Every sectioned cell starts at the same top row, and its sections
                            // are written downward through the by-reference indices. The tallest
                            // cell decides where the next row starts.
                            foreach (CTableTemplateCell lCell in lRow.CellList)
                            {
                                lRowIndex = lStartRowIndex;

                                // Column override by relative column index or wildcard
                                CExcelCellOverride lCellOverride = new CExcelCellOverride();
                                // The key is the column offset from the table's first column, as
                                // text ("0" for the first column). A "*" entry applies to any
                                // column without its own key. When neither exists, a new default
                                // override supplies the width.
                                string lColumnKey = (lColumnIndex - lStartColumnIndex).ToString();

                                if (lColumnOverrides.ContainsKey(lColumnKey))
                                {
                                    lCellOverride = lColumnOverrides[lColumnKey];
                                }
                                else if (lColumnOverrides.ContainsKey("*"))
                                {
                                    lCellOverride = lColumnOverrides["*"];
                                }

                                foreach (CTableTemplateCellSection lSection in lCell.Sections)
                                {
                                    if (lSection.HasNotes())
                                    {
                                        // The comment is placed at the position before the
                                        // section's text is written, so it lands on the cell that
                                        // section occupies.
                                        lCExcelInstance.AddComment(lRowIndex, lColumnIndex, lWorksheet.Index, lSection.Note);
                                    }

                                    // Row and column are passed by reference, so the position
                                    // after each section is whatever SetWorksheetCellText leaves.
                                    lCExcelInstance.SetWorksheetCellText(ref lRowIndex, ref lColumnIndex, lSection.Text, lWorksheet.Index, true, false, lCellOverride.Width);
                                }

                                lMaxRowIndex = Math.Max(lRowIndex, lMaxRowIndex);
                                // The column moves one to the right after each cell, on top of any
                                // change the write made to the column.
                                lColumnIndex++;
                            }

                            // Example: start row 5; cell A ends at row 6 and cell B at row 8.
                            // lMaxRowIndex becomes 8, the styled range covers rows 5–7, and the
                            // next template row starts at 8.
                            lRowIndex = lMaxRowIndex;
                        }
                        else
                        {
                            // Plain strings share the by-reference indices in sequence. The row is
                            // then moved down by exactly one.
                            foreach (string lText in lRow.Cells)
                            {
                                lCExcelInstance.SetWorksheetCellText(ref lRowIndex, ref lColumnIndex, lText, lWorksheet.Index, false, true, 0d);
                            }

                            lRowIndex++;
                        }

                        // The range spans from the start cell to one before the final indices,
                        // clamped to at least one cell. For example, start (5,2) with end indices
                        // (8,4) gives rows 5–7 and columns 2–3. A row with no strings styles only
                        // the start cell.
                        SpreadsheetGear.IRange lRange = lWorksheet.Cells[lStartRowIndex, lStartColumnIndex, Math.Max(lRowIndex - 1, lStartRowIndex), Math.Max(lColumnIndex - 1, lStartColumnIndex)];
                        this.setRowStyle(lRow, lRange, lSetting, lIsEven);

                        if (lRow.RowType == enCTableRowType.Data)
                        {
                            // Only data rows flip the even/odd parity. Header and footer rows
                            // leave it unchanged, so the first data row after a header uses the
                            // even setting.
                            lIsEven = !lIsEven;
                        }

                        // Max keeps the start row from moving up if a write left the row index
                        // above it.
                        lStartRowIndex = Math.Max(lStartRowIndex, lRowIndex);
                    }

                    // The next template continues below the table. The column is left unchanged.
                    lCExcelInstance.CurrentCell.RowIndex = lStartRowIndex;
                }
            }
            else if (this.IsWordInstance(instance))
            {
                CWord lCWordInstance = (CWord)instance;
                DocumentBuilder lBuilder = lCWordInstance.DocBuilder;
                // The outer table starts at the builder position, which base Render left just
                // after the removed merge field.
                lBuilder.StartTable();
                bool lIsFirst = true;
                CWordTemplateSetting lSetting = lCWordInstance.RenderSetting;
                bool lIsEven = true;

                foreach (CTableTemplateRow lRow in this.Rows)
                {
                    // The first cell of every row is inserted here. A row with neither strings nor
                    // sectioned cells still gets one empty cell.
                    Cell lCell = lBuilder.InsertCell();

                    if (lRow.CellList != null && lRow.CellList.Any())
                    {
                        // The flag is also used by the nested-section loop, which leaves it false.
                        // The next outer cell is then inserted correctly instead of reusing lCell.
                        lIsFirst = true;

                        foreach (CTableTemplateCell lTemplateCell in lRow.CellList)
                        {
                            if (lIsFirst == false)
                            {
                                lCell = lBuilder.InsertCell();
                            }
                            else
                            {
                                lIsFirst = false;
                            }

                            if (lTemplateCell.Sections != null && lTemplateCell.Sections.Any())
                            {
                                // A single section is written straight into the outer cell with no
                                // nested table.
                                if (lTemplateCell.Sections.Count == 1)
                                {
                                    CTableTemplateCellSection lSection = lTemplateCell.Sections.First();
                                    this.appendParagraphText(lBuilder, lRow, lSetting, lCell, lSection.Text, lIsEven);

                                    if (lSection.HasNotes())
                                    {
                                        this.AddCommentWord(lBuilder, lSection.NoteInitial, lSection.Note);
                                    }
                                }
                                else
                                {
                                    // Several sections are rendered as a nested borderless table
                                    Table lInnerTable = lBuilder.StartTable();
                                    lBuilder.InsertCell();
                                    lIsFirst = true;

                                    foreach (CTableTemplateCellSection lSection in lTemplateCell.Sections)
                                    {
                                        if (lIsFirst == false)
                                        {
                                            lBuilder.EndRow();
                                            lBuilder.InsertCell();
                                        }
                                        else
                                        {
                                            lIsFirst = false;
                                        }

                                        this.appendParagraphText(lBuilder, lRow, lSetting, lCell, lSection.Text, lIsEven);

                                        if (lSection.HasNotes())
                                        {
                                            this.AddCommentWord(lBuilder, lSection.NoteInitial, lSection.Note);
                                        }
                                    }

                                    // Closing the inner row and table returns the builder to the
                                    // outer cell. The borders and autofit are only changed after
                                    // the inner table is complete.
                                    lBuilder.EndRow();
                                    lBuilder.EndTable();
                                    lInnerTable.ClearBorders();
                                    lInnerTable.AllowAutoFit = true;
                                }
                            }

                            // Shading is applied once per outer cell, after its content is
                            // written.
                            this.setCellStyle(lRow, lCell, lSetting, lIsEven);
                        }
                    }
                    else
                    {
                        lIsFirst = true;

                        foreach (string lText in lRow.Cells)
                        {
                            if (lIsFirst == false)
                            {
                                lCell = lBuilder.InsertCell();
                            }
                            else
                            {
                                lIsFirst = false;
                            }

                            this.appendParagraphText(lBuilder, lRow, lSetting, lCell, lText, lIsEven);
                            this.setCellStyle(lRow, lCell, lSetting, lIsEven);
                        }
                    }

                    // This closes the outer row. The next row's first cell starts a new row of the
                    // same table.
                    lBuilder.EndRow();

                    if (lRow.RowType == enCTableRowType.Data)
                    {
                        lIsEven = !lIsEven;
                    }
                }

                lBuilder.EndTable();
            }
        }
    }

    /// <summary>
    /// The comment has one paragraph with one run holding the note text. It is attached to the
    /// builder's current paragraph, and a null initial becomes an empty string.
    /// </summary>
    protected void AddCommentWord(DocumentBuilder builder, string commentInitial, string text)
    {
        Document lDocument = builder.Document;
        Comment lComment = new Comment(lDocument);

        lComment.Paragraphs.Add(new Paragraph(lDocument));
        lComment.FirstParagraph.Runs.Add(new Run(lDocument, text));
        lComment.Initial = CLibraryUtils.ForceString(commentInitial, "");

        builder.CurrentParagraph.AppendChild(lComment);
    }

    private string cleanUpTextWord(string str)
    {
        str = CLibraryUtils.ForceString(str);
        // A system newline is replaced with a single carriage return. On Windows this turns "\r\n"
        // into "\r", and a lone "\n" is left unchanged.
        str = str.Replace(Environment.NewLine, "\r");
        return str;
    }

    /// <summary>
    /// Each call inserts a new paragraph and adds the text as one run. Formatting comes from the
    /// row setting chosen by row type and parity. With no template setting the run is left
    /// unformatted. When the template setting exists but has no entry for the row type, including
    /// RowType None, the run is black, left-aligned and top-aligned.
    /// </summary>
    private void appendParagraphText(DocumentBuilder builder, CTableTemplateRow dataRow, CWordTemplateSetting setting, Cell cell, string text, bool isEven)
    {
        Paragraph lParagraph = builder.InsertParagraph();
        Run lRun = new Run(builder.Document, this.cleanUpTextWord(text));

        if (setting != null)
        {
            CWordTableRowSetting lRowSetting = null;

            switch (dataRow.RowType)
            {
                case enCTableRowType.Header:
                    lRowSetting = setting.HeaderRow;
                    break;
                case enCTableRowType.Data:
                    lRowSetting = isEven ? setting.ContentRowEven : setting.ContentRowOdd;
                    break;
                case enCTableRowType.Footer:
                    lRowSetting = setting.FooterRow;
                    break;
            }

            if (lRowSetting != null)
            {
                if (this.HasColor(lRowSetting.ForegroundColor))
                {
                    lRun.Font.Color = lRowSetting.ForegroundColor.Value;
                }
                else
                {
                    lRun.Font.Color = Color.Black;
                }

                // Underline is only turned on, never reset, whereas bold and italic are always
                // written from the setting.
                if (lRowSetting.ToggleUnderline)
                {
                    lRun.Font.Underline = Underline.Single;
                }

                lRun.Font.Bold = lRowSetting.ToggleBold;
                lRun.Font.Italic = lRowSetting.ToggleItalic;

                // A missing or non-positive size keeps the builder's current font size.
                if (lRowSetting.FontSize.HasValue && lRowSetting.FontSize.Value > 0d)
                {
                    lRun.Font.Size = lRowSetting.FontSize.Value;
                }

                lParagraph.ParagraphFormat.Alignment = lRowSetting.TextAlignment;
                // The vertical alignment goes on the cell passed in, which for sectioned cells is
                // the outer cell, so the last section written decides it.
                cell.CellFormat.VerticalAlignment = lRowSetting.VerticalAlignment;
            }
            else
            {
                lRun.Font.Color = Color.Black;
                lParagraph.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                cell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;
            }
        }

        lParagraph.Runs.Add(lRun);
    }

    /// <summary>
    /// The range first takes the template-wide wrap setting. When a row setting exists, its own
    /// WrapText replaces it. The colors are applied only when the row setting has a CellStyle; the
    /// alignments, wrap and font toggles are applied regardless.
    /// </summary>
    private void setRowStyle(CTableTemplateRow row, SpreadsheetGear.IRange range, CExcelTemplateSetting setting, bool isEven)
    {
        if (setting != null && range != null)
        {
            CExcelTableRowSetting lRowSetting = null;

            switch (row.RowType)
            {
                case enCTableRowType.Header:
                    lRowSetting = setting.HeaderRow;
                    break;
                case enCTableRowType.Data:
                    lRowSetting = isEven ? setting.ContentRowEven : setting.ContentRowOdd;
                    break;
                case enCTableRowType.Footer:
                    lRowSetting = setting.FooterRow;
                    break;
            }

            range.WrapText = setting.ToggleWrapText;

            if (lRowSetting != null)
            {
                if (lRowSetting.CellStyle != null)
                {
                    range.Style = lRowSetting.CellStyle;

                    if (lRowSetting.BackgroundColor.HasValue)
                    {
                        // System.Drawing colors are cast to SpreadsheetGear's color type before
                        // being assigned.
                        range.Interior.Color = (SpreadsheetGear.Drawing.Color)lRowSetting.BackgroundColor.Value;
                    }

                    if (lRowSetting.ForegroundColor.HasValue)
                    {
                        range.Font.Color = (SpreadsheetGear.Drawing.Color)lRowSetting.ForegroundColor.Value;
                    }
                }

                range.VerticalAlignment = lRowSetting.VerticalAlignment;
                range.HorizontalAlignment = lRowSetting.HorizontalAlignment;
                range.WrapText = lRowSetting.WrapText;
                range.Font.Bold = lRowSetting.ToggleBold;
                range.Font.Italic = lRowSetting.ToggleItalic;
                range.Font.Underline = lRowSetting.ToggleUnderline ? SpreadsheetGear.UnderlineStyle.Single : SpreadsheetGear.UnderlineStyle.None;
            }
        }

        // Column alignment overrides for data rows
        if (setting != null && setting.ColumnOverrides != null && range != null && row.RowType == enCTableRowType.Data)
        {
            // The "*" entry is the fallback for any column without its own key.
            CExcelCellOverride lDefaultOverride = null;

            if (setting.ColumnOverrides.ContainsKey("*"))
            {
                lDefaultOverride = setting.ColumnOverrides["*"];
            }

            // The indices here are relative to the range, so key "0" is the table's first column,
            // which matches the keys used for widths in Render.
            int lLastRowIndex = range.RowCount - 1;

            for (int lColumnIndex = 0; lColumnIndex < range.ColumnCount; lColumnIndex++)
            {
                CExcelCellOverride lColumnOverride = null;

                if (setting.ColumnOverrides.ContainsKey(lColumnIndex.ToString()))
                {
                    lColumnOverride = setting.ColumnOverrides[lColumnIndex.ToString()];
                }

                CExcelCellOverride lOverride = lColumnOverride != null ? lColumnOverride : lDefaultOverride;

                if (lOverride != null)
                {
                    // This covers the whole height of the styled row block in that one column.
                    SpreadsheetGear.IRange lColumnRange = range.Cells[0, lColumnIndex, lLastRowIndex, lColumnIndex];
                    lColumnRange.VerticalAlignment = lOverride.VerticalAlignment;
                    lColumnRange.HorizontalAlignment = lOverride.HorizontalAlignment;
                }
            }
        }
    }

    /// <summary>
    /// Only the background shading is set. When there is no color or no row setting, the shading is
    /// set to transparent, so a cell never keeps an earlier shading.
    /// </summary>
    private void setCellStyle(CTableTemplateRow dataRow, Cell cell, CWordTemplateSetting setting, bool isEven)
    {
        if (setting != null)
        {
            CellFormat lCellFormat = cell.CellFormat;
            CWordTableRowSetting lRowSetting = null;

            switch (dataRow.RowType)
            {
                case enCTableRowType.Header:
                    lRowSetting = setting.HeaderRow;
                    break;
                case enCTableRowType.Data:
                    lRowSetting = isEven ? setting.ContentRowEven : setting.ContentRowOdd;
                    break;
                case enCTableRowType.Footer:
                    lRowSetting = setting.FooterRow;
                    break;
            }

            if (lRowSetting != null)
            {
                if (this.HasColor(lRowSetting.BackgroundColor))
                {
                    lCellFormat.Shading.BackgroundPatternColor = lRowSetting.BackgroundColor.Value;
                }
                else
                {
                    lCellFormat.Shading.BackgroundPatternColor = Color.Transparent;
                }
            }
            else
            {
                lCellFormat.Shading.BackgroundPatternColor = Color.Transparent;
            }
        }
    }
}

/// <summary>
/// A row with items in CellList renders those and ignores Cells. RowType None gets no row-specific
/// style in either output.
/// </summary>
[Serializable()]
public class CTableTemplateRow
{
    public enCTableRowType RowType { get; set; }
    public List<string> Cells { get; set; }
    public List<CTableTemplateCell> CellList { get; set; }

    public CTableTemplateRow()
    {
        this.Cells = new List<string>();
        this.CellList = new List<CTableTemplateCell>();
        this.RowType = enCTableRowType.None;
    }

    public CTableTemplateRow(enCTableRowType mRowType)
    {
        this.Cells = new List<string>();
        this.CellList = new List<CTableTemplateCell>();
        this.RowType = mRowType;
    }

    public void AddCell(string str)
    {
        this.Cells.Add(str);
    }

    public void AddCell(CTableTemplateCell cell)
    {
        this.CellList.Add(cell);
    }
}

[Serializable()]
public class CTableTemplateCell
{
    public List<CTableTemplateCellSection> Sections { get; set; }

    public CTableTemplateCell()
    {
        this.Sections = new List<CTableTemplateCellSection>();
    }

    /// <summary>
    /// Creates the cell with one section that has an empty note.
    /// </summary>
    public CTableTemplateCell(string text)
    {
        this.Sections = new List<CTableTemplateCellSection>();
        this.AddSection(text);
    }

    public void AddSection(string text)
    {
        this.AddSection(text, "");
    }

    public void AddSection(string text, string note)
    {
        if (this.Sections == null)
        {
            this.Sections = new List<CTableTemplateCellSection>();
        }

        this.Sections.Add(new CTableTemplateCellSection(text, note));
    }

    /// <summary>
    /// The list is recreated if it was null, as in the two-argument overload.
    /// </summary>
    public void AddSection(string text, string note, string noteInitial)
    {
        if (this.Sections == null)
        {
            this.Sections = new List<CTableTemplateCellSection>();
        }

        this.Sections.Add(new CTableTemplateCellSection(text, note, noteInitial));
    }

    public void ClearSections()
    {
        this.Sections = new List<CTableTemplateCellSection>();
    }
}

/// <summary>
/// A section is one block of text within a cell, with an optional note and note initial that become
/// a comment.
/// </summary>
[Serializable()]
public class CTableTemplateCellSection
{
    public string Text { get; set; }
    public string Note { get; set; }
    public string NoteInitial { get; set; }

    public CTableTemplateCellSection(string mText)
    {
        this.Text = mText;
        this.Note = "";
        this.NoteInitial = "";
    }

    public CTableTemplateCellSection(string mText, string mNote)
    {
        this.Text = mText;
        this.Note = mNote;
        this.NoteInitial = "";
    }

    public CTableTemplateCellSection(string mText, string mNote, string mInitial)
    {
        this.Text = mText;
        this.Note = mNote;
        this.NoteInitial = mInitial;
    }

    /// <summary>
    /// A null note and an empty note both count as having no note.
    /// </summary>
    public bool HasNotes()
    {
        return CLibraryUtils.ForceString(this.Note) != "";
    }
}

[Serializable()]
public class CTableTemplateRows : List<CTableTemplateRow>
{
    public CTableTemplateRows()
    {
    }
}

/// <summary>
/// A label writes a single piece of text. The ID-only constructors take the text from a merge
/// field; the constructor that takes content uses that content as given.
/// </summary>
public class CLabelTemplate : CReportDataTemplateBase, IMergeFieldTemplate
{
    public string Content { get; set; }
    public bool UseMergeField { get; set; }

    public CLabelTemplate()
    {
        this.Content = "";
        this.UseMergeField = true;
    }

    public CLabelTemplate(string mID) : base(mID)
    {
        this.Content = "";
        this.UseMergeField = true;
    }

    public CLabelTemplate(string mID, string mContent) : base(mID)
    {
        this.Content = mContent;
        this.UseMergeField = false;
    }

    public override void Render(CExportBase instance)
    {
        base.Render(instance);

        if (this.UseMergeField)
        {
            // Only text-type merge fields named after the ID are used. When none is found, the
            // current Content is kept.
            CReportMergeField lMergeField = instance.FindMergeFieldByName(this.ID, enCReportMergeFieldType.Text);

            if (lMergeField != null)
            {
                // Content is overwritten on the template itself, so later renders start from this
                // value.
                this.Content = lMergeField.Text;
            }
        }

        if (this.IsExcelInstance(instance))
        {
            CExcel lCExcelInstance = (CExcel)instance;
            SpreadsheetGear.IWorksheet lWorksheet = lCExcelInstance.ActiveWorksheet;

            if (lWorksheet != null)
            {
                int lRowIndex = lCExcelInstance.CurrentCell.RowIndex;
                int lColumnIndex = lCExcelInstance.CurrentCell.ColumnIndex;
                CExcelTemplateSetting lSetting = lCExcelInstance.RenderSetting;
                // The range is taken at the starting cell before writing, so label styling applies
                // to that cell even if the write moves the indices.
                SpreadsheetGear.IRange lRange = lWorksheet.Cells[lRowIndex, lColumnIndex];

                lCExcelInstance.SetWorksheetCellText(ref lRowIndex, ref lColumnIndex, CLibraryUtils.ForceString(this.Content), lWorksheet.Index, true, false, 0d);

                if (lSetting != null && lSetting.LabelContent != null)
                {
                    CExcelTableRowSetting lLabelSetting = lSetting.LabelContent;

                    lRange.Font.Bold = lLabelSetting.ToggleBold;

                    if (lLabelSetting.FontSize.HasValue && lLabelSetting.FontSize.Value > 0d)
                    {
                        lRange.Font.Size = lLabelSetting.FontSize.Value;
                    }

                    if (lLabelSetting.ForegroundColor.HasValue)
                    {
                        lRange.Font.Color = (SpreadsheetGear.Drawing.Color)lLabelSetting.ForegroundColor.Value;
                    }
                }

                // The current cell becomes the position the write returned by reference.
                lCExcelInstance.CurrentCell.SetLocation(lRowIndex, lColumnIndex);
            }
        }
        else if (this.IsWordInstance(instance))
        {
            CWord lCWordInstance = (CWord)instance;
            // The text is written at the builder position after the removed merge field, with no
            // label styling.
            lCWordInstance.DocBuilder.Write(this.Content);
        }
    }
}
