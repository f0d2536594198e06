// Stand-in for SpreadsheetGear (not served by any registry): ISheet, IWorksheet and IWorksheetWindowInfo over
// ClosedXML. Rows and columns are zero-based here, one-based in ClosedXML.
using ClosedXML.Excel;
using SpreadsheetGear.Shapes;

namespace SpreadsheetGear
{
    /// <summary>A sheet of a workbook.</summary>
    public interface ISheet
    {
        string Name { get; set; }
        int Index { get; }
        void Delete();
        void Select();
        ISheet CopyAfter(ISheet sheet);
    }

    /// <summary>A worksheet: cells, pictures and window metrics.</summary>
    public interface IWorksheet : ISheet
    {
        IRange Cells { get; }
        IRange Range { get; }
        IRange UsedRange { get; }
        IShapes Shapes { get; }
        IWorksheetWindowInfo WindowInfo { get; }
        IHyperlinks Hyperlinks { get; }
        void Unprotect(string password = "");
    }

    /// <summary>Converts row and column positions to points.</summary>
    public interface IWorksheetWindowInfo
    {
        double RowToPoints(double row);
        double ColumnToPoints(double column);
        bool FreezePanes { get; set; }
    }

    /// <summary>The hyperlinks of a worksheet.</summary>
    public interface IHyperlinks
    {
        void Add(IRange anchor, string address, string subAddress, string screenTip, string textToDisplay);
    }

    internal class CWorksheet : IWorksheet, IWorksheetWindowInfo, IHyperlinks
    {
        private readonly CWorkbook m_workbook;

        internal CWorksheet(CWorkbook workbook, IXLWorksheet sheet)
        {
            m_workbook = workbook;
            Sheet = sheet;
        }

        internal IXLWorksheet Sheet { get; private set; }

        public string Name
        {
            get { return Sheet.Name; }
            set { Sheet.Name = value; }
        }

        public int Index
        {
            get { return Sheet.Position - 1; }
        }

        public IRange Cells
        {
            get { return new CRange(this, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber); }
        }

        public IRange Range
        {
            get { return Cells; }
        }

        /// <summary>The range from the first to the last cell holding a value (A1 on an empty sheet).</summary>
        public IRange UsedRange
        {
            get
            {
                IXLRange used = Sheet.RangeUsed();
                if (used == null)
                {
                    return new CRange(this, 1, 1, 1, 1);
                }
                return new CRange(this, used.RangeAddress.FirstAddress.RowNumber, used.RangeAddress.FirstAddress.ColumnNumber,
                    used.RangeAddress.LastAddress.RowNumber, used.RangeAddress.LastAddress.ColumnNumber);
            }
        }

        public IShapes Shapes
        {
            get { return new CShapes(this); }
        }

        public IWorksheetWindowInfo WindowInfo
        {
            get { return this; }
        }

        public IHyperlinks Hyperlinks
        {
            get { return this; }
        }

        /// <summary>Links the first cell of the anchor to the address (or to the place subAddress in the workbook).</summary>
        public void Add(IRange anchor, string address, string subAddress, string screenTip, string textToDisplay)
        {
            IXLCell cell = Sheet.Cell(anchor.Row + 1, anchor.Column + 1);
            XLHyperlink link = string.IsNullOrEmpty(address) ? new XLHyperlink(subAddress, screenTip) : new XLHyperlink(new System.Uri(address, System.UriKind.RelativeOrAbsolute), screenTip);
            cell.SetHyperlink(link);
            if (textToDisplay != null)
            {
                cell.Value = textToDisplay;
            }
        }

        public void Delete()
        {
            Sheet.Delete();
        }

        public void Select()
        {
            Sheet.SetTabActive();
        }

        /// <summary>Copies this worksheet to the position after the given sheet, named "Name (n)".</summary>
        public ISheet CopyAfter(ISheet sheet)
        {
            int n = 2;
            IXLWorksheet existing;
            while (m_workbook.Book.TryGetWorksheet(string.Format("{0} ({1})", Sheet.Name, n), out existing))
            {
                n++;
            }
            IXLWorksheet copy = Sheet.CopyTo(string.Format("{0} ({1})", Sheet.Name, n), sheet.Index + 2);
            return new CWorksheet(m_workbook, copy);
        }

        public void Unprotect(string password = "")
        {
            if (Sheet.IsProtected)
            {
                Sheet.Unprotect(password);
            }
        }

        /// <summary>Frozen panes: setting true freezes the rows above and the columns left of the selected cell.</summary>
        public bool FreezePanes
        {
            get { return Sheet.SheetView.SplitRow > 0 || Sheet.SheetView.SplitColumn > 0; }
            set
            {
                if (value)
                {
                    IXLRange selected = System.Linq.Enumerable.FirstOrDefault(Sheet.SelectedRanges);
                    IXLAddress cell = selected != null ? selected.RangeAddress.FirstAddress : Sheet.Cell(1, 1).Address;
                    Sheet.SheetView.Freeze(cell.RowNumber - 1, cell.ColumnNumber - 1);
                }
                else
                {
                    Sheet.SheetView.SplitRow = 0;
                    Sheet.SheetView.SplitColumn = 0;
                }
            }
        }

        /// <summary>Top of the (fractional, zero-based) row in points.</summary>
        public double RowToPoints(double row)
        {
            double retVal = 0;
            int whole = (int)row;
            for (int r = 1; r <= whole; r++)
            {
                retVal += Sheet.Row(r).Height;
            }
            return retVal + (row - whole) * Sheet.Row(whole + 1).Height;
        }

        /// <summary>Left of the (fractional, zero-based) column in points.</summary>
        public double ColumnToPoints(double column)
        {
            double retVal = 0;
            int whole = (int)column;
            for (int c = 1; c <= whole; c++)
            {
                retVal += ColumnPoints(c);
            }
            return retVal + (column - whole) * ColumnPoints(whole + 1);
        }

        /// <summary>Width of the one-based column in points (character width of the default font).</summary>
        internal double ColumnPoints(int column)
        {
            return (Sheet.Column(column).Width * 7 + 5) * 0.75;
        }
    }
}
