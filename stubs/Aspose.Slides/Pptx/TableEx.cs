// Stand-in for Aspose.Slides (not served by any registry): TableEx, RowEx and CellEx of the pptx API, a model only.
using System.Collections.Generic;
using System.Linq;

namespace Aspose.Slides.Pptx
{
    /// <summary>A table of rows of cells.</summary>
    public class TableEx : ShapeEx
    {
        public TableEx()
        {
            Rows = new RowExCollection();
            Columns = new ColumnExCollection(this);
        }

        public RowExCollection Rows { get; private set; }
        public ColumnExCollection Columns { get; private set; }
        public TableStylePresetEx StylePreset { get; set; }

        /// <summary>The cell at the zero-based column and row.</summary>
        public CellEx this[int columnIndex, int rowIndex]
        {
            get { return Rows[rowIndex][columnIndex]; }
        }

        /// <summary>Records the merge of the block between the two cells.</summary>
        public void MergeCells(CellEx cell1, CellEx cell2, bool allowSplitting)
        {
            cell1.MergedTo = cell2;
        }
    }

    public class ColumnEx
    {
        public double Width { get; set; }
    }

    /// <summary>The columns of a table.</summary>
    public class ColumnExCollection : List<ColumnEx>
    {
        private readonly TableEx m_table;

        public ColumnExCollection(TableEx table)
        {
            m_table = table;
        }

        /// <summary>Removes the column at the index and its cell in every row (columns attached by merged cells are not modelled).</summary>
        public void RemoveAt(int index, bool withAttachedColumns)
        {
            RemoveAt(index);
            foreach (RowEx row in m_table.Rows.Where(r => index < r.Count))
            {
                row.RemoveAt(index);
            }
        }
    }

    /// <summary>A table row: its cells.</summary>
    public class RowEx : CellExCollection
    {
        public double Height { get; set; }

        public CellExCollection Cells
        {
            get { return this; }
        }

        internal RowEx Clone()
        {
            RowEx retVal = new RowEx() { Height = Height };
            retVal.AddRange(this.Select(c => c.Clone()));
            return retVal;
        }
    }

    public class CellExCollection : List<CellEx>
    {
    }

    public class RowExCollection : List<RowEx>
    {
        public RowEx AddClone(RowEx templ, bool withAttachedRows)
        {
            RowEx retVal = templ.Clone();
            Add(retVal);
            return retVal;
        }

        public RowEx InsertClone(int index, RowEx templ, bool withAttachedRows)
        {
            RowEx retVal = templ.Clone();
            Insert(index, retVal);
            return retVal;
        }

        /// <summary>Removes the row at the index (rows attached by merged cells are not modelled).</summary>
        public void RemoveAt(int index, bool withAttachedRows)
        {
            RemoveAt(index);
        }
    }

    /// <summary>A table cell.</summary>
    public class CellEx
    {
        public CellEx()
        {
            TextFrame = new TextFrameEx();
            FillFormat = new FillFormatEx();
        }

        public TextFrameEx TextFrame { get; private set; }
        public FillFormatEx FillFormat { get; private set; }
        public CellEx MergedTo { get; set; }
        public double MarginTop { get; set; }

        /// <summary>Height of the cell's row.</summary>
        public double Height { get; internal set; }

        internal CellEx Clone()
        {
            CellEx retVal = new CellEx() { Height = Height };
            retVal.FillFormat.FillType = FillFormat.FillType;
            retVal.FillFormat.SolidFillColor.Color = FillFormat.SolidFillColor.Color;
            retVal.TextFrame.Text = TextFrame.Text;
            return retVal;
        }
    }
}
