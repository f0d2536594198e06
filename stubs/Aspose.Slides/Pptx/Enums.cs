// Stand-in for Aspose.Slides (not served by any registry): the enumerations of the pptx API (Aspose.Slides.Pptx).
namespace Aspose.Slides.Pptx
{
    public enum ShapeTypeEx
    {
        Rectangle,
        Ellipse,
        Line
    }

    public enum FillTypeEx
    {
        NotDefined,
        NoFill,
        Solid
    }

    public enum TextAlignmentEx
    {
        Left,
        Right
    }

    public enum TextAnchorTypeEx
    {
        Top
    }

    public enum TextAutofitTypeEx
    {
        None,
        Shape
    }

    public enum TextVerticalTypeEx
    {
        Horizontal
    }

    public enum NullableBool
    {
        NotDefined,
        False,
        True
    }

    public enum TableStylePresetEx
    {
        None,
        MediumStyle2Accent4
    }
}
