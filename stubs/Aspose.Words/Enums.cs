// Stand-in for Aspose.Words (not served by any registry): the enumerations callers use.
namespace Aspose.Words
{
    public enum SaveFormat
    {
        Doc,
        Docx,
        Pdf
    }

    public enum ParagraphAlignment
    {
        /// <summary>
        /// Only Left and Center exist in this stub, unlike Aspose.Words, whose ParagraphAlignment
        /// also has Right and Justify, so code using those cannot compile here.
        /// </summary>
        Left,
        Center
    }

    public enum BreakType
    {
        PageBreak,
        SectionBreakNewPage
    }

    public enum Underline
    {
        None,
        Single
    }

    public enum StyleIdentifier
    {
        Normal,
        Title,
        Subtitle,
        Heading1,
        Heading2,
        Heading3,
        NoSpacing,
        TableList1
    }

    public enum HeaderFooterType
    {
        HeaderPrimary
    }

    public enum NodeType
    {
        Section,
        Paragraph,
        Table,
        Row,
        Cell
    }
}

namespace Aspose.Words.Tables
{
    public enum CellVerticalAlignment
    {
        Top,
        Center
    }

    public enum AutoFitBehavior
    {
        AutoFitToContents
    }

    [System.Flags]
    public enum TableStyleOptions
    {
        None = 0,
        FirstColumn = 1,
        RowBands = 2
    }
}

namespace Aspose.Words.Drawing
{
    public enum ShapeType
    {
        Line
    }

    public enum HorizontalAlignment
    {
        Center
    }

    public enum RelativeHorizontalPosition
    {
        Page,
        Column
    }

    public enum RelativeVerticalPosition
    {
        Paragraph
    }

    public enum WrapType
    {
        Inline
    }
}

namespace Aspose.Words.Saving
{
    public enum PdfFontEmbeddingMode
    {
        EmbedNonstandard
    }
}
