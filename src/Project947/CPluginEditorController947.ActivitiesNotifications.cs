/*
 * Extends the base editor controller with project-specific handling of activities, user search and
 * the notifications panel. Activities are copied into the project's activity subtype by
 * serializing and deserializing them, so extra detail and type-detail lists can be attached on
 * deep load and saved with the project fields. NotificationsLookupRenderOption edits the base
 * announcement render options as JSON and adds a second, project announcement entry with its own
 * edit fields. NotificationUserList uses the same entity type keys to choose how each list is
 * loaded. Several service calls that return null are replaced with empty collections.
 */
using Account;
using Aspose.Slides;
using Base.Business.Entities.Generated;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using WebApplication;
using Welravia.Web.Utils;
using Newtonsoft.Json.Linq;

namespace Project947 {
	//The CPluginEditorController947 class contains the logic and code to support Editor entities.
	public partial class CPluginEditorController947 : Controller.CPluginEditorController {

		/// <summary>
		/// Returns the project activity subtype through the base return type, or null when the base
		/// lookup finds nothing. Detail and TypeDetailList are only fetched when DeepLoad is set
		/// and ActivityID is non-zero; after a deep load, both are replaced with empty objects if
		/// the services return null.
		/// </summary>
		public override Base.Business.Entities.CEActivity ActivityGetByPrimaryKey(int ActivityID, bool DeepLoad = false, Controller.CExtendedFilterLookup ExtendedFilters = null) {
			Base.Business.Entities.CEActivity result = base.ActivityGetByPrimaryKey(ActivityID, DeepLoad, ExtendedFilters);

			// The JSON round trip copies the base entity's serialized properties into a new
			// CActivity947 instance. Any subtype-only properties keep the values the deserializer
			// gives them.
			var activity = result != null ? DeserializeParam<Project947.Business.Entities.CActivity947>(SerializeJSON(result)) : null;

			if (DeepLoad && ActivityID != 0 && activity != null) {
				activity.Detail = Service.Client.CSCActivityDetail947.Instance().GetByPrimaryKey(ActivityID, DeepLoad);
				// Type details are fetched by foreign key on the ActivityID column of the
				// type-detail entity.
				activity.TypeDetailList = Service.Client.CSCActivityTypeDetail947.Instance().GetByForeignKey(ActivityID, 0, Project947.Business.Entities.enColActivityTypeDetail947.ActivityID, true, 0, 0);

				if (activity.Detail == null) {
					activity.Detail = new Project947.Business.Entities.CEActivityDetail947();
				}

				if (activity.TypeDetailList == null) {
					activity.TypeDetailList = new Project947.Business.Entities.CEActivityTypeDetail947s();
				}
			}

			return activity;
		}

		/// <summary>
		/// The posted JSON is deserialized straight into CActivity947 rather than the base type, so
		/// project-specific properties reach the save call, which is given the "save" action. The
		/// same instance is returned.
		/// </summary>
		public override Base.Business.Entities.CEActivity ActivitySave(string Item, bool DeepSave = false) {
			var activity = DeserializeParam<Project947.Business.Entities.CActivity947>(Item);
			Base.Service.Client.CSCActivity.Instance().Save(CAppManager.AppSettings, activity, "save", DeepSave);

			return activity;
		}

		public override WebApplication.IEntityList UserCompanySearch(int IsCurrentUser = -1, int IsDeleted = 0, string Search = null, int SortColumn = (int)Project947.Business.Entities.enColCUserSummarySearch947.Default, bool SortAscending = true, int PageSize = 0, int PageNum = 0) {
			// A SortColumn of 0 is replaced with GroupName ordering before the search runs.
			if (SortColumn == 0) {
				SortColumn = (int)Project947.Business.Entities.enColCUserSummarySearch947.GroupName;
			}

			// The service result is cast to the project summary collection. A null result becomes
			// an empty collection, so callers always receive a list.
			Project947.Business.Entities.CUserSummarySearch947s result = (Project947.Business.Entities.CUserSummarySearch947s)Project947.Service.Client.CSCProject947.Instance().UserSummarySearch(IsCurrentUser, IsDeleted, Search, -1, (Project947.Business.Entities.enColCUserSummarySearch947)SortColumn, SortAscending, PageSize, PageNum);
			if (result == null) {
				result = new Project947.Business.Entities.CUserSummarySearch947s();
			}

			return result;
		}

