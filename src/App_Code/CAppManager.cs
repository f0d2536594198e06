using System;
using System.Linq;
using System.Web;
using System.Configuration;
using System.Web.SessionState;
using Model.Base;
using System.Web.Hosting;
using Project10.Business.Entities;

using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Project1024.Business.Entities;
using Project1010.Business.Service;
using Project1010.Business.Entities;
using Project1047.Business.Service;
using Project1047.Business.Entities;

using Welravia.Library.Toolbox;
using Welravia.Library.Attributes;
using Welravia.Library.Serialization;
using Welravia.Library.Utils;
using Welravia.Library.Validation;
using Welravia.Library.ErrorHandling;
using Welravia.Library.Enums;
using WebApplication;
using WebApplication.ErrorHandling;
using WebApplication.Filters;
using WebApplication.UserInterface;
using Base.Business.Entities;
using System.Security.Cryptography;
using Utils = Welravia.Library.Utils;
using System.Web.Security;
using System.Web.Services;
using Base.Service.Proxy;
using Base.Business.Service;
using CalculationEngine;
using Welravia.Library;
using Welravia.Web.Utils;

/// <summary>
/// Summary description for CAppManager
/// </summary>
public class CAppManager : Welravia.Web.Base.CAppManager
{

    /// <summary>
    /// The instance of the application object that is created once, upon startup, by application_start
    /// </summary>
    private static CProjectHandlerBase m_projectHandler = null;
    /// <summary>
    /// Creates a lock object for our singleton object creator code to prevent multiple threads from running
    /// a singleton constructor code related to the same object at a the same time
    /// </summary>
    private static readonly Object m_lock = new Object();

    /// <summary>
    /// Created lazily, so concurrent first requests share a single instance for the whole process.
    /// </summary>
    private static CActiveUserSessions m_sessions = null;
    public static CActiveUserSessions ActiveSessions
    {
        get
        {
            // The lock covers both the null check and the assignment. Otherwise two threads could
            // each create a dictionary, and entries added to the discarded one would be lost.
            lock(m_lock)
            {
                if(m_sessions == null)
                {
                    m_sessions = new CActiveUserSessions();
                }
                return m_sessions;
            }//end lock
        }
    }

    /// <summary>
    /// Return an encryption key based on the current application. This is used by
    /// the login screen
    /// </summary>
    public static string EncryptionKey 
    {
        get 
        {
            return ConfigurationManager.AppSettings["EncryptionKey"];
        } 
    }

