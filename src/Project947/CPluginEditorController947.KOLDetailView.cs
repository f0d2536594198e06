/*
 * Builds the field list for the "Options" detail section of the Key Opinion Leader editor. It
 * starts from the base controller's fields and adds a relationship owner field whose form depends
 * on popup mode. It then appends detail fields and multi-pick dropdowns, whose choices mostly come
 * from lists on the project handler. Only in popup mode does it add Events, Activities and
 * Documents: as export-only sections with per-item label and link callbacks in export mode, or as
 * clickable multi-pick lists otherwise. Several captions switch between a generic wording and a
 * company-prefixed one depending on demo mode.
 */
using System;
using System.Web;
using Welravia.Library.Utils;
using Controller;
using Project947.Business.Entities;
using Base.Business.Entities;

namespace Project947
{
    /// <summary>
    /// Plugin Editor Controller for the Key Opinion Leader record:
    /// <para>
    /// Additional sections that are added in this plugin:
    /// -Documents
    /// -Events
    /// -Activities
    /// </para>
    /// </summary>
    public partial class CPluginEditorController947 : CPluginEditorController
    {
        /// <summary>
        /// Plugin Editor fields for "Options" detail section of the Key Opinion Leader editor
        /// </summary>
        public override CEditorRenderFields KOL_RenderOptionsDetailView(bool IsPopupDetails, bool IsExportMode = false)
        {
            // The base fields come first, and every field below is appended after them, so the
            // returned list keeps base order followed by these additions in the order written.
            CEditorRenderFields Fields = base.KOL_RenderOptionsDetailView(IsPopupDetails, IsExportMode);
            // Comparing with true means any other value of IsDemoMode selects the company-prefixed
            // header, which gives "{CompanyName} Relationship Owner"; demo mode shows just
            // "Relationship Owner".
            string strRelationshipOwnerHeader = TypedProjectHandler.IsDemoMode == true ? "Relationship Owner" : string.Format("{0} Relationship Owner", TypedProjectHandler.CompanyName);

            if (IsPopupDetails)
            {
                // In the popup the owner is shown as the user's display name in a read-only label.
                Fields.AddField(strRelationshipOwnerHeader, CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.CompanyUserDisplayName), enCEEditorDataType.RedOnlyLabel);
            }
            else
            {
                // Outside the popup the same caption is bound to the owner's user ID instead, as
                // an export-only section, so the two modes read different properties under one
                // title.
                Fields.AddField(strRelationshipOwnerHeader, CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.CompanyUserID), enCEEditorDataType.ExportOnlySection, true);
            }

