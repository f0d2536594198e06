using System;

namespace CalculationEngine
{
    /// <summary>
    /// One cell of a model reference: its worksheet, its 1-based row and column, and its value.
    /// </summary>
    [Serializable]
    public class CReferenceCell
    {
        public string Sheet { get; set; }

        public int Row { get; set; }

        public int Col { get; set; }

        public object Value { get; set; }

        public CReferenceCell(string sheet, int row, int col)
        {
            this.Sheet = sheet;
            this.Row = row;
            this.Col = col;
            this.Value = null;
        }
    }
}
