-- The first administrator and the lookup rows the jobs need.

-- The first administrator: username admin, password Welravia#2026, stored as CUtils.Encrypt makes it with the
-- EncryptionKey of site/web.config (change both together). Role 1 is the system administrator.
INSERT INTO "User" ("UserID", "Username", "Email", "FirstName", "LastName", "PasswordEncrypted", "LoginNum", "UserRolesStr")
VALUES (1, 'admin', 'admin@welravia.local', 'Site', 'Administrator', 'oOhZpWf3JFou04E0pqcFJe83AZ6V4ayAUT5zVMExgj4fCQhSmRggi9a21bcJzM+3', 1, '1');
SELECT setval(pg_get_serial_sequence('"User"', 'UserID'), 1);
INSERT INTO "UserRole" ("UserID", "RoleID") VALUES (1, 1);
-- Module types: 4 is a plugin (CModuleManager.GetAllPluginModules), 1 any other module.
INSERT INTO "ModuleType" ("ModuleTypeID", "Name") VALUES (1, 'Module'), (4, 'Plugin');
SELECT setval(pg_get_serial_sequence('"ModuleType"', 'ModuleTypeID'), 4);
-- The platform modules whose settings CModuleManager reads (ModuleID = enCEModule; no Arguments: default settings).
INSERT INTO "Module" ("ModuleID", "ModuleTypeID", "Name", "DisplayName", "ModuleSettingsClass") VALUES
    (2, 1, 'Site', 'Site', 'Base.Business.Entities.ModuleSetting.CMSSite'),
    (4, 1, 'Splash', 'Splash', 'Base.Business.Entities.ModuleSetting.CMSSplash'),
    (6, 1, 'OnlineModel', 'Online model', 'Base.Business.Entities.ModuleSetting.CMSOnlineModel'),
    (10, 1, 'PluginEditor', 'Plugin editor', 'Base.Business.Entities.ModuleSetting.CMSPluginEditor');

-- Lookup rows of the Base entities (stems A-L): configuration versions (enCEConfiguration), token and subsection types (enCEExternalTokenType, enCEExternalSubsectionType)
INSERT INTO "Configuration" ("ConfigurationID", "Name", "Version") VALUES (1, 'AppVersion', '1.0.0.0'), (2, 'ProjectCacheVersion', '1.0.0.0') ON CONFLICT DO NOTHING;
INSERT INTO "ExternalTokenType" ("TokenTypeID", "Name") VALUES (1, 'Content'), (2, 'Reference') ON CONFLICT DO NOTHING;
INSERT INTO "ExternalSubsectionType" ("SubsectionTypeID", "Name") VALUES (1, 'Content'), (2, 'Reference') ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('"Configuration"', 'ConfigurationID'), 2);
SELECT setval(pg_get_serial_sequence('"ExternalTokenType"', 'TokenTypeID'), 2);
SELECT setval(pg_get_serial_sequence('"ExternalSubsectionType"', 'SubsectionTypeID'), 2);

-- Roles every project has (keys of enCERole / CERole.USER_ROLE_*).
INSERT INTO "Role" ("RoleID", "Name", "IsAdministratorBase", "IsActive", "SortIndex") VALUES
    (1, 'System Administrator', true, true, 30),
    (2, 'User', false, true, 10),
    (3, 'Administrator', true, true, 20),
    (4, 'Guest', false, true, 0);
SELECT setval(pg_get_serial_sequence('"Role"', 'RoleID'), 4);
-- Share types of model scenarios (enCEModelScenarioShareType).
INSERT INTO "ShareType" ("ShareTypeID", "Name") VALUES (1, 'Personal'), (2, 'Default'), (100, 'Public');
SELECT setval(pg_get_serial_sequence('"ShareType"', 'ShareTypeID'), 100);
-- Kinds of model scenario content (enCEModelContentType) and the model's entities (the script lookup enCEModelEntityTypeLookup).
INSERT INTO "ModelContentType" ("ModelContentTypeID", "Name") VALUES (1, 'Text'), (2, 'JSON');
INSERT INTO "ModelEntityType" ("ModelEntityTypeID", "Name") VALUES (1, 'ModelScenario'), (2, 'ModelProperty');
SELECT setval(pg_get_serial_sequence('"ModelContentType"', 'ModelContentTypeID'), 2);
SELECT setval(pg_get_serial_sequence('"ModelEntityType"', 'ModelEntityTypeID'), 2);

-- Project 10: no lookup rows yet (p10).

-- Lookup rows of project 947 (p947).
-- Roles of 947 (keys of CConstants947.enColRole947; 3 Administrator is the platform's own).
INSERT INTO "Role" ("RoleID", "Name", "IsAdministratorBase", "IsActive", "SortIndex") VALUES
    (5, 'Platform Administrator', true, true, 5),
    (6, 'Subsidiary Contact', false, true, 6),
    (7, 'Auditor', false, true, 7),
    (8, 'Raiser', false, true, 8)
ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('"Role"', 'RoleID'), GREATEST(8, (SELECT MAX("RoleID") FROM "Role")));

