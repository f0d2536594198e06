namespace Welravia.Web.Utils
{
    /// <summary>
    /// Level of a message written to the application log.
    /// </summary>
    public enum enLogLevel
    {
        logERROR = 1
    }
}
