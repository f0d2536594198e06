/*
 * Extends the base plugin handler with project-specific behaviour for loading and saving entities.
 * GetByPrimaryKey lets the base class load the item, then attaches extra detail records: component
 * details on classification platform roles, and country lists on studies and editor resources when
 * deep loading. OnPreSave runs before a save and turns ExtDetail values that arrive as JSON
 * objects back into their typed detail classes, which reverses what GetByPrimaryKey attached. It
 * also seeds new document editor groups with default tabs, template HTML and two criteria.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Welravia.Library.Utils;
using Base.Business.Entities;
using Project947.Business.Entities;
using Project947.Service.Client;
using Welravia.GlobalLibrary;
using System.IO;

namespace Project947
{
    public class CPluginHandler947 : CPluginHandlerBase
    {
        /// <summary>
        /// The base class always does the actual load. The branches below only add to its result,
        /// and the first type test that matches decides which one runs.
        /// </summary>
        public override T GetByPrimaryKey<T>(T item, object id, bool deepLoad, object extParams)
        {
            var newItem  = base.GetByPrimaryKey<T>(item, id, deepLoad, extParams);

            if (newItem is CEClassificationPlatformRole)
            {
                var newClassificationPlatformRole = newItem as CEClassificationPlatformRole;
                if (newClassificationPlatformRole != null)
                {

                    // The id is unboxed as an int, so it must be a boxed Int32 for this cast to
                    // succeed.
                    var roleId = (int)id;
                    var roleComponenDetails = new CEPlatformRoleComponentDetail947s();
                    if (roleId != 0)
                    {
                        roleComponenDetails = CSCPlatformRoleComponentDetail947.Instance().GetByForeignKey(0, roleId);
                    }

                    // A null lookup result becomes an empty collection, so the matching below is
                    // simply skipped.
                    if (roleComponenDetails == null)
                    {
                        roleComponenDetails = new CEPlatformRoleComponentDetail947s();
                    }

                    if (newClassificationPlatformRole.RoleComponents != null && roleComponenDetails.Any())
                    {
                        // Each component gets the first detail whose RoleComponentID equals its
                        // own, and the break stops the search at that match. Components with no
                        // matching detail keep whatever ExtDetail the base load gave them.
                        foreach (var comp in newClassificationPlatformRole.RoleComponents)
                        {
                            foreach (var detail in roleComponenDetails)
                            {
                                if (detail.RoleComponentID == comp.RoleComponentID)
                                {
                                    comp.ExtDetail = detail;
                                    break;
                                }
                            }
                        }
                    }
                }
            } else if (newItem is CEStudy)
            {
                var newStudy = newItem as CEStudy;
                // Extension details are built only on a deep load. A shallow load returns the
                // study exactly as the base produced it.
                if (deepLoad)
                {
                    var extDetail = new CStudyExtDetail947();
                    // A study with ID 0 gets a fresh detail object with no country lookup, so
                    // StudyCountries keeps whatever value a new CStudyExtDetail947 starts with.
                    if(newStudy.StudyID != 0)
                    {
                        extDetail.StudyCountries = CSCStudyCountry947.Instance().GetByForeignKey(newStudy.StudyID);

                        if (extDetail.StudyCountries == null)
                        {
                            extDetail.StudyCountries = new CEStudyCountry947s();
                        }
                    }

                    newStudy.ExtDetail = extDetail;
                }
            } else if ((newItem != null && newItem is CEEditorResource) || typeof(T).Equals(typeof(CEEditorResource)))
            {
                var editorResource = newItem as CEEditorResource;
                if (editorResource == null)
                {
                    editorResource = new CEEditorResource();
                    newItem = editorResource as T;
                }
                if (deepLoad)
                {
                    var extDetail = new CResourceExtDetail947();
                    // A newly created resource has ResourceID 0, so it skips the country lookup.
                    if (editorResource.ResourceID != 0)
                    {
                        extDetail.ResourceCountries = CSCEditorResourceCountry947.Instance().GetByForeignKey(editorResource.ResourceID);

                        if (extDetail.ResourceCountries == null)
                        {
                            extDetail.ResourceCountries = new CEEditorResourceCountry947s();
                        }
                    }

                    editorResource.ExtDetail = extDetail;
                }
            }

            return newItem;
        }

        public override void OnPreSave<T>(T item, bool deepSave, object extParams)
        {
            // The base pre-save logic runs before any of the conversions below.
            base.OnPreSave(item, deepSave, extParams);

            if (item is CEClassificationPlatformRole)
            {
                var classificationPlatformRole = item as CEClassificationPlatformRole;
                if (classificationPlatformRole != null)
                {
                    // AddRange copies references into the new list, so assigning ExtDetail below
                    // changes the components held by the item itself.
                    var roleComponents = new CEClassificationPlatformRoleComponents();
                    // When the item is the JSON subtype, its RoleComponents is read through that
                    // type.
                    if (classificationPlatformRole is CEClassificationPlatformRole_JSON)
                    {
                        roleComponents.AddRange(((CEClassificationPlatformRole_JSON)((object)classificationPlatformRole)).RoleComponents);
                    }
                    else
                    {
                        roleComponents.AddRange(classificationPlatformRole.RoleComponents);
                    }

                    foreach (var compomnent in roleComponents)
                    {
                        // Only ExtDetail values still held as a JObject are converted. Values that
                        // are already typed are left as they are.
                        if (compomnent.ExtDetail is Newtonsoft.Json.Linq.JObject)
                        {
                            var extDetail = (Newtonsoft.Json.Linq.JObject)((object)compomnent.ExtDetail);
                            compomnent.ExtDetail = extDetail.ToObject<CEPlatformRoleComponentDetail947>();
                        }
                    }
                }
            } else if(item is CEEditorGroup_JSON)
            {
                var editorGroup = item as CEEditorGroup_JSON;
                // Seeding happens only for groups that have not been saved yet (EditorGroupID 0)
                // and that belong to the document editor component.
                if(editorGroup != null && editorGroup.EditorGroupID == 0 && editorGroup.ComponentID == (int)enCEComponent.EditorModuleDocument)
                {
                    /*
                     * For New Editor Groups (document)
                       create dynamic content
                        a) Value points >> TemplateContentValueMessageCriteria.html
                        b) claims >> TemplateContentClaims.html
                     */

                    var contentList = new List<CEContent_JSON>();
                    var docContentList = new List<CEEditorGroupContent_JSON>();
                    // Temporary IDs count down from -1, so every new content item gets a distinct
                    // negative ID. For the default platform list this gives Welcome -1, Executive
                    // Summary -2, Overview -3, Value Messages -4 and its HTML -5, then Claims -6
                    // and its HTML -7.
                    var tempContentIDCounter = -1;
                    var displayOrderCounter = 1;

                    string[] defaultTabNames = null;
                    var classificationPlatform = Base.Service.Client.CSCClassificationPlatform.Instance().GetByPrimaryKey(editorGroup.ClassificationPlatformID);
                    // A missing platform is replaced by a new object, so the switch still runs on
                    // whatever PlatformID a fresh object carries.
                    if (classificationPlatform == null)
                    {
                        classificationPlatform = new CEClassificationPlatform();
                    }
                    var platformID = classificationPlatform.PlatformID;
                    switch (platformID)
                    {
                        case (int)enPlatform.CPPP:
                        case (int)enPlatform.CPPS:
                            // For CPPP and CPPS, Value Messages gets -1 and its HTML -2, while
                            // Claims gets -3 and its HTML -4.
                            defaultTabNames = new string[] { "Value Messages", "Claims" };
                            break;
                        default:
                            defaultTabNames = new string[] { "Welcome", "Executive Summary", "Overview", "Value Messages", "Claims" };
                            break;
                    }


                    foreach (var tabName in defaultTabNames)
                    {
                        // content Tab that will show 
                        var tempContentID = tempContentIDCounter--;
                        var contentItem = new CEContent_JSON()
                        {
                            TempContentID = tempContentID,
                            Name = tabName,
                            ContentTypeID = (int)enCEContentType.Content
                        };
                        contentList.Add(contentItem);

                        // Tabs default to the MenuTitle state. Only the two tab names matched
                        // below are switched to WebsiteSection and given a template file.
                        var contentState = enCEContentState.MenuTitle;
                        var templateFileNameToRead = (string)null;

                        //basic Menu Title | Website Section | NVV Admin Area
                        switch (tabName)
                        {
                            case "Value Messages":
                                contentState = enCEContentState.WebsiteSection;
                                templateFileNameToRead = "TemplateContentValueMessageCriteria.html";
                                break;
                            case "Claims":
                                contentState = enCEContentState.WebsiteSection;
                                templateFileNameToRead = "TemplateContentClaims.html";
                                break;
                        }


                        // A tab row uses its own temporary ID as its parent ID. Tabs take display
                        // orders 1, 2, 3 and so on, in the order of defaultTabNames.
                        var editGroupContentItem = new CEEditorGroupContent_JSON()
                        {
                            TempParentContentID = contentItem.TempContentID,
                            TempContentID = contentItem.TempContentID,
                            DisplayOrder = displayOrderCounter++,
                            ContentStateID = (int)contentState
                        };
                        docContentList.Add(editGroupContentItem);

                        // Only tabs that were given a template file above get a child HTML content
                        // item.
                        if (CLibraryUtils.ForceString(templateFileNameToRead) != "")
                        {
                            // Template Path
                            var templateFilePathToRead = System.Web.HttpContext.Current.Server.MapPath(String.Format("~/{0}{1}", CAppManager.ProjectResourcesPath, templateFileNameToRead));

                            // new htmlContent that will contain the dynamic content.
                            var htmlContentItem = new CEContent_JSON()
                            {
                                TempContentID = tempContentIDCounter--,
                                ContentTypeID = (int)enCEContentType.Html,
                                //Note: Embed the name of the template used to create the content inside the content.
                                ContentHTML = $"<!-- Template: {templateFileNameToRead} -->{Environment.NewLine}{File.ReadAllText(templateFilePathToRead)}"
                            };
                            contentList.Add(htmlContentItem);

                            // The HTML row points its parent at the tab's temporary ID. Because it
                            // is the only child of that tab, its display order is fixed at 1.
                            var editorGroupHtmlContent = new CEEditorGroupContent_JSON()
                            {
                                TempParentContentID = contentItem.TempContentID,
                                TempContentID = htmlContentItem.TempContentID,
                                DisplayOrder = 1
                            };
                            docContentList.Add(editorGroupHtmlContent);
                        }
                    }

                    // These assignments replace any content lists the client sent with the
                    // generated ones.
                    editorGroup.ContentList = contentList.ToArray();
                    editorGroup.EditorGroupContentList = docContentList.ToArray();



                    //add criteria list e.g.
                    /*
                     *　criteria: {category: 2, name: "Regional Evidence Addendums"},
                     *  extCriteria: {category: 3, name: "All Value Messages"},
                     */

                    var editorGroupCriteriaList = new List<CEEditorGroupCriteria_JSON>();
                    CEEditorCriteria editorCriteria = null;
                    // The criteria display order starts again at 1, separate from the tab counter.
                    displayOrderCounter = 1;

                    // Only this first criterion is editable, and neither criterion can be deleted.
                    // Their display orders come out as 1 and 2.
                    editorCriteria = new CEEditorCriteria_JSON()
                    {
                        Name = "Regional Evidence Addendums",
                        EditorForeignTypeID = 2,
                        IsEditable = true,
                        CanDelete = false
                    } as CEEditorCriteria;

                    editorGroupCriteriaList.Add(new CEEditorGroupCriteria_JSON
                    {
                        DisplayOrder = displayOrderCounter++,
                        TempEditorCriteriaItem = editorCriteria
                    }
                    );

                    editorCriteria = new CEEditorCriteria_JSON()
                    {
                        Name = "All Value Messages",
                        EditorForeignTypeID = 3,
                        IsEditable = false,
                        CanDelete = false
                    } as CEEditorCriteria;

                    editorGroupCriteriaList.Add(new CEEditorGroupCriteria_JSON
                    {
                        DisplayOrder = displayOrderCounter++,
                        TempEditorCriteriaItem = editorCriteria
                    }
                    );

                    editorGroup.EditorGroupCriteriaList = editorGroupCriteriaList.ToArray();
                }
            }
            else if (item is CEStudy)
            {
                var study = item as CEStudy;
                // A study ExtDetail sent back by the client arrives as a JObject and is converted
                // to the same CStudyExtDetail947 type that GetByPrimaryKey attaches on a deep
                // load.
                if(study.ExtDetail is Newtonsoft.Json.Linq.JObject)
                {
                    var extDetail = (Newtonsoft.Json.Linq.JObject)((object)study.ExtDetail);
                    study.ExtDetail = extDetail.ToObject<CStudyExtDetail947>();
                }
            } else if(item is CEEditorResource)
            {
                var editorResource = item as CEEditorResource;
                // This is the same round trip for editor resources, restoring the
                // CResourceExtDetail947 type built during loading.
                if (editorResource.ExtDetail is Newtonsoft.Json.Linq.JObject)
                {
                    var extDetail = (Newtonsoft.Json.Linq.JObject)((object)editorResource.ExtDetail);
                    editorResource.ExtDetail = extDetail.ToObject<CResourceExtDetail947>();
                }
            } else if (item is CEEditorSituationRationale_JSON)
            {
                var situationRationale = item as CEEditorSituationRationale_JSON;
                // Rationale items are checked for null first. A missing RationaleItem leaves the
                // item unchanged.
                if (situationRationale.RationaleItem != null && situationRationale.RationaleItem.ExtDetail is Newtonsoft.Json.Linq.JObject)
                {
                    var extDetail = (Newtonsoft.Json.Linq.JObject)((object)situationRationale.RationaleItem.ExtDetail);
                    situationRationale.RationaleItem.ExtDetail = extDetail.ToObject<CRationaleExtDetail947>();
                }
            }
        }
    }
}