-- Account statuses (keys of enCEAccountStatus947).
INSERT INTO "AccountStatus947" ("AccountStatusID", "Name") VALUES
    (1, 'Pending Approval'), (2, 'Active'), (3, 'Inactive'), (4, 'Rejected')
ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('"AccountStatus947"', 'AccountStatusID'), 4);
-- Global setting 1 with its default value (ws947.GlobalSettingGetByPrimaryKey).
INSERT INTO "GlobalSetting947" ("GlobalSettingID", "Value") VALUES (1, '15') ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('"GlobalSetting947"', 'GlobalSettingID'), GREATEST(1, (SELECT MAX("GlobalSettingID") FROM "GlobalSetting947")));

-- Lookup rows of projects 895, 993 (p993): the rows the enCE* enums name
INSERT INTO "ChartType895" ("ChartTypeID", "Name") VALUES (1, 'Bar'), (2, 'Line');
INSERT INTO "ComparatorType895" ("ComparatorTypeID", "Name") VALUES (1, 'Placebo'), (2, 'Active');
INSERT INTO "ComparisonRule895" ("ComparisonRuleID", "Name") VALUES (1, 'Lower'), (2, 'Higher');
INSERT INTO "Metadata895" ("MetadataID", "Value") VALUES (1, '1');
INSERT INTO "WorkflowMode993" ("WorkflowModeID", "Name") VALUES (1, 'Simple'), (2, 'Detailed');
INSERT INTO "WorkflowSection993" ("SectionID", "Name") VALUES (1, 'Preparation'), (2, 'Terminal Cleaning'), (3, 'Discharge Cleaning');
INSERT INTO "WorkflowStep993" ("StepID", "SectionID", "Name", "IsTimeBased") VALUES
    (1, 1, 'Routine', true), (2, 1, 'Disinfectant', true), (3, 1, 'Spray / Cloth Wipe', true), (4, 1, 'Contact Time', true),
    (5, 1, 'Room Exhaust', true), (6, 2, 'Basic Decon', true), (7, 3, 'Discharge Clean Room', true), (8, 3, 'Post Disinfection', true);
INSERT INTO "WorkflowTemplate993" ("TemplateID", "Name", "IsVisible") VALUES (1, 'Default', true);
INSERT INTO "Participant993" ("ParticipantID", "Name") VALUES (1, 'Nurse'), (2, 'Housekeeping');
SELECT setval(pg_get_serial_sequence('"' || t || '"', k), 100) FROM (VALUES ('ChartType895', 'ChartTypeID'), ('ComparatorType895', 'ComparatorTypeID'),
    ('ComparisonRule895', 'ComparisonRuleID'), ('Metadata895', 'MetadataID'), ('WorkflowMode993', 'WorkflowModeID'), ('WorkflowSection993', 'SectionID'),
    ('WorkflowStep993', 'StepID'), ('WorkflowTemplate993', 'TemplateID'), ('Participant993', 'ParticipantID')) AS s(t, k);

-- Lookup rows of project 984 (p984): the rows the enCE* enums name
INSERT INTO "AccountStatus984" ("AccountStatusID", "Name") VALUES (0, 'Pending'), (1, 'Active'), (2, 'Denied');
INSERT INTO "ExportExternalSection984" ("ExportExternalSectionID", "ExportID", "SectionID") VALUES (1, 1, NULL), (2, 2, NULL);

-- Lookup rows for projects 948, 932, 865 (p948): the currencies and site sections that ws948 lists and no web method writes.
INSERT INTO "Currency948" ("CurrencyID", "Name", "Code", "Symbol") VALUES (1, 'US Dollar', 'USD', '$'), (2, 'Euro', 'EUR', '€'), (3, 'Pound Sterling', 'GBP', '£');
SELECT setval(pg_get_serial_sequence('"Currency948"', 'CurrencyID'), 3);
INSERT INTO "Section948" ("SectionID", "Name", "DisplayOrder") VALUES
    (1, 'Articles', 1), (2, 'Categories', 2), (3, 'Treatments', 3), (4, 'Study Types', 4), (5, 'Patient Populations', 5), (6, 'Topics', 6);
SELECT setval(pg_get_serial_sequence('"Section948"', 'SectionID'), 6);

-- Lookup rows of projects 1010 and 1024 (p1010). Country 5 is the United States: ws1010 falls back to it by number.
INSERT INTO "Currency1010" ("CurrencyID", "Name") VALUES (1, 'USD'), (2, 'EUR'), (3, 'CAD'), (4, 'GBP');
SELECT setval(pg_get_serial_sequence('"Currency1010"', 'CurrencyID'), 4);
INSERT INTO "Country1010" ("CountryID", "Name", "CurrencyID", "IsFallbackPrice") VALUES
    (1, 'Canada', 3, false), (2, 'France', 2, true), (3, 'Germany', 2, true), (4, 'United Kingdom', 4, true), (5, 'United States', 1, false);
SELECT setval(pg_get_serial_sequence('"Country1010"', 'CountryID'), 5);
INSERT INTO "Function1010" ("Name", "IsInput", "DisplayOrder") VALUES
    ('Laboratory Director', false, 1), ('Laboratory Technologist', false, 2), ('Physician', false, 3), ('Purchasing', false, 4), ('Other', true, 5);
INSERT INTO "InstitutionType1010" ("Name", "IsInput", "DisplayOrder") VALUES
    ('Hospital', false, 1), ('Reference Laboratory', false, 2), ('Academic / University', false, 3), ('Other', true, 4);
