// Stand-in for SpreadsheetGear (not served by any registry): IWorkbookSet and IWorkbooks over ClosedXML.
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;

namespace SpreadsheetGear
{
    /// <summary>A set of workbooks that calculate together.</summary>
    public interface IWorkbookSet
    {
        IWorkbooks Workbooks { get; }
        Calculation Calculation { get; set; }
        void CalculateFull();
    }

    /// <summary>The workbooks of a set.</summary>
    public interface IWorkbooks
    {
        IWorkbook Add();
        IWorkbook OpenFromStream(Stream stream);
    }

    internal class CWorkbookSet : IWorkbookSet, IWorkbooks
    {
        private readonly List<CWorkbook> m_workbooks = new List<CWorkbook>();

        public IWorkbooks Workbooks
        {
            get { return this; }
        }

        public Calculation Calculation { get; set; }

        /// <summary>Recalculates every formula of every workbook in the set.</summary>
        public void CalculateFull()
        {
            foreach (CWorkbook wb in m_workbooks)
            {
                wb.Book.RecalculateAllFormulas();
            }
        }

        public IWorkbook Add()
        {
            XLWorkbook book = new XLWorkbook();
            book.AddWorksheet("Sheet1");
            return register(book);
        }

        /// <summary>Reads the workbook from a copy of the stream (ClosedXML keeps the stream it read from).</summary>
        public IWorkbook OpenFromStream(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            return register(new XLWorkbook(copy));
        }

        internal void Remove(CWorkbook wb)
        {
            m_workbooks.Remove(wb);
        }

        private IWorkbook register(XLWorkbook book)
        {
            CWorkbook retVal = new CWorkbook(this, book);
            m_workbooks.Add(retVal);
            return retVal;
        }
    }
}
