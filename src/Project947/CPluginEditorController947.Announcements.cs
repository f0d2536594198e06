/*
 * Extends the base plugin editor controller with announcement handling: loading, adding,
 * dismissing and deleting project announcements, narrowing editor dropdown options by the user's
 * classification access, and toggling per-user notification viewed flags. Requests that the
 * overrides do not claim fall through to the base implementation. Saving an announcement can
 * e-mail every user, using one HTML body with a {0} placeholder that is filled with each first
 * name, plus a sign-off built by getEmailSignoffText. Callout lookups resolve submissions or
 * products by ID. Study attribute authentication sets an unspecified-platform flag, cached per
 * study, before the base check runs.
 */
using Aspose.Slides;
using Aspose.Words.Saving;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
namespace Project947
{
    public partial class CPluginEditorController947 : Controller.CPluginEditorController
    {
        /// <summary>
        /// Requests with this entity type are handled entirely in the first switch case and never
        /// reach the base method, because IsPass is never cleared there.
        /// </summary>
        private const string NOTIFICATION_ENTITY_TYPE_PROJECT_ANNOUNCEMENT = "project_announcement";

        /// <summary>
        /// Dispatches on EntityType, then on Action, and returns null when no branch produces a
        /// value. For project announcements, an unmatched action returns null. For the announcement
        /// entity type, only edit_field_data, and dismiss or restore with ItemID 0, are handled
        /// here; every other combination clears IsPass and returns the base result instead.
        /// </summary>
        public override object NotificationDataItemAction(string EntityType, int ClassificationPlatformID, int ComponentID, int ItemID, string Action, string Item, Controller.CExtendedFilterLookup ExtendedFilters = null)
        {
            object result = null;

            // Stays true while the switch handles the request; false sends the call on to the base
            // method after the switch.
            bool IsPass = true;
            if (ExtendedFilters == null)
            {
                // Supplying an empty lookup lets every later GetValue call run without null
                // checks, and this same lookup is the one passed to the base method.
                ExtendedFilters = new Controller.CExtendedFilterLookup();
            }
            switch (EntityType)
            {
                case NOTIFICATION_ENTITY_TYPE_PROJECT_ANNOUNCEMENT:
                    #region Action
                    if (Action == DataItemAction.load.ToString())
                    {
                        var item = Project947.Service.Client.CSCAnnouncement947.Instance().GetByPrimaryKey(ItemID, true);
                        // A missing record yields an empty entity, so the editor always receives
                        // an object rather than null.
                        if (item == null) { item = new Project947.Business.Entities.CEAnnouncement947(); }
                        if (ItemID == 0)
                        {
                            // VersionID is nullable (saveAnnouncement tests it for null), so a new
                            // item gets an explicit 0 rather than whatever the fetched or fresh
                            // entity holds.
                            item.VersionID = 0;
                        }
                        result = item;
                    }
                    else if (Action == DataItemAction.add_new.ToString())
                    {
                        // Defaults to "save"; only "save_email" asks saveAnnouncement to e-mail
                        // users, and even then the application setting can still prevent it.
                        string confirmationResult = CLibraryUtils.ForceString(ExtendedFilters.GetValue("ConfirmationResult", "save"));
                        Project947.Business.Entities.CEAnnouncement947 model = this.DeserializeParam<Project947.Business.Entities.CEAnnouncement947>(Item);
                        if (model.UserID == 0)
                        {
                            // The current user becomes the author when the posted model carries no
                            // user.
                            model.UserID = AuthUserID;
                        }
                        result = saveAnnouncement(model, false, confirmationResult == "save_email");
                    }
                    else if (ItemID != 0 && AuthUserID != 0)
                    {
                        // Dismiss and delete are reached only with a nonzero item and a signed-in
                        // user; otherwise the result stays null.
                        if (Action == DataItemAction.list_item_dismiss.ToString())
                        {
                            // Toggle this announcement let's pass...
                            var UserAnnouncement = Project947.Service.Client.CSCUserAnnouncement947.Instance().GetByPrimaryKey(AuthUserID, ItemID);
                            // Upserts the viewed record keyed by user and announcement. Dismiss
                            // always sets IsViewed true, so this entity type has no restore path.
                            if (UserAnnouncement == null) { UserAnnouncement = new Project947.Business.Entities.CEUserAnnouncement947(); }
                            UserAnnouncement.UserID = AuthUserID;
                            UserAnnouncement.AnnouncementID = ItemID;
                            UserAnnouncement.IsViewed = true;
                            // If Save throws, the exception is discarded and the result stays
                            // null.
                            try
                            {
                                result = Project947.Service.Client.CSCUserAnnouncement947.Instance().Save(CAppManager.AppSettings, UserAnnouncement, "save - dismiss");
                            }
                            catch (Exception ex)
                            {
                                // somethign broke so let move on...
                            }
                        }
                        else if (Action == DataItemAction.list_item_delete.ToString())
                        {
                            var _item = Project947.Service.Client.CSCAnnouncement947.Instance().GetByPrimaryKey(ItemID);
                            // Only admins or the announcement's own author may delete. A missing
                            // record, or any other user, deletes nothing and leaves the result
                            // null.
                            if (_item == null || _item.AnnouncementID == 0 || (!ProjectHandler.UserManager.IsAdmin(MyUser) && _item.UserID != AuthUserID))
                            {
                                // invalid event...
                            }
                            else
                            {
                                Project947.Service.Client.CSCAnnouncement947.Instance().Delete(CAppManager.AppSettings, _item);
                                // True signals to the caller that the delete ran.
                                result = true;
                            }
                        }
                    }
                    #endregion
                    break;
                case NOTIFICATION_ENTITY_TYPE_ANNOUNCEMENT:
                    #region Action
                    // The base method builds the option list for the edited field first. For users
                    // holding role ID 5, that list is then narrowed in place, so the same object
                    // is returned with fewer entries.
                    if (Action == DataItemAction.edit_field_data.ToString())
                    {
                        result = base.NotificationDataItemAction(EntityType, ClassificationPlatformID, ComponentID, ItemID, Action, Item, ExtendedFilters);
                        if (MyUser.UserRoles != null && MyUser.UserRoles.Any(o => o.RoleID == 5))
                        {
                            string PropertyPath = ExtendedFilters.GetValue<string>("PropertyPath", null);
                            // PropertyPath names the field whose options are requested. It is
                            // compared with the paths built from CEEditorAnnouncement expressions
                            // to choose which filter to apply.
                            if (CLibraryUtils.ForceString(PropertyPath) != "")
                            {
                                if (PropertyPath == CLibraryUtils.GetPropertyPath<Base.Business.Entities.CEEditorAnnouncement>(o => o.ClassificationID) && result is Base.Business.Entities.CEClassifications)
                                {
                                    // Get allowed classification ids
                                    Base.Business.Entities.CEClassifications SearchListRel = result as Base.Business.Entities.CEClassifications;
                                    if (SearchListRel == null) { return result; }
                                    var accessClassificationPlatforms = userAccessClassificationPlatforms(0);
                                    // Keeps only classifications whose ClassificationID appears
                                    // among the entries returned by
                                    // userAccessClassificationPlatforms(0).
                                    SearchListRel.RemoveAll(o => !accessClassificationPlatforms.Any(x => o.ClassificationID == x.ClassificationID));
                                }
                                else if (PropertyPath == CLibraryUtils.GetPropertyPath<Base.Business.Entities.CEEditorAnnouncement>(o => o.ClassificationPlatformID) && result is Base.Business.Entities.CEClassificationPlatforms)
                                {
                                    // Get allowed classification ids
                                    Base.Business.Entities.CEClassificationPlatforms SearchListRel = result as Base.Business.Entities.CEClassificationPlatforms;
                                    if (SearchListRel == null) { return result; }
                                    // Platforms are checked against the access list for the
                                    // ClassificationID the client sent in the filters (0 when
                                    // absent), matching on ID.
                                    var accessClassificationPlatforms = userAccessClassificationPlatforms(ExtendedFilters.GetValue<int>(CLibraryUtils.GetPropertyPath<Base.Business.Entities.CEEditorAnnouncement>(o => o.ClassificationID), 0));
                                    SearchListRel.RemoveAll(o => !accessClassificationPlatforms.Any(x => o.ID == x.ID));
                                }
                                else if (PropertyPath == CLibraryUtils.GetPropertyPath<Base.Business.Entities.CEEditorAnnouncement>(o => o.ComponentID) && result is Base.Business.Entities.CEClassificationPlatformComponents)
                                {
                                    // Get allowed classification platform components
                                    Base.Business.Entities.CEClassificationPlatformComponents SearchListRel = result as Base.Business.Entities.CEClassificationPlatformComponents;
                                    if (SearchListRel == null) { return result; }
                                    // Access is looked up for the ClassificationPlatformID sent in
                                    // the filters. A null access list is treated as empty, which
                                    // removes every option.
                                    Base.Business.Entities.CEClassificationPlatformComponents accessClassificationPlatformComponents = Project947.Service.Client.CSCProject947.Instance().ClassificationPlatformComponentUserAccessFiltered(ExtendedFilters.GetValue<int>(CLibraryUtils.GetPropertyPath<Base.Business.Entities.CEEditorAnnouncement>(o => o.ClassificationPlatformID), 0));
                                    if (accessClassificationPlatformComponents == null)
                                    {
                                        accessClassificationPlatformComponents = new Base.Business.Entities.CEClassificationPlatformComponents();
                                    }
                                    // An option survives only if both IDs match one access entry.
                                    // For example, with access entries (12,3), the option (12,3)
                                    // is kept and (12,4) is removed.
                                    SearchListRel.RemoveAll(o => !accessClassificationPlatformComponents.Any(x => o.ClassificationPlatformID == x.ClassificationPlatformID && o.ComponentID == x.ComponentID));
                                }
                            }
                        }
                    }
                    else if (Action == DataItemAction.list_item_dismiss.ToString() || Action == DataItemAction.list_item_restore.ToString())
                    {
                        if (ItemID == 0)
                        {
                            // With no item ID, the notification ID is read from the filters under
                            // "ListItem" followed by the property name that GetPropertyName
                            // returns.
                            string notificationItemName = string.Format("ListItem{0}", CUtils.GetPropertyName<Project947.Business.Entities.CEditorAnnouncement947>(o => o.NotificationID));
                            int notificationID = ExtendedFilters.GetValue(notificationItemName, 0);
                            // Without a notification ID or a signed-in user, nothing is saved and
                            // null is returned.
                            if (notificationID == 0 || AuthUserID == 0) { return result; }

                            // Toggle this announcement let's pass...
                            var UserNotification = Project947.Service.Client.CSCUserNotification947.Instance().GetByPrimaryKey(AuthUserID, notificationID);
                            if (UserNotification == null) { UserNotification = new Project947.Business.Entities.CEUserNotification947(); }
                            UserNotification.UserID = AuthUserID;
                            UserNotification.NotificationID = notificationID;
                            // Dismiss sets IsViewed true and restore sets it false, so both
                            // actions toggle the same per-user record.
                            UserNotification.IsViewed = Action == DataItemAction.list_item_dismiss.ToString();
                            try
                            {
                                result = Project947.Service.Client.CSCUserNotification947.Instance().Save(CAppManager.AppSettings, UserNotification, "save - dismiss");
                            }
                            catch (Exception ex)
                            {
                                // somethign broke so let move on...
                            }

                        }
                        else
                        {
                            // Dismiss or restore with a nonzero item ID is left entirely to the
                            // base method.
                            IsPass = false;
                        }
                    }
                    else
                    {
                        IsPass = false;
                    }
                    #endregion
                    break;
                default:
                    IsPass = false;
                    break;

            }


            if (!IsPass)
            {
                // Unhandled requests get the base result, which replaces any value set above.
                result = base.NotificationDataItemAction(EntityType, ClassificationPlatformID, ComponentID, ItemID, Action, Item, ExtendedFilters);
            }

            return result;
        }
        /// <summary>
        /// Deserializes the posted item and picks a lookup by EntityMetadataParam; names other than
        /// Submission and Product go to the base method.
        /// </summary>
        public override object NotificationGetCalloutDataItem(string Item, string EntityMetadataParam)
        {
            object result = null;

            Project947.Business.Entities.CEditorAnnouncement947 item = this.DeserializeParam<Project947.Business.Entities.CEditorAnnouncement947>(Item);

            switch (EntityMetadataParam)
            {
                case "Submission":
                    // A null or zero ForeignItemID skips the lookup and returns null. A found ID
                    // that has no record yields an empty submission instead.
                    if (item != null && CLibraryUtils.ForceInt(item.ForeignItemID, 0) != 0)
                    {
                        result = Project947.Service.Client.CSCSubmission947.Instance().GetByPrimaryKey(item.ForeignItemID.Value, true);
                        if (result == null)
                        {
                            result = new Project947.Business.Entities.CESubmission947();
                        }
                    }
                    break;
                case "Product":
                    {
                        int productID = 0;
                        // ProductID inside ParametersJSON takes precedence over ForeignItemID. For
                        // example, {"ProductID": 42} selects 42, while malformed JSON is logged
                        // and leaves productID at 0.
                        if (item != null && CLibraryUtils.ForceString(item.ParametersJSON) != "")
                        {
                            try
                            {
                                JObject obj = JObject.Parse(item.ParametersJSON);
                                productID = obj.Value<int>("ProductID");
                            }
                            catch (Exception ex)
                            {
                                CUtils.Log(ex);
                            }
                        }

                        // Falls back to ForeignItemID only when the JSON gave no nonzero product
                        // ID.
                        if (productID == 0 && item != null)
                        {
                            productID = CLibraryUtils.ForceInt(item.ForeignItemID, 0);
                        }
                        if (productID != 0)
                        {
                            result = Project947.Service.Client.CSCProduct947.Instance().GetByPrimaryKey(productID, true);
                        }
                        // This case never returns null: an unknown or zero product ID yields an
                        // empty product.
                        if (result == null)
                        {
                            result = new Project947.Business.Entities.CEProduct947();
                        }
                    }
                    break;
                default:
                    result = base.NotificationGetCalloutDataItem(Item, EntityMetadataParam);
                    break;
            }

            


            return result;

        }

