// Stand-in for SpreadsheetGear (not served by any registry): IRange and IStyle over ClosedXML. Indexes are zero-based
// and relative to the range, as the callers use them; values come back as SpreadsheetGear gives them (double for
// numbers and dates, string, bool, null for an empty cell), formula cells recalculated.
using System;
using ClosedXML.Excel;

namespace SpreadsheetGear
{
    /// <summary>A rectangular block of cells.</summary>
    public interface IRange
    {
        IRange this[int row, int column] { get; }
        IRange this[int row1, int column1, int row2, int column2] { get; }
        IRange this[string address] { get; }
        IRange Cells { get; }
        IRange EntireRow { get; }
        object Value { get; set; }
        string Text { get; }
        string Address { get; }
        int Row { get; }
        int Column { get; }
        int RowCount { get; }
        int ColumnCount { get; }
        int CellCount { get; }
        double Width { get; }
        double Height { get; }
        double ColumnWidth { get; set; }
        double RowHeight { get; set; }
        string NumberFormat { get; set; }
        int IndentLevel { get; set; }
        bool WrapText { get; set; }
        HAlign HorizontalAlignment { get; set; }
        VAlign VerticalAlignment { get; set; }
        IFont Font { get; }
        IInterior Interior { get; }
        IBorders Borders { get; }
        IStyle Style { get; set; }
        void Merge();
        void Insert();
        void Select();
        void AddComment(string text);
    }

    /// <summary>The style of a range: its vertical alignment can be set, and the whole style (as it was when read)
    /// can be given to another range.</summary>
    public interface IStyle
    {
        VAlign VerticalAlignment { get; set; }
    }

    internal class CStyle : IStyle
    {
        private readonly CRange m_range;

        internal CStyle(CRange range)
        {
            m_range = range;
            // The style is a copy of the first cell's formatting, taken when Style is read. It is
            // not a named workbook style as in SpreadsheetGear, so assigning it to another range
            // copies formatting and leaves no cell linked to a shared style.
            Snapshot = range.FirstCellStyle;
        }

        internal IXLStyle Snapshot { get; private set; }

        public VAlign VerticalAlignment
        {
            get { return m_range.VerticalAlignment; }
            set { m_range.VerticalAlignment = value; }
        }
    }

    internal class CRange : IRange
    {
        private readonly CWorksheet m_sheet;
        private readonly int m_row1;
        private readonly int m_col1;
        private readonly int m_row2;
        private readonly int m_col2;

        /// <summary>One-based, inclusive bounds.</summary>
        internal CRange(CWorksheet sheet, int row1, int col1, int row2, int col2)
        {
            m_sheet = sheet;
            m_row1 = row1;
            m_col1 = col1;
            m_row2 = Math.Max(row1, row2);
            m_col2 = Math.Max(col1, col2);
        }

        private IXLWorksheet ws
        {
            get { return m_sheet.Sheet; }
        }

        private IXLCell firstCell
        {
            get { return ws.Cell(m_row1, m_col1); }
        }

        private bool isEntireRows
        {
            get { return m_col1 == 1 && m_col2 == XLHelper.MaxColumnNumber; }
        }

        private bool isEntireColumns
        {
            get { return m_row1 == 1 && m_row2 == XLHelper.MaxRowNumber; }
        }

        /// <summary>The ClosedXML style object that covers the whole range.</summary>
        internal IXLStyle XLStyle
        {
            get
            {
                if (isEntireRows && isEntireColumns)
                {
                    return ws.Style;
                }
                if (isEntireRows)
                {
                    return ws.Rows(m_row1, m_row2).Style;
                }
                if (isEntireColumns)
                {
                    return ws.Columns(m_col1, m_col2).Style;
                }
                return ws.Range(m_row1, m_col1, m_row2, m_col2).Style;
            }
        }

        internal IXLStyle FirstCellStyle
        {
            get { return firstCell.Style; }
        }

        public IRange this[int row, int column]
        {
            get { return this[row, column, row, column]; }
        }

