/*
 * Customizes the plugin editor controller for key opinion leaders by overriding hooks of the base
 * controller. The four user-search hooks (sort enum name, row identifier, columns, selection
 * mapping) handle only the "User" entity type themselves and pass every other type to the base
 * class, so they must agree on the same search row type and its column enum. The profile load
 * converts the base result to the project type and, on a deep load, fills extra detail and lists,
 * while the save refreshes the profile image when it changed. The list web methods forward their
 * filters to the project service and return an empty collection instead of null. The rating hooks
 * act only when the base implementation returns null, and are keyed by the
 * "data-key-opinion-leader-type-id" attribute.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Profile;

using Welravia.Library.Utils;
using Welravia.Web.Utils;

using Base.Business.Entities;
using Project947.Business.Entities;
using Project947.Business.Entities.Custom;
using Project947.Service.Client;
using WebApplication;
using Controller;
using WebApplication.Base.Utils;
using Base.Service.Client;
using Base.Service.Client.Generated;

namespace Project947
{
    public partial class CPluginEditorController947 : Controller.CPluginEditorController
    {
        /// <summary>
        /// Returns the name of the enum type that lists the sortable columns of a search view. The
        /// editor works with the enum's type name rather than the type itself, so the columns added
        /// in KOL_RenderOptionsEntitySearchView must use members of this same enum.
        /// </summary>
        public override string KOL_ListEntitySearchViewSortEnum(string EntityType)
        {
            string entityTypeEnum = null;

            // The match is a case-sensitive string comparison, so only the exact value "User"
            // takes the project path; any other spelling goes to the base class.
            switch (EntityType)
            {
                case "User":
                    entityTypeEnum = typeof(enColCUserSummarySearch947).Name;
                    break;
                default:
                    entityTypeEnum = base.KOL_ListEntitySearchViewSortEnum(EntityType);
                    break;
            }

            return entityTypeEnum;
        }

        /// <summary>
        /// Gives the property path used to identify each search row; for users it is the UserID of
        /// the project search row, which is also the value
        /// KOL_EntitySearchViewSelectionPropertyPathMapping copies into CompanyUserID.
        /// </summary>
        public override string KOL_ListEntitySearchViewPropertyDataIdentifier(string EntityType)
        {
            string propertyDataIdentifier = null;

            switch (EntityType)
            {
                case "User":
                    // GetPropertyPath turns the lambda into a path string, so renaming UserID
                    // changes the identifier without any text to edit here.
                    propertyDataIdentifier = CLibraryUtils.GetPropertyPath<Project947.Business.Entities.CUserSummarySearch947>(o => o.UserID);
                    break;
                default:
                    propertyDataIdentifier = base.KOL_ListEntitySearchViewPropertyDataIdentifier(EntityType);
                    break;
            }

            return propertyDataIdentifier;
        }

        /// <summary>
        /// Builds the column list for the user search view; each AddField call gives a caption, the
        /// property to show, the data type and a SortEnum that ties the column to one member of
        /// enColCUserSummarySearch947.
        /// </summary>
        public override CEditorRenderFields KOL_RenderOptionsEntitySearchView(string EntityType)
        {
            // A fresh field list is created for every call, but for any type other than "User" it
            // is replaced by the base result.
            Controller.CEditorRenderFields renderFields = new Controller.CEditorRenderFields();

            switch (EntityType)
            {
                case "User":
                    // Define columns available to sort
                    renderFields.AddField<Project947.Business.Entities.CUserSummarySearch947>(
                        "Username",
                        f => f.Username,
                        enCEEditorDataType.String,
                        false,
                        new { SortEnum = Controller.CEditorRenderField.SortEnum(Project947.Business.Entities.enColCUserSummarySearch947.Username) });

                    renderFields.AddField<Project947.Business.Entities.CUserSummarySearch947>(
                        "First Name",
                        f => f.FirstName,
                        enCEEditorDataType.String,
                        false,
                        new { SortEnum = Controller.CEditorRenderField.SortEnum(Project947.Business.Entities.enColCUserSummarySearch947.FirstName) });

                    renderFields.AddField<Project947.Business.Entities.CUserSummarySearch947>(
                        "Last Name",
                        f => f.LastName,
                        enCEEditorDataType.String,
                        false,
                        new { SortEnum = Controller.CEditorRenderField.SortEnum(Project947.Business.Entities.enColCUserSummarySearch947.LastName) });

                    renderFields.AddField<Project947.Business.Entities.CUserSummarySearch947>(
                        "Title",
                        f => f.Title,
                        enCEEditorDataType.String,
                        false,
                        new { SortEnum = Controller.CEditorRenderField.SortEnum(Project947.Business.Entities.enColCUserSummarySearch947.Title) });

                    // The caption reads "Phone Number" but the bound property and sort member are
                    // PhoneNo; keep all three changed together.
                    renderFields.AddField<Project947.Business.Entities.CUserSummarySearch947>(
                        "Phone Number",
                        f => f.PhoneNo,
                        enCEEditorDataType.String,
                        false,
                        new { SortEnum = Controller.CEditorRenderField.SortEnum(Project947.Business.Entities.enColCUserSummarySearch947.PhoneNo) });
                    break;
                default:
                    renderFields = base.KOL_RenderOptionsEntitySearchView(EntityType);
                    break;
            }

            return renderFields;
        }

        /// <summary>
        /// Tells the editor how to copy a chosen search row onto the key opinion leader being
        /// edited: each key is a property path on the leader, each value is the source path on the
        /// search row.
        /// </summary>
        public override Dictionary<string, object> KOL_EntitySearchViewSelectionPropertyPathMapping(string EntityType)
        {
            Dictionary<string, object> propertyMapping = new Dictionary<string, object>();

            switch (EntityType)
            {
                case "User":
                    // A selected user's UserID becomes the leader's CompanyUserID, the same value
                    // the profile load later reads to fetch CompanyUserDetail.
                    propertyMapping.Add(CLibraryUtils.GetPropertyPath<Base.Business.Entities.CEKeyOpinionLeader>(o => o.CompanyUserID), CLibraryUtils.GetPropertyPath<Project947.Business.Entities.CUserSummarySearch947>(o => o.UserID));
                    // This value is a string array rather than a single path, so the display name
                    // is built from two source properties, first name then last name, and the
                    // order of the array decides their order.
                    propertyMapping.Add(CLibraryUtils.GetPropertyPath<Base.Business.Entities.CEKeyOpinionLeader>(o => o.CompanyUserDisplayName), new string[] { CLibraryUtils.GetPropertyPath<Project947.Business.Entities.CUserSummarySearch947>(o => o.FirstName), CLibraryUtils.GetPropertyPath<Project947.Business.Entities.CUserSummarySearch947>(o => o.LastName) });
                    propertyMapping.Add(CLibraryUtils.GetPropertyPath<Base.Business.Entities.CEKeyOpinionLeader>(o => o.CompanyUserUsername), CLibraryUtils.GetPropertyPath<Project947.Business.Entities.CUserSummarySearch947>(o => o.Username));
                    // These two keys reach into CompanyUserDetail, a property of the project
                    // leader type, so they are written against CKeyOpinionLeader947 rather than
                    // the base CEKeyOpinionLeader.
                    propertyMapping.Add(CLibraryUtils.GetPropertyPath<Project947.Business.Entities.CKeyOpinionLeader947>(o => o.CompanyUserDetail.Title), CLibraryUtils.GetPropertyPath<Project947.Business.Entities.CUserSummarySearch947>(o => o.Title));
                    propertyMapping.Add(CLibraryUtils.GetPropertyPath<Project947.Business.Entities.CKeyOpinionLeader947>(o => o.CompanyUserDetail.PhoneNumber), CLibraryUtils.GetPropertyPath<Project947.Business.Entities.CUserSummarySearch947>(o => o.PhoneNo));
                    break;
                default:
                    // For other types the dictionary built above is discarded and the base mapping
                    // is returned instead.
                    propertyMapping = base.KOL_EntitySearchViewSelectionPropertyPathMapping(EntityType);
                    break;
            }

            return propertyMapping;
        }

        public override CEKeyOpinionLeader KeyOpinionLeaderGetByPrimaryKey(int KeyOpinionLeaderID, bool DeepLoad = false, CExtendedFilterLookup ExtendedFilters = null)
        {
            // The base load is done first, then its result is serialized to JSON and deserialized
            // as CKeyOpinionLeader947, which yields the project type from a base-typed object.
            CEKeyOpinionLeader item = base.KeyOpinionLeaderGetByPrimaryKey(KeyOpinionLeaderID, DeepLoad, ExtendedFilters);

            CKeyOpinionLeader947 keyOpinionLeader = item == null ? null : DeserializeParam<CKeyOpinionLeader947>(SerializeJSON(item));

            // Extra loading runs only when a deep load is asked for, the ID is not 0 and the base
            // load found a record; otherwise the converted item is returned as is.
            if (DeepLoad && KeyOpinionLeaderID != 0 && keyOpinionLeader != null)
            {
                // The company user ID is forced to an int; 0 means no linked user, and the detail
                // lookup is skipped, leaving CompanyUserDetail to be replaced by an empty object
                // below.
                int companyUserID = CLibraryUtils.ForceInt(keyOpinionLeader.CompanyUserID);

                if (companyUserID != 0)
                {
                    keyOpinionLeader.CompanyUserDetail = CSCUserDetail947.Instance().GetByPrimaryKey(companyUserID);
                }

                #region Profile Questions

                // Detail and the eight lists are each fetched by the leader ID, with the lists
                // sorted ascending.
                keyOpinionLeader.Detail = CSCKeyOpinionLeaderDetail947.Instance().GetByPrimaryKey(KeyOpinionLeaderID, DeepLoad);

                #region List Fill

                keyOpinionLeader.PracticeSettingList = CSCKeyOpinionLeaderPracticeSetting947.Instance().GetByForeignKey(KeyOpinionLeaderID, sortAsc: true);

                keyOpinionLeader.RoleDetailList = CSCKeyOpinionLeaderRoleDetail947.Instance().GetByForeignKey(KeyOpinionLeaderID, sortAsc: true);

                keyOpinionLeader.AreaExpertiseList = CSCKeyOpinionLeaderAreaExpertise947.Instance().GetByForeignKey(KeyOpinionLeaderID, sortAsc: true);

                keyOpinionLeader.EmploymentStatusList = CSCKeyOpinionLeaderEmploymentStatus947.Instance().GetByForeignKey(KeyOpinionLeaderID, sortAsc: true);

                keyOpinionLeader.InfluenceLevelList = CSCKeyOpinionLeaderInfluenceLevel947.Instance().GetByForeignKey(KeyOpinionLeaderID, sortAsc: true);

                keyOpinionLeader.EducationLevelList = CSCKeyOpinionLeaderEducationLevel947.Instance().GetByForeignKey(KeyOpinionLeaderID, sortAsc: true);

                keyOpinionLeader.TypeDetailList = CSCKeyOpinionLeaderTypeDetail947.Instance().GetByForeignKey(KeyOpinionLeaderID, sortAsc: true);

                keyOpinionLeader.LanguageList = CSCKeyOpinionLeaderLanguage947.Instance().GetByForeignKey(KeyOpinionLeaderID, sortAsc: true);

                // Every property that a lookup left null is replaced with an empty object or
                // collection, so after a deep load the caller gets no null detail or list.
                if (keyOpinionLeader.CompanyUserDetail == null)
                {
                    keyOpinionLeader.CompanyUserDetail = new CEUserDetail947();
                }

                if (keyOpinionLeader.Detail == null)
                {
                    keyOpinionLeader.Detail = new CEKeyOpinionLeaderDetail947();
                }

                if (keyOpinionLeader.PracticeSettingList == null)
                {
                    keyOpinionLeader.PracticeSettingList = new CEKeyOpinionLeaderPracticeSetting947s();
                }

                if (keyOpinionLeader.RoleDetailList == null)
                {
                    keyOpinionLeader.RoleDetailList = new CEKeyOpinionLeaderRoleDetail947s();
                }

                if (keyOpinionLeader.AreaExpertiseList == null)
                {
                    keyOpinionLeader.AreaExpertiseList = new CEKeyOpinionLeaderAreaExpertise947s();
                }

                if (keyOpinionLeader.EmploymentStatusList == null)
                {
                    keyOpinionLeader.EmploymentStatusList = new CEKeyOpinionLeaderEmploymentStatus947s();
                }

                if (keyOpinionLeader.EducationLevelList == null)
                {
                    keyOpinionLeader.EducationLevelList = new CEKeyOpinionLeaderEducationLevel947s();
                }

                if (keyOpinionLeader.InfluenceLevelList == null)
                {
                    keyOpinionLeader.InfluenceLevelList = new CEKeyOpinionLeaderInfluenceLevel947s();
                }

                if (keyOpinionLeader.TypeDetailList == null)
                {
                    keyOpinionLeader.TypeDetailList = new CEKeyOpinionLeaderTypeDetail947s();
                }

                if (keyOpinionLeader.LanguageList == null)
                {
                    keyOpinionLeader.LanguageList = new CEKeyOpinionLeaderLanguage947s();
                }

                #endregion

                #endregion
            }

            // When the base load found nothing, an empty CKeyOpinionLeader947 is returned, so this
            // method never returns null.
            if (keyOpinionLeader == null)
            {
                keyOpinionLeader = new CKeyOpinionLeader947();
            }

            return keyOpinionLeader;
        }

        /// <summary>
        /// Deserializes the posted JSON into the project leader type, saves it through the leader
        /// service and, when the image changed, refreshes the profile image path.
        /// </summary>
        public override CEKeyOpinionLeader KeyOpinionLeaderSave(string Item, bool DeepSave = false)
        {
            CKeyOpinionLeader947 keyOpinionLeader = DeserializeParam<CKeyOpinionLeader947>(Item);

            // Image work is needed when the delete flag is set or an upload file name is present,
            // for example a non-empty UploadProfileImageFileName with the delete flag false still
            // gives true; the flag is read before the save steps that follow.
            bool updateProfilePic = keyOpinionLeader.IsDeleteProfileImage || (CLibraryUtils.ForceString(keyOpinionLeader.UploadProfileImageFileName) != "");

            // File values are populated before Save so that the saved entity carries them.
            PopulateFileEntityValues(keyOpinionLeader);
            CSCKeyOpinionLeader.Instance().Save(CAppManager.AppSettings, keyOpinionLeader, "save", DeepSave);

            if (updateProfilePic)
            {
                // Runs after Save and passes the leader's KeyOpinionLeaderID with true, so the
                // image path is computed for the record as it stands once saved.
                CPluginEditorController.KeyOpinionLeaderProfileImagePath(keyOpinionLeader.KeyOpinionLeaderID, true);
            }

            return keyOpinionLeader;
        }

        /// <summary>
        /// Lists key opinion leaders through the project service, passing search, development plan,
        /// filter, sort and paging values; a null result becomes an empty collection.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public override CEKeyOpinionLeaders KeyOpinionLeaderGetByForeignKey(string FilterID = null, int? CompanyUserID = 0, string Search = null, int HasDevelopmentPlan = -1, enColKeyOpinionLeader SortColumn = enColKeyOpinionLeader.UpdatedTimestamp, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEKeyOpinionLeaders items = null;

            // The deleted-items setting stays -1 unless a FilterID is given, in which case it is
            // set to 1 before the call.
            int showDeletedItems = -1;

            if (CLibraryUtils.ForceString(FilterID) != "")
            {
                showDeletedItems = 1;
            }

            items = CSCProject947.Instance().KeyOpinionLeaderGetByForeignKey(CompanyUserID, Search, HasDevelopmentPlan, FilterID, showDeletedItems, SortColumn, SortAscending, PageSize, PageNum);

            if (items == null)
            {
                items = new CEKeyOpinionLeaders();
            }

            return items;
        }

        /// <summary>
        /// Lists activities of a leader; the FilterValue string is the front-end-only setting,
        /// while FilterGroupValue is not passed on.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public override CEKeyOpinionLeaderActivitys KeyOpinionLeaderActivityGetByForeignKey(int KeyOpinionLeaderID = 0, int ActivityID = 0, string Search = null, string FilterGroupValue = null, string FilterValue = null, enColKeyOpinionLeaderActivity SortColumn = enColKeyOpinionLeaderActivity.DisplayOrder, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEKeyOpinionLeaderActivitys items = null;

            // FilterValue is parsed to an int with 0 as the fallback, so "1" gives 1 and a missing
            // value gives 0.
            int showFrontEndOnly = CLibraryUtils.ForceInt(FilterValue, 0);

            items = Project947.Service.Client.CSCProject947.Instance().KeyOpinionLeaderActivityGetByForeignKey(KeyOpinionLeaderID, ActivityID, Search, showFrontEndOnly, SortColumn, SortAscending, PageSize, PageNum);

            if (items == null)
            {
                items = new CEKeyOpinionLeaderActivitys();
            }

            return items;
        }

        /// <summary>
        /// Lists events; a non-empty FilterID overrides any IsNameSearch value the caller passed
        /// and forces it to 1 before the service call.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public override CEEvents EventGetByForeignKey(int? UserID = 0, string FilterID = null, string Search = null, int IsNameSearch = -1, enColEvent SortColumn = enColEvent.UpdatedTimestamp, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEEvents items = null;
            if (CLibraryUtils.ForceString(FilterID) != "")
            {
                IsNameSearch = 1;
            }

            items = Project947.Service.Client.CSCProject947.Instance().EventGetByForeignKey(UserID, Search, IsNameSearch, FilterID, SortColumn, SortAscending, PageSize, PageNum);

            if (items == null)
            {
                items = new CEEvents();
            }

            return items;
        }

        /// <summary>
        /// Same flow as EventGetByForeignKey but for activities: a non-empty FilterID forces
        /// IsNameSearch to 1, and a null result becomes an empty collection.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public override CEActivitys ActivityGetByForeignKey(int? UserID = 0, string FilterID = null, string Search = null, int IsNameSearch = -1, enColActivity SortColumn = enColActivity.UpdatedTimestamp, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEActivitys items = null;
            if (CLibraryUtils.ForceString(FilterID) != "")
            {
                IsNameSearch = 1;
            }

            items = Project947.Service.Client.CSCProject947.Instance().ActivityGetByForeignKey(UserID, Search, IsNameSearch, FilterID, SortColumn, SortAscending, PageSize, PageNum);

            if (items == null)
            {
                items = new CEActivitys();
            }

            return items;
        }

        /// <summary>
        /// Lists events of a leader; like the activity list, FilterValue is parsed to an int with 0
        /// as fallback and passed as the front-end-only setting.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public override CEKeyOpinionLeaderEvents KeyOpinionLeaderEventGetByForeignKey(int KeyOpinionLeaderID = 0, int EventID = 0, string Search = null, string FilterGroupValue = null, string FilterValue = null, enColKeyOpinionLeaderEvent SortColumn = enColKeyOpinionLeaderEvent.DisplayOrder, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEKeyOpinionLeaderEvents items = null;

            int showFrontEndOnly = CLibraryUtils.ForceInt(FilterValue, 0);

            items = Project947.Service.Client.CSCProject947.Instance().KeyOpinionLeaderEventGetByForeignKey(KeyOpinionLeaderID, EventID, Search, showFrontEndOnly, SortColumn, SortAscending, PageSize, PageNum);

            if (items == null)
            {
                items = new CEKeyOpinionLeaderEvents();
            }

            return items;
        }

        #region Ratings

        /// <summary>
        /// Starts from the base rating groups, or an empty set when the base returns null, and
        /// appends one group per type summary from the project service.
        /// </summary>
        public override CRatingGroups KOL_UserRatings(int KeyOpinionLeaderID)
        {
            CRatingGroups ratings = base.KOL_UserRatings(KeyOpinionLeaderID);

            if (ratings == null)
            {
                ratings = new CRatingGroups();
            }

            CKeyOpinionLeaderTypeRating947s typeSummaries = CSCProject947.Instance().KOL_UserRatingSummary(KeyOpinionLeaderID);

            if (typeSummaries != null)
            {
                // Each per-type summary is converted by ConvertItemToRatingGroup, so the result
                // holds the base groups first and then the type groups in service order.
                foreach (var item in typeSummaries)
                {
                    ratings.Add(ConvertItemToRatingGroup(item));
                }
            }

            return ratings;
        }

        /// <summary>
        /// Only when the base finds no rating for the attributes is the per-type rating looked up.
        /// </summary>
        public override CRatingGroup KOL_UserRatingByAttribute(int KeyOpinionLeaderID, Dictionary<string, object> Attributes)
        {
            CRatingGroup rating = base.KOL_UserRatingByAttribute(KeyOpinionLeaderID, Attributes);

            #region Add additional cases if necessary

            if (rating == null)
            {
                // The attribute dictionary must hold the "data-key-opinion-leader-type-id" key
                // when this line runs, since the indexer is used; its value is forced to an int
                // with 0 as fallback, and 0 skips the lookup.
                int kolTypeID = CLibraryUtils.ForceInt(Attributes["data-key-opinion-leader-type-id"], 0);

                if (kolTypeID != 0)
                {
                    CKeyOpinionLeaderTypeRating947s typeSummaries = CSCProject947.Instance().KOL_UserRatingSummary(KeyOpinionLeaderID, kolTypeID);

                    // The summary is used only when the service returns exactly one entry; zero or
                    // several entries leave the result null.
                    if (typeSummaries != null && typeSummaries.Count == 1)
                    {
                        rating = ConvertItemToRatingGroup(typeSummaries.First());
                    }
                }
            }

            #endregion

            return rating;
        }

        /// <summary>
        /// Stores or removes the current user's rating for one leader and type, only when the base
        /// implementation returned null and the leader ID is not 0.
        /// </summary>
        public override object KOL_UserRatingSetRating(int KeyOpinionLeaderID, Dictionary<string, object> Attributes, int? Rating, int Levels)
        {
            object ratingOutput = base.KOL_UserRatingSetRating(KeyOpinionLeaderID, Attributes, Rating, Levels);

            if (ratingOutput == null)
            {
                if (KeyOpinionLeaderID != 0)
                {
                    try
                    {
                        #region Add additional cases if necessary

                        int kolTypeID = CLibraryUtils.ForceInt(Attributes["data-key-opinion-leader-type-id"], 0);

                        // The existing rating is found by leader, type and AuthUserID, so each
                        // user keeps at most one rating per leader and type through this path.
                        CEKeyOpinionLeaderUserRating947 ratingEntity = CSCKeyOpinionLeaderUserRating947.Instance().GetByPrimaryKey(KeyOpinionLeaderID, kolTypeID, AuthUserID);

                        // A null Rating means the rating was cleared: an existing record with a
                        // non-zero UserID is deleted, and ratingOutput stays null.
                        if (Rating == null || !Rating.HasValue)
                        {
                            // null value so delete record

                            if (ratingEntity != null && ratingEntity.UserID != 0)
                            {
                                CSCKeyOpinionLeaderUserRating947.Instance().Delete(CAppManager.AppSettings, ratingEntity);
                            }
                        }
                        else if (Rating != null && Rating.HasValue)
                        {
                            if (ratingEntity == null)
                            {
                                ratingEntity = new CEKeyOpinionLeaderUserRating947();
                            }

                            // The save happens only when the value changes: with a stored 3, a new
                            // Rating of 3 skips the save and returns null, while 4 sets the keys
                            // and value and saves.
                            if (ratingEntity.RatedValue != (short)Rating.Value)
                            {
                                ratingEntity.KeyOpinionLeaderID = KeyOpinionLeaderID;
                                ratingEntity.KeyOpinionLeaderTypeID = kolTypeID;
                                ratingEntity.UserID = AuthUserID;
                                // The rating is cast to short to match RatedValue, so Rating must
                                // be within the short range.
                                ratingEntity.RatedValue = (short)Rating.Value;

                                ratingOutput = CSCKeyOpinionLeaderUserRating947.Instance().Save(CAppManager.AppSettings, ratingEntity, "save - KOL rating");
                            }
                        }

                        #endregion
                    }
                    catch (Exception e)
                    {
                        // Any failure, including a missing type-id attribute, is logged and the
                        // method returns whatever ratingOutput held, which is null unless the save
                        // had already returned.
                        CUtils.Log(e, logOnly: false);
                    }
                }
            }

            return ratingOutput;
        }

        /// <summary>
        /// Lists the ratings of a leader for one type, with paging and sorting.
        /// </summary>
        public override IEntityList KOL_UserRatingGetByForeignKey(int KeyOpinionLeaderID, Dictionary<string, object> Attributes, int SortColumn = -359891026, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            IEntityList items = null;

            int kolTypeID = CLibraryUtils.ForceInt(Attributes["data-key-opinion-leader-type-id"], 0);

            // The int sort column is turned into a string and checked against the enum; a value
            // that is not a valid member falls back to RatedTimestamp.
            enColKeyOpinionLeaderUserRating947 sortColumn = CUtils.ForceValidEnumValue<enColKeyOpinionLeaderUserRating947>("" + SortColumn, enColKeyOpinionLeaderUserRating947.RatedTimestamp);

            // UserID and RatedValue are passed as 0 while the type comes from the attributes, so
            // the rows are filtered by leader and type.
            items = CSCKeyOpinionLeaderUserRating947.Instance().GetByForeignKey(KeyOpinionLeaderID, KeyOpinionLeaderTypeID: kolTypeID, UserID: 0, RatedValue: 0, sortCol: sortColumn, sortAsc: SortAscending, pageSize: PageSize, pageNum: PageNum);

            if (items == null)
            {
                items = new CEKeyOpinionLeaderUserRating947s();
            }

            return items;
        }

        /// <summary>
        /// Builds the per-level count of ratings for one leader and type; if the service returns
        /// null, the result is an empty list.
        /// </summary>
        public override CRatingLevelBreakdowns KOL_UserRatingBreakdown(int KeyOpinionLeaderID, Dictionary<string, object> Attributes)
        {
            CRatingLevelBreakdowns ratings = new CRatingLevelBreakdowns();

            int kolTypeID = CLibraryUtils.ForceInt(Attributes["data-key-opinion-leader-type-id"], 0);

            CKeyOpinionLeaderTypeRatingLevelBreakdown947s breakdown = CSCProject947.Instance().KOL_UserRatingBreakdown(KeyOpinionLeaderID, kolTypeID);

            if (breakdown != null)
            {
                // Each service row becomes one breakdown entry, with RatedValue forced to an int
                // as the Level and NumRatings copied, for example a row with RatedValue 4 and 7
                // ratings gives Level 4, NumRatings 7.
                ratings.AddRange(breakdown.Select(x => new CRatingLevelBreakdown() { Level = CLibraryUtils.ForceInt(x.RatedValue), NumRatings = x.NumRatings }));
            }

            return ratings;
        }

        #endregion
    }
}
