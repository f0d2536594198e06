// Stand-in for Aspose.Slides (not served by any registry): Presentation of the old (ppt) API. Every job reaches it
// only after License.SetLicense, which refuses, so it keeps what the code sets and renders nothing.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Aspose.Slides.Export;

namespace Aspose.Slides
{
    /// <summary>A presentation: slides, masters, pictures and comment authors.</summary>
    public class Presentation
    {
        public Presentation()
        {
            Slides = new Slides();
            Masters = new List<Slide>();
            Pictures = new Pictures();
            CommentAuthors = new CommentAuthors();
        }

        public Presentation(string fileName)
            : this()
        {
            throw CStandIn.NotSupported("Reading a presentation");
        }

        public Slides Slides { get; private set; }
        public List<Slide> Masters { get; private set; }
        public Pictures Pictures { get; private set; }
        public CommentAuthors CommentAuthors { get; private set; }

        /// <summary>A new slide at the end.</summary>
        public Slide AddEmptySlide()
        {
            Slide retVal = new Slide(this);
            Slides.Add(retVal);
            return retVal;
        }

        /// <summary>The slide at the one-based position, or null.</summary>
        public Slide GetSlideByPosition(int position)
        {
            return Slides.Find(s => s.SlidePosition == position);
        }

        public Slide GetSlideById(uint id)
        {
            return Slides.Find(s => s.SlideId == id);
        }

        public Slide CloneSlide(Slide slide, int position)
        {
            return CloneSlide(slide, position, this, new SortedList());
        }

        /// <summary>Copies the slide into the destination presentation at the one-based position.</summary>
        public Slide CloneSlide(Slide slide, int position, Presentation destination, SortedList styles)
        {
            Slide retVal = new Slide(destination);
            retVal.Shapes.AddRange(slide.Shapes);
            destination.Slides.Insert(System.Math.Max(0, System.Math.Min(position - 1, destination.Slides.Count)), retVal);
            return retVal;
        }

        public void Save(string fileName, SaveFormat format)
        {
            throw CStandIn.NotSupported("Saving a presentation");
        }

        public void Save(Stream stream, SaveFormat format)
        {
            throw CStandIn.NotSupported("Saving a presentation");
        }

        public void SaveToPdf(string fileName)
        {
            throw CStandIn.NotSupported("Saving a presentation");
        }
    }

    /// <summary>The pictures of a presentation; Add returns the picture id.</summary>
    public class Pictures : List<Picture>
    {
        public new int Add(Picture picture)
        {
            base.Add(picture);
            return Count;
        }
    }

    /// <summary>A picture of a presentation.</summary>
    public class Picture
    {
        public Picture(Presentation presentation, string fileName)
        {
            FileName = fileName;
        }

        public Picture(Presentation presentation, Image image)
        {
            Image = image;
        }

        public string FileName { get; private set; }
        public Image Image { get; set; }
    }

    /// <summary>The comment authors of a presentation.</summary>
    public class CommentAuthors : List<CommentAuthor>
    {
        public CommentAuthor[] FindByName(string name)
        {
            return FindAll(a => a.Name == name).ToArray();
        }

        public CommentAuthor AddAuthor(string name)
        {
            CommentAuthor retVal = new CommentAuthor() { Name = name };
            Add(retVal);
            return retVal;
        }
    }

    public class CommentAuthor
    {
        public string Name { get; set; }
    }
}
