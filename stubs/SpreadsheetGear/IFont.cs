// Stand-in for SpreadsheetGear (not served by any registry): IFont, IInterior and IBorders of a range, over
// ClosedXML styles. Getters read the first cell, setters format the whole range.
using ClosedXML.Excel;
using SpreadsheetGear.Drawing;

namespace SpreadsheetGear
{
    /// <summary>The font of a range.</summary>
    public interface IFont
    {
        Color Color { get; set; }
        bool Bold { get; set; }
        bool Italic { get; set; }
        UnderlineStyle Underline { get; set; }
        double Size { get; set; }
        bool SizeDefined { get; }
    }

    /// <summary>The fill of a range.</summary>
    public interface IInterior
    {
        Color Color { get; set; }
    }

    /// <summary>All borders of a range, outside and inside.</summary>
    public interface IBorders
    {
        Color Color { get; set; }
        BorderWeight Weight { get; set; }
        LineStyle LineStyle { get; set; }
    }

    internal class CFont : IFont
    {
        private readonly CRange m_range;

        internal CFont(CRange range)
        {
            m_range = range;
        }

        public Color Color
        {
            get { return m_range.FirstCellStyle.Font.FontColor.Color; }
            set { m_range.XLStyle.Font.FontColor = XLColor.FromColor(value); }
        }

        public bool Bold
        {
            get { return m_range.FirstCellStyle.Font.Bold; }
            set { m_range.XLStyle.Font.Bold = value; }
        }

        public bool Italic
        {
            get { return m_range.FirstCellStyle.Font.Italic; }
            set { m_range.XLStyle.Font.Italic = value; }
        }

        public UnderlineStyle Underline
        {
            // Any underline other than None is written and read back as single, so the double and
            // accounting underlines that SpreadsheetGear offers collapse to single here.
            get { return m_range.FirstCellStyle.Font.Underline == XLFontUnderlineValues.None ? UnderlineStyle.None : UnderlineStyle.Single; }
            set { m_range.XLStyle.Font.Underline = value == UnderlineStyle.None ? XLFontUnderlineValues.None : XLFontUnderlineValues.Single; }
        }

        public double Size
        {
            get { return m_range.FirstCellStyle.Font.FontSize; }
            set { m_range.XLStyle.Font.FontSize = value; }
        }

        /// <summary>Whether the range has one font size (always so for the first cell read here).</summary>
        public bool SizeDefined
        {
            // This is fixed at true here, whereas SpreadsheetGear reports false when the cells of
            // the range have different font sizes.
            get { return true; }
        }
    }

    internal class CInterior : IInterior
    {
        private readonly CRange m_range;

        internal CInterior(CRange range)
        {
            m_range = range;
        }

        public Color Color
        {
            get { return m_range.FirstCellStyle.Fill.BackgroundColor.Color; }
            set { m_range.XLStyle.Fill.BackgroundColor = XLColor.FromColor(value); }
        }
    }

    internal class CBorders : IBorders
    {
        private readonly CRange m_range;

        internal CBorders(CRange range)
        {
            m_range = range;
        }

        public Color Color
        {
            get { return m_range.FirstCellStyle.Border.TopBorderColor.Color; }
            set
            {
                IXLBorder border = m_range.XLStyle.Border;
                border.OutsideBorderColor = XLColor.FromColor(value);
                border.InsideBorderColor = XLColor.FromColor(value);
            }
        }

        public BorderWeight Weight
        {
            get
            {
                switch (m_range.FirstCellStyle.Border.TopBorder)
                {
                    case XLBorderStyleValues.Hair:
                        return BorderWeight.Hairline;
                    case XLBorderStyleValues.Medium:
                        return BorderWeight.Medium;
                    case XLBorderStyleValues.Thick:
                        return BorderWeight.Thick;
                    default:
                        return BorderWeight.Thin;
                }
            }
            set
            {
                XLBorderStyleValues style = value == BorderWeight.Hairline ? XLBorderStyleValues.Hair
                    : value == BorderWeight.Medium ? XLBorderStyleValues.Medium
                    : value == BorderWeight.Thick ? XLBorderStyleValues.Thick : XLBorderStyleValues.Thin;
                setStyle(style);
            }
        }

        /// <summary>Continous draws the borders (thin unless a weight is set), None removes them.</summary>
        public LineStyle LineStyle
        {
            // A dashed or dotted border reads as Continous here, and as Thin through Weight,
            // whereas SpreadsheetGear reports its own dash or dot style.
            get { return m_range.FirstCellStyle.Border.TopBorder == XLBorderStyleValues.None ? LineStyle.None : LineStyle.Continous; }
            set
            {
                if (value == LineStyle.None)
                {
                    setStyle(XLBorderStyleValues.None);
                }
                else if (LineStyle == LineStyle.None)
                {
                    setStyle(XLBorderStyleValues.Thin);
                }
            }
        }

        private void setStyle(XLBorderStyleValues style)
        {
            IXLBorder border = m_range.XLStyle.Border;
            border.OutsideBorder = style;
            border.InsideBorder = style;
        }
    }
}