    /// <summary>
    /// Return a user ID that can be useful for debugging purposes
    /// </summary>
    public static long DebugUserID
    {
        get 
        { 
            // Falls back to 0 when the setting is absent.
            return(CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["DebugUserID"], 0)); 
        }
    }

    /// <summary>
    /// Get a private path where files can be uploaded by each project website
    /// </summary>
    public static string FilePathBase
    {
        get
        { 
            return(CLibraryUtils.ForceString(ConfigurationManager.AppSettings["FilePathBase"], "")); 
        }
    }

    public static string WebsitePathBase
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["WebsitePathBase"], ""));
        }
    }

    /// <summary>
    /// Private file path specific to this project
    /// </summary>
    public static string ProjectFilePathBase
    {
        get
        {
            // Uses the enum's numeric value, not its name. Example: with FilePathBase "files/" and
            // a project value of 10 this gives "files/10/". No separator is inserted, so
            // FilePathBase must end with one.
            return (string.Format("{0}{1}/", FilePathBase, (int)ProjectNo));
        }
    }

    /// <summary>
    /// Private file path where maintenance has to upload (non user-protected collateral). This
    /// can be used by the CMS in the future
    /// </summary>
    public static string ProjectFileExternalContentPathBase
    {
        get
        {
            // The paths below all build on ProjectFilePathBase, so they move together when
            // FilePathBase or InternalProjectNo changes.
            return (string.Format("{0}external/", ProjectFilePathBase));
        }
    }
    /// <summary>
    /// A file path specific for the current project where user uploads can take place
    /// without worrying about file name clashes. This folder resides in a folder within the folder
    /// containing state
    /// </summary>
    public static string ProjectFileUploadsPathBase
    {
        get
        {
            // Example: "files/10/" becomes "files/10/FileUploads/User/".
            return (string.Format("{0}FileUploads/User/", ProjectFilePathBase));
        }
    }

    /// <summary>
    /// A file path specific for the current project where content editors can place files with no restrictions. This folder resides in a folder within the folder
    /// containing state
    /// </summary>
    public static string ProjectEditorPathBase
    {
        get
        {
            return (string.Format("{0}editor/", ProjectFilePathBase));
        }
    }

    /// <summary>
    /// Return the SMTP setting, used for sending emails
    /// </summary>
    public static string SMTP
    {
        get 
        {
            return(CLibraryUtils.ForceString(ConfigurationManager.AppSettings["SMTP"], "")); 
        }
    }


    public static bool ForceCredentialSMTP
    {
        get
        {
            // Only a value of exactly 1 turns this on. Anything else leaves it off, including the
            // 0 fallback for a missing setting. The integer flags below follow the same rule.
            int retVal = CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["ForceCredentialSMTP"], 0);
            if (retVal == 1)
            {
                return true;
            }
            return false;
        }
    }

    public static int? PortSMTP
    {
        get
        {
            // May be null, and callers must handle the case where no port is configured.
            return CLibraryUtils.ForceIntN(ConfigurationManager.AppSettings["PortSMTP"]);
        }
    }

    public static string UsernameSMTP
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["UsernameSMTP"], ""));
        }
    }

    public static string PasswordSMTP
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["PasswordSMTP"], ""));
        }
    }


    public static bool IsEmailErrors
    {
        get
        {
            int retVal= CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["IsEmailErrors"], 0);
            if (retVal == 1)
            {
                return true;
            }//end if
            return false;
        }
    }

    /// <summary>
    /// Return a flag indicating whether some advanced debug logging should be enabled
    /// </summary>
    public static bool IsDebug
    {
        get
        {
            int retVal = CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["IsDebug"], 0);
            if (retVal == 1)
            {
                return true;
            }//end if
            return false;
        }//end get
    }//end prop

    /// <summary>
    /// Return a flag indicating whether SSL should be enforced
    /// </summary>
    public static bool IsForceSSL
    {
        get
        {
            int retVal = CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["ForceSSL"], 0);
            if (retVal == 1)
            {
                return true;
            }//end if
            return false;
        }//end get
    }//end prop

    public static string CookiePath
    {
        get 
        {
            var cookiePath = CLibraryUtils.ForceString(ConfigurationManager.AppSettings["CookiePath"],"");
            // An empty or missing setting is returned as null rather than "", so callers see no
            // path at all instead of an empty one.
            if (cookiePath == "")
            {
                cookiePath = null;
            }

            return cookiePath;
        }
    }//end prop

    /// <summary>
    /// Return a flag indicating whether port validation is enabled
    /// </summary>
    public static bool TogglePortValidation
    {
        get
        {
            // Unlike the other flags this falls back to 1. Validation stays on unless the setting
            // is present and not 1.
            int retVal = CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["TogglePortValidation"], 1);
            if (retVal == 1)
            {
                return true;
            }//end if
            return false;
        }//end get
    }//end prop

    /// <summary>
    /// Return a flag indicating whether online model debugging should be enabled
    /// </summary>
    public static bool IsOnlineModelDebug
    {
        get
        {
            int retVal = CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["IsOnlineModelDebug"], 0);
            if (retVal == 1)
            {
                return true;
            }//end if
            return false;
        }//end get
    }//end prop

    public static bool ToggleManifestCache
    {
        get
        {
            // Only TRUE enables the cache. FALSE disables it, and so does the UNKNOWN fallback for
            // a missing or unrecognised value.
            var retVal = CUtils.ForceValidEnumValue<enCETriState>(ConfigurationManager.AppSettings["ToggleManifestCache"], enCETriState.UNKNOWN);
            return retVal == enCETriState.TRUE;
        }//end get
    }//end prop

    /// <summary>
    /// Return the email address of the administrator who is carrying out the maintenance
    /// for this web application
    /// </summary>
    public static string PostMasterEmail
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["PostMasterEmail"], ""));
        }
    }
    /// <summary>
    /// Users see this email address when dealing with an automated messages coming INTERNALLY from the system
    /// or from one of your other colleagues
    /// </summary>
    public static string PostMasterEmailDisplay
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["PostMasterEmailDisplay"], ""));
        }
    }

    /// <summary>
    /// Return the email addresses of the administrators who are carrying out the maintenance
    /// for this web application
    /// </summary>
    public static string[] AdminEmails
    {
        get
        {            
            // The setting is a semicolon-separated list. Splitting and the fallback for an empty
            // list are handled in getEmailsListFromString.
            return (getEmailsListFromString(ConfigurationManager.AppSettings["AdminEmail"]));
        }
    }
    /// <summary>
    /// Users see this email address when dealing with an automated messages coming INTERNALLY from the system
    /// or from one of your other colleagues
    /// </summary>
    public static string  AdminEmailDisplay
    {
        get
        {
            return(CLibraryUtils.ForceString(ConfigurationManager.AppSettings["AdminEmailDisplay"], ""));
        }
    }

    /// <summary>
    /// Return the email addresses of the administrators who are carrying IT maintenance
    /// for this web application
    /// </summary>
    public static string[] ITEmails
    {
        get
        {
            return (getEmailsListFromString(ConfigurationManager.AppSettings["ITEmail"]));
        }
    }
    
    public static string[] RegistrationEmails
    {
        get
        {
            return (getEmailsListFromString(ConfigurationManager.AppSettings["RegistrationEmail"]));
        }
    }
    
    public static string ContactUsEmail
    {
        get
        {
            return CLibraryUtils.ForceString(ConfigurationManager.AppSettings["ContactUsEmail"]);
        }
    }

    /// <summary>
    /// Returns the URL of our site
    /// </summary>
    public static string SiteURL
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["SiteURL"], ""));
        }
    }

    /// <summary>
    /// Returns the URL of the exporter site, by default a folder below the site URL
    /// </summary>
    public static string ExtensionExporterSiteURL
    {
        get
        {
            var url = CLibraryUtils.ForceString(ConfigurationManager.AppSettings["ExtensionExporterSiteURL"], "");
            // Empty means not configured. The fallback appends "exporter/" to SiteURL, so SiteURL
            // must end with a slash.
            if (url == "")
            {
                url = string.Format("{0}exporter/", SiteURL);
            }
            return url;
        }
    }
    
    /// <summary>
    /// Returns the URL of the content editor site
    /// </summary>
    public static string ContentEditorSiteURL
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["ContentEditorSiteURL"], ""));
        }
    }

    /// <summary>
    /// Returns the URL of the company
    /// </summary>
    public static string CompanyURL
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["CompanyURL"], ""));
        }
    }


    /// <summary>
    /// Returns the name of the application
    /// </summary>
    public static string AppName
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["AppName"], ""));
        }
    }

    /// <summary>
    /// Return the cookie name that should be used for all cookies independent of the project site
    /// </summary>
    public static string CookieSuffix
    {
        get 
        {
            // Unlike most settings here, this falls back to a non-empty value, so cookie names
            // always carry a suffix.
            return CLibraryUtils.ForceString(ConfigurationManager.AppSettings["CookieSuffix"], "WebMobile_App"); 
        }

    }

    /// <summary>
    /// Return the folder in which extra images should be placed based on skinning
    /// </summary>
    public static string SkinName
    {
        get
        {
            return CLibraryUtils.ForceString(ConfigurationManager.AppSettings["SkinName"], "");
        }
    }

    /// <summary>
    /// Return the image skin path that should be used for all images
    /// If a skin has been supplied for the application
    /// then that will be used otherwise try to get that 
    /// from the global folders
    /// </summary>
    public static string ImageSkinPath
    {
        get
        {
            return (string.Format("images/skin/{0}/", SkinName));
        }
    }    

    /// <summary>
    /// Return the folder in which resource files should be located
    /// </summary>
    public static string RootResourcesPath
    {
        get
        {
            return "resources/";
        }
    }

    /// <summary>
    /// Return the folder in which project based resource files should be located. Typically
    /// this folder will contain non-sensitive resources that are protected by some other kind of 
    /// filtering mechanism
    /// </summary>
    public static string ProjectResourcesPath
    {
        get
        {
            // Example: with a project value of 10 this gives "resources/private/10/".
            return (string.Format("{0}private/{1}/", RootResourcesPath,(int)ProjectNo));

        }
    }

    /// <summary>
    /// Return the global folder where global resource files can be accessed by all projects
    /// </summary>
    public static string GlobalResourcesPath
    {
        get
        {
            return RootResourcesPath + "global/";
        }
    }

    /// <summary>
    /// Return the folder in which extra images should be placed based on skinning for global objects. This is useful
    /// for all projects to share. CSS and other project specific images should be stored in the actual main 
    /// project in its respective folder.  These images is the outstanding images that needs to be stored 
    /// in the folder.
    /// </summary>
    public static string ImageGlobalPath
    {
        get
        {
            return "images/global/";
        }
    }
    /// <summary>
    /// Return the folder in which logs should be archived
    /// </summary>
    public static string ArchiveLogsPath
    {
        get
        {
            return CLibraryUtils.ForceString(ConfigurationManager.AppSettings["ArchiveLogsPath"], "");
        }
    }

    /// <summary>
    /// Returns the maximum request length configured for the server, in kilobytes
    /// </summary>
    public static long MaxRequestLength
    {
        get
        {
            // Fallback of 4096 KB (4 MB), used when the httpRuntime section cannot be read as an
            // HttpRuntimeSection.
            int RequestLengthDiskThreshold = 4096;
            System.Web.Configuration.HttpRuntimeSection section =
                ConfigurationManager.GetSection("system.web/httpRuntime")
                    as System.Web.Configuration.HttpRuntimeSection;
            if (section != null)
            {
                // HttpRuntimeSection.MaxRequestLength is in kilobytes. It is returned unchanged,
                // not converted to bytes.
                RequestLengthDiskThreshold = section.MaxRequestLength; // Size in kilobytes
            }

            return RequestLengthDiskThreshold;
        }
    }                                  

    public static bool IsIntegratedLogin
    {
        get
        {
            int retVal = CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["IsIntegratedLogin"],0);
            if (retVal == 1)
            {
                return true;
            }//end if
            return false;
        }//end get
    }

    public static bool IsIntegratedLoginSearchRecursive
    {
        get
        {
            int retVal = CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["IsIntegratedLoginSearchRecursive"], 0);
            if (retVal == 1)
            {
                return true;
            }//end if
            return false;
        }//end get
    }

    public static string IntegratedLoginDomainName
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["IntegratedLoginDomainName"], ""));
        }
    }

    public static string IntegratedLoginGroupRoleMapping
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["IntegratedLoginGroupRoleMapping"], ""));
        }
    }

    public static string IntegratedLoginIdentityProviderURL
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["IntegratedLoginIdentityProviderURL"], ""));
        }
    }

    public static string IntegratedLoginWelraviaIdentityProviderURL
    {
        get
        {
            return (CLibraryUtils.ForceString(ConfigurationManager.AppSettings["IntegratedLoginWelraviaIdentityProviderURL"], ""));
        }
    }

    public static int AccountLockGracePeriodMinutes
    {
        get
        {
            // Falls back to 30 minutes when unset.
            return (CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["AccountLockGracePeriodMinutes"], 30));
        }
    }

    public static int ResetPasswordEmailGracePeriodMinutes
    {
        get
        {
            // Falls back to 45 minutes when unset.
            return (CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["ResetPasswordEmailGracePeriodMinutes"], 45));
        }
    }
    public static int MaxFailedLoginAttempts
    {
        get
        {
            // Falls back to 5 attempts when unset.
            return (CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["MaxFailedLoginAttempts"], 5));
        }
    }

    /// <summary>
    /// Returns a read-only version of the application settings that currently apply to the application
    /// </summary>
    public static CEAppSettings AppSettings
    {
        get 
        {
            // Reading this creates the project handler on first use.
            return (CAppManager.ProjectHandler.AppSettings); 
        }
    }

    /// <summary>
    /// Return the internal project ID that applies to the currently running project site. You use this 
    /// static number to distinguish the project specific handler and other parameters
    /// </summary>
    public static enCInternalProject ProjectNo
    {
        get 
        {
            // A missing or unrecognised InternalProjectNo becomes UNKNOWN. That selects the base
            // handler, and project paths then use UNKNOWN's numeric value.
            return (CUtils.ForceValidEnumValue<enCInternalProject>(ConfigurationManager.AppSettings["InternalProjectNo"],enCInternalProject.UNKNOWN));
        }
    }
     /// <summary>
    /// Return the current project handler based on what project is currently being handled
    /// </summary>
    public static CProjectHandlerBase ProjectHandler
    {
        get
        {
            // The handler is picked from ProjectNo only while the static is null, then reused for
            // the life of the application domain. A later change to the setting does not swap it.
            if (m_projectHandler == null)
            {
                switch (ProjectNo)
                {
                    case enCInternalProject.P865:
                        {
                            m_projectHandler = new CProjectHandler865();
                            break;
                        }
                    case enCInternalProject.P893:
                        {
                            m_projectHandler = new CProjectHandler893();
                            break;
                        }
                    case enCInternalProject.P895:
                        {
                            m_projectHandler = new CProjectHandler895();
                            break;
                        }

                    case enCInternalProject.P10:
                        {
                            m_projectHandler = new CProjectHandler10();
                            break;
                        }
                    case enCInternalProject.P887:
                        {
                            m_projectHandler = new CProjectHandler887();
                            break;
                        }
                    case enCInternalProject.P891:
                        {
                            m_projectHandler = new CProjectHandler891();
                            break;
                        }
                    case enCInternalProject.P932:
                        {
                            m_projectHandler = new Project932.CProjectHandler932();
                            break;
                        }
                    case enCInternalProject.P922:
                        {
                            m_projectHandler = new CProjectHandler922();
                            break;
                        }
                    case enCInternalProject.P948:
                        {
                            m_projectHandler = new CProjectHandler948();
                            break;
                        }
                    case enCInternalProject.P947:
                        {
                            m_projectHandler = new Project947.CProjectHandler947();
                            break;
                        }
                    case enCInternalProject.P968:
                        {
                            m_projectHandler = new CProjectHandler968();
                            break;
                        }
                    case enCInternalProject.P969:
                        {
                            m_projectHandler = new CProjectHandler969();
                            break;
                        }
                    case enCInternalProject.P974:
                        {
                            m_projectHandler = new CProjectHandler974();
                            break;
                        }
                    case enCInternalProject.P977:
                        {
                            m_projectHandler = new CProjectHandler977();
                            break;
                        }
                    case enCInternalProject.P979:
                        {
                            m_projectHandler = new CProjectHandler979();
                            break;
                        }
                    case enCInternalProject.P984:
                        {
                            m_projectHandler = new CProjectHandler984();
                            break;
                        }
                    case enCInternalProject.P993:
                        {
                            m_projectHandler = new Project993.CProjectHandler993();
                            break;
                        }
                    case enCInternalProject.P1024:
                        {
                            m_projectHandler = new Project1024.CProjectHandler1024();
                            break;
                        }
                    case enCInternalProject.P1010:
                        {
                            m_projectHandler = new Project1010.CProjectHandler1010();
                            break;
                        }
                    case enCInternalProject.P1047:
                        {
                            m_projectHandler = new Project1047.CProjectHandler1047();
                            break;
                        }
                    case enCInternalProject.P1088:
                        {
                            m_projectHandler = new Project1088.CProjectHandler1088();
                            break;
                        }
                    // Any project without a handler of its own, including UNKNOWN, gets
                    // CProjectHandlerBase.
                    default:
                        {
                            m_projectHandler = new CProjectHandlerBase();
                            break;
                        }
                }
            }
            return (m_projectHandler);
        }//end get
    }//end prop

    /// <summary>
    /// Static method for getting an application setting
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultVal"></param>
    /// <returns></returns>
    public static string GetApplicationSetting(string key, string defaultVal = "")
    {
        // A missing key returns defaultVal, which is "" unless one is passed.
        return CLibraryUtils.ForceString(ConfigurationManager.AppSettings[key], defaultVal);
    }//end method

    /// <summary>
    /// Example: ";one;;two;" gives ["one", "two"]. Whitespace is not trimmed, so "one; two" yields
    /// " two" with a leading space.
    /// </summary>
    private static string[] getEmailsListFromString(string emailStr)
    {
        char[] trimChars = new char[] { ';' };

        string[] retVal;
         var finalEmailStr= CLibraryUtils.ForceString(emailStr, "");
        
           // Strips separators at both ends. Split with RemoveEmptyEntries also drops empty pieces
           // in the middle.
           finalEmailStr=     finalEmailStr.TrimStart(trimChars);
           finalEmailStr = finalEmailStr.TrimEnd(trimChars);

        retVal = finalEmailStr.Split(trimChars, StringSplitOptions.RemoveEmptyEntries);

        // Split never returns null, so only the empty case applies here. A missing or blank
        // setting yields a single default address instead of an empty array, so callers always get
        // at least one recipient.
        if (retVal == null || !retVal.Any())
        {
            retVal = new string[] { "admin@mail.example" };
        }//end if
        return (retVal);
    }
}
