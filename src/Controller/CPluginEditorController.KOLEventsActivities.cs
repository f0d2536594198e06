using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Services;

using Base.Business.Service;
using Base.Business.Entities;
using Base.Service.Client;
using Welravia.Web.Base;
using Welravia.Web.Utils;
using Welravia.Library.Utils;
using Welravia.Library.Common.Extensions;
using Welravia.Library.Exceptions;
using Welravia.Library.Log;
using Welravia.Library.Properties;

using WebApplication;
using WebApplication.Base;
using WebApplication.WebControlPanel.Controls;
using Welravia.Web.Utils.Controller;
using Welravia.Web.Utils.Controller.Base;
using Welravia.Web.Utils.Controller.Generated.Base;
using AT = Base.Business.Entities.enAdminAction;
using ET = Base.Business.Entities.enEntityType;

namespace Controller
{
    /// <summary>
    /// Summary description for CPluginEditorController
    /// </summary>
    /// <category>Controller Code</category>
    public partial class CPluginEditorController : CControllerBase
    {

        // Description: A List of paths to call with CEntitySummaryBase to render as a string the respective getter
        // Code: Always
        public virtual List<object> KOL_RenderCalendarEntitySummaryPropertyPathList()
        {
            // Calendar summaries render only the Venue path.
            return new List<object>() {
                CLibraryUtils.GetPropertyPath<CEntityCalendarSummaryBase>(o => o.Venue)
            };
        }

        // Description: Get the sort column for entity CEntitySearchView that is rendered via EntitySearchViewPropertyList 
        // Code: Always
        public virtual string KOL_ListEntitySearchViewSortEnum(string EntityType)
        {
            string _Str = null;
            switch (EntityType)
            {
                case "User":
                    _Str = typeof(enColUser).Name;
                    break;
                case "Event":
                    _Str = typeof(enColEvent).Name;
                    break;
                case "Activity":
                    _Str = typeof(enColActivity).Name;
                    break;
                // Both KOL list types sort by the key opinion leader column enum. The name of the
                // enum type is returned, not a column. Unlisted types return null.
                case "KOL_Activity":
                case "KOL_Event":
                    _Str = typeof(enColKeyOpinionLeader).Name;
                    break;
            }
            return _Str;
        }

        // Description: Get the data identifier for entity CEntitySearchView that is rendered via EntitySearchViewPropertyList 
        // Code: Always
        public virtual string KOL_ListEntitySearchViewPropertyDataIdentifier(string EntityType)
        {
            string _Str = null;
            switch (EntityType)
            {
                case "User":
                    _Str = CLibraryUtils.GetPropertyPath<CEUser>(o => o.UserID);
                    break;
                case "Event":
                    _Str = CLibraryUtils.GetPropertyPath<CEEvent>(o => o.EventID);
                    break;
                case "Activity":
                    _Str = CLibraryUtils.GetPropertyPath<CEActivity>(o => o.ActivityID);
                    break;
                // The KOL link lists are identified by KeyOpinionLeaderID, not by the event or
                // activity ID.
                case "KOL_Activity":
                    _Str = CLibraryUtils.GetPropertyPath<CEKeyOpinionLeaderActivity>(o => o.KeyOpinionLeaderID);
                    break;
                case "KOL_Event":
                    _Str = CLibraryUtils.GetPropertyPath<CEKeyOpinionLeaderEvent>(o => o.KeyOpinionLeaderID);
                    break;
                // The Resource link lists are identified by ResourceID, whichever entity they are
                // linked to.
                case "Resource_KOL":
                    _Str = CLibraryUtils.GetPropertyPath<CERepositoryResourceKeyOpinionLeader>(o => o.ResourceID);
                    break;
                case "Resource_Event":
                    _Str = CLibraryUtils.GetPropertyPath<CERepositoryResourceEvent>(o => o.ResourceID);
                    break;
                case "Resource_Activity":
                    _Str = CLibraryUtils.GetPropertyPath<CERepositoryResourceActivity>(o => o.ResourceID);
                    break;
            }
            // Unlisted entity types return null.
            return _Str;
        }
        public virtual Dictionary<string, object> KOL_EntitySearchViewSelectionPropertyPathMapping(string EntityType)
        {
            Dictionary<string, object> _Dr = new Dictionary<string, object>();
            switch (EntityType)
            {
                // Code: Always
                case "User":
                    // Keys are CEKeyOpinionLeader paths and values are CEUser paths. Selecting a
                    // user copies UserID into CompanyUserID.
                    _Dr.Add(CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>(o => o.CompanyUserID), CLibraryUtils.GetPropertyPath<CEUser>(o => o.UserID));
                    // A string array value means several source paths feed one target. Here
                    // FirstName and LastName together make CompanyUserDisplayName.
                    _Dr.Add(CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>(o => o.CompanyUserDisplayName), new string[] { CLibraryUtils.GetPropertyPath<CEUser>(o => o.FirstName), CLibraryUtils.GetPropertyPath<CEUser>(o => o.LastName) });
                    _Dr.Add(CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>(o => o.CompanyUserUsername), CLibraryUtils.GetPropertyPath<CEUser>(o => o.Username));
                    break;
            }
            // Types other than "User" get an empty dictionary, never null.
            return _Dr;
        }

