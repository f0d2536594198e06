using System;
using System.Collections.Generic;
using System.Linq;

using Aspose.Words;
using Aspose.Words.Tables;

using Welravia.Library.Utils;

/// <summary>
/// Complex token template for tables
/// </summary>
[Serializable]
public class CTableTokenTemplate : CTokenTemplateBase
{
    /// <summary>
    /// IsMatch only checks for this prefix; Parse then reads the table and row numbers from the
    /// underscore-separated parts that follow it.
    /// </summary>
    public const string TEMPLATE_TABLE_PREFIX = "TEMPLATE_TABLE_";
    private const int MIN_FIELD_NAME_TOKEN_LENGTH = 4;
    private const int TOKEN_INDEX_TABLE = 2;
    private const int TOKEN_INDEX_TEMPLATE_ROW = 3;

    /// <summary>
    /// Table index of template rows
    /// </summary>
    public int TableIndex { get; set; }
    /// <summary>
    /// Template Row index
    /// </summary>
    public int TemplateRowIndex { get; set; }
    /// <summary>
    /// Actual data row to fill into word tables
    /// </summary>
    public CTableTemplateRows DataRows { get; set; }
    /// <summary>
    /// Gets or sets desired column count in final produced word file
    /// </summary>
    public int ColumnCount { get; set; }
    /// <summary>
    /// Indices of column to remove from word template table
    /// </summary>
    public List<int> RemoveTemplateRowCellIndices { get; set; }

    /// <summary>
    /// Constructs instance of Complex Token Template for Table
    /// </summary>
    public CTableTokenTemplate()        
    {
        TemplateType = enCTokenTemplateType.Table;
        TableIndex = -1;
        TemplateRowIndex = -1;
        DataRows = new CTableTemplateRows();
        RemoveTemplateRowCellIndices = new List<int>();
        ColumnCount = 0;
    }

    /// <summary>
    /// Constructs instance of Complex Token Template for Table with field name parameter
    /// </summary>
    /// <param name="mFieldName"></param>
    public CTableTokenTemplate(string mFieldName)
    {
        FieldName = mFieldName;
        TemplateType = enCTokenTemplateType.Table;
        TableIndex = -1;
        TemplateRowIndex = -1;
        DataRows = new CTableTemplateRows();
        RemoveTemplateRowCellIndices = new List<int>();
        ColumnCount = 0;

        Parse(mFieldName);
    }

    /// <summary>
    /// Checks if actual field value exhibits template table token format
    /// </summary>
    /// <param name="fieldName">Actual MS Word Mail Merge Data field</param>
    /// <returns>TRUE when field params match Table tag template format</returns>
    /// Format: TEMPLATE_TABLE_[table_index_id]_R[row_index]_c[column_number] - C[column_number]
    /// Example: TEMPLATE_TABLE_<1>_R<4>_c<1>_c<2>_c<3>
    public static bool IsMatch(string fieldName)
    {
        return (CLibraryUtils.ForceString(fieldName).StartsWith(TEMPLATE_TABLE_PREFIX));
    }

    /// <summary>
    /// Extracts template field key and value 
    /// </summary>
    /// <param name="field">Actual merge data field object value</param>
    public override void Parse(object field)
    {
        base.Parse(field);

        // Reset first, so a name that does not match or does not parse leaves both indexes at -1
        // and no data rows. Rows added before this call are dropped.
        this.TableIndex = -1;
        this.TemplateRowIndex = -1;
        this.DataRows = new CTableTemplateRows();

        if (CTableTokenTemplate.IsMatch(this.FieldName))
        {
            // "TEMPLATE_TABLE_1_R4_c1" splits into TEMPLATE, TABLE, 1, R4, c1, so part 2 gives
            // table 1 and part 3 gives row 4 once the leading R is trimmed. Fewer than four parts
            // leaves both at -1.
            string[] sTokens = CLibraryUtils.ForceString(this.FieldName).Split('_');
            if (sTokens.Length >= MIN_FIELD_NAME_TOKEN_LENGTH)
            {
                // A part that is not a number keeps the current value, -1.
                TableIndex = CLibraryUtils.ForceInt(sTokens[TOKEN_INDEX_TABLE], TableIndex);
                TemplateRowIndex = CLibraryUtils.ForceInt(sTokens[TOKEN_INDEX_TEMPLATE_ROW].TrimStart('R'), TemplateRowIndex);
            }            
        }
        else
        {
            // Names that are not table tokens are cleared, so FieldName is empty for them.
            this.FieldName = "";
        }
    }

