using System;
using System.Collections.Generic;
using System.Web;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Project1024.Business.Entities;
using Project1024.Service.Client;

namespace Project1024
{
    /// <summary>
    /// Project1024 specific customizations: its user handler, controllers, report handler, session detail, model
    /// screens and model language translations.
    /// </summary>
    public class CProjectHandler1024 : CProjectHandlerBase
    {
        private const string CACHE_KEY_MODEL_SCREENS = "ModelScreens1024";

        public CProjectHandler1024() : base()
        {
            UserManager = new CUserHandler1024();
        }

        /// <summary>The screens of the model with the translation keys of their titles (cached).</summary>
        public CEModelScreen1024s ModelScreens
        {
            get
            {
                CEModelScreen1024s retVal = CCacheManager.GetCacheItem(CACHE_KEY_MODEL_SCREENS) as CEModelScreen1024s;
                if (retVal == null)
                {
                    retVal = CSCModelScreen1024.Instance().GetAll() ?? new CEModelScreen1024s();
                    CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_MODEL_SCREENS, retVal);
                }
                return retVal;
            }
        }

        protected override Dictionary<string, string> ApplicationRegisterRoutes(Dictionary<string, string> routes)
        {
            Dictionary<string, string> retVal = base.ApplicationRegisterRoutes(routes);
            AddControllerRoute<CProjectController1024>(ref retVal, "Project");
            AddControllerRoute<COfflineDatabaseController1024>(ref retVal, "OfflineDatabase");
            return retVal;
        }

        public override CReportHandlerBase GetReportHandlerInstance()
        {
            return new CReportHandler1024();
        }

        /// <summary>The session detail of the signed-in user (its project user detail), kept in the session.</summary>
        public override object GetUserSessionExtra()
        {
            CUserSessionExtra1024 retVal = HttpContext.Current.Session[UserSessionExtraKey()] as CUserSessionExtra1024;
            if (retVal == null)
            {
                retVal = new CUserSessionExtra1024();
                if (AuthUserID != 0)
                {
                    retVal.UserDetail = CSCUserDetail1024.Instance().GetByPrimaryKey(AuthUserID) ?? new CEUserDetail1024();
                    HttpContext.Current.Session[UserSessionExtraKey()] = retVal;
                }
            }
            return retVal;
        }

        /// <summary>Drops the session detail of the signed-in user, so that it is read again.</summary>
        public void RemoveUserSessionDetail()
        {
            if (AuthUserID != 0 && HttpContext.Current.Session != null)
            {
                HttpContext.Current.Session.Remove(UserSessionExtraKey());
            }
        }

        private string UserSessionExtraKey()
        {
            return string.Format("UserSessionDetail_{0}", AuthUserID);
        }

        /// <summary>The physical language directory of the model (null: the online model).</summary>
        public static string ConstructModelLanguageDirectoryPath(string modelID = null)
        {
            return string.Format("{0}{1}", CUtils.ConstructExternalModuleFilePath(enCEModule.CORE_MODEL), ConstructModelLanguageSuffixRelativePath(modelID));
        }

        private static string ConstructModelLanguageSuffixRelativePath(string modelID)
        {
            modelID = CLibraryUtils.ForceString(modelID);
            if (modelID == "")
            {
                modelID = CModuleManager.OnlineModelSettings.GetModelID();
            }
            return string.Format("www/model/{0}/languages/", modelID);
        }

        /// <summary>The translations of the model (null: the online model) for the language version.</summary>
        public static Dictionary<string, string> ModelLanguageTranslations(string modelID, string languageVersion)
        {
            return CLanguageManager.GetTranslations(new CLanguageManager.CLanguageTranslationOption(languageVersion)
            {
                IsForceModelPath = true,
                SuffixRelativePath = string.Format("{0}{1}.xml", ConstructModelLanguageSuffixRelativePath(modelID), languageVersion)
            });
        }
    }
}