        public IRange this[int row1, int column1, int row2, int column2]
        {
            get { return new CRange(m_sheet, m_row1 + row1, m_col1 + column1, m_row1 + row2, m_col1 + column2); }
        }

        /// <summary>A1-style address ("B2", "A1:C3", "1:1", "A:A") relative to this range.</summary>
        public IRange this[string address]
        {
            get
            {
                IXLRangeAddress a = ws.Range(address).RangeAddress;
                return this[a.FirstAddress.RowNumber - 1, a.FirstAddress.ColumnNumber - 1,
                    a.LastAddress.RowNumber - 1, a.LastAddress.ColumnNumber - 1];
            }
        }

        public IRange Cells
        {
            get { return this; }
        }

        public IRange EntireRow
        {
            get { return new CRange(m_sheet, m_row1, 1, m_row2, XLHelper.MaxColumnNumber); }
        }

        /// <summary>The value of the first cell; setting it sets every cell of the range.</summary>
        public object Value
        {
            // Only the first cell is read, so a multi-cell range gives one value here, whereas
            // SpreadsheetGear gives an object[,] holding every cell of the range.
            get { return toObject(firstCell.Value); }
            set
            {
                XLCellValue v = toCellValue(value);
                foreach (IXLCell cell in ws.Range(m_row1, m_col1, m_row2, m_col2).Cells(false))
                {
                    cell.Value = v;
                }
            }
        }

        public string Text
        {
            get { return firstCell.GetFormattedString(); }
        }

        public string Address
        {
            get
            {
                string retVal = "$" + XLHelper.GetColumnLetterFromNumber(m_col1) + "$" + m_row1;
                if (CellCount > 1)
                {
                    retVal += ":$" + XLHelper.GetColumnLetterFromNumber(m_col2) + "$" + m_row2;
                }
                return retVal;
            }
        }

        public int Row
        {
            get { return m_row1 - 1; }
        }

        public int Column
        {
            get { return m_col1 - 1; }
        }

        public int RowCount
        {
            get { return m_row2 - m_row1 + 1; }
        }

        public int ColumnCount
        {
            get { return m_col2 - m_col1 + 1; }
        }

        public int CellCount
        {
            get { return (int)Math.Min(int.MaxValue, (long)RowCount * ColumnCount); }
        }

        /// <summary>Width in points.</summary>
        public double Width
        {
            get
            {
                double retVal = 0;
                for (int c = m_col1; c <= m_col2; c++)
                {
                    retVal += m_sheet.ColumnPoints(c);
                }
                return retVal;
            }
        }

        /// <summary>Height in points.</summary>
        public double Height
        {
            get
            {
                double retVal = 0;
                for (int r = m_row1; r <= m_row2; r++)
                {
                    retVal += ws.Row(r).Height;
                }
                return retVal;
            }
        }

        /// <summary>Column width in characters.</summary>
        public double ColumnWidth
        {
            get { return ws.Column(m_col1).Width; }
            set
            {
                // the whole sheet: its default width (not each of its columns)
                if (isEntireRows && isEntireColumns)
                {
                    ws.ColumnWidth = value;
                }
                else
                {
                    ws.Columns(m_col1, m_col2).Width = value;
                }
            }
        }

        /// <summary>Row height in points.</summary>
        public double RowHeight
        {
            get { return ws.Row(m_row1).Height; }
            set
            {
                // the whole sheet: its default height (not each of its million rows)
                if (isEntireRows && isEntireColumns)
                {
                    ws.RowHeight = value;
                }
                else
                {
                    ws.Rows(m_row1, m_row2).Height = value;
                }
            }
        }

        public string NumberFormat
        {
            get { return FirstCellStyle.NumberFormat.Format; }
            set { XLStyle.NumberFormat.Format = value; }
        }

        public int IndentLevel
        {
            get { return FirstCellStyle.Alignment.Indent; }
            set { XLStyle.Alignment.Indent = value; }
        }

        public bool WrapText
        {
            get { return FirstCellStyle.Alignment.WrapText; }
            set { XLStyle.Alignment.WrapText = value; }
        }