-- Keys of enCEAlgorithm1010 (names as CReportHandler1010.GetAlgoDescription gives them).
INSERT INTO "Algorithm1010" ("AlgorithmID", "Name", "DisplayOrder") VALUES
    (1, 'Acute Leukemia', 1), (2, 'Chronic Lymphoid', 2), (3, 'Plasma Cell', 3), (4, 'Suspicion of Lymphoma in small cell number sample', 4);
SELECT setval(pg_get_serial_sequence('"Algorithm1010"', 'AlgorithmID'), 4);
-- Both product types (enCEProductType1010: 1 OneFlow, 2 EuroFlow) in every country and for every algorithm.
INSERT INTO "CountryProductType1010" ("CountryID", "ProductTypeID", "IsActive") VALUES
    (1, 1, true), (1, 2, true), (2, 1, true), (2, 2, true), (3, 1, true), (3, 2, true), (4, 1, true), (4, 2, true), (5, 1, true), (5, 2, true);
INSERT INTO "AlgorithmProductType1010" ("AlgorithmID", "ProductTypeID", "DisplayOrder") VALUES
    (1, 1, 1), (1, 2, 2), (2, 1, 1), (2, 2, 2), (3, 1, 1), (3, 2, 2), (4, 1, 1), (4, 2, 2);
-- 1024: new users get LanguageID 1 (CProjectController1024.UserByID).
INSERT INTO "Language1024" ("LanguageID", "Name") VALUES (1, 'English');
SELECT setval(pg_get_serial_sequence('"Language1024"', 'LanguageID'), 1);
-- 1024: the countries that registration offers (RegistrationCountryList) and the request mail names.
INSERT INTO "Country1024" ("CountryID", "CountryName", "LanguageID") VALUES
    (1, 'Canada', 1), (2, 'France', 1), (3, 'Germany', 1), (4, 'United Kingdom', 1), (5, 'United States', 1);
SELECT setval(pg_get_serial_sequence('"Country1024"', 'CountryID'), 5);

-- Account statuses of project 974 (keys of enCEAccountStatus974 / enAccountStatus974).
INSERT INTO "AccountStatus974" ("AccountStatusID", "Name") VALUES (1, 'Pending'), (2, 'Approved'), (3, 'Denied');
SELECT setval(pg_get_serial_sequence('"AccountStatus974"', 'AccountStatusID'), 3);

-- The system user role (-1000): the platform operator's own role, above System Administrator (1); only it may read the
-- configuration rows and active sessions, restart the application and export placeholder charts (wsGlobal).
INSERT INTO "Role" ("RoleID", "Name", "IsAdministratorBase", "IsActive", "SortIndex") VALUES (-1000, 'System User', true, true, 40);
-- The system account that holds it (no web method grants it): username system, password System#2026, encrypted as the
-- first administrator's password is.
INSERT INTO "User" ("UserID", "Username", "Email", "FirstName", "LastName", "PasswordEncrypted", "LoginNum", "UserRolesStr")
VALUES (2, 'system', 'system@welravia.local', 'System', 'User', 'kYqyH70qlmi2EcyOadw7ngdQTU7aQE5mWN9dHwLTabJeGMyTx7TMcSlDphD2C/es', 1, '-1000');
SELECT setval(pg_get_serial_sequence('"User"', 'UserID'), 2);
INSERT INTO "UserRole" ("UserID", "RoleID") VALUES (2, -1000);

-- Project 1024 signs in only users whose UserDetail1024 account status is Active (2): the first administrator's and the system account's.
INSERT INTO "UserDetail1024" ("UserID", "AccountStatusID") VALUES (1, 2), (2, 2);

-- Lookup rows of the 947 plugin editor: the KOL types that users rate KOLs by.
INSERT INTO "KeyOpinionLeaderType947" ("Name", "Description", "IsActive") VALUES ('Scientific expertise', 'Depth of knowledge in the therapy area', true), ('Influence', 'Reach among peers and payers', true);
-- The 947 security structure that the editor modules check (CAttributeEditorPermission*947): one classification (2: 947
-- keeps classification 1 for external presenters, CPluginEditorController947.EffectivePermissionSummaryUserPlatformRoles) with two
-- platforms, the editor components (keys of enCEComponent947), and a platform role that gives the first administrator
-- administrator access to those components on the first platform only.
INSERT INTO "Classification" ("ClassificationID", "Name", "DisplayName") VALUES (2, 'Global', 'Global') ON CONFLICT DO NOTHING;
INSERT INTO "Platform" ("PlatformID", "Name", "DisplayName") VALUES (1, 'Market Access', 'Market Access'), (2, 'Medical Affairs', 'Medical Affairs') ON CONFLICT DO NOTHING;
INSERT INTO "ClassificationPlatform" ("ID", "ClassificationID", "PlatformID") VALUES (1, 2, 1), (2, 2, 2) ON CONFLICT DO NOTHING;
-- Tools & Resources lists its resource categories on the user's home view (ComponentListResourceCategoryAdmin reads OptionJSON).
INSERT INTO "Component" ("ComponentID", "Name", "DisplayName", "OptionJSON") VALUES
    (1, 'iDossier', 'iDossier', NULL), (4, 'EvidenceRoadmap', 'Evidence Roadmap', NULL), (5, 'BestPractices', 'Best Practices', NULL),
    (7, 'MarketAccessToolsResources', 'Tools & Resources', '{"UserHomeView":{"IsIncludeResourceCategory":true}}')
