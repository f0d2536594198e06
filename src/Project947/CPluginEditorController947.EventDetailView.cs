/*
 * Builds the field layout that the editor uses to show a single event in its detail view. The
 * layout starts with fixed fields: name, dates, description, venue, address, country and
 * platforms. Two flags then choose how the event's activities, documents and involved people
 * appear: as export sections, as clickable dropdowns, or not at all. A last-modified field is
 * appended in every case. The caller gets back a CEditorRenderFields collection to render or
 * export.
 */
using Base.Business.Entities;
using Base.Business.Entities.Generated;
using Base.Business.Entities.Wrapped.Generated;
using Base.Business.Framework.Business;
using Base.Service.Client;
using Controller;
using Welravia.Library.Extensions;
using Welravia.Library.Utils;
using Project1010.Business.Entities;
using Project1010.Business.Entities.Generated;
using Project865.Business.Entities.Generated;
using Project947.Business.Entities;
using Project947.Business.Entities.Generated;
using Service.Client.Base;
using Service.Client.Base.Generated.Service.Client.Project1010;
using Service.Client.Base.Generated.Service.Client.Project865;
using Service.Client.Base.Generated.Service.Client.Project947;
using Service.Client.Base.System;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI;

namespace Project947
{
    /// <summary>
    /// Controls how event data is rendered in the Editor (aka Renderer).
    /// </summary>
    public partial class CPluginEditorController947 : CPluginEditorController
    {
        /// <summary>
        /// Returns a new layout on each call. The activity, document and involved sections are
        /// added only when IsPopupDetails is true, and IsExportMode chooses which form they take.
        /// IsExportMode also changes the date format of the last-modified field, even when
        /// IsPopupDetails is false.
        /// </summary>
        public override CEditorRenderFields KOL_EventRenderOptionsDetailView(bool IsPopupDetails, bool IsExportMode = false) // CEvent947
        {
            CEditorRenderFields view = new CEditorRenderFields();
            view.AddField<CEvent947>("Name", o => o.Name);
            // The start and end dates are shown as date-only values, with a datetime label
            // rendering option.
            view.AddField<CEvent947>("Start Date", o => o.StartDate, enCEEditorDataType.DateTimeDate, optionsIn: new { render_label_type = "datetime" });
            view.AddField<CEvent947>("End Date", o => o.EndDate, enCEEditorDataType.DateTimeDate, optionsIn: new { render_label_type = "datetime" });
            // The anonymous options object passes a style attribute to the control, giving the
            // HTML summary a minimum height.
            view.AddField<CEvent947>("Description", o => o.Description, enCEEditorDataType.HtmlSummary, optionsIn: new { control_attributes = new { style = "min-height: 14em;" } });
            view.AddField<CEvent947>("Venue", o => o.Venue);
            // The address fields read through o.Detail, so they depend on the event's Detail
            // object.
            view.AddField<CEvent947>("Address Line 1", o => o.Detail.AddressLine1);
            view.AddField<CEvent947>("Address Line 2", o => o.Detail.AddressLine2);
            view.AddField<CEvent947>("City", o => o.Detail.City);
            view.AddField<CEvent947>("State/Province", o => o.Detail.StateProvince);
            // The dropdown stores the selected value in Detail.CountryID and reads its display
            // text from Detail.CountryIDName. Each option shows a country's Name and uses its
            // CountryID as the value.
            view.AddDropdown<CECountry947>("Country", CLibraryUtils.GetPropertyPath<CEvent947>(o => o.Detail.CountryID), o => o.Name, o => o.CountryID, CLibraryUtils.GetPropertyPath<CEvent947>(o => o.Detail.CountryIDName), typeof(CEvent947), null, dataType: enCEEditorDataType.DropDownList, fieldID: "project_country");
            // The label is "Products" when TypedProjectHandler.IsDemoMode is true and "Platforms"
            // otherwise. The options come from PlatformListRepositorySupported() and are matched
            // to the event's Platforms collection by PlatformID.
            view.AddDropdown<CEEventPlatform, CEPlatform>(TypedProjectHandler.IsDemoMode ? "Products" : "Platforms", CLibraryUtils.GetPropertyPath<CEEvent>(o => o.Platforms), o => o.Name, o => o.PlatformID, x => x.PlatformID, PlatformListRepositorySupported(), enCEEditorDataType.DropDownList, 
                                                        Attributes: CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0"));
            if (IsPopupDetails)
            {
                if (IsExportMode)
                {
                    // The same delegate variable is reused for all three sections. Each delegate
                    // instance is stored in its section's options when view.Add runs, so
                    // reassigning the variable afterwards does not affect a section that has
                    // already been added.
                    OnExportGetFieldValue fnOnExportGetFieldValue = null;
                    fnOnExportGetFieldValue = delegate (object dataItem, object val) {
                        CEActivityEvent ent = val as CEActivityEvent;
                        CExportFieldValueBase fieldValue = new CExportFieldValueBase();
                        // A missing item, or one whose ActivityID is 0, returns an empty value
                        // with no label or link. For example, an item with ActivityID 15 gets its
                        // ActivityIDName as the label and a viewer link for activity 15.
                        if ((ent != null) && (ent.ActivityID != 0))
                        {
                            fieldValue.Label = ent.ActivityIDName;
                            fieldValue.LinkURL = CPluginEditorController.ConstructModuleRedirectEntity(enCPluginEditorDataEntityType.KOL_ManagerActivity, ent.ActivityID, "viewer", null, "PluginEditor");
                        }
                        return fieldValue;
                    };
                    // The nested TupleC5 options name the user control, the ID and name property
                    // paths of each item, and a settings tuple. The settings tuple holds true, the
                    // section title, 2.2f and the value delegate.
                    view.Add(new CEditorRenderField() { EditorDataTypeID = (int)enCEEditorDataType.ExportSection, Title = "Activities", PropertyPath = Welravia.Library.Utils.CLibraryUtils.GetPropertyPath<CEEvent>(o => o.Activities), Options = new TupleC5("CExportSectionUserControl", new TupleC5(CLibraryUtils.GetPropertyPath<CEActivityEvent>(o => o.ActivityID), CLibraryUtils.GetPropertyPath<CEActivityEvent>(o => o.ActivityIDName), new TupleC5(true, string.Concat("Activities"), 2.2f, fnOnExportGetFieldValue))) });
                    // Unlike the activity delegate, this one accepts any CEntitySummaryBase and
                    // links it as a repository resource.
                    fnOnExportGetFieldValue = delegate (object dataItem, object val) {
                        CEntitySummaryBase ent = val as CEntitySummaryBase;
                        CExportFieldValueBase fieldValue = new CExportFieldValueBase();
                        if ((ent != null) && (ent.EntityID != 0))
                        {
                            fieldValue.Label = ent.Name;
                            fieldValue.LinkURL = CPluginEditorController.ConstructModuleRedirectEntity(enCPluginEditorDataEntityType.RepositoryResource, ent.EntityID, "viewer", null, "PluginEditor");
                        }
                        return fieldValue;
                    };
                    // The documents section reads SummaryResourceList, not the Resources
                    // collection used by the non-export dropdown below.
                    view.Add(new CEditorRenderField() { EditorDataTypeID = (int)enCEEditorDataType.ExportSection, Title = "Documents", PropertyPath = Welravia.Library.Utils.CLibraryUtils.GetPropertyPath<CEEvent>(o => o.SummaryResourceList), Options = new TupleC5("CExportSectionUserControl", new TupleC5(CLibraryUtils.GetPropertyPath<CEntitySummaryBase>(o => o.EntityID), CLibraryUtils.GetPropertyPath<CEntitySummaryBase>(o => o.Name), new TupleC5(true, string.Concat("Documents"), 2.2f, fnOnExportGetFieldValue))) });
                    fnOnExportGetFieldValue = delegate (object dataItem, object val) {
                        CEntitySummaryBase ent = val as CEntitySummaryBase;
                        CExportFieldValueBase fieldValue = new CExportFieldValueBase();
                        if ((ent != null) && (ent.EntityID != 0))
                        {
                            fieldValue.Label = ent.Name;
                            fieldValue.LinkURL = CPluginEditorController.ConstructModuleRedirectEntity(enCPluginEditorDataEntityType.KOL_ManagerKeyOpinionLeader, ent.EntityID, "viewer", null, "PluginEditor");
                            // Only the involved section attaches an icon, a profile image path
                            // built from the same EntityID as the link.
                            fieldValue.IconFilePath = CPluginEditorController.KeyOpinionLeaderProfileImagePath(ent.EntityID, true, true, true, 32, true, false);
                        }
                        return fieldValue;
                    };
                    // The involved section reads SummaryKeyOpinionLeaderList, while the dropdown
                    // form reads KeyOpinionLeaders.
                    view.Add(new CEditorRenderField() { EditorDataTypeID = (int)enCEEditorDataType.ExportSection, Title = "Involved", PropertyPath = Welravia.Library.Utils.CLibraryUtils.GetPropertyPath<CEEvent>(o => o.SummaryKeyOpinionLeaderList), Options = new TupleC5("CExportSectionUserControl", new TupleC5(CLibraryUtils.GetPropertyPath<CEntitySummaryBase>(o => o.EntityID), CLibraryUtils.GetPropertyPath<CEntitySummaryBase>(o => o.Name), new TupleC5(true, string.Concat("Involved"), 2.2f, fnOnExportGetFieldValue))) });
                }else{
                    // Outside export mode, each relationship is a dropdown whose clickable labels
                    // carry a data-view-entity-type attribute of Activity, Resource or KOL.
                    view.AddDropdown<CEActivityEvent, CEActivity>("Activities", CLibraryUtils.GetPropertyPath<CEEvent>(o => o.Activities), o => o.Name, o => o.ActivityID, x => x.ActivityID, dataType: enCEEditorDataType.DropDownList, Attributes: CEditorRenderField.GetAttributes("data-view-entity-type", "Activity", "data-is-clickable-labels", "1"));
                    view.AddDropdown<CERepositoryResourceEvent, CERepositoryResource>("Documents", CLibraryUtils.GetPropertyPath<CEEvent>(o => o.Resources), o => o.Name, o => o.ResourceID, x => x.ResourceID, dataType: enCEEditorDataType.DropDownList, Attributes: CEditorRenderField.GetAttributes("data-view-entity-type", "Resource", "data-is-clickable-labels", "1"));
                    view.AddDropdown<CEKeyOpinionLeaderEvent, CEKeyOpinionLeader>("Involved", CLibraryUtils.GetPropertyPath<CEEvent>(o => o.KeyOpinionLeaders), o => o.Name, o => o.KeyOpinionLeaderID, x => x.KeyOpinionLeaderID, dataType: enCEEditorDataType.DropDownList, Attributes: CEditorRenderField.GetAttributes("data-view-entity-type", "KOL", "data-is-clickable-labels", "1"));
                }
            }
            // Export mode shows only the date part of DateModified, while the editor shows the
            // full date and time. This field is added after any relationship sections.
            view.AddField<CEvent947>("Last Modified", o => o.DateModified, (IsExportMode ? enCEEditorDataType.DateTimeDate : enCEEditorDataType.DateTime), optionsIn: new { render_label_type = "datetime" });
            return view;
        }
    }
}
