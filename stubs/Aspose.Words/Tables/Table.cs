// Stand-in for Aspose.Words (not served by any registry): Table, Row and Cell (Aspose.Words.Tables), a model only.
namespace Aspose.Words.Tables
{
    /// <summary>A table of rows.</summary>
    public class Table : Node
    {
        public Table(Document document)
        {
            AllowAutoFit = true;
        }

        public NodeCollection<Row> Rows
        {
            get { return new NodeCollection<Row>(this); }
        }

        public double TopPadding { get; set; }
        public double BottomPadding { get; set; }
        public double CellSpacing { get; set; }
        public bool AllowAutoFit { get; set; }
        public StyleIdentifier StyleIdentifier { get; set; }
        public TableStyleOptions StyleOptions { get; set; }
        public AutoFitBehavior? AutoFitBehavior { get; private set; }
        public bool HasBorders { get; private set; }

        public void AutoFit(AutoFitBehavior behavior)
        {
            AutoFitBehavior = behavior;
        }

        public void ClearBorders()
        {
            HasBorders = false;
        }

        internal override NodeType? Type
        {
            get { return NodeType.Table; }
        }
    }

    /// <summary>A table row of cells.</summary>
    public class Row : Node
    {
        public Row(Document document)
        {
        }

        public NodeCollection<Cell> Cells
        {
            get { return new NodeCollection<Cell>(this); }
        }

        /// <summary>A copy of the row (and, when deep, of its cells).</summary>
        public Node Clone(bool isCloneChildren)
        {
            Row retVal = new Row(null);
            if (isCloneChildren)
            {
                foreach (Cell cell in Cells)
                {
                    retVal.AppendChild(cell.Clone(true));
                }
            }
            return retVal;
        }

        internal override NodeType? Type
        {
            get { return NodeType.Row; }
        }
    }

    /// <summary>A table cell of paragraphs.</summary>
    public class Cell : Node
    {
        public Cell(Document document)
        {
            CellFormat = new CellFormat();
        }

        public CellFormat CellFormat { get; private set; }

        /// <summary>A copy of the cell's format (and, when deep, its content nodes).</summary>
        public Node Clone(bool isCloneChildren)
        {
            // isCloneChildren is ignored and the paragraphs are never copied, whereas Aspose.Words
            // copies the child nodes when it is true.
            Cell retVal = new Cell(null);
            retVal.CellFormat.VerticalAlignment = CellFormat.VerticalAlignment;
            retVal.CellFormat.Shading.BackgroundPatternColor = CellFormat.Shading.BackgroundPatternColor;
            return retVal;
        }

        /// <summary>Adds an empty paragraph when the cell holds none.</summary>
        public void EnsureMinimum()
        {
            if (GetChild(NodeType.Paragraph, 0, false) == null)
            {
                AppendChild(new Paragraph(null));
            }
        }

        internal override NodeType? Type
        {
            get { return NodeType.Cell; }
        }
    }

    public class CellFormat
    {
        public CellFormat()
        {
            Shading = new Shading();
        }

        public CellVerticalAlignment VerticalAlignment { get; set; }
        public Shading Shading { get; private set; }
    }

    public class Shading
    {
        public System.Drawing.Color BackgroundPatternColor { get; set; }
    }
}
