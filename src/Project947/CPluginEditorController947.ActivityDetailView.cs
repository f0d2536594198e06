/*
 * Builds the ordered list of field definitions for an activity's detail view. Each section becomes
 * an editable dropdown normally, or an export-section entry when the view is exported. The single
 * override fills one CEditorRenderFields collection in call order: core fields, linked events,
 * venue and address, platforms, types, then popup-only documents and involved people, and finally
 * a read-only modification timestamp. The local fnGetExportValue is reassigned per section, and
 * each export entry copies whichever delegate it holds when its anonymous options object is built.
 */
using System;

using Welravia.Library.Utils;
using Welravia.Library.Data;

using Base.Business.Entities;
using Base.Business.Entities.Generated;

using Project947.Business.Entities;
using Project947.Service.Client;
using Project947.Business.Service;
using Project947.Business.Entities.Service;

namespace Project947
{
    public partial class CPluginEditorController947 : Controller.CPluginEditorController
    {
        /// <summary>
        /// IsPopupDetails adds the Documents and Involved sections. IsExportMode swaps dropdowns
        /// for export-section entries with value callbacks, and switches the Last Modified type
        /// from DateTimeOffset to DateTime.
        /// </summary>
        public override Controller.CEditorRenderFields KOL_ActivityRenderOptionsDetailView(bool IsPopupDetails, bool IsExportMode = false)
        {
            Controller.CEditorRenderFields o_fields = new Controller.CEditorRenderFields();
            // Left unassigned here because it is only set and read inside the export branches.
            Controller.OnExportGetFieldValue fnGetExportValue;

            o_fields.AddField<CActivity947>("Name", o => o.Name, Base.Business.Entities.enCEEditorDataType.Text, true);
            o_fields.AddField<CActivity947>("Start Date", o => o.StartDate, Base.Business.Entities.enCEEditorDataType.DateTime, true);

            o_fields.AddField<CActivity947>("End Date", o => o.EndDate, Base.Business.Entities.enCEEditorDataType.DateTime, true);

            // The options object makes the rich text editor fill the available field width and
            // gives it a CSS minimum height of 14em.
            o_fields.AddField<CActivity947>("Description", o => o.Description, Base.Business.Entities.enCEEditorDataType.RichTextEditor, default(bool), new { IsFillFieldSpace = true, FieldStyle = new { style = "min-height: 14em;" } });

            #region Events
            // Export mode renders linked events through the export section control with a
            // per-value callback. Otherwise the user gets an editable dropdown.
            if (IsExportMode)
            {
                // Turns each linked event into an export label and link. When val is not a
                // CEActivityEvent or its EventID is 0, an empty CExportFieldValueBase is returned
                // rather than null, so the entry shows no label or link.
                fnGetExportValue = delegate (object dataItem, object val)
                {
                    CEActivityEvent o_value = val as CEActivityEvent;
                    Controller.CExportFieldValueBase o = new Controller.CExportFieldValueBase();

                    if (o_value != null && o_value.EventID != 0)
                    {
                        o.Label = o_value.EventIDName;
                        // The link is built from the event entity type plus the event's ID, e.g.
                        // EventID 15 yields a redirect to event 15.
                        o.LinkURL = Controller.CPluginEditorController.ConstructModuleRedirectEntity(Controller.CPluginEditorController.enCPluginEditorDataEntityType.KOL_ManagerEvent, o_value.EventID);
                    }

                    return o;
                };

                // Added directly rather than through AddField so Options can name the user control
                // and pass CEActivityEvent property paths. The ExportOptions object stores the
                // delegate assigned just above.
                o_fields.Add(new Controller.CEditorRenderField
                {
                    EditorDataTypeID = 100
                    , Title = "Linked Events"
                    , PropertyPath = CLibraryUtils.GetPropertyPath<CEActivity>(o => o.Events)
                    , Options = new { CUserControlPath = "CExportSectionUserControl", CUserControlOptions = new { SelectPropertyPath = CLibraryUtils.GetPropertyPath<CEActivityEvent>(o => o.EventID), DataPropertyPath = CLibraryUtils.GetPropertyPath<CEActivityEvent>(o => o.EventIDName), ExportOptions = new { IsVisible = true, Title = "Linked Events", Column = 2.2f, fnGetExportValue } } }
                });
            }
            else
            {
                // Binds the CEActivity.Events list. Labels come from CEEvent.Name, and items match
                // on EventID on both sides. The attributes tie the field to the popup_eventSearch
                // button and make labels clickable as Event entities; the option source is null.
                o_fields.AddDropdown<CEActivityEvent, CEEvent>(
                    "Linked Events"
                    , CLibraryUtils.GetPropertyPath<CEActivity>(o => o.Events)
                    , o => o.Name
                    , o => o.EventID
                    , x => x.EventID
                    , null
                    , Base.Business.Entities.enCEEditorDataType.Dropdown
                    , false, true, Attributes: Controller.CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_eventSearch", "data-view-entity-type", "Event", "data-is-clickable-labels", "1")
                );
            }
            #endregion

            // Uses AddField's default data type, unlike the explicitly typed fields above.
            o_fields.AddField<CActivity947>("Venue", o => o.Venue);

            #region Address details (Custom)
            // The address values are read through the nested Detail object rather than from the
            // activity itself.
            o_fields.AddField<CActivity947>("Address Line 1", o => o.Detail.AddressLine1);
            o_fields.AddField<CActivity947>("Address Line 2", o => o.Detail.AddressLine2);
            o_fields.AddField<CActivity947>("City", o => o.Detail.City);
            o_fields.AddField<CActivity947>("State/Province", o => o.Detail.StateProvince);
            // Stores the chosen CountryID on Detail and points the display name at
            // Detail.CountryIDName, with CActivity947 passed as the owning type.
            o_fields.AddDropdown<CECountry947>("Country"
                , CLibraryUtils.GetPropertyPath<CActivity947>(o => o.Detail.CountryID)
                , o => o.Name
                , o => o.CountryID
                , CLibraryUtils.GetPropertyPath<CActivity947>(o => o.Detail.CountryIDName)
                , typeof(CActivity947)
                , null, Base.Business.Entities.enCEEditorDataType.Dropdown, false, "project_country");
            #endregion

            #region Products
            // The label reads "Products" when TypedProjectHandler.IsDemoMode is set and
            // "Platforms" otherwise. The choices come from PlatformListRepositorySupported and
            // items match on PlatformID.
            o_fields.AddDropdown<CEActivityPlatform, CEPlatform>(
              TypedProjectHandler.IsDemoMode ? "Products" : "Platforms"
              , CLibraryUtils.GetPropertyPath<CEActivity>(o => o.Platforms)
              , o => o.Name
              , o => o.PlatformID
              , x => x.PlatformID
              , this.PlatformListRepositorySupported()
              , Base.Business.Entities.enCEEditorDataType.Dropdown
              , false, true
              , Attributes: Controller.CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0")
          );
            #endregion
            #region Type Details
            // Options come from ActivityTypes on the project handler. The direct cast throws
            // InvalidCastException if ProjectHandler is not a CProjectHandler947.
            o_fields.AddDropdown<CEActivityTypeDetail947, CEActivityType947>(
              "Type"
              , CLibraryUtils.GetPropertyPath<CActivity947>(o => o.TypeDetailList)
              , o => o.Name
            , o => o.ActivityTypeID
              , x => x.ActivityTypeID
              , ((CProjectHandler947)ProjectHandler).ActivityTypes
              , Base.Business.Entities.enCEEditorDataType.Dropdown
              , false
              , true
              , Attributes: Controller.CEditorRenderField.GetAttributes("data-popup-action-button-id", "popup_eventListStatic", "data-is-clickable-detail-label", "0")
            );
            #endregion

            // The Documents and Involved sections exist only in popup details. The inline view
            // ends with the timestamp.
            if (IsPopupDetails)
            {
                #region Documents
                if (IsExportMode)
                {
                    // Reassigning here does not affect the Linked Events entry, whose options
                    // object already holds the earlier delegate. This callback also sets a profile
                    // image path for each key opinion leader.
                    fnGetExportValue = delegate (object dataItem, object val)
                    {
                        CEKeyOpinionLeaderActivity o_value = val as CEKeyOpinionLeaderActivity;
                        Controller.CExportFieldValueBase o = new Controller.CExportFieldValueBase();

                        if (o_value != null && o_value.KeyOpinionLeaderID != 0)
                        {
                            o.Label = o_value.KeyOpinionLeaderIDName;
                            o.LinkURL = Controller.CPluginEditorController.ConstructModuleRedirectEntity(Controller.CPluginEditorController.enCPluginEditorDataEntityType.KOL_ManagerKeyOpinionLeader, o_value.KeyOpinionLeaderID);
                            o.IconFilePath = Controller.CPluginEditorController.KeyOpinionLeaderProfileImagePath(o_value.KeyOpinionLeaderID);
                        }

                        return o;
                    };

                    // Documents uses the repository resource control with paths for resource ID,
                    // name, file ID, display name and extension. Its ExportOptions carry no value
                    // callback, unlike the Involved entry.
                    o_fields.Add(new Controller.CEditorRenderField
                    {
                        EditorDataTypeID = 100
                        , Title = "Documents"
                        , PropertyPath = CLibraryUtils.GetPropertyPath<CEActivity>(o => o.Resources)
                        , Options = new { CUserControlPath = "CRepositoryResourceInputUserControlBase", CUserControlOptions = new { SelectPropertyPath = CLibraryUtils.GetPropertyPath<CERepositoryResourceActivity>(o => o.ResourceID), DataPropertyPath = CLibraryUtils.GetPropertyPath<CERepositoryResourceActivity>(o => o.ResourceIDName), DescriptionPropertyPath = CLibraryUtils.GetPropertyPath<CERepositoryResourceActivity>(o => o.RepositoryResourceFileID), FileNamePropertyPath = CLibraryUtils.GetPropertyPath<CERepositoryResourceActivity>(o => o.RepositoryResourceFileDisplayName), FileExtensionPropertyPath = CLibraryUtils.GetPropertyPath<CERepositoryResourceActivity>(o => o.RepositoryResourceFileExtension), ExportOptions = new { IsVisible = true, Title = "Documents", Column = 2.2f } } }
                    });

                    // Involved takes the key opinion leader delegate assigned above. It reads IDs
                    // and names from the KeyOpinionLeaders list.
                    o_fields.Add(new Controller.CEditorRenderField
                    {
                        EditorDataTypeID = 100
                        , Title = "Involved"
                        , PropertyPath = CLibraryUtils.GetPropertyPath<CEActivity>(o => o.KeyOpinionLeaders)
                        , Options = new { CUserControlPath = "CExportSectionUserControl", CUserControlOptions = new { SelectPropertyPath = CLibraryUtils.GetPropertyPath<CEKeyOpinionLeaderActivity>(o => o.KeyOpinionLeaderID), DataPropertyPath = CLibraryUtils.GetPropertyPath<CEKeyOpinionLeaderActivity>(o => o.KeyOpinionLeaderIDName), ExportOptions = new { IsVisible = true, Title = "Involved", Column = 2.2f, fnGetExportValue } } }
                    });
                }
                else
                {
                    // Unlike Linked Events, this dropdown has no popup action button. Labels open
                    // the Resource view.
                    o_fields.AddDropdown<CERepositoryResourceActivity, CERepositoryResource>(
                        "Documents"
                        , CLibraryUtils.GetPropertyPath<CEActivity>(o => o.Resources)
                        , o => o.Name
                        , o => o.ResourceID
                        , x => x.ResourceID
                        , null
                        , Base.Business.Entities.enCEEditorDataType.Dropdown
                        , false, true
                        , Attributes: Controller.CEditorRenderField.GetAttributes("data-view-entity-type", "Resource", "data-is-clickable-labels", "1")
                    );

                    // Labels open the KOL view, and items match on KeyOpinionLeaderID.
                    o_fields.AddDropdown<CEKeyOpinionLeaderActivity, CEKeyOpinionLeader>(
                        "Involved"
                        , CLibraryUtils.GetPropertyPath<CEActivity>(o => o.KeyOpinionLeaders)
                        , o => o.Name
                        , o => o.KeyOpinionLeaderID
                        , x => x.KeyOpinionLeaderID
                        , null
                        , Base.Business.Entities.enCEEditorDataType.Dropdown
                        , false, true
                        , Attributes: Controller.CEditorRenderField.GetAttributes("data-view-entity-type", "KOL", "data-is-clickable-labels", "1")
                    );
                }
                #endregion
            }

            // Always added last and read-only. The label attribute asks for datetime rendering in
            // both modes, while the data type changes with IsExportMode.
            o_fields.AddField("Last Modified", CLibraryUtils.GetPropertyPath<CActivity947>(o => o.DateModified), IsExportMode ? Base.Business.Entities.enCEEditorDataType.DateTime : Base.Business.Entities.enCEEditorDataType.DateTimeOffset, default(bool), default(bool), new { IsReadOnlyField = true, Attributes = Controller.CEditorRenderField.GetAttributes("data-render-label-type", "datetime") });

            // Callers get the fields in the order they were added, which is the render order.
            return o_fields;
        }

    }
}
