// Stand-in for Aspose.Words (not served by any registry): Document and its parts. Jobs that build documents pass
// License.SetLicense first, which refuses; the one that goes on past a refused licence (a PDF of an HTML fragment)
// asks for PDF, which this stand-in cannot render. So it keeps what the code sets and renders nothing.
using System.IO;
using Aspose.Words.Saving;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    /// <summary>A document: sections of paragraphs and tables.</summary>
    public class Document : Node
    {
        public Document()
        {
            FontInfos = new FontInfoCollection();
            MailMerge = new MailMerge();
            AppendChild(new Section(this));
        }

        /// <summary>Opening an existing file: the file must exist; its content is not read.</summary>
        public Document(string fileName)
            : this()
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("The document file was not found.", fileName);
            }
        }

        public FontInfoCollection FontInfos { get; private set; }
        public MailMerge MailMerge { get; private set; }

        public Section FirstSection
        {
            get { return GetChild(NodeType.Section, 0, false) as Section; }
        }

        public SaveOutputParameters Save(string fileName, SaveOptions saveOptions)
        {
            throw CStandIn.NotSupported("Saving a document");
        }

        public SaveOutputParameters Save(Stream stream, SaveOptions saveOptions)
        {
            throw CStandIn.NotSupported("Saving a document");
        }
    }

    /// <summary>A section: page setup and body.</summary>
    public class Section : Node
    {
        internal Section(Document document)
        {
            PageSetup = new PageSetup();
            Body = AppendChild(new Body());
        }

        public PageSetup PageSetup { get; private set; }
        public Body Body { get; private set; }

        internal override NodeType? Type
        {
            get { return NodeType.Section; }
        }
    }

    /// <summary>The main text of a section.</summary>
    public class Body : Node
    {
        public NodeCollection<Table> Tables
        {
            get { return new NodeCollection<Table>(this); }
        }
    }

    public class PageSetup
    {
        public PageSetup()
        {
            PageWidth = 612;
            PageHeight = 792;
            LeftMargin = 72;
            RightMargin = 72;
        }

        public double PageWidth { get; set; }
        public double PageHeight { get; set; }
        public double LeftMargin { get; set; }
        public double RightMargin { get; set; }
    }

    public class FontInfoCollection
    {
        public bool EmbedTrueTypeFonts { get; set; }
        public bool EmbedSystemFonts { get; set; }
    }

    /// <summary>Mail merge of the document's merge fields (the model holds none).</summary>
    public class MailMerge
    {
        public string[] GetFieldNames()
        {
            return new string[0];
        }

        public void Execute(string[] fieldNames, object[] values)
        {
        }
    }

    /// <summary>A paragraph: runs and comments with one format.</summary>
    public class Paragraph : Node
    {
        public Paragraph(Document document)
        {
            ParagraphFormat = new ParagraphFormat();
        }

        public ParagraphFormat ParagraphFormat { get; private set; }

        internal override NodeType? Type
        {
            get { return NodeType.Paragraph; }
        }

        public NodeCollection<Run> Runs
        {
            get { return new NodeCollection<Run>(this); }
        }
    }

    public class ParagraphFormat
    {
        public ParagraphFormat()
        {
            Style = new Style();
        }

        public void ClearFormatting()
        {
            Alignment = ParagraphAlignment.Left;
            StyleIdentifier = StyleIdentifier.Normal;
            Style = new Style();
            SpaceBefore = 0;
            SpaceAfter = 0;
            SpaceBeforeAuto = false;
            SpaceAfterAuto = false;
        }

        public ParagraphAlignment Alignment { get; set; }
        public StyleIdentifier StyleIdentifier { get; set; }
        public Style Style { get; set; }
        public double SpaceBefore { get; set; }
        public double SpaceAfter { get; set; }
        public bool SpaceBeforeAuto { get; set; }
        public bool SpaceAfterAuto { get; set; }
    }

    /// <summary>A paragraph style.</summary>
    public class Style
    {
        public Style()
        {
            Font = new Font();
        }

        public Font Font { get; private set; }
    }

    /// <summary>A run of text with one font.</summary>
    public class Run : Node
    {
        public Run(Document document, string text)
        {
            Text = text;
            Font = new Font();
        }

        public string Text { get; set; }
        public Font Font { get; private set; }
    }

    public class Font
    {
        public string Name { get; set; }
        public double Size { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public Underline Underline { get; set; }
        public System.Drawing.Color Color { get; set; }

        public void ClearFormatting()
        {
            Name = null;
            Size = 0;
            Bold = false;
            Italic = false;
            Underline = Underline.None;
            Color = System.Drawing.Color.Empty;
        }
    }

    /// <summary>A comment anchored in a paragraph.</summary>
    public class Comment : Node
    {
        public Comment(Document document)
        {
        }

        public string Initial { get; set; }

        public Paragraph FirstParagraph
        {
            get { return GetChild(NodeType.Paragraph, 0, false) as Paragraph; }
        }

        public NodeCollection<Paragraph> Paragraphs
        {
            get { return new NodeCollection<Paragraph>(this); }
        }
    }

    /// <summary>Unit conversions.</summary>
    public static class ConvertUtil
    {
        /// <summary>Pixels at 96 dpi to points.</summary>
        public static double PixelToPoint(double pixels)
        {
            return pixels * 72d / 96d;
        }
    }
}
