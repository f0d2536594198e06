/*
 * Supplies the plugin editor controller with rendering metadata for links between entities. One
 * method maps an entity-pair key such as "KOL_Event" to a field set holding a single many-to-many
 * dropdown. Another returns an option-lookup dictionary, which is empty here. A protected helper
 * fills dictionaries of that type with descriptors of bridge-entity lists. Both the dropdowns and
 * the helper turn lambda selectors into property paths with CLibraryUtils.GetPropertyPath rather
 * than writing property names as literals.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;

using _DC = Welravia.Library.Utils;
using _DM = Model.Base;
using _CEE = Base.Business.Entities;

namespace Controller
{
  public partial class CPluginEditorController : CControllerBase
  {
    /// <summary>
    /// Returns a new field set for EntityType. A key that matches no case, including null, gives
    /// back an empty set. Each case adds one dropdown, typed by the bridge entity and then the
    /// looked-up entity. It passes the list property on the owning entity, Name as the display
    /// text, the lookup's ID matched against the bridge's ID, and HTML data attributes given as
    /// alternating name/value strings.
    /// </summary>
    public virtual CEditorRenderFields KOL_RenderOptionsSearchListViewEntities(string EntityType, string ViewGroup = null)
    {
      var ret = new CEditorRenderFields();
      switch(EntityType) {
        case "KOL_Activity":
          // For "KOL_Activity", the field edits CEActivity.KeyOpinionLeaders through the
          // CEKeyOpinionLeaderActivity bridge and points the popup button at
          // "popup_KOL_ActivitySearch".
          ret.AddDropdown<_CEE.CEKeyOpinionLeaderActivity, _CEE.CEKeyOpinionLeader>("KOL", _DC.CLibraryUtils.GetPropertyPath<_CEE.CEActivity>(o => o.KeyOpinionLeaders), o => o.Name, o => o.KeyOpinionLeaderID, x => x.KeyOpinionLeaderID, null, _CEE.enCEEditorDataType.m2m, false, true, CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_KOL_ActivitySearch", "data-view-entity-type", "KOL"));
         break;
 case "Activity_KOL":
          ret.AddDropdown<_CEE.CEKeyOpinionLeaderActivity, _CEE.CEActivity>("Activity", _DC.CLibraryUtils.GetPropertyPath<_CEE.CEKeyOpinionLeader>(o => o.Activities), o => o.Name, o => o.ActivityID, x => x.ActivityID, null, _CEE.enCEEditorDataType.m2m, false, true, CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_Activity_KOL_Search", "data-view-entity-type", "Activity"));
         break;
 case "KOL_Event":
          ret.AddDropdown<_CEE.CEKeyOpinionLeaderEvent, _CEE.CEKeyOpinionLeader>("KOL", _DC.CLibraryUtils.GetPropertyPath<_CEE.CEEvent>(o => o.KeyOpinionLeaders), o => o.Name, o => o.KeyOpinionLeaderID, x => x.KeyOpinionLeaderID, null, _CEE.enCEEditorDataType.m2m, false, true, CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_KOL_EventSearch", "data-view-entity-type", "KOL"));
         break;
 case "Resource_KOL":
          // Only the Resource cases add a data-add-entity-type attribute, set to the incoming key.
          // For example, "Resource_KOL" is written into the markup as that attribute's value.
          ret.AddDropdown<_CEE.CERepositoryResourceKeyOpinionLeader, _CEE.CEEditorResource>("Document", _DC.CLibraryUtils.GetPropertyPath<_CEE.CEKeyOpinionLeader>(o => o.Resources), o => o.Name, o => o.ResourceID, x => x.ResourceID, null, _CEE.enCEEditorDataType.m2m, false, true, CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_RepositoryResource_KeyOpinionLeaderSearch", "data-view-entity-type", "Resource", "data-add-entity-type", EntityType));
         break;
 case "Resource_Event":
          ret.AddDropdown<_CEE.CERepositoryResourceEvent, _CEE.CEEditorResource>("Document", _DC.CLibraryUtils.GetPropertyPath<_CEE.CEEvent>(o => o.Resources), o => o.Name, o => o.ResourceID, x => x.ResourceID, null, _CEE.enCEEditorDataType.m2m, false, true, CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_RepositoryResource_EventSearch", "data-view-entity-type", "Resource", "data-add-entity-type", EntityType));
         break;
 case "Resource_Activity":
          ret.AddDropdown<_CEE.CERepositoryResourceActivity, _CEE.CEEditorResource>("Document", _DC.CLibraryUtils.GetPropertyPath<_CEE.CEActivity>(o => o.Resources), o => o.Name, o => o.ResourceID, x => x.ResourceID, null, _CEE.enCEEditorDataType.m2m, false, true, CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_RepositoryResource_ActivitySearch", "data-view-entity-type", "Resource", "data-add-entity-type", EntityType));
         break;
        case "Event_Activity":
          ret.AddDropdown<_CEE.CEActivityEvent, _CEE.CEActivity>("Activity", _DC.CLibraryUtils.GetPropertyPath<_CEE.CEEvent>(o => o.Activities), o => o.Name, o => o.ActivityID, x => x.ActivityID, null, _CEE.enCEEditorDataType.m2m, false, true, CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_Activity_EventSearch", "data-view-entity-type", "Activity"));
         break;
 case "Event_KOL":
          ret.AddDropdown<_CEE.CEKeyOpinionLeaderEvent, _CEE.CEEvent>("Event", _DC.CLibraryUtils.GetPropertyPath<_CEE.CEKeyOpinionLeader>(o => o.Events), o => o.Name, o => o.EventID, x => x.EventID, null, _CEE.enCEEditorDataType.m2m, false, true, CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_Event_KeyOpinionLeaderSearch", "data-view-entity-type", "Event"));
         break;
      }
      return ret;
    }


    /// <summary>
    /// Builds a new dictionary on each call and returns it without adding any entries.
    /// </summary>
    public virtual Dictionary<string, object> KOL_RenderStaticListBridgeEntityOptionLookup()
    {
      var dest = new Dictionary<string, object>();
      return dest;
    }


    /// <summary>
    /// Records one bridge-list descriptor in dest. The bridge value, bridge ID, lookup text and
    /// optional lookup description are given as expressions and stored as the paths GetPropertyPath
    /// resolves from them. TBridge supplies the value and foreign-key selectors, and TLookup
    /// supplies the text and description selectors.
    /// </summary>
    protected void AddStaticListBridgeEntityItem<TBridge, TLookup>(Dictionary<string, object> dest, string prefixViewGroupID, string propListPath, Expression<Func<TBridge, object>> mPropertyBridgeValue, Expression<Func<TBridge, object>> mPropertyBridgeIDName, Expression<Func<TLookup, object>> mPropertyText, Expression<Func<TLookup, object>> mPropertyDescription = null)
      where TBridge : class where TLookup : class
    {
      var v = _DC.CLibraryUtils.GetPropertyPath(mPropertyBridgeValue);
      var bridgeIDName = _DC.CLibraryUtils.GetPropertyPath(mPropertyBridgeIDName);
      var lookupTextName = _DC.CLibraryUtils.GetPropertyPath(mPropertyText);
      // The description is optional. When no selector is given, ValueDescName is stored as null
      // and GetPropertyPath is not called.
      var lookupDescName = mPropertyDescription != null ? _DC.CLibraryUtils.GetPropertyPath(mPropertyDescription) : null;
      // BridgeTypeName uses Type.Name, so it holds the short class name without its namespace.
      var e = new { PropertyListPath = propListPath, PropertyBridgeValue = v, ValueFKName = bridgeIDName, ValueTextName = lookupTextName, ValueDescName = lookupDescName, BridgeTypeName = typeof(TBridge).Name };
      // The key joins the prefix and list path with an underscore, so "Grid1" and "Activities"
      // give "Grid1_Activities". Dictionary.Add throws ArgumentException when the key is already
      // present, so each prefix/path pair can be added to a given dictionary only once.
      dest.Add(String.Format("{0}_{1}", prefixViewGroupID, propListPath), e);
    }
  }
}
