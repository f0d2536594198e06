/*
 * Provides session-enabled web methods that save announcements, list them for the current user,
 * dispatch item actions on them, and list who they would be emailed to. NotificationDataItemAction
 * is the main dispatcher: by Action it loads a blank or stored announcement, calls
 * EditorAnnouncementSave (which can also email users), stores per-user dismiss or restore flags,
 * deletes, or returns option lists for form fields. EditorAnnouncementSave either deserializes and
 * saves the JSON item or, given an ID, reloads a stored one, then optionally builds an HTML email
 * from a template and sends one copy per recipient. The list and action methods switch on
 * EntityType, but only the announcement type has a case; other types give null, or an empty list
 * from NotificationEmailSummaryUserList. Classification platform lookups are cached under a key
 * built from entity type and platform ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;

using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Base.Service.Client;
using Base.Service.Client.Generated;
using WebApplication;
using WebUtils = Welravia.Web.Utils.CUtils;
namespace Controller
    {
        /// <summary>
        /// CPluginEditorController
        /// This Controller is the primary programming interface for the Project/Module: Editor
        /// </summary>
        public partial class CPluginEditorController : CControllerBase
        {

            #region [ NOTIFICATIONS ]

            /// <summary>
            /// Publicly accessible method to save all supported <see cref="CEEditorAnnouncement" /> properties.</summary>
            /// <param name="Item">A JSON <see cref="String" /> value that represents a <see cref="CEEditorAnnouncement" />.</param>
            /// <param name="DeepSave">Whether the entity object is deeply saved or not.</param>
            /// <returns><see cref="CEEditorAnnouncement" />.</returns>
            [WebMethod(EnableSession = true)]
            public virtual CEEditorAnnouncement EditorAnnouncementSave(string Item, bool DeepSave = false, bool IsEmailUpdate = false, string EntityType = NOTIFICATION_ENTITY_TYPE_ANNOUNCEMENT, int AnnouncementID = 0)
            {
                CEEditorAnnouncement item = null;
                // IsAdd is passed to the recipient query in the email step; it stays false on the
                // reload path.
                bool IsAdd = false;

		        // A zero AnnouncementID means Item is the source and must be saved; a nonzero ID
		        // skips deserializing and saving and only reloads that announcement, which is how
		        // the email action resends without changing data.
		        if (AnnouncementID == 0)
		        {
		            item = DeserializeParam<CEEditorAnnouncement>(Item);

		            // A UserID that ForceInt reduces to 0 is filled with the signed-in user,
		            // giving the announcement the owner that the delete action later compares
		            // against.
		            if (CLibraryUtils.ForceInt(item.UserID, 0) == 0)
		            {
		                item.UserID = AuthUserID;
		            }

		            // Captured before Save replaces item, so it reflects whether the incoming JSON
		            // carried no ID.
		            IsAdd = (item.AnnouncementID == 0);
		            
                    // The returned object replaces the deserialized one; if it is null the email
                    // block is skipped and null is returned.
                    item = CSCEditorAnnouncement.Instance().Save(CAppManager.AppSettings, item, "save", DeepSave);
		        }

		        else
		        {
		            // Reload path used by the email action; Item is ignored here.
		            item = EditorAnnouncementGetByPrimaryKey(AnnouncementID, false);
		        }

		        // Emails go out only when requested and the announcement has an ID; any failure
		        // while building them is caught and logged, so the saved item is still returned.
		        if (IsEmailUpdate && item != null &&
                    item.AnnouncementID != 0)
                {
                    try
                    {
                        // The template is loaded once and shared by every recipient; only Body and
                        // ToEmail change per user.
                        CEmailDetail emailDetail = ProjectHandler.EmailPopulateDetailFromTemplate(
                            "plugins/editor/TemplateEmailNotificationNewAnnouncement.html",
                            null, null, true);

                       // After a fresh save the announcement is reloaded by its new ID so the
                       // email reflects the stored record; on the reload path the already loaded
                       // item is reused.
                       var announcement = (AnnouncementID == 0) ?
                            EditorAnnouncementGetByPrimaryKey(item.AnnouncementID, false) : item;

                        // Recipients come from the user manager for this announcement and IsAdd,
                        // using the dismissed-list filter type and the announcement ID; a null
                        // result becomes an empty collection so the send loop simply does nothing.
                        var list = ProjectHandler.UserManager.ContextDataItemEmailUserList(announcement, IsAdd, null, 0, true, 0, 0, 
                            enCFilterUserBaseDetailsType.ANNCM_VIEW_DISMISSED_LIST, item.AnnouncementID);
                        if (list == null) list = new CUserBaseDetails();

                        var details = new Dictionary<string, string>();

                        var sbIdentags = new StringBuilder();

                        // The Module row shows the heading title; when that is blank and an
                        // EntityType is given, it falls back to the render-option metadata's
                        // PlaceholderHeading, or "Not Available" when no entry for that type
                        // exists.
                        var listItemModule = CLibraryUtils.ForceString(announcement.HeadingTitle);

                        if (listItemModule == "" &&
                            CLibraryUtils.ForceString(EntityType) != "")
                            {
                                var metaList = NotificationsLookupRenderOption();

                                listItemModule = "Not Available";
                                if (metaList != null &&
                                    metaList.ContainsKey(EntityType))
                                    {
                                        var metaItem = metaList[EntityType];

                                        // The entry is read by reflection, so any metadata object
                                        // exposing a PlaceholderHeading property works; without
                                        // that property the "Not Available" text remains.
                                        var metaItemProp = metaItem.GetType().GetProperty("PlaceholderHeading");
                                        if (metaItemProp != null)
                                        {
                                            listItemModule = metaItemProp.GetValue(metaItem) as string;
                                        }
                                    }
                            }

                        // Values are encoded as they are added and keys when rows are built, so
                        // both table cells are escaped; Module, Title and Date each produce one
                        // two-column row.
                        details.Add("Module", WebUtils.HtmlEncode(listItemModule));
                        details.Add("Title", CUtils.HtmlEncode(announcement.Name, true, true));
                        
                        // DateModified is rendered as abbreviated month, two-digit day and
                        // four-digit year.
                        details.Add("Date", WebUtils.HtmlEncode(announcement.DateModified.ToString("MMM dd, yyyy")));
                        
                        
                        foreach (var detailKey in details.Keys)
                        {
                            sbIdentags.Append(
                                String.Format(
                                                "<tr>" +
                                                "   <td valign='top'><b>{0}</b></td>" +
                                                "   <td valign='top' style='color: #666666;'>{1}</td>" +
                                                "</tr>", 
                                                WebUtils.HtmlEncode(detailKey), 
                                                details[detailKey]
                                            )
                            );
                        }

                        // All rows go into the single %%CONTENT_ROWS%% token, and the resulting
                        // html is the shared base into which per-user name tokens are substituted.
                        emailDetail.AddToken("%%CONTENT_ROWS%%", sbIdentags.ToString());

                        string html = emailDetail.ReplaceMessageTokens();

                        // The subject is the same for every recipient.
                        emailDetail.Subject = "New Announcement";

                        // The same emailDetail instance is reused, so Body and ToEmail are
                        // overwritten on each pass before sending.
                        foreach (CUserBaseDetail user in list)
                        {
                            var toks = new NameValueCollection();
                            
                           
                            // A failure for one recipient is logged and the loop moves on, so
                            // remaining users still get their copy.
                            try
                            { 					
                                toks["%%FIRST_NAME%%"] = WebUtils.HtmlEncode(user.FirstName);
                                toks["%%LAST_NAME%%"] = WebUtils.HtmlEncode(user.LastName);
                                                               

                            	emailDetail.Body = WebUtils.ReplaceToks(html, toks);
                                emailDetail.ToEmail = user.Email;
                                                               
                                emailDetail.SendApplicationEmail();
                            }
                            catch(Exception  _sendEx) 
                            {
                                CUtils.Log(_sendEx);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CUtils.Log(ex, true);
                    }
                }

// Returns the saved or reloaded announcement whatever the email outcome.
return item;
	
}
        
        /// <summary>
        /// Publicly accessible method to return a filtered list of enitity objects.</summary>
        /// <param name="EntityType">The notification entity type.</param>
        /// <returns><see cref="WebApplication.IEntityList" />.</returns>
        [WebMethod(EnableSession = true)]
        public virtual WebApplication.IEntityList NotificationUserList(string EntityType, int ClassificationPlatformID, int ComponentID, 
        CExtendedFilterLookup ExtendedFilters = null, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0,
        System.Func<CExtendedLookupBase, WebApplication.IEntityList> _loadList = null
        )
        {
            // Only the announcement case assigns list, so other entity types return null.
            WebApplication.IEntityList list = null;

            // A default filter object lets the GetValue calls below run without null checks.
            if (ExtendedFilters == null) ExtendedFilters = new CExtendedFilterLookup();
            
            switch(EntityType)
            {
                case NOTIFICATION_ENTITY_TYPE_ANNOUNCEMENT:
                    {						
                        // These IDs are fixed at 0; the caller's ClassificationPlatformID reaches
                        // the query only as the inclusive platform filter.
                        int ClassificationID = 0;
                        int ContextClassificationPlatformID = 0;
                        int ClassificationPlatformComponentID = 0;

                        int ContentID = 0;

                        // SortColumn is converted through its string form; a number that is not a
                        // valid member falls back to _Unexpected.
                        var _sortColumn = CUtils.ForceValidEnumValue<enColEditorAnnouncement>(
                            SortColumn.ToString(),
                                    enColEditorAnnouncement._Unexpected
                                )
                        ;
                        
                        string Search = ExtendedFilters.GetValue<string>("Search");

                        int IsFilterUserPermission = 1; //gt 0 = yes - uses user permissions query; le 0 = no - other method

                        bool? isViewDismissed = ExtendedFilters.GetValueBoolean("IsViewDismissed");
                        int IsViewed = 0;

                        int IsFilterExpireDate = 1; //gt 0: show unexpired only; le 0: show all

                        // A true IsViewDismissed switches IsViewed to -1; a missing or false flag
                        // leaves 0.
                        if (isViewDismissed != null &&
                            isViewDismissed != null && isViewDismissed == true)
                            {
                                IsViewed = -1;
                            }

                        bool? isAdministratorBaseView = ExtendedFilters.GetValueBoolean("IsAdministratorBaseView");
                        // Permission filtering is switched off (-1) only when the filter asks for
                        // the administrator view and the current user really is an admin; a
                        // non-admin asking for it keeps the filtered query.
                        if (isAdministratorBaseView != null &&
                            isAdministratorBaseView != null && isAdministratorBaseView == true && 
                            ProjectHandler.UserManager.IsAdmin(MyUser))
                            {
                                IsFilterUserPermission = -1;
                            }

                        // A caller-supplied loader receives the same values as named parameters
                        // instead of the direct service call; User_ID and Content_ID are 0,
                        // matching the first and fifth positional arguments of the direct path.
                        if(_loadList != null)
                        {
                            var metaParams = new CExtendedLookupBase();
                            metaParams.Add("User_ID", 0);
                            metaParams.Add("Classification_ID", ClassificationID);
                            metaParams.Add("ClassificationPlatform_ID", ContextClassificationPlatformID);
                            metaParams.Add("Component_ID", ClassificationPlatformComponentID);
                            metaParams.Add("Content_ID", 0);
                            metaParams.Add("Search", Search);
                            metaParams.Add("IsViewed", IsViewed);
                            metaParams.Add("IsFilterExpireDate", IsFilterExpireDate);
                            metaParams.Add("FilterInclusiveClassificationPlatformID", ClassificationPlatformID);
                            metaParams.Add("IsFilterUserPermission", IsFilterUserPermission);
                            metaParams.Add("SortColumn", _sortColumn);
                            metaParams.Add("SortAscending", SortAscending);
                            metaParams.Add("PageSize", PageSize);
                            metaParams.Add("PageNum", PageNum);

                            // Extra filter keys are added only when they don't clash with the
                            // computed names, so ExtendedFilters cannot override values such as
                            // IsFilterUserPermission or PageSize.
                            foreach(var metaKey in ExtendedFilters.Keys)
                            {
                                if(!metaParams.ContainsKey(metaKey))
                                {
                                    metaParams.Add(metaKey, ExtendedFilters[metaKey]);
                                }
                            }

                            list = _loadList(metaParams);                            
                        }
                        else
                        {
                            // Positional arguments follow the same order as the metaParams names
                            // above.
                            list = CSCEditorAnnouncement.Instance().GetByForeignKey(
                                0,
                                ClassificationID,
                                ContextClassificationPlatformID,                               
                                ClassificationPlatformComponentID,
                                ContentID,
                                Search,
                                IsViewed,
                                IsFilterExpireDate,
                                ClassificationPlatformID,
                                IsFilterUserPermission,
                                _sortColumn,
                                SortAscending,
                                PageSize,
                                PageNum
                            );
                        }

                        // Null from either path becomes an empty announcement collection.
                        if (list == null)
                            list = new CEEditorAnnouncements();
                        
                        break;
                    }
            }

            return list;
        }



        /// <summary>
        /// Publicly accessible method to return a shape based on supported base data item classes.</summary>
        /// <returns><see cref="Object" />.</returns>
        [WebMethod(EnableSession = true)]
        public virtual object NotificationDataItemAction(
            string EntityType, int ClassificationPlatformID, int ComponentID, int ItemID, string Action, string Item, 
            CExtendedFilterLookup ExtendedFilters = null)
        {
            // Stays null for unknown entity types and for actions that do not assign a result.
            object item = null;

            if (ExtendedFilters == null) ExtendedFilters = new CExtendedFilterLookup();
            
                // For platform 12 the key is the entity type followed by "_edit_field_data_ID_12",
                // so each type and platform pair has its own cache entry.
                string sessionKey = String.Format("{0}_edit_field_data_ID_{1}",
                    EntityType, ClassificationPlatformID);

                CEClassificationPlatform classificationPlatform = null;
                // Platform 0 skips the lookup. On a cache miss the platform is fetched and cached;
                // an ID not found is cached as an empty entity, so later requests read that
                // placeholder from cache instead of querying again.
                if (ClassificationPlatformID != 0)
                {
                    classificationPlatform = CCacheManager.GetCacheItemEntity<CEClassificationPlatform>(sessionKey);
                    if (classificationPlatform == null)
                    {
                        classificationPlatform =
                            CSCClassificationPlatform.Instance().GetByPrimaryKey(ClassificationPlatformID);
                        if (classificationPlatform == null)
                        {
                            classificationPlatform = new CEClassificationPlatform();
                        }

                        CCacheManager.SetAbsoluteCacheItemEntity(classificationPlatform, sessionKey);
                    }
                }

            // True only for a stored platform; the empty placeholder has ID 0 and fails the check.
            bool IsValidClassificationPlatform =  ClassificationPlatformID != 0 && classificationPlatform != null && classificationPlatform.ID != 0;

            switch(EntityType)
            {
                case NOTIFICATION_ENTITY_TYPE_ANNOUNCEMENT:
                {
                    CEEditorAnnouncement announcement = null;

		            // Load, dismiss and restore always get a non-null announcement, a new empty
		            // one if none is found; delete may keep null, which its branch checks.
		            if (Action == "load" || Action == "list_item_dismiss" || Action == "list_item_restore")
		            {
		                announcement = EditorAnnouncementGetByPrimaryKey(ItemID, true);

		                if (announcement == null)
		                {
		                    announcement = new CEEditorAnnouncement();
		                }
		            }
		            else if (Action == "list_item_delete")
		            {
                        announcement = EditorAnnouncementGetByPrimaryKey(ItemID, true);
		            }

		            switch (Action)
		            {
		                case "load":
		                    // ItemID 0 means a new form: the name is cleared and, when a valid
		                    // platform was given, the classification and platform are preset from
		                    // it.
		                    if (ItemID == 0)
		                    {
		                        announcement.Name = "";
		                        if (IsValidClassificationPlatform)
		                        {
		                            announcement.ClassificationID = classificationPlatform.ClassificationID;
		                            announcement.ClassificationPlatformID = classificationPlatform.ID;
		                        }
		                    }

		                    item = announcement;
		                    break;

		                case "add_new":

		                    // ConfirmationResult defaults to "save"; only "save_email" also sends
		                    // the notification emails after the deep save.
		                    var confirmationResult = CLibraryUtils.ForceString(ExtendedFilters.GetValue<string>("ConfirmationResult", "save"));
		                    var IsEmailUpdate =	confirmationResult == "save_email";

		                    item = EditorAnnouncementSave(Item, DeepSave: true, IsEmailUpdate: IsEmailUpdate, EntityType: EntityType);
		                    break;

                        case "email":
                            var deepSave = false;
		                    var isEmailUpdate =	true;

                            // Passing ItemID as AnnouncementID makes EditorAnnouncementSave skip
                            // saving and only email the stored announcement; with ItemID 0 it
                            // would instead deserialize and save Item without deep saving.
                            var list = EditorAnnouncementSave(Item, DeepSave: deepSave, IsEmailUpdate: isEmailUpdate, AnnouncementID: ItemID);

		                    item = list;

                            break;

		                case "list_item_dismiss":
		                case "list_item_restore":
		                case "list_item_delete":
		                    // These actions need both an item and a signed-in user; otherwise item
		                    // stays null.
		                    if (ItemID == 0 || AuthUserID == 0) break;

		                    if (Action == "list_item_dismiss" ||
		                        Action == "list_item_restore")
		                    {
		                        // The per-user record keyed by user and announcement is created
		                        // when absent; dismiss sets IsViewed true and restore sets it
		                        // false, and the saved record becomes the result, while a thrown
		                        // save leaves item null.
		                        var record = CSCUserEditorAnnouncement.Instance().GetByPrimaryKey(AuthUserID, ItemID);

		                        if (record == null)
		                            record = new CEUserEditorAnnouncement();

		                        record.UserID = AuthUserID;
		                        record.AnnouncementID = ItemID;
		                        record.IsViewed = (Action == "list_item_dismiss");

		                        try
		                        {
		                            item = CSCUserEditorAnnouncement.Instance().Save(CAppManager.AppSettings, record,
		                                "save - dismiss");
		                        }
		                        catch(Exception) {}
		                        break;                                
		                    }
		                    if (Action == "list_item_delete")
		                    {
		                        // Deletion needs a stored announcement and either admin rights or
		                        // ownership through UserID; when any check fails item stays null,
		                        // and on success it is true.
		                        if (announcement == null || announcement.AnnouncementID == 0)
		                            break;

		                        if (!ProjectHandler.UserManager.IsAdmin(MyUser) &&
		                            announcement.UserID != AuthUserID)
		                            break;
                            
		                        CSCEditorAnnouncement.Instance().Delete(CAppManager.AppSettings, announcement);
		                        item = true;

		                        break;
		                    }
		                    break;

                        // Returns option lists for the form field named by PropertyPath, matched
                        // against the property path strings of ClassificationID,
                        // ClassificationPlatformID and ComponentID.
                        case "edit_field_data":

                                string PropertyPath = ExtendedFilters.GetValue<string>("PropertyPath");
                                string Value = ExtendedFilters.GetValue<string>("Value");

                            if( CLibraryUtils.ForceString(PropertyPath) != "")
                            {
                                if (CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(p => p.ClassificationID) == PropertyPath)
                                {
                                    // Classification options come from the IsDisabled filter type;
                                    // a null result becomes an empty collection.
                                    item = this.GetOptionFilteredClassifications<bool>(enCPluginEditorClassificationFilterType.IsDisabled, false, true);
                        
                                    if (item == null) item = new CEClassifications();
                                    
                                    break;
                                }
                                else if (CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(p => p.ClassificationPlatformID) == PropertyPath)
                                {
                                    /* NOTE - this LISTS: called by local context - CONTENT level */
                                    int CI = ExtendedFilters.GetValue<int>(CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(p => p.ClassificationID));

                                    // Platforms are listed for the classification ID the client
                                    // sends under the ClassificationID property path, so the list
                                    // follows the classification chosen in the form.
                                    item = CSCClassificationPlatform.Instance().GetByForeignKey(
                                             CI,
                                             0,
                                             enColClassificationPlatform._Unexpected,
                                             true,
                                             0,
                                             0);
                        
                                    if (item == null) item = new CEClassificationPlatforms();
                                    break;
                                }
                                else if (CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(p => p.ComponentID) == PropertyPath)
                                {
                                    /* NOTE - this LISTS: called by local context - CONTENT level */
                                    int CPI = ExtendedFilters.GetValue<int>(CLibraryUtils.GetPropertyPath<CEEditorAnnouncement>(p => p.ClassificationPlatformID));

                                    // Components are listed for the platform ID sent under the
                                    // ClassificationPlatformID property path, in the same way as
                                    // the platform list.
                                    item = CSCClassificationPlatformComponent.Instance().GetByForeignKey(
                                             CPI,
                                             0,
                                             -1,
                                             enColClassificationPlatformComponent._Unexpected,
                                             true,
                                             0,
                                             0);
                        
                                    if (item == null) item = new CEClassificationPlatformComponents();
                                    break;
                                }
                            }

                            // An empty or unmatched PropertyPath leaves item null.
                            break;

		            }
		
		            break;
                }
            }

            return item;
        }
    
        /// <summary>
        /// Lists the recipients the announcement email would reach, for review before sending: only
        /// the save_review action on the announcement type queries, with IsAdd false, the caller's
        /// search, sort and paging, and the same dismissed-list filter used when sending; every
        /// other case returns an empty list.
        /// </summary>
        [WebMethod(EnableSession=true)]
        public virtual CUserBaseDetails  NotificationEmailSummaryUserList(string EntityType, int ClassificationPlatformID, int ComponentID, 
            int ItemID, string Action, 
            int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0,
            CExtendedFilterLookup ExtendedFilters = null)
        {
            CUserBaseDetails list = null;

            if (ExtendedFilters == null) ExtendedFilters = new CExtendedFilterLookup();

            /* FILTER PARAM */
            switch(EntityType)
            {
                case NOTIFICATION_ENTITY_TYPE_ANNOUNCEMENT:
                    if (Action == "save_review")
                    {
		                    var item = EditorAnnouncementGetByPrimaryKey(ItemID);

		                    // A missing or zero-ID announcement leaves list null.
		                    if (item != null && item.AnnouncementID != 0)
		                    {						
                                var Search = ExtendedFilters.GetValue<string>("Search");

                                list = ProjectHandler.UserManager.ContextDataItemEmailUserList(item, 

                                    false,
                                    Search, 

                                    SortColumn, SortAscending, PageSize, PageNum,
                                    enCFilterUserBaseDetailsType.ANNCM_VIEW_DISMISSED_LIST,
                                    item.AnnouncementID
                                    );
		                    }
			            }

                    break;
                   
            }

            // Callers always receive a collection, never null.
            if (list == null)
                list = new CUserBaseDetails();

            return list;
        }

        

        /// <summary>
        /// Returns null for every input.
        /// </summary>
        [WebMethod(EnableSession=true)]
        public virtual object NotificationGetCalloutDataItem(string Item, string EntityMetadataParam)
        {
            
            object item = null;
            return item;
        }
     #endregion

 
}
}