		/// <summary>
		/// Returns the classification platforms the service filters by user access for the given
		/// classification ID, which defaults to 0. If the service returns null, an empty collection
		/// is returned instead.
		/// </summary>
		private Base.Business.Entities.CEClassificationPlatforms userAccessClassificationPlatforms(int classificationID = 0) {
			Base.Business.Entities.CEClassificationPlatforms result = Project947.Service.Client.CSCProject947.Instance().ClassificationPlatformUserAccessFiltered(classificationID);
			if (result == null) {
				result = new Base.Business.Entities.CEClassificationPlatforms();
			}

			return result;
		}

		public override Dictionary<string, object> NotificationsLookupRenderOption() {
			// The base dictionary is keyed by notification entity type constants. The announcement
			// key is read with the indexer, which throws if the base result lacks it.
			Dictionary<string, object> k = base.NotificationsLookupRenderOption();

			Controller.CEditorRenderFields f = null;
			// The announcement entry is serialized and parsed into a JObject so its properties can
			// be read and changed by name. The edited object is stored back under the same key
			// further down.
			var announcementO = Newtonsoft.Json.Linq.JObject.Parse(SerializeJSON(k[NOTIFICATION_ENTITY_TYPE_ANNOUNCEMENT]));
			// In demo mode, the classification platform field of the announcement editor is shown
			// with the title "Product".
			if (TypedProjectHandler.IsDemoMode) {
				var editRenderOptionsO = announcementO["EditEntityRenderOptions"].Value<Newtonsoft.Json.Linq.JObject>();
				var fieldsJs = editRenderOptionsO["Fields"].Value<Newtonsoft.Json.Linq.JArray>();
				var classificationPlatformPath = Welravia.Library.Utils.CLibraryUtils.GetPropertyPath((Base.Business.Entities.CEEditorAnnouncement o) => o.ClassificationPlatformID);
				// The JSON field array is converted to CEditorRenderFields so each PropertyPath
				// can be compared. Only the first matching field is renamed. The converted list is
				// then written back as a new array, because changing the typed objects does not
				// change the JSON.
				var editFields = fieldsJs.ToObject<Controller.CEditorRenderFields>();
				foreach (var editField in editFields) {
					if (classificationPlatformPath.Equals(editField.PropertyPath, StringComparison.InvariantCulture)) {
						editField.Title = "Product";
						break;
					}
				}

				editRenderOptionsO["Fields"] = Newtonsoft.Json.Linq.JArray.FromObject(editFields);
			}

			announcementO["Title"] = "Announcements / Notifications";

			// These two entries name the properties used as the fallback dismissable ID
			// (NotificationID) and as the priority flag (IsOverdue).
			announcementO["PropertyPathFallbackDismissableID"] = CUtils.GetPropertyName<Project947.Business.Entities.CEditorAnnouncement947>((o) => o.NotificationID);
			announcementO["PropertyPathIsPriority"] = CUtils.GetPropertyName<Project947.Business.Entities.CEditorAnnouncement947>((o) => o.IsOverdue);
			// The "as" cast gives null when the property is missing or is not an array. In that
			// case a new array is attached to the object first, so the paths added below end up in
			// the stored options.
			var listRenderAttributePropertyPathsJs = announcementO["ListItemRenderAttributePropertyPaths"] as Newtonsoft.Json.Linq.JArray;
			if (listRenderAttributePropertyPathsJs == null) {
				listRenderAttributePropertyPathsJs = new Newtonsoft.Json.Linq.JArray();
				announcementO["ListItemRenderAttributePropertyPaths"] = listRenderAttributePropertyPathsJs;
			}

			// GetValue gives null when no filter options exist. ToList copies the current tokens
			// so that existing filters stay in front of the two added here, and the whole property
			// is then replaced.
			var settingsFilterOptions = (announcementO.GetValue("SettingsFilterOptions") ?? new Newtonsoft.Json.Linq.JArray()).ToList();
			// Adds a Type dropdown on EditorNotificationEntityType with a default of 0. It groups
			// one announcement choice and five notification choices, each valued from an
			// enColAnnouncement947 member. NotificationUserList reads the chosen value back as
			// EditorNotificationEntityType.
			settingsFilterOptions.Add(Newtonsoft.Json.Linq.JToken.FromObject(new { Text = "Type:", PropertyPath = "EditorNotificationEntityType", ViewSize = "ViewNotificationFilterSizeA", GroupLength = 4, DropdownOptions = new { DefaultValue = 0, Values = new object[] { new { Text = "Filter by Announcements:", Items = new object[] { new { Text = "All", Value = (int)Project947.Business.Entities.enColAnnouncement947.IncludeDismissed } }, ExcludeAll = true }, new { Text = "Filter by Notifications:", Items = new object[] { new { Text = "All", Value = (int)Project947.Business.Entities.enColAnnouncement947.Steps7, ExcludeAll = true }, new { Text = "Reminders", Value = (int)Project947.Business.Entities.enColAnnouncement947.Steps7_1, ExcludeAll = true }, new { Text = "Reminders - Overdue", Value = (int)Project947.Business.Entities.enColAnnouncement947.Steps7_2, ExcludeAll = true }, new { Text = "Products", Value = (int)Project947.Business.Entities.enColAnnouncement947.Steps7ID, ExcludeAll = true }, new { Text = "Submission Updates", Value = (int)Project947.Business.Entities.enColAnnouncement947.ID, ExcludeAll = true } } } }, DataTextField = "Text", DataValueField = "Value", IsExcludeAll = true } }));
			// A second, group-only entry for the same property path is appended after the
			// dropdown.
			settingsFilterOptions.Add(Newtonsoft.Json.Linq.JToken.FromObject(new { IsGroupOnly = true, PropertyPath = "EditorNotificationEntityType" }));
			announcementO["SettingsFilterOptions"] = Newtonsoft.Json.Linq.JToken.FromObject(settingsFilterOptions);

			listRenderAttributePropertyPathsJs.Add(CUtils.GetPropertyName<Project947.Business.Entities.CEditorAnnouncement947>((o) => o.NotificationID));
			listRenderAttributePropertyPathsJs.Add(CUtils.GetPropertyName<Project947.Business.Entities.CEditorAnnouncement947>((o) => o.NotificationTypeID));
			listRenderAttributePropertyPathsJs.Add(CUtils.GetPropertyName<Project947.Business.Entities.CEditorAnnouncement947>((o) => o.ForeignItemID));

			// The edited JObject is converted back to an object and replaces the original
			// announcement entry in the dictionary.
			k[NOTIFICATION_ENTITY_TYPE_ANNOUNCEMENT] = ((Newtonsoft.Json.Linq.JToken)announcementO).ToObject<object>();

			// The ordered version list is kept in the cache under a fixed key. On a cache miss it
			// is loaded from the service, sorted by DisplayOrder and stored with an absolute cache
			// entry. If the service returns null, an empty list is cached.
			var externalPresentationVersions = CCacheManager.GetCacheItem("NotificationsLookupRenderOption_ExternalPresentationVersionFieldData") as Base.Business.Entities.CEExternalPresentationVersions;
			// f holds the edit fields for the project announcement entry. It is built fresh on
			// every call and placed in EditOptions below.
			f = new Controller.CEditorRenderFields();

			if (externalPresentationVersions == null) {
				var externalPresentationVersions_DB = Base.Service.Client.CSCExternalPresentationVersion.Instance().GetByForeignKey(0, 1, 0);
				if (externalPresentationVersions_DB == null) {
					externalPresentationVersions_DB = new Base.Business.Entities.CEExternalPresentationVersions();
				}
				externalPresentationVersions = new Base.Business.Entities.CEExternalPresentationVersions();
				externalPresentationVersions.AddRange(externalPresentationVersions_DB.OrderBy(o => o.DisplayOrder));

				CCacheManager.SetAbsoluteCacheItem("NotificationsLookupRenderOption_ExternalPresentationVersionFieldData", externalPresentationVersions);
			}

			// Adds the Module dropdown on VersionID, which shows each version's Name and stores
			// its VersionID, in the "General" group.
			f.AddDropdown<Base.Business.Entities.CEExternalPresentationVersion>("Module", Welravia.Library.Utils.CLibraryUtils.GetPropertyPath((Project947.Business.Entities.CEAnnouncement947 o2) => o2.VersionID), (o) => o.Name, (o) => o.VersionID, null, null, externalPresentationVersions, (Base.Business.Entities.enCEEditorDataType)4, false, null, null, "General");

			// Details is added with a validation object that sets TotalMaximum to 100. Expiration
			// Date is added without validation options.
			f.AddField("Details", (Project947.Business.Entities.CEAnnouncement947 o) => o.Details, (Base.Business.Entities.enCEEditorDataType)1, true, new { Validation = new { TotalMaximum = 100 } }, null);
			f.AddField("Expiration Date", (Project947.Business.Entities.CEAnnouncement947 o) => o.ExpireDate, (Base.Business.Entities.enCEEditorDataType)3, false, null, null);

			//Notifications
			k[NOTIFICATION_ENTITY_TYPE_PROJECT_ANNOUNCEMENT] = new {
				Title = "Announcements",
				AnnouncementID = Welravia.Library.Utils.CLibraryUtils.GetPropertyPath((Project947.Business.Entities.CEAnnouncement947 o) => o.AnnouncementID),
				VersionIDName = Welravia.Library.Utils.CLibraryUtils.GetPropertyPath((Project947.Business.Entities.CEAnnouncement947 o) => o.VersionIDName),
				Details = Welravia.Library.Utils.CLibraryUtils.GetPropertyPath((Project947.Business.Entities.CEAnnouncement947 o) => o.Details),
				Date = Welravia.Library.Utils.CLibraryUtils.GetPropertyPath((Project947.Business.Entities.CEAnnouncement947 o) => o.DateAdded),
				Status = CUtils.GetPropertyName((Project947.Business.Entities.CEAnnouncement947 o) => o.UserIsViewed),
				GroupName = "General",
				AddTitle = "Add Announcement",
				DismissOptionText = "Hide announcement from my view",
				DismissableOptionText = "Delete announcement for all users",
				SortColumn = (int)Base.Business.Entities.enColEditorAnnouncement.DateAdded,
				SortAscending = false,
				RenderListAttributePropertyPaths = new object[] { new { Text = "Module", Value = (int)Base.Business.Entities.enColEditorAnnouncement.GroupName }, new { Text = "Title", Value = (int)Base.Business.Entities.enColEditorAnnouncement.ForeignItemName }, new { Text = "Date", Value = (int)Base.Business.Entities.enColEditorAnnouncement.DateAdded } },
				RenderListFilters = new object[] { new { Text = "View All:", PropertyPath = "IsViewAll", GroupLength = 7 }, new { Value = true } },
				DismissTitle = "Dismiss Announcement",
				DismissDescription = "Are you sure you want to dismiss the announcement?",
				DismissableTitle = "Delete Announcement",
				DismissableDescription = "Are you sure you want to delete the announcement?",
				EditOptions = new {
					ActionButtonText = "Add New",
					EditEntityRenderOptions = f,
					EditEntityType = typeof(Project947.Business.Entities.CEAnnouncement947).Name,
					EditorIDPropertyPath = Welravia.Library.Utils.CLibraryUtils.GetPropertyPath((Project947.Business.Entities.CEAnnouncement947 o) => o.AnnouncementID),
					EditButton = new {
						Text = "Save",
						Description = string.Concat(new object[]{
							"<div>", Welravia.Web.Utils.CUtils.HtmlEncode("Are you sure you want to save the Announcement?"), "</div>",
							"<br />",
							"<table border='0' cellpadding='3' cellspacing='0' style='font-size: 0.95em;'>",
							" <tr>",
							"     <td valign='top' style='color: #FF0000;'><i class='material-icons'>info</i></td>",
							"     <td valign='top'>", Welravia.Web.Utils.CUtils.HtmlEncode("If the 'Save & Email Users' option is selected, an email of this Announcement will be sent to all applicable users."),
							"     </td>",
							" </tr>",
							"</table>",
						}),
						IncludeFadedBackground = true,
						Buttons = new object[] { new { Value = "save", Text = "Save" }, new { Value = "save_email", Text = "Save & Email Users" }, }
					}
				}
			};

			// The returned dictionary now holds the edited announcement entry and the new project
			// announcement entry.
			return k;
		}

