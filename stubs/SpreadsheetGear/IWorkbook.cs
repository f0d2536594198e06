// Stand-in for SpreadsheetGear (not served by any registry): IWorkbook, IWorksheets and ISheets over ClosedXML.
using System.Collections;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace SpreadsheetGear
{
    /// <summary>A workbook.</summary>
    public interface IWorkbook
    {
        IWorkbookSet WorkbookSet { get; }
        IWorksheets Worksheets { get; }
        ISheets Sheets { get; }
        IWorksheet ActiveWorksheet { get; }
        string FullName { get; }
        void Unprotect();
        void SaveAs(string filename, FileFormat fileFormat);
        void SaveToStream(Stream stream, FileFormat fileFormat);
        void Close();
    }

    /// <summary>The worksheets of a workbook, by zero-based index or by name (null when there is none).</summary>
    public interface IWorksheets : IEnumerable
    {
        int Count { get; }
        IWorksheet this[int index] { get; }
        IWorksheet this[string name] { get; }
        IWorksheet Add();
    }

    /// <summary>The sheets of a workbook.</summary>
    public interface ISheets : IEnumerable
    {
        int Count { get; }
        ISheet this[int index] { get; }
    }

    internal class CWorkbook : IWorkbook, IWorksheets, ISheets
    {
        private readonly CWorkbookSet m_set;

        internal CWorkbook(CWorkbookSet set, XLWorkbook book)
        {
            m_set = set;
            Book = book;
            FullName = "";
        }

        internal XLWorkbook Book { get; private set; }

        public IWorkbookSet WorkbookSet
        {
            get { return m_set; }
        }

        public IWorksheets Worksheets
        {
            get { return this; }
        }

        public ISheets Sheets
        {
            get { return this; }
        }

        public string FullName { get; internal set; }

        /// <summary>The worksheet whose tab is active (the first one when none is marked).</summary>
        public IWorksheet ActiveWorksheet
        {
            get
            {
                IXLWorksheet ws = Book.Worksheets.FirstOrDefault(w => w.TabActive) ?? Book.Worksheets.FirstOrDefault();
                return ws == null ? null : new CWorksheet(this, ws);
            }
        }

        public int Count
        {
            get { return Book.Worksheets.Count; }
        }

        public IWorksheet this[int index]
        {
            get { return new CWorksheet(this, Book.Worksheet(index + 1)); }
        }

        ISheet ISheets.this[int index]
        {
            get { return this[index]; }
        }

        public IWorksheet this[string name]
        {
            get
            {
                IXLWorksheet ws;
                return Book.TryGetWorksheet(name, out ws) ? new CWorksheet(this, ws) : null;
            }
        }

        /// <summary>Adds a worksheet after the last one, named SheetN.</summary>
        public IWorksheet Add()
        {
            int n = Book.Worksheets.Count + 1;
            IXLWorksheet ws;
            while (Book.TryGetWorksheet("Sheet" + n, out ws))
            {
                n++;
            }
            return new CWorksheet(this, Book.AddWorksheet("Sheet" + n));
        }

        public IEnumerator GetEnumerator()
        {
            return Book.Worksheets.Select(ws => (IWorksheet)new CWorksheet(this, ws)).ToList().GetEnumerator();
        }

        public void Unprotect()
        {
            if (Book.IsProtected)
            {
                Book.Unprotect();
            }
        }

        /// <summary>Saves as OpenXML (xlsx) content whatever the file name or format asked.</summary>
        public void SaveAs(string filename, FileFormat fileFormat)
        {
            using (FileStream stream = File.Create(filename))
            {
                SaveToStream(stream, fileFormat);
            }
            FullName = Path.GetFullPath(filename);
        }

        /// <summary>
        /// The format argument is ignored and the content is always ClosedXML's OpenXML, whereas
        /// SpreadsheetGear writes the format asked for, such as xls or csv.
        /// </summary>
        public void SaveToStream(Stream stream, FileFormat fileFormat)
        {
            if (stream.CanSeek)
            {
                Book.SaveAs(stream);
            }
            else
            {
                // ClosedXML needs a seekable stream (an HTTP response is not)
                using (MemoryStream buffer = new MemoryStream())
                {
                    Book.SaveAs(buffer);
                    buffer.WriteTo(stream);
                }
            }
        }

        public void Close()
        {
            m_set.Remove(this);
            Book.Dispose();
        }
    }
}
