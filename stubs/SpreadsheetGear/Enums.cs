// Stand-in for SpreadsheetGear (not served by any registry): the enumerations the callers use.
namespace SpreadsheetGear
{
    /// <summary>When formulas are recalculated; the stand-in always reads current values.</summary>
    public enum Calculation
    {
        Automatic,
        Manual
    }

    /// <summary>File formats the callers save in; both are written as OpenXML (xlsx) content.</summary>
    public enum FileFormat
    {
        XLS97,
        OpenXMLWorkbook
    }

    /// <summary>Horizontal cell alignment.</summary>
    public enum HAlign
    {
        General,
        Left,
        Center,
        Right
    }

    /// <summary>Vertical cell alignment.</summary>
    public enum VAlign
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>Border line weight.</summary>
    public enum BorderWeight
    {
        Hairline,
        Thin,
        Medium,
        Thick
    }

    /// <summary>Border line style (the spelling is the one callers use).</summary>
    public enum LineStyle
    {
        None,
        Continous
    }

    /// <summary>Font underline style.</summary>
    public enum UnderlineStyle
    {
        None,
        Single
    }
}
