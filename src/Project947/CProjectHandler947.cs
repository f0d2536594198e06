/*
 * Extends the base project handler with project-specific settings, lookup lists and start-up
 * wiring. Most lookup-list properties read the application cache first and, on a miss, load the
 * full list from its service client and store it with absolute expiration. A null result is stored
 * as an empty list, so later reads are served from the cache rather than calling the service
 * again. The constructor swaps in project-specific user, role and plugin managers, and the route
 * and init overrides add their own entries only after the base versions have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.Hosting;
using System.Web.Script.Serialization;
using Model.Base;
using Welravia.Library;
using Welravia.Library.Utils;
using Welravia.Web.Base;
using Welravia.Web.Utils;
using Project947.Business.Entities;
using Project947.Service.Client;
using WebApplication.Base;
using System.Net.Mail;
using Svg;

using System.DirectoryServices.AccountManagement;

using Base.Business.Entities;
using Base.Service.Client;

namespace Project947
{
    public partial class CProjectHandler947 : CProjectHandlerBase
    {
        /// <summary>
        /// Value only; how many days this limit applies to is decided by the code that reads it.
        /// </summary>
        public const int ACCOUNT_ACTIVATION_NUM_DAYS = 90;

        public const int DEFAULT_GLOBAL_SETTING_NOTIFICATION_PERIOD_NUM_DAYS = 15;

        /// <summary>
        /// Cache-key template whose {0} is filled by string formatting, for example a user ID of 42
        /// gives "UserExternalPresentations_42".
        /// </summary>
        public const string CACHE_KEY_USER_EXT_PRESENTATIONS_FORMAT = "UserExternalPresentations_{0}";

        /// <summary>
        /// Same {0} template scheme as the other cache-key constants, producing one key per user.
        /// </summary>
        public const string CACHE_KEY_USER_ADMIN_PLATFORM_ACCESS_FORMAT = "UserAdminPlatformAccess_{0}";

        public const string CACHE_KEY_USER_CLASSIFICATION_ACCESS_REF_KEY_FORMAT = "UserClassificationAccessRefKey_{0}";

        /// <summary>
        /// With an ID of 7, string formatting gives "ProjectUserRoles_ID_7".
        /// </summary>
        public const string CACHE_KEY_USER_ROLES_FORMAT = "ProjectUserRoles_ID_{0}";

        /// <summary>
        /// Fixed parameter names for entity metadata; changing a value changes the name sent to
        /// whatever matches on it.
        /// </summary>
        public const string ENTITY_METADATA_PARAM_SUBMISSION = "Submission";

        public const string ENTITY_METADATA_PARAM_PRODUCT = "Product";

        public const string ENTITY_METADATA_PARAM_STAKEHOLDER_ENGAGEMENT_PLAN = "EngagementPlan";

        /// <summary>
        /// Backing field for IsDemoMode; null means not yet computed, and once set it is kept for
        /// the life of this handler instance.
        /// </summary>
        private bool? m_isDemoMode = null;
        /// <summary>
        /// True when the ProjectIsDemoMode setting is 1 or the skin name ends with the fixed suffix
        /// tested below, which is matched case-insensitively.
        /// </summary>
        public bool IsDemoMode
        {
            get
            {
                // Computed only on the first read, so later changes to the setting or skin name
                // are not picked up by this instance.
                if (m_isDemoMode.HasValue == false || m_isDemoMode == null)
                {
                    // A missing or non-numeric setting becomes 0 through ForceInt, so then only
                    // the skin-name test can turn demo mode on.
                    m_isDemoMode = (CLibraryUtils.ForceInt(CAppManager.GetApplicationSetting("ProjectIsDemoMode"), 0) == 1 || CAppManager.SkinName.EndsWith("-dymax", StringComparison.InvariantCultureIgnoreCase));
                }

                return m_isDemoMode.Value;
            }
        }

        /// <summary>
        /// Returns one of two fixed names, chosen only by IsDemoMode.
        /// </summary>
        public string CompanyName
        {
            get
            {
                return IsDemoMode ? "Welravia" : "LANBEREX";
            }
        }


        /// <summary>
        /// Static and uncached, so every read goes back to the application setting.
        /// </summary>
        public static bool IsExternalPresentationMode
        {
            get
            {
                // When the setting is absent, the string "-1" is parsed in its place.
                string isExternalPresentationMode = CAppManager.GetApplicationSetting("ProjectIsExternalPresentationMode", (-1).ToString());
                enCETriState isExternalPresentationModeParsed = CUtils.ForceTriState(isExternalPresentationMode, enCETriState.None);
                // Only a value that parses to True gives true; None, False or anything unparsable
                // gives false.
                return isExternalPresentationModeParsed == enCETriState.True;
            }
        }

        public CProjectHandler947 ProjectHandler
        {
            // Casts the globally registered handler, which throws InvalidCastException if that
            // handler is not a CProjectHandler947.
            get { return (CProjectHandler947)CAppManager.ProjectHandler; }
        }


        /// <summary>
        /// Cached list of classifications; the setter replaces the cached entry directly and
        /// bypasses the service.
        /// </summary>
        public CEClassifications Classifications
        {
            get
            {
                // The generic lookup takes no key, so the entry is found by the list type alone.
                CEClassifications classifications = CCacheManager.GetCacheItemEntityList<CEClassifications>();
                if (classifications == null)
                {
                    classifications = CSCClassification.Instance().GetByForeignKey(enColClassification.Classification, true, 0, 0);
                    if (classifications == null)
                    {
                        // An empty list is cached in place of null, so a failed or empty load is
                        // not retried until the cache entry goes away.
                        classifications = new CEClassifications();
                    }

                    // Absolute expiration, so the list is refreshed only after the entry expires
                    // or is replaced, not on every change in the data.
                    CCacheManager.SetAbsoluteCacheItemEntityList(classifications);
                }

                return classifications;
            }

            set
            {
                CCacheManager.SetAbsoluteCacheItemEntityList(value);
            }
        }

        /// <summary>
        /// Unlike the other lists, this one loads every platform with GetAll instead of a
        /// foreign-key query.
        /// </summary>
        public CEClassificationPlatforms ClassificationPlatforms
        {
            get
            {
                CEClassificationPlatforms classificationPlatforms = CCacheManager.GetCacheItemEntityList<CEClassificationPlatforms>();
                if (classificationPlatforms == null)
                {
                    classificationPlatforms = CSCClassificationPlatform.Instance().GetAll();
                    if (classificationPlatforms == null)
                    {
                        classificationPlatforms = new CEClassificationPlatforms();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(classificationPlatforms);
                }

                return classificationPlatforms;
            }

            set
            {
                CCacheManager.SetAbsoluteCacheItemEntityList(value);
            }
        }

        /// <summary>
        /// Looks up one classification platform through a fixed service query and caches its ID
        /// under a fixed name.
        /// </summary>
        public int DiabetesCareClassificationPlatformID
        {
            get 
            {
                string cacheItemName = "PRIVATE_CLASSIFICATION_PLATFORM_DIABETES_CARE";
                // The as int? cast gives null both when nothing is cached and when the entry holds
                // some other type, and either case triggers a reload.
                int? diabetesCareClassificationPlatformID = CCacheManager.GetCacheItem(cacheItemName) as int?;
                if (diabetesCareClassificationPlatformID == null || diabetesCareClassificationPlatformID.HasValue == false)
                {
                    CEClassificationPlatforms classificationPlatforms = CSCClassificationPlatform.Instance().GetByForeignKey(1, 1, enColClassificationPlatform.None, true, 1, 1);
                    if (classificationPlatforms != null && classificationPlatforms.Any())
                    {
                        // Only the first returned platform is used when the query yields more than
                        // one.
                        diabetesCareClassificationPlatformID = classificationPlatforms.First().ID;
                    }
                    else
                    {
                        // 0 marks that no platform was found, and it is cached like a real ID, so
                        // callers must treat 0 as none.
                        diabetesCareClassificationPlatformID = 0;
                    }

                    // The cached value is never null, so later reads skip the service even when
                    // the result was 0.
                    CCacheManager.SetAbsoluteCacheItem(cacheItemName, diabetesCareClassificationPlatformID.Value);
                }

                return diabetesCareClassificationPlatformID.Value;
            }
        }

        /// <summary>
        /// The remaining lookup lists follow the same cache-first pattern: read by type, load on a
        /// miss, and cache an empty list when the service returns null.
        /// </summary>
        public CEPracticeSetting947s PracticeSettings
        {
            get
            {
                // Like the properties below it, this has only a getter, so the cached list can be
                // changed only through CCacheManager.
                CEPracticeSetting947s practiceSettings = CCacheManager.GetCacheItemEntityList<CEPracticeSetting947s>();
                if (practiceSettings == null)
                {
                    practiceSettings = CSCPracticeSetting947.Instance().GetByForeignKey(enColPracticeSetting947.PracticeSetting947, true, 0, 0);
                    if (practiceSettings == null)
                    {
                        practiceSettings = new CEPracticeSetting947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(practiceSettings);
                }

                return practiceSettings;
            }
        }

        public CEAreaExpertise947s AreaExpertiseList
        {
            get
            {
                CEAreaExpertise947s list = CCacheManager.GetCacheItemEntityList<CEAreaExpertise947s>();
                if (list == null)
                {
                    // Loads the complete list through its own foreign-key column with paging
                    // arguments of 0, and caches it as one entry.
                    list = CSCAreaExpertise947.Instance().GetByForeignKey(enColAreaExpertise947.AreaExpertise947, true, 0, 0);
                    if (list == null)
                    {
                        list = new CEAreaExpertise947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(list);
                }

                return list;
            }
        }

        public CEEmploymentStatus947s EmploymentStatusList
        {
            get
            {
                CEEmploymentStatus947s list = CCacheManager.GetCacheItemEntityList<CEEmploymentStatus947s>();
                if (list == null)
                {
                    list = CSCEmploymentStatus947.Instance().GetByForeignKey(enColEmploymentStatus947.EmploymentStatus947, true, 0, 0);
                    if (list == null)
                    {
                        list = new CEEmploymentStatus947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(list);
                }

                return list;
            }
        }

        public CEKeyOpinionLeaderRole947s KeyOpinionLeaderRoles
        {
            get
            {
                CEKeyOpinionLeaderRole947s list = CCacheManager.GetCacheItemEntityList<CEKeyOpinionLeaderRole947s>();
                if (list == null)
                {
                    // A list that is cached empty stays empty for callers until the cache entry is
                    // removed or expires.
                    list = CSCKeyOpinionLeaderRole947.Instance().GetByForeignKey(enColKeyOpinionLeaderRole947.KeyOpinionLeaderRole947, true, 0, 0);
                    if (list == null)
                    {
                        list = new CEKeyOpinionLeaderRole947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(list);
                }

                return list;
            }
        }

        public CEEducationLevel947s EducationLevels
        {
            get
            {
                CEEducationLevel947s list = CCacheManager.GetCacheItemEntityList<CEEducationLevel947s>();
                if (list == null)
                {
                    list = CSCEducationLevel947.Instance().GetByForeignKey(enColEducationLevel947.EducationLevel947, true, 0, 0);
                    if (list == null)
                    {
                        list = new CEEducationLevel947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(list);
                }

                return list;
            }
        }

        public CEInfluenceLevel947s InfluenceLevels
        {
            get
            {
                CEInfluenceLevel947s list = CCacheManager.GetCacheItemEntityList<CEInfluenceLevel947s>();
                if (list == null)
                {
                    list = CSCInfluenceLevel947.Instance().GetByForeignKey(enColInfluenceLevel947.InfluenceLevel947, true, 0, 0);
                    if (list == null)
                    {
                        list = new CEInfluenceLevel947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(list);
                }

                return list;
            }
        }

        public CEKeyOpinionLeaderType947s KeyOpinionLeaderTypes
        {
            get
            {
                CEKeyOpinionLeaderType947s list = CCacheManager.GetCacheItemEntityList<CEKeyOpinionLeaderType947s>();
                if (list == null)
                {
                    // Same load-on-miss step as the other lists; the call and the list type are
                    // all that differ.
                    list = CSCKeyOpinionLeaderType947.Instance().GetByForeignKey(enColKeyOpinionLeaderType947.KeyOpinionLeaderType947, true, 0, 0);
                    if (list == null)
                    {
                        list = new CEKeyOpinionLeaderType947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(list);
                }

                return list;
            }
        }

        public CEActivityType947s ActivityTypes
        {
            get
            {
                CEActivityType947s list = CCacheManager.GetCacheItemEntityList<CEActivityType947s>();
                if (list == null)
                {
                    list = CSCActivityType947.Instance().GetByForeignKey(enColActivityType947.ActivityType947, true, 0, 0);
                    if (list == null)
                    {
                        list = new CEActivityType947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(list);
                }

                return list;
            }
        }

        public CELanguage947s Languages
        {
            get
            {
                CELanguage947s list = CCacheManager.GetCacheItemEntityList<CELanguage947s>();
                if (list == null)
                {
                    // Languages are cached as a whole list, so any filtering is left to callers.
                    list = CSCLanguage947.Instance().GetByForeignKey(enColLanguage947.Language947, true, 0, 0);
                    if (list == null)
                    {
                        list = new CELanguage947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(list);
                }

                return list;
            }
        }

        public CEEvidenceMilestoneProgress947s EvidenceMilestoneProgressList
        {
            get
            {
                CEEvidenceMilestoneProgress947s list = CCacheManager.GetCacheItemEntityList<CEEvidenceMilestoneProgress947s>();
                if (list == null)
                {
                    // Loaded and cached in the same way as the other lookup lists.
                    list = CSCEvidenceMilestoneProgress947.Instance().GetByForeignKey(enColEvidenceMilestoneProgress947.EvidenceMilestoneProgress947, true, 0, 0);
                    if (list == null)
                    {
                        list = new CEEvidenceMilestoneProgress947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(list);
                }

                return list;
            }
        }

        public CEPublicationType947s PublicationTypes
        {
            get
            {
                CEPublicationType947s list = CCacheManager.GetCacheItemEntityList<CEPublicationType947s>();
                if (list == null)
                {
                    list = CSCPublicationType947.Instance().GetByForeignKey(enColPublicationType947.PublicationType947, true, 0, 0);
                    if (list == null)
                    {
                        list = new CEPublicationType947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(list);
                }

                return list;
            }
        }

        public CEEvidenceStudyType947s EvidenceStudyTypes
        {
            get
            {
                CEEvidenceStudyType947s list = CCacheManager.GetCacheItemEntityList<CEEvidenceStudyType947s>();
                if (list == null)
                {
                    // Last of the cached lookup lists and built on the identical pattern.
                    list = CSCEvidenceStudyType947.Instance().GetByForeignKey(enColEvidenceStudyType947.EvidenceStudyType947, true, 0, 0);
                    if (list == null)
                    {
                        list = new CEEvidenceStudyType947s();
                    }

                    CCacheManager.SetAbsoluteCacheItemEntityList(list);
                }

                return list;
            }
        }

        #region Constructors

        /// <summary>
        /// The base constructor runs first, and these three assignments then set the
        /// project-specific managers the handler holds afterward.
        /// </summary>
        public CProjectHandler947()
            : base()
        {
            this.UserManager = new CUserHandler947();
            this.RoleManager = new CRoleHandler947();
            this.PluginManager = new CPluginHandler947();
        }

        #endregion

        #region Function List

        /// <summary>
        /// The dictionary maps route names to controller routes; the base routes are added before
        /// this project's two.
        /// </summary>
        protected override Dictionary<string, string> ApplicationRegisterRoutes(Dictionary<string, string> routes)
        {
            // The base result is used as the working dictionary, so the returned set contains the
            // base routes plus the two added here.
            routes = base.ApplicationRegisterRoutes(routes);

            // Passed by ref so AddControllerRoute can update the dictionary or replace the
            // reference.
            AddControllerRoute<CPluginEditorController947>(ref routes, "PluginEditor");
            AddControllerRoute<CProjectController947>(ref routes, "Project");

            return routes;
        }

        /// <summary>
        /// base.Init runs first, so the assignment below overrides any value base sets for this
        /// type.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            // Sets the type used as the platform-component user-role instance to the
            // project-specific class.
            this.RolePermissionSetting.InstanceTypePlatformComponentUserRole = typeof(CPlatformComponentUserRole947);
        }

        #endregion
    }
}
