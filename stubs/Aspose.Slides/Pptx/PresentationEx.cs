// Stand-in for Aspose.Slides (not served by any registry): PresentationEx of the pptx API. Every job reaches it only
// after License.SetLicense, which refuses, so it keeps what the code sets and renders nothing.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Aspose.Slides.Export;

namespace Aspose.Slides.Pptx
{
    /// <summary>A pptx presentation: slides, masters, layouts and images.</summary>
    public class PresentationEx
    {
        public PresentationEx()
        {
            Slides = new SlideExCollection(this);
            Masters = new MasterSlideExCollection();
            LayoutSlides = new LayoutSlideExCollection();
            Images = new ImageExCollection();
            SlideSize = new SlideSizeEx();
        }

        public PresentationEx(string fileName)
            : this()
        {
            throw CStandIn.NotSupported("Reading a presentation");
        }

        public SlideExCollection Slides { get; private set; }
        public MasterSlideExCollection Masters { get; private set; }
        public LayoutSlideExCollection LayoutSlides { get; private set; }
        public ImageExCollection Images { get; private set; }
        public SlideSizeEx SlideSize { get; private set; }

        public void Save(string fileName, SaveFormat format)
        {
            throw CStandIn.NotSupported("Saving a presentation");
        }

        public void Save(Stream stream, SaveFormat format)
        {
            throw CStandIn.NotSupported("Saving a presentation");
        }
    }

    /// <summary>The slide size in points.</summary>
    public class SlideSizeEx
    {
        public SlideSizeEx()
        {
            Size = new SizeF(720f, 540f);
        }

        public SizeF Size { get; set; }
    }

    /// <summary>The images of a presentation.</summary>
    public class ImageExCollection : List<ImageEx>
    {
        public ImageEx AddImage(Image image)
        {
            ImageEx retVal = new ImageEx() { Image = image };
            Add(retVal);
            return retVal;
        }
    }

    public class ImageEx
    {
        public Image Image { get; set; }
    }
}
