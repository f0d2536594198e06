/*
 * Describes a layout slide by reading two marker shapes from an Aspose.Slides slide: the content
 * area marker gives the position and size where content is to be placed, and the label style
 * marker supplies a paragraph copied as the default text style. Both markers are removed from the
 * slide once read.
 */
using System.Collections.Generic;
using Welravia.Library.Base;

namespace EditorExporter
{

    public class CPosition
    {
        public int X { get; set; }
        public int Y { get; set; }
        
        public CPosition()
        {
            X = 0;
            Y = 0;
        }

        /// <summary>
        /// Copy constructor; a null source gives position 0,0.
        /// </summary>
        public CPosition(CPosition src)
            : this()
        {
            if (src != null)
            {
                X = src.X;
                Y = src.Y;
            }
        }
    }

    public class CSize
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public CSize()
        {
            Width = 0;
            Height = 0;
        }
    }

    public class CLayoutSlideBase
    {
        public string ID { get; set; }
        public Aspose.Slides.Slide Slide { get; set; } = null;
        public CPosition StartPosition { get; set; }
        public CSize Size { get; set; }

        public Aspose.Slides.Paragraph DefaultParagraph { get; set; }

        public CLayoutSlideBase()
        {
            ID = "";
            Slide = null;
            StartPosition = new CPosition();
            Size = new CSize();
            DefaultParagraph = null;
        }

        /// <summary>
        /// Markers are read only when a slide is given; without a marker, position, size and
        /// DefaultParagraph keep their defaults of zero, zero and null.
        /// </summary>
        public CLayoutSlideBase(string mID, Aspose.Slides.Slide mSlide)
            : this()
        {
            ID = mID;
            Slide = mSlide;

            if (Slide != null)
            {
                // we need the remove the shape used as the points to insert the graphs later                
                Aspose.Slides.Shape shape = Slide.FindShape("%%CONTENT_AREA%%");
                if (shape != null)
                {
                    Size.Width = shape.Width;
                    Size.Height = shape.Height;
                    StartPosition.X = shape.X;
                    StartPosition.Y = shape.Y;


                    // Removed after its bounds are copied, so the marker does not appear in the
                    // output slide.
                    Slide.Shapes.Remove(shape);
                }

                shape = Slide.FindShape("%%LABEL_STYLE%%");
                if (shape != null)
                {                    
                    // Only the first paragraph of the label marker is copied; a marker without
                    // text leaves DefaultParagraph null but is still removed.
                    if (shape.TextFrame != null && shape.TextFrame.Paragraphs.Count > 0)
                    {
                        DefaultParagraph = new Aspose.Slides.Paragraph(shape.TextFrame.Paragraphs[0]);
                    }

                    Slide.Shapes.Remove(shape);

                }
            }
        }
    }

    public class CLayoutSlideBases : List<CLayoutSlideBase>
    {
        public CLayoutSlideBases()
        {
        }
    }

}