        /// <summary>
        /// Saves first and continues with the entity that Save returns. E-mails are sent only when
        /// isEmailUsers is set and the IsEmailOnAnnouncementSave setting equals 1; a missing
        /// setting also counts as 1.
        /// </summary>
        protected virtual Project947.Business.Entities.CEAnnouncement947 saveAnnouncement(Project947.Business.Entities.CEAnnouncement947 item, bool deepSave, bool isEmailUsers = false)
        {
            item = Project947.Service.Client.CSCAnnouncement947.Instance().Save(CAppManager.AppSettings, item, DataModeAction.save.ToString(), deepSave);

            #region Email Users?
            if (isEmailUsers && CLibraryUtils.ForceInt(CAppManager.GetApplicationSetting("IsEmailOnAnnouncementSave", null), 1) == 1)
            {
                string moduleDesc = "General";
                // The module label is the external presentation version's name when a nonzero
                // VersionID resolves to a record, and otherwise "General".
                if (item.VersionID != null && item.VersionID != 0)
                {
                    var extPresentation = Base.Service.Client.CSCExternalPresentationVersion.Instance().GetByPrimaryKey(item.VersionID.Value);
                    if (extPresentation != null)
                    {
                        moduleDesc = extPresentation.Name;
                    }
                }

                var users = Base.Service.Client.CSCUser.Instance().GetAll();
                // Bare "\n" characters become Environment.NewLine so that the later NewLine
                // replacement turns them into <br /> tags.
                string details = CLibraryUtils.ForceString(item.Details).Replace("\n", Environment.NewLine).Trim();
                StringBuilder messageBody = new StringBuilder();
                // "{0}" stays a format placeholder, filled once per user at the loop below. It is
                // HTML-encoded here, but the braces pass through as a placeholder.
                messageBody.AppendLine(CUtils.HtmlEncode("Dear {0},"));
                messageBody.AppendLine("");
                messageBody.Append(("There is a new General Announcement:"));
                messageBody.AppendLine("");
                messageBody.AppendLine("");
                string paraStyle = "<p style='margin-top: 3.0pt'><span style='font-weight: bold; color:#f76e17'>{0}</span><br /><span>{1}</span></p>";
                // Braces in the module name and details are doubled so the per-user string.Format
                // emits them literally; for example "a {b}" becomes "a {{b}}", then prints as "a
                // {b}".
                messageBody.Append(string.Format(paraStyle, "Module", CLibraryUtils.ForceString(moduleDesc).Replace("{", "{{").Replace("}", "}}")));
                messageBody.Append(string.Format(paraStyle, "Details", details.Replace("{", "{{").Replace("}", "}}")));
                messageBody.Append(getEmailSignoffText(true, ""));

                // Every newline, including those from AppendLine and from the sign-off, becomes
                // <br />, and the whole body is wrapped in one styled div.
                string strMasterBody = ("<div style='font-family: Helvetica Neue,Helvetica,Arial,sans-serif'>" + messageBody.ToString().Replace(Environment.NewLine, "<br />") + "</div>");

                // Sends one HTML e-mail to each user returned by GetAll, with the body formatted
                // using that user's FirstName.
                foreach (var user in users)
                {
                    string strbody = string.Format(strMasterBody, user.FirstName);

                    CUtils.SendApplicationEmail(user.Email, "New General Announcement", strbody, true);
                }
            }
            #endregion //Email User?

            return item;
        }
        /// <summary>
        /// Builds the sign-off text. An empty email is replaced by the request-access addresses
        /// joined with " / ".
        /// </summary>
        private string getEmailSignoffText(bool isHTML, string email)
        {
            var signoff = new StringBuilder();
            if (email == "") { email = string.Join(" / ", ProjectHandler.UserManager.GetRequestAccessEmails().ToArray()); }

            signoff.AppendLine("");
            signoff.AppendLine("From,");
            signoff.AppendLine(string.Format("{0} Team", CAppManager.AppName));
            signoff.AppendLine("");
            signoff.AppendLine("Please feel free to forward any questions or comments to TOKEN_CONTACT_US_EMAIL");

            var o = signoff.ToString();
            // Encoding happens before the token is replaced, so the mailto anchor inserted next
            // keeps its markup intact.
            if (isHTML) { o = CUtils.HtmlEncode(o); }

            // HTML output gets a mailto link that shows the address as its text; plain output gets
            // the bare address.
            o = o.Replace("TOKEN_CONTACT_US_EMAIL", isHTML ? string.Format("<a href='mailto: {0}'>{0}</a>", email) : email);
            return o;
        }
        public override string LabelDefaultSelection()
        {
            return "All";
        }