		/// <summary>
		/// Chooses a loader by EntityType. The two announcement types are handled here, and any
		/// other type falls through to the base implementation with the caller's arguments and
		/// loader. When the project announcement type is requested by a user whose AuthUserID is 0,
		/// null is returned and the base is not called.
		/// </summary>
		public override WebApplication.IEntityList NotificationUserList(string EntityType, int ClassificationPlatformID, int ComponentID, Controller.CExtendedFilterLookup ExtendedFilters = null, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0, Func<Controller.CExtendedLookupBase, WebApplication.IEntityList> _loadList = null) {
			WebApplication.IEntityList announcements = null;
			bool isComplete = false;

			// A null ExtendedFilters is replaced because both announcement cases read from it or
			// pass it on.
			if (ExtendedFilters == null) {
				ExtendedFilters = new Controller.CExtendedFilterLookup();
			}

			// isComplete starts as true, and only the default branch resets it. Because of this,
			// the anonymous-user break below skips the base fallback.
			isComplete = true;
			switch (EntityType) {
				case NOTIFICATION_ENTITY_TYPE_PROJECT_ANNOUNCEMENT:
					var projectID = 0;
					int? contentID = 0;
					var userID = AuthUserID;
					var isCurrentUser = 1;
					var isViewAll = ExtendedFilters.GetValueBoolean("IsViewAll", null);
					var classificationRootID = 1;
					var isViewedID = 0;
					// isViewedID is 0 by default and becomes -1 only when the IsViewAll filter is
					// explicitly true, which is the View All filter declared in the render
					// options.
					if (isViewAll != null && isViewAll.HasValue && isViewAll.Value) {
						// so we can view all announcements regardless
						// if we are viewed or not
						isViewedID = -1;
					}

					if (AuthUserID == 0) {
						// do not show any announcements / notifications
						// if not logged in
						break;
					}

					// SortColumn is converted to the project announcement enum through its string
					// form, with Default passed as the fallback. For example, a column of 0 gives
					// the enum member whose value is 0, if there is one.
					var sortColumn = CUtils.ForceValidEnumValue(Convert.ToString(SortColumn), Project947.Business.Entities.enColAnnouncement947.Default);
					// The project, content, root classification and current-user arguments are
					// fixed values. Only the viewed filter, sorting and paging change with the
					// request.
					announcements = Service.Client.CSCAnnouncement947.Instance().GetByForeignKey(projectID, contentID, userID, isViewedID, isCurrentUser, classificationRootID, sortColumn, SortAscending, PageSize, PageNum);
					if (announcements == null) {
						announcements = new Project947.Business.Entities.CEAnnouncement947s();
					}

					break;

				case NOTIFICATION_ENTITY_TYPE_ANNOUNCEMENT:
					// This delegate replaces any loader the caller passed in and is handed to the
					// base implementation. It reads each filter from the lookup parameters, using
					// defaults when a key is missing: null for the optional IDs and search, -1 for
					// the tri-state flags, and DateAdded descending for sorting.
					_loadList = delegate (Controller.CExtendedLookupBase param) {
						var userIDLoad = param.GetValue<int?>("User_ID", null);
						var classificationIDLoad = param.GetValue<int?>("Classification_ID", null);
						var classificationPlatformIDLoad = param.GetValue<int?>("ClassificationPlatform_ID", null);
						var componentIDLoad = param.GetValue<int?>("Component_ID", null);
						var contentIDLoad = param.GetValue<int?>("Content_ID", null);
						var searchLoad = param.GetValue<string>("Search", null);
						var isViewedIDLoad = param.GetValue<int>("IsViewed", -1);
						var isFilterExpireDate = param.GetValue<int>("IsFilterExpireDate", -1);
						var filterInclusiveClassificationPlatformIDLoad = param.GetValue<int>("FilterInclusiveClassificationPlatformID", 0);
						var isFilterUserPermission = param.GetValue<int>("IsFilterUserPermission", -1);
						var sortColumnLoad = param.GetValue<Base.Business.Entities.enColEditorAnnouncement>("SortColumn", Base.Business.Entities.enColEditorAnnouncement.DateAdded);
						var sortAscendingLoad = param.GetValue<bool>("SortAscending", false);
						var pageSizeLoad = param.GetValue<int>("PageSize", 0);
						var pageNumLoad = param.GetValue<int>("PageNum", 0);
						// Administrator status is checked each time the delegate runs and is
						// passed as 1 or -1, not as a boolean.
						var isAdministrator = ProjectHandler.UserManager.IsAdmin(MyUser) ? 1 : -1;
						// The selected Type dropdown value is forced to an int, and 0 is used when
						// it is absent or cannot be converted.
						var editorNotificationEntityTypeIDLoad = Welravia.Library.Utils.CLibraryUtils.ForceInt(param.GetValueInt("EditorNotificationEntityType", null), 0);

						return Project947.Service.Client.CSCProject947.Instance().EditorAnnouncementGetByForeignKey(userIDLoad, classificationIDLoad, classificationPlatformIDLoad, componentIDLoad, contentIDLoad, searchLoad, isViewedIDLoad, isFilterExpireDate, filterInclusiveClassificationPlatformIDLoad, isFilterUserPermission, isAdministrator, editorNotificationEntityTypeIDLoad, sortColumnLoad, sortAscendingLoad, pageSizeLoad, pageNumLoad);
					};

					announcements = base.NotificationUserList(EntityType, ClassificationPlatformID, ComponentID, ExtendedFilters, SortColumn, SortAscending, PageSize, PageNum, _loadList);
					break;

				default:
					isComplete = false;
					break;
			}

			// Entity types not matched by the switch are handled by the base implementation.
			if (!isComplete) {
				announcements = base.NotificationUserList(EntityType, ClassificationPlatformID, ComponentID, ExtendedFilters, SortColumn, SortAscending, PageSize, PageNum, _loadList);
			}

			return announcements;
		}
	}
}