        // Description: Makes a list of the available generic filters for KOL_SearchListViewEditor.ascx
        // Code: Always
        public virtual List<object> KOL_SearchListViewEditorFilters(string EntityType, string ViewGroup = null)
        {
            CFilterGroupItems _Gr = null;
            List<object> _Sk = new List<object>();
            switch (EntityType)
            {
                // Description: Filters for the KOL_Resources section
                // Code: Optional
                case "Resource":
                    _Gr = new CFilterGroupItems();
                    // "All" always comes first and uses 0 as its filter value, ahead of the
                    // document type IDs.
                    _Gr.Add(new CFilterGroupItem("All", 0));
                    // Only document types that FilteredComponentRepositoryDocumentTypes returns
                    // for "kol_documents" become filter items.
                    var _Dr = FilteredComponentRepositoryDocumentTypes("kol_documents");
                    foreach (CERepositoryDocumentType _Dt in _Dr)
                    {
                        _Gr.Add(new CFilterGroupItem(_Dt.Name, _Dt.DocumentTypeID));
                    }
                    _Sk.Add(new { Title = "Document Type", EntityType = EntityType, Items = _Gr });
                    break;
            }
            // Entity types other than "Resource" get an empty filter list, never null.
            return _Sk;
        }

        // =========================================================================
        // CEKeyOpinionLeaderComment Methods
        // =========================================================================

