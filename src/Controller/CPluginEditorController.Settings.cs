/*
 * Supplies the controller's announcement editor settings and a set of session web methods for
 * per-user component settings and temporary filter values. It also builds encrypted redirect URLs,
 * includes a debug routine that fills in file MD5 checksums, and adds study-scoped access checks
 * to attribute authentication. The per-user methods read the current user from AuthUserID and pass
 * CAppManager.AppSettings to every save or delete they make. AuthenticateAttribute runs the base
 * check first and only then gathers a study's platform and user IDs, using the cache where it can.
 * Those ID lists are then handed to the attribute to decide access.
 */
namespace Controller {
    #region CPluginEditorController

    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Web;
    using System.Web.Services;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using Welravia.Library;
    using Welravia.Library.Utils;
    using Welravia.Web.Utils;

    using Base.Business.Entities;
    using Base.Service.Client;

    public partial class CPluginEditorController : CControllerBase {

        #region Settings

        /// <summary>
        /// Announcements
        /// </summary>
        public virtual Dictionary<string, object> NotificationsLookupRenderOption() {
            // Keyed by notification entity type constant; only the announcement entry is added
            // here, so callers get a single-entry dictionary.
            Dictionary<string, object> result = new Dictionary<string, object>();

            ///-----------------------------------------------------
            /// ANNOUNCEMENT
            ///-----------------------------------------------------
            CEditorRenderFields fieldsAnnouncementGeneral = new CEditorRenderFields();
            // The announcement body is edited as HTML through the Name property, which is also the
            // property the Content path below points at.
            fieldsAnnouncementGeneral.AddField<CEEditorAnnouncement>("Message", o => o.Name, enCEEditorDataType.Html, true, Configuration.RenderOption.RenderOptionUnlimited);
            // Franchise and Module options take their value from ClassificationID and ComponentID,
            // but Platform options use the option's own ID as the value bound to
            // ClassificationPlatformID; no blank option is offered for any of the three.
            fieldsAnnouncementGeneral.AddDropdown<CEEditorAnnouncement, CEClassification>("Franchise", CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(o => (object)o.ClassificationID), o => o.DisplayName, o => (object)o.ClassificationID, includeBlank: false);
            fieldsAnnouncementGeneral.AddDropdown<CEEditorAnnouncement, CEClassificationPlatform>("Platform",
                CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(o => (object)o.ClassificationPlatformID), o => o.PlatformLabelName, o => (object)o.ID, includeBlank: false);
            fieldsAnnouncementGeneral.AddDropdown<CEEditorAnnouncement, CEClassificationPlatformComponent>("Module",
                CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(o => (object)o.ComponentID), o => o.ComponentLabelName, o => (object)o.ComponentID, includeBlank: false);
            fieldsAnnouncementGeneral.AddField<CEEditorAnnouncement>("Expiration Date", o => (object)o.ExpirationDate, enCEEditorDataType.Date);

            // Property paths are built from lambdas rather than string literals, so the member
            // names sent to the client come from CEEditorAnnouncement itself; the (object) casts
            // box value-typed members so they fit the selector shape.
            result.Add(NOTIFICATION_ENTITY_TYPE_ANNOUNCEMENT, new {                
                Name = "Announcements",
                PK = CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(o => (object)o.AnnouncementID),
                DIT = (string)null,
                Title = CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(o => o.HeadingTitle),
                Content = CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(o => o.Name),
                Attribution = CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(o => (object)o.DateAdded),
                IsViewed = CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(o => (object)o.UserIsViewed),
                Views = new EditorItemView[] {
                   new EditorItemView("General", "Add Announcement", Fields: fieldsAnnouncementGeneral, Model: typeof(CEEditorAnnouncement).Name, PK: CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(o => (object)o.AnnouncementID),
                       RowContentSetting: new {
                           Command = new object[] {
                                new { commandname = "save", key = "Save" },
                                new { commandname = "save_email", key = "Save & Email Users" },
                                new { commandname = "save_review", key = "Save & Review Users" },
                            },
                           ConfirmText = new CHtmlBuilder().
                               AddText("<div>").
                               AddText("Are you sure you want to save the Announcement?").
                               AddText("</div>").
                               AddText("<br />").
                               AddText("<table border='0' cellpadding='3' cellspacing='0' style='font-size: 0.95em;'>").
                               AddText(" <tr>").
                               AddText("     <td valign='top' style='color: #FF0000;'><i class='material-icons'>info</i></td>").
                               AddText("     <td valign='top'>").
                               AddText("If the 'Save & Email Users' option is selected, an email of this Announcement will be sent to all applicable users.").
                               AddText("     </td>").
                               AddText(" </tr>").
                               AddText("</table>").
                               ToString()
                       })
                   },
                SearchFields = new List<object> {
                   new { type = "Search", field = (int)enCEEditorDataType.Search },
                   new { type = "Administrator view:", key = "IsAdministratorBaseView", field = (int)enCEEditorDataType.Button, value = true, hide = false },
                   new { type = "Show dismissed:", key = "IsViewDismissed", field = (int)enCEEditorDataType.Select },
                   new { hasrightpush = true }
                },               
                MenuItems = new {
                   Dismiss = new { Title = "Dismiss Announcement", Hide = "Hide announcement from my view", Restore = "Restore announcement to my view", Delete = "Delete announcement for all users" },
                   DissmisModal = new { Title = "Dismiss Announcement", Text = "Are you sure you want to dismiss the announcement?" },
                   RestoreModal = new { Title = "Restore Announcement", Text = "Are you sure you restore the announcement?" },
                   DeleteModal = new { Title = "Delete Announcement", Text = "Are you sure you want to delete the announcement?" },
                }
            });
            ///-----------------------------------------------------
            /// ANNOUNCEMENT
            ///-----------------------------------------------------
            return result;
        }

