// Stand-in for Zxy.AsposeSlidesExtension (an add-on to Aspose.Slides, not served by any registry). The only caller,
// CReportHandler932, imports its three namespaces and calls nothing from them; a namespace exists in an assembly only
// through a type, so each holds one marker.
namespace Zxy.AsposeSlidesExtension
{
    internal static class NamespaceMarker
    {
    }
}

namespace Zxy.AsposeSlidesExtension.Pptx
{
    internal static class NamespaceMarker
    {
    }
}

namespace Zxy.AsposeSlidesExtension.Svg
{
    internal static class NamespaceMarker
    {
    }
}
