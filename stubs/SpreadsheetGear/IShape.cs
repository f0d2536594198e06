// Stand-in for SpreadsheetGear (not served by any registry): the pictures of a worksheet (SpreadsheetGear.Shapes)
// over ClosedXML pictures. Positions and sizes are in points.
using System.IO;
using ClosedXML.Excel.Drawings;

namespace SpreadsheetGear.Shapes
{
    /// <summary>The pictures of a worksheet, by zero-based index.</summary>
    public interface IShapes
    {
        IShape this[int index] { get; }
        IShape AddPicture(string filename, double left, double top, double width, double height);
    }

    /// <summary>A picture on a worksheet.</summary>
    public interface IShape
    {
        double Left { get; set; }
        double Top { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        void IncrementLeft(double increment);
        void IncrementTop(double increment);
    }

    internal class CShapes : IShapes
    {
        private readonly CWorksheet m_sheet;

        internal CShapes(CWorksheet sheet)
        {
            m_sheet = sheet;
        }

        /// <summary>
        /// Only pictures are counted here, so the index skips charts, text boxes and other shapes,
        /// which SpreadsheetGear's IShapes also indexes.
        /// </summary>
        public IShape this[int index]
        {
            get
            {
                int i = 0;
                foreach (IXLPicture picture in m_sheet.Sheet.Pictures)
                {
                    if (i++ == index)
                    {
                        return new CShape(picture);
                    }
                }
                throw new System.ArgumentOutOfRangeException("index");
            }
        }

        public IShape AddPicture(string filename, double left, double top, double width, double height)
        {
            IXLPicture picture;
            using (FileStream stream = File.OpenRead(filename))
            {
                picture = m_sheet.Sheet.AddPicture(stream);
            }
            CShape retVal = new CShape(picture);
            retVal.Left = left;
            retVal.Top = top;
            retVal.Width = width;
            retVal.Height = height;
            return retVal;
        }
    }

    internal class CShape : IShape
    {
        private const double PIXELS_PER_POINT = 96d / 72d;
        private readonly IXLPicture m_picture;

        internal CShape(IXLPicture picture)
        {
            m_picture = picture;
        }

        public double Left
        {
            get { return m_picture.Left / PIXELS_PER_POINT; }
            set { m_picture.MoveTo(toPixels(value), m_picture.Top); }
        }

        public double Top
        {
            get { return m_picture.Top / PIXELS_PER_POINT; }
            set { m_picture.MoveTo(m_picture.Left, toPixels(value)); }
        }

        public double Width
        {
            get { return m_picture.Width / PIXELS_PER_POINT; }
            set { m_picture.Width = toPixels(value); }
        }

        public double Height
        {
            get { return m_picture.Height / PIXELS_PER_POINT; }
            set { m_picture.Height = toPixels(value); }
        }

        public void IncrementLeft(double increment)
        {
            Left += increment;
        }

        public void IncrementTop(double increment)
        {
            Top += increment;
        }

        private static int toPixels(double points)
        {
            return (int)System.Math.Round(points * PIXELS_PER_POINT);
        }
    }
}
