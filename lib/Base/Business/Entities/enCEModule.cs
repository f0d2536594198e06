namespace Base.Business.Entities
{
    /// <summary>
    /// The site modules (CEModule.ModuleID). Every member has its own value: the module lookups enumerate them as keys.
    /// </summary>
    public enum enCEModule
    {
        Core = 1,
        Site = 2,
        Master = 3,
        Splash = 4,
        WebApplicationBase = 5,
        OnlineModel = 6,
        ModuleV2Model = 7,
        ModelLive = 8,
        CORE_MODEL = 9,
        PluginEditor = 10,
        ExternalResource = 11,
        ProductContentControlRender = 12,
        FINSReport = 13,
        Profile = 20,
        UserProfile = 21,
        CORE_USER_PROFILE = 22,
        PROFILE_SETTINGS_MODULE_ID = 23,
        user_detail_managment = 24,
        ForgotPassword = 30,
        PasswordReset = 31,
        ProcessRegistration = 32,
        RegistrationUserAdminList = 33,
        UserAffairs = 34,
        Admin = 40,
        Administration = 41,
        CORE_LANGUAGE_ADMIN = 42,
        EntityAdmin = 1202,
        UserManagement = 3000,
        Project10 = 10010,
        Project865 = 10865,
        Project865_CMS_Profile = 10866,
        Project865_Add_ons = 10867,
        Base_948 = 10948,
        MENA_Platform = 10947
    }
}
