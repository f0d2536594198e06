namespace Welravia.Web.Utils
{
    /// <summary>
    /// Presentation resources: imported with "using static" by a project handler that uses none of its members yet.
    /// </summary>
    public static class CPresentationResources
    {
    }
}