        #endregion Settings

        #region -- ELEMENTS

        [WebMethod(EnableSession = true)]
        public CEUserClassificationComponentSetting UserClassificationComponentSetting(int ClassificationID, int ComponentID, string Name) {
            // Looks up by the composite key (current user, classification, component, name); a
            // missing row or one with UserID 0 is treated as not found and replaced by a new,
            // unsaved entity carrying that key, so the caller never receives null from this
            // method.
            CEUserClassificationComponentSetting Item = CSCUserClassificationComponentSetting.Instance().GetByPrimaryKey(AuthUserID, ClassificationID, ComponentID, Name);
            if (Item == null || Item.UserID == 0) {
                Item = new CEUserClassificationComponentSetting();
                Item.UserID = AuthUserID;
                Item.ClassificationID = ClassificationID;
                Item.ComponentID = ComponentID;
                Item.Name = Name;
            }
            return Item;
        }
        [WebMethod(EnableSession = true)]
        public CEUserClassificationComponentSetting SetUserClassificationComponentSetting(int ClassificationID, int ComponentID, string Name, string JSON, CEUserClassificationComponentSetting Item = null) {
            // isDepth is true only when the caller passed an Item; if that save throws, the method
            // calls itself once with Item null so the record is reloaded from the store, and that
            // inner call has isDepth false so it cannot recurse again.
            bool isDepth = Item != null;
            if (!isDepth) {
                Item = CSCUserClassificationComponentSetting.Instance().GetByPrimaryKey(AuthUserID, ClassificationID, ComponentID, Name);
            }
            if (Item == null || Item.UserID == 0) {
                Item = new CEUserClassificationComponentSetting();
                Item.UserID = AuthUserID;
                Item.ClassificationID = ClassificationID;
                Item.ComponentID = ComponentID;
                Item.Name = Name;
            }
            // The key fields are reassigned even for a loaded or caller-supplied item, so whatever
            // Item arrives is saved under the current user and the given classification, component
            // and name.
            Item.UserID = AuthUserID;
            Item.ClassificationID = ClassificationID;
            Item.ComponentID = ComponentID;
            Item.Name = Name;
            Item.JSON = JSON;

            // SAVE				
            try {
                // If Save throws, the assignment never happens and Item still holds the unsaved
                // entity with the new JSON; when isDepth is false that entity is returned without
                // any error reported.
                Item = CSCUserClassificationComponentSetting.Instance().Save(CAppManager.AppSettings, Item, "save");

            } catch (Exception) {
                if (isDepth) {
                    Item = SetUserClassificationComponentSetting(ClassificationID, ComponentID, Name, JSON, null);
                }
            }
            return Item;
        }

