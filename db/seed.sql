-- The first administrator and the lookup rows the jobs need.

-- The first administrator: username admin, password Welravia#2026, stored as CUtils.Encrypt makes it with the
-- EncryptionKey of site/web.config (change both together). Role 1 is the system administrator.
INSERT INTO "User" ("UserID", "Username", "Email", "FirstName", "LastName", "PasswordEncrypted", "LoginNum", "UserRolesStr")
VALUES (1, 'admin', 'admin@welravia.local', 'Site', 'Administrator', 'oOhZpWf3JFou04E0pqcFJe83AZ6V4ayAUT5zVMExgj4fCQhSmRggi9a21bcJzM+3', 1, '1');
SELECT setval(pg_get_serial_sequence('"User"', 'UserID'), 1);
INSERT INTO "UserRole" ("UserID", "RoleID") VALUES (1, 1);
-- The platform modules whose settings CModuleManager reads (ModuleID = enCEModule; no Arguments: default settings).
INSERT INTO "Module" ("ModuleID", "Name", "DisplayName", "ModuleSettingsClass") VALUES
    (2, 'Site', 'Site', 'Base.Business.Entities.ModuleSetting.CMSSite'),
    (4, 'Splash', 'Splash', 'Base.Business.Entities.ModuleSetting.CMSSplash'),
    (6, 'OnlineModel', 'Online model', 'Base.Business.Entities.ModuleSetting.CMSOnlineModel'),
    (10, 'PluginEditor', 'Plugin editor', 'Base.Business.Entities.ModuleSetting.CMSPluginEditor');

-- Lookup rows of entitiesA: configuration versions (enCEConfiguration), token and subsection types (enCEExternalTokenType, enCEExternalSubsectionType)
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

-- Lookup rows for projects 948, 932, 865 (p948): none of their jobs needs seeded rows.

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
-- 1024: new users get LanguageID 1 (CProjectController1024.UserByID).
INSERT INTO "Language1024" ("LanguageID", "Name") VALUES (1, 'English');
SELECT setval(pg_get_serial_sequence('"Language1024"', 'LanguageID'), 1);

-- Account statuses of project 974 (keys of enCEAccountStatus974 / enAccountStatus974).
INSERT INTO "AccountStatus974" ("AccountStatusID", "Name") VALUES (1, 'Pending'), (2, 'Approved'), (3, 'Denied');
SELECT setval(pg_get_serial_sequence('"AccountStatus974"', 'AccountStatusID'), 3);
