// Stand-in for Aspose.Slides (not served by any registry): the shapes of the old (ppt) API, a model only.
using System.Collections.Generic;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace Aspose.Slides
{
    /// <summary>A shape on a slide; positions and sizes in master units.</summary>
    public class Shape
    {
        public Shape()
        {
            FillFormat = new FillFormat();
            LineFormat = new LineFormat();
        }

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string AlternativeText { get; set; }
        public bool IsTextHolder { get; set; }
        public TextFrame TextFrame { get; private set; }
        public FillFormat FillFormat { get; private set; }
        public LineFormat LineFormat { get; private set; }
        public Link Link { get; private set; }

        public System.Drawing.Rectangle ShapeRectangle
        {
            get { return new System.Drawing.Rectangle(X, Y, Width, Height); }
        }

        public TextFrame AddTextFrame(string text)
        {
            TextFrame = new TextFrame() { Text = text };
            return TextFrame;
        }

        /// <summary>Stacking order is not modelled: nothing is rendered.</summary>
        public void ZOrder(ZOrderCmd command)
        {
        }

        public Link AddLink()
        {
            Link = new Link();
            return Link;
        }
    }

    public class Rectangle : Shape
    {
        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public class Line : Shape
    {
    }

    public class PictureFrame : Shape
    {
        public int PictureId { get; set; }
    }

    public class GroupShape : Shape
    {
        public GroupShape()
        {
            Shapes = new Shapes();
        }

        public Shapes Shapes { get; private set; }
    }

    /// <summary>The shapes of a slide.</summary>
    public class Shapes : ShapeCollection
    {
    }

    public class ShapeCollection : List<Shape>
    {
        /// <summary>A table of the given grid spread evenly over the rectangle, with borders.</summary>
        public Table AddTable(int x, int y, int width, int height, int columns, int rows, double borderWidth, Color borderColor)
        {
            Table retVal = add(new Table(columns, rows) { X = x, Y = y, Width = width, Height = height });
            for (int c = 0; c < columns; c++)
            {
                retVal.SetColumnWidth(c, width / columns);
            }
            for (int r = 0; r < rows; r++)
            {
                retVal.SetRowHeight(r, height / rows);
            }
            retVal.SetBorders(borderWidth, borderColor);
            return retVal;
        }

        public Rectangle AddRectangle(int x, int y, int width, int height)
        {
            return add(new Rectangle(x, y, width, height));
        }

        public Line AddLine(Point start, Point end)
        {
            return add(new Line() { X = start.X, Y = start.Y, Width = end.X - start.X, Height = end.Y - start.Y });
        }

        public PictureFrame AddPictureFrame(int pictureId, int x, int y, int width, int height)
        {
            return add(new PictureFrame() { PictureId = pictureId, X = x, Y = y, Width = width, Height = height });
        }

        private T add<T>(T shape) where T : Shape
        {
            Add(shape);
            return shape;
        }
    }

    /// <summary>Fill of a shape.</summary>
    public class FillFormat
    {
        public FillType Type { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public GradientColorType GradientColorType { get; set; }
        public System.Drawing.Drawing2D.ColorBlend GradientStops { get; set; }
    }

    /// <summary>Outline of a shape.</summary>
    public class LineFormat
    {
        public bool ShowLines { get; set; }
        public Color ForeColor { get; set; }
        public LineStyle Style { get; set; }
        public double Width { get; set; }
        public LineDashStyle DashStyle { get; set; }
    }

    /// <summary>A hyperlink of a shape or text.</summary>
    public class Link
    {
        public int Begin { get; set; }
        public int End { get; set; }
        public string ExternalHyperlink { get; private set; }

        public void SetExternalHyperlink(string url)
        {
            ExternalHyperlink = url;
        }
    }

    public class LinkCollection : List<Link>
    {
        public Link AddLink()
        {
            Link retVal = new Link();
            Add(retVal);
            return retVal;
        }
    }
}