            //Detail Element Fields:
            Fields.AddField("Email", CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.CompanyUserUsername), enCEEditorDataType.RedOnlyLabel, false, false, new { isLink = true });
            // This "Title" reads the owner's CompanyUserDetail.Title through the project-specific
            // type, and is distinct from the editable "Title" added further down, which binds the
            // record's own Title.
            Fields.AddField("Title", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.CompanyUserDetail.Title), enCEEditorDataType.RedOnlyLabel);
            // Read-only, like the other company-user fields in this group.
            Fields.AddField("Phone Number", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.CompanyUserDetail.PhoneNumber), enCEEditorDataType.RedOnlyLabel);
            // Shown as a checkbox-style label.
            Fields.AddField("Has Development Plan?", CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.HasDevelopmentPlan), enCEEditorDataType.CheckBoxLabel);
            // The divider separates the relationship owner's contact fields above from the profile
            // fields below.
            Fields.AddDivider();
            // Free text entered in a multiline box.
            Fields.AddField("Organization", CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.Organization), enCEEditorDataType.MultilineTextBox);

            // The two type arguments are the join item stored on the record and the lookup entity
            // offered as a choice. The lambdas give the lookup's display name, the lookup's ID and
            // the join item's ID, which are matched to mark selections. Casting ProjectHandler to
            // CProjectHandler947 throws InvalidCastException if the handler is any other type. The
            // attribute array lists each attribute name followed by its value.
            Fields.AddDropdown<CEKeyOpinionLeaderPracticeSetting947, CEPracticeSetting947>("Practice Setting", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.PracticeSettingList), (o) => o.Name, (o) => o.PracticeSettingID, (x) => x.PracticeSettingID, ((CProjectHandler947)ProjectHandler).PracticeSettings, enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0" }));
            // Same join/lookup pattern as Practice Setting, with roles taken from the project
            // handler.
            Fields.AddDropdown<CEKeyOpinionLeaderRoleDetail947, CEKeyOpinionLeaderRole947>("Role", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.RoleDetailList), (o) => o.Name, (o) => o.KeyOpinionLeaderRoleID, (x) => x.KeyOpinionLeaderRoleID, ((CProjectHandler947)ProjectHandler).KeyOpinionLeaderRoles, enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0" }));
            // Same pattern, with employment statuses from the project handler.
            Fields.AddDropdown<CEKeyOpinionLeaderEmploymentStatus947, CEEmploymentStatus947>("Employment Status", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.EmploymentStatusList), (o) => o.Name, (o) => o.EmploymentStatusID, (x) => x.EmploymentStatusID, ((CProjectHandler947)ProjectHandler).EmploymentStatusList, enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0" }));
            // Same pattern, with areas of expertise from the project handler.
            Fields.AddDropdown<CEKeyOpinionLeaderAreaExpertise947, CEAreaExpertise947>("Area of Expertise", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.AreaExpertiseList), (o) => o.Name, (o) => o.AreaExpertiseID, (x) => x.AreaExpertiseID, ((CProjectHandler947)ProjectHandler).AreaExpertiseList, enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0" }));
            // The caption "Audience" is bound to InfluenceLevelList, so the label and the property
            // name differ.
            Fields.AddDropdown<CEKeyOpinionLeaderInfluenceLevel947, CEInfluenceLevel947>("Audience", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.InfluenceLevelList), (o) => o.Name, (o) => o.InfluenceLevelID, (x) => x.InfluenceLevelID, ((CProjectHandler947)ProjectHandler).InfluenceLevels, enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0" }));
            // A checkbox label bound to the record's IsPublished flag.
            Fields.AddField("Published", CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.IsPublished), enCEEditorDataType.CheckBoxLabel);
            // Same pattern, with education levels from the project handler.
            Fields.AddDropdown<CEKeyOpinionLeaderEducationLevel947, CEEducationLevel947>("Highest Level of Education", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.EducationLevelList), (o) => o.Name, (o) => o.EducationLevelID, (x) => x.EducationLevelID, ((CProjectHandler947)ProjectHandler).EducationLevels, enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0" }));
            // This editable text box binds the record's own Title, unlike the read-only owner
            // title above.
            Fields.AddField("Title", CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>(o => o.Title), enCEEditorDataType.TextBox, true);
            // Unlike the join lists, this overload binds a single ID (Detail.RegionID) plus a
            // separate name path (Detail.RegionIDName). It passes null where those pass a list and
            // supplies the key "project_region". The caption follows the same demo-mode switch as
            // the relationship owner header.
            Fields.AddDropdown<CERegion947>((TypedProjectHandler.IsDemoMode == true ? "Region" : $"{TypedProjectHandler.CompanyName} Region"),
                CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.Detail.RegionID),
                (o) => o.Name, (o) => o.RegionID,
                CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((z) => z.Detail.RegionIDName), typeof(CKeyOpinionLeader947), null, enCEEditorDataType.MultiPickList, false, "project_region");
            // With no data type given, City and State/Province use the AddField defaults.
            Fields.AddField("City", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.Detail.City));
            Fields.AddField("State/Province", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.Detail.StateProvince));
            // Mirrors Region: a single Detail.CountryID with its name path, and the key
            // "project_country".
            Fields.AddDropdown<CECountry947>("Country",
                CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.Detail.CountryID),
                (o) => o.Name, (o) => o.CountryID,
                CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((z) => z.Detail.CountryIDName), typeof(CKeyOpinionLeader947), null, enCEEditorDataType.MultiPickList, false, "project_country");
            // Same join/lookup pattern, with languages from the project handler.
            Fields.AddDropdown<CEKeyOpinionLeaderLanguage947, CELanguage947>("Language", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>(o => o.LanguageList), (o) => o.Name, (o) => o.LanguageID, (x) => x.LanguageID, ((CProjectHandler947)ProjectHandler).Languages, enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0" }));
            // Uses the AddField defaults, like City.
            Fields.AddField("Twitter", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.Detail.Twitter));
            // Like Email, the isLink option marks the value as a link, but here it stays an
            // editable text box.
            Fields.AddField("Blog/Web", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.Detail.BlogWeb), enCEEditorDataType.TextBox, false, false, new { isLink = true });
            // A checkbox label; the travel distance that follows is a separate field.
            Fields.AddField("Willing to Travel", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.Detail.IsWillingTravel), enCEEditorDataType.CheckBoxLabel);
            Fields.AddField("Travel Distance", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.Detail.TravelDistance));
            // Entered as free text in a multiline box.
            Fields.AddField("Competitor Affiliations", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.Detail.CompetitorAffiliations), enCEEditorDataType.MultilineTextBox);

            // Choices come from PlatformListRepositorySupported() rather than the project handler,
            // and the caption reads "Products" in demo mode and "Platforms" otherwise.
            Fields.AddDropdown<CEKeyOpinionLeaderPlatform, CEPlatform>((TypedProjectHandler.IsDemoMode == true) ? "Products" : "Platforms", CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.Platforms), (o) => o.Name, (o) => o.PlatformID, (x) => x.PlatformID, PlatformListRepositorySupported(), enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0" }));
            // Besides the shared attributes, this adds a tooltip property path that points at each
            // type's Description, so the tooltip text is read from the lookup entity.
            Fields.AddDropdown<CEKeyOpinionLeaderTypeDetail947, CEKeyOpinionLeaderType947>("Type", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.TypeDetailList), (o) => o.Name, (o) => o.KeyOpinionLeaderTypeID, (x) => x.KeyOpinionLeaderTypeID, ((CProjectHandler947)ProjectHandler).KeyOpinionLeaderTypes, enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0", "data-detail-label-tooltip-property-path", CLibraryUtils.GetPropertyPath<CEKeyOpinionLeaderType947>((o) => o.Description) }));

            // Events, Activities and Documents are added only for popup details; the non-popup
            // view skips straight to the last-modified field.
            if (IsPopupDetails == true)
            {
                // Export mode adds report sections through Fields.Add directly, while interactive
                // popups use multi-pick dropdowns.
                if (IsExportMode == true)
                {
                    // Embed Events in the Profile Report
                    OnExportGetFieldValue onEventExportGetValue = (object dataItem, object val) =>
                    {
                        // The item arrives as val; the "as" cast yields null for any other type,
                        // and dataItem is not used.
                        CEKeyOpinionLeaderEvent objItem = val as CEKeyOpinionLeaderEvent;
                        // An empty value object is returned for unusable items, so the caller
                        // always gets an object and never null.
                        CExportFieldValueBase objReturn = new CExportFieldValueBase();

                        // it's possible to not have a valid event.
                        if (objItem != null && objItem.EventID != 0)
                        {
                            // The label is the event's stored name, so a renamed event shows
                            // whatever name the join item carries.
                            objReturn.Label = objItem.EventIDName;
                            // The link opens the event in the "viewer" mode of the KOL event
                            // module.
                            objReturn.LinkURL = ConstructModuleRedirectEntity(enCPluginEditorDataEntityType.KOL_ManagerEvent, objItem.EventID, "viewer");
                        }
                        return objReturn;
                    };
                    // The section binds the record's Events collection. Its options name the
                    // export user control, give the link and label paths inside each event item,
                    // and set a width of 2.2 inches. They also pass the callback above, which
                    // turns each item into a label and link.
                    Fields.Add(new CEditorRenderField() { EditorDataTypeID = (int)enCEEditorDataType.ExportOnlySection, Title = "Events", PropertyPath = CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.Events), Options = new
                    {
                         strUserControlType = "CExportSectionUserControl",
                         objUserControlOptions = new
                         {
                             strLinkPropertyPath = CLibraryUtils.GetPropertyPath<CEKeyOpinionLeaderEvent>((o) => o.EventID),
                             strLabelPropertyPath = CLibraryUtils.GetPropertyPath<CEKeyOpinionLeaderEvent>((o) => o.EventIDName),
                             dictHTMLAttributes = new
                             {
                                 IsExpanded = true,
                                 strTitle = "Events",
                                 dblWidthInInches = (float)2.2,
                                 onExportGetFieldValue = onEventExportGetValue
                             }
                         }
                    }
                    });

                    // Embed Activities in the Profile Report
                    OnExportGetFieldValue onActivityExportGetValue = (object dataItem, object val) =>
                    {
                        // Mirrors the event callback, for activity join items.
                        CEKeyOpinionLeaderActivity objItem = val as CEKeyOpinionLeaderActivity;
                        // As with events, an empty value object stands for an item that is missing
                        // or has a zero ActivityID.
                        CExportFieldValueBase objReturn = new CExportFieldValueBase();

                        // it's possible to not have a valid activity.
                        if (objItem != null && objItem.ActivityID != 0)
                        {
                            // The activity's stored name becomes the label.
                            objReturn.Label = objItem.ActivityIDName;
                            // Links to the activity in the "viewer" mode of the KOL activity
                            // module.
                            objReturn.LinkURL = ConstructModuleRedirectEntity(enCPluginEditorDataEntityType.KOL_ManagerActivity, objItem.ActivityID, "viewer");
                        }
                        // Returned as is, whether it was filled or left empty.
                        return objReturn;
                    };
                    // The same section layout as Events, bound to the Activities collection and
                    // using the activity callback. The Documents section below passes no callback
                    // and instead gives resource ID, name, file ID, display name and extension
                    // paths to a different user control.
                    Fields.Add(new CEditorRenderField() { EditorDataTypeID = (int)enCEEditorDataType.ExportOnlySection, Title = "Activities", PropertyPath = CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.Activities), Options = new
                    {
                         strUserControlType = "CExportSectionUserControl",
                         objUserControlOptions = new
                         {
                             strLinkPropertyPath = CLibraryUtils.GetPropertyPath<CEKeyOpinionLeaderActivity>((o) => o.ActivityID),
                             strLabelPropertyPath = CLibraryUtils.GetPropertyPath<CEKeyOpinionLeaderActivity>((o) => o.ActivityIDName),
                             dictHTMLAttributes = new
                             {
                                 IsExpanded = true,
                                 strTitle = "Activities",
                                 dblWidthInInches = (float)2.2,
                                 onExportGetFieldValue = onActivityExportGetValue
                             }
                         }
                    }
                    });

                    // Embed Documents in the Profile Report
                    Fields.Add(new CEditorRenderField() { EditorDataTypeID = (int)enCEEditorDataType.ExportOnlySection, Title = "Documents", PropertyPath = CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.Resources), Options = new
                    {
                         strUserControlType = "CRepositoryResourceInputUserControlBase",
                         objUserControlOptions = new
                         {
                             strResourceIDPath = CLibraryUtils.GetPropertyPath<CERepositoryResourceKeyOpinionLeader>(o => o.ResourceID),
                             strResourceIDNamePath = CLibraryUtils.GetPropertyPath<CERepositoryResourceKeyOpinionLeader>(o => o.ResourceIDName),
                             strRepositoryResourceFileIDPath = CLibraryUtils.GetPropertyPath<CERepositoryResourceKeyOpinionLeader>(o => o.RepositoryResourceFileID),
                             strRepositoryResourceFileDisplayName = CLibraryUtils.GetPropertyPath<CERepositoryResourceKeyOpinionLeader>(o => o.RepositoryResourceFileDisplayName),
                             strRepositoryResourceFileExtensionPath = CLibraryUtils.GetPropertyPath<CERepositoryResourceKeyOpinionLeader>(o => o.RepositoryResourceFileExtension),
                             dictHTMLAttributes = new
                             {
                                 IsExpanded = true,
                                 strTitle = "Documents",
                                 dblWidthInInches = (float)2.2
                             }
                         }
                    }
                    });
                }
                else
                {
                    // Passing null as the choice list supplies no lookup items here. The
                    // attributes name the entity type "Event" and turn on clickable labels, which
                    // the Options dropdowns above keep at "0".
                    Fields.AddDropdown<CEKeyOpinionLeaderEvent, CEEvent>("Events",
                                        CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.Events),
                                        (o) => o.Name, (o) => o.EventID,
                                        (x) => x.EventID, null, enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-view-entity-type", "Event", "data-is-clickable-labels", "1" }));

                    // Same as Events, but with the entity type "Activity".
                    Fields.AddDropdown<CEKeyOpinionLeaderActivity, CEActivity>("Activities",
                                        CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.Activities),
                                        (o) => o.Name, (o) => o.ActivityID,
                                        (x) => x.ActivityID, null, enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-view-entity-type", "Activity", "data-is-clickable-labels", "1" }));

                    // Documents bind the Resources collection of repository-resource join items,
                    // with the entity type "Resource".
                    Fields.AddDropdown<CERepositoryResourceKeyOpinionLeader, CERepositoryResource>("Documents",
                                        CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>((o) => o.Resources),
                                        (o) => o.Name, (o) => o.ResourceID,
                                        (x) => x.ResourceID, null, enCEEditorDataType.MultiPickList, false, true, CEditorRenderField.GetAttributes(new string[] { "data-view-entity-type", "Resource", "data-is-clickable-labels", "1" }));
                }
            }

            //Last Modified Date
            Fields.AddField("Last Modified", CLibraryUtils.GetPropertyPath<CKeyOpinionLeader947>((o) => o.DateModified), IsExportMode ? enCEEditorDataType.ExportOnlyFieldLabel : (enCEEditorDataType.RedOnlyLabel), false, false, new { IsReadOnly = true, dictHTMLAttributes = CEditorRenderField.GetAttributes(new string[] { "data-render-label-type", "datetime" }) }); //don't want to store LatestModified date into the database...plus this is not a dropdown

            // This is the same collection instance returned by the base method, now carrying the
            // added fields, including the "Last Modified" field, which is read-only in the editor
            // and export-only in export mode.
            return Fields;
        }
    }
}
