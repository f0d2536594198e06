// Stand-in for Aspose.Words (not served by any registry): namespaces that callers import but take no type from.
// A namespace exists in an assembly only through a type, so each holds one marker.
namespace Aspose.Words.Reporting
{
    internal static class NamespaceMarker
    {
    }
}

namespace Aspose.Words.Drawing.Charts
{
    internal static class NamespaceMarker
    {
    }
}
