/*
 * Nested export-cache controls for the plugin editor, plus a redirect parameter type and an
 * entity-type enum. Each control's Apply first runs the base Apply, then reads settings by
 * reflection from RenderList, an object whose type is not known at compile time. That includes its
 * nested ExportOptions object, with built-in defaults used where a value is absent or unusable.
 * GetValue and GetNoRecordsMessage then use the state that Apply stored, so Apply has to run
 * before they can reflect the render list's settings.
 */
using Welravia.Library.Utils;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.UI.WebControls;

namespace Controller
{
    public partial class CPluginEditorController : CControllerBase
    {
        /// <summary>
        /// Export control for repository resources that keeps the selection mode and space factor
        /// read from the render list.
        /// </summary>
        protected class CExportCachePropertyDetailRepositoryResourceControl : CExportCachePropertyDetailUserControlBase
        {
            public bool IsModeSingleSelection { get; private set; }
            public float ContentAllocatedSpaceFactor { get; set; }
            public CExportCachePropertyDetailRepositoryResourceControl() : base() {
                IsModeSingleSelection = false;
                ContentAllocatedSpaceFactor = 1.0f;
            }
            /// <summary>
            /// This overload does not set the defaults of the parameterless constructor, so the
            /// properties stay at false and 0 unless Apply assigns them.
            /// </summary>
            public CExportCachePropertyDetailRepositoryResourceControl(CExportCachePropertyDetailUserControlBase src, Type entityType) : base(src, entityType) { }

            public override void Apply(CExportCachePropertyDetailUserControlBase src, Type entityType) {
                base.Apply(src, entityType);

                if ((RenderList != null))
                {
                    Type listType = RenderList.GetType();

                    // Reset to 1 on every Apply, so a factor from an earlier source does not
                    // survive when the new options give no positive value.
                    ContentAllocatedSpaceFactor = 1.0f;
                    
                    // The as-cast gives null when the value is missing or not a bool, and false is
                    // passed to ForceBool as the fallback for that case.
                    IsModeSingleSelection = Welravia.Library.Utils.CLibraryUtils.ForceBool(GetPropertyValue(listType, RenderList, nameof(IsModeSingleSelection)) as bool?, false);

                    object objExportOptions = GetPropertyValue(listType, RenderList, "ExportOptions");

                    if (objExportOptions != null)
                    {
                        float? fltTemp = GetPropertyValue(objExportOptions.GetType(), objExportOptions, "ContentAllocatedSpaceFactor") as float?;

                        // Only a positive factor replaces the default. A value of 0 or -0.5 leaves
                        // 1.0, and so does a boxed double such as 2.0, because the as-cast to
                        // float? yields null for it.
                        if (fltTemp != null && fltTemp.HasValue && fltTemp.Value > 0f)
                        {
                            ContentAllocatedSpaceFactor = fltTemp.Value;
                        }
                    }
                }
            }

            /// <summary>
            /// The wording depends on the mode: single selection speaks of one document, otherwise
            /// of several.
            /// </summary>
            public string GetNoRecordsMessage()
            {
                return (IsModeSingleSelection ? "Document is not available." : "There are no documents available.");
            }
        }

        /// <summary>
        /// Export control for a titled section whose item values can come from a delegate supplied
        /// in the export options.
        /// </summary>
        protected class CExportCacheSectionDetailControl : CExportCachePropertyDetailUserControlBase
        {
            public string Title { get; set; }
            public bool IsModeSingleSelection { get; private set; }
            public float ContentAllocatedSpaceFactor { get; set; }
            public string NoRecordsMessage { get; set; }
            public OnExportGetFieldValue OnGetItemValue { get; set; }
            public CExportCacheSectionDetailControl() : base() {
                Title = "";
                IsModeSingleSelection = false;
                ContentAllocatedSpaceFactor = 1.0f;
                OnGetItemValue = null;
                NoRecordsMessage = "No records were found.";
            }
            public CExportCacheSectionDetailControl(CExportCachePropertyDetailUserControlBase src, Type entityType) : base(src, entityType) { }

