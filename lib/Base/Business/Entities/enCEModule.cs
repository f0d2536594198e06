/*
 * Gives each site module a fixed number. A CAttributeModuleSetting mark tells the entities script
 * that the module is optional. Values are neither contiguous nor in source order, so code must
 * compare modules by value and never rely on a member's position.
 */
using Welravia.Library.Utils;

namespace Base.Business.Entities
{
    /// <summary>
    /// The site modules (CEModule.ModuleID). Every member has its own value: the module lookups enumerate them as keys.
    /// Members marked CAttributeModuleSetting are not required: the entities script lists them only when their settings exist.
    /// </summary>
    public enum enCEModule
    {
        [CAttributeModuleSetting] Core = 1,
        /// <summary>
        /// Site, Splash, OnlineModel and PluginEditor are the only members without
        /// CAttributeModuleSetting.
        /// </summary>
        Site = 2,
        [CAttributeModuleSetting] Master = 3,
        Splash = 4,
        [CAttributeModuleSetting] WebApplicationBase = 5,
        OnlineModel = 6,
        [CAttributeModuleSetting] ModuleV2Model = 7,
        [CAttributeModuleSetting] ModelLive = 8,
        [CAttributeModuleSetting] CORE_MODEL = 9,
        PluginEditor = 10,
        [CAttributeModuleSetting] ExternalResource = 11,
        [CAttributeModuleSetting] ProductContentControlRender = 12,
        [CAttributeModuleSetting] FINSReport = 13,
        [CAttributeModuleSetting] Profile = 20,
        [CAttributeModuleSetting] UserProfile = 21,
        [CAttributeModuleSetting] CORE_USER_PROFILE = 22,
        [CAttributeModuleSetting] PROFILE_SETTINGS_MODULE_ID = 23,
        [CAttributeModuleSetting] user_detail_managment = 24,
        [CAttributeModuleSetting] ForgotPassword = 30,
        [CAttributeModuleSetting] PasswordReset = 31,
        [CAttributeModuleSetting] ProcessRegistration = 32,
        [CAttributeModuleSetting] RegistrationUserAdminList = 33,
        [CAttributeModuleSetting] UserAffairs = 34,
        [CAttributeModuleSetting] Admin = 40,
        [CAttributeModuleSetting] Administration = 41,
        [CAttributeModuleSetting] CORE_LANGUAGE_ADMIN = 42,
        /// <summary>
        /// Values jump from 42 to 1202, then 3000, then 10010. A new member needs a value that no
        /// other member uses, because duplicates would collide as lookup keys.
        /// </summary>
        [CAttributeModuleSetting] EntityAdmin = 1202,
        [CAttributeModuleSetting] UserManagement = 3000,
        [CAttributeModuleSetting] Project10 = 10010,
        [CAttributeModuleSetting] Project865 = 10865,
        [CAttributeModuleSetting] Project865_CMS_Profile = 10866,
        [CAttributeModuleSetting] Project865_Add_ons = 10867,
        [CAttributeModuleSetting] Base_948 = 10948,
        /// <summary>
        /// Listed after Base_948 although its value is one lower; lookups see only the numeric
        /// value, not the order here.
        /// </summary>
        [CAttributeModuleSetting] MENA_Platform = 10947
    }
}