        /// <summary>
        /// Base implementation yields an empty string; it is virtual so derived controllers can
        /// supply their own label.
        /// </summary>
        public virtual string LabelDefaultSelection() {
            return "";
        }

        #endregion -- ELEMENTS

        #region -- ATTRIBUTES

        /// <summary>
        /// The base check always runs first; the study lookup and CanPerformAction run only for a
        /// valid request whose attribute is CAttributeClassificationComponentUserAccess.
        /// </summary>
        public override void AuthenticateAttribute(CAttributeAuthenticationRequestState requestState) {
            base.AuthenticateAttribute(requestState);
            if (requestState != null && requestState.IsValid && requestState.Attribute is CAttributeClassificationComponentUserAccess) {
                CAttributeClassificationComponentUserAccess attr = (CAttributeClassificationComponentUserAccess)requestState.Attribute;
                // Both lists stay null unless the attribute's entity type is CEStudy, and they are
                // passed to CanPerformAction as null in that case.
                List<int> UserPlatformIDs = null, UserStudyUsersIDs = null;
                if (attr.EntityType != null && attr.EntityType == typeof(CEStudy)) {
                    const string AttributePlatformIDsKey = "AttributePlatformIDs";
                    const string AttributeUserIDsKey = "AttributeUserIDs";
                    CEStudyPlatforms Item_Platforms = null;
                    CEStudyUsers Item_Users = null;

                    string CacheKey_Platforms = null, CacheKey_Users = null;
                    if (requestState.HasItemID) {
                        // If the study format string yields F for this ItemID, the two cache keys
                        // become F_AttributePlatformIDs and F_AttributeUserIDs, so each study gets
                        // its own pair of entries.
                        string CacheKeyFormatStr = string.Format(StudyCacheKeyFormatStr, requestState.ItemID) + "_";
                        CacheKey_Platforms = CacheKeyFormatStr + AttributePlatformIDsKey;
                        CacheKey_Users = CacheKeyFormatStr + AttributeUserIDsKey;
                        UserPlatformIDs = CCacheManager.GetCacheItem(CacheKey_Platforms) as List<int>;
                        UserStudyUsersIDs = CCacheManager.GetCacheItem(CacheKey_Users) as List<int>;
                        // A cache miss loads the study's platforms from the store; a hit clears
                        // the key so the cached list is not written back again further down.
                        if (UserPlatformIDs == null) {
                            Item_Platforms = CSCStudyPlatform.Instance().GetByForeignKey(requestState.ItemID);
                        } else {
                            CacheKey_Platforms = null;
                        }
                        if (UserStudyUsersIDs == null) {
                            Item_Users = CSCStudyUser.Instance().GetByForeignKey(requestState.ItemID);
                        } else {
                            CacheKey_Users = null;
                        }

                    } else if (requestState.DataItem != null) {
                        // A DataItem is cast straight to CEStudy and its collections are used as
                        // they are; no cache keys are set on this path, so nothing is cached for
                        // it.
                        CEStudy Study = (CEStudy)requestState.DataItem;
                        Item_Platforms = Study.StudyPlatforms;
                        Item_Users = Study.StudyUsers;
                    }

                    // Only the IDs are kept, so a platform or user listed twice in the study
                    // appears twice in the list.
                    if (Item_Platforms != null) {
                        UserPlatformIDs = Item_Platforms.Select(o => o.PlatformID).ToList();
                    }
                    if (Item_Users != null) {
                        UserStudyUsersIDs = Item_Users.Select(o => o.UserID).ToList();
                    }
                    // On a cache miss the result is stored even when the lookup returned nothing,
                    // as an empty list; a later request then reads a non-null list and skips the
                    // store query, and CanPerformAction sees an empty list rather than null.
                    if (CacheKey_Platforms != null) {
                        if (UserPlatformIDs == null) {
                            UserPlatformIDs = new List<int>();
                        }
                        CCacheManager.SetAbsoluteCacheItem(CacheKey_Platforms, UserPlatformIDs);
                    }
                    if (CacheKey_Users != null) {
                        if (UserStudyUsersIDs == null) {
                            UserStudyUsersIDs = new List<int>();
                        }
                        CCacheManager.SetAbsoluteCacheItem(CacheKey_Users, UserStudyUsersIDs);
                    }
                }
                // Receives null lists when the entity type is not CEStudy or when the request
                // carries neither an ItemID nor a DataItem.
                attr.CanPerformAction(requestState, UserPlatformIDs, UserStudyUsersIDs);
            }
        }
        #endregion -- ATTRIBUTES