    /// <summary>
    /// Populates data into Word file temlate
    /// </summary>
    /// <param name="instance"></param>
    /// <param name="builder"></param>
    public override void Populate(ref CWord instance, ref DocumentBuilder docBuilder)
    {
        base.Populate(ref instance, ref docBuilder);

        Document doc = instance.Document;
        // The search is deep, so TableIndex counts every table in the document, nested ones
        // included.
        Table tbl = (Table)doc.GetChild(NodeType.Table, this.TableIndex, true);
        Row templateRow = tbl.Rows[this.TemplateRowIndex];

        if (this.IsVisible)
        {
            if (this.RemoveTemplateRowCellIndices != null
                && this.RemoveTemplateRowCellIndices.Any())
            {
                // Each removal shifts later cells left, so the offset subtracts the number already
                // removed. With indices 1 and 3, the second removal takes position 2. This holds
                // only when the indices are in ascending order.
                var template_indices = this.RemoveTemplateRowCellIndices.Distinct();

                // Applied to every row from the first down to the template row, so the rows above
                // stay aligned with it. Rows below are clones made later.
                for (int iRow = 0; iRow <= this.TemplateRowIndex; iRow++)
                {
                    int index = 0;
                    foreach (int iCol in template_indices)
                    {                        
                        Node removeCell = tbl.Rows[iRow].GetChild(NodeType.Cell, iCol - index, false);
                        removeCell.Remove();
                        index++;
                    }
                }
                
            }

            // Zero leaves the template row's cell count as it is. Cells are only added here, never
            // removed.
            if (this.ColumnCount != 0)
            {
                for (int i = 0; i < this.ColumnCount; i++)
                {
                    if (i >= templateRow.Cells.Count)
                    {
                        // The shallow clone keeps the previous cell's formatting without its
                        // content. EnsureMinimum gives it the paragraph a cell needs.
                        Cell newCell = (Cell)templateRow.Cells[i - 1].Clone(false);
                        newCell.EnsureMinimum();
                        templateRow.InsertBefore(newCell, templateRow.Cells[i - 1]);
                    }
                }
            }

            // Cloned before filling, so every copy is blank. The template row plus Count - 1
            // clones gives one row per data row. With no data rows, the template row stays
            // unfilled.
            for (int i = 0; i < (this.DataRows.Count - 1); i++)
            {
                tbl.InsertAfter(templateRow.Clone(true), templateRow);
            }

            for (int row = 0; row < this.DataRows.Count; row++)
            {
                CTableTemplateRow dataRow = this.DataRows[row];
                // Data row 0 fills the template row itself. For example, template row 4 with three
                // data rows fills rows 4, 5 and 6.
                int rowNum = row + this.TemplateRowIndex;

                for (int col = 0; col < dataRow.Cells.Count; col++)
                {
                    docBuilder.MoveToCell(this.TableIndex, rowNum, col, -1);
                    docBuilder.InsertHtml(this.GetEncodedText(dataRow.Cells[col]));
                }
            }

        }
        else
        {
            // Only the rows are removed; the empty table node stays in the document.
            tbl.RemoveAllChildren();
        }
    }

    /// <summary>
    /// Populates Excel cell with given data
    /// </summary>
    /// <param name="instance"></param>
    /// <param name="cell"></param>
    public override void Populate(ref CExcel instance, SpreadsheetGear.IRange cell)
    {
        base.Populate(ref instance, cell);

        if (this.DataRows != null)
        {
            SpreadsheetGear.IWorksheet ws = instance.ActiveWorksheet;
            if (ws != null)
            {
                // Each data row starts again at the anchor cell's column, one worksheet row lower.
                // Row and column are passed by reference, and this loop never advances the column
                // itself.
                int row = cell.Row;
                int col = cell.Column;
                foreach (CTableTemplateRow dataRow in this.DataRows)
                {
                    int worksheetColNum = col;
                    foreach (string sCellValue in dataRow.Cells)
                    {
                        instance.SetWorksheetCellText(ref row, ref worksheetColNum, sCellValue, ws.Index, false,true);
                    }
                    row++;
                }
            }
        }
    }

    /// <summary>
    /// Appends single data row to existing table rows
    /// </summary>
    /// <param name="row"></param>
    public void AddRow(CTableTemplateRow row)
    {
        // Parse replaces DataRows, so rows must be added after parsing.
        this.DataRows.Add(row);
    }
}
