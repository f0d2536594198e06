// Stand-in for Aspose.Slides (not served by any registry): TextFrame, Paragraph and Portion of the old (ppt) API, a
// model only.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Aspose.Slides
{
    /// <summary>The text of a shape or cell: paragraphs of portions.</summary>
    public class TextFrame
    {
        public TextFrame()
        {
            Paragraphs = new List<Paragraph>() { new Paragraph() };
            LineFormat = new LineFormat();
            FillFormat = new FillFormat();
            Links = new LinkCollection();
        }

        public List<Paragraph> Paragraphs { get; private set; }
        public LineFormat LineFormat { get; private set; }
        public FillFormat FillFormat { get; private set; }
        public LinkCollection Links { get; private set; }
        public bool WrapText { get; set; }
        public bool FitShapeToText { get; set; }
        public AnchorText AnchorText { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int MarginLeft { get; set; }
        public int MarginRight { get; set; }
        public int MarginTop { get; set; }

        public System.Drawing.Rectangle ShapeRectangle
        {
            get { return new System.Drawing.Rectangle(0, Y, Width, Height); }
        }

        /// <summary>The paragraphs' text joined by line breaks; setting it leaves one paragraph.</summary>
        public string Text
        {
            get { return string.Join("\r", Paragraphs.Select(p => p.Text)); }
            set
            {
                Paragraphs.Clear();
                Paragraphs.Add(new Paragraph() { Text = value });
            }
        }

        /// <summary>Font fitting is a rendering matter, which the stand-in does not do.</summary>
        public void FitTextToShape()
        {
        }
    }

    /// <summary>A paragraph: portions of text with one alignment and bullet.</summary>
    public class Paragraph
    {
        public Paragraph()
        {
            Portions = new List<Portion>() { new Portion() };
        }

        /// <summary>A copy of the paragraph, its portions included.</summary>
        public Paragraph(Paragraph source)
        {
            Portions = source.Portions.Select(p => new Portion(p)).ToList();
            Alignment = source.Alignment;
            HasBullet = source.HasBullet;
            BulletType = source.BulletType;
        }

        public List<Portion> Portions { get; private set; }
        public TextAlignment Alignment { get; set; }
        public bool HasBullet { get; set; }
        public BulletType BulletType { get; set; }

        /// <summary>The portions' text; setting it leaves one portion formatted as the first.</summary>
        public string Text
        {
            get { return string.Concat(Portions.Select(p => p.Text)); }
            set
            {
                Portion first = Portions.Count > 0 ? new Portion(Portions[0]) : new Portion();
                first.Text = value;
                Portions.Clear();
                Portions.Add(first);
            }
        }
    }

    /// <summary>A run of text with one format.</summary>
    public class Portion
    {
        public Portion()
        {
            Text = "";
        }

        public Portion(string text)
        {
            Text = text;
        }

        public Portion(Portion source)
        {
            Text = source.Text;
            FontBold = source.FontBold;
            FontItalic = source.FontItalic;
            FontColor = source.FontColor;
            FontHeight = source.FontHeight;
            Escapement = source.Escapement;
        }

        public string Text { get; set; }
        public bool FontBold { get; set; }
        public bool FontItalic { get; set; }
        public Color FontColor { get; set; }
        public short FontHeight { get; set; }
        public short Escapement { get; set; }
    }
}