        #region -- URL

        /// <summary>
        /// The action and the JSON context are each encrypted and then URL-encoded, so neither
        /// travels in plain text in the redirect query.
        /// </summary>
        public static string ConstructModuleRedirectEntity(enCPluginEditorDataEntityType type, int ItemID, string action = "viewer", string trigger = null, string routeName = "PluginEditor") {
            NameValueCollection args = new NameValueCollection();
            args.Add("rn", routeName);
            args.Add("action", Welravia.Web.Utils.CUtils.URLEncode(CUtils.Encrypt(action)));
            object jsonobj = null;
            // The switch has only a default branch, so every entity type currently produces a
            // CPluginEditorRedirectParamBase holding the item ID, the trigger as From, and the
            // type.
            switch (type){
                default:
                    jsonobj = new CPluginEditorRedirectParamBase() {
                        ID = ItemID,
                        From = trigger,
                        Type = type
                    };
                    break;
            }
            args.Add("ctx", Welravia.Web.Utils.CUtils.URLEncode(CUtils.Encrypt(CEntitiesRenderer.SerializeJSON(jsonobj))));

            return CUtils.ConstructModuleRedirectURL("controller", args);
        }

        #endregion -- URL

        #region -- CMS FILES

        /// <summary>
        /// Tool for adding an MD5 hash value to any existing file physically stored on the disk. This is now a required field for any
        ///   custom or mixed content southern file store implementation.
        /// </summary>
        /// <returns>The total count of items processed.</returns> 
        private int DebugPopulateFileMD5() {
            // Loads the file records in the FileFS result format; when the lookup yields null,
            // nothing is saved and the method returns 0.
            CEFiles Items = CSCFile.Instance().GetByForeignKey(ResultFormat: CSCFile.enResultFormat.FileFS);
            if (Items != null) {

                // Appending an empty string turns the numeric user ID into a path segment, so user
                // 7 gives ProjectFileUploadsPathBase/7; this uses ProjectHandler.AuthUserID rather
                // than the controller's AuthUserID.
                string UploadsRootPath = Path.Combine(CAppManager.ProjectFileUploadsPathBase, CAppManager.ProjectHandler.AuthUserID + "");
                string EditorsRootPath = CAppManager.ProjectEditorPathBase;

                // The checksum routine is passed as a delegate so File.Populate computes each MD5
                // itself from the paths it resolves.
                Func<string, string> MD5Func = CUtils.CalculateChecksumMD5;

                // Each file's entity values are filled in before Populate runs, and all files are
                // then written in a single SaveAll call instead of one save per file.
                foreach (CEFile File in Items) {
                    CBaseServiceEntity.PopulateFileEntityValues(File);
                    File.Populate(UploadsRootPath, EditorsRootPath, MD5Func);
                }
                CSCFile.Instance().SaveAll(CAppManager.AppSettings, Items, "debug - save");
            }
            return Items == null ? 0 : Items.Count;
        }

