/*
 * Renders one field value of a data item into the current export builder, which is either an Excel
 * workbook (CExcel) or a V2 presentation, or else only rewrites the value. When the field has
 * editor render options, it builds a per-field detail object or takes one from exportCache, keyed
 * by field and editor settings. It then branches on the user control name: list box, repository
 * resource, section or media. Each branch writes Excel cells itself or turns the value into text
 * or a no-records message. A closing fallback writes the remaining value to one Excel cell or
 * passes it to OnRenderPowerPointPropertyRow, and newly built detail objects are stored back in
 * the cache.
 */
using Base.Business.Entities;
using Welravia.Library;
using Welravia.Library.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Controller
{
    public partial class CPluginEditorController
    {
        /// <summary>
        /// Render a field value into the current export
        /// </summary>
        public virtual void OnRenderExportField(dynamic builderInstance, IExportCacheEditorReport exportCache, CPropertyDetail field, dynamic dataItem, dynamic value, Dictionary<String, dynamic> renderArgs = null)
        { 
            // Column width handed to SetWorksheetCellText in the fallback; it stays 0 unless the
            // repository or section branch sets it.
            Double width = 0;
            // Set by branches that have already written their output, so the fallback at the end
            // is skipped for them.
            Boolean isRenderDone = false;
            bool isV2Instance = builderInstance is EditorExporter.CPresentationV2;
            // Without a render detail that carries options, none of the control branches run and
            // the raw value goes straight to the fallback.
            var isEditorRenderFieldInstance = field.RenderDetail != null && field.RenderDetail.EditorRenderField != null
                && field.RenderDetail.EditorRenderField.Options != null;

            if (isEditorRenderFieldInstance)
            {
                var renderInstance = field.RenderDetail.EditorRenderField as CEditorRenderField;
                // Cache key made from four parts, e.g. a field named Tags with property path
                // Item.Tags gives "Tags_<DataType>_Item.Tags_<EditorDataTypeID>", so fields
                // sharing all four parts share one cached detail object.
                var uniqueID = String.Format("{0}_{1}_{2}_{3}", field.Name, field.DataType, renderInstance.PropertyPath, renderInstance.EditorDataTypeID);
                var fieldDetailInstance = exportCache.GetCacheItem<CExportCachePropertyDetailUserControlBase>(uniqueID);
                // A cache hit means the stored object is already the control-specific subclass, so
                // the branches below cast it instead of constructing it again.
                var IsPropertyDetailFromCacheRecord = fieldDetailInstance != null;
                if (!IsPropertyDetailFromCacheRecord) {
                    // The base object exposes UserControlInstance and RenderList, which the chain
                    // below tests to choose a branch.
                    fieldDetailInstance = new CExportCachePropertyDetailUserControlBase(renderInstance.Options);
                }

                #region  List Box Control
                if ((fieldDetailInstance.UserControlInstance == "CListBoxUserControlBase" && fieldDetailInstance.RenderList != null))
                {
                    //is listbox control

                    CExportCachePropertyDetailListBoxControl listBoxInstance = null;

                    if (!IsPropertyDetailFromCacheRecord)
                    {
                        // Replacing fieldDetailInstance makes the subclass, not the base object,
                        // the one cached at the end, which the cast on the next cache hit depends
                        // on.
                        listBoxInstance = new CExportCachePropertyDetailListBoxControl(fieldDetailInstance, dataItem.GetType());
                        fieldDetailInstance = listBoxInstance;
                    }
                    else
                    {
                        listBoxInstance = (CExportCachePropertyDetailListBoxControl)fieldDetailInstance;
                    }

                    // When the list box detail is not valid, the value passes unchanged to the
                    // fallback.
                    if (listBoxInstance.IsValid)
                    {
                        bool hasDetailFields = listBoxInstance.HasDetailFields;

                        // A value that is not an enumerable of references is treated as empty and
                        // ends in the no-records message.
                        var valueIEnum = value as IEnumerable<dynamic>;
                        if (valueIEnum == null)
                        {
                            valueIEnum = new List<dynamic>();
                        }

                        // The unspecified-option label takes precedence over listing any selected
                        // items.
                        if (listBoxInstance.HasUnsupportedOption && listBoxInstance.IsUnspecifiedValue(dataItem))
                        {
                            value = listBoxInstance.RenderUnspecifiedOption_Label;
                        }
                        else
                        {
                            Int32 valueIEnessCount = valueIEnum.Count();

                            if (valueIEnessCount > 0)
                            {
                                var allResultList = new List<String>();
                                for (int i = 0; i < valueIEnessCount; i++)
                                {
                                    StringBuilder combinedListLabel = new StringBuilder();

                                    var valueSingle = valueIEnum.ElementAt(i); //option listbox

                                    // With detail fields, each item becomes a multi-line label,
                                    // one line per field that resolved, e.g. fields Name and Code
                                    // give "Alpha" and "A1" joined by Environment.NewLine.
                                    if (hasDetailFields) //is property path
                                    {
                                        var isFirstRecord = true;
                                        foreach (CListboxDetailFieldProperty detailFieldPathItem in listBoxInstance.DetailFieldList)
                                        {
                                            var isPropertyHandled = true;
                                            // The ref flag lets the detail field report that it
                                            // could not resolve; such fields are skipped without
                                            // adding a separator.
                                            String sectionDetailLabel = detailFieldPathItem.GetValue(valueSingle, ref isPropertyHandled); 
                                            if (isPropertyHandled)
                                            {
                                                if (isFirstRecord == false)
                                                {
                                                    combinedListLabel.Append(System.Environment.NewLine);
                                                }
                                                else {
                                                    isFirstRecord = false;
                                                }
                                                combinedListLabel.Append(CLibraryUtils.ForceString(sectionDetailLabel));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A result that is not a string becomes null, and
                                        // appending null adds nothing, so that item contributes an
                                        // empty label.
                                        String singleValue = listBoxInstance.GetValue(dataItem, valueSingle) as String;
                                        combinedListLabel.Append(singleValue);
                                    }

                                    allResultList.Add(combinedListLabel.ToString());
                                }

                                // Items are joined on one line, e.g. labels "Alpha" and "Beta"
                                // give "Alpha, Beta"; this text is then written by the fallback
                                // because this branch never sets isRenderDone.
                                value = string.Join(", ", allResultList);

                            }
                            else {
                                // An empty collection renders as the control's no-records message.
                                value = listBoxInstance.DefaultNoRecordsMessage;
                            }
                        }
                    }
                    #endregion
                }
                #region Repository Resource
                else if ((fieldDetailInstance.UserControlInstance == "CRepositoryResourceInputUserControlBase" && fieldDetailInstance.RenderList != null))
                {
                    // Collects bullet text only for builders that are neither Excel nor V2.
                    StringBuilder renderValue = new StringBuilder();

                    width = 50;

                    //get defn details
                    CExportCachePropertyDetailRepositoryResourceControl repoResourceInstance = null;
                    if (!IsPropertyDetailFromCacheRecord)
                    {
                        repoResourceInstance = new CExportCachePropertyDetailRepositoryResourceControl(fieldDetailInstance, dataItem.GetType());
                        fieldDetailInstance = repoResourceInstance;
                    }
                    else
                    {
                        repoResourceInstance = (CExportCachePropertyDetailRepositoryResourceControl)fieldDetailInstance;
                    }

                    // Starts as "there is a value" and is narrowed below to "there is at least one
                    // resource".
                    bool renderGenericRows = value != null;

                    if (value != null)
                    {
                        //get data list from record
                        IEnumerable<IRepositoryResourceEntityBase> repositoryResourceList = null;

                        if (repoResourceInstance.IsModeSingleSelection)
                        {
                            // In single selection mode the value itself is the resource; a value
                            // of any other type throws InvalidCastException at this cast.
                            repositoryResourceList = new IRepositoryResourceEntityBase[] { (IRepositoryResourceEntityBase)value };
                        }
                        else
                        {
                            // In multiple selection mode a value that is not such an enumerable
                            // yields null and is replaced by an empty array below.
                            repositoryResourceList = value as IEnumerable<IRepositoryResourceEntityBase>;
                        }
                        if (repositoryResourceList == null)
                        {
                            repositoryResourceList = new IRepositoryResourceEntityBase[] { };
                        }

                        int repositoryResourceListCount = repositoryResourceList.Count();
                        renderGenericRows = repositoryResourceListCount > 0;

                        //row or cell render
                        if (builderInstance is CExcel)
                        {
                            // Excel output is written here as hyperlink cells; an empty list
                            // resets this at the no-records step so the message still gets
                            // written.
                            isRenderDone = true;

                            CExcel exportInstance = (CExcel)builderInstance;

                            // Excel callers must supply boxed Int32 "Row" and "Column" entries in
                            // renderArgs; a missing entry or a null renderArgs throws here.
                            var row = (Int32)renderArgs["Row"];
                            var column = (Int32)renderArgs["Column"];

                            width = 50;
                            // Width scales with the allocated space factor, e.g. a factor of 1.5
                            // gives 75.
                            width *= repoResourceInstance.ContentAllocatedSpaceFactor;

                            for (int j = 0; j < repositoryResourceListCount; j++)
                            {
                                // The first resource uses the given row and each later one moves
                                // down a row in the same column, e.g. three resources starting at
                                // row 4 fill rows 4, 5 and 6.
                                if (j > 0)
                                {
                                    row++;
                                }

                                var resourceEntityInstance = repositoryResourceList.ElementAt(j);
                                var displayValue = CLibraryUtils.ForceString(resourceEntityInstance.ResourceIDName);

                                // Each cell links to the viewer for that resource, using the link
                                // built by ConstructModuleRedirectEntity.
                                var linkViewURL = ConstructModuleRedirectEntity(enCPluginEditorDataEntityType.RepositoryResource, resourceEntityInstance.ResourceID, "viewer", null, "PluginEditor");

                                var cellReference = exportInstance.ActiveWorksheet.Cells[row, column];
                                cellReference.ColumnWidth = width;

                                exportInstance.ActiveWorksheet.Hyperlinks.Add(cellReference, linkViewURL, null, "View Details", displayValue);
                            }
                            // Writing back the last row used lets the caller continue below the
                            // rows added here; with three resources from row 4 it stores 6.
                            renderArgs["Row"] = row;

                        }
                        else if (!isV2Instance)
                        {
                            for (int j = 0; j < repositoryResourceListCount; j++)
                            {
                                var repo = repositoryResourceList.ElementAt(j);
                                // Builds one bullet line per resource, e.g. "‣a.pdf" and "‣b.pdf"
                                // on separate lines.
                                renderValue.Append(j > 0 ? System.Environment.NewLine : "");
                                renderValue.Append(string.Format("‣{0}", CLibraryUtils.ForceString(repo.RepositoryResourceFileDisplayName)));
                            }
                        }

                    }

                    // V2 presentations receive the detail object through renderArgs and keep the
                    // original value, which the fallback passes on; they never get the no-records
                    // message here.
                    if (isV2Instance)
                    {
                        //override powerpoint
                        renderArgs["ExportUserControlInstance"] = repoResourceInstance;
                    }
                    else if (!isRenderDone && renderGenericRows != false)
                    {
                        //so at least for powerpoint, and others in the future, although cells are a pain, we can render per property
                        value = renderValue.ToString();
                    }
                    else if (!renderGenericRows)
                    {
                        // Undoes the Excel path's flag so the fallback writes the no-records
                        // message into the single cell, using the width already set.
                        isRenderDone = false;
                        value = repoResourceInstance.GetNoRecordsMessage();
                    }

                }
                #endregion
                #region  Section
                else if ((fieldDetailInstance.UserControlInstance == "CExportSectionUserControl" && fieldDetailInstance.RenderList != null))
                {
                    // Same layout as the repository branch, but each item's label and link come
                    // from the section detail object.
                    StringBuilder renderValue = new StringBuilder();

                    width = 50;

                    //get defn details
                    CExportCacheSectionDetailControl sectionInstance = null;
                    if (!IsPropertyDetailFromCacheRecord)
                    {
                        sectionInstance = new CExportCacheSectionDetailControl(fieldDetailInstance, dataItem.GetType());
                        fieldDetailInstance = sectionInstance;
                    }
                    else
                    {
                        sectionInstance = (CExportCacheSectionDetailControl)fieldDetailInstance;
                    }

                    bool renderGenericRows = value != null;

                    if (value != null)
                    {
                        //get data list from record

                        var valueIEnum = value as IEnumerable<dynamic>;
                        if (valueIEnum == null)
                        {
                            // A value that is not an enumerable of references counts as zero items
                            // and ends in the no-records message.
                            valueIEnum = new dynamic[] { };
                        }

                        Int32 valueIEnessCount = valueIEnum.Count();

                        renderGenericRows = valueIEnessCount > 0;

                        //row or cell render
                        if (builderInstance is CExcel)
                        {
                            isRenderDone = true;

                            CExcel exportInstance = (CExcel)builderInstance;

                            var row = (Int32)renderArgs["Row"];
                            var column = (Int32)renderArgs["Column"];

                            width = 50;
                            width *= sectionInstance.ContentAllocatedSpaceFactor;

                            for (int i = 0; i < valueIEnessCount; i++)
                            {
                                if (i > 0)
                                {
                                    row++;
                                }

                                var cellReference = exportInstance.ActiveWorksheet.Cells[row, column];

                                var valueSingle = valueIEnum.ElementAt(i);
                                // GetValue supplies a label and an optional link per item; a
                                // missing result becomes an empty value object whose label is
                                // forced to a string.
                                var sectionRender = sectionInstance.GetValue(dataItem, valueSingle) as CExportFieldValueBase;
                                if (sectionRender == null)
                                {
                                    sectionRender = new CExportFieldValueBase();
                                }
                                sectionRender.Label = CLibraryUtils.ForceString(sectionRender.Label);

                                cellReference.ColumnWidth = width;
                                // Linked items become hyperlinks with their tooltip, and others
                                // become plain cell text.
                                if (sectionRender.HasLink)
                                {
                                    exportInstance.ActiveWorksheet.Hyperlinks.Add(cellReference, sectionRender.LinkURL, null, CLibraryUtils.ForceString(sectionRender.LinkTooltip), sectionRender.Label);
                                }
                                else {
                                    cellReference.Value = sectionRender.Label;
                                } 
                            }
                            // Stores the last row used, as in the repository branch.
                            renderArgs["Row"] = row;

                        }
                        else if (!isV2Instance)
                        {
                            for (int i = 0; i < valueIEnessCount; i++)
                            {
                                var valueSingle = valueIEnum.ElementAt(i);
                                var sectionRender = sectionInstance.GetValue(dataItem, valueSingle) as CExportFieldValueBase;
                                if (sectionRender == null)
                                {
                                    sectionRender = new CExportFieldValueBase();
                                }
                                sectionRender.Label = CLibraryUtils.ForceString(sectionRender.Label);
                                renderValue.Append(i > 0 ? System.Environment.NewLine : "");
                                // Each item adds one bullet line to the text used by builders that
                                // are neither Excel nor V2.
                                renderValue.Append(string.Format("‣{0}", sectionRender.Label));

                            }
                        }

                    }

                    // V2 presentations get the section detail object in renderArgs and render from
                    // it in the fallback.
                    if (isV2Instance)
                    {
                        //override powerpoint
                        renderArgs["ExportUserControlInstance"] = sectionInstance;
                    }
                    else if (!isRenderDone && renderGenericRows != false)
                    {
                        //so at least for powerpoint, and others in the future, although cells are a pain, we can render per property
                        value = renderValue.ToString();
                    }
                    else if (!renderGenericRows)
                    {
                        // Reached only when there are no items or no value; the message goes to
                        // the fallback, which writes it to the cell or uses it as text.
                        isRenderDone = false;
                        value = CLibraryUtils.ForceString(sectionInstance.NoRecordsMessage);
                    }

                }
                #endregion
                #region Medial
                else if (fieldDetailInstance.UserControlInstance == "CMediaUserControlBase" && fieldDetailInstance.RenderList != null)
                {
                    CExportCachePropertyDetailMediaUserControl mediaDetail = null;
                    if (!IsPropertyDetailFromCacheRecord)
                    {
                        mediaDetail = new CExportCachePropertyDetailMediaUserControl(fieldDetailInstance, dataItem.GetType());
                        fieldDetailInstance = mediaDetail;
                    }
                    else
                    {
                        mediaDetail = (CExportCachePropertyDetailMediaUserControl)fieldDetailInstance;
                    }

                    // The media detail resolves the value to an image file path.
                    var imagePath = mediaDetail.GetValue(dataItem, value) as String;

                    // Only a non-empty path to an existing file is drawn, and only into Excel, at
                    // the given row and column and within the configured maximum width.
                    if (CLibraryUtils.ForceString(imagePath) != "" && System.IO.File.Exists(imagePath))
                    {

                        if (builderInstance is CExcel)
                        {
                            CExcel exportInstance = (CExcel)builderInstance;
                            var row = (Int32)renderArgs["Row"];
                            var column = (Int32)renderArgs["Column"];
                            exportInstance.AddImageFromFile(imagePath, exportInstance.ActiveWorksheet.Index, row, column, enCExcelToPointPlacement.Top, enCExcelToPointPlacement.Top, mediaDetail.MaxImageWidth, true);
                        }
                    }

                    // Set in every case, so a media field never falls through to text output, even
                    // when there is no image or the builder is not Excel.
                    isRenderDone = true;
                }
                #endregion

                if (!IsPropertyDetailFromCacheRecord)
                {
                    // Caches the object, possibly replaced by a subclass above, so later fields
                    // with the same key skip its construction.
                    exportCache.SetCacheItem(uniqueID, fieldDetailInstance);
                }
            }

            // Handles everything not already written: fields without render options, list boxes,
            // messages and values meant for V2.
            if (!isRenderDone)
            {
                if (builderInstance is CExcel)
                {
                    CExcel exportInstance = (CExcel)builderInstance;
                    var row = (Int32)renderArgs["Row"];
                    var column = (Int32)renderArgs["Column"];
                    // Formatting through "{0}" turns a null value into an empty string; row and
                    // column are passed by ref, but any change is not written back to renderArgs.
                    exportInstance.SetWorksheetCellText(ref row, ref column, String.Format("{0}", value), exportInstance.ActiveWorksheet.Index, false, false, width);
                }
                else if (builderInstance is EditorExporter.CPresentationV2)
                {
                    // V2 presentations render one property row, using the
                    // ExportUserControlInstance entry when a branch above placed it in renderArgs.
                    OnRenderPowerPointPropertyRow((EditorExporter.CPresentationV2)builderInstance, exportCache, field, dataItem, value, renderArgs);
                }
            }


        }



    }
}
