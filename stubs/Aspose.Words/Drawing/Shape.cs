// Stand-in for Aspose.Words (not served by any registry): Shape (Aspose.Words.Drawing), a model only.
namespace Aspose.Words.Drawing
{
    /// <summary>A drawing object: a line or an image.</summary>
    public class Shape : Node
    {
        public Shape(Document document, ShapeType shapeType)
        {
            ShapeType = shapeType;
        }

        public ShapeType ShapeType { get; private set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public string HRef { get; set; }
        public double StrokeWeight { get; set; }
        public System.Drawing.Color StrokeColor { get; set; }
        public RelativeHorizontalPosition RelativeHorizontalPosition { get; set; }
        public RelativeVerticalPosition RelativeVerticalPosition { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public string ImageFileName { get; internal set; }
    }
}
