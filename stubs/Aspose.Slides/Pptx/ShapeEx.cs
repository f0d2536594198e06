// Stand-in for Aspose.Slides (not served by any registry): the shapes of the pptx API, a model only. Positions and
// sizes are in points.
using System.Collections.Generic;
using System.Drawing;

namespace Aspose.Slides.Pptx
{
    /// <summary>A shape on a slide.</summary>
    public class ShapeEx
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public string AlternativeText { get; set; }
        public string Name { get; set; }
    }

    /// <summary>A shape of a preset geometry holding text.</summary>
    public class AutoShapeEx : ShapeEx
    {
        public AutoShapeEx()
        {
            TextFrame = new TextFrameEx();
            FillFormat = new FillFormatEx();
            LineFormat = new LineFormatEx();
            ShapeStyle = new ShapeStyleEx();
        }

        public ShapeTypeEx ShapeType { get; set; }
        public ShapeStyleEx ShapeStyle { get; private set; }
        public TextFrameEx TextFrame { get; private set; }
        public FillFormatEx FillFormat { get; private set; }
        public LineFormatEx LineFormat { get; private set; }
        public bool IsTextHolder { get; set; }
    }

    /// <summary>A picture in a frame.</summary>
    public class PictureFrameEx : ShapeEx
    {
        public PictureFrameEx()
        {
            LineFormat = new LineFormatEx();
            PictureFormat = new PictureFillFormatEx();
        }

        public LineFormatEx LineFormat { get; private set; }
        public PictureFillFormatEx PictureFormat { get; private set; }
    }

    public class PictureFillFormatEx
    {
        public PictureFillFormatEx()
        {
            Picture = new PictureEx();
        }

        public PictureEx Picture { get; private set; }
    }

    public class PictureEx
    {
        public ImageEx Image { get; set; }
    }

    /// <summary>The theme style references of a shape.</summary>
    public class ShapeStyleEx
    {
        public int FillStyleIndex { get; set; }
    }

    /// <summary>The shapes of a slide; the Add methods return the new shape's index.</summary>
    public class ShapeExCollection : List<ShapeEx>
    {
        public int AddAutoShape(ShapeTypeEx shapeType, float x, float y, float width, float height)
        {
            return add(new AutoShapeEx() { ShapeType = shapeType, X = x, Y = y, Width = width, Height = height });
        }

        public int AddPictureFrame(ShapeTypeEx shapeType, float x, float y, float width, float height, ImageEx image)
        {
            PictureFrameEx frame = new PictureFrameEx() { X = x, Y = y, Width = width, Height = height };
            frame.PictureFormat.Picture.Image = image;
            return add(frame);
        }

        /// <summary>A table with the given column widths and row heights.</summary>
        public int AddTable(float x, float y, double[] columnWidths, double[] rowHeights)
        {
            TableEx table = new TableEx() { X = x, Y = y };
            foreach (double w in columnWidths)
            {
                table.Columns.Add(new ColumnEx() { Width = w });
                table.Width += (float)w;
            }
            foreach (double h in rowHeights)
            {
                RowEx row = new RowEx() { Height = h };
                foreach (double w in columnWidths)
                {
                    row.Add(new CellEx() { Height = h });
                }
                table.Rows.Add(row);
                table.Height += (float)h;
            }
            return add(table);
        }

        private int add(ShapeEx shape)
        {
            Add(shape);
            return Count - 1;
        }
    }

    /// <summary>Fill of a shape or text.</summary>
    public class FillFormatEx
    {
        public FillFormatEx()
        {
            SolidFillColor = new ColorFormatEx();
        }

        public FillTypeEx FillType { get; set; }
        public ColorFormatEx SolidFillColor { get; private set; }
    }

    public class ColorFormatEx
    {
        public Color Color { get; set; }
    }

    /// <summary>Outline of a shape.</summary>
    public class LineFormatEx
    {
        public LineFormatEx()
        {
            FillFormat = new FillFormatEx();
        }

        public FillFormatEx FillFormat { get; private set; }
        public double Width { get; set; }
    }
}
