// Stand-in for SpreadsheetGear (not served by any registry): namespaces that callers import but take no type from.
// A namespace exists in an assembly only through a type, so each holds one marker.
namespace SpreadsheetGear.Advanced.Cells
{
    internal static class NamespaceMarker
    {
    }
}

namespace SpreadsheetGear.Charts
{
    internal static class NamespaceMarker
    {
    }
}

namespace SpreadsheetGear.Data
{
    internal static class NamespaceMarker
    {
    }
}
