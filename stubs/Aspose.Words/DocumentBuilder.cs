// Stand-in for Aspose.Words (not served by any registry): DocumentBuilder. Every job reaching it has passed (or, in
// one case, caught the refusal of) License.SetLicense; it adds what the code writes to the document model and
// renders nothing.
using System.Drawing;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    /// <summary>Writes into a document at a cursor: the end of its body unless moved.</summary>
    public class DocumentBuilder
    {
        private Table m_table;
        private Row m_row;
        private Cell m_cell;

        public DocumentBuilder()
            : this(new Document())
        {
        }

        public DocumentBuilder(Document document)
        {
            Document = document;
            Font = new Font();
            ParagraphFormat = new ParagraphFormat();
            CurrentParagraph = document.FirstSection.Body.AppendChild(new Paragraph(document));
        }

        public Document Document { get; private set; }
        public Font Font { get; private set; }
        public ParagraphFormat ParagraphFormat { get; private set; }
        public Paragraph CurrentParagraph { get; private set; }

        public Section CurrentSection
        {
            get { return Document.FirstSection; }
        }

        public PageSetup PageSetup
        {
            get { return CurrentSection.PageSetup; }
        }

        public void Write(string text)
        {
            Run run = CurrentParagraph.AppendChild(new Run(Document, text));
            copyFont(run.Font);
        }

        public void Writeln(string text)
        {
            Write(text);
            InsertParagraph();
        }

        public Paragraph InsertParagraph()
        {
            Node parent = (Node)m_cell ?? CurrentSection.Body;
            CurrentParagraph = parent.AppendChild(new Paragraph(Document));
            return CurrentParagraph;
        }

        /// <summary>Page and section breaks start a new paragraph.</summary>
        public void InsertBreak(BreakType breakType)
        {
            InsertParagraph();
        }

        /// <summary>HTML is kept as the text of a run.</summary>
        public void InsertHtml(string html)
        {
            Write(html);
        }

        public void InsertHtml(string html, bool useBuilderFormatting)
        {
            Write(html);
        }

        public void InsertHyperlink(string displayText, string urlOrBookmark, bool isBookmark)
        {
            Write(displayText);
        }

        public Node InsertNode(Node node)
        {
            return CurrentParagraph.AppendChild(node);
        }

        public Shape InsertImage(string fileName)
        {
            return InsertImage(fileName, 0, 0);
        }

        public Shape InsertImage(string fileName, double width, double height)
        {
            Shape retVal = CurrentParagraph.AppendChild(new Shape(Document, ShapeType.Line) { Width = width, Height = height });
            retVal.ImageFileName = fileName;
            return retVal;
        }

        public Shape InsertImage(Image image, RelativeHorizontalPosition horzPos, double left, RelativeVerticalPosition vertPos, double top, double width, double height, WrapType wrapType)
        {
            return CurrentParagraph.AppendChild(new Shape(Document, ShapeType.Line)
            {
                Width = width,
                Height = height,
                RelativeHorizontalPosition = horzPos,
                RelativeVerticalPosition = vertPos
            });
        }

        public Table StartTable()
        {
            m_table = CurrentSection.Body.AppendChild(new Table(Document));
            return m_table;
        }

        public Cell InsertCell()
        {
            if (m_row == null)
            {
                m_row = m_table.AppendChild(new Row(Document));
            }
            m_cell = m_row.AppendChild(new Cell(Document));
            CurrentParagraph = m_cell.AppendChild(new Paragraph(Document));
            return m_cell;
        }

        public Row EndRow()
        {
            Row retVal = m_row;
            m_row = null;
            m_cell = null;
            return retVal;
        }

        public Table EndTable()
        {
            Table retVal = m_table;
            m_table = null;
            m_row = null;
            m_cell = null;
            InsertParagraph();
            return retVal;
        }

        /// <summary>Moves into the cell of the zero-based table, row and column of the body.</summary>
        public void MoveToCell(int tableIndex, int rowIndex, int columnIndex, int characterIndex)
        {
            Table table = (Table)Document.FirstSection.Body.GetChild(NodeType.Table, tableIndex, false);
            m_cell = table.Rows[rowIndex].Cells[columnIndex];
            CurrentParagraph = (Paragraph)m_cell.GetChild(NodeType.Paragraph, 0, false) ?? m_cell.AppendChild(new Paragraph(Document));
        }

        public void MoveToDocumentStart()
        {
            CurrentParagraph = (Paragraph)CurrentSection.Body.GetChild(NodeType.Paragraph, 0, false) ?? CurrentParagraph;
        }

        public void MoveToDocumentEnd()
        {
            m_cell = null;
            InsertParagraph();
        }

        /// <summary>Headers and footers are not modelled apart from the body.</summary>
        public void MoveToHeaderFooter(HeaderFooterType headerFooterType)
        {
        }

        /// <summary>The model holds no bookmarks, so no move is made.</summary>
        public bool MoveToBookmark(string bookmarkName)
        {
            return false;
        }

        /// <summary>The model holds no merge fields, so no move is made.</summary>
        public bool MoveToMergeField(string fieldName)
        {
            return false;
        }

        /// <summary>The model holds no merge fields, so no move is made.</summary>
        public bool MoveToMergeField(string fieldName, bool isAfter, bool isDeleteField)
        {
            return false;
        }

        private void copyFont(Font target)
        {
            target.Name = Font.Name;
            target.Size = Font.Size;
            target.Bold = Font.Bold;
            target.Italic = Font.Italic;
            target.Underline = Font.Underline;
            target.Color = Font.Color;
        }
    }
}
