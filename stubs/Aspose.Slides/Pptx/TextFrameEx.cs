// Stand-in for Aspose.Slides (not served by any registry): the text of the pptx API, a model only.
using System.Collections.Generic;
using System.Linq;

namespace Aspose.Slides.Pptx
{
    /// <summary>The text of a shape or cell.</summary>
    public class TextFrameEx
    {
        public TextFrameEx()
        {
            Paragraphs = new ParagraphExCollection() { new ParagraphEx() };
        }

        public ParagraphExCollection Paragraphs { get; private set; }
        public bool WrapText { get; set; }
        public bool CenterText { get; set; }
        public TextAutofitTypeEx AutofitType { get; set; }
        public TextAnchorTypeEx AnchoringType { get; set; }
        public TextVerticalTypeEx TextVerticalType { get; set; }

        /// <summary>The paragraphs' text joined by line breaks; setting it leaves one paragraph.</summary>
        public string Text
        {
            get { return string.Join("\r", Paragraphs.Select(p => p.Text)); }
            set
            {
                Paragraphs.Clear();
                ParagraphEx paragraph = new ParagraphEx();
                paragraph.Portions.Add(new PortionEx(value));
                Paragraphs.Add(paragraph);
            }
        }
    }

    public class ParagraphExCollection : List<ParagraphEx>
    {
    }

    /// <summary>A paragraph of portions.</summary>
    public class ParagraphEx
    {
        public ParagraphEx()
        {
            Portions = new List<PortionEx>();
            ParagraphFormat = new ParagraphFormatEx();
        }

        public List<PortionEx> Portions { get; private set; }
        public ParagraphFormatEx ParagraphFormat { get; private set; }

        public string Text
        {
            get { return string.Concat(Portions.Select(p => p.Text)); }
        }
    }

    public class ParagraphFormatEx
    {
        public ParagraphFormatEx()
        {
            DefaultPortionFormat = new PortionFormatEx();
        }

        public PortionFormatEx DefaultPortionFormat { get; private set; }
        public TextAlignmentEx Alignment { get; set; }
    }

    /// <summary>A run of text with one format.</summary>
    public class PortionEx
    {
        public PortionEx()
            : this("")
        {
        }

        public PortionEx(string text)
        {
            Text = text;
            PortionFormat = new PortionFormatEx();
        }

        public PortionEx(PortionEx source)
            : this(source.Text)
        {
            PortionFormat = source.PortionFormat.Clone();
        }

        public string Text { get; set; }
        public PortionFormatEx PortionFormat { get; private set; }

        public NullableBool RawFontBold
        {
            get { return PortionFormat.FontBold; }
            set { PortionFormat.FontBold = value; }
        }

        public float RawEscapement
        {
            get { return PortionFormat.Escapement; }
            set { PortionFormat.Escapement = value; }
        }

        public FillFormatEx FillFormat
        {
            get { return PortionFormat.FillFormat; }
        }
    }

    public class PortionFormatEx
    {
        public PortionFormatEx()
        {
            FillFormat = new FillFormatEx();
        }

        public NullableBool FontBold { get; set; }
        public NullableBool FontItalic { get; set; }
        public float FontHeight { get; set; }
        public float Escapement { get; set; }
        public FillFormatEx FillFormat { get; private set; }

        internal PortionFormatEx Clone()
        {
            PortionFormatEx retVal = (PortionFormatEx)MemberwiseClone();
            retVal.FillFormat = new FillFormatEx() { FillType = FillFormat.FillType };
            retVal.FillFormat.SolidFillColor.Color = FillFormat.SolidFillColor.Color;
            return retVal;
        }
    }
}