        public override void AuthenticateAttribute(Controller.CAttributeAuthenticationRequestState requestState)
        {
            // Only class-component access checks on study entities set the flag; every other
            // request goes straight to the base method.
            if (requestState != null && requestState.Attribute is Controller.CAttributeClassificationComponentUserAccess)
            {
                var attributeAccess = (Controller.CAttributeClassificationComponentUserAccess)requestState.Attribute;
                if (attributeAccess.EntityType != null && attributeAccess.EntityType == typeof(Base.Business.Entities.CEStudy) )
                {
                    // The cache key is StudyCacheKeyFormatStr filled with the item ID, then
                    // "_IsPlatformUnspecified".
                    string cacheKeyStudyBase = string.Format(StudyCacheKeyFormatStr, requestState.ItemID)+"_";

                    string cacheKeyIsPlatPlatformUnspecified = cacheKeyStudyBase + "IsPlatformUnspecified";
                    bool? IsPlatformUnspecified = null;
                    // Stored studies read the cache first. On a miss they fetch the detail, treat
                    // a missing detail as false, and cache the result without expiry by sliding.
                    if (requestState.HasItemID)
                    {
                        IsPlatformUnspecified = CCacheManager.GetCacheItem(cacheKeyIsPlatPlatformUnspecified) as bool?;
                        if (!IsPlatformUnspecified.HasValue)
                        {
                            // No cache... let's get!
                            var apiExtDetailResult = Project947.Service.Client.CSCStudyDetail947.Instance().GetByPrimaryKey(requestState.ItemID);

                            if (apiExtDetailResult != null)
                            {
                                IsPlatformUnspecified = apiExtDetailResult.IsPlatformUnspecified;
                            }
                            else
                            {
                                IsPlatformUnspecified = false;
                            }

                            CCacheManager.SetAbsoluteCacheItem(cacheKeyIsPlatPlatformUnspecified, IsPlatformUnspecified);
                        }
                    }
                    else if (requestState.DataItemRawStr != null)
                    {
                        // Studies without an ID take the flag from the posted raw data. That value
                        // is never cached, because no study key exists for it yet.
                        Project947.Business.Entities.CEStudy947 data = this.DeserializeParam<Project947.Business.Entities.CEStudy947>(requestState.DataItemRawStr);
                        if (data != null && data.Detail != null)
                        {
                            IsPlatformUnspecified = data.Detail.IsPlatformUnspecified;
                        }
                        else
                        {
                            IsPlatformUnspecified = false;
                        }
                    }
                    // When neither an item ID nor raw data is present, the flag stays null and is
                    // treated as false.
                    attributeAccess.IsUnspecifiedPlatform = IsPlatformUnspecified ?? false;
                }
            }

            // Runs after the flag is set, so the base check sees IsUnspecifiedPlatform.
            base.AuthenticateAttribute(requestState);
        }
    }
}