ON CONFLICT DO NOTHING;
-- Each editor component on each platform of the classification.
INSERT INTO "ClassificationPlatformComponent" ("ClassificationPlatformID", "PlatformID", "ComponentID", "ComponentLabelName")
SELECT cp."ID", cp."PlatformID", c."ComponentID", c."DisplayName" FROM "ClassificationPlatform" cp, "Component" c WHERE cp."ClassificationID" = 2 AND c."ComponentID" IN (1, 4, 5, 7) ORDER BY 1, 3;
INSERT INTO "ClassificationPlatformRole" ("RoleID", "ClassificationID", "PlatformID", "Name") VALUES (1, 2, 1, 'Market Access Editor') ON CONFLICT DO NOTHING;
INSERT INTO "ClassificationPlatformRoleComponent" ("RoleID", "ComponentID", "UserRoleID", "IsActive") VALUES (1, 1, 3, true), (1, 4, 3, true), (1, 5, 3, true), (1, 7, 3, true);
INSERT INTO "UserClassificationPlatformRole" ("UserID", "RoleID", "ClassificationID", "PlatformID") VALUES (1, 1, 2, 1);
SELECT setval(pg_get_serial_sequence('"Classification"', 'ClassificationID'), 2);
SELECT setval(pg_get_serial_sequence('"Platform"', 'PlatformID'), 2);
SELECT setval(pg_get_serial_sequence('"ClassificationPlatform"', 'ID'), 2);
SELECT setval(pg_get_serial_sequence('"Component"', 'ComponentID'), GREATEST(7, (SELECT MAX("ComponentID") FROM "Component")));
SELECT setval(pg_get_serial_sequence('"ClassificationPlatformRole"', 'RoleID'), 1);
-- Dossier claim types (CSCClaimType).
INSERT INTO "ClaimType" ("ClaimTypeCode", "Name", "IsRestrictedAccess") VALUES ('CLIN', 'Clinical', false), ('ECON', 'Economic', false);
-- Evidence milestone progress: the groups of the evidence roadmap's home view (CSCProject947.StudyGroupSummaries).
INSERT INTO "EvidenceMilestoneProgress947" ("Name") VALUES ('Planned'), ('In progress'), ('Published');
-- Document repository: the searchable fields of a document (on the main table), the default category (1), the search and dossier
-- search categories (1000, 1002; CPluginEditorController947.RepositoryDefault*CategoryID) and their default visible fields.
INSERT INTO "RepositoryField" ("FieldID", "Name", "ColumnSQL", "FromSQL", "EditorDataTypeID") VALUES
    (1, 'Title', '[title]', '%%MAIN%%', 1), (2, 'Name', '[Name]', '%%MAIN%%', 1), (3, 'File name', '[FileName]', '%%MAIN%%', 1);
SELECT setval(pg_get_serial_sequence('"RepositoryField"', 'FieldID'), 100);
INSERT INTO "RepositoryCategory" ("CategoryID", "Name") VALUES (1, 'Documents'), (1000, 'Search'), (1002, 'Dossier search');
SELECT setval(pg_get_serial_sequence('"RepositoryCategory"', 'CategoryID'), 1002);
INSERT INTO "RepositoryCategoryField" ("CategoryID", "FieldID", "IsDefault", "IsVisible", "DisplayOrder")
    SELECT c, f, true, true, f FROM unnest(ARRAY[1, 1000, 1002]) AS c, generate_series(1, 3) AS f;
-- Best practices: the scenario categories of the module (5), their groups, and the sections of a group (the first, not editable,
-- lists the situations: EditorSituationListViewScenarioSection).
INSERT INTO "EditorScenarioCategory" ("CategoryID", "ReferenceComponentID", "Name", "DisplayOrder") VALUES (1, 5, 'Payer objections', 1), (2, 5, 'Pricing and reimbursement', 2);
INSERT INTO "EditorScenarioGroup" ("GroupID", "CategoryID", "Name", "DisplayOrder") VALUES (1, 1, 'Clinical value', 1), (2, 1, 'Budget impact', 2), (3, 2, 'Launch price', 1);
INSERT INTO "EditorScenarioSection" ("SectionID", "Name", "IsEditable", "DisplayOrder") VALUES (1, 'Situations', false, 1), (2, 'Background', true, 2), (3, 'Recommended approach', true, 3);
SELECT setval(pg_get_serial_sequence('"' || t || '"', k), 100) FROM (VALUES ('EditorScenarioCategory', 'CategoryID'), ('EditorScenarioGroup', 'GroupID'), ('EditorScenarioSection', 'SectionID')) AS s(t, k);

