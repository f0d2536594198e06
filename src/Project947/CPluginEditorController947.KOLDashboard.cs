/*
 * Supplies the key opinion leader dashboard with project-specific pieces that the base editor
 * controller asks for. These are render options, entity factories, choice lists for filter groups,
 * filter definitions for search lists, saved filter selections, chart counts and export template
 * names. Most data comes from lists held on TypedProjectHandler or from service singletons reached
 * through Instance(). KOL_SaveFilterSelections lets the base class save first and then stores its
 * own flattened copy of the same selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Services;
using System.Web.Script.Serialization;

using Base.Business.Entities;
using Base.Service.Client;
using Controller;
using Welravia.Web.Utils;
using Welravia.Library;
using Welravia.Library.Utils;

using Svg;

using Project947;
using Project947.Business.Entities;
using Project947.Service.Client;

namespace Project947
{
  public partial class CPluginEditorController947 : CPluginEditorController
  {
    /// <summary>
    /// Describes how a user rating list is shown: the display text and three extra columns are
    /// property names of CEKeyOpinionLeaderUserRating947, taken from lambdas rather than typed
    /// strings. ColumnID joins the enum type name, a dot and the TypeOfEntity.ID value cast to that
    /// enum.
    /// </summary>
    public override object KOL_UserRatingRenderOption()
    {
      return new
      {
        DisplayMember = CUtils.GetPropertyName<CEKeyOpinionLeaderUserRating947>(o => o.UserDisplayName),
        ListExtraValue1Member = CUtils.GetPropertyName<CEKeyOpinionLeaderUserRating947>(o => (object)o.DateModified),
        ListExtraValue2Member = CUtils.GetPropertyName<CEKeyOpinionLeaderUserRating947>(o => (object)o.RatedValue),
        ListExtraValue3Member = CUtils.GetPropertyName<CEKeyOpinionLeaderUserRating947>(o => (object)o.Username),
        ID = typeof(enColKeyOpinionLeaderUserRating947).Name,
        ColumnID = typeof(enColKeyOpinionLeaderUserRating947).Name + "." + (enColKeyOpinionLeaderUserRating947)TypeOfEntity.ID,
        HyperLinkEnabled = false
      };
    }


    /// <summary>
    /// Copies the summary fields of a type rating into a CRatingGroup. A null item throws on the
    /// first property read.
    /// </summary>
    protected CRatingGroup ConvertItemToRatingGroup(CKeyOpinionLeaderTypeRating947 item)
    {
      CRatingGroup result = new CRatingGroup()
      {
        Title = item.Name,
        IsActive = item.IsActive,
        NumRatings = item.NumRatings,
        RatedAverage = item.RatedAverage,
        UserRatedValue = item.UserRatedValue,
        UserRatedDate = item.UserRatedDate
      };
      // The type ID goes into the group's Attributes under a data- key, since CRatingGroup is
      // given no property for it here.
      result.Attributes.Add("data-key-opinion-leader-type-id", item.KeyOpinionLeaderTypeID);
      return result;
    }

    /// <summary>
    /// Hands the base controller the project subclass, so new leaders carry the 947 fields.
    /// </summary>
    public override CEKeyOpinionLeader KOL_NewInstance()
    {
      return new CKeyOpinionLeader947();
    }

    /// <summary>
    /// Returns the choices for one filter-group entity type, or null for any type no case handles.
    /// GroupID and ViewMode only matter for the four types in the last case.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public object GetFilterGroupEntityDataKOL(enCEFilterGroupDetailEntityTypeKOL947 EntityType, string GroupID = null, int ViewMode = 0)
    {
      object result = null;
      switch (EntityType)
      {
        case enCEFilterGroupDetailEntityTypeKOL947.Region:
          {
            // Region and Country come from their services with fixed arguments; every other listed
            // type except Platform is a list already held on TypedProjectHandler.
            result = CSCRegion947.Instance().GetByForeignKey(null, -1, 0, -1, -1, null, enColRegion947.None, true, 0, 0);
            break;
          }
        case enCEFilterGroupDetailEntityTypeKOL947.Country:
          {
            result = CSCCountry947.Instance().GetByForeignKey(0, null, null, -1, -1, -1, -1, -1, -1, -1, 0, 0, -1, -1, 0, -1, -1, enColCountry947.None, true, 0, 0);
            break;
          }
        case enCEFilterGroupDetailEntityTypeKOL947.PracticeSetting:
          {
            result = TypedProjectHandler.PracticeSettings;
            break;
          }
        case enCEFilterGroupDetailEntityTypeKOL947.Role:
          {
            result = TypedProjectHandler.KeyOpinionLeaderRoles;
            break;
          }
        case enCEFilterGroupDetailEntityTypeKOL947.EmploymentStatus:
          {
            result = TypedProjectHandler.EmploymentStatusList;
            break;
          }
        case enCEFilterGroupDetailEntityTypeKOL947.AreaExpertise:
          {
            result = TypedProjectHandler.AreaExpertiseList;
            break;
          }
        case enCEFilterGroupDetailEntityTypeKOL947.InfluenceLevel:
          {
            result = TypedProjectHandler.InfluenceLevels;
            break;
          }
        case enCEFilterGroupDetailEntityTypeKOL947.Platform:
          {
            result = PlatformListRepositorySupported();
            break;
          }
        case enCEFilterGroupDetailEntityTypeKOL947.Type:
          {
            result = TypedProjectHandler.KeyOpinionLeaderTypes;
            break;
          }
        case enCEFilterGroupDetailEntityTypeKOL947.Language:
          {
            result = TypedProjectHandler.Languages;
            break;
          }
        case enCEFilterGroupDetailEntityTypeKOL947.ActivityType:
          {
            result = TypedProjectHandler.ActivityTypes;
            break;
          }
        // These four types have no fixed list; their choices are a named entity filter group, and
        // the name depends on GroupID and ViewMode. Example: GroupID "events_activites", ViewMode
        // equal to Event, City gives "Event_City". GroupID "kol" with StateProvince, or
        // "events_activites" with Organization, leaves the name null.
        case enCEFilterGroupDetailEntityTypeKOL947.City:
        case enCEFilterGroupDetailEntityTypeKOL947.Organization:
        case enCEFilterGroupDetailEntityTypeKOL947.CompanyRelationshipOwner:
        case enCEFilterGroupDetailEntityTypeKOL947.StateProvince:
          {
            string entityFilterGroupTypeName = null;
            if (GroupID == "kol" || GroupID == "goals")
            {
              if (EntityType == enCEFilterGroupDetailEntityTypeKOL947.City)
              {
                entityFilterGroupTypeName = "KOL_City";
              }
              else if (EntityType == enCEFilterGroupDetailEntityTypeKOL947.Organization)
              {
                entityFilterGroupTypeName = "KOL_Organization";
              }
              else if (EntityType == enCEFilterGroupDetailEntityTypeKOL947.CompanyRelationshipOwner)
              {
                entityFilterGroupTypeName = "KOL_CompanyUser";
              }
            }
            else if (GroupID == "events_activites")
            {
              // ViewMode 0 selects no view, so no name is set and null is returned for the event
              // and activity group.
              if (ViewMode != 0)
              {
                switch ((enCContentViewModeKOL)ViewMode)
                {
                  case enCContentViewModeKOL.Event:
                    {
                      if (EntityType == enCEFilterGroupDetailEntityTypeKOL947.City)
                      {
                        entityFilterGroupTypeName = "Event_City";
                      }
                      else if (EntityType == enCEFilterGroupDetailEntityTypeKOL947.StateProvince)
                      {
                        entityFilterGroupTypeName = "Event_StateProvice";
                      }
                      break;
                    }
                  case enCContentViewModeKOL.Activity:
                    {
                      if (EntityType == enCEFilterGroupDetailEntityTypeKOL947.City)
                      {
                        entityFilterGroupTypeName = "Activity_City";
                      }
                      else if (EntityType == enCEFilterGroupDetailEntityTypeKOL947.StateProvince)
                      {
                        entityFilterGroupTypeName = "Activity_StateProvice";
                      }
                      break;
                    }
                }
              }
            }
            // A null result here tells the caller there are no choices for this combination; no
            // empty list is fetched.
            if(entityFilterGroupTypeName != null)
            {
              result = CSCProject947.Instance().EntityFilterGroupItemList(entityFilterGroupTypeName);
            }
            break;
          }
      }
      return result;
    }


    /// <summary>
    /// Primary series use the orange hex colour and all other series use the blue one.
    /// </summary>
    public override string KeyOpinionLeaderChartColor(bool IsPrimary = false)
    {
      return IsPrimary ? "#F76E17" : "#1465A5";
    }

    /// <summary>
    /// Builds the filter definitions for a search list view. Each handled entity type yields one
    /// definition whose first item is "All" with value 0.
    /// </summary>
    public override List<object> KOL_SearchListViewEditorFilters(
      string EntityType,
      string ViewGroup = null
    )
    {
      List<object> result = new List<object>();
      switch (EntityType)
      {
        case "KOL":
          {
            CFilterGroupItems kolTypes = new CFilterGroupItems();
            kolTypes.Add(new CFilterGroupItem("All", 0));
            // One item follows per leader type, valued by its type ID, in the order
            // TypedProjectHandler holds them.
            foreach (CEKeyOpinionLeaderType947 kolType in TypedProjectHandler.KeyOpinionLeaderTypes)
            {
              kolTypes.Add(new CFilterGroupItem(kolType.Name, kolType.KeyOpinionLeaderTypeID));
            }
            result.Add(new { Label = "KOL", EntityType = EntityType, Items = kolTypes });
            break;
          }
        case "Activity":
          {
            CFilterGroupItems activityTypes = new CFilterGroupItems();
            activityTypes.Add(new CFilterGroupItem("All", 0));
            foreach (CEActivityType947 activityType in TypedProjectHandler.ActivityTypes)
            {
              activityTypes.Add(new CFilterGroupItem(activityType.Name, activityType.ActivityTypeID));
            }
            result.Add(new { Label = "Activity Types", EntityType = EntityType, Items = activityTypes });
            break;
          }
        case "Event":
          {
            CFilterGroupItems eventTypes = new CFilterGroupItems();
            eventTypes.Add(new CFilterGroupItem("All", 0));
            // Events offer only the "All" item.
            result.Add(new { Label = "Event", EntityType = EntityType, Items = eventTypes });
            break;
          }
        default:
          {
            // Other entity types take the base list in place of the empty one built here.
            result = base.KOL_SearchListViewEditorFilters(EntityType, ViewGroup);
            break;
          }
      }
      return result;
    }

    /// <summary>
    /// Flattens the selections, keyed by filter entity type, into one row per kept value and saves
    /// them under FilterID for the current user.
    /// </summary>
    public override bool KOL_SaveFilterSelections(string FilterID, Dictionary<int, string[]> Item)
    {
      // A null map is treated as no selections, so the base call and the loop below both get a
      // dictionary.
      if (Item == null)
      {
        Item = new Dictionary<int, string[]>();
      }
      // The base class receives the same dictionary before the project rows are built.
      base.KOL_SaveFilterSelections(FilterID, Item);

      CEEditorTempUserFilterValues items = new CEEditorTempUserFilterValues();
      foreach (int entityTypeID in Item.Keys)
      {
        string[] values = Item[entityTypeID];
        // Null or empty value arrays add nothing.
        if (values != null && values.Any())
        {
          switch (entityTypeID)
          {
            case (int)enCEFilterGroupDetailEntityTypeKOL947.AreaExpertise:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.ActivityType:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.CompanyRelationshipOwner:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.Country:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.EmploymentStatus:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.InfluenceLevel:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.Language:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.Platform:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.PracticeSetting:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.Region:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.Role:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.Type:
              {
                foreach (string valueString in values)
                {
                  // ID-based types keep only values that parse to a non-zero int. Example: ["3",
                  // "x", "0"] keeps only 3, because "x" falls back to 0 and zero is dropped.
                  int valueInt = CLibraryUtils.ForceInt(valueString, 0);
                  if (valueInt != 0)
                  {
                    items.Add(new CEEditorTempUserFilterValue()
                    {
                      EntityTypeID = entityTypeID,
                      FilterValueNumeric = valueInt
                    });
                  }
                }
                break;
              }
            case (int)enCEFilterGroupDetailEntityTypeKOL947.City:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.Organization:
            case (int)enCEFilterGroupDetailEntityTypeKOL947.StateProvince:
              {
                foreach (string valueString in values)
                {
                  // Text-based types keep each non-empty string as given.
                  if (!string.IsNullOrEmpty(valueString))
                  {
                    items.Add(new CEEditorTempUserFilterValue()
                    {
                      EntityTypeID = entityTypeID,
                      FilterValueText = valueString
                    });
                  }
                }
                break;
              }
            case (int)enCEFilterGroupDetailEntityTypeKOL947.Concierge:
              {
                // Concierge is kept only when exactly one value is sent and it parses to a
                // tri-state other than None.
                if (values.Length == 1)
                {
                  enCETriState valueTriState = CUtils.ForceTriState(values[0], enCETriState.None);
                  if (valueTriState != enCETriState.None)
                  {
                    items.Add(new CEEditorTempUserFilterValue()
                    {
                      EntityTypeID = entityTypeID,
                      FilterValueNumeric = (int)valueTriState
                    });
                  }
                }
                break;
              }
          }
        }
      }
      // Rows are numbered 1 to n in the order they were added, and each is stamped with the
      // signed-in user and FilterID.
      int userID = base.AuthUserID;
      for (int i = 0; i < items.Count; i++)
      {
        var item = items[i];
        item.UserID = userID;
        item.FilterID = FilterID;
        item.ItemID = i + 1;
      }
      // The list is saved even when no rows were kept.
      CSCEditorTempUserFilterValue.Instance().SaveAllByFilterEntityType(
        CAppManager.AppSettings,
        FilterID,
        0,
        items,
        false,
        false
      );

      // Always reports success; the outcome of the save is not checked.
      return true;
    }

    /// <summary>
    /// Returns count data for a named chart, or null for any chart type not handled.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public override object KeyOpinionLeaderChartData(
      string ChartType,
      string Search = null,
      string FilterID = null
    )
    {
      object result = null;
      switch (ChartType)
      {
        case "DevelopmentGoal":
          {
            // The two counts come from two queries that differ only in the third argument, 1 then
            // -1. Only NumItems is read from each result.
            int kolCount1s = 0;
            int kolCount5s = 0;
            CEKeyOpinionLeaders items = null;
            items = CSCProject947.Instance().KeyOpinionLeaderGetByForeignKey(
              0,
              Search,
              1,
              FilterID,
              1,
              enColKeyOpinionLeader.None,
              true,
              1,
              1
            );
            // A null result leaves that count at 0 rather than failing.
            if (items != null)
            {
              kolCount1s = items.NumItems;
            }
            items = CSCProject947.Instance().KeyOpinionLeaderGetByForeignKey(
              0,
              Search,
              -1,
              FilterID,
              1,
              enColKeyOpinionLeader.None,
              true,
              1,
              1
            );
            if (items != null)
            {
              kolCount5s = items.NumItems;
            }
            result = new
            {
              KolCount1s = kolCount1s,
              KolCount5s = kolCount5s
            };
            break;
          }
      }
      return result;
    }

    /// <summary>
    /// Chooses the spreadsheet and slide template file names, using the _demo variants when the
    /// project runs in demo mode.
    /// </summary>
    public override object KOL_ManagerExportOptions()
    {
      bool isDemoMode = TypedProjectHandler.IsDemoMode;
      return new
      {
        KOL_TemplateFile = isDemoMode ? "Template_KOL_ManagerReport_demo.xls" : "Template_KOL_ManagerReport.xls",
        Event_TemplateFile = isDemoMode ? "Template_KOL_ManagerReport_demo.ppt" : "Template_KOL_ManagerReport.ppt"
      };
    }

    /// <summary>
    /// Hands the base controller the project event subclass for new events.
    /// </summary>
    public override CEEvent KOL_EventNewInstance()
    {
      return new CEvent947();
    }
  }
}