            public override void Apply(CExportCachePropertyDetailUserControlBase src, Type entityType) {
                base.Apply(src, entityType);

                if ((RenderList != null))
                {
                    Type listType = RenderList.GetType();
                    
                    // Reset so that each Apply starts from the default factor before the options
                    // are read.
                    ContentAllocatedSpaceFactor = 1.0f;

                    object objExportOptions = GetPropertyValue(listType, RenderList, "ExportOptions");

                    if (objExportOptions != null)
                    {
                        Type exportOptionType = objExportOptions.GetType();

                        float? fltTemp = GetPropertyValue(exportOptionType, objExportOptions, "ContentAllocatedSpaceFactor") as float?;

                        if (fltTemp != null && fltTemp.HasValue && fltTemp.Value > 0f)
                        {
                            ContentAllocatedSpaceFactor = fltTemp.Value;
                        }

                        // Both values are overwritten whenever ExportOptions exists. A missing
                        // property or a value of another type makes the delegate null, which sends
                        // GetValue to its fallback path.
                        OnGetItemValue = GetPropertyValue(exportOptionType, objExportOptions, "OnGetItemValue") as OnExportGetFieldValue;
                        NoRecordsMessage = GetPropertyValue(exportOptionType, objExportOptions, "NoRecordsMessage") as string;

                        // The generic message is restored when the options supply none or supply a
                        // non-string.
                        if (NoRecordsMessage == null)
                        {
                            NoRecordsMessage = "No records were found.";
                        }
                    }
                }
            }
            /// <summary>
            /// Uses the options delegate when one was found. Otherwise it wraps the base value as
            /// the label, and a base value that is not a string gives a null Label.
            /// </summary>
            public override object GetValue(object dataItem, object value) {
                CExportFieldValueBase fieldValue = null;

                if (OnGetItemValue != null) {
                    fieldValue = OnGetItemValue(dataItem, value);
                } else {
                    fieldValue = new CExportFieldValueBase{Label = base.GetValue(dataItem, value) as string};
                }

                return fieldValue;
            }
        }

