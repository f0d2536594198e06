namespace WebApplication.Library.Utils
{
    /// <summary>
    /// General entity enum rendered to the front end (entities.js); the server names no member of it.
    /// </summary>
    public enum enCE
    {
    }
}
