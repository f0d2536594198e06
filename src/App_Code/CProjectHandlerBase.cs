using Base.Business.Entities;
using Base.Business.Entities.Files;
using Base.Business.Entities.Generated;
using Base.Business.Entities.ModuleSetting;
using Base.Service.Client;
using CalculationEngine;
using Controller;
using Welravia.Library.Attributes;
using Welravia.Library.Core;
using Welravia.Library.AppException;
using Welravia.Library.Entities;
using Welravia.Library.Utils;
using Welravia.Library.Utils.Json;
using Welravia.Web.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Web;
using System.Web.Caching;
using static Base.Business.Entities.ModuleSetting.CModuleExportSetting;
using Base.Service.Client.Generated;
using AppModuleUtils = CalculationEngine.AppModuleUtils;
using CCalculationUtils = CalculationEngine.CCalculationUtils;

/// <summary>
/// The handler base class which provides an overridable implementation method for project specific functions
/// </summary>
public class CProjectHandlerBase
{
    /// <summary>
    /// This key is shared by every handler instance; ControllerRoutes stores the registered route
    /// map under it.
    /// </summary>
    public const string CACHE_KEY_CONTROLLER_ROUTES_DEFINITION = "ControllerRoutesDefinition";

    private CAppConfiguration m_appConfig;
    private CBrowserConfiguration m_browserConfig;
    private CUserHandler m_userHandler;
    private CRoleHandler m_roleHandler;
    private CModelHandler m_modelHandler;
    private CPluginHandlerBase m_pluginHandler;
    private bool m_checkSessionDirty = false;

    /// <summary>
    /// This project's Application number.
    /// </summary>
    /// <value>The Application project number</value>
    public int ProjectNo { get; private set; }

    public enCInternalProject InternalProjectNo { get; private set; }

