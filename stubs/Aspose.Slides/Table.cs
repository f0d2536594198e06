// Stand-in for Aspose.Slides (not served by any registry): Table and Cell of the old (ppt) API, a model only.
using System.Collections.Generic;
using System.Drawing;

namespace Aspose.Slides
{
    /// <summary>A table: a grid of cells with column widths and row heights.</summary>
    public class Table : Shape
    {
        private readonly List<List<Cell>> m_rows = new List<List<Cell>>();
        private readonly List<int> m_columnWidths = new List<int>();
        private readonly List<int> m_rowHeights = new List<int>();

        public Table(int columns, int rows)
        {
            for (int c = 0; c < columns; c++)
            {
                AddColumn();
            }
            for (int r = 0; r < rows; r++)
            {
                AddRow();
            }
        }

        public Slide ParentSlide { get; internal set; }

        public int ColumnsNumber
        {
            get { return m_columnWidths.Count; }
        }

        public int RowsNumber
        {
            get { return m_rows.Count; }
        }

        public Cell GetCell(int column, int row)
        {
            return m_rows[row][column];
        }

        public void AddRow()
        {
            List<Cell> row = new List<Cell>();
            for (int c = 0; c < ColumnsNumber; c++)
            {
                row.Add(new Cell());
            }
            m_rows.Add(row);
            m_rowHeights.Add(m_rowHeights.Count > 0 ? m_rowHeights[m_rowHeights.Count - 1] : 0);
        }

        public void AddColumn()
        {
            foreach (List<Cell> row in m_rows)
            {
                row.Add(new Cell());
            }
            m_columnWidths.Add(m_columnWidths.Count > 0 ? m_columnWidths[m_columnWidths.Count - 1] : 0);
        }

        public void DeleteRow(int row)
        {
            m_rows.RemoveAt(row);
            m_rowHeights.RemoveAt(row);
        }

        public void DeleteColumn(int column)
        {
            foreach (List<Cell> row in m_rows)
            {
                row.RemoveAt(column);
            }
            m_columnWidths.RemoveAt(column);
        }

        public int GetRowHeight(int row)
        {
            return m_rowHeights[row];
        }

        public void SetRowHeight(int row, int height)
        {
            m_rowHeights[row] = height;
        }

        public int GetColumnWidth(int column)
        {
            return m_columnWidths[column];
        }

        public void SetColumnWidth(int column, int width)
        {
            m_columnWidths[column] = width;
        }

        /// <summary>Sets the border width and colour of every cell.</summary>
        public void SetBorders(double width, Color color)
        {
            foreach (List<Cell> row in m_rows)
            {
                foreach (Cell cell in row)
                {
                    cell.BorderWidth = width;
                    cell.BorderColor = color;
                }
            }
        }

        public void MergeCells(Cell cell1, Cell cell2)
        {
            MergeCells(cell1, cell2, false);
        }

        /// <summary>Records the merge of the block between the two cells.</summary>
        public void MergeCells(Cell cell1, Cell cell2, bool allowSplitting)
        {
            // Only cell1's MergedTo is set here, and the grid, cell2 and the text are left
            // unchanged, unlike Aspose.Slides, where the block between the two cells becomes one
            // merged cell.
            cell1.MergedTo = cell2;
        }
    }

    /// <summary>A table cell.</summary>
    public class Cell
    {
        public Cell()
        {
            TextFrame = new TextFrame();
            FillFormat = new FillFormat();
        }

        public TextFrame TextFrame { get; private set; }
        public FillFormat FillFormat { get; private set; }
        public double BorderWidth { get; set; }
        public Color BorderColor { get; set; }
        public Cell MergedTo { get; set; }
    }
}
