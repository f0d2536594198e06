namespace WebApplication.Base
{
    /// <summary>
    /// The views of the user profile module (the ModuleViewType of a redirect to it).
    /// </summary>
    public enum enCUserProfilePortalType
    {
        EditUser = 1
    }
}
