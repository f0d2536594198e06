// Stand-in for Aspose.Slides (not served by any registry): slides, layouts, masters and notes of the pptx API, a model
// only.
using System.Collections.Generic;

namespace Aspose.Slides.Pptx
{
    /// <summary>A slide: shapes and notes.</summary>
    public class SlideEx
    {
        public SlideEx()
        {
            Shapes = new ShapeExCollection();
        }

        public ShapeExCollection Shapes { get; private set; }
        public NotesSlideEx NotesSlide { get; private set; }
        public LayoutSlideEx LayoutSlide { get; set; }
        public int SlideNumber { get; internal set; }

        public System.Drawing.Bitmap GetThumbnail(System.Drawing.Size imageSize)
        {
            throw CStandIn.NotSupported("Rendering a slide");
        }

        public NotesSlideEx AddNotesSlide()
        {
            NotesSlide = new NotesSlideEx();
            return NotesSlide;
        }

        /// <summary>The shape whose alternative text is the given one, or null.</summary>
        public ShapeEx FindShapeByAltText(string alternativeText)
        {
            return Shapes.Find(s => s.AlternativeText == alternativeText);
        }

        /// <summary>A copy holding the same shapes.</summary>
        internal SlideEx Clone()
        {
            SlideEx retVal = (SlideEx)MemberwiseClone();
            retVal.Shapes = new ShapeExCollection();
            retVal.Shapes.AddRange(Shapes);
            return retVal;
        }
    }

    public class LayoutSlideEx : SlideEx
    {
        public SlideLayoutTypeEx LayoutType { get; set; }
    }

    /// <summary>The kind of a layout slide (the callers name none).</summary>
    public enum SlideLayoutTypeEx
    {
    }

    public class MasterSlideEx : SlideEx
    {
        public MasterSlideEx()
        {
            LayoutSlides = new LayoutSlideExCollection();
        }

        public LayoutSlideExCollection LayoutSlides { get; private set; }
    }

    /// <summary>The notes of a slide.</summary>
    public class NotesSlideEx
    {
        public NotesSlideEx()
        {
            NotesTextFrame = new TextFrameEx();
        }

        public TextFrameEx NotesTextFrame { get; private set; }
    }

    /// <summary>The slides of a presentation.</summary>
    public class SlideExCollection : List<SlideEx>
    {
        private readonly PresentationEx m_parent;

        internal SlideExCollection(PresentationEx parent)
        {
            m_parent = parent;
        }

        /// <summary>Appends a copy of the slide; returns its index.</summary>
        public int AddClone(SlideEx slide)
        {
            Add(slide.Clone());
            return Count - 1;
        }

        /// <summary>Inserts a copy of the slide at the zero-based index.</summary>
        public SlideEx InsertClone(int index, SlideEx slide)
        {
            SlideEx retVal = slide.Clone();
            Insert(index, retVal);
            return retVal;
        }

        /// <summary>Inserts a copy of the slide at the zero-based index, laid out on the given layout slide.</summary>
        public SlideEx InsertClone(int index, SlideEx slide, LayoutSlideEx layoutSlide)
        {
            SlideEx retVal = InsertClone(index, slide);
            retVal.LayoutSlide = layoutSlide;
            return retVal;
        }
    }

    public class LayoutSlideExCollection : List<LayoutSlideEx>
    {
        /// <summary>The first layout slide of the type, or null.</summary>
        public LayoutSlideEx GetByType(SlideLayoutTypeEx layoutType)
        {
            return Find(l => l.LayoutType == layoutType);
        }
    }

    public class MasterSlideExCollection : List<MasterSlideEx>
    {
        /// <summary>Drops the masters no slide's layout belongs to (none is tracked, so only empty ones).</summary>
        public void RemoveUnused(bool ignorePreserveField)
        {
            RemoveAll(m => m.Shapes.Count == 0 && m.LayoutSlides.Count == 0);
        }
    }
}