-- Lookup rows of the project 947 portal (r10: jobs 33, 37, 38).
-- Submission statuses and types (SubmissionStatusGetByForeignKey, SubmissionTypeGetByForeignKey; sorted by Priority).
INSERT INTO "SubmissionStatus947" ("SubmissionStatusID", "Name", "Priority") VALUES
    (1, 'Open', 1), (2, 'Won', 2), (3, 'Lost', 3)
ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('"SubmissionStatus947"', 'SubmissionStatusID'), GREATEST(3, (SELECT MAX("SubmissionStatusID") FROM "SubmissionStatus947")));
INSERT INTO "SubmissionType947" ("SubmissionTypeID", "Name", "Priority") VALUES
    (1, 'Tender', 1), (2, 'Quotation', 2)
ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('"SubmissionType947"', 'SubmissionTypeID'), GREATEST(2, (SELECT MAX("SubmissionTypeID") FROM "SubmissionType947")));
-- Predefined payer/channel types of stakeholders (types users add are not predefined and go with their last stakeholder).
INSERT INTO "StakeholderType947" ("StakeholderTypeID", "Name", "IsPredefined") VALUES
    (1, 'Payer', true), (2, 'Channel', true), (3, 'Hospital', true)
ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('"StakeholderType947"', 'StakeholderTypeID'), GREATEST(3, (SELECT MAX("StakeholderTypeID") FROM "StakeholderType947")));
-- Types of market access tools.
INSERT INTO "MarketAccessToolType947" ("TypeID", "Name") VALUES
    (1, 'Value Dossier'), (2, 'Budget Impact Model'), (3, 'Objection Handler')
ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('"MarketAccessToolType947"', 'TypeID'), GREATEST(3, (SELECT MAX("TypeID") FROM "MarketAccessToolType947")));