        // Description: Gets a KeyOpinionLeaderComments entity by calling GetByForeignKey() on the web services
        // Code: Always
        [WebMethod(EnableSession = true)]
        public virtual CEKeyOpinionLeaderComments KeyOpinionLeaderCommentGetByForeignKey(int KeyOpinionLeaderID = 0, int UserID = 0, enColKeyOpinionLeaderComment SortColumn = enColKeyOpinionLeaderComment.CommentID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {

            CEKeyOpinionLeaderComments _CEKeyOpinionLeaderComments = null;

            _CEKeyOpinionLeaderComments = CSCKeyOpinionLeaderComment.Instance().GetByForeignKey(KeyOpinionLeaderID, UserID, SortColumn, SortAscending, PageSize, PageNum);

            // Callers always get a collection: a null service result becomes an empty one.
            if (_CEKeyOpinionLeaderComments == null)
            {
                _CEKeyOpinionLeaderComments = new CEKeyOpinionLeaderComments();
            }
            return _CEKeyOpinionLeaderComments;
        }

        // Description: Deletes a KeyOpinionLeaderComment entity by calling Delete() on the web services
        // Code: Always
        [WebMethod(EnableSession = true)]
        public virtual bool KeyOpinionLeaderCommentDelete(string Item)
        {
            CEKeyOpinionLeaderComment _KeyOpinionLeaderComment = DeserializeParam<CEKeyOpinionLeaderComment>(Item);

            CSCKeyOpinionLeaderComment.Instance().Delete(CAppManager.AppSettings, _KeyOpinionLeaderComment);

            // Always true. A failing Delete surfaces as an exception, not as false.
            return true;
        }

        // Description: Saves the CEKeyOpinionLeaderComment entity associated with currently authenticated user to database
        // Code: Always
        [WebMethod(EnableSession = true)]
        public virtual CEKeyOpinionLeaderComment KeyOpinionLeaderCommentCurrentUserSave(string Item, bool DeepSave = false)
        {
            CEKeyOpinionLeaderComment _KeyOpinionLeaderComment = DeserializeParam<CEKeyOpinionLeaderComment>(Item);
            // UserID and PostedOn are stamped only on new comments (CommentID 0). An existing
            // comment keeps whatever UserID and PostedOn the client sent. PostedOn uses server
            // local time.
            if (_KeyOpinionLeaderComment.CommentID == 0)
            {
                _KeyOpinionLeaderComment.UserID = AuthUserID;
                _KeyOpinionLeaderComment.PostedOn = DateTime.Now;
            }
            // The instance returned by Save replaces the deserialized one, so the caller gets the
            // saved state.
            _KeyOpinionLeaderComment = CSCKeyOpinionLeaderComment.Instance().Save(CAppManager.AppSettings, _KeyOpinionLeaderComment, "save", DeepSave);
            return _KeyOpinionLeaderComment;
        }

        // =========================================================================
        // CEEvent Methods
        // =========================================================================
        // Description: Gets a Events entity by calling GetByForeignKey() on the web services
        // Code: Always
        [WebMethod(EnableSession = true)]
        public virtual CEEvents EventGetByForeignKey(int? UserID = 0, string FilterID = null, string Search = null, int IsNameSearch = -1, enColEvent SortColumn = enColEvent.Name, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEEvents _CEEvents = null;

            // UserID may be null; the default is 0.
            _CEEvents = CSCEvent.Instance().GetByForeignKey(UserID, Search, IsNameSearch, SortColumn, SortAscending, PageSize, PageNum);

            if (_CEEvents == null)
            {
                // A null service result becomes an empty CEEvents.
                _CEEvents = new CEEvents();
            }
            return _CEEvents;
        }

        // Description: Gets a new instance of a Event entity
        // Code: Always
        [WebMethod(EnableSession = true)]
        public virtual CEEvent EventGetByPrimaryKey(int EventID, bool DeepLoad = false, CExtendedFilterLookup ExtendedFilters = null)
        {
            CEEvent _CEEvent = null;

            if (ExtendedFilters == null)
            {
                ExtendedFilters = new CExtendedFilterLookup();
            }

            // CanAdmin defaults to -1 when the caller sends no filters or omits the key.
            int _CanAdmin = ExtendedFilters.GetValue("CanAdmin", -1);
            int _IsLoadSummaryFields = ExtendedFilters.GetValue<int>("IsLoadSummaryFields", -1);

            _CEEvent = CSCEvent.Instance().GetByPrimaryKey(EventID, DeepLoad, _CanAdmin);

            // If Deep Load and there are Activities or Keys and it is not a new event then retrieve them.
            if (DeepLoad && _IsLoadSummaryFields == 1 && _CEEvent != null && EventID != 0)
            {
                // Each summary list is replaced with an empty CEntitySummaryBases when the view
                // returns null, so a deep-loaded event never carries a null summary list.
                _CEEvent.SummaryResourceList = KOL_EntitySummaryView("Event|ActivityResource", EventID, null, null, "Resource", "0", null, true, 0, 0);
                if (_CEEvent.SummaryResourceList == null)
                {
                    _CEEvent.SummaryResourceList = new CEntitySummaryBases();
                }
                _CEEvent.SummaryKeyOpinionLeaderList = KOL_EntitySummaryView("Event|KOL", EventID, null, null, null, "0", null, true, 0, 0);
                if (_CEEvent.SummaryResourceList == null)
                {
                    _CEEvent.SummaryResourceList = new CEntitySummaryBases();
                }
                if (_CEEvent.SummaryKeyOpinionLeaderList == null)
                {
                    _CEEvent.SummaryKeyOpinionLeaderList = new CEntitySummaryBases();
                }
            }
            // This runs after the summary block, so a missing event comes back as an empty CEEvent
            // without summary lists rather than as null.
            if (_CEEvent == null)
            {
                _CEEvent = new CEEvent();
            }
            return _CEEvent;
        }

        // Description: Saves the Event entity to database
        // Code: Always
        [WebMethod(EnableSession = true)]
        public virtual CEEvent EventSave(string Item, bool DeepSave = false)
        {
            CEEvent _Event = DeserializeParam<CEEvent>(Item);

            // The deserialized instance is returned, not anything Save returns.
            CSCEvent.Instance().Save(CAppManager.AppSettings, _Event, "save", DeepSave);

            return _Event;
        }

        // Description: Deletes a Event entity by calling Delete() on the web services
        // Code: Always
        [WebMethod(EnableSession = true)]
        public virtual bool EventDelete(string Item)
        {
            CEEvent _Event = DeserializeParam<CEEvent>(Item);

            // Returns true whenever Delete does not throw.
            CSCEvent.Instance().Delete(CAppManager.AppSettings, _Event);

            return true;
        }

        // Description: Gets a new instance of a Event entity that is used for rendering a detail view
        // Code: Always
        public virtual CEEvent KOL_EventNewInstance()
        {
            return new CEEvent();
        }

        // Description: Configures the detail view based on passed in parameters 
        // Code: Always
        public virtual CEditorRenderFields KOL_EventRenderOptionsDetailView(bool IsPopupDetails, bool IsExportMode = false)
        {
            var options = new CEditorRenderFields();
            return options;
        }

        // Description: Calls the webservice GetByForeignKey method and return a populated web reference CEEvents entity 
        // Callers: EventSearchByDynamicFilter
        // Code: Optional
        [WebMethod(EnableSession = true)]
        public virtual IEntityList EventSearch(int? UserID = 0, string Search = null, int IsNameSearch = -1, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEntityList _CEEventList = null;

            // SortColumn 0 means "not given" and falls back to Name. Any other int is cast to
            // enColEvent as is.
            if (SortColumn == 0)
            {
                SortColumn = (int)enColEvent.Name;
            }

            // The service takes the search text itself here, so paging counts matching rows on the
            // service side.
            _CEEventList = CSCEvent.Instance().GetByForeignKey(UserID, Search, IsNameSearch, (enColEvent)SortColumn, SortAscending, (int)PageSize, (int)PageNum);

            if (_CEEventList == null)
            {
                // A null service result becomes an empty CEEvents, so callers never get null.
                _CEEventList = new CEEvents();
            }
            return _CEEventList;
        }

        #region Activity Methods

        // Description: Calls the webservice GetByForeignKey method and return a populated web reference CEActivitys entity 
        // Callers: ActivitySearchByDynamicFilter
        // Code: Optional
        [WebMethod(EnableSession = true)]
        public virtual IEntityList ActivitySearch(int? UserID = 0, string Search = null, int IsNameSearch = -1, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEntityList _CActivityList = null;

            // SortColumn 0 falls back to Name. Other values are cast to enColActivity as is.
            if (SortColumn == 0)
            {
                SortColumn = (int)enColActivity.Name;
            }

            _CActivityList = CSCActivity.Instance().GetByForeignKey(UserID, Search, IsNameSearch, (enColActivity)SortColumn, SortAscending, (int)PageSize, (int)PageNum);

            if (_CActivityList == null)
            {
                // A null service result becomes an empty CEActivitys.
                _CActivityList = new CEActivitys();
            }
            return _CActivityList;
        }

        // Description: Gets a Activitys entity by calling GetByForeignKey() on the webs services
        // Code: Always
        [WebMethod(EnableSession = true)]
        public virtual CEActivitys ActivityGetByForeignKey(int? UserID = 0, string FilterID = null, string Search = null, int IsNameSearch = -1, enColActivity SortColumn = enColActivity.Name, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEActivitys _CEActivitys = null;

            _CEActivitys = CSCActivity.Instance().GetByForeignKey(UserID, Search, IsNameSearch, SortColumn, SortAscending, PageSize, PageNum);

            if (_CEActivitys == null)
            {
                // A null service result becomes an empty CEActivitys.
                _CEActivitys = new CEActivitys();
            }
            return _CEActivitys;
        }

        // Description: Gets a new instance of a Activity entity
        // Code: Always
        [WebMethod(EnableSession = true)]
        public virtual CEActivity ActivityGetByPrimaryKey(int ActivityID, bool DeepLoad = false, CExtendedFilterLookup ExtendedFilters = null)
        {
            CEActivity _CEActivity = null;

            if (ExtendedFilters == null)
            {
                ExtendedFilters = new CExtendedFilterLookup();
            }

            // Unlike EventGetByPrimaryKey, no summary lists are loaded here, whatever DeepLoad is.
            int _CanAdmin = ExtendedFilters.GetValue("CanAdmin", -1);

            _CEActivity = CSCActivity.Instance().GetByPrimaryKey(ActivityID, DeepLoad, _CanAdmin);

            // A missing activity comes back as an empty CEActivity, never null.
            if (_CEActivity == null)
            {
                _CEActivity = new CEActivity();
            }
            return _CEActivity;
        }

        // Description: Saves the Activity entity to database
        // Code: Always
        [WebMethod(EnableSession = true)]
        public virtual CEActivity ActivitySave(string Item, bool DeepSave = false)
        {
            CEActivity _Activity = DeserializeParam<CEActivity>(Item);

            // As with EventSave, the deserialized instance is returned, not anything Save returns.
            CSCActivity.Instance().Save(CAppManager.AppSettings, _Activity, "save", DeepSave);

            return _Activity;
        }

        // Description: Deletes a Activity entity by calling Delete() on the web services
        // Code: Always
        [WebMethod(EnableSession = true)]
        public virtual bool ActivityDelete(string Item)
        {
            CEActivity _Activity = DeserializeParam<CEActivity>(Item);

            // Returns true whenever Delete does not throw.
            CSCActivity.Instance().Delete(CAppManager.AppSettings, _Activity);

            return true;
        }
        // Description: Gets a new instance of a Activity entity that is used for rendering a detail view
        // Code: Always
        public virtual CEActivity KOL_ActivityNewInstance()
        {
            return new CEActivity();
        }

        // Description: Configures the detail view based on passed in parameters 
        // Code: Always
        public virtual CEditorRenderFields KOL_ActivityRenderOptionsDetailView(bool IsPopupDetails, bool IsExportMode = false)
        {
            var options = new CEditorRenderFields();
            return options;
        }

        #endregion

        #region User Company Methods

        // Description: Calls the webservice GetByForeignKey method and return a populated web reference CEUsers entity 
        // Callers: UserCompanySearchByDynamicFilter
        // Code: Optional
        [WebMethod(EnableSession = true)]
        public virtual IEntityList UserCompanySearch(int IsCurrentUser = -1, int IsDeleted = 0, string Search = null, int SortColumn = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEntityList _CUserList = null;

            // SortColumn 0 falls back to LastName.
            if (SortColumn == 0)
            {
                SortColumn = (int)enColUser.LastName;
            }
            
            // Only the value 1 takes the session path. Any other value, including the default -1,
            // queries the service and filters by Search and IsDeleted.
            if (IsCurrentUser == 1)
            {
                //IsCurrentUser flag is available and TRUE. Load from current SessionState rather than refreshing from datasource. This is mainly used for profile page.
                CEUsers _Users = new CEUsers();
                // Users are read from the session's UserManager rather than the datasource.
                // Without an authenticated user or a UserManager, the list stays empty.
                if (ProjectHandler.AuthUserID != 0 && ProjectHandler.UserManager != null)
                {
                    CEUser _EUser = ProjectHandler.UserManager.UserByID(ProjectHandler.AuthUserID, false);
                    if (_EUser != null && _EUser.UserID != 0)
                    {
                        _Users.Add(_EUser);
                    }
                }
                // The session path yields at most one user: the authenticated one, if found with a
                // nonzero UserID. NumItems is set to that count (0 or 1) so paging controls see
                // the true total.
                _Users.NumItems = _Users.Count;
                _CUserList = _Users;
            }
            else
            {
                CEUsers _users = CSCUser.Instance().GetByForeignKey(IsDeleted, null, null, -1, (enColUser)SortColumn, SortAscending, 0, 0);
                // The service is asked for every user (page size and number 0) and Search is not
                // sent to it. Filtering and paging happen here in memory. An empty Search keeps
                // all users. Otherwise a user stays if Username, FirstName, LastName or Email
                // contains Search, ignoring case, and null fields are skipped. PageNum and
                // PageSize therefore count filtered users, not database rows.
                _users.SetSortedEntityList(o => 0, _users.Where(o => string.IsNullOrEmpty(Search) || new[] { o.Username, o.FirstName, o.LastName, o.Email }.Any(s => s != null && s.IndexOf(Search, StringComparison.OrdinalIgnoreCase) >= 0)), true, PageNum, PageSize, 1, true);
                _CUserList = _users;
            }

            if (_CUserList == null)
            {
                _CUserList = new CEUsers();
            }
            return _CUserList;
        }


        #endregion

        /// <summary>
        /// Description : Layout Event Declarations: Definition of Event Declaration Disclaimer for the User Company Documents
        /// Main Folder
        /// Code        : Optional
        /// </summary>
        /// <returns>The Disclaimer Popup Content: Title, Content, OKText and CancelText</returns>
        public virtual object LayoutFileDisclaimerPopup()
        {
            return new
            {
                Title = "Disclaimer",
                Content = CUtils.HtmlEncode("Downloaded materials cannot be redistributed externally unless they are routed through your local copy approval process and you have obtained rights to redistribute from the publisher."),
                OKText = "Agree",
                CancelText = "Cancel"
            };
        }

        // Description: Layout for Popup Review
        // Code: Always
        public virtual object LayoutKOL_Rating()
        {
            return new
            {
                Title = "Review"
            };
        }

        /// <summary>
        /// Description: Layout for Searching the repository files
        /// Code: Optional
        /// </summary>
        /// <returns>IsRefreshButton, NoFilesMessage and IsNewFilesButton</returns>
        public virtual object LayoutRepositoryPopupSearch()
        {
            return new
            {
                IsRefreshButton = true,
                NoFilesMessage = "There are no records found matching the search criteria. Would you like to add a new Document?",
                IsNewFilesButton = false
            };
        }

        // =========================================================================
        // CEEditorAnnouncement Methods
        // =========================================================================

        [WebMethod(EnableSession = true)]
        public virtual CEEditorAnnouncement EditorAnnouncementGetByPrimaryKey(int AnnouncementID, bool DeepLoad = false)
        {
            // A missing announcement comes back as an empty entity, never null.
            CEEditorAnnouncement _CEEditorAnnouncement = CSCEditorAnnouncement.Instance().GetByPrimaryKey(AnnouncementID, DeepLoad);

            if (_CEEditorAnnouncement == null)
            {
                _CEEditorAnnouncement = new CEEditorAnnouncement();
            }
            return _CEEditorAnnouncement;
        }
    }
}
