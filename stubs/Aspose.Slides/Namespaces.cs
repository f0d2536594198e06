// Stand-in for Aspose.Slides (not served by any registry): namespaces that callers import but take no type from.
// A namespace exists in an assembly only through a type, so each holds one marker.
namespace Aspose.Slides.Charts
{
    internal static class NamespaceMarker
    {
    }
}

namespace Aspose.Slides.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Aspose.Slides.Ppt
{
    internal static class NamespaceMarker
    {
    }
}

namespace Aspose.Slides.SlideShow
{
    internal static class NamespaceMarker
    {
    }
}

namespace Aspose.Slides.SmartArt
{
    internal static class NamespaceMarker
    {
    }
}

namespace Aspose.Slides.Util
{
    internal static class NamespaceMarker
    {
    }
}