-- Lookup rows of project 10: the planner sections (the keys of enCESection10), the status a plan is activated to (enCEStatus10.Active) and the two critical statuses every plan template must hold (CProjectHandler10.PlannerCriticalStatusIDs 3, 4).
INSERT INTO "Section10" ("SectionID", "IsActive", "HasContent", "IsEditable", "DisplayName", "Name", "OrderText", "Order") VALUES
(1, true, true, true, 'Email Executive Summary', 'EmailExecutiveSummary', '01', 1),
(2, true, true, true, 'Data SWOT', 'Data_SWOT', '02', 2),
(3, true, true, true, 'Data Unmet Need Summary', 'Data_UnmetNeedSummary', '03', 3),
(4, true, true, true, 'Data Value Message', 'Data_ValueMessage', '04', 4),
(5, true, true, true, 'Data Clinical Supportive', 'Data_ClinicalSupportive', '05', 5),
(6, true, true, true, 'Data Strategy Evidence References', 'Data_StrategyEvidenceReferences', '06', 6),
(7, true, true, true, 'Data Stakeholder Milestones', 'Data_StakeholderMilestones', '07', 7),
(8, true, true, true, 'Data Local Milestones', 'Data_LocalMilestones', '08', 8),
(9, true, true, true, 'Data Price Rbm Timeline', 'Data_PriceRbmTimeline', '09', 9),
(10, true, true, true, 'Data Cost All Cost', 'Data_CostAllCost', '10', 10),
(11, true, true, true, 'Data Market Access Strategy', 'Data_MarketAccessStrategy', '11', 11),
(12, true, true, true, 'Guidance Evidence Guidance', 'Guidance_EvidenceGuidance', '12', 12),
(13, true, true, true, 'Market Structure And Health Care Dynamics', 'MarketStructureAndHealthCareDynamics', '13', 13),
(14, true, true, true, 'Population Information', 'PopulationInformation', '14', 14),
(15, true, true, true, 'Payer Market Dynamics', 'PayerMarketDynamics', '15', 15),
(16, true, true, true, 'Rbm Access Competitor', 'RbmAccessCompetitor', '16', 16),
(17, true, true, true, 'Price Rbm Access Guidance', 'PriceRbmAccessGuidance', '17', 17),
(18, true, true, true, 'Biosimilar Risk', 'BiosimilarRisk', '18', 18),
(19, true, true, true, 'Current Situation', 'CurrentSituation', '19', 19),
(20, true, true, true, 'Market Access Risk Assessment', 'MarketAccessRiskAssessment', '20', 20),
(21, true, true, true, 'Payer Value Assessment', 'PayerValueAssessment', '21', 21),
(22, true, true, true, 'Pricing', 'Pricing', '22', 22),
(23, true, true, true, 'Strategy', 'Strategy', '23', 23),
(24, true, true, true, 'Market Access', 'MarketAccess', '24', 24),
(25, true, true, true, 'Miletones', 'Miletones', '25', 25),
(26, true, true, true, 'Pricing Reimbursement Timeline', 'PricingReimbursementTimeline', '26', 26),
(27, true, true, true, 'Access Plan', 'AccessPlan', '27', 27),
(28, true, true, true, 'Stakeholder Plan', 'StakeholderPlan', '28', 28),
(29, true, true, true, 'Resource Allocation', 'ResourceAllocation', '29', 29),
(30, true, true, true, 'Roadmap', 'Roadmap', '30', 30),
(31, true, true, true, 'Ambition', 'Ambition', '31', 31),
(32, true, true, true, 'Executive Summary', 'ExecutiveSummary', '32', 32),
(33, true, true, true, 'Price Setting Mechanisms', 'PriceSettingMechanisms', '33', 33),
(34, true, true, true, 'Alternative Scenario Plan', 'AlternativeScenarioPlan', '34', 34),
(35, true, true, true, 'Market Access Summary Tab', 'MarketAccessSummaryTab', '35', 35),
(36, true, true, true, 'Population Details', 'PopulationDetails', '36', 36),
(37, true, true, true, 'Market Details', 'MarketDetails', '37', 37),
(38, true, true, true, 'Plan Payer Markets', 'PlanPayerMarkets', '38', 38),
(39, true, true, true, 'Situation Review', 'SituationReview', '39', 39),
(40, true, true, true, 'Situation Unmet Need', 'SituationUnmetNeed', '40', 40),
(41, true, true, true, 'Price Guideline', 'PriceGuideline', '41', 41),
(42, true, true, true, 'Risk', 'Risk', '42', 42),
(43, true, true, true, 'Individual Plan', 'IndividualPlan', '43', 43),
(44, true, true, true, 'Market Access Details Tab', 'MarketAccessDetailsTab', '44', 44),
(45, true, true, true, 'Market Access Strategy Tab', 'MarketAccessStrategyTab', '45', 45),
(46, true, true, true, 'Market Access Key Value Tab', 'MarketAccessKeyValueTab', '46', 46),
(47, true, true, true, 'Market Access Action Milestones Tab', 'MarketAccessActionMilestonesTab', '47', 47),
(48, true, true, true, 'Market Access Evidence Tab', 'MarketAccessEvidenceTab', '48', 48),
(49, true, true, true, 'Market Access Strategy Price Tab', 'MarketAccessStrategyPriceTab', '49', 49),
(50, true, true, true, 'Market Access Local Milestones Tab', 'MarketAccessLocalMilestonesTab', '50', 50),
(51, true, true, true, 'Market Access Price Rbm Tab', 'MarketAccessPriceRbmTab', '51', 51),
(52, true, true, true, 'Market Access Action Milestones Tab2', 'MarketAccessActionMilestonesTab2', '52', 52),
(53, true, true, true, 'Stakeholder Communication Tab', 'StakeholderCommunicationTab', '53', 53),
(54, true, true, true, 'Resource Allocation View', 'ResourceAllocationView', '54', 54),
(55, true, true, true, 'Payer Mix View', 'PayerMixView', '55', 55),
(56, true, true, true, 'Period Scenarios Tab', 'PeriodScenariosTab', '56', 56),
(57, true, true, true, 'All', 'All', '57', 57),
(58, true, true, true, 'Payer Markets', 'PayerMarkets', '58', 58),
(59, true, true, true, 'HS Situation', 'HS_Situation', '59', 59),
(60, true, true, true, 'Price Rbms', 'PriceRbms', '60', 60),
(61, true, true, true, 'Price Guidelines', 'PriceGuidelines', '61', 61),
(62, true, true, true, 'Risks', 'Risks', '62', 62),
(63, true, true, true, 'Ambition Price', 'AmbitionPrice', '63', 63),
(64, true, true, true, 'Strategies', 'Strategies', '64', 64),
(65, true, true, true, 'Market Access Overviews', 'MarketAccessOverviews', '65', 65),
(66, true, true, true, 'Value Messages', 'ValueMessages', '66', 66),
(67, true, true, true, 'Period Scenarios Timeline', 'PeriodScenariosTimeline', '67', 67),
(68, true, true, true, 'Strategy Prices', 'StrategyPrices', '68', 68),
(69, true, true, true, 'Plan Local Milestones', 'PlanLocalMilestones', '69', 69),
(70, true, true, true, 'Price Rbm Timeline', 'PriceRbmTimeline', '70', 70),
(71, true, true, true, 'Plan Action Milestones', 'PlanActionMilestones', '71', 71),
(72, true, true, true, 'Plan Stakeholder Milestones', 'PlanStakeholderMilestones', '72', 72),
(73, true, true, true, 'Strategy Evidence', 'StrategyEvidence', '73', 73),
(74, true, true, true, 'Payer Types', 'PayerTypes', '74', 74),
(75, true, true, true, 'Alternative Period Scenarios Timeline', 'AlternativePeriodScenariosTimeline', '75', 75),
(76, true, true, true, 'Plan Population', 'PlanPopulation', '76', 76),
(77, true, true, true, 'Planner Market Costs', 'PlannerMarketCosts', '77', 77),
(78, true, true, true, 'Planner Payer Market', 'PlannerPayerMarket', '78', 78),
(79, true, true, true, 'Planner Market Overview', 'PlannerMarketOverview', '79', 79),
(80, true, true, true, 'Planner Price Rbm', 'PlannerPriceRbm', '80', 80),
(81, true, true, true, 'Planner Pricing Guidelines', 'PlannerPricingGuidelines', '81', 81),
(82, true, true, true, 'Planner Risk Assessment', 'PlannerRiskAssessment', '82', 82),
(83, true, true, true, 'Lifecycle Management', 'LifecycleManagement', '83', 83),
(84, true, true, true, 'Joint Operating Plans', 'JointOperatingPlans', '84', 84),
(85, true, true, true, 'Write Value Messages', 'WriteValueMessages', '85', 85),
(86, true, true, true, 'Launch Timeline', 'LaunchTimeline', '86', 86),
(87, true, true, true, 'Strategy Pricing', 'StrategyPricing', '87', 87),
(88, true, true, true, 'Local Milestone', 'LocalMilestone', '88', 88),
(89, true, true, true, 'Price Rbm Milestone', 'PriceRbmMilestone', '89', 89),
(90, true, true, true, 'Action Milestone', 'ActionMilestone', '90', 90),
(91, true, true, true, 'Stakeholder Milestone', 'StakeholderMilestone', '91', 91),
(92, true, true, true, 'Market Overview Payer Type', 'MarketOverviewPayerType', '92', 92),
(93, true, true, true, 'Alternative Period', 'AlternativePeriod', '93', 93);
SELECT setval(pg_get_serial_sequence('"Section10"', 'SectionID'), (SELECT MAX("SectionID") FROM "Section10"));
INSERT INTO "Status10" ("StatusID", "DisplayOrder", "Name", "IsActive", "CanModify") VALUES (1, 1, 'Active', true, true), (3, 3, 'Submitted', true, false), (4, 4, 'Approved', true, false);
SELECT setval(pg_get_serial_sequence('"Status10"', 'StatusID'), (SELECT MAX("StatusID") FROM "Status10"));
-- The planner's lookup lists, keyed by their enums (enCEMarketCostType10, enCEPopulationGroup10, enCEEvidenceType10, enCERiskType10,
-- enCEOverviewCategory10, enCEPatientSegmentTypeStrategy10) and the two currencies CProjectHandler10.PlannerCurrencyList offers (1, 2).
INSERT INTO "MarketCostType10" ("MarketCostTypeID") SELECT generate_series(1, 7);
INSERT INTO "PopulationGroup10" ("PopulationGroupID") SELECT generate_series(1, 15);
INSERT INTO "EvidenceType10" ("EvidenceTypeID") SELECT generate_series(1, 4);
INSERT INTO "RiskType10" ("RiskTypeID") SELECT generate_series(1, 5);
INSERT INTO "OverviewCategory10" ("OverviewCategoryID") SELECT generate_series(1, 8);
INSERT INTO "PatientSegmentTypeStrategy10" ("PatientSegmentTypeStrategyID") SELECT generate_series(1, 3);
INSERT INTO "Currency10" ("CurrencyID") VALUES (1), (2);
SELECT setval(pg_get_serial_sequence('"' || t || '"', k), 20) FROM (VALUES ('MarketCostType10', 'MarketCostTypeID'), ('PopulationGroup10', 'PopulationGroupID'), ('EvidenceType10', 'EvidenceTypeID'), ('RiskType10', 'RiskTypeID'), ('OverviewCategory10', 'OverviewCategoryID'), ('PatientSegmentTypeStrategy10', 'PatientSegmentTypeStrategyID'), ('Currency10', 'CurrencyID')) AS s(t, k);
-- The localization types the code names (enCLocalizationType10.English, enCEUserLocalizationType10.European), the profile field types
-- CReportHandler10 formats (1 logical, 2 text, 3 numeric, 4 date, 5 calculated), the profile fields 1-37 that ProfileCategoryGetDataForCategory
-- maps and the categories its regions hold them in (price, regulation, market, submission info, reimbursement).
INSERT INTO "LocalizationType10" ("LocalizationTypeID", "Name") VALUES (1, 'English'), (2, 'European');
INSERT INTO "ProfileFieldType10" ("ProfileFieldTypeID", "Name") VALUES (1, 'Logical'), (2, 'Text'), (3, 'Numeric'), (4, 'Date'), (5, 'Calculated');
INSERT INTO "ProfileField10" ("ProfileFieldID", "DisplayName") VALUES
    (1, 'Local currency'), (2, 'Exchange rate'), (3, 'Daily PTW 1'), (4, 'Approved price 1'), (5, 'Daily PTW 2'), (6, 'Relative price 1'),
    (7, 'Daily PTW 3'), (8, 'Relative price 2'), (9, 'Daily PTW 4'), (10, 'Relative price 3'), (11, 'Government discount'), (12, 'Net price'),
    (13, 'Approved price 2'), (14, 'Approved price 3'), (15, 'Approved price 4'), (16, 'Pack size'), (17, 'Price per pack'), (18, 'Reimbursed'),
    (19, 'Patient co-pay'), (20, 'Regulatory indication'), (21, 'Market authorization'), (22, 'Submission date'), (23, 'Launch date'),
    (24, 'Reimbursement date'), (25, 'MA board meetings'), (26, 'Launch 1'), (27, 'Launch 2'), (28, 'Flag in slide deck'), (29, 'Status'),
    (30, 'Authority response'), (31, 'Additional submission'), (32, 'Comment / changes'), (33, 'Findings'), (34, 'Reimbursement'),
    (35, 'Formulary listed'), (36, 'Has coverage'), (37, 'Other comparator name');