        public HAlign HorizontalAlignment
        {
            get
            {
                switch (FirstCellStyle.Alignment.Horizontal)
                {
                    case XLAlignmentHorizontalValues.Left:
                        return HAlign.Left;
                    case XLAlignmentHorizontalValues.Center:
                        return HAlign.Center;
                    case XLAlignmentHorizontalValues.Right:
                        return HAlign.Right;
                    default:
                        return HAlign.General;
                }
            }
            set
            {
                // Only Left, Center and Right carry over. Every other alignment, such as justified
                // or fill, is stored as General, and the getter also reads it back as General,
                // whereas SpreadsheetGear keeps those alignments.
                XLAlignmentHorizontalValues h = XLAlignmentHorizontalValues.General;
                if (value == HAlign.Left)
                {
                    h = XLAlignmentHorizontalValues.Left;
                }
                else if (value == HAlign.Center)
                {
                    h = XLAlignmentHorizontalValues.Center;
                }
                else if (value == HAlign.Right)
                {
                    h = XLAlignmentHorizontalValues.Right;
                }
                XLStyle.Alignment.Horizontal = h;
            }
        }

        public VAlign VerticalAlignment
        {
            get
            {
                switch (FirstCellStyle.Alignment.Vertical)
                {
                    case XLAlignmentVerticalValues.Top:
                        return VAlign.Top;
                    case XLAlignmentVerticalValues.Center:
                        return VAlign.Center;
                    default:
                        return VAlign.Bottom;
                }
            }
            set
            {
                // Every value other than Top and Center is stored as Bottom, and the getter reads
                // any other alignment back as Bottom, so SpreadsheetGear's justified or
                // distributed vertical alignment is lost here.
                XLStyle.Alignment.Vertical = value == VAlign.Top ? XLAlignmentVerticalValues.Top
                    : value == VAlign.Center ? XLAlignmentVerticalValues.Center : XLAlignmentVerticalValues.Bottom;
            }
        }

        public IFont Font
        {
            get { return new CFont(this); }
        }

        public IInterior Interior
        {
            get { return new CInterior(this); }
        }

        public IBorders Borders
        {
            get { return new CBorders(this); }
        }

        public IStyle Style
        {
            get { return new CStyle(this); }
            set { ws.Range(m_row1, m_col1, m_row2, m_col2).Style = ((CStyle)value).Snapshot; }
        }

        public void Merge()
        {
            ws.Range(m_row1, m_col1, m_row2, m_col2).Merge();
        }

        /// <summary>Inserts cells of this size, shifting entire rows down, entire columns right, other cells down.</summary>
        public void Insert()
        {
            if (isEntireColumns && !isEntireRows)
            {
                ws.Column(m_col1).InsertColumnsBefore(ColumnCount);
            }
            else if (isEntireRows)
            {
                ws.Row(m_row1).InsertRowsAbove(RowCount);
            }
            else
            {
                ws.Range(m_row1, m_col1, m_row2, m_col2).InsertRowsAbove(RowCount);
            }
        }

        public void Select()
        {
            ws.Range(m_row1, m_col1, m_row2, m_col2).Select();
        }

        public void AddComment(string text)
        {
            firstCell.CreateComment().AddText(text);
        }

        private static object toObject(XLCellValue value)
        {
            switch (value.Type)
            {
                case XLDataType.Blank:
                    return null;
                case XLDataType.Boolean:
                    return value.GetBoolean();
                case XLDataType.Text:
                    return value.GetText();
                case XLDataType.Error:
                    return value.ToString();
                case XLDataType.DateTime:
                    return value.GetDateTime().ToOADate();
                case XLDataType.TimeSpan:
                    return value.GetTimeSpan().TotalDays;
                default:
                    return value.GetNumber();
            }
        }

        private static XLCellValue toCellValue(object value)
        {
            if (value == null || value is DBNull)
            {
                return Blank.Value;
            }
            if (value is string)
            {
                return (string)value;
            }
            if (value is bool)
            {
                return (bool)value;
            }
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            if (value is IConvertible && !(value is char) && !(value is Enum))
            {
                try
                {
                    return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                }
            }
            return value.ToString();
        }
    }
}
