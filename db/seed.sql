-- The first administrator and the lookup rows the jobs need.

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
