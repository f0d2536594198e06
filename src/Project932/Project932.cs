/*
 * Reads an XML import definition that maps spreadsheet column headings to properties of entity
 * types, and holds the data shapes used around a spreadsheet import: wizard render options,
 * validation results, import results and per-run row counters. Load fills
 * CDataImportDefinition932.Lookup with one CDataDefinitionDetail932 per entity type, each holding
 * column mappings and foreign-key groups built by parseMappingItem. PopulateRenderOption then
 * reads the first rows of the import file's active worksheet and turns Lookup into wizard column
 * mappings, preselecting a column whose first-row text equals a mapping's heading.
 * CImporterSummary932 keeps counters and the sets of invalid and already-seen rows, which Reset
 * clears between runs.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using SpreadsheetGear;

using Welravia.Library.Utils;
using Project932.Business.Entities;
using Project1010.Business.Entities;
using Project1047.Business.Entities;

namespace Project932
{
#region CDataImportDefinition
/// <summary>
/// Named list of mappings, used both for an entity's own columns and for the columns nested under
/// each foreign key.
/// </summary>
[Serializable]
public class CDataDefinitionMapping932s : List<CDataDefinitionMapping932>
{
}

[Serializable]
public class CDataForeignKey932s : List<CDataForeignKey932>
{
}

[Serializable]
public class CDataForeignKey932
{
    public String Name { get; set; }
    public int Value { get; set; }
    public CDataDefinitionMapping932s Mappings { get; set; }
    
    public CDataForeignKey932()
    {
        Name = "";
        Value = 0;
        Mappings = new CDataDefinitionMapping932s();
    }
}

[Serializable]
public class CDataDefinitionDetail932
{
    public CDataDefinitionMapping932s Mappings { get; set; }
    public CDataForeignKey932s ForeignKeyList { get; set; }
    public CDataDefinitionMapping932s ProcessItemMetadataMappings { get; set; }
    public Boolean IsMetadataRowUpdateType { get; set; }
    public CDataDefinitionDetail932()
    {
        Mappings = new CDataDefinitionMapping932s();
        ForeignKeyList = new CDataForeignKey932s();
        ProcessItemMetadataMappings = new CDataDefinitionMapping932s();
        IsMetadataRowUpdateType = false;
    }
}

[Serializable]
public class CDataDefinitionMapping932
{
    public String CellHeadingText { get; set; }
    public String PropertyName { get; set; }
    public bool IsLookup { get; set; }
    public bool IsPrimaryIdentifier { get; set; }
    public bool IsSecondaryIdentifier { get; set; }
    public bool IsProcessItemMetadata { get; set; }
    
    public PropertyInfo Property { get; set; }
    public int PropertyColumnEnumValue { get; set; }
    public int PropertyColumnExtEnumValue { get; set; }
    public int MaxLength { get; set; }
    public Boolean IsRequired { get; set; }
    
    /// <summary>
    /// Cache for GetPropertyType, filled on its first call.
    /// </summary>
    private Type m_propType;
    public Boolean IsNullable { get; set; }
    public Boolean IsValidateLatest { get; set; }
    public String ImportOptionPropertyName { get; set; }
    public Boolean IsRestrictNumericRange { get; set; }
    public Boolean IsEntityDistinctProp { get; set; }
    public Double? RangeMinValue { get; set; }
    public Double? RangeMaxValue { get; set; }

    public int ColumnIndex { get; set; }
    public Object InputValue { get; set; }
    public Dictionary<String, Object> MappingRestriction { get; set; }


    public CDataDefinitionMapping932()
    {
        CellHeadingText = "";
        PropertyName = "";
        Property = null;
        IsLookup = false;
        IsPrimaryIdentifier = false;
        IsSecondaryIdentifier = false;
        IsProcessItemMetadata = false;
        ColumnIndex = -1;
        PropertyColumnEnumValue = -1;
        PropertyColumnExtEnumValue = -1;
        MaxLength = 0;
        IsRequired = false;
        m_propType = null;
        IsNullable = false;
        IsValidateLatest = false;
        ImportOptionPropertyName = null;
        IsRestrictNumericRange = false;
        IsEntityDistinctProp = false;
        RangeMinValue = null;
        RangeMaxValue = null;
        MappingRestriction = new Dictionary<String, Object>();
        InputValue = null;
    }

    /// <summary>
    /// Returns the type of Property and caches it. Property must already be set (parseMappingItem
    /// sets it from type.GetProperty, which gives null for an unknown name), otherwise the first
    /// call throws; later changes to Property do not change the cached type.
    /// </summary>
    public Type GetPropertyType()
    {
        if (m_propType == null)
        {
            m_propType = Property.PropertyType;
        }
        return m_propType;
    }

    /// <summary>
    /// A mapping that names an import-option property is not offered as a spreadsheet column;
    /// getColumnMappings skips it.
    /// </summary>
    public virtual Boolean HasColumnMappingSupport()
    {
        return ImportOptionPropertyName == null;
    }
}

/// <summary>
/// Holds the parsed definition. Load must run before PopulateRenderOption, since the render option
/// is built entirely from Lookup.
/// </summary>
public class CDataImportDefinition932
{
    private Assembly m_assemblyContext;
    /// <summary>
    /// Lazily set to the assembly that declares enColDataImportType932. Every type name in the
    /// definition file, including enum types for foreign keys and restrictions, is resolved only
    /// against this assembly, so a type declared elsewhere resolves to null.
    /// </summary>
    public Assembly AssemblyContext
    {
        get
        {
            if (m_assemblyContext == null)
            {
                m_assemblyContext = typeof(enColDataImportType932).Assembly;
            }
            return m_assemblyContext;
        }
    }

    /// <summary>
    /// Keyed by the entity type resolved from each enum element's type node; a second element with
    /// the same type replaces the first.
    /// </summary>
    public Dictionary<Type, CDataDefinitionDetail932> Lookup { get; set; }
    /// <summary>
    /// Zero-based worksheet row holding the headings; init and Load keep OffsetDataRowIndex one row
    /// below it.
    /// </summary>
    public int OffsetHeadingRowIndex { get; set; }
    public int OffsetDataRowIndex { get; set; }
    public String WorksheetName { get; set; }

    public CDataImportDefinition932()
    {
        init();
    }

    /// <summary>
    /// Resets all parsed state; Load calls it first so a second Load does not merge with the
    /// previous one.
    /// </summary>
    private void init()
    {
        Lookup = new Dictionary<Type, CDataDefinitionDetail932>();
        OffsetHeadingRowIndex = 0;
        OffsetDataRowIndex = 1; // compute: assume 1 row below
        WorksheetName = null;
    }

    /// <summary>
    /// Expected shape: a config root with enum children, each having a type node, optional
    /// worksheet and offsetheader nodes, and a mappings node holding item and foreignkey children.
    /// Children of config with other names are ignored. A missing type node or a type name the
    /// assembly cannot resolve stops the loop and throws after it, while entries parsed before that
    /// point stay in Lookup. Other parse errors, such as an unknown foreign-key enum member,
    /// propagate as their own exceptions.
    /// </summary>
    public void Load(String filepath)
    {
        init();
        XmlDocument dom = new XmlDocument();
        dom.LoadXml(File.ReadAllText(filepath));
        XmlNode root = dom.SelectSingleNode("/config");
        Boolean success = true;

        if (root != null)
        {
            foreach (XmlNode child in root.ChildNodes)
            {
                if (child.Name.Equals("enum"))
                {
                    XmlNode typeNode = child.SelectSingleNode("type");
                    XmlNode worksheetNode = child.SelectSingleNode("worksheet");
                    XmlNode offsetHeaderNode = child.SelectSingleNode("offsetheader");
                    CDataForeignKey932s fkl = new CDataForeignKey932s();

                    if (typeNode != null)
                    {
                        // Assembly.GetType returns null for a name it cannot find, which the else
                        // branch below turns into the malformed-file error.
                        Type type = AssemblyContext.GetType(CLibraryUtils.ForceString(typeNode.InnerText).Trim());
                        if (type != null)
                        {
                            CDataDefinitionMapping932s mappings = new CDataDefinitionMapping932s();
                            Type colEnum = null;
                            Type colExtEnum = null;
                            // Derives the column enum name from the configured type name: the
                            // namespace is everything before the last period, and a leading CE is
                            // dropped from the class name, so Ns.CEHospital looks up
                            // Ns.enColHospital. A type name with no period makes Substring throw,
                            // which is swallowed and leaves colEnum null.
                            try
                            {
                                String className = type.Name;
                                String classNamespace = typeNode.InnerText.Trim().Substring(0, typeNode.InnerText.Trim().LastIndexOf("."));
                                if (className.StartsWith("CE"))
                                {
                                    className = className.Substring(2);
                                }
                                colEnum = AssemblyContext.GetType(String.Format("{0}.enCol{1}", classNamespace, className));
                            }
                            catch (Exception)
                            {
                                // Fail silently
                            }
                            // Same derivation with an Ext suffix, for example Ns.enColHospitalExt,
                            // which parseMappingItem tries when a property is not in the main
                            // column enum.
                            try
                            {
                                String className = type.Name;
                                String classNamespace = typeNode.InnerText.Trim().Substring(0, typeNode.InnerText.Trim().LastIndexOf("."));
                                if (className.StartsWith("CE"))
                                {
                                    className = className.Substring(2);
                                }
                                colExtEnum = AssemblyContext.GetType(String.Format("{0}.enCol{1}Ext", classNamespace, className));
                            }
                            catch (Exception)
                            {
                                // Fail silently
                            }

                            XmlNode mappingNode = child.SelectSingleNode("mappings");
                            if (mappingNode != null)
                            {
                                foreach (XmlNode mappingChildNode in mappingNode.ChildNodes)
                                {
                                    // Each item under foreignkey needs a data-enum-foreign-key
                                    // attribute naming an enum member as EnumType.Member; items
                                    // without it are skipped, and the item's own mappings child
                                    // supplies the key's columns.
                                    if (mappingChildNode.Name.Equals("foreignkey"))
                                    {
                                        foreach (XmlNode fkNode in mappingChildNode.ChildNodes)
                                        {
                                            if (fkNode.Name.Equals("item", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                XmlAttribute enumFkVal = fkNode.Attributes["data-enum-foreign-key"];
                                                if (enumFkVal != null)
                                                {
                                                    String strVal = CLibraryUtils.ForceString(enumFkVal.Value);
                                                    CDataForeignKey932 fkObj = new CDataForeignKey932();
                                                    int period = strVal.LastIndexOf(".");
                                                    // With no period, Substring(0, -1) throws; an
                                                    // unresolved type or an unknown member makes
                                                    // Enum.Parse throw. None of these are caught, so
                                                    // they leave Load directly.
                                                    Type fkType = AssemblyContext.GetType(strVal.Substring(0, period));
                                                    fkObj.Name = strVal.Substring(period + 1);
                                                    fkObj.Value = (int)Enum.Parse(fkType, fkObj.Name);
                                                    XmlNode fkMapNode = fkNode.SelectSingleNode("mappings");
                                                    if (fkMapNode != null)
                                                    {
                                                        foreach (XmlNode fkItemNode in fkMapNode.ChildNodes)
                                                        {
                                                            if (fkItemNode.Name.Equals("item", StringComparison.InvariantCultureIgnoreCase))
                                                            {
                                                                // Foreign-key columns are resolved against the
                                                                // owning entity type and its column enums, not
                                                                // against the key's enum.
                                                                fkObj.Mappings.Add(parseMappingItem(fkItemNode, type, colEnum, colExtEnum, AssemblyContext));
                                                            }
                                                        }
                                                    }
                                                    fkl.Add(fkObj);
                                                }
                                            }
                                        }
                                    }
                                    else if (mappingChildNode.Name.Equals("item"))
                                    {
                                        CDataDefinitionMapping932 m = parseMappingItem(mappingChildNode, type, colEnum, colExtEnum, AssemblyContext);
                                        mappings.Add(m);
                                    }
                                }
                            }

                            // Worksheet name and header offset are single fields of the
                            // definition, not per type, so with several enum elements the values
                            // from the last one processed remain.
                            if (worksheetNode != null)
                            {
                                WorksheetName = CLibraryUtils.ForceString(worksheetNode.InnerText).Trim();
                            }
                            else
                            {
                                WorksheetName = null;
                            }

                            if (offsetHeaderNode != null) {
                                // Non-numeric text falls back to 0 through ForceInt's default.
                                // Example: offsetheader 2 gives OffsetHeadingRowIndex 2 and
                                // OffsetDataRowIndex 3.
                                OffsetHeadingRowIndex = CLibraryUtils.ForceInt(CLibraryUtils.ForceString(offsetHeaderNode.InnerText).Trim(), 0);                                
                            }
                            else
                            {
                                OffsetHeadingRowIndex = 0;
                            }
                            OffsetDataRowIndex = OffsetHeadingRowIndex + 1; // compute: assume 1 row below

                            CDataDefinitionMapping932s metadataMappings = new CDataDefinitionMapping932s();
                            if (mappings != null)
                            {
                                metadataMappings.AddRange(mappings.Where(o => o.IsProcessItemMetadata));
                            }

                            // Assigning by key means a repeated type replaces its earlier detail
                            // instead of throwing.
                            Lookup[type] = new CDataDefinitionDetail932() { 
                                Mappings = mappings,
                                ForeignKeyList = fkl,
                                ProcessItemMetadataMappings = metadataMappings,
                                IsMetadataRowUpdateType = getBooleanAttribute(typeNode, "metadata-is-row-update-type", false)
                            };
                        }
                        else
                        {
                            success = false;
                            break;
                        }
                    }
                    else
                    {
                        success = false;
                        break;
                    }
                }
            }
        }

        // Reached only after a missing or unresolvable type node breaks the loop; a file without a
        // config root leaves Lookup empty and raises no error.
        if (!success)
        {
            throw new Exception("Malformed data definition file.");
        }
    }

    /// <summary>
    /// Builds the wizard model for importFilePath: one column detail per used column of the active
    /// worksheet with its first three cell texts, one wizard mapping per column-capable definition
    /// mapping, and a preselected column wherever a first-row cell matches a mapping heading.
    /// </summary>
    public void PopulateRenderOption(CImportWizardRenderOption932 option, String importFilePath)
    {
        if (option == null)
        {
            option = new CImportWizardRenderOption932();
        }

        // Any columns and mappings already on the option are discarded.
        option.NumColumns = 0;
        option.Columns = new List<CImportWizardColumnDetail932>();
        option.Mappings = new List<CImportWizardColumnMapping932>();

        CExcel excel = new CExcel(importFilePath);
        option.NumColumns = excel.ActiveWorksheet.UsedRange.ColumnCount;

        for (int i = 0; i < option.NumColumns; i++)
        {
            // Address of a single cell, such as $C$1; trimming the outer $ gives C$1, and
            // splitting on $ leaves the letter C as parts[0].
            String letterAddress = CLibraryUtils.ForceString(excel.ActiveWorksheet.Cells[0, i, 0, i].Address).Trim(new Char[] { '$' });
            String[] parts = letterAddress.Split(new String[] { "$" }, StringSplitOptions.None);
            CImportWizardColumnDetail932 colDetail = new CImportWizardColumnDetail932() { Index = i, Letter = parts[0] };
            // Captures rows 0 to 2 of the column; SetRangeValues stores three entries for a
            // non-null range, so Values[0] is there for the preselection below.
            colDetail.SetRangeValues(excel.ActiveWorksheet.Cells[0, i, 2, i]);
            option.Columns.Add(colDetail);
        }

        // For each type, the entity's own mappings are added first, then each foreign key's
        // mappings flagged IsForeignKey.
        foreach(Type mapType in Lookup.Keys)
        {
            String entityTypeName = mapType.FullName;

            CDataDefinitionDetail932 detail = Lookup[mapType];

            option.Mappings.AddRange(getColumnMappings(entityTypeName, detail.Mappings, false));
            
            if (detail.ForeignKeyList != null)
            {
                foreach (CDataForeignKey932 fko in detail.ForeignKeyList)
                {
                    option.Mappings.AddRange(getColumnMappings(entityTypeName, fko.Mappings, true));
                }
            }
        }

        // Preselect mappings (optional)
        Dictionary<String, int> lookupMaster = new Dictionary<String,int>();
        // Maps lowercased, trimmed first-row text to its column index; blank cells are skipped,
        // and if two columns share a heading the later column wins. Example: a cell reading
        // Hospital Name with a trailing space becomes the key hospital name.
        foreach(CImportWizardColumnDetail932 detail in option.Columns)
        {
            String strVal = CLibraryUtils.ForceString(detail.Values[0]).Trim().ToLower();
            if (strVal != "")
            {
                lookupMaster[strVal] = detail.Index;
            }
        }
        // A mapping whose CellHeadingText matches a key case-insensitively gets that column;
        // unmatched mappings keep MappedIndex -1, and several mappings with the same heading all
        // receive the same column.
        foreach (CImportWizardColumnMapping932 mapping in option.Mappings)
        {
            String value = CLibraryUtils.ForceString(mapping.DisplayName).Trim().ToLower();
            if (lookupMaster.ContainsKey(value))
            {
                mapping.MappedIndex = lookupMaster[value];
            }
        }
    }

    #region Internal Methods
    /// <summary>
    /// Converts definition mappings into wizard mappings for one entity type name, skipping those
    /// with an import-option property; null or empty input gives an empty list.
    /// </summary>
    private List<CImportWizardColumnMapping932> getColumnMappings(String typeName, CDataDefinitionMapping932s definitionMappings, Boolean isForeignKeyList)
    {
        List<CImportWizardColumnMapping932> mappings = new List<CImportWizardColumnMapping932>();

        if (definitionMappings != null && definitionMappings.Any())
        {
            foreach (CDataDefinitionMapping932 dm in definitionMappings)
            {
                if (dm.HasColumnMappingSupport())
                {
                    CImportWizardColumnMapping932 mapping = new CImportWizardColumnMapping932()
                    {
                        EntityTypeName = typeName,
                        Name = dm.PropertyName,
                        DisplayName = dm.CellHeadingText,
                        IsForeignKey = isForeignKeyList
                    };
                    mappings.Add(mapping);
                }
            }
        }

        return mappings;
    }

    /// <summary>
    /// Builds one mapping from an item element. The heading and property child elements are read
    /// without a null check, so both must be present. The property is looked up by exact name on
    /// the entity type, and the column enum value is found by parsing that same name.
    /// </summary>
    private static CDataDefinitionMapping932 parseMappingItem(XmlNode mappingChildNode, Type type, Type colEnum, Type colExtEnum, Assembly ctx)
    {
        CDataDefinitionMapping932 mapping = new CDataDefinitionMapping932();
        mapping.CellHeadingText = CLibraryUtils.ForceString(mappingChildNode.SelectSingleNode("heading").InnerText).Trim();
        mapping.PropertyName = CLibraryUtils.ForceString(mappingChildNode.SelectSingleNode("property").InnerText).Trim();
        mapping.Property = type.GetProperty(mapping.PropertyName);
        if (colEnum != null)
        {
            try
            {
                // If the name is not in the main enum, the Ext enum is tried, and a failure there
                // is not caught and leaves Load. When colEnum is null the Ext enum is never
                // consulted and both values stay -1.
                mapping.PropertyColumnEnumValue = (int)Enum.Parse(colEnum, mapping.PropertyName);
            }
            catch (Exception)
            {
                if (colExtEnum != null)
                {
                    mapping.PropertyColumnExtEnumValue = (int)Enum.Parse(colExtEnum, mapping.PropertyName);
                }
            }
        }
        mapping.IsLookup = getBooleanAttribute(mappingChildNode, "is-lookup", false);
        mapping.IsPrimaryIdentifier = getBooleanAttribute(mappingChildNode, "is-primary-id", false);
        mapping.IsSecondaryIdentifier = getBooleanAttribute(mappingChildNode, "is-secondary-id", false);
        mapping.IsProcessItemMetadata = getBooleanAttribute(mappingChildNode, "is-process-item-metadata", false);
        mapping.IsRequired = getBooleanAttribute(mappingChildNode, "is-required", false);
        mapping.IsNullable = getBooleanAttribute(mappingChildNode, "is-nullable", false);
        mapping.IsValidateLatest = getBooleanAttribute(mappingChildNode, "is-validate-latest", false);
        // Null when the attribute is absent, which is what makes HasColumnMappingSupport true.
        mapping.ImportOptionPropertyName = getAttribute<String>(mappingChildNode, "import-option-prop", null);
        mapping.IsRestrictNumericRange = getBooleanAttribute(mappingChildNode, "is-validate-range", false);
        mapping.IsEntityDistinctProp = getBooleanAttribute(mappingChildNode, "metadata-is-row-distinct-prop", false);
        
        XmlNode maxLen = mappingChildNode.SelectSingleNode("maxlength");
        if (maxLen != null)
        {
            // Non-numeric text gives 0, the same as a missing maxlength element.
            mapping.MaxLength = CLibraryUtils.ForceInt(maxLen.InnerText, 0);
        }
        else
        { 
            mapping.MaxLength = 0;
        }

        // Bounds are read only when is-validate-range is 1, and each missing bound stays null.
        // Double.Parse uses the current culture and throws on text it cannot read.
        if (!mapping.IsRestrictNumericRange)
        {
            mapping.RangeMinValue = null;
            mapping.RangeMaxValue = null;
        }
        else
        {
            mapping.RangeMinValue = getNumericAttribute(mappingChildNode, "min-range-filter", null);
            mapping.RangeMaxValue = getNumericAttribute(mappingChildNode, "max-range-filter", null);
        }
        
        // A missing mapping_restriction element yields an empty dictionary, never null.
        mapping.MappingRestriction = parseMappingRestrictionItem(mappingChildNode.SelectSingleNode("mapping_restriction"), ctx);

        return mapping;
    }

    /// <summary>
    /// Reads item elements with key and value attributes into a dictionary. Keys are lowercased, so
    /// Key and key collide and Dictionary.Add throws on the duplicate; a missing key or value
    /// attribute throws as well. With is-enum-value 1 the value is stored as the enum member's int,
    /// otherwise as the raw string.
    /// </summary>
    private static Dictionary<string, Object> parseMappingRestrictionItem(XmlNode mapRestrictionNode, Assembly ctx)
    {
        Dictionary<String, Object> lookup = new Dictionary<string, object>();
        if (mapRestrictionNode != null)
        {
            XmlNodeList items = mapRestrictionNode.SelectNodes("item");
            foreach (XmlNode node in items)
            {
                Boolean isEnumVal = getBooleanAttribute(node, "is-enum-value", false);
                String key = node.Attributes["key"].Value.ToLower();
                String value = node.Attributes["value"].Value;

                Object convVal = value;
                if (isEnumVal)
                {
                    convVal = getEnumValueFromStr(value, ctx);
                }
                lookup.Add(key, convVal);
            }
        }
        return lookup;
    }

    /// <summary>
    /// Splits a qualified enum member at the last period and parses the tail in the type named by
    /// the head, so Ns.enState.Active parses Active in Ns.enState. A string without a period, an
    /// unresolved type or an unknown member throws.
    /// </summary>
    private static int getEnumValueFromStr(String str, Assembly ctx)
    {
        String strVal = CLibraryUtils.ForceString(str);
        int period = strVal.LastIndexOf(".");
        Type fkType = ctx.GetType(strVal.Substring(0, period));
        String typeValStr = strVal.Substring(period + 1);
        return (int)Enum.Parse(fkType, typeValStr);
    }

    /// <summary>
    /// Returns defaultVal only when the attribute is absent. A present attribute is true only if
    /// ForceInt reads it as 1; any other value, including text that falls back to -1, is false.
    /// </summary>
    private static Boolean getBooleanAttribute(XmlNode node, String attributeName, Boolean defaultVal)
    {
        Boolean val = defaultVal;
        if (node.Attributes[attributeName] != null)
        {
            val = CLibraryUtils.ForceInt(node.Attributes[attributeName].Value, -1) == 1;
        }
        return val;
    }

    private static Double? getNumericAttribute(XmlNode node, String attributeName, Double? defaultVal)
    {
        Double? val = defaultVal;
        if (node.Attributes[attributeName] != null)
        {
            val = Double.Parse(node.Attributes[attributeName].Value);
        }
        return val;
    }

    /// <summary>
    /// Returns the attribute text cast with as, which is the text itself when T is string; for a T
    /// the string cannot be cast to, the result is null.
    /// </summary>
    private static T getAttribute<T>(XmlNode node, String attributeName, T defaultVal) where T : class
    {
        T val = defaultVal;
        if (node.Attributes[attributeName] != null)
        {
            val = node.Attributes[attributeName].Value as T;
        }
        return val;
    }
    #endregion
}
#endregion

#region DataImport Validation

[Serializable]
public class CDataImportValidationResult932s : List<CDataImportValidationResult932>
{
}

/// <summary>
/// One validation problem at a worksheet cell; a row or column of -1 means not set.
/// </summary>
[Serializable]
public class CDataImportValidationResult932
{
    public int RowIndex { get; set; }
    public int ColumnIndex { get; set; }
    public enCDataImportValidationError932 ErrorType { get; set; }
    public String Error { get; set; }
    public CDataImportValidationResult932()
    {
        RowIndex = -1;
        ColumnIndex = -1;
        Error = "";
        ErrorType = enCDataImportValidationError932.NotAvailable;
    }

    /// <summary>
    /// Duplicate errors get fixed text and ignore Error; every other type returns Error as set,
    /// which starts empty.
    /// </summary>
    public String GetErrorMessage()
    {
        String msg = "";
        switch (ErrorType)
        {
            case enCDataImportValidationError932.Duplicate:
                msg = "Duplicate record.";
                break;
            default:
                msg = Error;
                break;
        }
        return msg;
    }
}
#endregion

#region Import
[Serializable]
[DataContract]
public class CImportResult932
{
    [DataMember]
    public Boolean Success { get; set; }
    [DataMember]
    public String Message { get; set; }
    [DataMember]
    public String Duration { get; set; }
    [DataMember]
    public CEImportDetail932 ImportDetail { get; set; }

    public CImportResult932()
    {
        Success = true;
        Message = "";
        Duration = "NA";
        ImportDetail = new CEImportDetail932();
    }

    /// <summary>
    /// Appends str on a new line, with no leading newline while Message is empty; both values go
    /// through ForceString first.
    /// </summary>
    public void AppendMessage(String str)
    {
        Message = CLibraryUtils.ForceString(Message);
        if (Message != "")
        {
            Message += Environment.NewLine;
        }
        Message += CLibraryUtils.ForceString(str);
    }
}
#endregion

#region Importer Summary
/// <summary>
/// Counters and row bookkeeping for one import or validation pass: SetInvalidRow marks rows,
/// TrySetValidRow counts each row as added, updated or in error, and ValidateDistinctRow rejects
/// repeated key values.
/// </summary>
[Serializable]
[DataContract]
public class CImporterSummary932
{
    [DataMember]
    public Boolean IsImportValidation { get; set; }
    [DataMember]
    public Boolean HasColumnHeadings { get; set; }
    [DataMember]
    public int TotalRowCount { get; set; }
    [DataMember]
    public int AddNewRowCount { get; set; }
    [DataMember]
    public int UpdateRowCount { get; set; }
    [DataMember]
    public int ErrorRowCount { get; set; }
    [DataMember]
    public String ReportFileName { get; set; }
    [DataMember]
    public Dictionary<String, short> LookupInvalidRow { get; set; }
    [DataMember]
    public Boolean IsException { get; set; }

    [DataMember]
    public int ImportCountNewStates { get; set; }
    [DataMember]
    public int ImportCountNewCities { get; set; }
    [DataMember]
    public int ImportCountNewHospitalTypes { get; set; }
    [DataMember]
    public int ImportCountNewHospitals { get; set; }
    [DataMember]
    public int ImportCountUpdateHospitals { get; set; }
    [DataMember]
    public String DurationStr { get; set; }

    /// <summary>
    /// Distinct values already seen by ValidateDistinctRow in this pass; only the keys are used.
    /// </summary>
    private Dictionary<Object, enCETriState> m_handledImportRows;
    public CImporterSummary932()
    {
        IsImportValidation = true;
        HasColumnHeadings = true;
        TotalRowCount = 0;
        AddNewRowCount = 0;
        UpdateRowCount = 0;
        ErrorRowCount = 0;
        ReportFileName = null;
        LookupInvalidRow = new Dictionary<String, short>();
        IsException = false;
        m_handledImportRows = new Dictionary<Object, enCETriState>();
        ImportCountNewStates = 0;
        ImportCountNewCities = 0;
        ImportCountNewHospitalTypes = 0;
        ImportCountNewHospitals = 0;
        ImportCountUpdateHospitals = 0;
        DurationStr = null;
    }

    /// <summary>
    /// Clears counters and seen values but keeps IsImportValidation and HasColumnHeadings. Invalid
    /// rows are cleared only when IsImportValidation is true; otherwise rows flagged earlier keep
    /// counting as errors in the next pass.
    /// </summary>
    public void Reset()
    {
        TotalRowCount = 0;
        AddNewRowCount = 0;
        UpdateRowCount = 0;
        ErrorRowCount = 0;
        ReportFileName = null;
        IsException = false;
        m_handledImportRows = new Dictionary<Object, enCETriState>();
        ImportCountNewStates = 0;
        ImportCountNewCities = 0;
        ImportCountNewHospitalTypes = 0;
        ImportCountNewHospitals = 0;
        ImportCountUpdateHospitals = 0;
        DurationStr = null;
        if (IsImportValidation)
        {
            LookupInvalidRow = new Dictionary<String, short>();
        }
    }

    /// <summary>
    /// Rows are keyed by their number as a string and the short value carries nothing, so marking a
    /// row twice has no extra effect.
    /// </summary>
    public void SetInvalidRow(int row)
    {
        if (LookupInvalidRow == null)
        {
            LookupInvalidRow = new Dictionary<String, short>();
        }
        LookupInvalidRow[String.Concat(row)] = (short)0;
    }

    /// <summary>
    /// With isAddNew set and the row not marked invalid, counts an add for true or an update for
    /// false and returns. Otherwise, including when isAddNew is null, a marked row counts as an
    /// error and an unmarked one counts nothing. Example: row 5 marked invalid with isAddNew true
    /// adds 1 to ErrorRowCount only.
    /// </summary>
    public void TrySetValidRow(int row, Boolean? isAddNew)
    {
        if (isAddNew != null)
        {
            if (LookupInvalidRow == null || !LookupInvalidRow.ContainsKey(String.Concat(row)))
            {
                if (isAddNew == true)
                {
                    AddNewRowCount += 1;
                }
                else
                {
                    UpdateRowCount += 1;
                }
                return;
            }
        }

        if (LookupInvalidRow != null && LookupInvalidRow.ContainsKey(String.Concat(row)))
        {
            ErrorRowCount += 1;
        }
    }

    /// <summary>
    /// Returns null for the first occurrence of val and records it; each later call with the same
    /// val returns a Duplicate result at row and col. Comparison is exact and case-sensitive, and a
    /// null val makes the dictionary throw.
    /// </summary>
    public CDataImportValidationResult932 ValidateDistinctRow(int row, int col, Object item, String val)
    {
        CDataImportValidationResult932 result = null;
        if (m_handledImportRows.ContainsKey(val))
        {
            result = new CDataImportValidationResult932() { RowIndex = row, ColumnIndex = col, ErrorType = enCDataImportValidationError932.Duplicate };
        }
        else
        {
            m_handledImportRows[val] = enCETriState.True;
        }
        return result;
    }
}
#endregion

#region Import Wizard
/// <summary>
/// Wizard model filled by PopulateRenderOption, after which NumColumns equals the number of entries
/// in Columns.
/// </summary>
[Serializable]
[DataContract]
public class CImportWizardRenderOption932
{
    [DataMember]
    public String Title { get; set; }
    [DataMember]
    public String Description { get; set; }
    [DataMember]
    public List<CImportWizardInput932> Inputs { get; set; }
    [DataMember]
    public int NumColumns { get; set; }
    [DataMember]
    public List<CImportWizardColumnMapping932> Mappings { get; set; }
    [DataMember]
    public List<CImportWizardColumnDetail932> Columns { get; set; }
    
    public CImportWizardRenderOption932()
    {
        Title = "";
        Description = "Please map the appropriate data to each data point below by selecting the column that corresponds with each data point.";
        Inputs = new List<CImportWizardInput932>();
        NumColumns = 0;
        Mappings = new List<CImportWizardColumnMapping932>();
        Columns = new List<CImportWizardColumnDetail932>();
    }
}

[Serializable]
[DataContract]
public class CImportWizardInput932
{
    [DataMember]
    public String Name { get; set; }
    [DataMember]
    public String Heading { get; set; }
    [DataMember]
    public String Instruction { get; set; }
    [DataMember]
    public Object Value { get; set; }

    public CImportWizardInput932()
    {
        Name = "";
        Heading = "";
        Instruction = "";
        Value = null;
    }
}

/// <summary>
/// MappedIndex is the chosen worksheet column index, -1 while none is chosen.
/// </summary>
[Serializable]
[DataContract]
public class CImportWizardColumnMapping932
{
    [DataMember]
    public String EntityTypeName { get; set; }
    [DataMember]
    public String DisplayName { get; set; }
    [DataMember]
    public String Name { get; set; }
    [DataMember]
    public int MappedIndex { get; set; }
    [DataMember]
    public Boolean IsForeignKey { get; set; }
    
    public CImportWizardColumnMapping932()
    {
        EntityTypeName = null;
        DisplayName = "";
        Name = "";
        MappedIndex = -1;
        IsForeignKey = false;
    }
}

[Serializable]
[DataContract]
public class CImportWizardColumnDetail932
{
    [DataMember]
    public int Index { get; set; }
    [DataMember]
    public String Letter { get; set; }
    [DataMember]
    public List<String> Values { get; private set; }

    public CImportWizardColumnDetail932()
    {
        Letter = "";
        Index = -1;
        Values = new List<String>();
    }

    /// <summary>
    /// Stores exactly three cell texts, for rows 0 to 2, whenever range is not null; entries past
    /// the range's rows, or all entries when the range is not a single column, are null. A null
    /// range leaves Values empty.
    /// </summary>
    public void SetRangeValues(IRange range)
    {
        Values = new List<String>();
        if (range != null)
        {
            Boolean hasData = (range.RowCount > 0 && range.ColumnCount == 1);
            for (int i = 0; i < 3; i++)
            {
                String value = null;
                if (hasData && i < range.RowCount)
                {
                    value = range[i, 0].Text;
                }
                Values.Add(value);
            }
        }
    }
}
#endregion


#region SPC Analysis
[Serializable]
public class CAnalysisHospitalComp932
{
    public Object Hospital { get; set; }
    public Object National { get; set; }

    public CAnalysisHospitalComp932()
    {
        Hospital = null;
        National = null;
    }
}
#endregion

#region CReport
/// <summary>
/// AddItem appends and returns the new field so callers can adjust it; the two-argument form marks
/// it as having data.
/// </summary>
[Serializable]
public class CReportSummaryField932s : List<CReportSummaryField932>
{
    public CReportSummaryField932s()
    {

    }
    public CReportSummaryField932 AddItem(String header, String text)
    {
        return this.AddItem(header, text, true);
    }

    public CReportSummaryField932 AddItem(String mHeader, String mText, Boolean mHasData)
    {
        CReportSummaryField932 item = new CReportSummaryField932() { Header = mHeader, Text = mText, HasData = mHasData };
        this.Add(item);
        return item;
    }
}

[Serializable]
[DataContract]
public class CReportSummaryField932
{
    [DataMember]
    public Boolean HasData { get; set; }
    [DataMember]
    public String Header { get; set; }
    [DataMember]
    public String Text { get; set; }

    public CReportSummaryField932()
    {
        HasData = true;
        Header = "";
        Text = "";
    }
}
#endregion
}
