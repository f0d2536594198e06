using System;

namespace CalculationEngine
{
    /// <summary>
    /// A named block of cells of the model workbook (an input or a result), grouped in a section.
    /// </summary>
    [Serializable]
    public class CReference
    {
        public string Name { get; set; }

        /// <summary>The section the reference belongs to (restoring defaults works per section).</summary>
        public string Section { get; set; }

        public enReferenceType RefType { get; set; }

        public enCModelReferenceFormatType FormatType { get; set; }

        /// <summary>Decimal places to show; -1 = the format's default.</summary>
        public int Precision { get; set; }

        /// <summary>The cells from (rowStart, colStart) to (rowEnd, colEnd), row by row.</summary>
        public CReferenceCells Cells { get; set; }

        /// <summary>
        /// A reference to the cells of the sheet from (rowStart, colStart) to (rowEnd, colEnd), 1-based.
        /// </summary>
        public CReference(string name, string section, string sheet, int rowStart, int colStart, int rowEnd, int colEnd,
            enReferenceType refType, enCModelReferenceFormatType formatType = enCModelReferenceFormatType.General, int precision = -1)
        {
            this.Name = name;
            this.Section = section;
            this.RefType = refType;
            this.FormatType = formatType;
            this.Precision = precision;
            this.Cells = new CReferenceCells();
            for (int row = Math.Min(rowStart, rowEnd); row <= Math.Max(rowStart, rowEnd); row++)
            {
                for (int col = Math.Min(colStart, colEnd); col <= Math.Max(colStart, colEnd); col++)
                {
                    this.Cells.Add(new CReferenceCell(sheet, row, col));
                }
            }
        }
    }
}