INSERT INTO "ProfileCategory10" ("ProfileCategoryID", "DisplayOrder", "Name") VALUES (1, 1, 'Price'), (2, 2, 'Regulation'), (3, 3, 'Market'), (4, 4, 'Submission info'), (5, 5, 'Reimbursement');
INSERT INTO "ProfileCategoryField10" ("ProfileFieldID", "CategoryID")
    SELECT f, CASE WHEN f <= 19 OR f = 37 THEN 1 WHEN f = 20 THEN 2 WHEN f <= 28 THEN 3 WHEN f <= 33 THEN 4 ELSE 5 END FROM generate_series(1, 37) AS f;
SELECT setval(pg_get_serial_sequence('"' || t || '"', k), n) FROM (VALUES ('LocalizationType10', 'LocalizationTypeID', 2), ('ProfileFieldType10', 'ProfileFieldTypeID', 5),
    ('ProfileField10', 'ProfileFieldID', 37), ('ProfileCategory10', 'ProfileCategoryID', 5)) AS s(t, k, n);

-- Lookup rows of projects 948 and 1010. 948 signs in only approved users: the first administrator and the system account are approved.
INSERT INTO "UserDetail948" ("UserID", "IsApproved", "IsRecieveRequests", "UserEmail") VALUES (1, true, true, 'admin@welravia.local'), (2, true, false, 'system@welravia.local');

