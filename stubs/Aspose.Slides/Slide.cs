// Stand-in for Aspose.Slides (not served by any registry): Slide of the old (ppt) API, a model only.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Aspose.Slides
{
    /// <summary>A slide: shapes, notes and comments.</summary>
    public class Slide
    {
        private static uint s_nextId = 256;

        internal Slide(Presentation parent)
        {
            ParentPresentation = parent;
            Shapes = new Shapes();
            SlideComments = new SlideComments();
            SlideId = s_nextId++;
        }

        public Presentation ParentPresentation { get; private set; }
        public Shapes Shapes { get; private set; }
        public Notes Notes { get; private set; }
        public SlideComments SlideComments { get; private set; }
        public uint SlideId { get; private set; }

        /// <summary>One-based position among the slides of the presentation; setting it moves the slide.</summary>
        public int SlidePosition
        {
            get { return ParentPresentation.Slides.IndexOf(this) + 1; }
            set
            {
                List<Slide> slides = ParentPresentation.Slides;
                slides.Remove(this);
                slides.Insert(Math.Max(0, Math.Min(value - 1, slides.Count)), this);
            }
        }

        public Notes AddNotes()
        {
            Notes = new Notes();
            return Notes;
        }

        /// <summary>The shape whose alternative text is the given one, or null.</summary>
        public Shape FindShape(string alternativeText)
        {
            return Shapes.Find(s => s.AlternativeText == alternativeText);
        }
    }

    /// <summary>The notes of a slide: text and shapes.</summary>
    public class Notes : TextFrame
    {
        public Notes()
        {
            Shapes = new Shapes();
        }

        public Shapes Shapes { get; private set; }
    }

    /// <summary>The slides of a presentation.</summary>
    public class Slides : List<Slide>
    {
    }

    /// <summary>The comments of a slide.</summary>
    public class SlideComments : List<SlideComment>
    {
        public SlideComment AddComment(CommentAuthor author, string initials, string text, DateTime createdTime, Point position)
        {
            SlideComment retVal = new SlideComment() { Author = author, Text = text, CreatedTime = createdTime, Position = position };
            Add(retVal);
            return retVal;
        }
    }

    public class SlideComment
    {
        public CommentAuthor Author { get; set; }
        public string Text { get; set; }
        public DateTime CreatedTime { get; set; }
        public Point Position { get; set; }
    }
}
