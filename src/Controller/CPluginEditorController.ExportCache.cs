/*
 * Filters the option-filter classifications by a value stored in each classification's OptionJSON,
 * and builds the helpers that lay out and format an export of editor properties.
 * GetOptionFilteredClassifications loads the classifications, keeps those that
 * IsPropertyMatchOptionJSON accepts for a dotted JSON path, and can store the result in
 * CCacheManager. CExportCacheEditorSummary sorts property details into default, document and
 * per-section groups in its constructor. It also precomputes the reflection path segments for
 * every property name there, so it must be constructed before GetItemPropertyValue is called.
 * GetItemPropertyValue reads each item's raw value and formats it by data type, keeping reflection
 * results in a per-summary local cache keyed by property name and data type. The lookup, media and
 * list box detail classes read render options by reflection and resolve PropertyInfo lazily, so
 * each reflective lookup runs once per cache entry or instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using System.Web.Security;
using System.Net.Mail;

using Project10.Business.Entities;
using Project984.Business.Entities;

using System.Drawing.Text;
using Welravia.Library;
using Welravia.Library.Utils;
using Welravia.Library.Web.Utils;
using Base.Business.Entities;
using Base.Service.Client;
using Base.Service.Client.Generated;
using Welravia.Web.Utils;

namespace Controller
{
    public partial class CPluginEditorController : CControllerBase
    {
        #region Utility Methods / Functions


        /// <summary>
        /// This method will return a filtered set of CEClassifications based on the type list defined here.
        /// </summary>
        protected virtual CEClassifications GetOptionFilteredClassifications<T>(enCPluginEditorClassificationFilterType type, T search, bool isCached = true, bool isForceDisplayName = false)
        {
            CEClassifications ceclassifications_allTypes = null;
            string strCacheKey_filteredAllTypes = null;
            if (isCached)
            {
                // The key joins the filter type's integer value with the search value's string
                // form, so a type value of 2 with search false is cached as
                // PluginEditorFilterClassifications_2_False. isForceDisplayName is not part of the
                // key, so a cached entry is returned whether or not its display names were filled
                // in.
                strCacheKey_filteredAllTypes = string.Format("PluginEditorFilterClassifications_{0}_{1}", (int)type, search);
                // A null result here, or caching turned off, falls through to the rebuild below.
                ceclassifications_allTypes = CCacheManager.GetCacheItemEntity<CEClassifications>(strCacheKey_filteredAllTypes);
            }

            if (ceclassifications_allTypes == null)
            {
                // Loads every classification attached by the OptionFilter foreign key. A null
                // result is replaced by an empty collection so the loops below always have
                // something to enumerate.
                CEClassifications tmp = CSCClassification.Instance().GetByForeignKey(enColClassification.OptionFilter, true);
                if (tmp == null)
                {
                    tmp = new CEClassifications();
                }
                // ALL skips filtering and uses the loaded collection itself rather than a filtered
                // copy.
                if (type == enCPluginEditorClassificationFilterType.ALL)
                {
                    ceclassifications_allTypes = tmp;
                }
                else
                {
                    ceclassifications_allTypes = new CEClassifications();
                    string strTypePath = null;
                    bool allowOptional = false;
                    // Each case picks the JSON path to test and sets allowOptional, so a
                    // classification that lacks the path still counts as a match.
                    switch (type)
                    {
                        case enCPluginEditorClassificationFilterType.IsDisabled:
                            strTypePath = "UserHomeView.IsDisabled";
                            allowOptional = true; // When not available, allow it to run against the classification
                            break;

                        case enCPluginEditorClassificationFilterType.IsUnmanaged:
                            strTypePath = "UserHomeView.IsUnmanaged";
                            allowOptional = true;
                            break;
                    }
                    // The path is split on dots, so "UserHomeView.IsDisabled" becomes
                    // ["UserHomeView", "IsDisabled"]. Every segment but the last names a nested
                    // JSON object, and the last names the value compared with search.
                    string[] arrProps = strTypePath.Split(new string[] { "." }, StringSplitOptions.None);
                    foreach (CEClassification ceclassification in tmp)
                    {
                        // A classification is kept when its JSON value equals search, or when the
                        // value or its JSON is absent and allowOptional is set.
                        if (IsPropertyMatchOptionJSON(search, arrProps, ceclassification.OptionJSON, allowOptional))
                        {
                            ceclassifications_allTypes.Add(ceclassification);
                        }
                    }
                }
                if (isForceDisplayName)
                {
                    // A DisplayName that ForceString turns into "" (null or empty) is replaced by
                    // Name. This changes the classification objects themselves, so the change is
                    // also what gets cached below.
                    foreach (CEClassification ceclassification in ceclassifications_allTypes)
                    {
                        if (CLibraryUtils.ForceString(ceclassification.DisplayName) == "")
                        {
                            ceclassification.DisplayName = ceclassification.Name;
                        }
                    }
                }

                if (isCached)
                {
                    // The result is stored with an absolute expiry under the same key that was
                    // read above.
                    CCacheManager.SetAbsoluteCacheItemEntity(ceclassifications_allTypes, strCacheKey_filteredAllTypes);
                }
            }
            return ceclassifications_allTypes;
        }

        /// <summary>
        /// This method checks whether the OptionJSON variable of the Classification entity contains
        ///   property [arrProps[0]] with a non-null value that matches search; for sub-properties,
        ///   it is assumed that that supplied arrProps details the full property path from the root.
        /// </summary>
        private static bool IsPropertyMatchOptionJSON<T>(T search, string[] arrProps, string strJSON, bool allowOptional = false)
        {
            bool retVal = false;
            // Null or empty JSON cannot be searched, so the result is true only when the property
            // is optional.
            if (CLibraryUtils.ForceString(strJSON) != "")
            {
                try
                {
                    // Parsing can throw on malformed text; the catch below logs it and leaves the
                    // result false.
                    Newtonsoft.Json.Linq.JObject tmpJSON = Newtonsoft.Json.Linq.JObject.Parse(strJSON);
                    Newtonsoft.Json.Linq.JToken value = null;
                    // Walks every segment except the last, replacing tmpJSON with the child object
                    // at each step. A missing key sets tmpJSON to null, which also ends the loop.
                    // For ["UserHomeView", "IsDisabled"] this runs once and stops inside
                    // UserHomeView.
                    for (int i = 0; i < (arrProps.Length - 1) && tmpJSON != null; i++)
                    {
                        string strProp = arrProps[i];
                        if (tmpJSON.TryGetValue(strProp, out value))
                        {
                            tmpJSON = value.ToObject<Newtonsoft.Json.Linq.JObject>();
                        }
                        else
                        {
                            tmpJSON = null;
                        }
                    }
                    // An intermediate object was missing. That counts as a match only for optional
                    // properties.
                    if (tmpJSON == null && allowOptional != false)
                    {
                        retVal = true;
                    }
                    else if (tmpJSON != null)
                    {
                        // The last segment is converted to T and compared with object.Equals. With
                        // search true, {"UserHomeView":{"IsDisabled":true}} gives true, while
                        // {"UserHomeView":{"IsDisabled":false}} gives false.
                        if (tmpJSON.TryGetValue(arrProps[arrProps.Length - 1], out value))
                        {
                            T value_tmp = value.ToObject<T>();
                            if (Equals(search, value_tmp))
                            {
                                retVal = true;
                            }
                        }
                        else if (allowOptional) // if the property is not found, its ok, since we are allowing it as the property is optional
                        {
                            retVal = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // invalid JSON; ignore
                    CUtils.Log(ex, false);
                }
            }
            else if (allowOptional)
            {
                // No JSON at all is treated the same as a missing property.
                retVal = true;
            }
            return retVal;
        }

        #region ExportCache Classes and Methods

        /// <summary>
        /// One export section: a title and the property details shown in it. The constructor gives
        /// an empty title and an empty list, so callers can Add to Properties straight away.
        /// </summary>
        public class CExportCacheEditorSectionDetail
        {
            public string Title { get; set; }
            public CPropertyDetails Properties { get; set; }
            public CExportCacheEditorSectionDetail()
            {
                Title = "";
                Properties = new CPropertyDetails();
            }
        }

        /// <summary>
        /// Plans an export. It splits the incoming property details into DefaultProperties,
        /// DocumentProperties and SectionDetailList, keeps reflection path segments per property
        /// name, and formats item values for output.
        /// </summary>
        public class CExportCacheEditorSummary : IExportCacheEditorReport
        {
            private CPropertyDetails m_defaultProperties;
            private CPropertyDetails m_documentProperties;
            /// <summary>
            /// Maps a property name to the PropertyInfo chain that reaches that property from the
            /// entity type. It is filled once in the constructor and read by GetItemPropertyValue.
            /// </summary>
            private Dictionary<string, List<System.Reflection.PropertyInfo>> m_lookupPropertyPathSegments;
            private List<CExportCacheEditorSectionDetail> m_sectionDetailList;
            /// <summary>
            /// Per-summary store for derived lookups such as date-option segments and
            /// CExportCachePropertyDetailLookup instances. Keys are built from property name and
            /// data type in GetItemPropertyValue.
            /// </summary>
            private Dictionary<object, object> m_localCache;
            public string Title { get; set; }
            /// <summary>
            /// Like the other collection properties here, the getter creates an empty instance on
            /// first use, so it never returns null.
            /// </summary>
            public CPropertyDetails DefaultProperties
            {
                get
                {
                    if (m_defaultProperties == null)
                    {
                        m_defaultProperties = new CPropertyDetails();
                    }
                    return m_defaultProperties;
                }
                private set
                {
                    m_defaultProperties = value;
                }
            }
            public CPropertyDetails DocumentProperties
            {
                get
                {
                    if (m_documentProperties == null)
                    {
                        m_documentProperties = new CPropertyDetails();
                    }
                    return m_documentProperties;
                }
                private set
                {
                    m_defaultProperties = value;
                }
            }

            public List<CExportCacheEditorSectionDetail> SectionDetailList
            {
                get
                {
                    if (m_sectionDetailList == null)
                    {
                        m_sectionDetailList = new List<CExportCacheEditorSectionDetail>();
                    }
                    return m_sectionDetailList;
                }
                private set
                {
                    m_sectionDetailList = value;
                }
            }
            public Dictionary<string, List<System.Reflection.PropertyInfo>> LookupPropertyPathSegments
            {
                get
                {
                    if(m_lookupPropertyPathSegments == null)
                    {
                        m_lookupPropertyPathSegments = new Dictionary<string, List<System.Reflection.PropertyInfo>>();
                    }
                    return m_lookupPropertyPathSegments;
                }
                private set
                {
                    m_lookupPropertyPathSegments = value;
                }
            }

            /// <summary>
            /// Sets up the local cache that the other constructor relies on through this().
            /// </summary>
            public CExportCacheEditorSummary()
            {
                m_localCache = new Dictionary<object, object>();
                Title = "";
            }

            /// <summary>
            /// Classifies each property detail. Properties whose render options mark them as an
            /// export section get a section of their own. Identifying properties are collected so
            /// they can head every section. Section segments are then computed for all names that
            /// appear.
            /// </summary>
            public CExportCacheEditorSummary(CPropertyDetails properties, Type entityType, bool isConvertDocumentPropertySections = false)
                :this()
            {
                // first load up the properties
                if (properties == null)
                {
                    properties = new CPropertyDetails();
                }
                // lookup which properties are tagged as identifying properties ; fill the DocumentProperties list
                bool hasIdentifyingProperty = false;
                List<CPropertyDetail> tmpDocumentProperties = new List<CPropertyDetail>();

                // Each property starts in the default group. Its render options are inspected by
                // reflection, because their type is not known here.
                foreach (CPropertyDetail propdetail in properties)
                {
                    bool isDefault = true;
                    bool valid_IsIdentifyingProperty = false;
                    bool valid_IsExportSection = false;
                    if (
                        propdetail.RenderDetail != null 
                        && propdetail.RenderDetail.EditorRenderField != null
                        && propdetail.RenderDetail.EditorRenderField.Options != null
                        )
                    {
                        object options = propdetail.RenderDetail.EditorRenderField.Options;
                        Type type = null;
                        System.Reflection.PropertyInfo propertyInfo = null;
                        string strRenderControlType = null;
                        type = options.GetType();
                        // The control type is read as a string from a UserControlInstance
                        // property. Options without that property leave it null, and the switch
                        // then changes nothing.
                        propertyInfo = type.GetProperty("UserControlInstance");
                        if (propertyInfo != null)
                        {
                            strRenderControlType = propertyInfo.GetValue(options) as string;
                        }
                        switch (strRenderControlType)
                        {
                            // Repository resource input controls stay in the default group only
                            // when isConvertDocumentPropertySections is set. Otherwise they drop
                            // out of it and go to DocumentProperties below.
                            case "CRepositoryResourceInputUserControlBase":
                                // if not handling section invocation of RepositoryResource properties
                                isDefault = isConvertDocumentPropertySections;
                                break;
                        }
                        if (isDefault)
                        {
                            // Export settings sit at _renderList.ExportOptions. A missing link
                            // anywhere in that chain leaves both flags false.
                            object _renderList = CUtils.GetPropertyValue(type, options, "_renderList");
                            object exportOptions = _renderList != null ? CUtils.GetPropertyValue(_renderList.GetType(), _renderList, "ExportOptions") : null;
                            if (exportOptions != null)
                            {
                                Type type_tmp = exportOptions.GetType();
                                // The property name IsIdentifiyingProperty is read exactly as
                                // spelled here, so it has to match the options type's member name.
                                valid_IsIdentifyingProperty = CLibraryUtils.ForceBool(CUtils.GetPropertyValue(type_tmp, exportOptions, "IsIdentifiyingProperty"));
                                if (valid_IsIdentifyingProperty)
                                {
                                    hasIdentifyingProperty = true;
                                }
                                valid_IsExportSection = CLibraryUtils.ForceBool(CUtils.GetPropertyValue(type_tmp, exportOptions, "IsExportSection"));
                                if (valid_IsExportSection)
                                {
                                    // An export-section property becomes its own section, titled
                                    // from ExportSectionTitle, and is removed from the default
                                    // group.
                                    CExportCacheEditorSectionDetail sectionDetail = new CExportCacheEditorSectionDetail();
                                    sectionDetail.Title = CUtils.GetPropertyValue(type_tmp, exportOptions, "ExportSectionTitle") as string;
                                    sectionDetail.Properties.Add(propdetail);
                                    SectionDetailList.Add(sectionDetail);
                                    isDefault = false;
                                }
                            }
                        }
                    }
                    // Example with isConvertDocumentPropertySections false: plain A, identifying B
                    // and section C titled Contacts. The result is DefaultProperties [A, B],
                    // DocumentProperties [B] and one section Contacts [C], with B held for
                    // prepending to sections.
                    if (isDefault)
                    {
                        DefaultProperties.Add(propdetail);
                        if (valid_IsIdentifyingProperty)
                        {
                            if (!isConvertDocumentPropertySections)
                            {
                                DocumentProperties.Add(propdetail);

                            }
                            // tmpDocumentProperties collects identifying columns even when
                            // converting. It is later prepended to every section.
                            tmpDocumentProperties.Add(propdetail);
                        }
                    }
                    else
                    {
                        // Reached by properties pulled out of the default group without being an
                        // export section, such as repository resource controls when not
                        // converting.
                        if (!valid_IsExportSection && !isConvertDocumentPropertySections)
                        {
                            DocumentProperties.Add(propdetail);
                        }
                    }
                }
                // Insert the 'Name' property into the DocumentProperties list if an identifying property was not specified in the current definition of DocumentProperties properties
                if (!hasIdentifyingProperty && properties.Any())
                {
                    CPropertyDetail propdetail_thisMaster = properties.First();
                    if (!isConvertDocumentPropertySections && DocumentProperties.Any())
                    {
                        DocumentProperties.Insert(0, propdetail_thisMaster);
                    }
                    tmpDocumentProperties.Add(propdetail_thisMaster);
                }
                // Cache all the lookup for each of the properties...since more than one section may reference
                //  the first export section's properties
                foreach (CPropertyDetail defaultProperties in DefaultProperties)
                {
                    // Plain assignment, so a duplicate name simply recomputes the same entry.
                    // These segments are what GetItemPropertyValue uses to read each default
                    // column.
                    LookupPropertyPathSegments[defaultProperties.Name] = CUtils.GetPropertyPathSegments(entityType, defaultProperties.Name);
                }
                if (!isConvertDocumentPropertySections)
                {
                    // Document properties only need segments when they were populated, that is
                    // when not converting. ContainsKey avoids recomputing names already added from
                    // the default group.
                    foreach (CPropertyDetail documentProperty in DocumentProperties)
                    {
                        if (!LookupPropertyPathSegments.ContainsKey(documentProperty.Name))
                        {
                            LookupPropertyPathSegments[documentProperty.Name] = CUtils.GetPropertyPathSegments(entityType, documentProperty.Name);
                        }
                    }
                }
                foreach (CExportCacheEditorSectionDetail sectionDetail in SectionDetailList)
                {
                    // first combine the document property names and the detail properties for this section
                    sectionDetail.Properties.InsertRange(0, tmpDocumentProperties);
                    foreach (CPropertyDetail sectionProperty in sectionDetail.Properties)
                    {
                        if (!LookupPropertyPathSegments.ContainsKey(sectionProperty.Name))
                        {
                            LookupPropertyPathSegments[sectionProperty.Name] = CUtils.GetPropertyPathSegments(entityType, sectionProperty.Name);
                        }
                    }
                }

            }
            /// <summary>
            /// Returns defaultValue (null unless given) for a name that the constructor did not
            /// register.
            /// </summary>
            public List<System.Reflection.PropertyInfo> GetPropertyPathSegments(string key, List<System.Reflection.PropertyInfo> defaultValue = null)
            {
                List<System.Reflection.PropertyInfo> retVal = defaultValue;
                if (LookupPropertyPathSegments.ContainsKey(key))
                {
                    retVal = LookupPropertyPathSegments[key];
                }
                return retVal;
            }

            /// <summary>
            /// The as cast yields null when the stored object is not a T, so callers treat a type
            /// mismatch like a cache miss.
            /// </summary>
            public T GetCacheItem<T>(string key) where T : class
            {
                if (HasCacheItem(key))
                {
                    return m_localCache[key] as T;
                }
                return default(T);
            }
            public void SetCacheItem(string key, object val)
            {
                // Writes are serialised on the dictionary itself. HasCacheItem and GetCacheItem
                // read it without taking this lock.
                lock (m_localCache)
                {
                    m_localCache[key] = val;
                }
            }
            public bool HasCacheItem(string key)
            {
                return m_localCache.ContainsKey(key);
            }
            /// <summary>
            /// Reads the raw value through the segments registered for property.Name, then converts
            /// it for display according to property.DataType. Data types not handled below pass the
            /// raw value through.
            /// </summary>
            public object GetItemPropertyValue(Type entityType, object item, CPropertyDetail property)
            {
                object retVal = null;
                List<System.Reflection.PropertyInfo> segments = GetPropertyPathSegments(property.Name);
                retVal = CUtils.GetPropertyPathSegmentsValue(segments, item);

                switch (property.DataType)
                {
                    case enCDataFormat.tBoolean:
                    case enCDataFormat.tBO:
                        // A null value stays null. Anything else is coerced to bool and shown as
                        // "Yes" or "No".
                        if (retVal != null)
                        {
                            bool bVal = CLibraryUtils.ForceBool(retVal);
                            retVal = (bVal ? "Yes" : "No");
                        }
                        break;
                    case enCDataFormat.tDateTime:
                        {
                            bool valid_isFullDate = true;
                            // With editor options present, the date format may depend on another
                            // property of the item, named by the options' PropertyIsFullDate.
                            bool valid_isDisplayTime = false;                        if (property.RenderDetail != null && property.RenderDetail.EditorRenderFieldOptions != null)
                            {
                                // This LookupPropertyPathSegmentsPropertyIsFullDate will otherwise have undefined behaviors if the key conflicts with the export cache property names
                                string strLkupKey_isFullDate = string.Format("Opts_{0}_{1}_PropertyIsFullDate", property.Name, property.DataType);
                                // The Opts_ prefix and suffix keep this key apart from the
                                // "{Name}_{DataType}" keys used for external values in the same
                                // local cache.
                                List<System.Reflection.PropertyInfo> segments_isFullDate = GetCacheItem<List<System.Reflection.PropertyInfo>>(strLkupKey_isFullDate);
                                if (segments_isFullDate == null)
                                {
                                    // do the expensive inline reflection once and cache the result
                                    object options = property.RenderDetail.EditorRenderFieldOptions;
                                    // The option is read by name. A missing PropertyIsFullDate
                                    // property or an empty value yields an empty segment list, and
                                    // that empty list is cached too, so the reflection runs only
                                    // once per key.
                                    System.Reflection.PropertyInfo pi_isFullDate = options.GetType().GetProperty("PropertyIsFullDate");
                                    string strSegment = CLibraryUtils.ForceString(pi_isFullDate != null ? pi_isFullDate.GetValue(options) : null);
                                    if (strSegment != "")
                                    {
                                        segments_isFullDate = CUtils.GetPropertyPathSegments(entityType, strSegment);
                                    }
                                    else
                                    {
                                        segments_isFullDate = new List<System.Reflection.PropertyInfo>();
                                    }
                                    SetCacheItem(strLkupKey_isFullDate, segments_isFullDate);
                                }
                                // get the property value at run time and parse it
                                if (segments_isFullDate != null)
                                {
                                    // Reads the item's own full-date flag. The current value true
                                    // is passed as the fallback for values that cannot be
                                    // converted.
                                    valid_isFullDate = CLibraryUtils.ForceBool(CUtils.GetPropertyPathSegmentsValue(segments_isFullDate, item), valid_isFullDate);
                                }
                                // Time is shown only when no full-date path is configured. With a
                                // path configured, the output is either the date alone or month
                                // and year.
                                if (valid_isFullDate && (segments_isFullDate == null || !segments_isFullDate.Any()))
                                {
                                    valid_isDisplayTime = true;
                                }
                            }
                            else
                            {
                                // default
                                valid_isFullDate = true;
                                // Without editor options, values are shown as a full date with
                                // time.
                                valid_isDisplayTime = true;
                            }
                            if (retVal != null)
                            {
                                // get its value and display it to the user
                                DateTime valueDateTime = (DateTime)retVal;
                                // Full date with time uses "MMM dd, yyyy h:mm:ss tt", full date
                                // alone uses "MMM dd, yyyy", and a value whose flag is false uses
                                // "MMM yyyy".
                                retVal = valueDateTime.ToString(valid_isFullDate ? (valid_isDisplayTime ? "MMM dd, yyyy h:mm:ss tt" : "MMM dd, yyyy") : "MMM yyyy");
                            }
                        }
                        break;
                    case enCDataFormat.tExternalValues:
                        if (retVal == null)
                        {
                            // A missing external value is exported as an empty string, not null.
                            retVal = "";
                        }
                        else if (property.RenderDetail != null)
                        {
                            // Cache the relevant property details
                            // Lookup the field title and compare it against the property
                            if (property.RenderDetail.EditorRenderFieldOptions != null || (property.RenderDetail.EditorRenderField != null && property.RenderDetail.EditorRenderField.Options != null))
                            {
                                // One lookup per property name and data type is built and reused
                                // for every item exported by this summary.
                                string strLkupKey_propertyFormColumn = string.Format("{0}_{1}", property.Name, property.DataType);
                                CExportCachePropertyDetailLookup options = GetCacheItem<CExportCachePropertyDetailLookup>(strLkupKey_propertyFormColumn);
                                if (options == null)
                                {
                                    // cache a snapshot of most values from options
                                    object editorOptions = null;
                                    // EditorRenderFieldOptions takes precedence over
                                    // EditorRenderField.Options when both are set.
                                    if (property.RenderDetail.EditorRenderFieldOptions != null)
                                    {
                                        editorOptions = property.RenderDetail.EditorRenderFieldOptions;
                                    }
                                    else if (property.RenderDetail.EditorRenderField != null && property.RenderDetail.EditorRenderField.Options != null)
                                    {
                                        editorOptions = property.RenderDetail.EditorRenderField.Options;
                                    }
                                    options = new CExportCachePropertyDetailLookup(editorOptions);
                                    SetCacheItem(strLkupKey_propertyFormColumn, options);
                                }
                                // An invalid lookup leaves the raw stored value as the exported
                                // value.
                                if (options.IsValid)
                                {
                                    retVal = options.GetValue(item, retVal);
                                }
                            }
                        }

                        break;

                    // Media values are passed through unchanged.
                    case enCDataFormat.tMedia:
                        break;

                }
                return retVal;
            }
        }


        #endregion

        #region Specific ExportCase subclasses
        /// <summary>
        /// This class is the base for the export cache helper classes; it provides
        ///  reflection based access to property values.
        /// </summary>
        protected class CExportCaseBase
        {
            public CExportCaseBase()
            {

            }
            /// <summary>
            /// Reads a named property by reflection through CUtils. It is virtual so subclasses can
            /// change how option values are read.
            /// </summary>
            protected virtual object GetPropertyValue(Type type, object item, string propertyName, object defaultValue = null)
            {
                return CUtils.GetPropertyValue(type, item, propertyName, defaultValue);
            }
        }

        /// <summary>
        /// This class is base class for subclasses that resolve the exported value of a
        ///  specific export cache editor property.
        /// </summary>
        protected class CExportCachePropertyDetailBase : CExportCaseBase
        {
            /// <summary>
            /// Starts true in the base class. CExportCachePropertyDetailLookup resets it to false
            /// and sets it only after checking its options.
            /// </summary>
            public bool IsValid { get; protected set; }
            public CExportCachePropertyDetailBase()
            {
                IsValid = true;
            }
            /// <summary>
            /// The base resolves nothing and returns null. Subclasses override this to turn a
            /// stored value into export text.
            /// </summary>
            public virtual object GetValue(object dataItem, object value)
            {
                return null;
            }
        }

        /// <summary>
        /// Takes a snapshot of lookup-style render options: the Data candidates, the delimiter and
        /// the names of the text, value and bridge properties. The PropertyInfo objects for those
        /// names are resolved lazily on the first GetValue call.
        /// </summary>
        protected class CExportCachePropertyDetailLookup : CExportCachePropertyDetailBase
        {
            private string m_propertyTextStr;
            private string m_propertyValueStr;
            private string m_propertyBridgeValueStr;
            private List<System.Reflection.PropertyInfo> m_propertyBridgeTextSegments;
            public IEnumerable<object> Data { get; private set; }
            public int Length { get; private set; }
            public string Delimiter { get; private set; }
            protected System.Reflection.PropertyInfo PropertyText { get; set; }
            protected System.Reflection.PropertyInfo PropertyValue { get; private set; }
            protected System.Reflection.PropertyInfo PropertyBridgeValue { get; private set; }

            public CExportCachePropertyDetailLookup()
            {
                Data = null;
                Length = 0;
                PropertyText = null;
                PropertyValue = null;
                PropertyBridgeValue = null;
                // Multiple matched texts are joined with ", " unless the options give another
                // delimiter.
                Delimiter = ", ";
                m_propertyBridgeTextSegments = null;
            }
            public CExportCachePropertyDetailLookup(object renderOptions)
                :this()
            {
                IsValid = false;
                if (renderOptions != null)
                {
                    Type type = renderOptions.GetType();
                    // Options without Data, or whose Data is not an IEnumerable<object>, give an
                    // empty list. Length is counted once here and GetValue indexes Data with
                    // ElementAt up to it.
                    Data = GetPropertyValue(type, renderOptions, "Data") as IEnumerable<object>;
                    if (Data == null)
                    {
                        Data = new object[0];
                    }
                    Length = Data.Count();
                    Delimiter = GetPropertyValue(type, renderOptions, "Delimiter") as string;
                    // A null or empty Delimiter option falls back to ", ".
                    if (CLibraryUtils.ForceString(Delimiter) == "")
                    {
                        Delimiter = ", ";
                    }
                    string assemblyName = GetPropertyValue(type, renderOptions, "AssemblyName") as string;
                    string className = GetPropertyValue(type, renderOptions, "ClassName") as string;
                    string bridgePropertyPath = GetPropertyValue(type, renderOptions, "PropertyBridgeText") as string;
                    m_propertyTextStr = GetPropertyValue(type, renderOptions, "PropertyText") as string;
                    m_propertyValueStr = GetPropertyValue(type, renderOptions, "PropertyValue") as string;
                    m_propertyBridgeValueStr = GetPropertyValue(type, renderOptions, "PropertyBridgeValue") as string;
                    // if there is a bridge string, then load up its segments
                    if (className != null && bridgePropertyPath != null)
                    {
                        Type lookup_type = Type.GetType(className);
                        if (lookup_type == null && assemblyName != null)
                        {
                            System.Reflection.Assembly assembly = System.Reflection.Assembly.Load(assemblyName);
                            if (assembly != null)
                            {
                                lookup_type = assembly.GetType(className);
                            }
                        }
                        m_propertyBridgeTextSegments = CUtils.GetPropertyPathSegments(lookup_type, bridgePropertyPath);
                    }
                    else
                    {
                        m_propertyBridgeTextSegments = null;
                    }

                    // Without bridge text segments, the lookup is usable only when both the
                    // PropertyText and PropertyValue names are present. The expression is true
                    // exactly when neither is null.
                    if (!(m_propertyBridgeTextSegments != null && m_propertyBridgeTextSegments.Any()))
                    {
                        IsValid = (!(m_propertyTextStr == null || m_propertyValueStr == null) || (m_propertyTextStr != null && m_propertyValueStr != null && m_propertyBridgeValueStr != null));
                    }
                    else
                    {
                        IsValid = true;
                    }

                }
            }
            /// <summary>
            /// Has three modes. Bridge text reads straight from dataItem. Bridge value joins the
            /// texts of every Data candidate that matches a value in a collection. Otherwise the
            /// text of the first candidate whose value equals value is returned. A null value, or
            /// an invalid lookup, returns null.
            /// </summary>
            public override object GetValue(object dataItem, object value)
            {
                object retVal = null;
                if (IsValid)
                {
                    if (value != null)
                    {
                        // return the value from the match from the current item using [renderOptions.ClassName renderOptions.PropertyBridgeText] to 
                        // get the text...
                        if (m_propertyBridgeTextSegments != null && m_propertyBridgeTextSegments.Any())
                        {
                            // In bridge text mode Data is ignored, and the result comes from the
                            // row object through the class path given in the options.
                            retVal = CUtils.GetPropertyPathSegmentsValue(m_propertyBridgeTextSegments, dataItem);
                        }
                        else
                        {
                            // ...otherwise, attempt to use [renderOptions.PropertyText] and [renderOptions.PropertyValue]
                            bool isBridgeValue = CLibraryUtils.ForceString(m_propertyBridgeValueStr) != "";


                            IEnumerable<object> bridgeValues = (isBridgeValue ? value as IEnumerable<object> : null);
                            int bridgeValues_length = 0;
                            System.Text.StringBuilder builder = null;
                            // A value that is not an IEnumerable<object> is treated as an empty
                            // bridge list, so the result is an empty string.
                            if (isBridgeValue && bridgeValues == null)
                            {
                                bridgeValues = new object[0];
                            }
                            if (isBridgeValue)
                            {
                                bridgeValues_length = bridgeValues.Count();
                                builder = new System.Text.StringBuilder();
                            }
                            int countBridgeValue = 0;
                            for (int i = 0; i < Length; i++)
                            {
                                object candidate = this.Data.ElementAt(i);
                                if (i == 0)
                                {
                                    // The text and value PropertyInfo are taken from the first
                                    // candidate's type and then used for every later candidate.
                                    if (this.PropertyText == null || this.PropertyValue == null)
                                    {
                                        lock (this)
                                        {
                                            Type type = candidate.GetType();
                                            this.PropertyValue = type.GetProperty(m_propertyValueStr);
                                            this.PropertyText = type.GetProperty(m_propertyTextStr);
                                        }
                                    }
                                }
                                object propertyValue = this.PropertyValue.GetValue(candidate);
                                // if there are bridge values, then format the results as a string
                                if (isBridgeValue)
                                {
                                    if (propertyValue != null)
                                    {
                                        for (int j = 0; j < bridgeValues_length; j++)
                                        {
                                            object bridgeValue = bridgeValues.ElementAt(j);
                                            // PropertyBridgeValue is resolved from the first
                                            // bridge object seen, and is kept for later calls.
                                            if (this.PropertyBridgeValue == null)
                                            {
                                                lock (this)
                                                {
                                                    Type type = bridgeValue.GetType();
                                                    this.PropertyBridgeValue = type.GetProperty(m_propertyBridgeValueStr);
                                                }
                                            }
                                            object propertyBridgeValue = this.PropertyBridgeValue.GetValue(bridgeValue);
                                            // After the first matching bridge object the inner
                                            // loop breaks, so each candidate adds its text at most
                                            // once.
                                            if (propertyValue.Equals(propertyBridgeValue))
                                            {
                                                string strChosenText = this.PropertyText.GetValue(candidate) as string;
                                                builder.Append((countBridgeValue > 0 ? Delimiter : "") + strChosenText);
                                                countBridgeValue++;

                                                break;
                                            }
                                        }
                                    }
                                    // Stops once every bridge value has been matched. With Data
                                    // {1,"Red"}, {2,"Blue"}, {3,"Green"} and bridge ids 3 and 1,
                                    // the result is "Red, Green": Data order, not bridge order. An
                                    // empty bridge list stops after the first candidate and gives
                                    // "".
                                    if (countBridgeValue == bridgeValues_length)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // otherwise return the match result
                                    if (propertyValue != null)
                                    {
                                        // Equals is called on the candidate's value, so the match
                                        // follows that value's own equality. When no candidate
                                        // matches, retVal stays null.
                                        if (propertyValue.Equals(value))
                                        {
                                            retVal = this.PropertyText.GetValue(candidate);
                                            break;
                                        }
                                    }
                                }
                            }
                            if (isBridgeValue)
                            {
                                // In bridge value mode the result is always a string, empty when
                                // nothing matched.
                                retVal = builder.ToString();
                            }
                        }
                       
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Carries the UserControlInstance name and the _renderList object from a field's render
        /// options, for subclasses that read further settings from RenderList.
        /// </summary>
        protected class CExportCachePropertyDetailUserControlBase : CExportCachePropertyDetailBase
        {
            public string UserControlInstance { get; protected set; }
            public object RenderList { get; protected set; }

            public CExportCachePropertyDetailUserControlBase()
            {
                UserControlInstance = "";
                RenderList = null;
            }
            public CExportCachePropertyDetailUserControlBase(CExportCachePropertyDetailUserControlBase src, Type entityType)
                :this()
            {
                // Apply is virtual, so in a derived class the override runs here, before that
                // class's constructor body.
                Apply(src, entityType);
            }
            public CExportCachePropertyDetailUserControlBase(object renderOptions)
                :this()
            {
                // Each property is read only if the options type declares it. Otherwise the
                // defaults of "" and null remain.
                if (renderOptions != null)
                {
                    Type type = renderOptions.GetType();
                    System.Reflection.PropertyInfo propertyInfo = null;
                    propertyInfo = type.GetProperty("UserControlInstance");
                    if(propertyInfo != null)
                    {
                        UserControlInstance = propertyInfo.GetValue(renderOptions) as string;
                    }
                    propertyInfo = type.GetProperty("_renderList");
                    if(propertyInfo != null)
                    {
                        RenderList = propertyInfo.GetValue(renderOptions);
                    }
                }
            }
            public virtual void Apply(CExportCachePropertyDetailUserControlBase src, Type entityType)
            {
                // A null source leaves the current values in place.
                if (src != null)
                {
                    this.UserControlInstance = src.UserControlInstance;
                    this.RenderList = src.RenderList;
                }
            }
        }

        /// <summary>
        /// Exports media by asking a file-path delegate taken from the render list.
        /// </summary>
        protected class CExportCachePropertyDetailMediaUserControl : CExportCachePropertyDetailUserControlBase
        {
            private Func<object, string> m_onGetFilePath;
            public int? MaxImageWidth { get; private set; }



            public CExportCachePropertyDetailMediaUserControl()
            {
                m_onGetFilePath = null;
                MaxImageWidth = null;
            }

            public CExportCachePropertyDetailMediaUserControl(CExportCachePropertyDetailUserControlBase src, Type entityType)
                : base(src, entityType)
            {

            }
            /// <summary>
            /// After copying the base values, reads the OnGetFilePath delegate and MaxImageWidth
            /// from RenderList. A delegate with another signature comes back null from the as cast.
            /// </summary>
            public override void Apply(CExportCachePropertyDetailUserControlBase src, Type entityType)
            {
                base.Apply(src, entityType);
                if (RenderList != null)
                {
                    Type type = RenderList.GetType();
                    m_onGetFilePath = GetPropertyValue(type, RenderList, "OnGetFilePath") as Func<object, string>;
                    MaxImageWidth = CLibraryUtils.ForceIntN(GetPropertyValue(type, RenderList, "MaxImageWidth"));
                }
            }

            /// <summary>
            /// The delegate receives the whole data item, not the stored value. Without a delegate
            /// the base GetValue returns null.
            /// </summary>
            public override object GetValue(object dataItem, object value)
            {
                object retVal = null;
                if (m_onGetFilePath != null)
                {
                    retVal = m_onGetFilePath(dataItem);
                }
                else
                {
                    retVal = base.GetValue(dataItem, value);
                }
                return retVal;
            }
        }

        protected partial class CExportCachePropertyDetailListBoxControl : CExportCachePropertyDetailUserControlBase
        {
            /// <summary>
            /// Label used for the unspecified option until the options give another one.
            /// </summary>
            private const string DEFAULT_LABEL_UNSPECIFIED_OPTION = "Other / Unclassified";
            private System.Reflection.PropertyInfo m_propertyBridgeID;
            private System.Reflection.PropertyInfo m_propertyBridgeIDName;
            private List<CListboxDetailFieldProperty> m_detailFieldList;
            private List<System.Reflection.PropertyInfo> m_unspecifiedPropertySegments;
            public string PropertyBridgeID { get; private set; }
            public string PropertyBridgeIDName { get; private set; }
            public List<CListboxDetailFieldProperty> DetailFieldList
            {
                get
                {
                    if (m_detailFieldList == null)
                    {
                        m_detailFieldList = new List<CListboxDetailFieldProperty>();
                    }
                    return m_detailFieldList;
                }
                private set
                {
                    m_detailFieldList = value;
                }
            }
            public string DefaultNoRecordsMessage { get; private set; }
            public bool RenderUnspecifiedOption_IsEnabled { get; private set; }
            public string RenderUnspecifiedOption_PropertyValue { get; private set; }
            public string RenderUnspecifiedOption_Label { get; private set; }
            /// <summary>
            /// This IsValid is declared in this class and hides the base IsValid, so code holding a
            /// CExportCachePropertyDetailBase reference reads the base value instead. It is true
            /// only when both bridge ID names are set.
            /// </summary>
            public bool IsValid
            {
                get
                {
                    return (PropertyBridgeID != null && PropertyBridgeIDName != null);
                }
            }
            public bool HasUnsupportedOption
            {
                get
                {
                    // True only when the unspecified option is enabled and a non-empty property
                    // path is given for it.
                    return (RenderUnspecifiedOption_IsEnabled && CLibraryUtils.ForceString(RenderUnspecifiedOption_PropertyValue) != "");
                }
            }
            /// <summary>
            /// Reads a boolean flag from the item at RenderUnspecifiedOption_PropertyValue. A null
            /// item, or a value that cannot be converted, gives false.
            /// </summary>
            public bool IsUnspecifiedValue(object item)
            {
                bool retVal = false;
                if (item != null)
                {
                    if(m_unspecifiedPropertySegments == null)
                    {
                        // Segments are built from the first item's type and reused for every later
                        // item.
                        m_unspecifiedPropertySegments = CUtils.GetPropertyPathSegments(item.GetType(), RenderUnspecifiedOption_PropertyValue);
                    }
                    retVal = CLibraryUtils.ForceBool(CUtils.GetPropertyPathSegmentsValue(m_unspecifiedPropertySegments, item), retVal);
                }
                return retVal;
            }
            public bool HasDetailFields
            {
                get
                {
                    return DetailFieldList.Any();
                }
            }

            /// <summary>
            /// Starts with no bridge names, so IsValid is false, and with the unspecified option
            /// disabled.
            /// </summary>
            public CExportCachePropertyDetailListBoxControl()
            {
                PropertyBridgeID = null;
                PropertyBridgeIDName = null;
                DefaultNoRecordsMessage = "";
                RenderUnspecifiedOption_IsEnabled = false;
                RenderUnspecifiedOption_PropertyValue = null;
                RenderUnspecifiedOption_Label = DEFAULT_LABEL_UNSPECIFIED_OPTION;
            }

            public CExportCachePropertyDetailListBoxControl(CExportCachePropertyDetailUserControlBase src, Type entityType)
                :base(src, entityType)
            {
            }
        }

        /// <summary>
        /// One detail column of a list box export. It reads IsOptional, Heading and PropertyPath
        /// from an options object by reflection, and formats an item's value with the heading in
        /// front.
        /// </summary>
        protected class CListboxDetailFieldProperty
        {
            private Dictionary<string, List<System.Reflection.PropertyInfo>> m_lookupTypePropertyPathSegments;
            public bool IsOptional { get; private set; }
            public string Heading { get; private set; }
            public string PropertyPath { get; private set; }

            public CListboxDetailFieldProperty(object options)
            {
                // defaults
                this.IsOptional = false;
                this.Heading = "";
                this.PropertyPath = null;
                if (options != null)
                {
                    Type type_options = options.GetType();
                    // parse the user provided options
                    string[] arrPropKeys = new string[]{
                        "IsOptional", "Heading", "PropertyPath"
                    };
                    // Only these three option names are read. Each one is applied only when the
                    // options type declares it, so partial options keep the defaults.
                    foreach(string propKey in arrPropKeys)
                    {
                        System.Reflection.PropertyInfo propertyInfo = type_options.GetProperty(propKey);
                        if(propertyInfo != null)
                        {
                            object value = propertyInfo.GetValue(options);
                            switch (propKey)
                            {
                                case "IsOptional":
                                    IsOptional = CLibraryUtils.ForceBool(value, IsOptional);
                                    break;
                                case "Heading":
                                    Heading = CLibraryUtils.ForceString(value, Heading);
                                    break;
                                case "PropertyPath":
                                    // The value is cast directly, so a PropertyPath option of any
                                    // type other than string throws.
                                    this.PropertyPath = (string)value;
                                    break;
                            }
                        }
                    }
                }
                // Segment cache keyed by item type name. It is filled lazily by GetValue.
                m_lookupTypePropertyPathSegments = new Dictionary<string, List<System.Reflection.PropertyInfo>>();
            }
            /// <summary>
            /// Returns the item's text at PropertyPath, and reports through valid whether the value
            /// should be shown.
            /// </summary>
            public string GetValue(object item, ref bool valid)
            {
                string strPropVal = "";
                valid = true;
                if (item != null)
                {
                    Type type = item.GetType();
                    // The key is the type's simple Name, so types with the same name from
                    // different namespaces share one cache entry.
                    string strLkupKey_type = string.Format("{0}", type.Name);
                    List<System.Reflection.PropertyInfo> segments = null;
                    if(m_lookupTypePropertyPathSegments.ContainsKey(strLkupKey_type))
                    {
                        segments = m_lookupTypePropertyPathSegments[strLkupKey_type];
                    }
                    else
                    {
                        // Only the write is locked. The ContainsKey check and the read above
                        // happen outside the lock.
                        lock (m_lookupTypePropertyPathSegments)
                        {
                            segments = CUtils.GetPropertyPathSegments(type, PropertyPath);
                            m_lookupTypePropertyPathSegments[strLkupKey_type] = segments;
                        }
                    }
                    strPropVal = CUtils.GetPropertyPathSegmentsValue(segments, item) as string;
                    strPropVal = CLibraryUtils.ForceString(strPropVal);
                    // An optional field whose value is blank is marked invalid and returned as "".
                    if (IsOptional && strPropVal == "")
                    {
                        valid = false;
                    }
                    if (valid && Heading != "")
                    {
                        // For example, Heading "Role:" and value "Chair" give "Role: Chair".
                        strPropVal = string.Format("{0} {1}", Heading, strPropVal);
                    }
                }
                else
                {
                    // A null item is always invalid and yields an empty string.
                    valid = false;
                }

                return strPropVal;
            }
        }

        #endregion

        #region Application and Page exportYYY Methods

        /// <summary>
        /// Returns a profile image path when val is a CEKeyOpinionLeader, and null for anything
        /// else. Its object-to-string shape matches the Func&lt;object, string&gt; that
        /// CExportCachePropertyDetailMediaUserControl reads as OnGetFilePath.
        /// </summary>
        private static string yf(object val)
        {
            string imgPath = null;
            Base.Business.Entities.CEKeyOpinionLeader input = val as Base.Business.Entities.CEKeyOpinionLeader;
            if (input != null)
            {
                // Builds the path from the entity's KeyOpinionLeaderID at the
                // KOL_MANAGER_EXPORT_PROFILE_IMAGE_SIZE size. It passes canCacheTempFile as true
                // and cleanupTempFolder as false.
                imgPath = KeyOpinionLeaderProfileImagePath(
                    input.KeyOpinionLeaderID
                    , true
                    , false
                    , false
                    , KOL_MANAGER_EXPORT_PROFILE_IMAGE_SIZE
                    , canCacheTempFile: true
                    , cleanupTempFolder: false
                    );
            }
            return imgPath;
        }

        #endregion
        #endregion

    }
}
