namespace WebApplication
{
    /// <summary>
    /// The view a module is opened in (CWebMethodRequest.ModuleViewTypeID; 0 = none).
    /// </summary>
    public enum enCEModuleViewType
    {
        Process = 1,
        User_AdminEdit = 2
    }
}