    public Dictionary<string, string> ControllerRoutes
    {
        get
        {
            // Routes are built once and cached with an absolute 45-minute expiry. A change to
            // ApplicationRegisterRoutes is picked up only after expiry or a cache clear. A null
            // result from an override is cached as an empty map, so every route lookup misses
            // until then.
            Dictionary<string, string> dict = CCacheManager.GetCacheItem(CACHE_KEY_CONTROLLER_ROUTES_DEFINITION) as Dictionary<string, string>;
            if (dict == null)
            {
                dict = ApplicationRegisterRoutes(null);
                if (dict == null)
                    dict = new Dictionary<string, string>();
                CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_CONTROLLER_ROUTES_DEFINITION, dict, 45);//set to 45 minutes, the default expiry time
            }
            return dict;
        }
    }

    #region Application handler function overrides

    public virtual CEAppSettings AppSettings
    {
        get
        {
            // A new settings object is built and configured on every access, so a caller's changes
            // do not carry over to later reads.
            CEAppSettings settings = new CEAppSettings();
            ConfigureAppSetting(settings);
            return settings;
        }
    }

    public virtual CAppConfiguration AppConfiguration
    {
        get
        {
            if(m_appConfig == null)
                m_appConfig = new CAppConfiguration();
            return m_appConfig;
        }
    }

    public virtual CBrowserConfiguration BrowserConfiguration
    {
        get
        {
            if(m_browserConfig == null)
                m_browserConfig = new CBrowserConfiguration();
            return m_browserConfig;
        }
    }

    /// <summary>
    /// Integrated login whether enabled or not.
    /// </summary>
    public virtual bool IsIntegratedLoginEnabled
    {
        // Integrated login needs both the application switch and the site's
        // ForceImpersonationAuthentication; either one being off disables it.
        get { return CAppManager.IsIntegratedLogin && CModuleManager.SiteSettings.ForceImpersonationAuthentication; }
    }
    #endregion

    #region Application managed instance properties for project specific instances and access
    /// <summary>
    /// The project specific user manager structure
    /// </summary>
    public virtual CUserHandler UserManager
    {
        get
        {
            if (m_userHandler == null)
                m_userHandler = new CUserHandler();
            return m_userHandler;
        }
        protected set { m_userHandler = value; }
    }

    /// <summary>
    /// The project specific roles manager structure
    /// </summary>
    public virtual CRoleHandler RoleManager
    {
        get
        {
            if (m_roleHandler == null)
                m_roleHandler = new CRoleHandler();
            return m_roleHandler;
        }
        protected set { m_roleHandler = value; }
    }

    /// <summary>
    /// The project specific plugin manager structure
    /// </summary>
    public virtual CPluginHandlerBase PluginManager
    {
        get
        {
            if (m_pluginHandler == null)
                m_pluginHandler = new CPluginHandlerBase();
            return m_pluginHandler;
        }
        protected set { m_pluginHandler = value; }
    }

    /// <summary>
    /// The project specific model manager structure
    /// </summary>
    public virtual CModelHandler ModelManager
    {
        get
        {
            if (m_modelHandler == null)
                m_modelHandler = new CModelHandler();
            return m_modelHandler;
        }
        protected set { m_modelHandler = value; }
    }
    #endregion

    #region Application level methods for rendering template entity JSON, the manifest file and user cache file
    /// <summary>
    /// Get's the project's entity manager rendering javascript generated from the template CProjectEntities.js file.
    /// </summary>
    /// <returns>The tokenized version of the project's entity class used for working with Entities</returns>
    public virtual string GetEntitiesRenderer()
    {
        return "";
    }

    /// <summary>
    /// Get's the project's UserCache rendering javascript contents from it's template javascript file.
    /// </summary>
    /// <returns></returns>
    public virtual string GetUserCacheRenderer()
    {
        return "";
    }

    /// <summary>
    /// Get's the project's Manifest rendering javascript contents from it's template javascript file.
    /// </summary>
    /// <returns></returns>
    public virtual string GetManfiestRenderer()
    {
        return "";
    }

    public virtual List<string> GetModuleSettingCustomCacheFileNames(enCEModule moduleID)
    {
        List<string> names = new List<string>();
        return names;
    }

    public virtual NameValueCollection GetDynamicStylesheetTokens()
    {
        return new NameValueCollection();
    }

    public virtual void PopulateModulePageTokens(NameValueCollection tokens)
    {
        // This is a default token only; an override that calls base can replace it by assigning
        // the same key.
        tokens["<ICONS_FOLDER>"] = "icons/";
    }
    #endregion

    #region CProjectHandlerBase construction and initialization
    /// <summary>
    /// The project number comes from CAppManager.ProjectNo, and Init runs only after ProjectNo and
    /// InternalProjectNo are set.
    /// </summary>
    public CProjectHandlerBase()
        : base()
    {
        setProject((int)CAppManager.ProjectNo);
        Init();
    }

    public CProjectHandlerBase(int mProjectNo)
        : base()
    {
        setProject(mProjectNo);
        Init();
    }

    /// <summary>
    /// Set's this object ProjectNo property value
    /// </summary>
    /// <param name="mProjectNo"></param>
    private void setProject(int mProjectNo)
    {
        // ProjectNo is stored before validation. The constructor then throws if the number maps to
        // the zero value of enCInternalProject, so no handler is created with such a number.
        ProjectNo = mProjectNo;

        InternalProjectNo = CUtils.ForceValidEnumValue<enCInternalProject>(mProjectNo.ToString());

        if (InternalProjectNo == 0)
            throw new ArgumentException("Specified project no is either invalid or non-existent; valid project no is required.");
    }

    /// <summary>
    /// This virtual call comes from the base constructor, so an override runs before the derived
    /// class's constructor body and cannot rely on state that body sets.
    /// </summary>
    protected virtual void Init()
    {
        //set default role manager for this
        RolePermissionSetting = new CUserRolePermissionSetting() 
        {
        };
    }
    #endregion

    #region CProjectHandlerBase object instance methods and properties
    public virtual CReportHandlerBase GetReportHandlerInstance()
    {
        return new CReportHandlerBase();
    }

    public virtual CLoggerBase GetLoggerInstance()
    {
        return new CLoggerBase();
    }

    /// <summary>
    /// Checks whether or not can still get entity metadata to render if the session has expired.
    /// </summary>
    /// <param name="moduleID">The module identifier.</param>
    /// <param name="strParams">The string parameters.</param>
    /// <returns>Whether or not can still render the entity metadata if session has expired</returns>
    public virtual bool EntityMetadataCanAccessSessionExpired(int moduleID, string strParams)
    {
        return false;
    }

    /// <summary>
    /// Returns the list of entity properties for a supplied module and optional SELECT statement.
    /// </summary>
    /// <param name="moduleID">The module id</param>
    /// <param name="strParams">The module parameter identifying the editor metadata requested</param>
    /// <returns>List of metadata properties for the supplied module</returns>
    public virtual CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
    {
        CPropertyDetails metadata = new CPropertyDetails();
        CPropertyDetail c = null;
        int o = 0;
        bool removeHidden = false;

        // Module 3000 expects strParams of the form "{moduleID}_{suffix}", e.g.
        // "1202_AdminEditRole". Every other module is matched on the bare strParams. An unmatched
        // combination returns empty metadata.
        switch (moduleID)
        {
            //========================================================
            case 3000: //admin
                #region admin 
                if (IsDynamicModuleParam(strParams, 1202, "AdminEditRole"))
                {
                    metadata = CUtils.GetPropertyDetailListForType(typeof(CEClassificationPlatformRole));
                    string[] propertyNames = new string[] {
						"ClassificationID",
						"PlatformID",
					};

                    // findProperty returns null for an unknown name, so each property named here
                    // must exist on the entity type or a NullReferenceException follows.
                    // RenderDisplayOrder counts up from 0: Name 0, ClassificationID 1, PlatformID
                    // 2, RoleComponents 3.
                    c = findProperty<CEClassificationPlatformRole>(metadata, p => p.Name);
                    c.IsRenderVisible = true;
                    c.RenderDisplayOrder = o++;
                    c.SetValidationMaxLength(50);
                    c.Validation.IsRequired = true;

                    foreach (string name in propertyNames)
                    {
                        c = findProperty(metadata, name);

                        c.IsRenderVisible = true;
                        c.RenderDisplayOrder = o++; //column rendering order
                        c.Validation.IsRequired = true;
                        c.DataType = enCDataFormat.esint64; //render as select HTML, populate from foreign key table
                        c.Validation.ExcludeLookupNumericDefault = true;
                    }
                    findProperty<CEClassificationPlatformRole>(metadata, p => p.ClassificationID).DisplayName = "Classification";
                    findProperty<CEClassificationPlatformRole>(metadata, p => p.PlatformID).DisplayName = "Platform";
                    c = findProperty<CEClassificationPlatformRole>(metadata, p => p.RoleComponents);
                    c.DisplayName = "Permissions";
                    c.IsRenderVisible = true;
                    c.RenderDisplayOrder = o++;
                    c.DataType = enCDataFormat.eslist;//render as datagrid
                }
                else if (IsDynamicModuleParam(strParams, 1202, "AdminEditDefaultAccessRole"))
                {
                    metadata = CUtils.GetPropertyDetailListForType(typeof(CEPlatformDefaultRequestRole));

                    c = findProperty<CEPlatformDefaultRequestRole>(metadata, p => p.PlatformIDName);
                    c.DisplayName = "Platform";
                    c.IsEditable = false;
                    c.IsRenderVisible = true;
                    c.RenderDisplayOrder = o++;

                    c = findProperty<CEPlatformDefaultRequestRole>(metadata, p => p.RoleID);
                    c.DisplayName = "Assigned Role";
                    c.IsRenderVisible = true;
                    c.RenderDisplayOrder = o++;
                    c.DataType = enCDataFormat.esint64; //render as select HTML, populate from foreign key table
                    c.Validation.ExcludeLookupNumericDefault = true;
                }
                #endregion
                break;

            //studies
            //========================================================
            default:
                #region !studies
                switch (strParams)
                {
                    case "EditorStudy":
                    case "EditorStudyExportMode":
                        metadata = CUtils.GetPropertyDetailListForType(typeof(CEStudy));
                        string nameP = CUtils.GetPropertyName<CEStudy>((CEStudy p) => p.Name);
                        string[] pnames = new string[] {
							nameP,													
						};

                        foreach (string name in pnames)
                        {
                            c = findProperty(metadata, name);

                            if (name == nameP)
                            {
                                c.Validation.IsRequired = true; //supply manually
                            }
                            c.IsRenderVisible = true;
                            c.RenderDisplayOrder = o++; //column rendering order
                        }

                        removeHidden = true;
                        break;

                    case "EditorCompanyUserSearch":
                        metadata = CUtils.GetPropertyDetailListForType(typeof(CEUser));

                        c = findProperty<CEUser>(metadata, p => p.Username);
                        c.DisplayName = "Username";
                        c.IsRenderVisible = true;
                        c.RenderDisplayOrder = o++;
                        c.RenderDetail.EditorRenderFieldOptions = new { revOptions = CEditorRenderField.SortEnum(enColUser.Username) };

                        c = findProperty<CEUser>(metadata, p => p.FirstName);
                        c.DisplayName = "First Name";
                        c.IsRenderVisible = true;
                        c.RenderDisplayOrder = o++;
                        c.RenderDetail.EditorRenderFieldOptions = new { revOptions = CEditorRenderField.SortEnum(enColUser.FirstName) };

                        c = findProperty<CEUser>(metadata, p => p.LastName);
                        c.DisplayName = "Last Name";
                        c.IsRenderVisible = true;
                        c.RenderDisplayOrder = o++;
                        c.RenderDetail.EditorRenderFieldOptions = new { revOptions = CEditorRenderField.SortEnum(enColUser.LastName) };

                        removeHidden = true;
                        break;

                    case "EditorKeyOpinionLeaderSearch":
                        metadata = CUtils.GetPropertyDetailListForType(typeof(CEKeyOpinionLeader));

                        // This extra column takes display order 0, ahead of Name, Title and
                        // Organization.
                        c = new CPropertyDetail();
                        c.IsRenderVisible = true;
                        c.RenderDisplayOrder = o++;
                        c.RenderDetail.EditorRenderFieldOptions = new { fieldName = "kol_profile" };
                        metadata.Add(c);

                        c = findProperty<CEKeyOpinionLeader>(metadata, p => p.Name);
                        c.DisplayName = "Name";
                        c.IsRenderVisible = true;
                        c.RenderDisplayOrder = o++;
                        c.RenderDetail.EditorRenderFieldOptions = new { revOptions = CEditorRenderField.SortEnum(enColKeyOpinionLeader.Name) };

                        c = findProperty<CEKeyOpinionLeader>(metadata, p => p.Title);
                        c.DisplayName = "Title";
                        c.IsRenderVisible = true;
                        c.RenderDisplayOrder = o++;
                        c.RenderDetail.EditorRenderFieldOptions = new { revOptions = CEditorRenderField.SortEnum(enColKeyOpinionLeader.Title) };

                        c = findProperty<CEKeyOpinionLeader>(metadata, p => p.Organization);
                        c.DisplayName = "Organization";
                        c.IsRenderVisible = true;
                        c.RenderDisplayOrder = o++;
                        c.RenderDetail.EditorRenderFieldOptions = new { revOptions = CEditorRenderField.SortEnum(enColKeyOpinionLeader.Organization) };

                        removeHidden = true;
                        break;
                }
                #endregion
                break;
        }
        // Only the study branches set removeHidden. The admin branches return every property of
        // the type, including invisible ones.
        if (removeHidden)
        {
            metadata.RemoveAll(p => !p.IsRenderVisible);
        }

        return metadata;
    }

    /// <summary>
    /// Called when requesting to check the redirect parameters for a specific module redirect page before page redirect
    /// </summary>
    /// <param name="methodRequest">The method request containing the requested controller's redirect module name.</param>
    /// <param name="name">Redirect module parameter URL segment name</param>
    /// <param name="URL">Redirected module URL</param>
    /// <param name="queryString">Redirected module query string</param>
    /// <returns>Object containing parameters about the PRE-SPECIFIED module redirect page</returns>
    public virtual CModuleRedirectParam GetModuleRedirectParam(CWebMethodRequest methodRequest, string name, string URL, NameValueCollection queryString)
    {
        CModuleRedirectParam param = null;

        switch (name)
        {
            case "controller":
                // Only the "controller" redirect name is handled, and the target is the controller
                // registered under the rn query value. An unknown route is logged rather than
                // thrown, and the method returns null.
                string controllerRouteName = queryString["rn"];

                if (CLibraryUtils.ForceString(controllerRouteName) != "")
                {
                    CControllerBase controller = GetController<CControllerBase>(controllerRouteName, true) as CControllerBase;
                    if (controller != null)
                    {
                        param = controller.GetModuleRedirectParam(methodRequest, name, URL, queryString);
                    }
                    else
                    {
                        string message = string.Format("Controller route name of \"{0}\" was not found for requested module redirect URL: {1}", controllerRouteName, URL);

                        CUtils.Log(new Exception(message), false);
                    }
                }
                break;
        }

        return param;
    }

    /// <summary>
    /// Is a particular AjaxParam request a specific module's UX dynamic action param.
    ///  Returns whether or not an AjaxParam is of specific module parameter
    /// </summary>
    /// <param name="strParams">The query string params.</param>
    /// <param name="moduleID">The module identifier of the module.</param>
    /// <param name="suffixParamName">Name of the suffix param (e.g. AdminEditSysTemplate).</param>
    /// <returns>Whether or not if specified is a specfic module's param</returns>
    protected bool IsDynamicModuleParam(string strParams, int moduleID, string suffixParamName)
    {
        // The comparison is exact and case-sensitive: moduleID 1202 with suffix "AdminEditRole"
        // matches only "1202_AdminEditRole".
        return (strParams == string.Format("{0}_{1}", moduleID, suffixParamName));
    }

    /// <summary>
    /// Returns an object that when populated reflects additionally to be included properties
    ///  that the developer wishes to allow be in the User session.  The object will be set
    ///  into the Session as object so cast back must be possible in the implementation for
    ///  any project specific custom user session properties info.
    /// </summary>
    /// <returns>The custom extra information to be stored in the user session.</returns>
    public virtual object GetUserSessionExtra()
    {
        return null;
    }

    /// <summary>
    /// Find PropertyDetail instance from List by string name for a specific module. If not found returns null.
    /// </summary>
    /// <param name="list"></param>
    /// <param name="searchPropName"></param>
    /// <returns></returns>
    protected virtual CPropertyDetail findProperty(CPropertyDetails list, string searchPropName)
    {
        // Returns the first detail whose Name equals the search name case-sensitively; a null list
        // or no match gives null.
        CPropertyDetail foundItem = null;
        if (list != null)
        {
            searchPropName = CLibraryUtils.ForceString(searchPropName);
            foreach (CPropertyDetail item in list)
            {
                if (item.Name.Equals(searchPropName, StringComparison.InvariantCulture))
                {
                    foundItem = item;
                    break;
                }
            }
        }

        return foundItem;
    }

    /// <summary>
    /// Find PropertyDetail instance from List by typed property selector for a specific module. If not found returns null.
    /// </summary>
    /// <param name="list"></param>
    /// <param name="propExpression"></param>
    /// <returns></returns>
    protected virtual CPropertyDetail findProperty<T>(CPropertyDetails list, System.Linq.Expressions.Expression<Func<T, object>> propExpression)
    {
        return findProperty(list, CUtils.GetPropertyName<T>(propExpression));
    }

    /// <summary>
    /// Sets the data type override for the property that matches the required for the datatype , returns null if match was not found.
    /// </summary>
    /// <param name="list"></param>
    /// <param name="searchPropName"></param>
    /// <param name="match"></param>
    /// <param name="newValue"></param>
    protected CPropertyDetail setPropertyDataType(ref CPropertyDetails list, String searchPropName, enCDataFormat match, enCDataFormat newValue)
    {
        // The type changes only when the current DataType equals match. Otherwise the result is
        // null even if the property exists.
        CPropertyDetail foundItem = findProperty(list, searchPropName);
        if (foundItem != null && foundItem.DataType == match)
        {
            foundItem.DataType = newValue;
        }
        else
        {
            foundItem = null;
        }
        return foundItem;
    }

    /// <summary>
    /// Sets the data type override for the property whatever its current type; returns null if the property was not found.
    /// </summary>
    protected CPropertyDetail setPropertyDataType(ref CPropertyDetails list, String searchPropName, enCDataFormat newValue)
    {
        CPropertyDetail foundItem = findProperty(list, searchPropName);
        if (foundItem != null)
        {
            foundItem.DataType = newValue;
        }
        return foundItem;
    }

    /// <summary>
    /// Sets the data type override and the quick edit control of the property (RenderDetail.EditorRenderFieldOptions); returns null if the property was not found.
    /// </summary>
    protected CPropertyDetail setPropertyDataType(ref CPropertyDetails list, String searchPropName, enCDataFormat newValue, enCDataQuickEditControlType controlType)
    {
        CPropertyDetail foundItem = setPropertyDataType(ref list, searchPropName, newValue);
        if (foundItem != null)
        {
            // This replaces any EditorRenderFieldOptions already set on the property.
            foundItem.RenderDetail.EditorRenderFieldOptions = new { QuickEditControlType = controlType.ToString() };
        }
        return foundItem;
    }

    /// <summary>
    /// Add a new Property Detail by property from path location. If the property provided by the PropertyDetail
    /// is not provided the attempt to determine the property name will be made or if the item provided has its
    /// type pre-configured then the manual specification will be preserved and the expression used specified as
    /// the target Name property. Adds it to the list matching the type provided and returns the added instance.
    /// </summary>
    /// <param name="list"></param>
    /// <param name="expression"></param>
    /// <param name="item"></param>
    protected CPropertyDetail addPropertyFromPath<T>(ref CPropertyDetails list, Expression<Func<T, object>> expression, CPropertyDetail item = null)
    {
        if (item == null)
        {
            item = new CPropertyDetail();
        }

        // Name is the dotted path, e.g. "Parent.Child". While DataType is still esnull, the type
        // is inferred from the last segment on its declaring type; a preset DataType is kept.
        // IsNullable ends true only for Nullable<T> properties, so reference types and preset
        // types are marked non-nullable.
        item.Name = CLibraryUtils.GetPropertyPath<T>(expression);
        item.IsNullable = false;
        if (item.DataType == enCDataFormat.esnull)
        {
            string[] parts = item.Name.Split(new string[] { "." }, StringSplitOptions.None);
            Type propParentType = null;
            if (parts.Length == 1)
            {
                propParentType = typeof(T);
            }
            else
            {
                propParentType = CUtils.GetPropertyPathParentType<T>(expression);
            }
            if (propParentType != null)
            {
                PropertyInfo info = propParentType.GetProperty(parts.Last());
                item.DataType = CUtils.GetDataFormatForType(info.PropertyType);
                item.IsNullable = Nullable.GetUnderlyingType(info.PropertyType) != null;
            }
        }
        // Every added detail is visible and editable, and list must be non-null.
        item.IsRenderVisible = true;
        item.IsEditable = true;
        list.Add(item);
        return item;
    }

    /// <summary>
    /// Configures the application database settings based on a provided custom configuration object.  The default will configure
    ///  the settings based on a default CAppSettings object.  The object is a late casted instance so that the object can be cast
    ///  to the particular CAppSettings required type for the application
    /// </summary>
    /// <returns></returns>
    public virtual CAppSettings ConfigureAppSetting(object appSettings)
    {
        return ConfigureAppSetting(appSettings, null);
    }

    public virtual CAppSettings ConfigureAppSetting(object appSettings, Type entityType)
    {
        // appSettings must derive from CAppSettings, or the cast throws InvalidCastException.
        CAppSettings settings = (CAppSettings)appSettings;
        settings.LogFolder = CAppManager.ArchiveLogsPath;
        return settings;
    }

    /// <summary>
    /// Get the download file details for the particular download file type identifier
    /// </summary>
    /// <param name="downloadTypeID"></param>
    /// <returns></returns>
    public virtual CFileDownloadDetail GetDownloadFileDetail(string downloadTypeID)
    {
        CFileDownloadDetail downloadDetail = null;

        switch (downloadTypeID)
        {
            case "editor": //download from editor renderer
                // FileID takes precedence; RepositoryResourceID is used only when FileID is
                // missing or 0. An external file yields a redirect with no FilePath, and a missing
                // file yields null.
                int fileID = CLibraryUtils.ForceInt(HttpContext.Current.Request.QueryString["FileID"]);
                if (fileID == 0)
                {
                    int resID = CLibraryUtils.ForceInt(HttpContext.Current.Request.QueryString["RepositoryResourceID"]);
                    CERepositoryResource res = resID != 0 ? CSCRepositoryResource.Instance().GetByPrimaryKey(resID) : null;
                    if (res != null && res.ResourceID != 0)
                    {
                        fileID = CLibraryUtils.ForceInt(res.FileID);
                    }
                }
                CEFile file = fileID != 0 ? CSCFile.Instance().GetByPrimaryKey(fileID) : null;
                if (file != null && file.FileID != 0)
                {
                    downloadDetail = new CFileDownloadDetail();

                    if (file.IsExternal)
                    {
                        downloadDetail.IsRedirect = true;
                        downloadDetail.RedirectURL = file.ExternalLink;
                    }
                    else
                    {
                        downloadDetail.FilePath = PluginManager.GetEditorFilePath(file);
                        downloadDetail.ExportFileName = file.Name;
                    }
                }
                break;

            default:
                // Other ids go to the controller named by the rn query value, resolved through
                // CAppManager.ProjectHandler rather than this instance. Without rn, or with an
                // unknown route, the result is null.
                string controllerRouteName = CLibraryUtils.ForceString(HttpContext.Current.Request.QueryString["rn"]);

                if (controllerRouteName != "")
                {
                    CControllerBase controller = CAppManager.ProjectHandler.GetController<CControllerBase>(controllerRouteName, true);

                    if (controller != null)
                    {
                        downloadDetail = controller.GetDownloadFileDetail(downloadTypeID);
                    }
                }
                break;
        }
        return downloadDetail;
    }

    /// <summary>
    /// Disable any login constraints for a specific file download type id
    /// </summary>
    /// <param name="downloadTypeID">Download type identifier</param>
    /// <returns>Whether should disable login constraints for file download type id</returns>
    public virtual bool IsDownloadFileDisableLogin(string downloadTypeID)
    {
        return false;
    }
    #endregion

    #region CHandlerBase application email template methods
    /// <summary>
    /// Define this method to build the tokens for a template file name identifier. By default the method simply returns
    ///  the supplied tokens variable
    /// </summary>
    /// <param name="detail">Email detail in which this method is populating tokens in</param>
    /// <param name="templateFileName">Template file name for which detail is being created.</param>
    /// <param name="param">Supporting parameters for the build (e.g. entity data encoded to JSON)</param>
    /// <returns></returns>
    public virtual void EmailPopulateTemplateTokens(CEmailDetail detail, string templateFileName, string paramJSON, ref NameValueCollection tokens)
    {
        //global tokens
        tokens["%%SITE_URL%%"] = CAppManager.SiteURL;
        tokens["%%CONTACT_US_EMAIL%%"] = CAppManager.ContactUsEmail;
        tokens["%%APP_NAME_HTML%%"] = Welravia.Web.Utils.CUtils.HtmlEncode(CAppManager.AppName);
        tokens["%%FONT_STYLE%%"] = "font-family: Arial";

        if (IsIntegratedLoginEnabled)
        {
            // When integrated login is enabled, the conditional template section is wrapped in an
            // HTML comment and so hidden. Otherwise the markers are blanked and the section shows.
            tokens["%%TAG_START_CONDITIONAL_INTEGRATED_LOGIN%%"] = "<!--";
            tokens["%%TAG_END_CONDITIONAL_INTEGRATED_LOGIN%%"] = "-->";
        }
        else
        {
            tokens["%%TAG_START_CONDITIONAL_INTEGRATED_LOGIN%%"] = "";
            tokens["%%TAG_END_CONDITIONAL_INTEGRATED_LOGIN%%"] = "";
        }
    }

    public virtual bool EmailFromTemplate(ref CEmailDetail detail, string templateFileName, string paramJSON, bool isGlobalScope = false)
    {
        bool value = false;

        templateFileName = CLibraryUtils.ForceString(templateFileName);
        // The check is case-sensitive, so "Welcome.HTML" becomes "Welcome.HTML.html".
        if (!templateFileName.EndsWith(".html"))
            templateFileName += ".html";

        // This call is outside the try, so a missing template throws ArgumentException to the
        // caller instead of returning false. Only failures in token replacement and sending are
        // logged and reported as false.
        detail = EmailPopulateDetailFromTemplate(templateFileName, detail, paramJSON, isGlobalScope);

        try
        {
            detail.ReplaceMessageTokens(true);
            detail.SendApplicationEmail();
            value = true;
        }
        catch (Exception ex)
        {
            CUtils.Log(ex, false);
        }

        return value;
    }

    /// <summary>
    /// Populates an existing or new email detail object based on a template file name and param
    ///  supplied to the method for it's building routine.  If the template file name isn't supplied
    ///  0 to build tokens.
    /// </summary>
    /// <param name="templateFileName">Template file name of the template that should be built based on returned object.</param>
    /// <param name="detail">Optional email detail instance supplied as an argument to the method</param>
    /// <param name="paramJSON">Data encoded in JSON format to be used to insert values into tokens</param>
    /// <param name="isGlobalScope">Whether or not the template file is a global scoped template</param>
    public virtual CEmailDetail EmailPopulateDetailFromTemplate(string templateFileName, CEmailDetail detail = null, string paramJSON = null, bool isGlobalScope = false)
    {
        CEmailDetail rdetail = detail;
        if (rdetail == null)
        {
            rdetail = new CEmailDetail();
        }

        // An empty template name returns the given or new detail untouched, with no tokens added.
        if (CLibraryUtils.ForceString(templateFileName) != "")
        {
            // The path is relative to the site root, under the global or project resources folder.
            // The body is wrapped in a div whose %%FONT_STYLE%% token is filled by
            // EmailPopulateTemplateTokens and replaced later with the other tokens.
            string file = HttpContext.Current.Server.MapPath(string.Format("~/{0}{1}", isGlobalScope ? CAppManager.GlobalResourcesPath : CAppManager.ProjectResourcesPath, templateFileName));
            if (File.Exists(file))
            {
                rdetail.Body = string.Format("<div style='%%FONT_STYLE%%;'>{0}</div>", File.ReadAllText(file));
                rdetail.IsBodyHTML = true;
            }
            else
            {
                throw new ArgumentException("Template file name provided does not exist: " + templateFileName);
            }

            NameValueCollection tokens = rdetail.Tokens;
            EmailPopulateTemplateTokens(rdetail, templateFileName, paramJSON, ref tokens);
        }

        return rdetail;
    }
    #endregion

    #region CHandlerBase online model methods
    /// <summary>
    /// Defines a method that users can customize when creating a new scenario instance. The purpose is so that the caller
    ///  of the method can then hit the database for things like the default scenario record etc.
    /// </summary>
    /// <param name="scenario">The new online model scenario</param>
    /// <returns>The online model scenario instance after being configured</returns>
    public virtual CEModelScenario OnlineModelConfigureDefaultScenario(CEModelScenario scenario)
    {
        return scenario;
    }

    /// <summary>
    /// After the application has saved a scenario and completes the calculation then this method is called to additionally
    /// customize the model contents of the scenario pieces.
    /// </summary>
    /// <param name="modelScenario"></param>
    public virtual void OnlineModelOnSaveScenario(CEModelScenarioJSON modelScenario)
    {

    }
    #endregion
    #region Authorization Methods
    public int AuthUserID
    {
        get
        {
            // Session validation runs at most once per handler instance, on the first read. A
            // nonzero DebugUserID then takes precedence over the session value.
            if (!m_checkSessionDirty)
            {
                m_checkSessionDirty = true;

                //validate session wrt database and currently changed mappings
                CAppManager.ActiveSessions.ValidateSession(HttpContext.Current);
            }

            //debug user only for testing and cannot be used as a compromise for security holes
            if (CAppManager.DebugUserID != 0)
            { return (int)CAppManager.DebugUserID; }
            else
            {
                // Without a session the id is 0, as it is when AuthUserID is absent or
                // non-numeric.
                if (HttpContext.Current.Session != null)
                    return CLibraryUtils.ForceInt(HttpContext.Current.Session["AuthUserID"], 0);
                return 0;
            }
        }
    }

    public virtual string GetUserCacheVersion()
    {
        return "";
    }
    #endregion

    #region Role/Permission Methods

    /// <summary>
    /// Gets or sets the user role permission setting which intializes based by default on project handler
    ///  for which all permissions methods and behaviours can be customized by modifying the setting object
    ///  that is being used.  By default uses CModuleUserRolePermission object
    /// </summary>
    public CUserRolePermissionSetting RolePermissionSetting
    {
        get;
        set;
    }

    /// <summary>
    /// Builds the security cache key for an entity by the type of entity and id
    /// </summary>
    public string SecurityCacheEntityKey<T>(object id)
    {
        // For example, id 42 gives "SecurityEntity_" + the type's full name + "_42". Clearing
        // needs the same T and id.
        return string.Format("SecurityEntity_{0}_{1}", typeof(T).FullName, id);
    }

    /// <summary>
    /// Clear an entity from the security cache for permissions management purposes by the type of entity and id
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="id"></param>
    public void ClearSecurityCachedEntity<T>(object id)
    {
        CCacheManager.ClearCacheByKey(SecurityCacheEntityKey<T>(id));
    }

    public CEClassificationPlatformRole CachedClassificationPlatformRole(int roleID)
    {
        CEClassificationPlatformRole foundItem = null;

        string key = SecurityCacheEntityKey<CEClassificationPlatformRole>(roleID);
        // Null results are not cached, so an unknown role id reaches PluginManager on every call.
        // Edits to a cached role need ClearSecurityCachedEntity with the same type and id before
        // they show here.
        foundItem = CCacheManager.GetCacheItem(key) as CEClassificationPlatformRole;
        if (foundItem == null)
        {
            foundItem = PluginManager.GetByPrimaryKey<CEClassificationPlatformRole>(null, roleID, true) as CEClassificationPlatformRole;
            if (foundItem != null)
            {
                CCacheManager.SetAbsoluteCacheItem(key, foundItem);
            }
        }
        return foundItem;
    }

    public virtual CPlatformComponentUserRoles EffectivePermissionSummary(CEUserClassificationPlatformRole[] userRoles)
    {
        // Merges all of the user's roles into one entry per platform and component, keyed
        // "PlatformID_ComponentID" (e.g. "3_17"), in order of first appearance. Duplicate role ids
        // are processed once.
        CPlatformComponentUserRoles components = new CPlatformComponentUserRoles();
        // A null array yields an empty summary.
        if (userRoles == null)
            userRoles = new CEUserClassificationPlatformRole[] { };//must at least be a blank dataset to process

        //make roles distinct
        IEnumerable<int> roleIDs = from x in userRoles group x by x.RoleID into g select g.Key;

        // The entry type must derive from CPlatformComponentUserRole and have a parameterless
        // constructor, because it is created through Activator.
        Type rolePermissionSettingType = (RolePermissionSetting != null && RolePermissionSetting.InstanceTypePlatformComponentUserRole != null) ? 
            RolePermissionSetting.InstanceTypePlatformComponentUserRole : typeof(CPlatformComponentUserRole);
        Dictionary<string, CPlatformComponentUserRole> map = new Dictionary<string, CPlatformComponentUserRole>();
        Dictionary<int, int> rankings = RoleManager != null ? RoleManager.RoleRankings : null;
        if (rankings == null)
            rankings = new Dictionary<int, int>();
        foreach (int roleID in roleIDs)
        {
            CEClassificationPlatformRole role = CachedClassificationPlatformRole(roleID); //get the role from a process based cache to avoid repeat loops

            if (role != null && role.RoleComponents != null && role.RoleComponents.Any())
            {
                foreach (CEClassificationPlatformRoleComponent component in role.RoleComponents)
                {
                    string combinedKey = string.Format("{0}_{1}", role.PlatformID, component.ComponentID);
                    CPlatformComponentUserRole combinedRole = null;
                    bool keyExisted = false;
                    if (map.ContainsKey(combinedKey))
                    {
                        combinedRole = map[combinedKey];
                        keyExisted = true;
                    }
                    else
                    {
                        combinedRole = (CPlatformComponentUserRole)Activator.CreateInstance(rolePermissionSettingType);
                        map.Add(combinedKey, combinedRole);
                        components.Add(combinedRole);
                    }

                    // A null IsActive counts as inactive.
                    bool isComponentActive = component.IsActive != null && component.IsActive.HasValue ? component.IsActive.Value : false;
                    // RolePermissionSetting must be non-null once a key repeats. With
                    // IsAllowPrecedence any active occurrence activates the entry; otherwise a
                    // single inactive occurrence deactivates it.
                    if(keyExisted)
                    {
                        //allow by default
                        if (RolePermissionSetting.IsAllowPrecedence)
                        {
                            //either they are allowed now or they were already allowed previously
                            combinedRole.IsActive = isComponentActive || combinedRole.IsActive;
                        }
                        else
                        {
                            //either they are allowed and already were allowed or they are denied now and deny
                            combinedRole.IsActive = isComponentActive && combinedRole.IsActive;
                        }

                        // Only active components that carry a UserRoleID can change the entry's
                        // UserRoleID.
                        if (isComponentActive && component.UserRoleID != null && component.UserRoleID.HasValue)
                        {
                            int compareUserRole = component.UserRoleID.Value;
                            if (combinedRole.UserRoleID == null || !combinedRole.UserRoleID.HasValue)
                            {
                                combinedRole.UserRoleID = compareUserRole;
                            }
                            else
                            {
                                int existUserRole = combinedRole.UserRoleID.Value;
                                if (existUserRole != compareUserRole)
                                {
                                    // Roles missing from RoleRankings get int.MinValue or
                                    // int.MaxValue, so a ranked role always beats an unranked one.
                                    // With IsRoleRankPrecedence the larger ranking wins; otherwise
                                    // the smaller one does. For example, existing rank 2 and new
                                    // rank 5 gives 5 in the first case and keeps 2 in the second.
                                    // Equal ranks keep the existing role.
                                    int existRank = RolePermissionSetting.IsRoleRankPrecedence ? int.MinValue : int.MaxValue;
                                    int compareRank = RolePermissionSetting.IsRoleRankPrecedence ? int.MinValue : int.MaxValue;

                                    int rankFindCount = 0;
                                    foreach (int pRoleID in rankings.Keys)
                                    {
                                        if (pRoleID == existUserRole)
                                        {
                                            existRank = rankings[pRoleID];
                                            rankFindCount++;
                                        }
                                        else if (pRoleID == compareUserRole)
                                        {
                                            compareRank = rankings[pRoleID];
                                            rankFindCount++;
                                        }
                                        // Stops scanning once both ranks have been found.
                                        if (rankFindCount == 2)
                                        {
                                            break;
                                        }
                                    }

                                    //NOTE: For user role compare, the one with the lowest rank has the highest importance
                                    if (RolePermissionSetting.IsRoleRankPrecedence && compareRank > existRank)
                                    {
                                        combinedRole.UserRoleID = compareUserRole;
                                    }
                                    else if (!RolePermissionSetting.IsRoleRankPrecedence && compareRank < existRank)
                                    {
                                        combinedRole.UserRoleID = compareUserRole;
                                    }
                                }
                            }
                        }
                        //user roles are always summed up
                    }
                    else
                    {
                        // The first occurrence sets UserRoleID even when that component is
                        // inactive, and later inactive occurrences never change it.
                        combinedRole.PlatformID = role.PlatformID;
                        combinedRole.ComponentID = component.ComponentID;
                        combinedRole.IsActive = isComponentActive;
                        combinedRole.UserRoleID = component.UserRoleID;
                    }

                    // Only active components contribute through MergeUserRole.
                    if (isComponentActive)
                        combinedRole.MergeUserRole(component);//allow user role additives
                }
            }
        }
        return components;
    }
    #endregion

    #region Entity Configuration

    //Gets a list of all Entity types that should have their properties initialized
    protected List<Type> GetEntityTypeInitializationList()
    {
        return new List<Type>() { typeof(CEModelScenarioBase) };
    }

    /// <summary>
    /// Sets Value of Static Property for non-Default Restructured Tables 
    /// </summary>
    /// <param name="type"></param>
    /// <param name="prop"></param>
    protected void ConfigureEntityPropertyState(Type source, PropertyInfo prop)
    {

        // For a conditional field, the public static field "ConditionalProperty_{property name}"
        // (e.g. ConditionalProperty_Score for Score) is set to whether the field's DBSelectClause
        // column exists in the type's DBSelectFrom. The type needs a public parameterless
        // constructor to read DBSelectFrom, and each such field costs one database query.
        CAttributeEntityField attr = CUtils.GetAttributeForProperty(prop, typeof(CAttributeEntityField)) as CAttributeEntityField;
        if (attr != null && attr.IsConditional)
        {
            FieldInfo conditionalProp = source.GetField(string.Format("ConditionalProperty_{0}", prop.Name), BindingFlags.Static | BindingFlags.Public);
            if (conditionalProp != null)
            {
                PropertyInfo dbSelectFromProperty = source.GetProperty("DBSelectFrom", BindingFlags.Instance | BindingFlags.Public);
                CAttributeFieldSetting setting = CUtils.GetAttributeForProperty(prop, typeof(CAttributeFieldSetting)) as CAttributeFieldSetting;
                if (dbSelectFromProperty != null && setting != null)
                {
                    bool value = false;
                    value = CSCApplicationBase.Instance().HasColumnSQL(setting.DBSelectClause, (string)dbSelectFromProperty.GetValue(Activator.CreateInstance(source)));
                    conditionalProp.SetValue(null, value);
                }
            }
        }
    }

    #endregion

    #region CHandlerBase other methods
    /// <summary>
    /// Called after all modules have been mapped in the routing engine. Define this in your project handler implementation
    ///  instance to execute any code after startup that needs to occur
    /// </summary>
    public virtual void OnApplicationStartUp()
    {
        // Entity state is configured before SAML startup; CEModelScenarioBase is the only type
        // listed.
        List<Type> entities = GetEntityTypeInitializationList();
        if (entities != null)
        {
            BindingFlags bindFlags = BindingFlags.Public | BindingFlags.Instance;
            foreach (Type type in entities)
            {
                PropertyInfo[] props = type.GetProperties(bindFlags);
                if (props != null)
                {
                    foreach (PropertyInfo prop in props)
                    {
                        ConfigureEntityPropertyState(type, prop);
                    }
                }
            }
        }

        if (IsIntegratedLoginEnabled)
        {
            if(CModuleManager.SiteSettings.AuthenticationContextType == enCAuthenticationContextType.cSaml2Context)
                CSaml2AuthenticationModule.OnApplicationStartUp();
        }
    }

    /// <summary>
    /// Define this method to override the way controllers are defined in the project. This
    /// is an early design for controller segregation and extensibility and may undergo changes.
    /// </summary>
    /// <param name="routeName">The route name key that refers to the controller class that needs to be instantiated, this will
    /// always be case sensitive</param>
    /// <returns>The instance of the CControllerBase that will handle the dynamic request.</returns>
    public virtual T GetController<T>(string routeName, bool suppressNotFoundError = false) where T : class
    {
        T controller = default(T);
        // Route names are matched case-sensitively. With suppressNotFoundError, an unknown name
        // yields null instead of an ArgumentException.
        if (ControllerRoutes.ContainsKey(routeName) == false)
        {
            if (!suppressNotFoundError)
                throw new System.ArgumentException("Controller route name is invalid.", "routeName"); //meant to by overridden
        }
        else
        {
            // Routes store the type's FullName without an assembly name, so Type.GetType resolves
            // it only from the calling assembly or mscorlib. A registered type that is not a T
            // yields null.
            controller = Activator.CreateInstance(Type.GetType(ControllerRoutes[routeName])) as T;
        }
        return controller;
    }

    /// <summary>
    /// Define this method to change the way controllers are registered in this framework.
    ///  This is effectively the application level implementation method which should be overridden by project specific
    ///  CProjectHandlerBase implementations to specific Application controllers to the map.
    /// </summary>
    protected virtual Dictionary<string, string> ApplicationRegisterRoutes(Dictionary<string, string> routes)
    {
        //override only when necessary which effectively returns the assembly type from a route name key
        if (routes == null) { routes = new Dictionary<string, string>(); }

        // An override that skips base loses these three routes. AddControllerRoute overwrites an
        // existing key, so a later registration under the same name wins.
        AddControllerRoute<CFrameworkController>(ref routes, "Framework");
        AddControllerRoute<CPluginEditorController>(ref routes, "PluginEditor");
        AddControllerRoute<COfflineDatabaseController>(ref routes, "OfflineDatabase");

        return routes;
    }

    protected void AddControllerRoute<T>(ref Dictionary<string, string> routes, string key) where T : class
    {
        routes[key] = typeof(T).FullName;
    }

    /// <summary>
    /// Method used to determine what includes to render globally on the pages. This method is used
    /// specifically globally regardless of if in EditMode or not.
    /// 
    /// Typical usecase is including a javascript component globally that will be included on all pages.  The default implementation just binds the maps to the base.
    /// </summary>
    /// <returns></returns>
    public virtual List<CResourceIncludeFileBase> GetGlobalIncludeFiles()
    {
        List<CResourceIncludeFileBase> incl = new List<CResourceIncludeFileBase>();
        incl.Add(new CResourceJVectorMap());
        incl.Add(new CResourceViewerJS());
        incl.Add(new CResourceHighcharts());
        incl.Add(new CResourceCKEditor());
        incl.Add(new CResourceLinkify());

        //check plugin injection settings
        CMSPluginBase pluginSettings = CModuleManager.PluginEditorSettings;
        // Dragula is included only when the plugin editor is enabled; a derived handler can force
        // it in with ConfigureGlobalIncludeFileVersion.
        if(pluginSettings != null && pluginSettings.IsPluginEnabled)
        {
            incl.Add(new CResourceDragula());
        }
        return incl;
    }

    /// <summary>
    /// This global method can be used to configure Global scoped resource versions with a new file version if so desired.
    ///  A common use case is to update a JS or CSS file for the same resource version.
    /// </summary>
    /// <param name="list"></param>
    /// <param name="resourceType"></param>
    /// <param name="versionNo"></param>
    /// <returns></returns>
    protected virtual List<CResourceIncludeFileBase> ConfigureGlobalIncludeFileVersion(ref List<CResourceIncludeFileBase> list,
                                                                                        enCResourceIncludeType resourceType,
                                                                                        string versionNo, bool? canEmbedExt = null)
    {
        // Every entry of the given type gets the new version, and if none exists a new instance is
        // appended. A null canEmbedExt leaves CanEmbedExternally unchanged. list is changed in
        // place and also returned.
        var set = list.Where(x => x.ResourceType == resourceType);

        if (set.Any())
        {
            foreach (CResourceIncludeFileBase info in set)
            {
                info.VersionNo = versionNo;
                if(canEmbedExt.HasValue && canEmbedExt.HasValue)
                {
                    info.CanEmbedExternally = canEmbedExt.Value;
                }
            }
        }
        else
        {
            CResourceIncludeFileBase info = CResourceIncludeFileBase.NewInstance(resourceType);
            info.VersionNo = versionNo;
            if (canEmbedExt.HasValue && canEmbedExt.HasValue)
            {
                info.CanEmbedExternally = canEmbedExt.Value;
            }
            list.Add(info);
        }

        return list;
    }
    #endregion
}