        #endregion -- CMS FILES

        #region -- USER

        #region -- ALERTS

        #region -- EDITOR FILTER CLEANUP

        /// <summary>
        /// For logic simplification:
        ///   FilterID can be used by others. This is just cleaning up after the user has reloaded, navigated away, or otherwise most likely closing the modal
        /// </summary>
        [WebMethod(EnableSession = true)]
        public bool EditorTempUserFilterCleanup(string FilterID, string[] ListFilterID = null) {
            // Any exception is swallowed and the method still returns true, so callers cannot tell
            // whether deletion happened; an exception also stops the loop before any remaining IDs
            // are processed.
            try {
                // The single FilterID always comes first, followed by any extra IDs, so one call
                // can clear several filters.
                List<string> FilterIDs = new List<string>();
                FilterIDs.Add(FilterID);
                if (ListFilterID != null) {
                    FilterIDs.AddRange(ListFilterID);
                }
                foreach (string FilterIDLoopVar in FilterIDs) {
                    // IDs that are empty after ForceString are skipped, and nothing is deleted
                    // when no user is signed in (AuthUserID 0).
                    if (AuthUserID != 0 && CLibraryUtils.ForceString(FilterIDLoopVar) != "") {
                        CEEditorTempUserFilterValues UserFilterValues = CSCEditorTempUserFilterValue.Instance().GetByForeignKey(AuthUserID, FilterIDLoopVar);
                        // Delete is called only when the user actually has stored values for that
                        // filter, which avoids an empty delete call.
                        if (UserFilterValues != null && UserFilterValues.Any()) {
                            CSCEditorTempUserFilterValue.Instance().Delete(CAppManager.AppSettings, UserFilterValues);
                        }
                    }
                }
            } catch (Exception) {
                // NOT CRITICAL
            }

            return true;
        }

        /// <summary>
        /// Provides a mechanism to store temporary user FilterValues that may be reused. It is assumed that there is one saved instance of a
        ///    FilterValues for a given FilterID per user and EntityType.
        /// </summary>
        /// <param name="FilterID">
        ///     Please note this ID corresponds to a GUID assigned by the client. This could, as a result, allow two different filter objects on
        ///       the page to reference the same set of saved user values. 
        ///     
        ///     Anything can be used for this ID that has relevancy and would also be uniqueness across all forms.
        /// </param>
        [WebMethod(EnableSession = true)]
        public CEEditorTempUserFilterValues SetEditorTempUserFilterValues(string FilterID, int EntityTypeID, CEEditorTempUserFilterValues List) {
            // When the guard fails (no user, empty FilterID, or EntityTypeID 0), the input list is
            // returned unchanged, including null, and nothing is saved.
            CEEditorTempUserFilterValues Results = List;
            if (AuthUserID != 0 && CLibraryUtils.ForceString(FilterID) != "" && EntityTypeID != 0) {
                int AuthUserIDClosure = AuthUserID;
                // A null list becomes an empty collection, so the save below still runs for this
                // filter and entity type, and whatever that call returns is what the caller gets
                // back.
                if (List == null) {
                    List = new CEEditorTempUserFilterValues();
                }
                // Every value is stamped with the filter, the current user and the entity type, so
                // values sent by the client are saved under the server's user ID regardless of
                // what they carried.
                foreach (CEEditorTempUserFilterValue Item in List) {
                    Item.FilterID = FilterID;
                    Item.UserID = AuthUserIDClosure;
                    Item.EntityTypeID = EntityTypeID;
                }
                // The save is scoped by FilterID and EntityTypeID, matching the rule of one saved
                // set of values per filter, user and entity type.
                Results = CSCEditorTempUserFilterValue.Instance().SaveAllByFilterEntityType(CAppManager.AppSettings, FilterID, EntityTypeID, List);
            }
            return Results;
        }

        #endregion -- EDITOR FILTER CLEANUP

        #endregion -- ALERTS
        #endregion -- USER
    }

    #endregion CPluginEditorController
}
