// Stand-in for SpreadsheetGear (not served by any registry): Factory, which the callers use to create and open
// workbooks. The work is handed on to ClosedXML.
using System.IO;

namespace SpreadsheetGear
{
    /// <summary>Creates workbook sets and workbooks.</summary>
    public static class Factory
    {
        /// <summary>A new workbook with one worksheet, in a workbook set of its own.</summary>
        public static IWorkbook GetWorkbook()
        {
            return new CWorkbookSet().Workbooks.Add();
        }

        /// <summary>Opens the workbook file (OpenXML content) at the path.</summary>
        public static IWorkbook GetWorkbook(string filePath)
        {
            using (FileStream stream = File.OpenRead(filePath))
            {
                CWorkbook retVal = (CWorkbook)new CWorkbookSet().Workbooks.OpenFromStream(stream);
                retVal.FullName = Path.GetFullPath(filePath);
                return retVal;
            }
        }

        /// <summary>A new, empty workbook set.</summary>
        public static IWorkbookSet GetWorkbookSet()
        {
            return new CWorkbookSet();
        }
    }
}