        protected partial class CExportCachePropertyDetailListBoxControl : CExportCachePropertyDetailUserControlBase
        {
            /// <summary>
            /// Copies list-box settings from RenderList by reflection, assigning each one only if
            /// the render list's type has a property of that name.
            /// </summary>
            public override void Apply(CExportCachePropertyDetailUserControlBase src, Type entityType)
            {
                base.Apply(src, entityType);

                if ((RenderList != null))
                {
                    Type t = RenderList.GetType();
                    PropertyInfo pInfo = null;

                    pInfo = t.GetProperty("PropertyBridgeID");
                    if ((pInfo != null)) { PropertyBridgeID = pInfo.GetValue(RenderList) as string; }

                    pInfo = t.GetProperty("PropertyBridgeIDName");
                    if ((pInfo != null)) { PropertyBridgeIDName = pInfo.GetValue(RenderList) as string; }

                    // Cleared first so a message from an earlier Apply is not kept when the render
                    // list lacks the property, and an empty or unset message falls back to the
                    // generic text.
                    DefaultNoRecordsMessage = null;
                    pInfo = t.GetProperty(nameof(DefaultNoRecordsMessage));
                    if ((pInfo != null)) { DefaultNoRecordsMessage = pInfo.GetValue(RenderList) as string; }

                    if (CLibraryUtils.ForceString(DefaultNoRecordsMessage) == "")
                    {
                        DefaultNoRecordsMessage = "No records were found.";
                    }

                    // A new list on each Apply keeps repeated calls from adding the same fields
                    // twice.
                    DetailFieldList = new List<CListboxDetailFieldProperty>();

                    pInfo = t.GetProperty(nameof(DetailFieldList));

                    if ((pInfo != null))
                    {
                        // The cast needs a sequence of reference-type items, because covariance
                        // does not apply to value types; if it fails, the list stays empty.
                        IEnumerable<object> iEnum = pInfo.GetValue(RenderList) as IEnumerable<object>;

                        if ((iEnum != null))
                        {
                            foreach (object obj in iEnum)
                            {
                                DetailFieldList.Add(new CListboxDetailFieldProperty(obj));
                            }
                        }
                    }

                    object objRenderUnspecifiedOption = null;
                    string[] arrPropertyNames = null;

                    // Defaults are set before reading, so any of the three properties the option
                    // object lacks keeps its default.
                    RenderUnspecifiedOption_IsEnabled = false;
                    RenderUnspecifiedOption_PropertyValue = null;
                    RenderUnspecifiedOption_Label = DEFAULT_LABEL_UNSPECIFIED_OPTION;

                    pInfo = t.GetProperty("RenderUnspecifiedOption");

                    if ((pInfo != null))
                    {                    
                        arrPropertyNames = new string[] {"IsEnabled", "PropertyValue", "Label"};
                        objRenderUnspecifiedOption = pInfo.GetValue(RenderList);
                        // From here on t is the type of the unspecified-option object, not of
                        // RenderList.
                        t = objRenderUnspecifiedOption.GetType();

                        foreach (string propertyName in arrPropertyNames)
                        {
                            pInfo = t.GetProperty(propertyName);

                            if ((pInfo != null))
                            {
                                object objValue = pInfo.GetValue(objRenderUnspecifiedOption);

                                switch (propertyName)
                                {
                                    case "IsEnabled":
                                        {
                                            RenderUnspecifiedOption_IsEnabled = (bool)objValue;
                                        }
                                        break;
                                    case "PropertyValue":
                                        {
                                            RenderUnspecifiedOption_PropertyValue = CLibraryUtils.ForceString(objValue);
                                        }
                                        break;
                                    case "Label":
                                        {
                                            RenderUnspecifiedOption_Label = CLibraryUtils.ForceString(objValue);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// On the first call it looks up both bridge properties on the type of that call's
            /// value and caches them. Later calls reuse those lookups and return the value's
            /// PropertyBridgeIDName property, and dataItem is not used.
            /// </summary>
            public override object GetValue(object dataItem, object value)
            {
                if (m_propertyBridgeID == null || m_propertyBridgeIDName == null)
                {
                    Type t = value.GetType();
                    m_propertyBridgeID = t.GetProperty(PropertyBridgeID);
                    m_propertyBridgeIDName = t.GetProperty(PropertyBridgeIDName);
                }
                return m_propertyBridgeIDName.GetValue(value);
            }
        }

        /// <summary>
        /// Redirect parameters carrying an ID, a source string and an entity type.
        /// </summary>
        [System.Serializable]
        protected class CPluginEditorRedirectParamBase
        {
            [DataMember]
            public int ID { get; set; }

            [DataMember]
            public string From { get; set; }
            [DataMember]
            public enCPluginEditorDataEntityType Type { get; set; }
            /// <summary>
            /// Defaults: ID 0, entity type None and no source.
            /// </summary>
            public CPluginEditorRedirectParamBase()
            {
                ID = 0;
                Type = enCPluginEditorDataEntityType.None;
                From = null;
            }
        }

        /// <summary>
        /// Entity kinds with explicit numbers, so reordering the members does not change their
        /// values. The KOL kinds share the 200 range in steps of 10.
        /// </summary>
        [System.Serializable]
        public enum enCPluginEditorDataEntityType
        {
            None = 0,
            RepositoryResource = 100,
            KOL_ManagerEvent = 200,
            KOL_ManagerActivity = 210,
            KOL_ManagerKeyOpinionLeader = 220
        }
    }
}
