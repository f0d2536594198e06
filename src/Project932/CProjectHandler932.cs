/*
 * Customizes the shared web application base for this project by extending the base handler's
 * routes, settings, client-side script, form metadata, redirects, downloads, stylesheet tokens and
 * include files. Most overrides call the base implementation first and then add or override
 * entries. Platforms, classification roles and score types are read through the cache manager and
 * loaded from their service clients only on a cache miss, and GetEntitiesRenderer embeds all three
 * into the generated script. The constructor installs a CUserHandler932, which the UserManager
 * property relies on when it casts the base value. Download and redirect lookups read request
 * query values and fall back to the base handler for keys they do not recognize.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Welravia.Library;
using Welravia.Library.Utils;
using Welravia.Library.Entities;
using Welravia.Web.Utils;
using Welravia.Web.Library.AppManager;
using Welravia.Web.Library.Control;
using Welravia.Web.Library.Control.WebService;
using Project932.Business.Entities;
using Project932.Business.Service;
using Project932.Service.Client;
using Project932.Charting;
using Base.Business.Entities;
using Base.Service.Client;
using WebApplication.Base;
using WebApplication.Base.Utils;


namespace Project932
{
    public class CProjectHandler932 : CProjectHandlerBase
    {
		public const int ACCOUNT_ACTIVATION_NUM_DAYS = 30; // Remember to adjust resend logic when changing this parameter
		public const string COMPANY_NAME = "Northbeam";
		/// <summary>
		/// Reads the platform list from the cache. On a miss it loads every row through the service
		/// client, substitutes an empty collection when the client returns null, and stores the
		/// result, so callers never receive null. ClassificationPlatformRoles and ScoreTypes below
		/// follow the same steps.
		/// </summary>
		public CEPlatforms Platforms
		{
			get
			{
				CEPlatforms loadedEntities = CCacheManager.GetCacheItemEntityList<CEPlatforms>();
				if (loadedEntities == null) {
					loadedEntities = CSCPlatform.Instance().GetByForeignKey(0, 0, enColPlatform.ALL_COLUMNS, true, 0, 0);
					if (loadedEntities == null)
					{
						loadedEntities = new CEPlatforms();
					}
					// The empty fallback is stored too, so the next read can be answered from the
					// cache instead of calling the service again.
					CCacheManager.SetAbsoluteCacheItemEntityList<CEPlatforms>(loadedEntities);
				}
				return loadedEntities;
			}
		}
		/// <summary>
		/// Same cache-then-service steps as Platforms; this client's lookup takes an extra null
		/// argument before the column selector.
		/// </summary>
		public CEClassificationPlatformRoles ClassificationPlatformRoles
		{
			get
			{
				CEClassificationPlatformRoles loadedEntities = CCacheManager.GetCacheItemEntityList<CEClassificationPlatformRoles>();
				if (loadedEntities == null) {
					loadedEntities = CSCClassificationPlatformRole.Instance().GetByForeignKey(0, 0, null, enColClassificationPlatformRole.ALL_COLUMNS, true, 0, 0);
					if (loadedEntities == null)
					{
						loadedEntities = new CEClassificationPlatformRoles();
					}
					CCacheManager.SetAbsoluteCacheItemEntityList<CEClassificationPlatformRoles>(loadedEntities);
				}
				return loadedEntities;
			}
		}
		/// <summary>
		/// Same cache-then-service steps; this client's lookup takes only the column selector and
		/// the trailing arguments.
		/// </summary>
		public CEScoreType932s ScoreTypes
		{
			get
			{
				CEScoreType932s loadedEntities = CCacheManager.GetCacheItemEntityList<CEScoreType932s>();
				if (loadedEntities == null) {
					loadedEntities = CSCScoreType932.Instance().GetByForeignKey(enColScoreType932.ALL_COLUMNS, true, 0, 0);
					if (loadedEntities == null)
					{
						loadedEntities = new CEScoreType932s();
					}
					CCacheManager.SetAbsoluteCacheItemEntityList<CEScoreType932s>(loadedEntities);
				}
				return loadedEntities;
			}
		}

		/// <summary>
		/// Hides the base property with a typed view. The getter casts base.UserManager and throws
		/// InvalidCastException if a handler of another type is stored there. The constructor's
		/// assignment is what lets the cast succeed.
		/// </summary>
		public new CUserHandler932 UserManager
		{
			get { return (CUserHandler932)base.UserManager; }
			protected set { base.UserManager = value; }
		}

		/// <summary>
		/// Keeps every route the base registers and adds CProjectController under the "Project"
		/// name. The base call must come first because its result is the dictionary extended here.
		/// </summary>
		protected override Dictionary<string, string> ApplicationRegisterRoutes(Dictionary<string, string> routes)
		{
			var results = base.ApplicationRegisterRoutes(routes);
			AddControllerRoute<CProjectController>(ref results, "Project");
			return results;

		}

        /// <summary>
        /// Replaces the base user manager with the project handler right after the base constructor
        /// runs; the UserManager getter depends on this.
        /// </summary>
        public CProjectHandler932() : base()
        {
			UserManager = new CUserHandler932();
		}

		/// <summary>
		/// Lets the base configure the settings object first. Then, only for CEAppSettings
		/// instances, it attaches CSProject932 as the entity layer handler. The final cast throws
		/// if the base returns something that is not a CAppSettings.
		/// </summary>
		public override CAppSettings ConfigureAppSetting(object appSettings, Type entityType)
		{
			appSettings = base.ConfigureAppSetting(appSettings, entityType);

			if (appSettings is CEAppSettings)
			{
				((CEAppSettings)appSettings).EntityLayerHandler = new CSProject932();
			}

			return (CAppSettings)appSettings;
		}

		/// <summary>
		/// Builds the script text sent to the client in a fixed order. The base output comes first,
		/// then one line for each column enum, enum serialized as JSON, declared entity shape,
		/// variable and prototype. Reading Platforms, ClassificationPlatformRoles and ScoreTypes
		/// here fills their caches on first use, so the first render may call the services.
		/// </summary>
		public override string GetEntitiesRenderer()
		{
			StringBuilder include = new StringBuilder();
			include.AppendLine(base.GetEntitiesRenderer());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAnalysisOption932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCity932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColState932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColDataImportType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospital932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospital932Ext>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalDischarge932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalRevenueIncome932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalOperatingCost932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalPurchaseScore932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalAcquiredCondition932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalReadmission932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalPatientSatisfaction932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalAcquiredInfection932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalDiseaseOutcome932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalDiseaseOutcome932Ext>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalPatientDetail932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalBedDetail932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalProductClassificationBrand932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenario932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenario932Ext>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioHospital932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioAnalysisType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColBedType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColOperatingCostType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColDiseaseState932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegion932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegion932Ext>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegionState932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColImportDetail932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProductClassification932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProductClassificationBrand932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPlatformDetail932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColTempUserSelection932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScoreType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColBrand932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalScore932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHospitalPenalty932>());
			include.AppendLine(CUtils.SerializeEnumToJSON<enColCUserSummary932>());
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CUserSummary932>(false));
			include.AppendLine(CUtils.SerializeEnumToJSON<enCEAccountStatus932>());
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEUser932Ext>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CImportWizardRenderOption932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CImportWizardInput932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CImportWizardColumnMapping932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CImportWizardColumnDetail932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CImporterSummary932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CImportResult932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEHospitalSearch932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEHospitalFilterSelection932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEHospital932_JSON>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CChartDataBase932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CChartData932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CChartDataPointHospitalScore932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CChartDataPointHospitalPenalty932>(false));
			include.AppendLine(CUtils.SerializeEnumToJSON<enCEScoreType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEDataImportType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEAnalysisType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEOperatingCostType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEInfectionType932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEDiseaseState932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEAnalysisOption932>());
			include.AppendLine(CUtils.SerializeEnumToJSON<enCEProductClassification932>());
			include.AppendLine(CUtils.SerializeEnumToJSON<enCEClassificationPlatformRole932>());
			include.AppendLine(CUtils.SerializeEnumToJSON<enCEPlatform932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCAnalysisViewMode932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCAnalysisResultViewMode932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCAnalysisSection932>());
			include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCAnalysisHospitalComp932>());
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CRegistrationProcessResult932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CUserQuestionDetail932>(false));
			include.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CUserSessionDetail932>(false));            
            include.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCReportSummaryField932>());
			// The debug flags are emitted as false. The company name comes from COMPANY_NAME, and
			// the three lists come from the cached properties.
			include.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_IS_DEBUG_IMPORT", false));
			include.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_IS_DEBUG_HOME", false));
			include.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_COMPANY_NAME", COMPANY_NAME));
			include.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_PLATFORMS", Platforms));
			include.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_CLASSIFICATION_ROLES", ClassificationPlatformRoles));
			include.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_SCORE_TYPE_LIST", ScoreTypes));
			include.AppendLine(CUtils.SerializeEnumToJSON<enCFilterSelectionEntityType>());
			include.AppendLine(CUtils.SerializeEnumToJSON<enCFilterSelectionBedSize>());
			include.AppendLine(CUtils.SerializeEnumToJSON<enCFilterSelectionHospitalScore>());
			include.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEUser932Ext>());
			include.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEUserPlatformDetail932>());
			include.AppendLine(CEntitiesRenderer.GetPrototypeJS<CUserQuestionDetail932>());
			include.AppendLine(CEntitiesRenderer.GetPrototypeJS<CImportWizardRenderOption932>());
			include.AppendLine(CEntitiesRenderer.GetPrototypeJS<CImporterSummary932>());
			include.AppendLine(CEntitiesRenderer.GetPrototypeJS<CETempUserSelection932>());
			include.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEHospitalProductClassificationBrand932>());
			include.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEHospitalFilterSelection932>());
			include.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEHospital932>());
			include.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEScenarioHospital932>());
			include.AppendLine(CEntitiesRenderer.GetPrototypeJS<CChartData932>());

			return include.ToString();
		}

		/// <summary>
		/// Returns form metadata for the editor named by strParams. RegionEdit uses the default
		/// property list of CERegion932. The two user cases start from the CEUser932Ext list,
		/// adjust three existing fields, append extra fields and repurpose IsLocked. Any other
		/// value returns an empty CPropertyDetails.
		/// </summary>
		public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
		{
			CPropertyDetails result = new CPropertyDetails();
			CPropertyDetail property = null;
			// This counter is incremented after each field so the fields render in the order they
			// are configured: First Name 1, Last Name 2, Email 3, Business Title 4, Password 5,
			// Confirm Password 6, User Access Level 7, the extra details entry 8 and Active User
			// 9.
			int propertyDisplayOrder = 1;

			// ForceString normalizes the argument before the case-sensitive switch compares it.
			strParams = CLibraryUtils.ForceString(strParams);
			switch (strParams)
			{
				case "RegionEdit":
					result = CUtils.GetPropertyDetailListForType<CERegion932>();
					break;
				case "UserEdit_Add":
				case "UserEdit_Update":
					// Only an exact "UserEdit_Update" reaches this point through the switch, so
					// the flag is true for updates and false for adds.
					bool IsUpdateUser = strParams.Equals("UserEdit_Update", StringComparison.InvariantCultureIgnoreCase);
					result = CUtils.GetPropertyDetailListForType<CEUser932Ext>();

					// Existing properties are found by member and edited in place. They keep their
					// position in result while their display order is reassigned.
					property = findProperty<CEUser932Ext>(result, o => o.FirstName);
					property.DisplayName = "First Name";
					property.SetValidationMaxLength(CProjectHandler932.ACCOUNT_ACTIVATION_NUM_DAYS);
					property.Validation.IsRequired = true;
					property.RenderDisplayOrder = propertyDisplayOrder++;
					property.IsRenderVisible = true;

					property = findProperty<CEUser932Ext>(result, o => o.LastName);
					property.DisplayName = "Last Name";
					property.SetValidationMaxLength(CProjectHandler932.ACCOUNT_ACTIVATION_NUM_DAYS);
					property.Validation.IsRequired = true;
					property.RenderDisplayOrder = propertyDisplayOrder++;
					property.IsRenderVisible = true;

					// The username field is labeled Email and limited by the security class's
					// maximum username length.
					property = findProperty<CEUser932Ext>(result, o => o.Username);
					property.DisplayName = "Email";
					property.SetValidationMaxLength(CSecurity.MAX_USERNAME_LENGTH);
					property.Validation.IsRequired = true;
					property.RenderDisplayOrder = propertyDisplayOrder++;
					property.IsRenderVisible = true;

					// Fields whose names start with an underscore are not taken from the entity's
					// property list; they are created here by name and appended to result.
					property = new CPropertyDetail("_BusinessTitle", enCDataFormat.MultiLineString);
					property.DisplayName = "Business Title";
					property.SetValidationMaxLength(500);
					property.IsRenderVisible = true;
					property.RenderDisplayOrder = propertyDisplayOrder++;
					result.Add(property);

					// Both password fields share the same settings and differ only in display
					// name.
					foreach (string columnName in new String[] { "_Password", "_ConfirmPassword" }) {
						property = new CPropertyDetail(columnName, enCDataFormat.Hidden);
						switch (columnName)
						{
							case "_Password":
								property.DisplayName = "Password";
								break;
							case "_ConfirmPassword":
								property.DisplayName = "Confirm Password";
								break;
						}
						// Passwords are required when adding a user; on update they may be left
						// blank.
						property.Validation.IsRequired = !IsUpdateUser;
						property.SetValidationMaxLength(15);
						property.IsRenderVisible = true;
						property.RenderDisplayOrder = propertyDisplayOrder++;
						result.Add(property);
					}

					property = new CPropertyDetail("_RoleID", enCDataFormat.Lookup);
					property.DisplayName = "User Access Level";
					property.Validation.ExcludeLookupNumericDefault = true;
					property.Validation.IsRequired = true;
					property.IsRenderVisible = true;
					property.RenderDisplayOrder = propertyDisplayOrder++;
					result.Add(property);

					property = new CPropertyDetail("_ExtUserDetails", enCDataFormat.None, false);
					property.DisplayName = " ";
					property.IsRenderVisible = true;
					property.RenderDisplayOrder = propertyDisplayOrder++;
					result.Add(property);

					// The IsLocked property is renamed to _IsActiveUser and labeled Active User,
					// so the form exposes the lock flag under that name.
					property = findProperty<CEUser932Ext>(result, o => (object)o.IsLocked);
					property.Name = "_IsActiveUser";
					property.DisplayName = "Active User";
					property.IsRenderVisible = true;
					property.RenderDisplayOrder = propertyDisplayOrder++;
					
					break;
				default:
					break;
			}
			return result;
		}

		/// <summary>
		/// Maps a redirect name to a module and view. For edit_user it sets module 1002 with the
		/// UserEdit view and passes the query's ID as a JSON-shaped string, keeping RequiresLogin
		/// true from the CModuleRedirectParam constructor. Every other name is delegated to the
		/// base, whose result replaces the default object built here.
		/// </summary>
		public override CModuleRedirectParam GetModuleRedirectParam(CWebMethodRequest methodRequest, string name, string URL, NameValueCollection queryString)
		{
			CModuleRedirectParam result = new CModuleRedirectParam();
			string nameMatch = name;
			switch (nameMatch)
			{
				case "edit_user":
					result.ModuleID = 1002;
					result.ModuleViewType = (int)enCModuleView.UserEdit;
					// Doubled braces are literal braces in String.Format. With ID=42 in the query,
					// this yields { "EditUserID": 42 }, after ForceInt turns the raw query value
					// into an int.
					result.Parameters = String.Format("{{ \"{0}\": {1} }}", "EditUserID", CLibraryUtils.ForceInt(queryString["ID"]));
					break;
				default:
					result = base.GetModuleRedirectParam(methodRequest, name, URL, queryString);
					break;
			}
			return result;
		}

		/// <summary>
		/// A new report handler is created on every call; nothing is cached.
		/// </summary>
		public override CReportHandlerBase GetReportHandlerInstance()
		{
			return new CReportHandler932();
		}


		/// <summary>
		/// The folder name is appended directly to ProjectFilePathBase with no separator added, so
		/// that base path has to end with one. The trailing backslash makes the result a folder
		/// prefix for file names.
		/// </summary>
		public static string DataImportLogFilePathBase
		{
			get { return String.Format("{0}DataImport_Logs\\", CAppManager.ProjectFilePathBase); }
		}

		/// <summary>
		/// Starts from the base tokens and appends project colors and score levels.
		/// NameValueCollection.Add does not replace an existing key: if the base already holds one
		/// of these names, the values are joined with a comma.
		/// </summary>
		public override NameValueCollection GetDynamicStylesheetTokens()
		{
			NameValueCollection result = base.GetDynamicStylesheetTokens();
			result.Add("BACKGROUND_VIEW_TITLE", "#FFFFFF");
			result.Add("COLOR_PRIMARY", "#F76E17");
			result.Add("COLOR_LEVEL1_PRIMARY", "#F36924");
			result.Add("COLOR_SECONDARY", "#1465A5");
			result.Add("ACCENT_LEVEL1_SECONDARY", "#6699CC");
			result.Add("HEADER_BAR_COLOR_A", "#F26924");
			result.Add("HEADER_BAR_COLOR_B", "#E5E5E5");
			result.Add("COLOR_STATE_HOVER_UP", "#5F6062");

			// Score levels are written as the integer values of enCHospitalScoreLevel932 rather
			// than as their names.
			result.Add("SCORE_LEVEL_LOW", String.Format("{0}", (int)enCHospitalScoreLevel932.LOW));
			result.Add("SCORE_LEVEL_MEDIUM", String.Format("{0}", (int)enCHospitalScoreLevel932.MEDIUM));
			result.Add("SCORE_LEVEL_HIGH", String.Format("{0}", (int)enCHospitalScoreLevel932.HIGH));
			result.Add("SCORE_COLOR_LOW", "#009688");
			result.Add("SCORE_COLOR_MEDIUM", "#FDD835");
			result.Add("SCORE_COLOR_HIGH", "#FF0000");
			result.Add("SCORE_COLOR_LABEL_INVERT", "#FFFFFF");
            
            return result;
		}

		/// <summary>
		/// Resolves a download key to a file path and the file name offered for the download. It
		/// returns null when the import type is invalid, when no template file exists, or when the
		/// report name is empty. Unknown keys are delegated to the base.
		/// </summary>
		public override CFileDownloadDetail GetDownloadFileDetail(string downloadTypeID)
		{
			CFileDownloadDetail result = null;
			switch (downloadTypeID)
			{
				case "ImportTemplateFile":
					int importTemplateID = CLibraryUtils.ForceInt(System.Web.HttpContext.Current.Request.QueryString["DataImportTypeID"]);
					// The import type must be a defined enCEDataImportType932 value, and
					// ALL_OPTIONS is rejected.
					if (CUtils.IsEnumValueDefined<enCEDataImportType932>(importTemplateID) && importTemplateID != (int)enCEDataImportType932.ALL_OPTIONS)
					{
						bool fileExists = false;
						string[] fileExtensions = new string[] { "csv", "xls", "xlsx" }; // Check for various extensions, csv overrides other types
						// The path is built without an extension, and the loop below tries each
						// extension in array order, keeping the first file that exists. For type 3
						// with both ImportTemplate_3.csv and ImportTemplate_3.xlsx present, the
						// .csv file is chosen and offered as Sample.csv.
						string templateFileName = String.Format("{0}Template/ImportTemplate_{1}", CAppManager.ProjectFilePathBase, importTemplateID);
						foreach (string extensionCheck in fileExtensions)
						{
							if (System.IO.File.Exists(templateFileName + "." + extensionCheck))
							{
								templateFileName = templateFileName + "." + extensionCheck;
								fileExists = true;
								break;
							}
						}
						if (fileExists)
						{
							result = new CFileDownloadDetail();
							result.FilePath = templateFileName;
							result.ExportFileName = "Sample" + System.IO.Path.GetExtension(templateFileName);
						}
					}
					break;
				case "ImportReportFile":
					// ForceString with a default of "" lets the empty check below also cover a
					// missing query value.
					string report_name = CLibraryUtils.ForceString(System.Web.HttpContext.Current.Request.QueryString["ReportName"], "");
					if (report_name != "")
					{
						// Path.GetFileName keeps only the last segment of the requested name, so
						// "folder/report.xlsx" becomes "report.xlsx" inside the import report
						// folder. Whether that file exists is not checked here.
						string filePath = System.IO.Path.Combine(CDataImporter932.GetImportReportFilePath(0), System.IO.Path.GetFileName(report_name));
						result = new CFileDownloadDetail() { 
							FilePath = filePath,
							ExportFileName = String.Format("ValidationSummaryReport{0}", System.IO.Path.GetExtension(filePath))
						};
					}
					break;
				default:
					result = base.GetDownloadFileDetail(downloadTypeID);
					break;
			}
			return result;
		}

		/// <summary>
		/// Attaches the current user's classification platform roles, read from the user cache
		/// under the "UserRoles" key, to the extra session details.
		/// </summary>
		public override object GetUserSessionExtra()
		{
			return new CUserSessionDetail932() {
				UserClassificationPlatformRoles = UserManager.UserCacheByKey<CEUserClassificationPlatformRoles>("UserRoles")
			};
		}

        /// <summary>
        /// Builds HTML table rows, one for each dictionary entry in enumeration order; a null
        /// dictionary yields an empty string. Key and value are both HTML-encoded, and in summary
        /// format a colon follows the key, so {"Name": "A&amp;B"} gives a row holding Name: and
        /// A&amp;amp;B.
        /// </summary>
        public string GetEmailTableRowsHTML(Dictionary<string, string> fields, bool IsSummaryFormat = true)
        {
            StringBuilder table_rows = new StringBuilder();
            if (fields == null){
                fields = new Dictionary<string, string>();
            }

            foreach (string key in fields.Keys){
                table_rows.Append(String.Format("<tr>" +
                                      "   <td valign='top'>{0}</td>" +
                                      "   <td valign='top' style='color: #666666;'>{1}</td>" +
                                      "</tr>", 
                                      CUtils.HtmlEncode(key + (IsSummaryFormat ? ":" : "")), //Conditionally Show Colon 
                                      CUtils.HtmlEncode(fields[key])));
            }

            return table_rows.ToString();
        }

        /// <summary>
        /// Keeps the base include files and sets the Tooltipster entry to version 4.2.5 through
        /// ConfigureGlobalIncludeFileVersion, which receives the list by reference.
        /// </summary>
        public override List<CResourceIncludeFileBase> GetGlobalIncludeFiles()
        {
            List<CResourceIncludeFileBase> results = base.GetGlobalIncludeFiles();

            ConfigureGlobalIncludeFileVersion(ref results, enCResourceIncludeType.Tooltipster, "4.2.5");

            return results;
        }
    }
}
