namespace Welravia.Web.Utils
{
    /// <summary>
    /// Kind of a message shown at the top of a page.
    /// </summary>
    public enum cPageMessageType
    {
        HTML = 0,
        Error = 1
    }
}
