/*
 * Resolves each module's stored entity and its settings object, and caches both the entities and
 * the lists built from them. GetModuleByModuleID reads a module from the cache or the CSCModule
 * service. GetSettingsByModule then deserializes the module's Arguments or builds a default
 * instance of the class named by ModuleSettingsClass. The typed properties and ApplyModuleSetting
 * sit on top of that path. GetModuleDetailLookup and GetAllPluginModules walk every enCEModule
 * value through the same lookup and cache their results under fixed keys, which
 * ClearModuleCacheByID drops together with one module's entry.
 */
using Base.Business.Entities;
using Base.Service.Client;
using Welravia.Library.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public static class CModuleManager
{
    /// <summary>
    /// GetSettingsByModule looks up settings classes by name only in this assembly, so
    /// ModuleSettingsClass must hold the namespace-qualified name of a type defined here.
    /// </summary>
    public static Assembly EntityAssembly
    {
        get { return Assembly.GetAssembly(typeof(Base.Business.Entities.ModuleSetting.CMSBase)); }
    }

    /// <summary>
    /// Each typed property uses the default flags: stored Arguments win, otherwise a newly built
    /// default instance is returned, cast to that module's settings class.
    /// </summary>
    public static Base.Business.Entities.ModuleSetting.CMSOnlineModel OnlineModelSettings
    {
        get { return (Base.Business.Entities.ModuleSetting.CMSOnlineModel)GetSettingsByModuleID(enCEModule.OnlineModel); }
    }

    public static Base.Business.Entities.ModuleSetting.CMSSite SiteSettings
    {
        get { return (Base.Business.Entities.ModuleSetting.CMSSite)GetSettingsByModuleID(enCEModule.Site); }
    }

    public static Base.Business.Entities.ModuleSetting.CMSSplash SplashSettings
    {
        get { return (Base.Business.Entities.ModuleSetting.CMSSplash)GetSettingsByModuleID(enCEModule.Splash); }
    }

    public static Base.Business.Entities.ModuleSetting.CMSPluginEditor PluginEditorSettings
    {
        get { return (Base.Business.Entities.ModuleSetting.CMSPluginEditor)GetSettingsByModuleID(enCEModule.PluginEditor); }
    }

    /// <summary>
    /// Combines the number and the name, so a member Site with value 3 would give "_MODULE_3_Site";
    /// renaming or renumbering a member changes its key.
    /// </summary>
    public static string GetModuleCacheKey(enCEModule moduleID)
    {
        return string.Format("_MODULE_{0}_{1}", (int)moduleID, moduleID);

    }

    /// <summary>
    /// The detail lookup and the plugin list are built from every module's entity, so they are
    /// dropped too or they would keep stale names or enabled flags.
    /// </summary>
    public static void ClearModuleCacheByID(enCEModule moduleID)
    {
        string key = GetModuleCacheKey(moduleID);
        CCacheManager.ClearCacheByKey(key);
        CCacheManager.ClearCacheByKey("MODULE_LOOKUP_DETAIL");
        CCacheManager.ClearCacheByKey("MODULE_PLUGIN_LIST");
    }

    /// <summary>
    /// On a cache miss the service is queried by the enum's integer value. Only a found entity is
    /// cached, so a missing module is queried again on every call.
    /// </summary>
    public static CEModule GetModuleByModuleID(enCEModule moduleID)
    {
        string key = GetModuleCacheKey(moduleID);
        CEModule module = CCacheManager.GetCacheItem(key) as CEModule;
        if (module == null)
        {
            module = CSCModule.Instance().GetByPrimaryKey((int)moduleID);
            if (module == null)
            {
                module = new CEModule(); //use the empty module
            }
            else
            {
                CCacheManager.SetAbsoluteCacheItem(key, module);
            }
        }
        return module; //it return empty entity not null
    }

    /// <summary>
    /// Uses the defaults: fall back to the default settings class when no Arguments are stored, and
    /// never force the default.
    /// </summary>
    public static object GetSettingsByModuleID(enCEModule moduleID)
    {
        return GetSettingsByModuleID(moduleID, true, false);
    }

    public static object GetSettingsByModuleID(enCEModule moduleID, bool fallbackSupportDefault, bool forceDefaultIgnoreCustomSetting)
    { //get setting from Module, if null/fallbackSupportDefault (use default setting class)
        CEModule module = GetModuleByModuleID(moduleID);
        
        object instance = null;
        instance = GetSettingsByModule(module, fallbackSupportDefault, forceDefaultIgnoreCustomSetting);
        return instance;
    }

    public static object GetSettingsByModule(CEModule siteModule)
    {
        return GetSettingsByModule(siteModule, true, false);
    }

    /// <summary>
    /// For a module with a nonzero ModuleID there are three outcomes. Non-empty Arguments are
    /// deserialized unless the default is forced. Otherwise, if fallback or force is set, the named
    /// class is built through its public parameterless constructor. Otherwise the result is null. A
    /// null module, or one whose ModuleID is 0, also yields null.
    /// </summary>
    public static object GetSettingsByModule(CEModule siteModule, bool fallbackSupportDefault, bool forceDefaultIgnoreCustomSetting)
    { //get setting from Module, if null/fallbackSupportDefault (use default setting class)
        object instance = null;

        if (siteModule != null && siteModule.ModuleID != 0)
        {
            if (!forceDefaultIgnoreCustomSetting && CLibraryUtils.ForceString(siteModule.Arguments) != "")
            {
                instance = CLibraryUtils.Deserialize<object>(siteModule.Arguments);
            }
            else if (fallbackSupportDefault || forceDefaultIgnoreCustomSetting)
            {
                Type type = EntityAssembly.GetType(siteModule.ModuleSettingsClass);
                instance = type.GetConstructor(Type.EmptyTypes).Invoke(null);
            }
        }

        // Stamps the source module's ID onto any CMSBase result, whatever the stored Arguments
        // held.
        if (siteModule != null && instance != null && instance is Base.Business.Entities.ModuleSetting.CMSBase)
        {
            ((Base.Business.Entities.ModuleSetting.CMSBase)instance).ModuleID = siteModule.ModuleID;
        }

        return instance;
    }

    /// <summary>
    /// Overlays dictionary values onto the module's current settings and returns the result;
    /// nothing is saved here. Keys must match public property names exactly, and unknown keys are
    /// skipped. Settings that are null or not a Dictionary&lt;string, object&gt; leave the current
    /// settings returned as they are.
    /// </summary>
    public static object ApplyModuleSetting(enCEModule moduleID, object settings)
    {
        object retInstance = GetSettingsByModuleID(moduleID);

        if(settings != null && retInstance != null && settings is Dictionary<string, object>)
        {
            Dictionary<string, object> props = (Dictionary<string, object>)settings;
            Type retType = retInstance.GetType();

            foreach (var k in props.Keys)
            {
                object val = props[k];
                PropertyInfo propInfo = retType.GetProperty(k);

                if (propInfo != null)
                {
                    if(val != null)
                    {
                        Type pType = propInfo.PropertyType;
                        Type valType = val.GetType();
                        // Enums parse from their string form, so a boxed 2 becomes "2" and maps to
                        // the member whose value is 2. Other mismatched types go through
                        // Convert.ChangeType, e.g. a long 5 into an int property, and an
                        // inconvertible value throws.
                        if (pType.IsEnum)
                        {
                            val = Enum.Parse(pType, val.ToString());
                        }
                        else if (valType != pType)
                        {
                            val = Convert.ChangeType(val, pType);
                        }
                    }
                    propInfo.SetValue(retInstance, val, null);
                }
            }
        }
        return retInstance;
    }

    /// <summary>
    /// Maps each enCEModule integer to its ID, Name and DisplayName. Because it goes through
    /// GetModuleByModuleID, a missing module still gets an entry built from the empty entity.
    /// </summary>
    public static Dictionary<int, object> GetModuleDetailLookup()
    {
        Dictionary<int, object> ret = CCacheManager.GetCacheItem("MODULE_LOOKUP_DETAIL") as Dictionary<int, object>;
        if (ret == null)
        {
            ret = new Dictionary<int, object>();
            foreach (var IID in Enum.GetValues(typeof(enCEModule)))
            {
                enCEModule mId = (enCEModule)IID;
                CEModule entity = GetModuleByModuleID(mId);
                if (entity != null)
                {
                    CModuleDetail detail = new CModuleDetail()
                    {
                        ModuleID = (int)mId,
                        Name = entity.Name,
                        DisplayName = entity.DisplayName
                    };
                    ret.Add((int)mId, detail);
                }
            }
            CCacheManager.SetAbsoluteCacheItem("MODULE_LOOKUP_DETAIL", ret);
        }
        return ret;
    }

    /// <summary>
    /// Enabling or disabling a plugin shows here only after ClearModuleCacheByID, because the
    /// filtered list stays cached until then.
    /// </summary>
    public static List<Base.Business.Entities.ModuleSetting.CMSPluginBase> GetAllPluginModules()
    {
        List<Base.Business.Entities.ModuleSetting.CMSPluginBase> ret = CCacheManager.GetCacheItem("MODULE_PLUGIN_LIST") as List<Base.Business.Entities.ModuleSetting.CMSPluginBase>;
        if (ret == null)
        {
            ret = new List<Base.Business.Entities.ModuleSetting.CMSPluginBase>();
            foreach (var IID in Enum.GetValues(typeof(enCEModule)))
            {
                enCEModule mId = (enCEModule)IID;
                CEModule moduleEntity = GetModuleByModuleID(mId);
                if (moduleEntity != null && moduleEntity.ModuleTypeID == 4) //Plugin
                {
                    // The cast requires the settings class of every module with ModuleTypeID 4 to
                    // derive from CMSPluginBase.
                    Base.Business.Entities.ModuleSetting.CMSPluginBase mSettings = (Base.Business.Entities.ModuleSetting.CMSPluginBase)GetSettingsByModule(moduleEntity);
                    if (mSettings.IsPluginEnabled)
                    {
                        ret.Add(mSettings);
                    }
                }
            }

            CCacheManager.SetAbsoluteCacheItem("MODULE_PLUGIN_LIST", ret);
        }
        return ret;
    }
}

/// <summary>
/// Serializable summary of one module for lookups; its strings start empty rather than null.
/// </summary>
[Serializable]
[System.Runtime.Serialization.DataContract]
public class CModuleDetail
{
    [System.Runtime.Serialization.DataMember]
    public int ModuleID { get; set; }
    [System.Runtime.Serialization.DataMember]
    public string Name { get; set; }
    [System.Runtime.Serialization.DataMember]
    public string DisplayName { get; set; }
    public CModuleDetail()
    {
        this.ModuleID = 0;
        Name = "";
        DisplayName = "";
    }
}
