/*
 * Extends the base project handler for this project: it adds column-enum and per-user lookup
 * scripts, a facility version line in the manifest, extra cached module files, and roles loaded
 * with their role states. Per-user data lives in the cache under keys formatted with AuthUserID.
 * SetFacilityCacheVersion writes the version and, when no version is given, resets the user's
 * cached facility list so getUserFacilities reloads it. serializeUserCacheData joins each user
 * facility's record and a state lookup, with cities attached, into two script dictionaries.
 * States, cities and the state lookup use fixed keys that are the same for every user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Security;
using System.Security.Principal;
using Welravia.Library;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using Welravia.Web.Base.Configuration;
using Base.Business.Entities;

using Project865.Business.Entities;
using Project865.Service.Client;
using Project865.Service.Client.Generated;
using Base.Service.Client;

public class CProjectHandler865 : CProjectHandlerBase
{
    /// <summary>
    /// The {0} placeholder takes AuthUserID, so user 42 reads and writes
    /// "PROJECT_CACHE_USER_FACILITY_VERSION_42"; the facilities key below is formatted the same
    /// way.
    /// </summary>
    public const string CACHE_KEY_USER_FACILITY_VERSION_FORMAT = "PROJECT_CACHE_USER_FACILITY_VERSION_{0}";
    public const string CACHE_KEY_FACILITIES_FORMAT = "CACHE_USER_FACILITIES_{0}";
    public CProjectHandler865() 
    {
        RoleManager = new CRoleHandler865();

        // This is assigned on every construction of the handler, before any other member runs.
        BrowserConfiguration.IsOnlineStateValidationCallback = false;
    }

    public override string GetEntitiesRenderer() 
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(base.GetEntitiesRenderer());
        // Each call appends one column enum's script after the base output, in the order listed
        // here.
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColState865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCity865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColFacility865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColFacility865Ext>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColFacilityDRGTypeEstimate865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColDRGTypeGroupEstimate865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColFacilityCostGroupEstimate865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColFacilityDRGType865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColFacilityGeneralEstimate865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserFacility865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColState865Ext>());           
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRoleState865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRoleDetail865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEDRGType865>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCECostGroup865>());
        return sb.ToString();
    }

    public override string GetUserCacheRenderer() {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(base.GetUserCacheRenderer());
        // Per-user facility and state lookups follow the base cache script.
        sb.AppendLine(this.serializeUserCacheData());
        return sb.ToString();
    }

    public override CReportHandlerBase GetReportHandlerInstance()
    {
        return new CReportHandler865();
    }

    public string GetFacilityCacheVersion() 
    {
        String cachekey = String.Format(CACHE_KEY_USER_FACILITY_VERSION_FORMAT, AuthUserID);

        // Reads back whatever SetFacilityCacheVersion last stored under this user's key.
        return Welravia.Library.Utils.CLibraryUtils.ForceString(CCacheManager.GetCacheItem(cachekey));
    }

    public override string GetManfiestRenderer()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(base.GetManfiestRenderer());
        // In application cache manifest syntax a line starting with # is a comment, so a new
        // facility version changes the manifest text without adding a resource.
        sb.AppendLine("#" + GetFacilityCacheVersion());
        return sb.ToString(); 
    }

    public override string GetUserCacheVersion()
    {
        // The user cache version is the facility version itself, so a change to either is a change
        // to both.
        return GetFacilityCacheVersion();
    }

    public void SetFacilityCacheVersion(string version) 
    {
        String cachekey = String.Format(CACHE_KEY_USER_FACILITY_VERSION_FORMAT, AuthUserID);

        string cacheVersion = "";

        // An empty version means the value is derived from the user's first returned facility
        // record instead of being taken as given.
        if (Welravia.Library.Utils.CLibraryUtils.ForceString(version) == "") 
        {
            CEUserFacility865s userFacilities = CSCUserFacility865.Instance().GetByForeignKey(AuthUserID, 0, 0, enColUserFacility865.UserID | enColUserFacility865.FacilityID | enColUserFacility865.Retired, false, 1, 1);
            if (userFacilities != null && userFacilities.Any()) 
            { 
                CEUserFacility865 userFacility = userFacilities.First();
                DateTime? modifiedDate = null;
                // DateModified wins when set; DateAdded is the fallback.
                if (userFacility.DateModified != null && userFacility.DateModified != null) {
                    modifiedDate = userFacility.DateModified.Value;
                }
                else if(userFacility.DateAdded != null && userFacility.DateAdded != null)
                {
                    modifiedDate = userFacility.DateAdded.Value;
                }
                if (modifiedDate != null && modifiedDate.HasValue) 
                {
                    // The version becomes the tick count of that date, so any change to the date
                    // yields a different string.
                    cacheVersion = string.Format("{0}", modifiedDate.Value.Ticks);
                } else 
                {
                    // Without either date the TransactionID is used, converted to int with 0
                    // passed as the fallback; with no records at all the version stays "".
                    cacheVersion = CLibraryUtils.ForceInt(userFacility.TransactionID, 0).ToString();
                }
            }
            var cacheKey = string.Format(CACHE_KEY_FACILITIES_FORMAT, AuthUserID);
            // Storing a string here makes the "as CEUserFacility865s" cast in getUserFacilities
            // return null, which forces the list to reload from the service on next use.
            CCacheManager.SetAbsoluteCacheItem(cacheKey, "");
        }
        else
        {
            cacheVersion = version;
        }

        // Both branches end by storing the chosen version under the user's key.
        CCacheManager.SetAbsoluteCacheItem(cachekey, cacheVersion);
    }

    /// <summary>
    /// Builds the facility lookup from the user's facilities and renders it and the state lookup as
    /// two named script dictionaries.
    /// </summary>
    private string serializeUserCacheData() {
        StringBuilder sb = new StringBuilder();
        Dictionary<int, object> facilityLookup = new Dictionary<int, object>();
        Dictionary<int, object> stateLookup = getStateLookup();

        CEUserFacility865s userFacilities = getUserFacilities();

        if (userFacilities != null) 
        {
            foreach (CEUserFacility865 userFacility in userFacilities) 
            {
                // Dictionary.Add throws if two user facility records share a FacilityID.
                facilityLookup.Add(userFacility.FacilityID, getFacilityByID(userFacility.FacilityID));
            }
        }

        sb.AppendLine(CEntitiesRenderer.GetDictionaryJS("CACHE_FACILITY_LOOKUP", facilityLookup));        
        sb.AppendLine(CEntitiesRenderer.GetDictionaryJS("CACHE_STATE_LOOKUP", stateLookup));

        return sb.ToString();
    }

    /// <summary>
    /// Returns an empty collection for AuthUserID 0 without touching the cache.
    /// </summary>
    private CEUserFacility865s getUserFacilities() {
        CEUserFacility865s userFacilities = new CEUserFacility865s();
        int userId = this.AuthUserID;
        if (userId != 0) {

            String cachekey = String.Format(CACHE_KEY_FACILITIES_FORMAT, userId);
            userFacilities = CCacheManager.GetCacheItem(cachekey) as CEUserFacility865s;

            if (userFacilities == null)
            {
                userFacilities = CSCUserFacility865.Instance().GetByForeignKey(userId, 0, 0);
                if (userFacilities == null) { userFacilities = new CEUserFacility865s(); }
                // An empty collection is cached too, so a user with no facilities is not queried
                // again until the key is reset.
                CCacheManager.SetAbsoluteCacheItem(cachekey, userFacilities);
            }
        }

        return userFacilities;
    }

    /// <summary>
    /// Builds a map from StateID to state with its Cities filled in, caching it once under a key
    /// shared by all users.
    /// </summary>
    private Dictionary<int, object> getStateLookup() 
    {
        Dictionary<int, object> stateLookup = CCacheManager.GetCacheItem("PROJECT_STATE_LOOKUP") as Dictionary<int, object>;

        if (stateLookup == null)
        {
            stateLookup = new Dictionary<int, object>();

            CEState865s states = this.GetStates(); 
            CECity865s cities = this.getCities();
            Dictionary<int, CECity865s> cityLookup = new Dictionary<int, CECity865s>();            
            
            foreach (CEState865 state in states)
            {
                // Add throws on a duplicate StateID; every state starts with an empty city list.
                stateLookup.Add(state.StateID, state);
                cityLookup.Add(state.StateID, new CECity865s());
            }

            int cityStateID;
            foreach (CECity865 city in cities)
            {
                cityStateID = city.StateID;
                // Cities whose StateID matches no loaded state are left out.
                if (cityLookup.ContainsKey(cityStateID))
                {
                    cityLookup[cityStateID].Add(city);
                }
            }
            
            foreach (int stateID in stateLookup.Keys)
            {
                CEState865 state = (CEState865)stateLookup[stateID];
                // Each state gets an array, empty when it has no cities.
                state.Cities = cityLookup[state.StateID].ToArray();
            }

            CCacheManager.SetAbsoluteCacheItem("PROJECT_STATE_LOOKUP", stateLookup);
        }

        return stateLookup;
    }

    /// <summary>
    /// Loads states with only the ID, Value and Abbrev columns, caching the list, or an empty one
    /// when the service returns null.
    /// </summary>
    public CEState865s GetStates() 
    {
        CEState865s states = CCacheManager.GetCacheItem("PROJECT_STATE_LIST") as CEState865s;

        if (states == null)
        {
            states = CSCState865.Instance().GetByForeignKey(enColState865.StateID | enColState865.Value | enColState865.Abbrev, true, 0, 0);

            if (states == null) { states = new CEState865s(); }

            CCacheManager.SetAbsoluteCacheItem("PROJECT_STATE_LIST", states);
        }

        return states;
    }

    private CECity865s getCities() {
        CECity865s cities = CCacheManager.GetCacheItem("PROJECT_CITY_LIST") as CECity865s;

        if (cities == null)
        {
            // Cities are loaded with ID, StateID, Value and Payer, and cached like states.
            cities = CSCCity865.Instance().GetByForeignKey(0, enColCity865.CityID | enColCity865.StateID | enColCity865.Value | enColCity865.Payer, true, 0, 0);

            if (cities == null) { cities = new CECity865s(); }

            CCacheManager.SetAbsoluteCacheItem("PROJECT_CITY_LIST", cities);
        }

        return cities;
    }

    /// <summary>
    /// A facilityID of 0 returns a new blank CEFacility865 without a cache lookup.
    /// </summary>
    private CEFacility865 getFacilityByID(int facilityID) {
        CEFacility865 facility = new CEFacility865();
        if (facilityID != 0) {

            string facilityKey = string.Format("CACHE_FACILITY_{0}", facilityID);
            facility = CCacheManager.GetCacheItem(facilityKey) as CEFacility865;

            if (facility == null) 
            {
                facility = CSCFacility865.Instance().GetByPrimaryKey(facilityID, true); 
                // Unlike the list loaders, no empty default replaces a null result here before it
                // is cached.
                CCacheManager.SetAbsoluteCacheItem(facilityKey, facility);
            }
        }
        return facility;
    }


    public override List<string> GetModuleSettingCustomCacheFileNames(enCEModule moduleID)
    {
        // Base file names come first; a null base result becomes an empty list.
        List<string> cacheFileNames = base.GetModuleSettingCustomCacheFileNames(moduleID);
        if (cacheFileNames == null) { cacheFileNames = new List<string>(); }

        // Modules not listed here get the base list unchanged.
        switch (moduleID)
        {
            case enCEModule.Project865:
                cacheFileNames.Add("ctlImport.html");
                break;
            case enCEModule.Project865_CMS_Profile:
                cacheFileNames.Add("ctlProfile.html");                
                break;
            case enCEModule.Project865_Add_ons:
                cacheFileNames.Add("ctlPrivacy.html");
                cacheFileNames.Add("ctlLegal.html");                
                break;
        }

        return cacheFileNames;
    }
}

[Serializable]
public class CReportHandler865 : CReportHandlerBase
{
    public CReportHandler865()
    {
    }
}

[Serializable]
public class CRoleHandler865 : CRoleHandler
{
    public CRoleHandler865() { }

    /// <summary>
    /// On a cache miss, loads every role, attaches its role state list as RoleDetail, then caches
    /// the whole list, so cached roles already carry their details.
    /// </summary>
    public override CERoles RolesList
    {
        get
        {
            CERoles roles = CCacheBase.GetCacheItem(KEY_ROLES_LIST) as CERoles;

            if (roles == null)
            {
                roles = CSCRole.Instance().GetAll();
                if (roles == null) { roles = new CERoles(); }

                for (int index = 0; index < roles.Count; index++)
                {
                    CERole role = roles[index];
                    CERoleState865s roleState = new CERoleState865s();
                    // A RoleID of 0 gets an empty role state list without a service call.
                    if (role.RoleID != 0) {
                        roleState = CSCRoleState865.Instance().GetByForeignKey(role.RoleID, 0);
                    }
                    role.RoleDetail = roleState; 
                }

                CCacheBase.SetCacheItem(KEY_ROLES_LIST, roles);
            }

            return roles;
        }
    }
}
