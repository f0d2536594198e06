/*
 * Reads hospital rows from an uploaded spreadsheet into cached hospital entities and their
 * year-keyed child records, validates each cell, and either reports the errors or saves the result
 * through the service clients. Progress is written to an import-detail record found by
 * ImportToken. A caller builds the importer from a CImportParam932, sets ImportFilePath, calls
 * Init to open the workbook and load the XML definition for the import type, then calls Process
 * and finally Cleanup. Process first resolves every definition mapping to a sheet column, a wizard
 * column choice or a wizard input value. It then preloads existing hospitals and the child
 * collections that the import type needs, and walks the data rows, finding or creating a hospital
 * per row and one child item per definition type. When there are no errors and the import is not
 * validate-only, save persists new states, cities and hospital types first, swaps their negative
 * temporary IDs for stored IDs, and then saves the hospitals.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Web;
using System.Collections.Generic;
using SpreadsheetGear;
using System.Drawing;
using System.Collections.Specialized;
using System.Text;
using Project932.Business.Entities;
using System.Linq.Expressions;
using Project932.Service.Client;

using Welravia.Library.Utils;
using Welravia.Web.Base.Classes;
using Welravia.Web.Utils;

namespace Project932
{
    /// <summary>
    /// Holds the state of one import run. The lazily filled lookup caches, the temp-ID counter and
    /// the mutable data definition are shared by Process and all the helper methods, so one
    /// instance serves one file at a time.
    /// </summary>
    public class CDataImporter932
    {
        #region Constants
        public const enCEDataImportType932 DEBUG_IMPORT_TYPE = enCEDataImportType932.HospitalSave;

        /// <summary>
        /// Outside validation mode, each batch of errors is added only while the running total
        /// stays at or below this cap. With 48 errors collected, a batch of 3 is dropped as a
        /// whole, but a batch of 2 brings the total to exactly 50.
        /// </summary>
        public const int MAX_IMPORT_ERRORS = 50;

        /// <summary>
        /// processFinancialCell and processHAC_Cell compare a hospital's ProviderNo with this
        /// value. When they match, the cell text for the ProviderNo mapping is replaced by this
        /// constant, so the identifier is kept whatever the sheet says.
        /// </summary>
        public const string NATIONAL_PROVIDER_NO = "NATION";
        /// <summary>
        /// Subfolder under ProjectFilePathBase that holds the per-user validation report workbooks
        /// (see GetImportReportFilePath).
        /// </summary>
        public const string FOLDER_NAME_IMPORT_REPORT = "DataImport_Reports";
        #endregion

        #region Variables
        /// <summary>
        /// Source of temporary IDs for new hospitals, states, cities and hospital types. Init sets
        /// it to -1 and getUniqueTempID post-decrements it, so new items get -1, -2, -3 and so on.
        /// isTempID treats any negative ID as temporary, so Init must run before rows are parsed.
        /// </summary>
        public int m_tempUniqueID;

        /// <summary>
        /// Backing field for Workbook. It is opened on demand from ImportFilePath and released by
        /// closeWorkbook.
        /// </summary>
        private IWorkbook m_workbook;
        /// <summary>
        /// Backing fields for the lookup properties below. Each stays null until its property is
        /// first read. Names first seen in the sheet are added to it with IsImportModified set,
        /// which is how save later picks out the items to create.
        /// </summary>
        private Dictionary<string, CEState932> m_importStates;         // lookup of state data 
        private Dictionary<string, CECity932> m_importCities;
        private Dictionary<string, CEHospital932> m_importHospitals;
        private Dictionary<string, CEHospitalType932> m_importHospitalTypes;
        /// <summary>
        /// Cached import-detail record. saveImportDetail replaces it with the object returned by
        /// each save.
        /// </summary>
        private CEImportDetail932 m_importDetail;

        /// <summary>
        /// Set when Process starts; getDuration measures elapsed time from it.
        /// </summary>
        private DateTime m_perfStartTime;
        #endregion

        #region Properties
        /// <summary>
        /// Foreign key used to find or create the import-detail record. While it is blank,
        /// ImportDetail stays null.
        /// </summary>
        public string ImportToken                        { get; set; }
        /// <summary>
        /// The first read with a non-blank token fetches the records stored under that token. If
        /// there are none, it saves a new record that carries the token; otherwise it takes the
        /// first match. Later reads return the cached object.
        /// </summary>
        private CEImportDetail932 ImportDetail
        {
            get
            {
                // note: this is created on the first instance, meaning getImportParam has to be called before
                if (m_importDetail == null && CLibraryUtils.ForceString(ImportToken) != "")
                {
                    // if during the getting of the detail, there is an error with storage path setting, then
                    // we would have been able to at least store information about the file
                    CEImportDetail932s lEnum = CSCImportDetail932.Instance().GetByForeignKey(ImportToken);
                    // No record exists for this token yet. Creating and saving one here means
                    // every later progress save updates the same record.
                    if (lEnum == null || !lEnum.Any())
                    {
                        m_importDetail = new CEImportDetail932();
                        m_importDetail.Token = ImportToken;
                        m_importDetail = CSCImportDetail932.Instance().Save(CAppManager.AppSettings, m_importDetail, "import");
                    }
                    else
                    {
                        // If several records share the token, only the first one is used.
                        m_importDetail = lEnum.First();
                    }
                }
                return m_importDetail;
            }
            set
            {
                m_importDetail = value;
            }
        }
        /// <summary>
        /// Nullable so the constructor and Cleanup can clear it. Init throws while it has no value.
        /// Process switches on it to choose the save components, the row-item rules and the cell
        /// processor, and its integer value also forms the definition file name in Init.
        /// </summary>
        public enCEDataImportType932?               ImportType                  { get; set; }                // maps to a definition!!!!!!!!!!!!!!!!!
        /// <summary>
        /// Local path of the uploaded file. It is not taken from the constructor parameter and must
        /// be set before Init. Cleanup deletes the file unless the run only validates.
        /// </summary>
        public string                                    ImportFilePath                  { get; set; }
        public string                                   ImportFileOriginalName          { get; set; }
        /// <summary>
        /// When true, Process writes errors to a report workbook instead of result messages and
        /// never calls save, and Cleanup keeps the uploaded file.
        /// </summary>
        public bool                                     IsValidateImportFile            { get; set; }
        /// <summary>
        /// Replaced by Init with the loaded definition. Process then changes its row offsets and
        /// each mapping's ColumnIndex, so it reflects only the latest run.
        /// </summary>
        public CDataImportDefinition932                    DataDefinition                  { get; set; }
        /// <summary>
        /// Wizard column choices. Each is matched to a mapping by entity type full name (exact) and
        /// display name (case-insensitive), and takes precedence over header-text matching.
        /// WriteValidationErrorFile also uses them to label report columns.
        /// </summary>
        public CImportWizardColumnMapping932[]             ColumnMappings                  { get; set; }
        /// <summary>
        /// Wizard option values. Mappings without column support read their value from the input
        /// whose Name equals the mapping's ImportOptionPropertyName; Process throws if none is
        /// found.
        /// </summary>
        public CImportWizardInput932[]                     Inputs                          { get; set; }
        /// <summary>
        /// Shared run summary with counters, valid and invalid row markers and flags.
        /// IsImportValidation switches Process between validation mode (no error cap, invalid rows
        /// recorded) and import mode. Process creates it if it is null and resets it at the start.
        /// </summary>
        public CImporterSummary932                         Summary                         { get; set; }

        /// <summary>
        /// Opens the file on the first read only when a path is set and the file exists; otherwise
        /// it returns null. Opening errors propagate to the caller, and Init turns them into an
        /// "invalid file" error. The private setter closes any open workbook before it replaces the
        /// reference.
        /// </summary>
        public IWorkbook Workbook
        {
            get
            {
                if (m_workbook == null && CLibraryUtils.ForceString(ImportFilePath) != "" && File.Exists(ImportFilePath))
                {
                    m_workbook = SpreadsheetGear.Factory.GetWorkbook(ImportFilePath);
                }
                return m_workbook;
            }
            private set
            {
                closeWorkbook();
                m_workbook = value;
            }
        }

        /// <summary>
        /// Built once from every stored state and keyed by the lower-cased name, so sheet values
        /// match without regard to case. Duplicate names keep the last one loaded. A null service
        /// result gives an empty cache. IsImportModified is cleared so that only states created
        /// during parsing are saved later.
        /// </summary>
        public Dictionary<string, CEState932> LookupStates
        {
            get
            {
                if (m_importStates == null)
                {
                    CEState932s entities = CSCState932.Instance().GetAll();
                    if (entities == null) entities = new CEState932s();

                    m_importStates = new Dictionary<string, CEState932>();
                    foreach (CEState932 state in entities)
                    {
                        string key = CLibraryUtils.ForceString(state.Name).ToLower();
                        state.IsImportModified = false;
                        m_importStates[key] = state;
                    }
                }
                return m_importStates;
            }
            private set { m_importStates = value; }
        }
        /// <summary>
        /// Same pattern as LookupStates, for cities keyed by lower-cased name. Cities added by
        /// populateHospitalLookupItemValue are the ones save persists.
        /// </summary>
        public Dictionary<string, CECity932> LookupCities
        {
            get
            {
                if (m_importCities == null)
                {
                    CECity932s entities = CSCCity932.Instance().GetAll();
                    if (entities == null) entities = new CECity932s();

                    m_importCities = new Dictionary<string, CECity932>();
                    foreach (CECity932 city in entities)
                    {
                        string key = CLibraryUtils.ForceString(city.Name).ToLower();
                        city.IsImportModified = false;
                        m_importCities[key] = city;
                    }
                }
                return m_importCities;
            }
            private set { m_importCities = value; }
        }
        /// <summary>
        /// Existing hospitals keyed by lower-cased ProviderNo, which is the same key getRowItem
        /// builds from the primary identifier cell. The init* methods attach child collections to
        /// these objects, and rows fill them in, so this dictionary is the working graph that save
        /// walks.
        /// </summary>
        public Dictionary<string, CEHospital932> ImportHospitals
        {
            get
            {
                if (m_importHospitals == null)
                {
                    m_importHospitals = new Dictionary<string, CEHospital932>();
                    CEHospital932s lEnum = CSCHospital932.Instance().GetAll();
                    if (lEnum == null) lEnum = new CEHospital932s();

                    foreach (CEHospital932 obj in lEnum)
                    {
                        string key = CLibraryUtils.ForceString(obj.ProviderNo).ToLower();
                        obj.IsImportModified = false;
                        // Seeding the comparison year means a row only counts as the latest for
                        // this hospital when its year is at least the stored LastUpdatedYear. For
                        // example, with 2019 stored, a 2018 row does not qualify and a 2020 row
                        // does.
                        obj.ImportTempYear = obj.LastUpdatedYear;       // set last updated as current year
                        m_importHospitals[key] = obj;
                    }
                }
                return m_importHospitals;
            }
            set { m_importHospitals = value; }
        }
        /// <summary>
        /// Same pattern as LookupStates, for hospital types keyed by lower-cased name.
        /// </summary>
        public Dictionary<string, CEHospitalType932> LookupHospitalTypes
        {
            get
            {
                if (m_importHospitalTypes == null)
                {
                    m_importHospitalTypes = new Dictionary<string, CEHospitalType932>();
                    CEHospitalType932s lEnum = CSCHospitalType932.Instance().GetAll();
                    if (lEnum == null) lEnum = new CEHospitalType932s();
                    foreach (CEHospitalType932 obj in lEnum)
                    {
                        string key = CLibraryUtils.ForceString(obj.Name).ToLower();
                        obj.IsImportModified = false;
                        m_importHospitalTypes[key] = obj;
                    }
                }
                return m_importHospitalTypes;
            }
            set { m_importHospitalTypes = value; }
        }

        // once UI is passed to async service, then this will not be available anymore.. will do one of two things:
        // 1. we can set http session where we can store the response, to set it back in the original response (UI will not be notified)
        // 2. we get the user object, and insert message at every change.... which is not good as well..
        public HttpContext Context                      { get; set; }                   

        // property used for saving validation files when there are validation errors.
        public Int32 AuthUserID                         { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Starts from defaults and then copies the caller's settings when param is given. With a
        /// null param, ImportType stays null, so Init will throw until it is set. DataDefinition
        /// starts empty and is replaced in Init.
        /// </summary>
        public CDataImporter932(CImportParam932 param)
        {
            ImportType = null;
            ImportFilePath = null;
            ImportFileOriginalName = "";
            DataDefinition = new CDataImportDefinition932();

            ImportToken = null;
            Context = null;
            IsValidateImportFile = false;
            ColumnMappings = null;
            Summary = null;
            AuthUserID = 0;

            if (param != null)
            {
                Context = param.Context;
                AuthUserID = param.AuthUserID;
                ImportToken = param.ImportToken;

                ImportType = param.ImportType;
                IsValidateImportFile = param.IsValidateDataFile;
                ImportFileOriginalName = param.OriginalFileName;
                ColumnMappings = param.ColumnMappings;
                Inputs = param.Inputs;
                Summary = param.Summary;
            }
        }
        #endregion

        #region Method (public)

        /// <summary>
        /// Must run before Process. It checks the import type and file, records a loading message,
        /// opens the workbook, resets the temp-ID counter and loads the definition. The XML path
        /// comes from ctx.Server.MapPath, ProjectResourcesPath and the numeric import type; a type
        /// with value 3 reads ImportDefinition_3.xml under that path.
        /// </summary>
        public void Init(HttpContext ctx)
        {
            if (!ImportType.HasValue)
                throw new InvalidOperationException("Import type is not specified.");

            if (CLibraryUtils.ForceString(ImportFilePath) == "" || !File.Exists(ImportFilePath))
                throw new InvalidOperationException("Import file is not specified.");

            // Reading ImportDetail here creates or loads the record, so the loading message below
            // is stored before the workbook is opened.
            ImportDetail.IsActive = true;
            saveImportDetail(null, "Loading import file...");

            // Both a null workbook and any exception while opening end up as the same
            // InvalidOperationException. The underlying exception is not passed on.
            try
            {
                if (Workbook == null)
                    throw new InvalidOperationException("Import file is invalid.");
            }
            catch (Exception)
            {
                throw new InvalidOperationException("Import file is invalid.");
            }

            // Restarts temporary IDs at -1 for this run.
            m_tempUniqueID=-1;

            // A fresh definition object, so offsets and column indexes changed by an earlier
            // Process call are not carried into this one.
            DataDefinition = new CDataImportDefinition932();
            DataDefinition.Load(ctx.Server.MapPath(string.Format("~/{0}ImportDefinition_{1}.xml", CAppManager.ProjectResourcesPath, (int)ImportType)));
        }

        /// <summary>
        /// Runs the whole import. It resolves the sheet, header row and mappings, loads existing
        /// data, parses each row into hospital items, collects validation results, then either
        /// reports them or calls save. Finally it stores the duration and serialized summary on the
        /// import-detail record. Missing required mappings, inputs or headings throw before any row
        /// is read; per-cell problems become validation results instead.
        /// </summary>
        public CImportResult932 Process()
        {
            CImportResult932 result = new CImportResult932();
            // Success starts as true and is cleared only when validation results exist. A save
            // failure would surface as an exception from save.
            result.Success = true;          // assume its ok;
            result.Message = "";
            IWorksheet sheet = null;

            // Timing starts here, so getDuration covers parsing and saving but not Init.
            m_perfStartTime = DateTime.Now;

            ImportDetail.IsActive = true;
            saveImportDetail(null, "Validating import file headers...");

            if (Summary == null) Summary = new CImporterSummary932();
            // Reset runs even on a passed-in Summary, so counters start from zero for this run.
            Summary.Reset();

            // A blank WorksheetName selects the first sheet. A named sheet must exist, otherwise
            // the import stops.
            if (CLibraryUtils.ForceString(DataDefinition.WorksheetName) == "")
            {
                sheet = Workbook.Worksheets[0];
            }
            else
            {
                sheet = Workbook.Worksheets[DataDefinition.WorksheetName];
                if (sheet == null)
                    throw new InvalidOperationException(string.Format("Worksheet with the required name of '{0}' was not found.", DataDefinition.WorksheetName));
            }

            #region Setup initial global params
            // Exclusive end indexes measured from row and column 0, not counts. A used range
            // starting at row 2 with 10 rows gives totalRows 12, so the loop can reach row index
            // 11.
            int totalRows = sheet.UsedRange.Row + sheet.UsedRange.RowCount;
            int totalCols = sheet.UsedRange.Column + sheet.UsedRange.ColumnCount;

            // Counts only the used rows, which can differ from procTotalRows below when the data
            // offset skips heading rows.
            Summary.TotalRowCount = sheet.UsedRange.RowCount;

            // SET THE HEADING ROW IF USED RANGE HAS AND STARTING ROW
            if (DataDefinition.OffsetHeadingRowIndex == 0 && sheet.UsedRange.Row > 0)
            {
                // Applies only when the definition leaves the heading at row 0 and the used range
                // starts lower. The data offset is shifted by the same amount, e.g. heading 0 and
                // data 1 with a used range at row 3 become heading 3 and data 4.
                DataDefinition.OffsetHeadingRowIndex = sheet.UsedRange.Row;
                DataDefinition.OffsetDataRowIndex += DataDefinition.OffsetHeadingRowIndex;
            }
            
            if (!Summary.HasColumnHeadings)
            {
                // Without headings, colIndexLookup stays empty, so column-based mappings can only
                // be resolved through ColumnMappings.
                DataDefinition.OffsetHeadingRowIndex = -1;          // indicate that there are no column headings
                DataDefinition.OffsetDataRowIndex = 0;              // data starts on row 1        
            }

            // Maps trimmed, lower-cased header text to its column index. A header that appears
            // twice resolves to its rightmost column, because later columns overwrite earlier
            // entries.
            Dictionary<string, int> colIndexLookup = new Dictionary<string, int>();
            if (DataDefinition.OffsetHeadingRowIndex >= 0)
            {
                for (int j = 0; j < totalCols; j++)
                {
                    IRange cell = sheet.Cells[DataDefinition.OffsetHeadingRowIndex, j];
                    string key = CLibraryUtils.ForceString(cell.Text).Trim().ToLower();

                    if (colIndexLookup.ContainsKey(key))
                        colIndexLookup[key] = j;
                    else
                        colIndexLookup.Add(key, j);
                }
            }
            
            #endregion

            #region Get Import Params
            // A null lookup becomes empty, which leaves no mappings and makes the primary
            // identifier check below throw.
            if (DataDefinition.Lookup == null)
                DataDefinition.Lookup = new Dictionary<Type, CDataDefinitionDetail932>();

            // Only one primary identifier is kept; if several mappings are marked primary, the
            // last one processed wins. Secondary identifiers are kept per entity type, and
            // Dictionary.Add throws if a type has two of them.
            CDataDefinitionMapping932 primaryIdentifierMapping = null;
            Dictionary<Type, CDataDefinitionMapping932> secondaryIdentifierMappings = new Dictionary<Type, CDataDefinitionMapping932>();
            
            // Property name used to recognize the mapping that carries the hospital year, compared
            // below with mapping.PropertyName.
            string importTempYearPropName = CUtils.GetPropertyName<CEHospital932>(o => o.ImportTempYear);
            string secondaryDefFullName = typeof(CEHospital932).FullName;

            CDataDefinitionDetail932 definition;
            CDataDefinitionMapping932s combinedMappings;
            string ordKey, mappingText;
            bool hasColumnHeadingIndexMapping, isMetadataSecondaryProcessed;
            CImportWizardInput932 input;
            // Zero means no import year has been found yet. The first qualifying input below sets
            // it, and initHospitalHAC_Details later filters by it.
            ImportDetail.ImportYear = 0;

            // the data definition mapping are only used to find the corresponding header on the import file.
            // Parse all the data definition
            foreach (Type cType in DataDefinition.Lookup.Keys)
            {
                // Column indexes are resolved once per type here; the row loop below reuses them
                // for every row.
                definition = DataDefinition.Lookup[cType];
                
                CDataDefinitionMapping932s typeMappings = definition.Mappings;
                if (typeMappings == null) throw new Exception("No mappings found for the type: " + cType.Name);

                // Foreign-key mappings are added so that their columns are resolved as well. The
                // row loop combines them with the definition mappings again when it parses each
                // foreign-key item.
                combinedMappings = new CDataDefinitionMapping932s();
                combinedMappings.AddRange(definition.Mappings);
                if (definition.ForeignKeyList != null && definition.ForeignKeyList.Any())
                {
                    foreach (CDataForeignKey932 foreignItem in definition.ForeignKeyList)
                    {
                        if (foreignItem.Mappings != null && foreignItem.Mappings.Any())
                            combinedMappings.AddRange(foreignItem.Mappings);
                    }
                }

                // The full type name is the key that wizard column choices use in EntityTypeName.
                ordKey = cType.FullName;
                foreach (CDataDefinitionMapping932 mapping in combinedMappings)
                {
                    mappingText = CLibraryUtils.ForceString(mapping.CellHeadingText).ToLower();

                    hasColumnHeadingIndexMapping = false;
                    // True means the mapping reads a sheet column. False means it takes a single
                    // wizard input value that applies to every row.
                    isMetadataSecondaryProcessed = mapping.HasColumnMappingSupport();
                    
                    // Cleared so that an index resolved on an earlier run cannot remain when
                    // nothing matches now.
                    mapping.ColumnIndex = -1;           // default start
                    
                    // the column mapping always takes precedence

                    if(ColumnMappings != null)
                    {
                        // Wizard choices are consulted only for column-backed mappings. A matched
                        // choice with a negative MappedIndex leaves hasColumnHeadingIndexMapping
                        // false, so header-text matching still gets a chance.
                        if (isMetadataSecondaryProcessed)
                        {
                            foreach(CImportWizardColumnMapping932 colMapping in ColumnMappings){
                                if (ordKey.Equals(colMapping.EntityTypeName, StringComparison.InvariantCulture) &&
                                    mappingText.Equals(colMapping.DisplayName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    mapping.ColumnIndex = colMapping.MappedIndex;
                                    hasColumnHeadingIndexMapping = mapping.ColumnIndex >= 0;
                                    break;
                                }
                            }
                        }
                    }

                    // attempt to resolve the sheet mapping just like before
                    if (!hasColumnHeadingIndexMapping && isMetadataSecondaryProcessed != false && colIndexLookup.ContainsKey(mappingText))
                    {
                        // Fallback to the header row when no wizard choice gave a column. A
                        // column-backed mapping that still has no index reaches the else branch
                        // below and stops the import.
                        mapping.ColumnIndex = colIndexLookup[mappingText];
                    }
                    else if (!isMetadataSecondaryProcessed)
                    {
                        #region Input Wizard mapping
                        // Input-backed mapping: a wizard input with the exact same name is
                        // required. Its value is copied to InputValue and later applied to every
                        // row by parseRow.
                        input = null;
                        if (Inputs != null)
                        {
                            foreach (CImportWizardInput932 item in Inputs)
                            {
                                if (mapping.ImportOptionPropertyName.Equals(item.Name, StringComparison.InvariantCulture))
                                {
                                    input = item;
                                    break;
                                }
                            }
                        }

                        if (input == null)
                            throw new Exception(string.Format("Missing required option value for '{0}'.", mapping.ImportOptionPropertyName));

                        // For the year mapping this value also becomes each row's year in the row
                        // loop, because its ColumnIndex stays -1.
                        mapping.InputValue = input.Value;

                        // Captures the run-wide import year from the hospital type's year input on
                        // metadata row update definitions. Only the first match is kept, because
                        // ImportYear is then non-zero.
                        if (definition.IsMetadataRowUpdateType && 
                            ImportDetail.ImportYear == 0 &&
                            mapping.IsSecondaryIdentifier &&
                            importTempYearPropName.Equals(mapping.PropertyName, StringComparison.InvariantCulture) &&
                            cType.FullName.Equals(secondaryDefFullName, StringComparison.InvariantCulture))
                        {
                            // ForceShort with a default of 0 turns unparsable input into 0, which
                            // leaves the year unset for later qualifying mappings.
                            ImportDetail.ImportYear = CLibraryUtils.ForceShort(mapping.InputValue, 0);
                        }
                        #endregion
                    }
                    else
                    {
                        // A column-backed mapping whose heading could not be found in the wizard
                        // choices or in the header row stops the whole import.
                        if (mapping.ColumnIndex < 0)
                            throw new Exception("No heading was found for the mapping with text: [" + mappingText + "]");
                    }

                    if (mapping.IsPrimaryIdentifier)
                        primaryIdentifierMapping = mapping;
                    else if (mapping.IsSecondaryIdentifier)
                        secondaryIdentifierMappings.Add(cType, mapping);
                }
            }

            // Every row is keyed by the primary identifier cell, so the import cannot continue
            // without it.
            if (primaryIdentifierMapping == null)
                throw new Exception("No primary identifer mapping has been configured.");
            #endregion

            #region Save-enabled data definition components
            CDataDefinitionDetail932 dataDefinitionDetail;
            CDataDefinitionMapping932s mappings;
            CDataDefinitionMapping932 identifierMapping;
            short? parentYear;

            // GET THE RESPECTIVE COMPONENTS FOR DELETE+IMPORT, IMPORT+APPEND, UPDATE
            List<enCHospitalImporterSaveItem932> saveComponents = new List<enCHospitalImporterSaveItem932>();
            // Chooses the child collections to preload and pass to the hospital save. Scorecard
            // sync adds none. An unknown type adds Undefined, which initHospitalExtData expands to
            // every component.
            switch (ImportType)
            {
                case enCEDataImportType932.HospitalSave:
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalDischarges);
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalBedDetails);
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalRevenueIncomes);
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalOperatingCosts);
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalPatientDetails);
                    break;
                case enCEDataImportType932.HospitalQualityCare:
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalPurchaseScores);
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalAcquiredConditions);
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalReadmissions);
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalPatientSatisfactions);
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalAcquiredInfections);
                    break;
                case enCEDataImportType932.HospitalMedicare:
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalDiseaseOutcomes);
                    break;
                case enCEDataImportType932.HospitalPenalties:
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalOperatingCosts);
                    break;
                case enCEDataImportType932.HospitalHAC:
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalScores);
                    saveComponents.Add(enCHospitalImporterSaveItem932.HospitalPenalties);
                    break;
                case enCEDataImportType932.HospitalScorecardSync:
                    break;
                default:
                    saveComponents.Add(enCHospitalImporterSaveItem932.Undefined);
                    break;
            }

            saveImportDetail(null, "Loading application data...");
            // Must run after the mapping pass above, because initHospitalHAC_Details filters by
            // the ImportYear found there.
            initHospitalExtData(saveComponents);

            // Counts only the results kept under MAX_IMPORT_ERRORS. In validation mode every
            // result is kept.
            int importErrorCount = 0;
            CDataImportValidationResult932s validationResults = new CDataImportValidationResult932s();

            int curProgressRow = 1;
            // Number of rows from the first data row to the end; with totalRows 12 and a data
            // offset of 4 it is 8, the denominator for progress.
            int procTotalRows = totalRows - DataDefinition.OffsetDataRowIndex;
            // The earlier saveImportDetail calls left Progress null. updateImportProgress reads
            // Progress.Value, so it must hold a number before the first call.
            ImportDetail.Progress = 0;
            updateImportProgress(0, procTotalRows);
            // actual rows..
            for (int i = DataDefinition.OffsetDataRowIndex; i < totalRows; i++)
            {
                // In import mode, rows already recorded in LookupInvalidRow are skipped. The key
                // is the row index as a string.
                if (!Summary.IsImportValidation && Summary.LookupInvalidRow.ContainsKey(i + ""))
                    continue;

                // The trimmed identifier text read from the primary identifier column; getRowItem
                // lower-cases it to match ImportHospitals.
                string rowIdentifierValue = CLibraryUtils.ForceString(sheet.Cells[i, primaryIdentifierMapping.ColumnIndex].Text).Trim();
                // Every definition type in this row hangs off this hospital object, found by
                // provider number or newly created with a temporary ID.
                object parent = getRowItem(ref sheet, i, rowIdentifierValue);

                // Stays null unless a metadata row update definition sets it from the first such
                // item's IsAddNew. It is then passed to TrySetValidRow.
                bool? importMetadataRowUpdateType = null;

                // PARSE EACH DATA DEFINITION 
                // CHECK IF THERE IS A FOREIGN KEY FOR THE DATA DEFINITION
                foreach (Type key in DataDefinition.Lookup.Keys)
                {
                    definition = DataDefinition.Lookup[key];
                    mappings = definition.Mappings;

                    // Only types that declared a secondary identifier get a year. The hospital
                    // type can do without one; the check below rejects a child type with no year.
                    identifierMapping = null;
                    if (secondaryIdentifierMappings.ContainsKey(key))
                    {
                        identifierMapping = secondaryIdentifierMappings[key];
                    }

                    parentYear = null;
                    if (identifierMapping != null)
                    {
                        string sYear = null;
                        
                        // special fix for NTI import year scenario where the
                        // index is not set prior and class object, since its
                        // a hidden property part of class metadata
                        if (identifierMapping.ColumnIndex < 0 && !identifierMapping.HasColumnMappingSupport())
                        {
                            // The year mapping has no sheet column, so the wizard input value
                            // stands in as the year for every row.
                            sYear = CLibraryUtils.ForceString(identifierMapping.InputValue);
                        }
                        else
                        {
                            // Column-backed year: read per row from the cell.
                            sYear = CLibraryUtils.ForceString(sheet.Cells[i, identifierMapping.ColumnIndex].Text).Trim();    // always trim
                        }

                        short parsedYear;
                        // Blank or non-numeric text, or a value outside the short range, leaves
                        // parentYear null.
                        if (sYear != "" && short.TryParse(sYear, out parsedYear))
                            parentYear = parsedYear;
                    }

                    // Child items are found by year, so a missing year skips this type for this
                    // row only; other types in the row are still parsed. The error column is -1
                    // when the type has no identifier mapping.
                    if (!parentYear.HasValue && key != typeof(CEHospital932))
                    {
                        CDataImportValidationResult932 yearResult = getValidationResult(i, identifierMapping != null ? identifierMapping.ColumnIndex : -1,
                            "Blank/invalid year value specified.", identifierMapping);
                        // The error is counted only if it fits under the cap (always in validation
                        // mode). In validation mode the row is also marked invalid, which keeps
                        // later import runs off it.
                        if (Summary.IsImportValidation || importErrorCount + 1 <= MAX_IMPORT_ERRORS)
                        {
                            validationResults.Add(yearResult);
                            importErrorCount++;
                        }
                        if (Summary.IsImportValidation)
                            Summary.SetInvalidRow(i);
                        continue;
                    }

                    CDataImportValidationResult932s results = null;

                    // HANDLE ARRAY-CHILD ELEMENTS
                    List<string> metadataProcessItemValues = new List<string>();
                    // Collects extra cell values in mapping order. getRowProcessItem uses the
                    // first of them to pick the disease condition.
                    if (definition.ProcessItemMetadataMappings != null && definition.ProcessItemMetadataMappings.Any())
                    {
                        foreach (CDataDefinitionMapping932 metaMapping in definition.ProcessItemMetadataMappings)
                        {
                            string metadataValue = CLibraryUtils.ForceString(sheet.Cells[i, metaMapping.ColumnIndex].Text).Trim();
                            metadataProcessItemValues.Add(metadataValue);
                        }
                    }

                    // Foreign-key definitions produce one child item per key value (for example
                    // one per bed type), all parsed from the same row.
                    if(definition.ForeignKeyList != null && definition.ForeignKeyList.Any())
                    {
                        bool foreignRes;
                        object item;
                        foreach (CDataForeignKey932 foreignItem in definition.ForeignKeyList)
                        {
                            foreignRes = false;
                            // The row counts as the latest for this item when the item has no year
                            // yet or the row year is at least as recent. The item's year then
                            // moves up, so later rows need an equal or newer year. With an item at
                            // 2021, a 2020 row gives false and a 2022 row gives true and sets it
                            // to 2022.
                            item = getRowProcessItem(key, ref parent, parentYear, foreignItem, definition, metadataProcessItemValues);
                            if(parentYear.HasValue && item is IDataImport)
                            {
                                IDataImport dataImportItem = (IDataImport)item;
                                if(!dataImportItem.ImportTempYear.HasValue || parentYear >= dataImportItem.ImportTempYear.Value)
                                {
                                    foreignRes = true;
                                    dataImportItem.ImportTempYear = parentYear;
                                }
                            }

                            // parse the properties
                            combinedMappings = new CDataDefinitionMapping932s();
                            // When the foreign key has its own mappings, they are parsed together
                            // with the definition's shared mappings. Otherwise the shared list is
                            // used as it is.
                            if (foreignItem.Mappings != null && foreignItem.Mappings.Any())
                            {
                                combinedMappings.AddRange(mappings);
                                combinedMappings.AddRange(foreignItem.Mappings);
                            }
                            else
                            {
                                combinedMappings = mappings;
                            }

                            // The last argument lets processFinancialCell and processHAC_Cell skip
                            // IsValidateLatest mappings for rows older than the item's year.
                            results = parseRow(key, combinedMappings, parent, item, ref sheet, i, rowIdentifierValue, foreignRes);

                            if (results != null && results.Any())
                            {
                                // A row's results are kept or dropped as one batch, so the report
                                // never shows only part of a row's errors once the cap is near.
                                if ((Summary.IsImportValidation || importErrorCount + results.Count <= MAX_IMPORT_ERRORS))
                                {
                                    validationResults.AddRange(results);
                                    importErrorCount += results.Count;
                                }
                            }
                        }
                    }
                    else
                    {
                        bool res = false;
                        // Definitions without foreign keys yield one item per hospital and year,
                        // or the hospital itself for the hospital type.
                        object item = getRowProcessItem(key, ref parent, parentYear, null, definition, metadataProcessItemValues);
                        
                        if (definition.IsMetadataRowUpdateType)
                        {
                            // Only the first metadata row update item in the row decides whether
                            // the row counts as new or updated.
                            if (!importMetadataRowUpdateType.HasValue)
                            {
                                if (item is IDataImport)
                                    importMetadataRowUpdateType = ((IDataImport)item).IsAddNew();
                            }
                        }

                        // Same latest-year rule as the foreign-key branch above.
                        if (parentYear.HasValue && item is IDataImport)
                        {
                            IDataImport dataImportItem = (IDataImport)item;
                            if (!dataImportItem.ImportTempYear.HasValue || parentYear >= dataImportItem.ImportTempYear.Value)
                            {
                                res = true;
                                dataImportItem.ImportTempYear = parentYear;
                            }
                        }

                        results = parseRow(key, mappings, parent, item, ref sheet, i, rowIdentifierValue, res);

                        if (results != null && results.Any())
                        {
                            if ((Summary.IsImportValidation || importErrorCount + results.Count <= MAX_IMPORT_ERRORS))
                            {
                                validationResults.AddRange(results);
                                importErrorCount += results.Count;
                            }
                        }
                    }

                }

                #region Update Import Progress
                // Advances progress once per processed row, including rows with errors. Rows
                // skipped by the checks above are not counted, so in that case the final save at
                // 100 percent may not be reached.
                updateImportProgress(curProgressRow, procTotalRows);

                Summary.TrySetValidRow(i, importMetadataRowUpdateType); // adds valid row metadata update differentiation
                curProgressRow++;
                #endregion
            }

            // Any kept result fails the run. When errors exist, save is not called, so nothing is
            // persisted.
            if (validationResults.Any())
            {
                result.Success = false;                     // means error in save
                if (IsValidateImportFile)
                {
                    // Errors go to a report workbook, and its file name is stored in
                    // Summary.ReportFileName.
                    WriteValidationErrorFile(validationResults);
                }
                else
                {
                    foreach (CDataImportValidationResult932 err in validationResults)
                    {
                        // Indexes are shown 1-based: RowIndex 4 and ColumnIndex 2 read "Row: 5,
                        // Column: 3". Input-backed errors with index -1 show as 0.
                        result.AppendMessage(string.Format("Row: {0}, Column: {1} - {2}", err.RowIndex + 1, err.ColumnIndex + 1, err.Error));
                    }
                }
            }
            else
            {
                if (!IsValidateImportFile)
                {
                    // Runs only with no errors and outside validate-only mode. It fills the
                    // Summary counters and appends per-entity messages to the result.
                    save(ref result, saveComponents);
                }
            }

            result.Duration = getDuration();
            Summary.DurationStr = result.Duration;

            // Final save: Progress becomes null, the message becomes empty, and the summary is
            // stored as JSON in OptionJSON.
            saveImportDetail(null, null, Summary);

            return result;
            #endregion
        }
        /// <summary>
        /// Builds a two-column workbook (row number and joined errors) with one line per source
        /// row, sorted by row and then by column. It saves the workbook under the user's report
        /// folder with a GUID name. Styling uses the project's dynamic stylesheet color tokens. An
        /// empty or null list writes nothing.
        /// </summary>
        protected void WriteValidationErrorFile(CDataImportValidationResult932s list)
        {
            if(list != null && list.Any())
            {
                CExcel excelDoc = new CExcel();

                NameValueCollection tokensCollection = CAppManager.ProjectHandler.GetDynamicStylesheetTokens();

                int nextRow = 0, nextCol = 0;
                bool isAlternateRow = false;
                int sheetIndex = excelDoc.ActiveWorksheet.Index;
                IRange cell = null;

                Dictionary<int, string> colIndexHeadingLookup = new Dictionary<int, string>();
                string[] headings = new string[] { "Row", "Error" };

                // Groups results by row index in ascending order, with each group sorted by
                // column, so the report follows the sheet layout.
                var gpResults = list.GroupBy(x => x.RowIndex).OrderBy(g => g.Key).Select
                (
                    g => new KVPTMixed<int, IOrderedEnumerable<CDataImportValidationResult932>>(g.Key, g.OrderBy(o => o.ColumnIndex))
                );

                // styles..
                excelDoc.RenderSetting.HeaderRow.BackgroundColor = ColorTranslator.FromHtml(CUtils.ReplaceToks("COLOR_PRIMARY", tokensCollection));     // match detail headings
                // Header text is white on the primary color; content rows alternate between a soft
                // grey and white.
                excelDoc.RenderSetting.HeaderRow.ForegroundColor = Color.White;
                excelDoc.RenderSetting.ContentRowEven.BackgroundColor = ColorTranslator.FromHtml("#FAFAFA");                                                   // soft grey
                excelDoc.RenderSetting.ContentRowOdd.BackgroundColor = Color.White;

                // headers
                for (int j=0; j<headings.Length; j++){
                    // The last heading, Error, is written with 120 as its final argument and the
                    // others with 9.
                    string heading = headings[j];
                    
                    excelDoc.SetWorksheetCellText(ref nextRow, ref nextCol, heading, sheetIndex, false, true,
                        (double)(j == headings.Length - 1 ? 120 : 9));
                }
                // Covers row 0 from column 0 through the column reached after the headings.
                cell = excelDoc.ApplyCellRangeRenderStyles(0, 0, 1, nextCol, true);
                cell.Font.Bold = true;

                // rows
                nextRow = 1;
                // Lets errors be labeled with the wizard's display name. If two choices map to the
                // same index, the later one wins.
                if (ColumnMappings != null)
                {
                    foreach (CImportWizardColumnMapping932 mapping in ColumnMappings)
                    {
                        colIndexHeadingLookup[mapping.MappedIndex] = mapping.DisplayName;
                    }
                }
                
                foreach(var kv in gpResults)
                {
                    // Shown 1-based, matching the row numbers in the result messages.
                    int rowIndex = kv.Key + 1;

                    StringBuilder ssb = new StringBuilder();
                    int count = kv.List.Count();
                    nextCol = 0;
                    excelDoc.SetWorksheetCellText(ref nextRow, ref nextCol, rowIndex + "");
                    nextCol++;      // next column

                    for (int j = 0; j < count; j++)
                    {
                        CDataImportValidationResult932 item = kv.List.ElementAt(j);

                        string colHeadingText = "";
                        bool hasColumnRestore = true;
                        // Each error gets a column label. The wizard name gives "[Name]:", and
                        // otherwise the position gives e.g. "Column: 3 -" for index 2.
                        if(hasColumnRestore)
                        {
                            if (colIndexHeadingLookup.ContainsKey(item.ColumnIndex))
                            {
                                colHeadingText = string.Format("[{0}]:", colIndexHeadingLookup[item.ColumnIndex]);
                            }
                            else
                            {
                                colHeadingText = string.Format("Column: {0} -", item.ColumnIndex + 1);
                            }

                            // Errors for one row are joined with line breaks into a single cell;
                            // wrapping is turned on below.
                            ssb.Append((j > 0 ? Environment.NewLine : "") + string.Format("{0} {1}", colHeadingText, item.GetErrorMessage()));
                        }
                    }
                    excelDoc.SetWorksheetCellText(ref nextRow, ref nextCol, ssb.ToString());

                    // Alternates the even and odd row styles as it moves down the report.
                    excelDoc.ApplyCellRangeRenderStyles(nextRow, 0, 1, headings.Length, false, isAlternateRow);
                    nextRow++;
                    isAlternateRow = !isAlternateRow;
                }

                // AUTO WRAP ALL
                cell = excelDoc.ActiveWorksheet.UsedRange;
                // Applied to the whole used range, so the header and every error row get top-left
                // alignment, thin silver borders and wrapping.
                cell.VerticalAlignment = SpreadsheetGear.VAlign.Top;
                cell.HorizontalAlignment = SpreadsheetGear.HAlign.Left;

                cell.Borders.Weight = SpreadsheetGear.BorderWeight.Thin;
                cell.Borders.Color = (SpreadsheetGear.Drawing.Color)System.Drawing.Color.Silver;

                cell.WrapText = true;

                // hmm.. row will technically work, since column cancels out..
                cell = excelDoc.ActiveWorksheet.Cells[0, 0, 0, nextCol];
                // Centers the header row.
                cell.HorizontalAlignment = SpreadsheetGear.HAlign.Center;
                
                // Colors the row-number column below the header with the secondary color token.
                cell = excelDoc.ActiveWorksheet.Cells[1, 0, excelDoc.ActiveWorksheet.UsedRange.RowCount - 1, 0];
                cell.Font.Color = (SpreadsheetGear.Drawing.Color)ColorTranslator.FromHtml(CUtils.ReplaceToks("COLOR_SECONDARY", tokensCollection));

                // Per-user folder, created if missing, then the export is named with a new GUID so
                // repeated runs do not overwrite each other.
                excelDoc.BaseImagesPath = GetImportReportFilePath(this.AuthUserID);
                if(!Directory.Exists(excelDoc.BaseImagesPath))
                    CUtils.CreateDirectory(excelDoc.BaseImagesPath);

                Summary.ReportFileName = excelDoc.Export(Guid.NewGuid().ToString());
            }
        }
        /// <summary>
        /// A userID of 0 falls back to the currently authenticated user. User 42 gives
        /// ProjectFilePathBase, then DataImport_Reports, then 42.
        /// </summary>
        public static string GetImportReportFilePath(Int32 userID = 0)
        {

            if (userID == 0) userID = CAppManager.ProjectHandler.AuthUserID;
            return Path.Combine(CAppManager.ProjectFilePathBase, FOLDER_NAME_IMPORT_REPORT, userID + "");
        }
        #endregion

        #region Methods (private utility)

        /// <summary>
        /// Converts a row count into a capped percentage and saves it only when it has advanced by
        /// at least 2.25 points since the last stored value, or on the final row. With 400 rows and
        /// a last saved value of 0, row 9 saves 2.25 percent and the next save comes at row 18.
        /// </summary>
        private void updateImportProgress(int currentRow, int totalRows)
        {
            double percent = 0;
            // With zero rows the percent stays 0. The call from Process then saves immediately,
            // because currentRow equals totalRows.
            if (totalRows != 0)
                percent = Math.Min((currentRow * 1.0 / (totalRows * 1.0)) * 100.0, 100);

            // Without an import token there is no record to update, so progress is not saved.
            if (ImportDetail != null)
            {
                // 100% must save status, otherwise, to ensure async service communication opt, save prog every 2.25%
                // (expecting 5s delay between each when polling from client, 10 - 15 sec per 5% or when set 2.25
                // is above 5% for 2s per thread poll update within service
                if (percent - ImportDetail.Progress.Value >= 2.25 || currentRow == totalRows)
                {
                    saveImportDetail(percent, Summary.IsImportValidation ? "Validating..." : "Import...");
                }
            }
        }

        /// <summary>
        /// Writes progress, message and, when given, the serialized summary to the record, then
        /// keeps the object returned by the service. Passing null for pct clears the stored
        /// progress.
        /// </summary>
        private void saveImportDetail(double? pct, string message, CImporterSummary932 summary = null)
        {
            ImportDetail.Progress = pct;
            ImportDetail.Message = CLibraryUtils.ForceString(message);
            if (summary != null)
            {
                ImportDetail.OptionJSON = CEntitiesRenderer.SerializeJSON(summary);
            }
            ImportDetail = CSCImportDetail932.Instance().Save(CAppManager.AppSettings, ImportDetail, "import progress");
        }
        
        /// <summary>
        /// Loads existing child records for the requested components and attaches them to the
        /// cached hospitals, so row parsing can update existing year entries instead of duplicating
        /// them. Undefined anywhere in the list loads every component; that expanded list also
        /// contains Undefined, which the switch ignores.
        /// </summary>
        private void initHospitalExtData(List<enCHospitalImporterSaveItem932> components)
        {
            bool all = false;
            List<enCHospitalImporterSaveItem932> compParam = new List<enCHospitalImporterSaveItem932>();

            if (components == null) components = new List<enCHospitalImporterSaveItem932>();
            if (components.Any(o => o == enCHospitalImporterSaveItem932.Undefined))
            {
                all = true;
            }
            if (all)
            {
                // Converts each integer value back to the enum.
                foreach (int eVal in CUtils.GetEnumValues<enCHospitalImporterSaveItem932>()) { compParam.Add((enCHospitalImporterSaveItem932)eVal); }
            }
            else
            {
                compParam = components;
            }

            foreach (enCHospitalImporterSaveItem932 component in compParam)
            {
                enCHospitalImporterSaveItem932 component1 = component;
                switch (component1)
                {
                    case enCHospitalImporterSaveItem932.HospitalDischarges:
                        this.initHospitalDischarges();
                        break;
                    case enCHospitalImporterSaveItem932.HospitalBedDetails:
                        this.initHospitalBedDetails();
                        break;
                    case enCHospitalImporterSaveItem932.HospitalRevenueIncomes:
                        this.initHospitalRevenueIncomes();
                        break;
                    case enCHospitalImporterSaveItem932.HospitalOperatingCosts:
                        this.initHospitalOperatingCosts();
                        break;
                    case enCHospitalImporterSaveItem932.HospitalPurchaseScores:
                        this.initHospitalPurchaseScores();
                        break;
                    case enCHospitalImporterSaveItem932.HospitalAcquiredConditions:
                        this.initHospitalAcquiredConditions();
                        break;
                    case enCHospitalImporterSaveItem932.HospitalReadmissions:
                        this.initHospitalReadmissions();
                        break;
                    case enCHospitalImporterSaveItem932.HospitalPatientSatisfactions:
                        this.initHospitalPatientSatisfactions();
                        break;
                    case enCHospitalImporterSaveItem932.HospitalAcquiredInfections:
                        this.initHospitalAcquiredInfections();
                        break;
                    case enCHospitalImporterSaveItem932.HospitalDiseaseOutcomes:
                        this.initHospitalDiseaseOutcomes();
                        break;
                    case enCHospitalImporterSaveItem932.HospitalPatientDetails:
                        this.initHospitalPatientDetails();
                        break;
                    case enCHospitalImporterSaveItem932.HospitalScores:
                    // Scores and penalties share one loader. For the HAC import both are listed,
                    // so initHospitalHAC_Details runs twice and the second run reassigns the same
                    // collections.
                    case enCHospitalImporterSaveItem932.HospitalPenalties:
                        this.initHospitalHAC_Details();
                        break;
                }
            }
        }

        /// <summary>
        /// Fetches discharge records with zero keys and the All column set, groups them by
        /// HospitalID, and gives each cached hospital its group. Hospitals without records get an
        /// empty collection, which getRowProcessItem then searches and extends.
        /// </summary>
        private void initHospitalDischarges()
        {
            CEHospitalDischarge932s lEnum = CSCHospitalDischarge932.Instance().GetByForeignKey(
                0, 0, enColHospitalDischarge932.All);
            if (lEnum == null)
                lEnum = new CEHospitalDischarge932s();

            // HospitalID to that hospital's records, built in one pass so that assigning them
            // below is a dictionary lookup per hospital.
            Dictionary<int, CEHospitalDischarge932s> dictHopsitalReadmit = new Dictionary<int, CEHospitalDischarge932s>();
            CEHospitalDischarge932s hop;
            foreach (CEHospitalDischarge932 _hospitalDischarge932 in lEnum)
            {
                hop = null;
                if (dictHopsitalReadmit.ContainsKey(_hospitalDischarge932.HospitalID))
                {
                    hop = dictHopsitalReadmit[_hospitalDischarge932.HospitalID];
                }
                else
                {
                    hop = new CEHospitalDischarge932s();
                    dictHopsitalReadmit.Add(_hospitalDischarge932.HospitalID, hop);
                }
                hop.Add(_hospitalDischarge932);
            }

            CEHospital932 hospital;
            // Reading ImportHospitals here loads the hospital cache if it is not loaded yet.
            foreach (string str in ImportHospitals.Keys)
            {
                hospital = ImportHospitals[str];
                if (dictHopsitalReadmit.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalDischarges = dictHopsitalReadmit[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalDischarges = new CEHospitalDischarge932s(); ;
                }
            }
        }

        /// <summary>
        /// Same grouping as initHospitalDischarges for bed details, queried with three zero keys
        /// and -1. getRowProcessItem matches these by year and bed type.
        /// </summary>
        private void initHospitalBedDetails()
        {
            CEHospitalBedDetail932s lEnum = CSCHospitalBedDetail932.Instance().GetByForeignKey(
                0, 0,0, -1, enColHospitalBedDetail932.All);
            if (lEnum == null)
                lEnum = new CEHospitalBedDetail932s();

            Dictionary<int, CEHospitalBedDetail932s> dictHopsitalReadmit = new Dictionary<int, CEHospitalBedDetail932s>();
            CEHospitalBedDetail932s hop;
            foreach (CEHospitalBedDetail932 _hospitalBedDetail932 in lEnum)
            {
                hop = null;
                if (dictHopsitalReadmit.ContainsKey(_hospitalBedDetail932.HospitalID))
                {
                    hop = dictHopsitalReadmit[_hospitalBedDetail932.HospitalID];
                }
                else
                {
                    hop = new CEHospitalBedDetail932s();
                    dictHopsitalReadmit.Add(_hospitalBedDetail932.HospitalID, hop);
                }
                hop.Add(_hospitalBedDetail932);
            }

            CEHospital932 hospital;
            foreach (string str in ImportHospitals.Keys)
            {
                hospital = ImportHospitals[str];
                if (dictHopsitalReadmit.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalBedDetails = dictHopsitalReadmit[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalBedDetails = new CEHospitalBedDetail932s();
                }
            }
        }

        /// <summary>
        /// Same grouping for revenue and income records; rows later match them by year alone.
        /// </summary>
        private void initHospitalRevenueIncomes()
        {
            CEHospitalRevenueIncome932s lEnum = CSCHospitalRevenueIncome932.Instance().GetByForeignKey(
                0, 0, enColHospitalRevenueIncome932.All);
            if (lEnum == null)
                lEnum = new CEHospitalRevenueIncome932s();

            Dictionary<int, CEHospitalRevenueIncome932s> dictHopsitalReadmit = new Dictionary<int, CEHospitalRevenueIncome932s>();
            CEHospitalRevenueIncome932s hop;
            foreach (CEHospitalRevenueIncome932 _hospitalRevenueIncome932 in lEnum)
            {
                hop = null;
                if (dictHopsitalReadmit.ContainsKey(_hospitalRevenueIncome932.HospitalID))
                {
                    hop = dictHopsitalReadmit[_hospitalRevenueIncome932.HospitalID];
                }
                else
                {
                    hop = new CEHospitalRevenueIncome932s();
                    dictHopsitalReadmit.Add(_hospitalRevenueIncome932.HospitalID, hop);
                }
                hop.Add(_hospitalRevenueIncome932);
            }

            CEHospital932 hospital;
            foreach (string str in ImportHospitals.Keys)
            {
                hospital = ImportHospitals[str];
                if (dictHopsitalReadmit.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalRevenueIncomes = dictHopsitalReadmit[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalRevenueIncomes = new CEHospitalRevenueIncome932s();
                }
            }
        }

        /// <summary>
        /// Same grouping for operating costs, which rows match by year and operating cost type
        /// taken from the foreign key value.
        /// </summary>
        private void initHospitalOperatingCosts()
        {
            CEHospitalOperatingCost932s lEnum = CSCHospitalOperatingCost932.Instance().GetByForeignKey(
                0, 0, 0, enColHospitalOperatingCost932.All);
            if (lEnum == null)
                lEnum = new CEHospitalOperatingCost932s();

            Dictionary<int, CEHospitalOperatingCost932s> dictHopsitalReadmit = new Dictionary<int, CEHospitalOperatingCost932s>();
            CEHospitalOperatingCost932s hop;
            foreach (CEHospitalOperatingCost932 _hospitalOperatingCost932 in lEnum)
            {
                hop = null;
                if (dictHopsitalReadmit.ContainsKey(_hospitalOperatingCost932.HospitalID))
                {
                    hop = dictHopsitalReadmit[_hospitalOperatingCost932.HospitalID];
                }
                else
                {
                    hop = new CEHospitalOperatingCost932s();
                    dictHopsitalReadmit.Add(_hospitalOperatingCost932.HospitalID, hop);
                }
                hop.Add(_hospitalOperatingCost932);
            }

            CEHospital932 hospital;
            foreach (string str in ImportHospitals.Keys)
            {
                hospital = ImportHospitals[str];
                if (dictHopsitalReadmit.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalOperatingCosts = dictHopsitalReadmit[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalOperatingCosts = new CEHospitalOperatingCost932s();
                }
            }
        }

        /// <summary>
        /// Same grouping for purchase scores, matched later by year.
        /// </summary>
        private void initHospitalPurchaseScores()
        {
            CEHospitalPurchaseScore932s lEnum = CSCHospitalPurchaseScore932.Instance().GetByForeignKey(
                0, 0, enColHospitalPurchaseScore932.All);
            if (lEnum == null)
                lEnum = new CEHospitalPurchaseScore932s();

            Dictionary<int, CEHospitalPurchaseScore932s> dictHopsitalReadmit = new Dictionary<int, CEHospitalPurchaseScore932s>();
            CEHospitalPurchaseScore932s hop;
            foreach (CEHospitalPurchaseScore932 _hospitalPurchaseScore932 in lEnum)
            {
                hop = null;
                if (dictHopsitalReadmit.ContainsKey(_hospitalPurchaseScore932.HospitalID))
                {
                    hop = dictHopsitalReadmit[_hospitalPurchaseScore932.HospitalID];
                }
                else
                {
                    hop = new CEHospitalPurchaseScore932s();
                    dictHopsitalReadmit.Add(_hospitalPurchaseScore932.HospitalID, hop);
                }
                hop.Add(_hospitalPurchaseScore932);
            }

            CEHospital932 hospital;
            foreach (string str in ImportHospitals.Keys)
            {
                hospital = ImportHospitals[str];
                if (dictHopsitalReadmit.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalPurchaseScores = dictHopsitalReadmit[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalPurchaseScores = new CEHospitalPurchaseScore932s();
                }
            }
        }

        /// <summary>
        /// Same grouping for acquired conditions, matched later by year.
        /// </summary>
        private void initHospitalAcquiredConditions()
        {
            CEHospitalAcquiredCondition932s lEnum = CSCHospitalAcquiredCondition932.Instance().GetByForeignKey(
                0, 0, enColHospitalAcquiredCondition932.All);
            if (lEnum == null)
                lEnum = new CEHospitalAcquiredCondition932s();

            Dictionary<int, CEHospitalAcquiredCondition932s> dictHopsitalReadmit = new Dictionary<int, CEHospitalAcquiredCondition932s>();
            CEHospitalAcquiredCondition932s hop;
            foreach (CEHospitalAcquiredCondition932 _hospitalAcquiredCondition932 in lEnum)
            {
                hop = null;
                if (dictHopsitalReadmit.ContainsKey(_hospitalAcquiredCondition932.HospitalID))
                {
                    hop = dictHopsitalReadmit[_hospitalAcquiredCondition932.HospitalID];
                }
                else
                {
                    hop = new CEHospitalAcquiredCondition932s();
                    dictHopsitalReadmit.Add(_hospitalAcquiredCondition932.HospitalID, hop);
                }
                hop.Add(_hospitalAcquiredCondition932);
            }

            CEHospital932 hospital;
            foreach (string str in ImportHospitals.Keys)
            {
                hospital = ImportHospitals[str];
                if (dictHopsitalReadmit.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalAcquiredConditions = dictHopsitalReadmit[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalAcquiredConditions = new CEHospitalAcquiredCondition932s();
                }
            }
        }

        /// <summary>
        /// Same grouping for readmissions, matched later by year.
        /// </summary>
        private void initHospitalReadmissions()
        {
            CEHospitalReadmission932s lEnum = CSCHospitalReadmission932.Instance().GetByForeignKey(
                0, 0, enColHospitalReadmission932.All);
            if (lEnum == null)
                lEnum = new CEHospitalReadmission932s();

            Dictionary<int, CEHospitalReadmission932s> dictHopsitalReadmit = new Dictionary<int, CEHospitalReadmission932s>();
            CEHospitalReadmission932s hop;
            foreach (CEHospitalReadmission932 _hospitalReadmission932 in lEnum)
            {
                hop = null;
                if (dictHopsitalReadmit.ContainsKey(_hospitalReadmission932.HospitalID))
                {
                    hop = dictHopsitalReadmit[_hospitalReadmission932.HospitalID];
                }
                else
                {
                    hop = new CEHospitalReadmission932s();
                    dictHopsitalReadmit.Add(_hospitalReadmission932.HospitalID, hop);
                }
                hop.Add(_hospitalReadmission932);
            }

            CEHospital932 hospital;
            foreach (string str in ImportHospitals.Keys)
            {
                hospital = ImportHospitals[str];
                if (dictHopsitalReadmit.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalReadmissions = dictHopsitalReadmit[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalReadmissions = new CEHospitalReadmission932s();
                }
            }
        }

        /// <summary>
        /// Same grouping for patient satisfaction records, matched later by year.
        /// </summary>
        private void initHospitalPatientSatisfactions()
        {
            CEHospitalPatientSatisfaction932s lEnum = CSCHospitalPatientSatisfaction932.Instance().GetByForeignKey(
                0, 0, enColHospitalPatientSatisfaction932.All);
            if (lEnum == null)
                lEnum = new CEHospitalPatientSatisfaction932s();

            Dictionary<int, CEHospitalPatientSatisfaction932s> dictHopsitalReadmit = new Dictionary<int, CEHospitalPatientSatisfaction932s>();
            CEHospitalPatientSatisfaction932s hop;
            foreach (CEHospitalPatientSatisfaction932 _hospitalPatientSatisfaction932 in lEnum)
            {
                hop = null;
                if (dictHopsitalReadmit.ContainsKey(_hospitalPatientSatisfaction932.HospitalID))
                {
                    hop = dictHopsitalReadmit[_hospitalPatientSatisfaction932.HospitalID];
                }
                else
                {
                    hop = new CEHospitalPatientSatisfaction932s();
                    dictHopsitalReadmit.Add(_hospitalPatientSatisfaction932.HospitalID, hop);
                }
                hop.Add(_hospitalPatientSatisfaction932);
            }

            CEHospital932 hospital;
            foreach (string str in ImportHospitals.Keys)
            {
                hospital = ImportHospitals[str];
                if (dictHopsitalReadmit.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalPatientSatisfactions = dictHopsitalReadmit[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalPatientSatisfactions = new CEHospitalPatientSatisfaction932s();
                }
            }
        }

        /// <summary>
        /// Same grouping for acquired infections, matched later by year and infection type.
        /// </summary>
        private void initHospitalAcquiredInfections()
        {
            CEHospitalAcquiredInfection932s lEnum = CSCHospitalAcquiredInfection932.Instance().GetByForeignKey(
                0, 0, 0, enColHospitalAcquiredInfection932.All);
            if (lEnum == null)
                lEnum = new CEHospitalAcquiredInfection932s();

            Dictionary<int, CEHospitalAcquiredInfection932s> dictHopsitalReadmit = new Dictionary<int, CEHospitalAcquiredInfection932s>();
            CEHospitalAcquiredInfection932s hop;
            foreach (CEHospitalAcquiredInfection932 _hospitalAcquiredInfection932 in lEnum)
            {
                hop = null;
                if (dictHopsitalReadmit.ContainsKey(_hospitalAcquiredInfection932.HospitalID))
                {
                    hop = dictHopsitalReadmit[_hospitalAcquiredInfection932.HospitalID];
                }
                else
                {
                    hop = new CEHospitalAcquiredInfection932s();
                    dictHopsitalReadmit.Add(_hospitalAcquiredInfection932.HospitalID, hop);
                }
                hop.Add(_hospitalAcquiredInfection932);
            }

            CEHospital932 hospital;
            foreach (string str in ImportHospitals.Keys)
            {
                hospital = ImportHospitals[str];
                if (dictHopsitalReadmit.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalAcquiredInfections = dictHopsitalReadmit[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalAcquiredInfections = new CEHospitalAcquiredInfection932s();
                }
            }
        }

        /// <summary>
        /// Same grouping for disease outcomes, matched later by year and disease state.
        /// </summary>
        private void initHospitalDiseaseOutcomes()
        {
            CEHospitalDiseaseOutcome932s lEnum = CSCHospitalDiseaseOutcome932.Instance().GetByForeignKey(
                0, 0, 0, enColHospitalDiseaseOutcome932.All);
            if (lEnum == null)
                lEnum = new CEHospitalDiseaseOutcome932s();

            Dictionary<int, CEHospitalDiseaseOutcome932s> dictHospital = new Dictionary<int, CEHospitalDiseaseOutcome932s>();
            CEHospitalDiseaseOutcome932s hop;
            foreach (CEHospitalDiseaseOutcome932 _hospitalDiseaseOutcome932 in lEnum)
            {
                hop = null;
                if (dictHospital.ContainsKey(_hospitalDiseaseOutcome932.HospitalID))
                {
                    hop = dictHospital[_hospitalDiseaseOutcome932.HospitalID];
                }
                else
                {
                    hop = new CEHospitalDiseaseOutcome932s();
                    dictHospital.Add(_hospitalDiseaseOutcome932.HospitalID, hop);
                }
                hop.Add(_hospitalDiseaseOutcome932);
            }

            CEHospital932 hospital;
            foreach (string str in ImportHospitals.Keys)
            {
                hospital = ImportHospitals[str];
                if (dictHospital.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalDiseaseOutcomes = dictHospital[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalDiseaseOutcomes = new CEHospitalDiseaseOutcome932s();
                }
            }
        }

        /// <summary>
        /// Same grouping for patient details, matched later by year.
        /// </summary>
        private void initHospitalPatientDetails()
        {
            CEHospitalPatientDetail932s lEnum = CSCHospitalPatientDetail932.Instance().GetByForeignKey(
                0, 0, enColHospitalPatientDetail932.All);
            if (lEnum == null) lEnum = new CEHospitalPatientDetail932s();

            Dictionary<int, CEHospitalPatientDetail932s> dictHospital = new Dictionary<int, CEHospitalPatientDetail932s>();
            CEHospitalPatientDetail932s hop;
            foreach (CEHospitalPatientDetail932 _hospitalPatientDetail932 in lEnum)
            {
                hop = null;
                if (dictHospital.ContainsKey(_hospitalPatientDetail932.HospitalID))
                {
                    hop = dictHospital[_hospitalPatientDetail932.HospitalID];
                }
                else
                {
                    hop = new CEHospitalPatientDetail932s();
                    dictHospital.Add(_hospitalPatientDetail932.HospitalID, hop);
                }
                hop.Add(_hospitalPatientDetail932);
            }

            CEHospital932 hospital;
            foreach (string str in ImportHospitals.Keys)
            {
                hospital = ImportHospitals[str];
                if (dictHospital.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalPatientDetails = dictHospital[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalPatientDetails = new CEHospitalPatientDetail932s();
                }
            }
        }

        /// <summary>
        /// Loads scores and penalties for the run's ImportYear (0 when no detail record exists or
        /// no year input was found). It attaches each hospital's list, or an empty one, so HAC rows
        /// update existing entries.
        /// </summary>
        private void initHospitalHAC_Details()
        {
            int suitLegalCriteria = 0;              // none specified yet??
            // Score query arguments are the criteria value, 0 and the year; the penalty query
            // below passes the criteria value, the year and -1.
            CEHospitalScore932s score932s = CSCHospitalScore932.Instance().GetByForeignKey(suitLegalCriteria, 0, ImportDetail != null ? ImportDetail.ImportYear : (short)0);
            if (score932s == null) score932s = new CEHospitalScore932s();
            // cache lookup to memory
            Dictionary<int, CEHospitalScore932s> lookupScores = score932s.ToHospitalLookup();

            CEHospitalPenalty932s penalty932s = CSCHospitalPenalty932.Instance().GetByForeignKey(suitLegalCriteria, ImportDetail != null ? ImportDetail.ImportYear : (short)0, -1);
            if (penalty932s == null) penalty932s = new CEHospitalPenalty932s();
            // cache lookup to memory
            Dictionary<int, CEHospitalPenalty932s> lookupPenalties = penalty932s.ToHospitalLookup();

            foreach(string key in ImportHospitals.Keys)
            {
                CEHospital932 hospital = ImportHospitals[key];

                if (lookupScores.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalScores = lookupScores[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalScores = new CEHospitalScore932s();
                }

                if (lookupPenalties.ContainsKey(hospital.HospitalID))
                {
                    hospital.HospitalPenalties = lookupPenalties[hospital.HospitalID];
                }
                else
                {
                    hospital.HospitalPenalties = new CEHospitalPenalty932s();
                }
            }
        }
        
        /// <summary>
        /// Looks up the specific context item individually and salvages 
        /// it to append the heirarchy. If item is not existing, a new item 
        /// is created.
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="row"></param>
        /// <param name="rowIdentifier"></param>
        /// <returns></returns>
        private object getRowItem(ref IWorksheet ws, int row, string rowIdentifier)
        {
            // Every supported import type treats a row as one hospital identified by provider
            // number. A known hospital is marked modified so save includes it. An unknown
            // identifier creates a hospital with a temporary ID and caches it, so later rows with
            // the same identifier reuse it. Other types throw.
            object item = null;
            switch (ImportType)
            {
                case enCEDataImportType932.HospitalSave:
                case enCEDataImportType932.HospitalQualityCare:
                case enCEDataImportType932.HospitalMedicare:
                case enCEDataImportType932.HospitalPenalties:
                case enCEDataImportType932.HospitalHAC:
                case enCEDataImportType932.HospitalScorecardSync:
                    // Matches the lower-cased keys ImportHospitals is built with, so "Ab12" in the
                    // sheet finds a hospital stored as "AB12".
                    rowIdentifier = rowIdentifier.ToLower();        // provider values must be compared in lower case

                    #region Hospital
                    if (ImportHospitals.ContainsKey(rowIdentifier))
                    {
                        item = ImportHospitals[rowIdentifier];
                        ((CEHospital932)item).IsImportModified = true;
                    }
                    else
                    {
                        CEHospital932 tempItem = new CEHospital932();
                        tempItem.IsImportModified = true;               // because its new
                        tempItem.TempID = getUniqueTempID();            // get temporary id
                        item = tempItem;
                        // Cached under the same key, so a second row for this provider reaches the
                        // branch above instead of creating a duplicate.
                        ImportHospitals[rowIdentifier] = tempItem;
                    }
                    #endregion
                    break;
                default:
                    throw new InvalidOperationException("getRowItem :: not defined for type - " + ImportType.Value);
            }

            return item;
        }

        /// <summary>
        /// Sorts the data per key and apply to the hospital item
        /// As for secondary def.., if item already found in prior data to process
        /// that will be updated but only when conditions of last updated year is satisfied
        /// found in the definition ..
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parentItem"></param>
        /// <param name="year"></param>
        /// <param name="definition"></param>
        /// <returns></returns>
        private object getRowProcessItem(Type key, ref object parentItem, short? year,
            CDataForeignKey932 foreignKeyItem, CDataDefinitionDetail932 definitionDetail, List<string> metadataValues)
        {
            // Returns the object a definition type's mappings write into for this hospital. It is
            // the hospital itself for the hospital type; for child types it is the entry matching
            // the year (and the foreign key or condition where one applies), created and added to
            // the hospital's collection when missing. Callers must pass a year for child types,
            // which Process ensures by skipping rows without one.
            object item = null;
            // Every row item comes from getRowItem, so the parent is always a hospital here.
            CEHospital932 hospital = (CEHospital932)parentItem;

            if (key == typeof(CEHospital932))
            {
                item = hospital;
            }
            else if (key == typeof(CEHospitalDischarge932))
            {
                #region CEHospitalDischarge932
                CEHospitalDischarge932 hospitalDischarge932 = null;
                // A missing collection is created and attached to the hospital, so items added
                // below are saved with it.
                CEHospitalDischarge932s lHospitalDischarge932s = hospital.HospitalDischarges;
                if (hospital.HospitalDischarges == null)
                {
                    lHospitalDischarge932s = new CEHospitalDischarge932s();
                    hospital.HospitalDischarges = lHospitalDischarge932s;
                }
                foreach (CEHospitalDischarge932 _hospitalDischarge932 in lHospitalDischarge932s)
                {
                    // First match by year wins. With two stored entries for one year, only the
                    // first is ever updated.
                    if (_hospitalDischarge932.Year == year.Value)
                    {
                        hospitalDischarge932 = _hospitalDischarge932;
                        break;
                    }
                }

                if (hospitalDischarge932 == null)
                {
                    CEHospitalDischarge932 tempItem = new CEHospitalDischarge932();
                    tempItem.Year = year.Value;
                    hospitalDischarge932 = tempItem;
                    lHospitalDischarge932s.Add(hospitalDischarge932);
                }

                #region Special Import Value Summing
                // expects to be 1 value per Year-Medicare.. sum the N/A diff medicaid pops to one..
                if (!hospitalDischarge932.IsImportInitMedicaid)
                {
                    // Done once per discharge item per run, marked by IsImportInitMedicaid.
                    // processFinancialCell then adds each row's value to a total that starts from
                    // this run rather than from the stored figure.
                    hospitalDischarge932.Medicaid = null;            // remove previous pop
                    hospitalDischarge932.IsImportInitMedicaid = true;
                }
                #endregion

                item = hospitalDischarge932;
                #endregion
            }
            else if (key == typeof(CEHospitalBedDetail932))
            {
                #region CEHospitalBedDetail932
                CEHospitalBedDetail932 hospitalBedDetail932 = null;
                CEHospitalBedDetail932s lHospitalBedDetail932s = hospital.HospitalBedDetails;
                if (hospital.HospitalBedDetails == null)
                {
                    lHospitalBedDetail932s = new CEHospitalBedDetail932s();
                    hospital.HospitalBedDetails = lHospitalBedDetail932s;
                }
                foreach (CEHospitalBedDetail932 _hospitalBedDetail932 in lHospitalBedDetail932s)
                {
                    // Bed details are distinct per year and bed type, where the bed type is the
                    // foreign key value of the definition entry being parsed.
                    if (_hospitalBedDetail932.Year == year.Value &&
                        _hospitalBedDetail932.BedTypeID == foreignKeyItem.Value)
                    {
                        hospitalBedDetail932 = _hospitalBedDetail932;
                        break;
                    }
                }

                if (hospitalBedDetail932 == null)
                {
                    CEHospitalBedDetail932 tempItem = new CEHospitalBedDetail932();
                    tempItem.Year = year.Value;
                    // A new entry carries both keys, so a later row with the same year and bed
                    // type finds it.
                    tempItem.BedTypeID = foreignKeyItem.Value;
                    hospitalBedDetail932 = tempItem;
                    lHospitalBedDetail932s.Add(hospitalBedDetail932);
                }

                item = hospitalBedDetail932;
                #endregion
            }
            else if (key == typeof(CEHospitalRevenueIncome932))
            {
                #region CEHospitalRevenueIncome932
                CEHospitalRevenueIncome932 hospitalRevenueIncome932 = null;
                CEHospitalRevenueIncome932s lHospitalRevenueIncome932s = hospital.HospitalRevenueIncomes;
                if (hospital.HospitalRevenueIncomes == null)
                {
                    lHospitalRevenueIncome932s = new CEHospitalRevenueIncome932s();
                    hospital.HospitalRevenueIncomes = lHospitalRevenueIncome932s;
                }
                foreach (CEHospitalRevenueIncome932 _hospitalRevenueIncome932 in lHospitalRevenueIncome932s)
                {
                    if (_hospitalRevenueIncome932.Year == year.Value)
                    {
                        hospitalRevenueIncome932 = _hospitalRevenueIncome932;
                        break;
                    }
                }

                if (hospitalRevenueIncome932 == null)
                {
                    CEHospitalRevenueIncome932 tempItem = new CEHospitalRevenueIncome932();
                    tempItem.Year = year.Value;
                    hospitalRevenueIncome932 = tempItem;
                    lHospitalRevenueIncome932s.Add(hospitalRevenueIncome932);
                }

                item = hospitalRevenueIncome932;
                #endregion
            }
            else if (key == typeof(CEHospitalOperatingCost932))
            {
                #region CEHospitalOperatingCost932
                CEHospitalOperatingCost932 hospitalOperatingCost932 = null;
                CEHospitalOperatingCost932s lHospitalOperatingCost932s = hospital.HospitalOperatingCosts;
                if (hospital.HospitalOperatingCosts == null)
                {
                    lHospitalOperatingCost932s = new CEHospitalOperatingCost932s();
                    hospital.HospitalOperatingCosts = lHospitalOperatingCost932s;
                }
                foreach (CEHospitalOperatingCost932 _hospitalOperatingCost932 in lHospitalOperatingCost932s)
                {
                    // Operating costs are keyed by year and cost type from the foreign key value.
                    if (_hospitalOperatingCost932.Year == year.Value &&
                        _hospitalOperatingCost932.OperatingCostTypeID == foreignKeyItem.Value)
                    {
                        hospitalOperatingCost932 = _hospitalOperatingCost932;
                        break;
                    }
                }

                if (hospitalOperatingCost932 == null)
                {
                    CEHospitalOperatingCost932 tempItem = new CEHospitalOperatingCost932();
                    tempItem.Year = year.Value;
                    tempItem.OperatingCostTypeID = foreignKeyItem.Value;
                    hospitalOperatingCost932 = tempItem;
                    lHospitalOperatingCost932s.Add(hospitalOperatingCost932);
                }

                item = hospitalOperatingCost932;
                #endregion
            }
            else if (key == typeof(CEHospitalPurchaseScore932))
            {
                #region CEHospitalPurchaseScore932
                CEHospitalPurchaseScore932 hospitalPurchaseScore932 = null;
                CEHospitalPurchaseScore932s lHospitalPurchaseScore932s = hospital.HospitalPurchaseScores;
                if (hospital.HospitalPurchaseScores == null)
                {
                    lHospitalPurchaseScore932s = new CEHospitalPurchaseScore932s();
                    hospital.HospitalPurchaseScores = lHospitalPurchaseScore932s;
                }
                foreach (CEHospitalPurchaseScore932 _hospitalPurchaseScore932 in lHospitalPurchaseScore932s)
                {
                    if (_hospitalPurchaseScore932.Year == year.Value)
                    {
                        hospitalPurchaseScore932 = _hospitalPurchaseScore932;
                        break;
                    }
                }

                if (hospitalPurchaseScore932 == null)
                {
                    CEHospitalPurchaseScore932 tempItem = new CEHospitalPurchaseScore932();
                    tempItem.Year = year.Value;
                    hospitalPurchaseScore932 = tempItem;
                    lHospitalPurchaseScore932s.Add(hospitalPurchaseScore932);
                }

                item = hospitalPurchaseScore932;
                #endregion
            }
            else if (key == typeof(CEHospitalAcquiredCondition932))
            {
                #region CEHospitalAcquiredCondition932
                CEHospitalAcquiredCondition932 hospitalAcquiredCondition932 = null;
                CEHospitalAcquiredCondition932s lHospitalAcquiredCondition932s = hospital.HospitalAcquiredConditions;
                if (hospital.HospitalAcquiredConditions == null)
                {
                    lHospitalAcquiredCondition932s = new CEHospitalAcquiredCondition932s();
                    hospital.HospitalAcquiredConditions = lHospitalAcquiredCondition932s;
                }
                foreach (CEHospitalAcquiredCondition932 _hospitalAcquiredCondition932 in lHospitalAcquiredCondition932s)
                {
                    if (_hospitalAcquiredCondition932.Year == year.Value)
                    {
                        hospitalAcquiredCondition932 = _hospitalAcquiredCondition932;
                        break;
                    }
                }

                if (hospitalAcquiredCondition932 == null)
                {
                    CEHospitalAcquiredCondition932 tempItem = new CEHospitalAcquiredCondition932();
                    tempItem.Year = year.Value;
                    hospitalAcquiredCondition932 = tempItem;
                    lHospitalAcquiredCondition932s.Add(hospitalAcquiredCondition932);
                }

                item = hospitalAcquiredCondition932;
                #endregion
            }
            else if (key == typeof(CEHospitalReadmission932))
            {
                #region CEHospitalReadmission932
                CEHospitalReadmission932 hospitalReadmission932 = null;
                CEHospitalReadmission932s lHospitalReadmission932s = hospital.HospitalReadmissions;
                if (hospital.HospitalReadmissions == null)
                {
                    lHospitalReadmission932s = new CEHospitalReadmission932s();
                    hospital.HospitalReadmissions = lHospitalReadmission932s;
                }
                foreach (CEHospitalReadmission932 _hospitalReadmission932 in lHospitalReadmission932s)
                {
                    if (_hospitalReadmission932.Year == year.Value)
                    {
                        hospitalReadmission932 = _hospitalReadmission932;
                        break;
                    }
                }

                if (hospitalReadmission932 == null)
                {
                    CEHospitalReadmission932 tempItem = new CEHospitalReadmission932();
                    tempItem.Year = year.Value;
                    hospitalReadmission932 = tempItem;
                    lHospitalReadmission932s.Add(hospitalReadmission932);
                }

                item = hospitalReadmission932;
                #endregion
            }
            else if (key == typeof(CEHospitalPatientSatisfaction932))
            {
                #region CEHospitalPatientSatisfaction932
                CEHospitalPatientSatisfaction932 hospitalPatientSatisfaction932 = null;
                CEHospitalPatientSatisfaction932s lHospitalPatientSatisfaction932s = hospital.HospitalPatientSatisfactions;
                if (hospital.HospitalPatientSatisfactions == null)
                {
                    lHospitalPatientSatisfaction932s = new CEHospitalPatientSatisfaction932s();
                    hospital.HospitalPatientSatisfactions = lHospitalPatientSatisfaction932s;
                }
                foreach (CEHospitalPatientSatisfaction932 _hospitalPatientSatisfaction932 in lHospitalPatientSatisfaction932s)
                {
                    if (_hospitalPatientSatisfaction932.Year == year.Value)
                    {
                        hospitalPatientSatisfaction932 = _hospitalPatientSatisfaction932;
                        break;
                    }
                }

                if (hospitalPatientSatisfaction932 == null)
                {
                    CEHospitalPatientSatisfaction932 tempItem = new CEHospitalPatientSatisfaction932();
                    tempItem.Year = year.Value;
                    hospitalPatientSatisfaction932 = tempItem;
                    lHospitalPatientSatisfaction932s.Add(hospitalPatientSatisfaction932);
                }

                item = hospitalPatientSatisfaction932;
                #endregion
            }
            else if (key == typeof(CEHospitalAcquiredInfection932))
            {
                #region CEHospitalAcquiredInfection932
                CEHospitalAcquiredInfection932 hospitalAcquiredInfection932 = null;
                CEHospitalAcquiredInfection932s lHospitalAcquiredInfection932s = hospital.HospitalAcquiredInfections;
                if (hospital.HospitalAcquiredInfections == null)
                {
                    lHospitalAcquiredInfection932s = new CEHospitalAcquiredInfection932s();
                    hospital.HospitalAcquiredInfections = lHospitalAcquiredInfection932s;
                }
                foreach (CEHospitalAcquiredInfection932 _hospitalAcquiredInfection932 in lHospitalAcquiredInfection932s)
                {
                    // Infections are keyed by year and infection type from the foreign key value.
                    if (_hospitalAcquiredInfection932.Year == year.Value &&
                        _hospitalAcquiredInfection932.InfectionTypeID == foreignKeyItem.Value)
                    {
                        hospitalAcquiredInfection932 = _hospitalAcquiredInfection932;
                        break;
                    }
                }

                if (hospitalAcquiredInfection932 == null)
                {
                    CEHospitalAcquiredInfection932 tempItem = new CEHospitalAcquiredInfection932();
                    tempItem.Year = year.Value;
                    tempItem.InfectionTypeID = foreignKeyItem.Value;
                    hospitalAcquiredInfection932 = tempItem;
                    lHospitalAcquiredInfection932s.Add(hospitalAcquiredInfection932);
                }

                item = hospitalAcquiredInfection932;
                #endregion
            }
            else if (key == typeof(CEHospitalDiseaseOutcome932))
            {
                #region CEHospitalDiseaseOutcome932
                CEHospitalDiseaseOutcome932 hospitalDiseaseOutcome932 = null;
                CEHospitalDiseaseOutcome932s lHospitalDiseaseOutcome932s = hospital.HospitalDiseaseOutcomes;

                int? condition = null;
                // Needs at least one metadata mapping; the first metadata cell value, lower-cased,
                // selects the condition.
                string ordCondition = CLibraryUtils.ForceString(metadataValues[0]).ToLower();
                // The first metadata mapping's restriction maps allowed condition names to disease
                // state IDs; its values are cast to int below.
                Dictionary<string, object> conditionRestriction = definitionDetail.ProcessItemMetadataMappings[0].MappingRestriction;

                if (conditionRestriction.ContainsKey(ordCondition))
                    condition = (int)conditionRestriction[ordCondition];

                // An unlisted condition throws instead of producing a validation result, so it
                // ends the whole Process call.
                if (condition == null || !condition.HasValue)
                    throw new InvalidOperationException(string.Format("Condition of '{0}' is not allowed.", metadataValues[0]));

                if (hospital.HospitalDiseaseOutcomes == null)
                {
                    lHospitalDiseaseOutcome932s = new CEHospitalDiseaseOutcome932s();
                    hospital.HospitalDiseaseOutcomes = lHospitalDiseaseOutcome932s;
                }
                foreach (CEHospitalDiseaseOutcome932 _hospitalDiseaseOutcome932 in lHospitalDiseaseOutcome932s)
                {
                    // Outcomes are keyed by year and the resolved disease state ID.
                    if (_hospitalDiseaseOutcome932.Year == year.Value &&
                        _hospitalDiseaseOutcome932.DiseaseStateID == condition.Value)
                    {
                        hospitalDiseaseOutcome932 = _hospitalDiseaseOutcome932;
                        break;
                    }
                }

                if (hospitalDiseaseOutcome932 == null)
                {
                    CEHospitalDiseaseOutcome932 tempItem = new CEHospitalDiseaseOutcome932();
                    tempItem.Year = year.Value;
                    tempItem.DiseaseStateID = condition.Value;
                    hospitalDiseaseOutcome932 = tempItem;
                    lHospitalDiseaseOutcome932s.Add(hospitalDiseaseOutcome932);
                }

                item = hospitalDiseaseOutcome932;
                #endregion
            }
            else if (key == typeof(CEHospitalPatientDetail932))
            {
                #region CEHospitalPatientDetail932
                CEHospitalPatientDetail932 hospitalPatientDetail932 = null;
                CEHospitalPatientDetail932s lHospitalPatientDetail932s = hospital.HospitalPatientDetails;
                if (hospital.HospitalPatientDetails == null)
                {
                    lHospitalPatientDetail932s = new CEHospitalPatientDetail932s();
                    hospital.HospitalPatientDetails = lHospitalPatientDetail932s;
                }
                foreach (CEHospitalPatientDetail932 _hospitalPatientDetail932 in lHospitalPatientDetail932s)
                {
                    if (_hospitalPatientDetail932.Year == year.Value)
                    {
                        hospitalPatientDetail932 = _hospitalPatientDetail932;
                        break;
                    }
                }

                if (hospitalPatientDetail932 == null)
                {
                    CEHospitalPatientDetail932 tempItem = new CEHospitalPatientDetail932();
                    tempItem.Year = year.Value;
                    hospitalPatientDetail932 = tempItem;
                    lHospitalPatientDetail932s.Add(hospitalPatientDetail932);
                }

                item = hospitalPatientDetail932;
                #endregion
            }
            else if (key == typeof(CEHospitalScore932))
            {
                #region CEHospitalScore932
                CEHospitalScore932 hospitalScore932 = null;
                CEHospitalScore932s hospitalScore932s = hospital.HospitalScores;
                if (hospital.HospitalScores == null)
                {
                    hospitalScore932s = new CEHospitalScore932s();
                    hospital.HospitalScores = hospitalScore932s;        // important!!
                }
                foreach (CEHospitalScore932 cHospitalScore932 in hospitalScore932s)
                {
                    // Scores are keyed by year and score type from the foreign key value.
                    if (cHospitalScore932.Year == year.Value && cHospitalScore932.ScoreTypeID == foreignKeyItem.Value)
                    {
                        hospitalScore932 = cHospitalScore932;
                        break;
                    }
                }

                if (hospitalScore932 == null)
                {
                    CEHospitalScore932 tempItem = new CEHospitalScore932();
                    tempItem.Year = year.Value;
                    tempItem.ScoreTypeID = foreignKeyItem.Value;        // specific foreign key item steered into class
                    hospitalScore932 = tempItem;
                    hospitalScore932s.Add(hospitalScore932);
                }

                item = hospitalScore932;
                #endregion
            }
            else if (key == typeof(CEHospitalPenalty932))
            {
                #region CEHospitalPenalty932
                CEHospitalPenalty932 hospitalPenalty932 = null;
                CEHospitalPenalty932s lHospitalPenalty932s = hospital.HospitalPenalties;
                if (hospital.HospitalPenalties == null)
                {
                    lHospitalPenalty932s = new CEHospitalPenalty932s();
                    hospital.HospitalPenalties = lHospitalPenalty932s;
                }
                foreach (CEHospitalPenalty932 _hospitalPenalty932 in lHospitalPenalty932s)
                {
                    // Penalties are matched on year alone, one per hospital per year.
                    if (_hospitalPenalty932.Year == year.Value)
                    {
                        hospitalPenalty932 = _hospitalPenalty932;
                        break;
                    }
                }

                if (hospitalPenalty932 == null)
                {
                    CEHospitalPenalty932 tempItem = new CEHospitalPenalty932();
                    tempItem.Year = year.Value;
                    hospitalPenalty932 = tempItem;
                    lHospitalPenalty932s.Add(hospitalPenalty932);
                }

                item = hospitalPenalty932;
                #endregion
            }

            return item;
        }


        /// <summary>
        /// Parses a specific row, validating and populating its members
        /// </summary>
        /// <param name="mappings"></param>
        /// <param name="item"></param>
        /// <param name="ws"></param>
        /// <param name="row"></param>
        /// <param name="rowIdentifier"></param>
        /// <returns></returns>
        private CDataImportValidationResult932s parseRow(Type key, CDataDefinitionMapping932s mappings, object parentItem, object item, ref IWorksheet ws, int row, string rowIdentifier,
            bool isPopulateValid)
        {
            // Applies every mapping of one type to one item and returns its validation results; an
            // empty list means the row is valid for this type. The cell handler depends on the
            // import type: Save and QualityCare use processFinancialCell, ScorecardSync uses
            // processHospitalCell and HAC uses processHAC_Cell. The remaining types write values
            // directly, without the latest-year gate.
            CDataImportValidationResult932s results = new CDataImportValidationResult932s();

            enCEDataImportType932 type = ImportType.Value;       // obtain from import parent...

            foreach (CDataDefinitionMapping932 mapping in mappings)
            {
                CDataImportValidationResult932 result = null;

                // this ONLY applies to HOSPITAL current Provider type.. so no check on what Key type is being parsed...
                if (mapping.ColumnIndex == -1 && !mapping.HasColumnMappingSupport())
                {
                    // Input-backed mappings take the wizard value. Their errors carry row and
                    // column -1, since no cell is involved.
                    result = populateItemProperty(-1, -1, item, mapping, CLibraryUtils.ForceString(mapping.InputValue));
                }
                else
                {
                    IRange cell = getMappingCell(ref ws, row, mapping);
                    // Trimmed and restriction-mapped before any type-specific handling, so
                    // placeholder checks compare the cleaned text.
                    string cellText = sanitizeText(cell.Text, mapping);

                    switch (type)
                    {
                        case enCEDataImportType932.HospitalSave:
                        case enCEDataImportType932.HospitalQualityCare:
                            result = processFinancialCell(key, row, cell.Column, ref item, mapping, cellText, isPopulateValid);
                            break;
                        case enCEDataImportType932.HospitalScorecardSync:
                            result = processHospitalCell(key, row, cell.Column, ref item, mapping, cellText);
                            break;
                        case enCEDataImportType932.HospitalHAC:
                            result = processHAC_Cell(key, row, cell.Column, ref item, mapping, cellText, isPopulateValid, cell);
                            break;
                        default:
                            result = populateItemProperty(row, cell.Column, item, mapping, cellText);
                            break;
                    }

                    // DISTINCT PROP VALIDATION
                    if (mapping.IsEntityDistinctProp && Summary.IsImportValidation)
                    {
                        // Checked only in validation mode and only when the cell passed the other
                        // checks, so a row reports at most one error per mapping.
                        if (result == null)
                            result = Summary.ValidateDistinctRow(row, cell.Column, item, cellText);
                    }
                }

                if (result != null)
                {
                    results.Add(result);
                }
            }
            
            // pass the results into the validateresults
            if (Summary.IsImportValidation && results.Any())
            {
                // Marks the row so a later import run on the same Summary skips it (see the row
                // loop in Process).
                Summary.SetInvalidRow(row);
            }

            return results;
        }

        /// <summary>
        /// Normalizes a cell value before validation. It trims, turns line breaks into spaces,
        /// treats "." and "#N/A" as blank, and, when the mapping has a restriction table, replaces
        /// a listed value (matched in lower case) with its mapped value as text. A restriction of
        /// "yes" to 1 turns "Yes" into "1"; unlisted text passes through unchanged.
        /// </summary>
        private string sanitizeText(string text, CDataDefinitionMapping932 mappingDefinition)
        {
            text = CLibraryUtils.ForceString(text).Trim().Replace(Environment.NewLine, " ");

            // for Acquired Condition Rate MIN, and Patient Satisfaction Rate..
            if (text == "." || text == "#N/A") text = "";

            if (mappingDefinition != null && mappingDefinition.MappingRestriction != null && mappingDefinition.MappingRestriction.Any())
            {
                string lowercaseText = text.ToLower();
                if (mappingDefinition.MappingRestriction.ContainsKey(lowercaseText))
                {
                    text = mappingDefinition.MappingRestriction[lowercaseText] + "";
                }   
            }

            return text;
        }

        /// <summary>
        /// Turns "Yes" and "No" in any case into bool.TrueString and bool.FalseString so type
        /// conversion can parse them. Blank or other text is returned unchanged and is left for
        /// conversion or the required check to handle.
        /// </summary>
        private string sanitizeBooleanText(string text)
        {
            if ("Yes".Equals(text, StringComparison.InvariantCultureIgnoreCase))
                text = bool.TrueString;
            else if ("No".Equals(text, StringComparison.InvariantCultureIgnoreCase))
                text = bool.FalseString;

            return text;
        }

        /// <summary>
        /// Cell handler for the Save and QualityCare imports. Lookup columns on the hospital
        /// resolve state, city or type IDs first. Mappings marked IsValidateLatest are written only
        /// when the row is the latest for the item. Known placeholders become blank before
        /// populateItemProperty. Medicaid values for discharges are then added up.
        /// </summary>
        private CDataImportValidationResult932 processFinancialCell(Type key, int row, int col, ref object item, 
            CDataDefinitionMapping932 mappingDefinition, string cellText, bool isPopulate)
        {
            CDataImportValidationResult932 result = null;

            // Lookup mappings set the ID here; populateItemProperty then only validates them,
            // because it does not write lookup properties.
            if (mappingDefinition.IsLookup)
            {
                string searchStr = cellText.ToLower();

                if (key == typeof(CEHospital932))
                {
                    switch (mappingDefinition.PropertyColumnEnumValue)
                    {
                        case (int)enCHospitalSaveCEHospital932.StateID:
                            populateHospitalLookupItemValue((CEHospital932)item, mappingDefinition, searchStr, cellText);
                            break;

                        case (int)enCHospitalSaveCEHospital932.CityID:
                            populateHospitalLookupItemValue((CEHospital932)item, mappingDefinition, searchStr, cellText);
                            break;

                        case (int)enCHospitalSaveCEHospital932.HospitalTypeID:
                            populateHospitalLookupItemValue((CEHospital932)item, mappingDefinition, searchStr, cellText);
                            break;
                    }
                }
            }

            // A non-latest row still writes mappings that are not IsValidateLatest, but cannot
            // overwrite the latest-year values with older data.
            if (!mappingDefinition.IsValidateLatest || (mappingDefinition.IsValidateLatest && isPopulate == true))
            {
                // NATION FIX => INSERT FIX
                if (key == typeof(CEHospital932) &&
                    mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalQualityCareCEHospital932.ProviderNo &&
                    ((CEHospital932)item).ProviderNo == NATIONAL_PROVIDER_NO)
                {
                    // Keeps this provider number as stored instead of taking the cell text.
                    cellText = NATIONAL_PROVIDER_NO;
                }
                else
                {
                    if (key == typeof(CEHospitalAcquiredCondition932))
                    {
                        if (mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalSaveCEHospitalAcquiredCondition932.RateMin ||
                            mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalQualityCareCEHospitalAcquiredCondition932.RateMin ||
                            mappingDefinition.PropertyColumnEnumValue == (int)enCMadMedicareStateIDPCEHospitalAcquiredCondition932.RateMin)
                        {
                            // The exact text "Not Available" (case-sensitive) becomes blank, so a
                            // nullable rate is stored as null instead of failing numeric
                            // conversion.
                            if (cellText == "Not Available")
                                cellText = "";
                        }
                    }

                    if (key == typeof(CEHospitalReadmission932))
                    {
                        if (mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalSaveCEHospitalReadmission932.ReadmissionRate ||
                            mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalQualityCareCEHospitalReadmission932.ReadmissionRate ||
                            mappingDefinition.PropertyColumnEnumValue == (int)enCMadMedicareStateIDPCEHospitalReadmission932.ReadmissionRate)
                        {
                            if (cellText == "Not Available")
                                cellText = "";
                        }
                    }

                    if (key == typeof(CEHospitalPatientSatisfaction932))
                    {
                        if (mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalSaveCEHospitalPatientSatisfaction932.HCAHPSAboveCommunicationNurses ||
                            mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalQualityCareCEHospitalPatientSatisfaction932.HCAHPSAboveCommunicationNurses ||
                            mappingDefinition.PropertyColumnEnumValue == (int)enCMadMedicareStateIDPCEHospitalPatientSatisfaction932.HCAHPSAboveCommunicationNurses ||
                            mappingDefinition.PropertyColumnEnumValue == (int)enCMadMedicareStateIDPCEHospitalPatientSatisfaction932.HCAHPSAboveRecommendHospital)
                        {
                            // For these satisfaction measures "N/A" is blanked as well as "Not
                            // Available".
                            if (cellText == "Not Available" || cellText == "N/A")
                                cellText = "";
                        }
                    }

                    if (key == typeof(CEHospitalAcquiredInfection932) &&
                        mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalSaveCEHospitalAcquiredInfection932.CentralLineRate)
                    {
                        // Central line rate accepts the same two placeholders.
                        if (cellText == "Not Available" || cellText == "N/A")
                            cellText = "";
                    }

                    if (key == typeof(CEHospitalPurchaseScore932))
                    {
                        if (mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalSaveCEHospitalPurchaseScore932.OverallScore ||
                            mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalQualityCareCEHospitalPurchaseScore932.OverallScore)
                        {
                            // Overall score treats only "Not Available" as blank.
                            if (cellText == "Not Available")
                                cellText = "";
                        }
                    }
                }
                result = populateItemProperty(row, col, item, mappingDefinition, cellText);
            }

            if (key == typeof(CEHospitalDischarge932) && mappingDefinition.PropertyColumnExtEnumValue == (int)enCMedicaidMedicarePopulationFlag.Medicaid)
            {
                // pop fix different to Medicare...
                CEHospitalDischarge932 hospitalDischarge = (CEHospitalDischarge932)item;
                // Runs for the Medicaid-flagged discharge mapping whether or not the gate above
                // let the value through. It adds the discharge's current ImportTempMedicaid to
                // Medicaid, starting from 0. With the reset done once in getRowProcessItem, two
                // rows of 120 and 30 for one hospital and year give 150.
                if (hospitalDischarge.ImportTempMedicaid != null)
                {
                    if (hospitalDischarge.ImportTempMedicaid != null)
                    {
                        if (hospitalDischarge.Medicaid == null || hospitalDischarge.Medicaid == null)
                        {
                            hospitalDischarge.Medicaid = 0;
                        }
                        hospitalDischarge.Medicaid += hospitalDischarge.ImportTempMedicaid.Value;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Cell handler for the scorecard sync import. It resolves lookup IDs, converts Yes/No for
        /// the rural location flag, and writes every mapping without the latest-year gate. The key
        /// type is not checked, because this import only writes hospitals.
        /// </summary>
        private CDataImportValidationResult932 processHospitalCell(Type key, int row, int col, ref object item, 
            CDataDefinitionMapping932 mappingDefinition, string cellText)
        {
            CDataImportValidationResult932 result = null;
            CEHospital932 hospital = (CEHospital932)item;

            if (mappingDefinition.IsLookup)
            {
                string searchStr = cellText.ToLower();

                switch (mappingDefinition.PropertyColumnEnumValue)
                {
                    case (int)enCHospitalSaveCEHospital932.StateID:
                        populateHospitalLookupItemValue(hospital, mappingDefinition, searchStr, cellText);
                        break;

                    case (int)enCHospitalSaveCEHospital932.CityID:
                        populateHospitalLookupItemValue(hospital, mappingDefinition, searchStr, cellText);
                        break;

                    case (int)enCHospitalSaveCEHospital932.HospitalTypeID:
                        populateHospitalLookupItemValue(hospital, mappingDefinition, searchStr, cellText);
                        break;
                }
            }
            else if(mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalScorecardSyncCEHospital932.IsRuralLocation)
            {
                // resolve tri-boolean text value to boolean value..
                cellText = sanitizeBooleanText(cellText);
            }

            // Lookups still go through here for their required and length checks; the property
            // itself was set by populateHospitalLookupItemValue.
            result = populateItemProperty(row, col, item, mappingDefinition, cellText);

            return result;
        }

        /// <summary>
        /// Cell handler for the HAC import. It works like processFinancialCell with the same lookup
        /// handling and latest-year gate, but with placeholders for scores and penalties. Here the
        /// placeholder is "Not available" with a lower-case a, and matching is case-sensitive.
        /// </summary>
        private CDataImportValidationResult932 processHAC_Cell(Type key, int row, int col, ref object item,
            CDataDefinitionMapping932 mappingDefinition, string cellText, bool isPopulate, IRange cell)
        {
            CDataImportValidationResult932 result = null;

            if (mappingDefinition.IsLookup)
            {
                string searchStr = cellText.ToLower();

                if (key == typeof(CEHospital932))
                {
                    switch (mappingDefinition.PropertyColumnEnumValue)
                    {
                        case (int)enCHospitalSaveCEHospital932.StateID:
                            populateHospitalLookupItemValue((CEHospital932)item, mappingDefinition, searchStr, cellText);
                            break;

                        case (int)enCHospitalSaveCEHospital932.CityID:
                            populateHospitalLookupItemValue((CEHospital932)item, mappingDefinition, searchStr, cellText);
                            break;

                        case (int)enCHospitalSaveCEHospital932.HospitalTypeID:
                            populateHospitalLookupItemValue((CEHospital932)item, mappingDefinition, searchStr, cellText);
                            break;
                    }
                }
            }

            if (!mappingDefinition.IsValidateLatest || (mappingDefinition.IsValidateLatest && isPopulate == true))
            {
                // NATION FIX => INSERT FIX
                if (key == typeof(CEHospital932) &&
                    mappingDefinition.PropertyColumnEnumValue == (int)enCHospitalQualityCareCEHospital932.ProviderNo &&
                    ((CEHospital932)item).ProviderNo == NATIONAL_PROVIDER_NO)
                {
                    cellText = NATIONAL_PROVIDER_NO;
                }
                else
                {
                    if (key == typeof(CEHospitalScore932) &&
                        mappingDefinition.PropertyColumnEnumValue == (int)enCMadMedicareStateIDPCEHospitalScore932.ValueDifference &&
                        cellText == "Not available")
                    {
                        cellText = "";
                    }
                    else if (key == typeof(CEHospitalPenalty932))
                    {
                        // Excluded is blanked when not available, then Yes/No becomes a boolean
                        // string, so a blank stays blank and goes to the nullable or required
                        // check.
                        if (mappingDefinition.PropertyColumnEnumValue == (int)enCMadMedicareStateIDPCEHospitalPenalty932.Excluded)
                        {
                            if (cellText == "Not available")
                                cellText = "";

                            // H.AC Discrepancy Fix => resolve tri-boolean text value to boolean value..
                            cellText = sanitizeBooleanText(cellText);
                        }
                        else if (mappingDefinition.PropertyColumnEnumValue == (int)enCMadMedicareStateIDPCEHospitalPenalty932.NetFinalPayRate ||
                            mappingDefinition.PropertyColumnEnumValue == (int)enCMadMedicareStateIDPCEHospitalPenalty932.NetPayBonus)
                        {
                            // Blank text stays blank. Otherwise the placeholder becomes blank and
                            // any other value is replaced by the cell's raw value.
                            if (cellText != "")
                            {
                                if (cellText == "Not available")
                                {
                                    cellText = "";
                                }
                                else
                                {
                                    cellText = CLibraryUtils.ForceString(cell.Value);           // get from the raw value to avoid rounding
                                }
                            }
                        }
                    }

                }

                result = populateItemProperty(row, col, item, mappingDefinition, cellText);
            }

            return result;
        }

        /// <summary>
        /// Turns a sheet name into an ID on the hospital. A known name (lower-case match) gives its
        /// stored ID. An unknown non-blank name creates a cached item with a new temporary ID and
        /// the sheet's original spelling. Blank text sets the ID to null. A cached item whose
        /// stored ID is 0 supplies its negative temporary ID instead, which configureSaveItem swaps
        /// for the stored ID before saving.
        /// </summary>
        private void populateHospitalLookupItemValue(CEHospital932 item, CDataDefinitionMapping932 mappingDefinition, string searchStr, string cellText)
        {
            switch (mappingDefinition.PropertyColumnEnumValue)
            {
                #region StateID
                case (int)enCHospitalSaveCEHospital932.StateID:
                    {
                        CEState932 state = null;
                        if (LookupStates.ContainsKey(searchStr))
                        {
                            state = LookupStates[searchStr];
                        }
                        else if (searchStr != "")
                        {
                            CEState932 tempItem = new CEState932();
                            tempItem.IsImportModified = true;
                            tempItem.TempID = getUniqueTempID();
                            tempItem.Name = cellText;               
                            state = tempItem;

                            // Caching under the lower-cased text makes later rows with the same
                            // name, in any case, reuse this temporary ID, so one state is created
                            // per distinct name.
                            LookupStates[searchStr] = state;
                        }

                        if (state != null)
                        {
                            item.StateID = state.StateID == 0 ? state.TempID : state.StateID;           // if not saved, the temp ID will steered
                        }
                        else
                        {
                            item.StateID = null;
                        }
                    }
                    break;
                #endregion StateID

                #region CityID
                case (int)enCHospitalSaveCEHospital932.CityID:
                    {
                        CECity932 city = null;
                        if (LookupCities.ContainsKey(searchStr))
                        {
                            city = LookupCities[searchStr];
                        }
                        else if (searchStr != "")
                        {
                            CECity932 tempItem = new CECity932();
                            tempItem.IsImportModified = true;
                            tempItem.TempID = getUniqueTempID();
                            tempItem.Name = cellText;
                            city = tempItem;

                            LookupCities[searchStr] = city;
                        }

                        if (city != null)
                        {
                            item.CityID = city.CityID == 0 ? city.TempID : city.CityID;
                        }
                        else
                        {
                            item.CityID = null;
                        }
                    }
                    break;
                #endregion CityID

                #region HospitalTypeID
                case (int)enCHospitalSaveCEHospital932.HospitalTypeID:
                    {
                        CEHospitalType932 hospitalType = null;
                        if (LookupHospitalTypes.ContainsKey(searchStr))
                        {
                            hospitalType = LookupHospitalTypes[searchStr];
                        }
                        else if (searchStr != "")
                        {
                            CEHospitalType932 tempItem = new CEHospitalType932();
                            tempItem.IsImportModified = true;
                            tempItem.TempID = getUniqueTempID();
                            tempItem.Name = cellText;
                            hospitalType = tempItem;

                            LookupHospitalTypes[searchStr] = hospitalType;
                        }

                        if (hospitalType != null)
                        {
                            item.HospitalTypeID = hospitalType.HospitalTypeID == 0 ? hospitalType.TempID : hospitalType.HospitalTypeID;
                        }
                        else
                        {
                            item.HospitalTypeID = null;
                        }
                    }
                    break;
                    #endregion HospitalTypeID
            }
        }

        // HandleItemPropertyValidation..
        private CDataImportValidationResult932 populateItemProperty(int row, int col, object item, CDataDefinitionMapping932 mappingDefinition, string cellText)
        {
            // Validates the text against one mapping and, when it passes, converts it and writes
            // it by reflection. The checks run in order, and only the first failure is reported:
            // required-but-blank (unless nullable), then maximum length, then numeric range.
            // Lookup properties are validated but never written here.
            CDataImportValidationResult932 result = null;
            
            // ISSUE: BY DEFAULT, WHEN ISLOOKUP, THEN THE COMPONENT WILL HAVE TO HANDLE THE LOOKUP..

            if (!mappingDefinition.IsNullable && mappingDefinition.IsRequired && cellText == "")
            {
                // Only non-nullable required mappings reject blank text; a nullable one accepts
                // blank and is written as null below.
                result = getValidationResult(row, col, "Blank/empty value specified; required field.", mappingDefinition, enCDataImportValidationError932.Required);
            }
            else if (mappingDefinition.MaxLength > 0 && cellText.Length > mappingDefinition.MaxLength)
            {
                result = getValidationResult(row, col, string.Format(
                    "Exceeds max length of {0} characters; actual length {1}.", mappingDefinition.MaxLength, cellText.Length), mappingDefinition);
            }
            else if(mappingDefinition.IsRestrictNumericRange && cellText != "")
            {
                // Text that is not numeric skips the range check here and fails later in type
                // conversion.
                double? doubleVal = CUtils.ForceDoubleN(cellText, null);
                double? minRange = null;
                double? maxRange = null;
                if (mappingDefinition.RangeMinValue != null && mappingDefinition.RangeMinValue.HasValue)
                        minRange = mappingDefinition.RangeMinValue.Value;
                
                if (mappingDefinition.RangeMaxValue != null && mappingDefinition.RangeMaxValue.HasValue)
                        maxRange = mappingDefinition.RangeMaxValue.Value;

                if (doubleVal != null && doubleVal.HasValue)
                { 
                    if((minRange != null && minRange.HasValue && doubleVal.Value < minRange.Value) ||
                        (maxRange != null && maxRange.HasValue && doubleVal.Value > maxRange.Value))
                    {
                        // An open bound prints as empty: with only a minimum of 0, "-5" reports
                        // "between 0 and ".
                        result = getValidationResult(row, col, string.Format(
                            "Value exceeds min and max range; must be between {0} and {1}.", minRange, maxRange), mappingDefinition);
                    }
                }
            }

            if (!mappingDefinition.IsLookup && result == null)
            {
                object o = null;
                // A blank nullable value is written as null instead of being converted.
                if (mappingDefinition.IsNullable && cellText == "")
                {
                    o = null;
                }
                else
                {
                    try
                    {
                        // A conversion exception becomes a validation result with its message, and
                        // the property is left unchanged.
                        o = CUtils.ConvertType(cellText, mappingDefinition.GetPropertyType());
                    }
                    catch (Exception ex)
                    {
                        result = getValidationResult(row, col, ex.Message, mappingDefinition);
                    }
                }
               
                if (result == null)
                    mappingDefinition.Property.SetValue(item, o, null);
            }

            return result;
        }

        /// <summary>
        /// Wraps a message with its 0-based row and column. The error type defaults to NotAvailable
        /// unless the caller passes one, as the required check does.
        /// </summary>
        private CDataImportValidationResult932 getValidationResult(int row, int col, string message, CDataDefinitionMapping932 mappingDefinition, enCDataImportValidationError932 errorType = enCDataImportValidationError932.NotAvailable)
        {
            return new CDataImportValidationResult932() { RowIndex = row, ColumnIndex = col, Error = message, ErrorType = errorType };
        }



        /// <summary>
        /// Gets the specific cell that will be set of the mapping column index
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="mapping"></param>
        /// <returns></returns>
        private IRange getMappingCell(ref IWorksheet ws, int row, CDataDefinitionMapping932 mapping)
        {
            // A null mapping gives a null cell. The mapping's ColumnIndex must already be resolved
            // by Process.
            IRange cell = null;
            if (mapping != null)
            {
                cell = ws.Cells[row, mapping.ColumnIndex];
            }

            return cell;
        }

        /// <summary>
        /// Used for generating a temporary ID for new/non-populated items on the lookup
        /// tables. This is due to the fact the application uses a hash lookup table as a bridge
        /// to create/link each data item, and to ensure each one will have a unique id, that
        /// can be compared.
        /// </summary>
        /// <returns></returns>
        private int getUniqueTempID()
        {
            // Post-decrement hands out the current value first: -1, then -2, then -3 after Init.
            return m_tempUniqueID--;
        }

        /// <summary>
        /// This handles the saving of the data. Independent model hierarchies are 
        /// created and a seek-update process is initiated by rerunning the definition
        /// parser to obtain the lookup
        /// </summary>
        private void save(ref CImportResult932 result, List<enCHospitalImporterSaveItem932> saveComponents)
        {
            // TEMP STORE FOR PERSISTED ITEMS STATE, CITIES AND HOSPITAL TYPES
            Dictionary<int, int> lookupStateTempID = new Dictionary<int, int>();
            // save persists in dependency order: states, cities and hospital types first, then
            // hospitals that refer to them. These three dictionaries map each temporary negative
            // ID to the stored ID that the matching save returned, and configureSaveItem uses them
            // to rewrite hospital references.
            Dictionary<int, int> lookupCityTempID = new Dictionary<int, int>();
            Dictionary<int, int> lookupHospitalTypeTempID = new Dictionary<int, int>();

            // NOTE: LOCATION RELATED LOOKUPS WILL ALWAYS BE STATE, CITY, THEN HOSPITAL TYPE...
            #region States
            saveImportDetail(null, "Updating State data...");

            // ALWAYS CREATE NEW IF NO MATCH; lazy load, and just save the collection directly... while
            // mapping TEMP ID from item created and its persist ID...
            CEState932s lStates = new CEState932s();
            // Only entries flagged IsImportModified are saved; the caches clear that flag on load,
            // so these are the names created during parsing.
            foreach (string key in LookupStates.Keys)
            {
                CEState932 state = LookupStates[key];
                if (state.IsImportModified)
                {
                    lStates.Add(state);
                }
            }

            if (lStates.Any())
            {
                // The returned collection replaces the local one. The remapping below relies on
                // each returned item carrying both its TempID and its new StateID.
                lStates = CSCState932.Instance().SaveImport(CAppManager.AppSettings, lStates, "import save");
                Summary.ImportCountNewStates = lStates.Count;
                result.AppendMessage(string.Format("*States: {0} new item(s).", Summary.ImportCountNewStates));
            }
            #endregion States


            #region Cities
            saveImportDetail(null, "Updating City data...");

            // ALWAYS CREATE NEW IF NO MATCH; lazy load, and just save the collection directly... while
            // mapping TEMP ID from item created and its persist ID...
            CECity932s lCities = new CECity932s();
            foreach (string key in LookupCities.Keys)
            {
                CECity932 city = LookupCities[key];
                if (city.IsImportModified)
                {
                    lCities.Add(city);
                }
            }

            if (lCities.Any())
            {
                // Same save-and-replace step for cities; counts and messages are produced only
                // when something new was found.
                lCities = CSCCity932.Instance().SaveImport(CAppManager.AppSettings, lCities, "import save");
                Summary.ImportCountNewCities = lCities.Count;
                result.AppendMessage(string.Format("*Cities: {0} new item(s).", Summary.ImportCountNewCities));
            }
            #endregion Cities


            #region Hospital Ownership
            saveImportDetail(null, "Updating hospital ownership data...");

            // ALWAYS CREATE NEW IF NO MATCH; lazy load, and just save the collection directly... while
            // mapping TEMP ID from item created and its persist ID...
            CEHospitalType932s lHospitalTypes = new CEHospitalType932s();
            foreach (string key in LookupHospitalTypes.Keys)
            {
                CEHospitalType932 item = LookupHospitalTypes[key];
                if (item.IsImportModified)
                {
                    lHospitalTypes.Add(item);
                }
            }

            if (lHospitalTypes.Any())
            {
                // Same step for hospital types; unlike states and cities, no Summary counter is
                // set for them.
                lHospitalTypes = CSCHospitalType932.Instance().SaveImport(CAppManager.AppSettings, lHospitalTypes, "import save");
                result.AppendMessage(string.Format("*Hospital Types: {0} new item(s).", lHospitalTypes.Count));
            }
            #endregion Hospital Ownership

            #region Update TempData
            // Only negative temporary IDs are mapped; items whose TempID is 0 or positive are
            // skipped.
            foreach (CEState932 state in lStates)
            {
                if (isTempID(state.TempID))
                {
                    lookupStateTempID[state.TempID] = state.StateID;
                }
            }

            foreach (CECity932 city in lCities)
            {
                if (isTempID(city.TempID))
                {
                    lookupCityTempID[city.TempID] = city.CityID;
                }
            }

            foreach (CEHospitalType932 item in lHospitalTypes)
            {
                if (isTempID(item.TempID))
                {
                    lookupHospitalTypeTempID[item.TempID] = item.HospitalTypeID;
                }
            }
            #endregion

            #region Hospital
            CEHospital932s lHospitals = new CEHospital932s();
            foreach (string key in ImportHospitals.Keys)
            {
                CEHospital932 hospital = ImportHospitals[key];

                // Only hospitals touched by a row are saved. Untouched cached hospitals keep
                // IsImportModified false from loading.
                if (hospital.IsImportModified)
                {
                    // Must run after the remapping above, so that no negative lookup ID reaches
                    // the hospital save.
                    configureSaveItem(hospital, lookupStateTempID, lookupCityTempID, lookupHospitalTypeTempID);

                    // UPDATE THE LAST UPDATED YEAR OF THE HOSPITAL POPULATION... (SO WE KNOW WHAT HAS BEEN IMPORTED LATER)
                    bool iterLUY = false;
                    switch (ImportType)
                    {
                        case enCEDataImportType932.HospitalSave:
                        case enCEDataImportType932.HospitalQualityCare:
                            iterLUY = true;
                            break;
                        default:
                            break;
                    }
                    // Save and QualityCare imports raise LastUpdatedYear to the highest row year
                    // seen. With 2019 stored and rows up to 2021 it becomes 2021. ImportTempYear
                    // started from LastUpdatedYear, so it is never lower for existing hospitals.
                    if (iterLUY)
                    {
                        if (hospital.LastUpdatedYear == null || !hospital.LastUpdatedYear.HasValue ||
                           (hospital.ImportTempYear != null && hospital.ImportTempYear.HasValue && hospital.LastUpdatedYear.Value < hospital.ImportTempYear.Value))
                        {
                            hospital.LastUpdatedYear = hospital.ImportTempYear;
                        }
                    }

                    lHospitals.Add(hospital);
                }
            }

            saveImportDetail(null, "Updating hospital data...");

            // Saves hospitals together with the child collections named by saveComponents, and
            // passes the detail record and a final true flag to the service.
            lHospitals = CSCHospital932.Instance().SaveImport(CAppManager.AppSettings, ImportDetail, lHospitals, saveComponents, "import save", true);

            // Hospitals created in getRowItem carry negative TempIDs and count as new. The rest
            // count as updates, e.g. 5 of 12 with negative IDs gives "5 new, 7 update".
            int tempCount = lHospitals.Where(o => isTempID(o.TempID)).Count();
            int persistCount = lHospitals.Count - tempCount;
            Summary.ImportCountNewHospitals = tempCount;
            Summary.ImportCountUpdateHospitals = persistCount;

            result.AppendMessage(string.Format("*Hospital: {0} new item(s), {1} update item(s).", tempCount, persistCount));
            #endregion Hospital
        }

        /// <summary>
        /// Substitutes temp references to its equal on out of scope
        /// references if out-of-scope... 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="lookupStateTempID"></param>
        /// <param name="lookupCityTempID"></param>
        /// <param name="lookupHospitalTypeTempID"></param>
        private void configureSaveItem(CEHospital932 item, Dictionary<int, int> lookupStateTempID, Dictionary<int, int> lookupCityTempID, Dictionary<int, int> lookupHospitalTypeTempID)
        {
            // Each non-null negative ID is replaced through its dictionary. A temporary ID missing
            // from the dictionary makes the indexer throw KeyNotFoundException, which aborts the
            // save. Stored IDs are left as they are.
            if (item.StateID != null && item.StateID.HasValue)
            {
                if (isTempID(item.StateID.Value))
                {
                    item.StateID = lookupStateTempID[item.StateID.Value];
                }
            }

            if (item.CityID != null && item.CityID.HasValue)
            {
                if (isTempID(item.CityID.Value))
                {
                    item.CityID = lookupCityTempID[item.CityID.Value];
                }
            }

            if (item.HospitalTypeID != null && item.HospitalTypeID.HasValue)
            {
                if (isTempID(item.HospitalTypeID.Value))
                {
                    item.HospitalTypeID = lookupHospitalTypeTempID[item.HospitalTypeID.Value];
                }
            }
        }

        /// <summary>
        /// If parsed items are false and exists in the DB, then we'll be using the TemporaryID in LookupCity, LookupState AND LookupHospitalType
        /// and we should REMAP to the persistent ID on the resulting collection.
        /// If item was created new, then the TemporaryID will be left as is..
        /// </summary>
        /// <param name="id"></param>
        private bool isTempID(int id)
        {
            // Zero and positive IDs count as stored, so entities with a zero ID are never
            // remapped.
            return id < 0;
        }
        #endregion



        #region Methods (utility)

        /// <summary>
        /// This is used for removing temp files and clean up the object
        /// </summary>
        public void Cleanup()
        {
            // Releases the workbook, deletes the uploaded file except in validate-only mode, and
            // clears the file and type settings so the instance must be set up and go through Init
            // again. The import detail and the lookup caches are not cleared.
            closeWorkbook();

            if (!IsValidateImportFile)
            {
                CUtils.DeleteFile(ImportFilePath);
            }

            ImportType = null;
            ImportFilePath = null;
            ImportFileOriginalName = "";
            DataDefinition = new CDataImportDefinition932();
        }

        /// <summary>
        /// Gets the duration between the start perf time
        /// </summary>
        private string getDuration()
        {
            // Whole minutes plus the remaining seconds rounded to two places; 125.5 seconds gives
            // "2 min, 5.5 sec". "NA" is overwritten before it is returned.
            string duration = "NA";

            TimeSpan ts = DateTime.Now - m_perfStartTime;
            duration = string.Format("{0} min, {1} sec", Math.Floor(ts.TotalMinutes), Math.Round( ((ts.TotalMinutes - Math.Floor(ts.TotalMinutes))*60.0),2));

            return duration;
        }


        // HELPER METHODS

        /// <summary>
        /// Closes the internal spreadsheet document if it is open
        /// </summary>
        private void closeWorkbook()
        {
            // Errors from Close are ignored, and the field is cleared in every case so the
            // Workbook getter can reopen the file later.
            if (m_workbook != null)
            {
                try
                {
                    m_workbook.Close();
                }
                catch (Exception)
                { }
                finally
                {
                    m_workbook = null;
                }
            }
        }
        #endregion
    }
}
