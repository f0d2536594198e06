/*
 * Builds the option lookup for the plugin editor's static-list bridge fields by starting from the
 * base controller's result and then passing it to AddStaticListBridgeEntityItem for each leader,
 * event and activity list. Each call names a bridge entity, its target entity, a group key, a
 * property path to the owning list, and selectors for the ID, its display name, the target's name
 * and an optional description. Event and activity keys are built by concatenation, so
 * "events_activites_" + 4 gives "events_activites_4", which the activity platform and activity
 * type lists share.
 */
namespace Project947
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using Base.Business.Entities;
    using Welravia.Library.Utils;
    using Project947.Business.Entities;


    public partial class CPluginEditorController947 : Controller.CPluginEditorController
    {

        /// <summary>
        /// Extends rather than replaces the base lookup, so entries from the base controller come
        /// first and these are added to the same dictionary.
        /// </summary>
        public override Dictionary<string, object> KOL_RenderStaticListBridgeEntityOptionLookup()
        {
            var lookup = base.KOL_RenderStaticListBridgeEntityOptionLookup();

            // A null base result becomes an empty dictionary, so none of the calls below receives
            // null.
            if (lookup == null) lookup = new Dictionary<string, object>();

            // Every leader list uses the group key "kol"; the path comes from a property
            // expression, so renaming the property keeps the path in step, and the final null
            // means no description selector.
            AddStaticListBridgeEntityItem<CEKeyOpinionLeaderPracticeSetting947, CEPracticeSetting947>(lookup, "kol", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.PracticeSettingList), o => o.PracticeSettingID, o => o.PracticeSettingIDName, o => o.Name, null);
            AddStaticListBridgeEntityItem<CEKeyOpinionLeaderRoleDetail947, CEKeyOpinionLeaderRole947>(lookup, "kol", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.RoleDetailList), o => o.KeyOpinionLeaderRoleID, o => o.KeyOpinionLeaderRoleIDName, o => o.Name, null);
            AddStaticListBridgeEntityItem<CEKeyOpinionLeaderEmploymentStatus947, CEEmploymentStatus947>(lookup, "kol", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.EmploymentStatusList), o => o.EmploymentStatusID, o => o.EmploymentStatusIDName, o => o.Name, null);
            AddStaticListBridgeEntityItem<CEKeyOpinionLeaderAreaExpertise947, CEAreaExpertise947>(lookup, "kol", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.AreaExpertiseList), o => o.AreaExpertiseID, o => o.AreaExpertiseIDName, o => o.Name, null);
            AddStaticListBridgeEntityItem<CEKeyOpinionLeaderInfluenceLevel947, CEInfluenceLevel947>(lookup, "kol", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.InfluenceLevelList), o => o.InfluenceLevelID, o => o.InfluenceLevelIDName, o => o.Name, null);
            AddStaticListBridgeEntityItem<CEKeyOpinionLeaderEducationLevel947, CEEducationLevel947>(lookup, "kol", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.EducationLevelList), o => o.EducationLevelID, o => o.EducationLevelIDName, o => o.Name, null);
            // This path is read from CEKeyOpinionLeader.Platforms, and the bridge and target types
            // are the unsuffixed platform types also used for events and activities.
            AddStaticListBridgeEntityItem<CEKeyOpinionLeaderPlatform, CEPlatform>(lookup, "kol", CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>(o => o.Platforms), o => o.PlatformID, o => o.PlatformIDName, o => o.Name, null);
            // This is the only call that passes a description selector, reading Description from
            // the target type.
            AddStaticListBridgeEntityItem<CEKeyOpinionLeaderTypeDetail947, CEKeyOpinionLeaderType947>(lookup, "kol", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.TypeDetailList), o => o.KeyOpinionLeaderTypeID, o => o.KeyOpinionLeaderTypeIDName, o => o.Name, o => o.Description);
            AddStaticListBridgeEntityItem<CEKeyOpinionLeaderLanguage947, CELanguage947>(lookup, "kol", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.LanguageList), o => o.LanguageID, o => o.LanguageIDName, o => o.Name, null);

            //CEEventPlatform
            AddStaticListBridgeEntityItem<CEEventPlatform, CEPlatform>(lookup, "events_activites_" + 2, CLibraryUtils.GetPropertyPath<CEEvent>(o => o.Platforms), o => o.PlatformID, o => o.PlatformIDName, o => o.Name, null);
            //CEActivityPlatform
            AddStaticListBridgeEntityItem<CEActivityPlatform, CEPlatform>(lookup, "events_activites_" + 4, CLibraryUtils.GetPropertyPath<CEActivity>(o => o.Platforms), o => o.PlatformID, o => o.PlatformIDName, o => o.Name, null);

            //CEActivityType
            AddStaticListBridgeEntityItem<CEActivityTypeDetail947, CEActivityType947>(lookup, "events_activites_" + 4, CLibraryUtils.GetPropertyPath<CActivity947>(o => o.TypeDetailList), o => o.ActivityTypeID, o => o.ActivityTypeIDName, o => o.Name, null);

            // Returns the same instance handed to every call above, so callers see everything
            // those calls put into it.
            return lookup;
        }

    }
}
