// Stand-in for Aspose.Slides (not served by any registry): the enumerations of the old (ppt) API that callers use.
namespace Aspose.Slides
{
    public enum FillType
    {
        NoFill,
        Solid,
        Gradient
    }

    public enum LineStyle
    {
        Single
    }

    public enum LineDashStyle
    {
        Solid
    }

    public enum TextAlignment
    {
        Left,
        Center
    }

    public enum AnchorText
    {
        Top,
        MiddleCentered
    }

    public enum BulletType
    {
        None,
        Symbol,
        Numbered
    }

    public enum ZOrderCmd
    {
        BringForward,
        SendBackward
    }

    public enum GradientColorType
    {
        TwoColor,
        Preset
    }
}

namespace Aspose.Slides.Export
{
    /// <summary>Formats a presentation is saved in.</summary>
    public enum SaveFormat
    {
        Ppt,
        Pptx,
        Pdf
    }
}