-- Lookup rows of projects 993, 895, 984 that jobs 67-80 need (r13)
INSERT INTO "State993" ("StateID", "Name", "ShortName") VALUES (1, 'New York', 'NY'), (2, 'California', 'CA'), (3, 'Washington', 'WA');
INSERT INTO "WorkflowTemplateStep993" ("TemplateID", "StepID", "DisplayOrder") VALUES (1, 1, 1), (1, 2, 2), (1, 6, 3), (1, 7, 4);
SELECT setval(pg_get_serial_sequence('"State993"', 'StateID'), 100);
-- 895: the placebo product the comparative analysis names by its key (32)
INSERT INTO "Product895" ("ProductID", "Name", "Strength") VALUES (32, 'Placebo', '');
SELECT setval(pg_get_serial_sequence('"Product895"', 'ProductID'), 100);
-- 984: the payer types, their base hurdles and the links between them (no service edits these)
INSERT INTO "PayerType984" ("PayerTypeID", "Name") VALUES (1, 'National Payer'), (2, 'Regional Payer');
INSERT INTO "Hurdle984" ("HurdleID", "Name", "PayerComment") VALUES (1, 'Unmet need', 'Is there an unmet need?'), (2, 'Budget impact', 'Is the budget impact acceptable?');
INSERT INTO "PayerTypeHurdle984" ("PayerTypeID", "HurdleID") VALUES (1, 1), (1, 2), (2, 2);
SELECT setval(pg_get_serial_sequence('"' || t || '"', k), 100) FROM (VALUES ('PayerType984', 'PayerTypeID'), ('Hurdle984', 'HurdleID')) AS s(t, k);
INSERT INTO "Country984" ("CountryID", "Name") VALUES (1, 'Canada'), (2, 'United States');
SELECT setval(pg_get_serial_sequence('"Country984"', 'CountryID'), 100);

-- Project 893's permission group and the permission types its comparator report checks (names of enCEPermissionType).
INSERT INTO "PermissionGroupType893" ("PermissionGroupTypeID", "Name") VALUES (1, 'PowerPoint export');
INSERT INTO "PermissionType893" ("PermissionTypeID", "PermissionGroupTypeID", "Name", "ProjectID", "ShowType") VALUES
    (1, 1, 'PPT_All_AEDetectionCost', 893, 1), (2, 1, 'PPT_All_ARC20_163', 893, 1), (3, 1, 'PPT_All_ARC20_PCTWEEK24', 893, 1),
    (4, 1, 'PPT_All_ARC20_PCTWEEK52', 893, 1), (5, 1, 'PPT_All_DrugCostsPerResponder', 893, 1), (6, 1, 'PPT_All_Efficacy', 893, 1),
    (7, 1, 'PPT_All_EndOfInductionComparison', 893, 1), (8, 1, 'PPT_All_ExpectedCostPerPatient', 893, 1),
    (9, 1, 'PPT_All_FixedBudgetAnalysis', 893, 1), (10, 1, 'PPT_All_InductionDuration', 893, 1), (11, 1, 'PPT_All_MonitoringCost', 893, 1),
    (12, 1, 'PPT_All_PopulationCharacteristics', 893, 1), (13, 1, 'PPT_All_Price', 893, 1),
    (14, 1, 'PPT_No_Efficacy_ExpectedCostsPerPatient', 893, 1), (15, 1, 'PPT_No_Efficacy_FiscalYearFunding', 893, 1);
SELECT setval(pg_get_serial_sequence('"PermissionGroupType893"', 'PermissionGroupTypeID'), 1);
SELECT setval(pg_get_serial_sequence('"PermissionType893"', 'PermissionTypeID'), 15);
-- r14: project 865's states, facilities (one without a customer number) and a DRG group estimate.
INSERT INTO "State865" ("StateID", "Value", "Abbrev") VALUES (1, 'Ohio', 'OH'), (2, 'Iowa', 'IA');
INSERT INTO "Facility865" ("FacilityID", "StateID", "Name", "CustomerID", "MedicareProviderID") VALUES (1, 1, 'Ohio General', 'C100', '360001'), (2, 2, 'Iowa County', '', '160002');
INSERT INTO "DRGTypeGroupEstimate865" ("DRG_TypeID", "FacilityID", "MedicareProviderID") VALUES (5, 1, '360001');
SELECT setval(pg_get_serial_sequence('"State865"', 'StateID'), 2);
SELECT setval(pg_get_serial_sequence('"Facility865"', 'FacilityID'), 2);
-- r14: project 922's report sections (the chart groups ws922 exports: budget impact and fracture).
INSERT INTO "Section922" ("SectionID", "Name") VALUES (1, 'Budget Impact'), (2, 'Fracture Estimator');
SELECT setval(pg_get_serial_sequence('"Section922"', 'SectionID'), 2);
-- r14: project 932 signs in only users whose UserDetail932 is Active (2) and activated within 30 days: the first administrator and the system account, activated as the database is made.
INSERT INTO "UserDetail932" ("UserID", "AccountStatusID", "LastActivated") VALUES (1, 2, now()), (2, 2, now());
