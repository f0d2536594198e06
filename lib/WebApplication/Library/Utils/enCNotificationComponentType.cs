namespace WebApplication.Library.Utils
{
    /// <summary>
    /// Kinds of notification component rendered to the front end (entities.js); the server names no member of it.
    /// </summary>
    public enum enCNotificationComponentType
    {
    }
}
