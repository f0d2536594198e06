-- Tables of the stored entities (PostgreSQL 15): one per entity, the columns the code uses; quoted names keep the class's case.

-- Tables of the Base entities (Base.Business.Entities, stems A-L); PostgreSQL 15

CREATE TABLE IF NOT EXISTS "Activity" (
    "ActivityID" serial PRIMARY KEY,
    "Name" text,
    "Description" text,
    "UserID" integer,
    "ActivityDate" timestamp,
    "UpdatedTimestamp" timestamp
);

CREATE TABLE IF NOT EXISTS "ActivityEvent" (
    "ActivityEventID" serial PRIMARY KEY,
    "ActivityID" integer NOT NULL DEFAULT 0 REFERENCES "Activity" ON DELETE CASCADE,
    "ActivityIDName" text,
    "EventID" integer NOT NULL DEFAULT 0,
    "EventIDName" text
);

CREATE TABLE IF NOT EXISTS "ActivityPlatform" (
    "ActivityPlatformID" serial PRIMARY KEY,
    "ActivityID" integer NOT NULL DEFAULT 0 REFERENCES "Activity" ON DELETE CASCADE,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "PlatformIDName" text
);

CREATE TABLE IF NOT EXISTS "Badge" (
    "BadgeID" serial PRIMARY KEY,
    "Name" text,
    "IsClaimGroup" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "Claim" (
    "ClaimID" serial PRIMARY KEY,
    "ClaimTypeID" integer NOT NULL DEFAULT 0,
    "BadgeID" integer NOT NULL DEFAULT 0,
    "ValueMessageID" integer NOT NULL DEFAULT 0,
    "StatementID" integer NOT NULL DEFAULT 0,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "UserFullName" text
);

CREATE TABLE IF NOT EXISTS "ClaimPlatform" (
    "ClaimPlatformID" serial PRIMARY KEY,
    "ClaimID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "PlatformIDName" text
);

CREATE TABLE IF NOT EXISTS "ClaimType" (
    "ClaimTypeID" serial PRIMARY KEY,
    "ClaimTypeCode" text,
    "Name" text,
    "IsRestrictedAccess" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "Classification" (
    "ClassificationID" serial PRIMARY KEY,
    "Name" text,
    "DisplayName" text,
    "OptionJSON" text
);

CREATE TABLE IF NOT EXISTS "ClassificationLayoutContent" (
    "ClassificationLayoutContentID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "LayoutTypeID" integer NOT NULL DEFAULT 0,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "LayoutContentLocationPath" text,
    "ContentHTML" text
);

CREATE TABLE IF NOT EXISTS "ClassificationPlatform" (
    "ID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "PlatformLabelName" text
);

CREATE TABLE IF NOT EXISTS "ClassificationPlatformComponent" (
    "ClassificationPlatformComponentID" serial PRIMARY KEY,
    "ClassificationPlatformID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "ComponentLabelName" text,
    "HasMultipleEditorGroups" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "ClassificationPlatformRole" (
    "RoleID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "ClassificationPlatformRoleComponent" (
    "RoleComponentID" serial PRIMARY KEY,
    "RoleID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "UserRoleID" integer,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "Component" (
    "ComponentID" serial PRIMARY KEY,
    "Name" text,
    "DisplayName" text,
    "TYPE_ID" integer NOT NULL DEFAULT 0,
    "LinkEditorForeignTypeID" integer,
    "OptionJSON" text
);

CREATE TABLE IF NOT EXISTS "Configuration" (
    "ConfigurationID" serial PRIMARY KEY,
    "Name" text,
    "Version" text
);

CREATE TABLE IF NOT EXISTS "Content" (
    "ContentID" serial PRIMARY KEY,
    "ContentTypeID" integer NOT NULL DEFAULT 0,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "ParentContentID" integer NOT NULL DEFAULT 0,
    "StatementID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "ContentHTML" text
);

CREATE TABLE IF NOT EXISTS "EditorAnnouncement" (
    "AnnouncementID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ClassificationPlatformID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "ContentID" integer NOT NULL DEFAULT 0,
    "VersionID" integer,
    "UserID" integer NOT NULL DEFAULT 0,
    "HeadingTitle" text,
    "Name" text,
    "GroupName" text,
    "ForeignItemName" text,
    "ExpirationDate" timestamp,
    "DateAdded" timestamp,
    "DateModified" timestamp
);

CREATE TABLE IF NOT EXISTS "EditorCriteria" (
    "EditorCriteriaID" serial PRIMARY KEY,
    "EditorForeignTypeID" integer,
    "Name" text,
    "IsEditable" boolean NOT NULL DEFAULT false,
    "CanDelete" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "EditorCriteriaFile" (
    "EditorCriteriaFileID" serial PRIMARY KEY,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0,
    "FileID" integer NOT NULL DEFAULT 0,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "EditorCriteriaPlatform" (
    "EditorCriteriaPlatformID" serial PRIMARY KEY,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorCriteriaValueMessage" (
    "EditorCriteriaValueMessageID" serial PRIMARY KEY,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0,
    "ValueMessageID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorGroup" (
    "EditorGroupID" serial PRIMARY KEY,
    "ClassificationPlatformID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "EditorForeignTypeID" integer,
    "EditorGroupName" text
);

CREATE TABLE IF NOT EXISTS "EditorGroupContent" (
    "EditorGroupContentID" serial PRIMARY KEY,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "ContentID" integer NOT NULL DEFAULT 0,
    "ParentContentID" integer NOT NULL DEFAULT 0,
    "ContentStateID" integer NOT NULL DEFAULT 0,
    "ContentTypeID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "Weight" integer NOT NULL DEFAULT 0,
    "Subject" text
);

CREATE TABLE IF NOT EXISTS "EditorGroupCriteria" (
    "EditorGroupCriteriaID" serial PRIMARY KEY,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0,
    "EditorForeignTypeID" integer,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorGroupForeignPermission" (
    "EditorGroupForeignPermissionID" serial PRIMARY KEY,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorRationale" (
    "RationaleID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "SituationID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "RationaleSeqNo" integer NOT NULL DEFAULT 0,
    "Name" text,
    "ContentHTML" text
);

CREATE TABLE IF NOT EXISTS "EditorRationalePlatform" (
    "RationalePlatformID" serial PRIMARY KEY,
    "RationaleID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "SituationID" integer NOT NULL DEFAULT 0,
    "PlatformOrder" integer NOT NULL DEFAULT 0,
    "RationaleOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorResource" (
    "ResourceID" serial PRIMARY KEY,
    "RepositoryResourceID" integer,
    "FileID" integer,
    "ThumbnailFileID" integer,
    "CategoryID" integer NOT NULL DEFAULT 0,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "EditorResourceCategory" (
    "CategoryID" serial PRIMARY KEY,
    "CategoryCode" text,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "EditorResourceCategoryComponent" (
    "CategoryComponentID" serial PRIMARY KEY,
    "CategoryID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorResourceCategoryFile" (
    "CategoryFileID" serial PRIMARY KEY,
    "CategoryID" integer NOT NULL DEFAULT 0,
    "FileID" integer NOT NULL DEFAULT 0,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "EditorResourcePlatform" (
    "ResourcePlatformID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorResourceRole" (
    "ResourceRoleID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorScenarioCategory" (
    "CategoryID" serial PRIMARY KEY,
    "ReferenceComponentID" integer,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorScenarioGroup" (
    "GroupID" serial PRIMARY KEY,
    "CategoryID" integer,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorScenarioGroupContent" (
    "GroupContentID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "ContentHTML" text
);

CREATE TABLE IF NOT EXISTS "EditorScenarioGroupSectionContent" (
    "GroupSectionContentID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "SectionID" integer NOT NULL DEFAULT 0,
    "ContentHTML" text
);

CREATE TABLE IF NOT EXISTS "EditorScenarioSection" (
    "SectionID" serial PRIMARY KEY,
    "Name" text,
    "IsEditable" boolean NOT NULL DEFAULT false,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorSituation" (
    "SituationID" serial PRIMARY KEY,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "ContentHTML" text,
    "TransactionID" text,
    "DateModified" timestamp
);

CREATE TABLE IF NOT EXISTS "EditorSituationRationale" (
    "SituationRationaleID" serial PRIMARY KEY,
    "SituationID" integer NOT NULL DEFAULT 0,
    "RationaleID" integer NOT NULL DEFAULT 0,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorTempUserFilterValue" (
    "TempUserFilterValueID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "FilterID" text,
    "EntityTypeID" integer NOT NULL DEFAULT 0,
    "ItemID" integer NOT NULL DEFAULT 0,
    "FilterValueNumeric" integer,
    "FilterValueText" text
);

CREATE TABLE IF NOT EXISTS "Event" (
    "EventID" serial PRIMARY KEY,
    "Name" text,
    "Description" text,
    "UserID" integer,
    "EventDate" timestamp,
    "UpdatedTimestamp" timestamp
);
ALTER TABLE "ActivityEvent" ADD FOREIGN KEY ("EventID") REFERENCES "Event" ON DELETE CASCADE;

CREATE TABLE IF NOT EXISTS "EventPlatform" (
    "EventPlatformID" serial PRIMARY KEY,
    "EventID" integer NOT NULL DEFAULT 0 REFERENCES "Event" ON DELETE CASCADE,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "PlatformIDName" text
);

CREATE TABLE IF NOT EXISTS "ExternalPresentation" (
    "PresentationID" serial PRIMARY KEY,
    "Name" text,
    "IsActive" boolean NOT NULL DEFAULT false,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "ExternalPresentationVersion" (
    "VersionID" serial PRIMARY KEY,
    "PresentationID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "SourceReference" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "AllowExternalUse" boolean NOT NULL DEFAULT false,
    "TransactionDateTime" timestamp
);

CREATE TABLE IF NOT EXISTS "ExternalSection" (
    "SectionID" serial PRIMARY KEY,
    "PresentationVersionID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "OrderNo" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "ExternalSectionSubsection" (
    "SectionSubsectionID" serial PRIMARY KEY,
    "SectionID" integer NOT NULL DEFAULT 0,
    "SubsectionID" integer NOT NULL DEFAULT 0,
    "SubsectionTypeID" integer NOT NULL DEFAULT 0,
    "PresentationVersionID" integer NOT NULL DEFAULT 0,
    "OrderNo" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "IsVisible" boolean NOT NULL DEFAULT false,
    "DefaultHide" boolean NOT NULL DEFAULT false,
    "SubsectionDisplayName" text,
    "SubsectionContent" text
);

CREATE TABLE IF NOT EXISTS "ExternalSubsection" (
    "SubsectionID" serial PRIMARY KEY,
    "ProjectModuleID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "DisplayName" text,
    "Content" text,
    "TransactionID" text
);

CREATE TABLE IF NOT EXISTS "ExternalSubsectionType" (
    "SubsectionTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "ExternalToken" (
    "TokenID" serial PRIMARY KEY,
    "TokenTypeID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "ContentJSON" text,
    "ContentText" text
);

CREATE TABLE IF NOT EXISTS "ExternalTokenType" (
    "TokenTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "File" (
    "FileID" serial PRIMARY KEY,
    "Name" text,
    "Extension" text,
    "FileMD5" text,
    "IsExternal" boolean NOT NULL DEFAULT false,
    "ExternalLink" text
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeader" (
    "KeyOpinionLeaderID" serial PRIMARY KEY,
    "Name" text,
    "Title" text,
    "Organization" text,
    "Description" text,
    "IsPublished" boolean NOT NULL DEFAULT false,
    "CompanyUserID" integer,
    "HasDevelopmentPlan" boolean NOT NULL DEFAULT false,
    "UpdatedTimestamp" timestamp
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderActivity" (
    "KeyOpinionLeaderActivityID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "KeyOpinionLeaderIDName" text,
    "ActivityID" integer NOT NULL DEFAULT 0 REFERENCES "Activity" ON DELETE CASCADE,
    "ActivityIDName" text,
    "ActivityDate" timestamp,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderComment" (
    "CommentID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "Comment" text,
    "PostedOn" timestamp
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderEvent" (
    "KeyOpinionLeaderEventID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "KeyOpinionLeaderIDName" text,
    "EventID" integer NOT NULL DEFAULT 0 REFERENCES "Event" ON DELETE CASCADE,
    "EventIDName" text,
    "EventDate" timestamp,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderPlatform" (
    "KeyOpinionLeaderPlatformID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "PlatformIDName" text
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderStudy" (
    "KeyOpinionLeaderStudyID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "StudyID" integer NOT NULL DEFAULT 0
);

-- Tables of the Base entities (Base.Business.Entities, stems M-Z).
CREATE TABLE "ModelContentType" (
    "ModelContentTypeID" serial PRIMARY KEY,
    "Name" text
);
CREATE TABLE "ModelEntityType" (
    "ModelEntityTypeID" serial PRIMARY KEY,
    "Name" text
);
CREATE TABLE "ModelProperty" (
    "ModelPropertyID" serial PRIMARY KEY,
    "ModelID" text,
    "Name" text,
    "ReferenceRangeStart" integer,
    "ReferenceRangeEnd" integer
);
CREATE TABLE "ModelReferenceScenario" (
    "ScenarioID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "ShareTypeID" integer NOT NULL DEFAULT 0,
    "ModelID" text,
    "Tag" text,
    "Name" text,
    "IsCurrent" boolean NOT NULL DEFAULT false,
    "IsDefault" boolean NOT NULL DEFAULT false,
    "VersionNo" integer NOT NULL DEFAULT 0,
    "ScenarioBinaryText" text
);
CREATE TABLE "ModelScenario" (
    "ScenarioID" serial PRIMARY KEY,
    "ApplicationID" integer NOT NULL DEFAULT 0,
    "ModelID" text,
    "UserID" integer NOT NULL DEFAULT 0,
    "ShareTypeID" smallint NOT NULL DEFAULT 0,
    "Name" text,
    "ScenarioJSON" text,
    "IsDefault" boolean NOT NULL DEFAULT false,
    "TransactionID" integer NOT NULL DEFAULT 0,
    "DateAdded" timestamp,
    "DateModified" timestamp
);
CREATE TABLE "ModelScenarioContent" (
    "ModelScenarioContentID" serial PRIMARY KEY,
    "ModelContentTypeID" integer NOT NULL DEFAULT 0,
    "ScenarioID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "ModelID" text,
    "Name" text,
    "Value" text
);
CREATE TABLE "ModelScenarioPropertyDetail" (
    "ModelScenarioPropertyDetailID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL DEFAULT 0,
    "ModelPropertyID" integer NOT NULL DEFAULT 0,
    "ReferenceIndex" integer NOT NULL DEFAULT 0,
    "Value" text,
    "IsUserModified" boolean NOT NULL DEFAULT false
);
CREATE TABLE "ModelScenarioTemp" (
    "ModelScenarioTempID" serial PRIMARY KEY,
    "ModelID" text,
    "Tag" text,
    "UserID" integer NOT NULL DEFAULT 0,
    "ScenarioID" integer,
    "ScenarioText" text
);
CREATE TABLE "Module" (
    "ModuleID" serial PRIMARY KEY,
    "ModuleTypeID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "DisplayName" text,
    "ModuleSettingsClass" text,
    "Arguments" text,
    "ArgumentsJSON" text
);
CREATE TABLE "ModuleType" (
    "ModuleTypeID" serial PRIMARY KEY,
    "Name" text
);
CREATE TABLE "OfflineSyncToken" (
    "TokenID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "NumSelection" integer NOT NULL DEFAULT 0,
    "NumAvailable" integer NOT NULL DEFAULT 0
);
CREATE TABLE "Platform" (
    "PlatformID" serial PRIMARY KEY,
    "Name" text,
    "DisplayName" text,
    "OptionJSON" text,
    "PlatformTypeHierarchy" integer NOT NULL DEFAULT 0
);
CREATE TABLE "PlatformDefaultRequestRole" (
    "PlatformDefaultRequestRoleID" serial PRIMARY KEY,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "RepositoryCategory" (
    "CategoryID" serial PRIMARY KEY,
    "Name" text,
    "ContextDocumentTypeID" integer
);
CREATE TABLE "RepositoryCategoryField" (
    "CategoryFieldID" serial PRIMARY KEY,
    "CategoryID" integer NOT NULL DEFAULT 0,
    "FieldID" integer NOT NULL DEFAULT 0,
    "IsDefault" boolean NOT NULL DEFAULT false,
    "IsVisible" boolean NOT NULL DEFAULT false,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE TABLE "RepositoryDocumentType" (
    "DocumentTypeID" serial PRIMARY KEY,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE TABLE "RepositoryField" (
    "FieldID" serial PRIMARY KEY,
    "Name" text,
    "CanSearch" boolean NOT NULL DEFAULT false,
    "ClassPropertyPath" text,
    "ColumnSQL" text,
    "FromSQL" text,
    "EditorDataTypeID" integer NOT NULL DEFAULT 0,
    "FilterEntityTypeID" integer,
    "FilterIsNumericField" boolean,
    "FilterQuerySQL" text,
    "FilterClauseSQL" text,
    "IsScalarColumn" boolean NOT NULL DEFAULT false
);
CREATE TABLE "RepositoryResource" (
    "ResourceID" serial PRIMARY KEY,
    "DocumentTypeID" integer,
    "FileID" integer,
    "UserID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "title" text,
    "FileName" text,
    "ExternalMD5" text,
    "IsExternalLink" boolean NOT NULL DEFAULT false
);
CREATE TABLE "RepositoryResourceActivity" (
    "RepositoryResourceActivityID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0 REFERENCES "RepositoryResource",
    "ActivityID" integer NOT NULL DEFAULT 0 REFERENCES "Activity" ON DELETE CASCADE,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "ResourceIDName" text,
    "RepositoryResourceFileID" integer,
    "RepositoryResourceFileDisplayName" text,
    "RepositoryResourceFileExtension" text,
    "ActivityDate" timestamp
);
CREATE TABLE "RepositoryResourceEvent" (
    "RepositoryResourceEventID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0 REFERENCES "RepositoryResource",
    "EventID" integer NOT NULL DEFAULT 0 REFERENCES "Event" ON DELETE CASCADE,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "ResourceIDName" text,
    "RepositoryResourceFileID" integer,
    "RepositoryResourceFileDisplayName" text,
    "RepositoryResourceFileExtension" text,
    "EventDate" timestamp
);
CREATE TABLE "RepositoryResourceKeyOpinionLeader" (
    "RepositoryResourceKeyOpinionLeaderID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0 REFERENCES "RepositoryResource",
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "ResourceIDName" text,
    "RepositoryResourceFileID" integer,
    "RepositoryResourceFileDisplayName" text,
    "RepositoryResourceFileExtension" text,
    "FullName" text
);
CREATE TABLE "RepositoryResourceStudy" (
    "RepositoryResourceStudyID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0 REFERENCES "RepositoryResource",
    "StudyID" integer NOT NULL DEFAULT 0,
    "ResourceIDName" text,
    "RepositoryResourceFileID" integer,
    "RepositoryResourceFileDisplayName" text,
    "RepositoryResourceFileExtension" text
);
CREATE TABLE "RepositoryResourceUserFavorite" (
    "RepositoryResourceUserFavoriteID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "Role" (
    "RoleID" serial PRIMARY KEY,
    "Name" text,
    "IsAdministratorBase" boolean NOT NULL DEFAULT false,
    "IsActive" boolean NOT NULL DEFAULT true,
    "SortIndex" integer NOT NULL DEFAULT 0
);
CREATE TABLE "ShareType" (
    "ShareTypeID" serial PRIMARY KEY,
    "Name" text
);
CREATE TABLE "Statement" (
    "StatementID" serial PRIMARY KEY,
    "ValueMessageID" integer NOT NULL DEFAULT 0,
    "Name" text
);
CREATE TABLE "StatementContent" (
    "StatementContentID" serial PRIMARY KEY,
    "StatementID" integer NOT NULL DEFAULT 0,
    "ContentID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE TABLE "Study" (
    "StudyID" serial PRIMARY KEY,
    "Name" text,
    "Status" integer NOT NULL DEFAULT 0,
    "IsCompleted" boolean NOT NULL DEFAULT false,
    "DueDate" timestamp,
    "IntroSplashMediaFile" text,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "StartDate" timestamp,
    "EndDate" timestamp,
    "IsFullStartDate" boolean NOT NULL DEFAULT false,
    "IsFullEndDate" boolean NOT NULL DEFAULT false,
    "DateAdded" timestamp,
    "DateModified" timestamp
);
CREATE TABLE "StudyField" (
    "StudyFieldID" serial PRIMARY KEY,
    "EditorDataTypeID" integer NOT NULL DEFAULT 0,
    "Name" text
);
CREATE TABLE "StudyPlatform" (
    "StudyPlatformID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "StudyUser" (
    "StudyUserID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "User" (
    "UserID" serial PRIMARY KEY,
    "Username" text,
    "Email" text,
    "FirstName" text,
    "LastName" text,
    "PasswordEncrypted" text,
    "ResetCode" text,
    "IsDeleted" boolean NOT NULL DEFAULT false,
    "IsLocked" boolean NOT NULL DEFAULT false,
    "IsPreApproved" boolean NOT NULL DEFAULT false,
    "IsEmailRequest" boolean NOT NULL DEFAULT false,
    "LastLogin" timestamp,
    "LoginNum" integer NOT NULL DEFAULT 0,
    "UserRolesStr" text
);
CREATE TABLE "UserAccountHistory" (
    "UserAccountHistoryID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "NumFailedLogin" integer,
    "IsAccountLocked" boolean NOT NULL DEFAULT false,
    "LockedOn" timestamp,
    "LastPasswordReset" timestamp
);
CREATE TABLE "UserActiveDirectory" (
    "UserActiveDirectoryID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "Domain" text,
    "Username" text,
    "IsEmailRequest" boolean NOT NULL DEFAULT false
);
CREATE TABLE "UserClassificationComponentSetting" (
    "UserClassificationComponentSettingID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ComponentID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "JSON" text
);
CREATE TABLE "UserClassificationPlatformRole" (
    "UserClassificationPlatformRoleID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "UserContentExport" (
    "UserContentExportID" serial PRIMARY KEY,
    "ClassificationPlatformID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "EditorGroupID" integer NOT NULL DEFAULT 0,
    "ContentID" integer NOT NULL DEFAULT 0,
    "ValueMessageID" integer NOT NULL DEFAULT 0,
    "StatementID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "IsValid" boolean NOT NULL DEFAULT true,
    "TransactionID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "UserEditorAnnouncement" (
    "UserEditorAnnouncementID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "AnnouncementID" integer NOT NULL DEFAULT 0,
    "IsViewed" boolean NOT NULL DEFAULT false
);
CREATE TABLE "UserPresentationBuilderDetail" (
    "UserPresentationBuilderDetailID" serial PRIMARY KEY,
    "MappingUserID" text,
    "UserID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "UserRole" (
    "UserRoleID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "ValueMessage" (
    "ValueMessageID" serial PRIMARY KEY,
    "EditorCriteriaID" integer NOT NULL DEFAULT 0,
    "Name" text
);
CREATE TABLE "ValueMessageStatement" (
    "ValueMessageStatementID" serial PRIMARY KEY,
    "ValueMessageID" integer NOT NULL DEFAULT 0,
    "StatementID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE UNIQUE INDEX ON "UserContentExport" ("ClassificationPlatformID", "UserID", "EditorGroupID", "ContentID", "ValueMessageID", "StatementID");

-- Data layer (id data); PostgreSQL 15. Goes after the Base entities A-L (it alters "EditorTempUserFilterValue").
-- CPluginEditorController.RepositoryResourceUserViewList builds a filter subquery in SQL Server naming:
-- euf.[User_ID], [Filter_ID], [Entity_Type_ID], [Filter_Value_Numeric], [Filter_Value_Text]; CSCDynamicSQL turns the
-- brackets into quotes, and these generated columns give those names to the entity's columns.
ALTER TABLE "EditorTempUserFilterValue"
    ADD COLUMN IF NOT EXISTS "User_ID" integer GENERATED ALWAYS AS ("UserID") STORED,
    ADD COLUMN IF NOT EXISTS "Filter_ID" text GENERATED ALWAYS AS ("FilterID") STORED,
    ADD COLUMN IF NOT EXISTS "Entity_Type_ID" integer GENERATED ALWAYS AS ("EntityTypeID") STORED,
    ADD COLUMN IF NOT EXISTS "Filter_Value_Numeric" integer GENERATED ALWAYS AS ("FilterValueNumeric") STORED,
    ADD COLUMN IF NOT EXISTS "Filter_Value_Text" text GENERATED ALWAYS AS ("FilterValueText") STORED;

-- Project 10 (access plans): one table per stored entity, the columns the code uses (p10).

CREATE TABLE IF NOT EXISTS "AccessPlan10" (
    "AccessPlanID" serial PRIMARY KEY,
    "StatusID" integer,
    "PlanTypeID" integer,
    "Name" text,
    "CountryID" integer,
    "IsArchived" boolean
);

CREATE TABLE IF NOT EXISTS "AccessPlanActionMilestone10" (
    "ActionMilestoneID" serial PRIMARY KEY,
    "OrderNo" text,
    "Objective" text,
    "Tactics" text,
    "PlanResponsiblePartyID" integer,
    "CustomResponsiblePartyName" text,
    "MilestoneTypeID" integer,
    "StartMonth" integer,
    "StartYear" integer,
    "EndMonth" integer,
    "EndYear" integer,
    "IncludeInSummary" boolean,
    "DateAdded" timestamp,
    "AccessPlanID" integer,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "AccessPlanAlternativePeriodScenario10" (
    "PlanPeriodScenarioID" serial PRIMARY KEY,
    "OrderNo" text,
    "PeriodTypeID" integer,
    "Issues" text,
    "OccurrenceProbabilityTypeID" integer,
    "MarketImpact" text,
    "PriceImpact" text,
    "VolumeImpact" text,
    "UptakeSalesImpact" text,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanAlternativePeriodTimeline10" (
    "AccessPlanAlternativePeriodTimelineID" serial PRIMARY KEY,
    "PeriodTypeID" integer,
    "StartYear" integer,
    "EndYear" integer,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanAmbitionAccess10" (
    "AccessPlanAmbitionAccessID" serial PRIMARY KEY,
    "PlanTreatmentTypeIDT1DM" integer,
    "PlanTreatmentTypeIDT2DM" integer,
    "RestrictionT1DM" text,
    "RestrictionT2DM" text,
    "PlanAccessAmbitionTypeIDT1DM" integer,
    "PlanAccessAmbitionTypeIDT2DM" integer,
    "CustomAccessAmbitionTypeNameT1DM" text,
    "CustomAccessAmbitionTypeNameT2DM" text,
    "Likelihood" text,
    "IsAvailabilityDependent" boolean,
    "AvailabilityComments" text
);

CREATE TABLE IF NOT EXISTS "AccessPlanAmbitionPrice10" (
    "AccessPlanAmbitionPriceID" serial PRIMARY KEY,
    "Price" numeric,
    "NetPrice" numeric,
    "Conditions" text,
    "Likelihood" text,
    "IsProductAvailableLaunch" boolean,
    "ProjectedDiscount" double precision
);

CREATE TABLE IF NOT EXISTS "AccessPlanAmbitionReimbursement10" (
    "AccessPlanAmbitionReimbursementID" serial PRIMARY KEY,
    "PctReimbursedT1DM" double precision,
    "PctReimbursedT2DM" double precision,
    "RestrictionT1DM" text,
    "RestrictionT2DM" text,
    "Likelihood" text
);

CREATE TABLE IF NOT EXISTS "AccessPlanLineExtension10" (
    "AccessPlanLineExtensionID" serial PRIMARY KEY,
    "RegisterSubtype" integer,
    "BuildProductSubtype" integer,
    "Comment" text
);

CREATE TABLE IF NOT EXISTS "AccessPlanLocalMilestone10" (
    "LocalMilestoneID" serial PRIMARY KEY,
    "IsInternal" boolean,
    "Name" text,
    "ExpectedMonth" integer,
    "ExpectedYear" integer,
    "MilestoneTypeID" integer,
    "DateAdded" timestamp,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanMarketAccessOverview10" (
    "AccessPlanMarketAccessOverviewID" serial PRIMARY KEY,
    "OverviewCategoryID" integer,
    "Name" text,
    "OrderNo" smallint,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanMarketCost10" (
    "AccessPlanMarketCostID" serial PRIMARY KEY,
    "CostYear" integer,
    "MarketCostTypeID" integer,
    "Cost" numeric,
    "AnnualGrowth" numeric,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanMarketCostCurrency10" (
    "AccessPlanMarketCostCurrencyID" serial PRIMARY KEY,
    "CurrencyID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanMarketNote10" (
    "AccessPlanMarketNoteID" serial PRIMARY KEY,
    "OrderNo" text,
    "HealthcareCharacteristic" text,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanPayerMarket10" (
    "AccessPlanPayerMarketID" serial PRIMARY KEY,
    "PlanPayerMarketQuestionTypeID" integer,
    "HasExplanation" boolean,
    "Description" text,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanPayerMilestone10" (
    "AccessPlanPayerMilestoneID" serial PRIMARY KEY,
    "MilestoneTypeID" integer,
    "Description" text,
    "HasDate" boolean,
    "StartMonth" integer,
    "StartYear" integer,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanPayerType10" (
    "AccessPlanID" serial PRIMARY KEY,
    "NumPayerTypes" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanPayerTypeDetail10" (
    "PayerTypeDetailID" serial PRIMARY KEY,
    "AccessPlanID" integer,
    "OrderNo" text,
    "PriceSubtype" integer,
    "DiscussionSubtype" integer,
    "Name" text,
    "Comment" text
);

CREATE TABLE IF NOT EXISTS "AccessPlanPayerTypeDetailAmbition10" (
    "AmbitionID" serial PRIMARY KEY,
    "OrderNo" text,
    "IsPrimary" boolean,
    "PayerAmbitionTypeID" integer,
    "PayerTypeDetailID" integer,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanPeriodScenario10" (
    "PlanPeriodScenarioID" serial PRIMARY KEY,
    "OrderNo" text,
    "PeriodTypeID" integer,
    "Issues" text,
    "OccurrenceProbabilityTypeID" integer,
    "MarketImpact" text,
    "PriceImpact" text,
    "VolumeImpact" text,
    "UptakeSalesImpact" text,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanPeriodTimeline10" (
    "AccessPlanPeriodTimelineID" serial PRIMARY KEY,
    "PeriodTypeID" integer,
    "StartYear" integer,
    "EndYear" integer,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanPopulationDetail10" (
    "AccessPlanPopulationDetailID" serial PRIMARY KEY,
    "DisplayOrder" integer,
    "PopulationGroupID" integer,
    "Total" integer,
    "Pct" double precision,
    "IsAvailable" boolean,
    "IsPrimary" boolean,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanPopulationDetailComment10" (
    "AccessPlanPopulationDetailCommentID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "AccessPlanPriceGuideline10" (
    "PriceGuidelineID" serial PRIMARY KEY,
    "Name" text,
    "ExpectedDateYear" integer,
    "ExpectedDateMonth" smallint,
    "DateAdded" timestamp,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanPriceRbmAccess10" (
    "PriceRbmAccessID" serial PRIMARY KEY,
    "ProductID" integer,
    "ExFactoryPrice" numeric,
    "NetPrice" numeric,
    "CommercialCondition" text,
    "AccessCondition" text,
    "PctReimbursed" double precision,
    "PatientCoPay" text,
    "CommercialStrategy" text,
    "KeyMessage" text,
    "OrderNo" text,
    "IsCustomProduct" boolean,
    "CustomProductName" text,
    "IncludeInSummary" boolean,
    "DateAdded" timestamp,
    "AccessPlanID" integer,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "AccessPlanPriceRbmMilestone10" (
    "PriceRbmMilestoneID" serial PRIMARY KEY,
    "Name" text,
    "ExpectedStartMonth" integer,
    "ExpectedStartYear" integer,
    "ExpectedEndMonth" integer,
    "ExpectedEndYear" integer,
    "MilestoneTypeID" integer,
    "DateAdded" timestamp,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanPriceRbmTimeline10" (
    "AccessPlanPriceRbmTimelineID" serial PRIMARY KEY,
    "MilestoneTypeID" integer,
    "TimeframeMonth" integer,
    "TimeframeYear" integer,
    "MarketAvailabilityMonth" integer,
    "MarketPublicPriceMonth" integer,
    "Comment" text
);

CREATE TABLE IF NOT EXISTS "AccessPlanReference10" (
    "ReferenceID" serial PRIMARY KEY,
    "OrderNo" text,
    "Name" text,
    "DateAdded" timestamp,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanResourceAllocation10" (
    "AccessPlanResourceAllocationID" serial PRIMARY KEY,
    "Description" text
);

CREATE TABLE IF NOT EXISTS "AccessPlanReview10" (
    "AccessPlanReviewID" serial PRIMARY KEY,
    "AccessPlanID" integer,
    "MeetingRequest" timestamp
);

CREATE TABLE IF NOT EXISTS "AccessPlanReviewer10" (
    "AccessPlanReviewerID" serial PRIMARY KEY,
    "DateAdded" timestamp,
    "AccessPlanID" integer,
    "StatusID" integer,
    "UserID" integer,
    "CreatedDate" timestamp,
    "IsInitial" boolean,
    "Email" text,
    "UserFullName" text,
    "PlanReviewerTypeID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanRisk10" (
    "RiskID" serial PRIMARY KEY,
    "OrderNo" text,
    "RiskCategoryID" integer,
    "Issue" text,
    "ProbabilityTypeID" integer,
    "DateAdded" timestamp,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanRiskCategory10" (
    "RiskCategoryID" serial PRIMARY KEY,
    "OrderNo" text,
    "RiskTypeID" integer,
    "Name" text,
    "AccessPlanID" integer
);
ALTER TABLE "AccessPlanRisk10" ADD FOREIGN KEY ("RiskCategoryID") REFERENCES "AccessPlanRiskCategory10" ON DELETE CASCADE;

CREATE TABLE IF NOT EXISTS "AccessPlanSectionComment10" (
    "CommentID" serial PRIMARY KEY,
    "Empty" text,
    "BTIsApproved" text,
    "BTIsReview" text,
    "BTSectionID" integer,
    "UserDisplayName" text,
    "SubmittedOn" timestamp,
    "CommentText" text,
    "SectionID" integer,
    "AccessPlanID" integer,
    "UserID" integer,
    "IsReview" boolean,
    "IsExport" boolean
);

CREATE TABLE IF NOT EXISTS "AccessPlanSectionFile10" (
    "FileID" serial PRIMARY KEY,
    "Active" text,
    "IsDocument" boolean,
    "AccessPlanID" integer,
    "SectionID" integer,
    "FileExtension" text,
    "FilePath" text,
    "UserID" integer,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "AccessPlanSectionProgress10" (
    "AccessPlanSectionProgressID" serial PRIMARY KEY,
    "AccessPlanID" integer,
    "SectionID" integer,
    "IsCompleted" boolean,
    "LastEditOn" timestamp
);

CREATE TABLE IF NOT EXISTS "AccessPlanSituation10" (
    "AccessPlanSituationID" serial PRIMARY KEY,
    "OrderNo" text,
    "AccessPlanUnmetNeedID" integer,
    "PatientSegmentTypeID" integer,
    "ReferenceID" integer,
    "Pct" double precision,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanSituationPatientSegmentType10" (
    "AccessPlanSituationPatientSegmentTypeID" serial PRIMARY KEY,
    "PatientSegmentTypeID" integer,
    "HasPatients" boolean,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanStakeholderMilestone10" (
    "StakeholderMilestoneID" serial PRIMARY KEY,
    "Name" text,
    "TacticsSubmission" text,
    "StartMonth" integer,
    "StartYear" integer,
    "EndMonth" integer,
    "EndYear" integer,
    "MilestoneTypeID" integer,
    "DateAdded" timestamp,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanStatusHistory10" (
    "AccessPlanStatusHistoryID" serial PRIMARY KEY,
    "LastUpdated" timestamp,
    "PlanCountryName" text,
    "StatusIsActive" boolean,
    "UserDisplayName" text,
    "StatusID" integer,
    "StatusBannerHex" text,
    "AccessPlanID" integer,
    "RegionID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanStrategy10" (
    "StrategyID" serial PRIMARY KEY,
    "OrderNo" text,
    "IncludeInSummary" boolean,
    "Issues" text,
    "Objectives" text,
    "Factors" text,
    "DateAdded" timestamp,
    "AccessPlanID" integer,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "AccessPlanStrategyEvidence10" (
    "StrategyEvidenceID" serial PRIMARY KEY,
    "OrderNo" text,
    "PatientSegmentTypeStrategyID" integer,
    "ProductID" integer,
    "CustomComparatorTreatment" text,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanStrategyEvidenceDetail10" (
    "AccessPlanStrategyEvidenceDetailID" serial PRIMARY KEY,
    "EvidenceTypeID" integer,
    "ReferenceID" integer,
    "StrategyEvidenceID" integer REFERENCES "AccessPlanStrategyEvidence10" ON DELETE CASCADE,
    "PlanEvidenceGroupID" integer,
    "IsLocal" boolean,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanStrategyEvidenceMarket10" (
    "AccessPlanStrategyEvidenceMarketID" serial PRIMARY KEY,
    "PrimaryProductID" integer,
    "PrimaryCustomComparatorTreatment" text,
    "HasSecondaryProduct" boolean,
    "SecondaryProductID" integer,
    "SecondaryCustomComparatorTreatment" text,
    "HasCostEffectiveness" boolean,
    "AccessPlanID" integer,
    "HasCustomPrimaryComparator" boolean,
    "HasCustomSecondaryComparator" boolean
);

CREATE TABLE IF NOT EXISTS "AccessPlanStrategyEvidenceReference10" (
    "ReferenceID" serial PRIMARY KEY,
    "OrderNo" text,
    "Name" text,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "AccessPlanStrategyPrice10" (
    "AccessPlanStrategyPriceID" serial PRIMARY KEY,
    "HasPriceInfluence" boolean,
    "PriceInfluence" text,
    "HasNegotiationProcess" boolean,
    "NegotiationProcess" text,
    "HasPublicListingMarket" boolean,
    "PublicListingMarket" text,
    "HasRebate" boolean,
    "Rebate" text
);

CREATE TABLE IF NOT EXISTS "AccessPlanUnmetNeed10" (
    "AccessPlanUnmetNeedID" serial PRIMARY KEY,
    "OrderNo" text,
    "UnmetNeedTypeID" integer,
    "Name" text,
    "IncludeInSummary" boolean,
    "DateAdded" timestamp,
    "AccessPlanID" integer,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "AccessPlanValueMessage10" (
    "ValueMessageID" serial PRIMARY KEY,
    "OrderNo" text,
    "IncludeInSummary" boolean,
    "Name" text,
    "EvidenceAcceptanceLevelID" integer,
    "EvidenceGap" text,
    "PriceImportanceLevelID" integer,
    "AccessImportanceLevelID" integer,
    "ReimbursementImportanceLevelID" integer,
    "DateAdded" timestamp,
    "AccessPlanID" integer,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "Answer10" (
    "AnswerID" serial PRIMARY KEY,
    "Answer" text,
    "AttachmentFilePath" text,
    "FileExt" text,
    "FileOriginalName" text,
    "Name" text,
    "CategoryID" integer,
    "QuestionID" integer,
    "UserID" integer,
    "CategorySectionID" integer,
    "IsNoCategory" boolean
);

CREATE TABLE IF NOT EXISTS "Article10" (
    "ArticleID" serial PRIMARY KEY,
    "Filename" text,
    "Title" text
);

CREATE TABLE IF NOT EXISTS "ArticleCountry10" (
    "ArticleCountryID" serial PRIMARY KEY,
    "ArticleID" integer,
    "CountryID" integer
);

CREATE TABLE IF NOT EXISTS "ArticleUserComment10" (
    "ArticleUserCommentID" serial PRIMARY KEY,
    "AdditionalPermissionUserFilter" text,
    "Date" timestamp,
    "Article_ID" integer,
    "User_ID" integer,
    "Comment" text
);

CREATE TABLE IF NOT EXISTS "ArticleUserFavorite10" (
    "ArticleUserFavoriteID" serial PRIMARY KEY,
    "AddDate" timestamp,
    "ArticleID" integer,
    "UserID" integer,
    "Article_ID" integer,
    "User_ID" integer
);

CREATE TABLE IF NOT EXISTS "ArticleUserRating10" (
    "ArticleUserRatingID" serial PRIMARY KEY,
    "AddDate" timestamp,
    "Rating" double precision,
    "ArticleID" integer,
    "UserID" integer,
    "Article_ID" integer,
    "User_ID" integer
);

CREATE TABLE IF NOT EXISTS "Category10" (
    "CategoryID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "Country10" (
    "CountryID" serial PRIMARY KEY,
    "LocalCurrency" text,
    "LogoFileExtension" text,
    "LogoFilePath" text,
    "ISOCode" text
);

CREATE TABLE IF NOT EXISTS "Currency10" (
    "CurrencyID" serial PRIMARY KEY,
    "CoreF" text
);

CREATE TABLE IF NOT EXISTS "CustomizeView10" (
    "CustomizeViewID" serial PRIMARY KEY,
    "UserID" integer,
    "ViewSettings" text
);

CREATE TABLE IF NOT EXISTS "EvidenceType10" (
    "EvidenceTypeID" serial PRIMARY KEY,
    "LegendHex" text
);

CREATE TABLE IF NOT EXISTS "JobAccessPlan10" (
    "JobAccessPlanID" serial PRIMARY KEY,
    "CalculatedProgressPct" double precision,
    "AccessPlanID" integer
);

CREATE TABLE IF NOT EXISTS "LocalizationType10" (
    "LocalizationTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "MarketCostType10" (
    "MarketCostTypeID" serial PRIMARY KEY,
    "ChargeTypeFilter" text
);

CREATE TABLE IF NOT EXISTS "OverviewCategory10" (
    "OverviewCategoryID" serial PRIMARY KEY
);

CREATE TABLE IF NOT EXISTS "PatientPopulation10" (
    "PatientPopulationID" serial PRIMARY KEY
);

CREATE TABLE IF NOT EXISTS "PatientSegmentTypeStrategy10" (
    "PatientSegmentTypeStrategyID" serial PRIMARY KEY
);

CREATE TABLE IF NOT EXISTS "PlanProcessFlow10" (
    "TemplateID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "PlanTemplate10" (
    "TemplateID" serial PRIMARY KEY,
    "Name" text,
    "Description" text
);

CREATE TABLE IF NOT EXISTS "PlanTemplateSection10" (
    "PlanTemplateSectionID" serial PRIMARY KEY,
    "SectionID" integer,
    "TemplateID" integer
);

CREATE TABLE IF NOT EXISTS "PlanTemplateStatus10" (
    "PlanTemplateStatusID" serial PRIMARY KEY,
    "TemplateID" integer,
    "StatusID" integer,
    "ParentID" integer
);

CREATE TABLE IF NOT EXISTS "PopulationGroup10" (
    "PopulationGroupID" serial PRIMARY KEY,
    "PopGroupFilter" text
);

CREATE TABLE IF NOT EXISTS "Presentation10" (
    "PresentationID" serial PRIMARY KEY,
    "Name" text,
    "FirstSlide" text,
    "Description" text,
    "Tags" text DEFAULT '',
    "DateAdded" timestamp,
    "DateModified" timestamp
);

CREATE TABLE IF NOT EXISTS "PresentationCategory10" (
    "PresentationCategoryID" serial PRIMARY KEY,
    "CategoryID" integer,
    "PresentationID" integer
);

CREATE TABLE IF NOT EXISTS "PresentationRating10" (
    "PresentationRatingID" serial PRIMARY KEY,
    "RatingCount" integer,
    "RatingTotal" double precision,
    "AvgRating" double precision,
    "PresentationID" integer
);

CREATE TABLE IF NOT EXISTS "PresenterCategory10" (
    "PresenterCategoryID" serial PRIMARY KEY,
    "CategoryID" integer
);

CREATE TABLE IF NOT EXISTS "Product10" (
    "ProductID" serial PRIMARY KEY,
    "DisplayOrder" integer,
    "Undefined" text,
    "Name" text,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "ProductPermission10" (
    "ProductPermissionID" serial PRIMARY KEY,
    "PermissionID" integer,
    "ProductID" integer,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "ProfileCategory10" (
    "ProfileCategoryID" serial PRIMARY KEY,
    "DisplayOrder" integer,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "ProfileCategoryField10" (
    "ProfileCategoryFieldID" serial PRIMARY KEY,
    "ProfileFieldID" integer,
    "CategoryID" integer
);

CREATE TABLE IF NOT EXISTS "ProfileField10" (
    "ProfileFieldID" serial PRIMARY KEY,
    "DisplayName" text
);

CREATE TABLE IF NOT EXISTS "ProfileFieldCountryResult10" (
    "ProfileFieldCountryResultID" serial PRIMARY KEY,
    "CountryID" integer,
    "ProfileFieldID" integer,
    "ForeignItemID" integer,
    "NumericValue" numeric,
    "BooleanValue" text,
    "TextValue" text,
    "DateValue" timestamp
);

CREATE TABLE IF NOT EXISTS "ProfileFieldItem10" (
    "ProfileFieldID" serial PRIMARY KEY,
    "Name" text,
    "ProfileFieldTypeID" integer,
    "Description" text,
    "IsActive" boolean,
    "IsIncludeChart" boolean,
    "IsNumericBase" boolean,
    "IsCalculated" boolean
);

CREATE TABLE IF NOT EXISTS "ProfileFieldItemDependency10" (
    "ProfileFieldItemDependencyID" serial PRIMARY KEY,
    "ProfileFieldID" integer,
    "LinkProfileFieldID01" integer,
    "LinkProfileFieldID02" integer
);

CREATE TABLE IF NOT EXISTS "ProfileFieldType10" (
    "ProfileFieldTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "ProfileGroup10" (
    "ProfileGroupID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer,
    "ProductID" integer,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "ProfileGroupField10" (
    "ProfileGroupFieldID" serial PRIMARY KEY,
    "DisplayOrder" integer,
    "ProfileGroupID" integer,
    "ProfileFieldID" integer,
    "IsProfileFieldActive" boolean
);

CREATE TABLE IF NOT EXISTS "ProfileMarket10" (
    "ProfileMarketID" serial PRIMARY KEY,
    "MarketAuthorization" text,
    "SubmissionDate" timestamp,
    "LaunchDate" timestamp,
    "ReimbursementDate" timestamp,
    "MABoardMeetings" text,
    "Launch1" text,
    "Launch2" text,
    "CountryID" integer
);

CREATE TABLE IF NOT EXISTS "ProfilePrice10" (
    "ProfilePriceID" serial PRIMARY KEY,
    "LocalCurrency" text,
    "ExRate" numeric,
    "DailyPTW01" numeric,
    "ApprovedPrice01" numeric,
    "DailyPTW02" numeric,
    "DailyPTW03" numeric,
    "DailyPTW04" numeric,
    "GovernmentDiscount" numeric,
    "NetPrice" numeric,
    "ApprovedPrice02" numeric,
    "ApprovedPrice03" numeric,
    "ApprovedPrice04" numeric,
    "PackSize" numeric,
    "PricePerPack" numeric,
    "Reimbursed" boolean,
    "PatientCoPay" numeric,
    "OtherComparatorName" text,
    "CountryID" integer
);

CREATE TABLE IF NOT EXISTS "ProfileRegulation10" (
    "ProfileRegulationID" serial PRIMARY KEY,
    "RegulatoryIndication" text,
    "CountryID" integer
);

CREATE TABLE IF NOT EXISTS "ProfileReimbursement10" (
    "ProfileReimbursementID" serial PRIMARY KEY,
    "Reimbursement" text,
    "IsFormularyListed" boolean,
    "HasCoverage" boolean,
    "CountryID" integer
);

CREATE TABLE IF NOT EXISTS "ProfileScenario10" (
    "ScenarioID" serial PRIMARY KEY,
    "UserID" integer,
    "IsDefault" boolean,
    "IsCurrent" boolean
);

CREATE TABLE IF NOT EXISTS "ProfileScenarioDetail10" (
    "ScenarioID" serial PRIMARY KEY,
    "Name" text,
    "UserID" integer,
    "BasedOnScenarioID" integer,
    "IsTemp" boolean
);

CREATE TABLE IF NOT EXISTS "ProfileStatus10" (
    "ProfileStatusID" serial PRIMARY KEY,
    "CountryID" integer
);

CREATE TABLE IF NOT EXISTS "ProfileSubmissionInfo10" (
    "ProfileSubmissionInfoID" serial PRIMARY KEY,
    "Status" text,
    "AuthorityResponse" text,
    "AdditionalSubmission" text,
    "CommentChanges" text,
    "Findings" text,
    "CountryID" integer
);

CREATE TABLE IF NOT EXISTS "ProfileUserCountry10" (
    "ProfileUserCountryID" serial PRIMARY KEY,
    "CountryID" integer,
    "UserID" integer
);

CREATE TABLE IF NOT EXISTS "ProfileUserScenario10" (
    "ScenarioID" serial PRIMARY KEY,
    "UserID" integer
);

CREATE TABLE IF NOT EXISTS "Project10" (
    "ProjectID" serial PRIMARY KEY
);

CREATE TABLE IF NOT EXISTS "Question10" (
    "QuestionID" serial PRIMARY KEY,
    "LogoFilePath" text,
    "Name" text,
    "SectionID" integer,
    "GeneralCountryID" integer,
    "AnswerID" integer,
    "FileExt" text,
    "AccessPlanID" integer,
    "UserID" integer,
    "IsFAQ" boolean
);

CREATE TABLE IF NOT EXISTS "Region10" (
    "RegionID" serial PRIMARY KEY,
    "DisplayOrder" integer,
    "Name" text,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "RegionCountry10" (
    "RegionCountryID" serial PRIMARY KEY,
    "DisplayOrder" integer,
    "RegionID" integer,
    "IsRegionActive" boolean,
    "CountryID" integer
);

CREATE TABLE IF NOT EXISTS "RiskType10" (
    "RiskTypeID" serial PRIMARY KEY
);

CREATE TABLE IF NOT EXISTS "SearchTermDictionary10" (
    "TermID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "SearchTermDictionaryAbbr10" (
    "TermAbbrID" serial PRIMARY KEY,
    "Name" text,
    "TermID" integer
);

CREATE TABLE IF NOT EXISTS "Section10" (
    "SectionID" serial PRIMARY KEY,
    "IsActive" boolean,
    "HasContent" boolean,
    "IsEditable" boolean,
    "DisplayName" text,
    "Name" text,
    "OrderText" text,
    "Order" integer
);

CREATE TABLE IF NOT EXISTS "Slide10" (
    "SlideID" serial PRIMARY KEY,
    "PresentationID" integer
);

CREATE TABLE IF NOT EXISTS "SlideText10" (
    "SlideID" serial PRIMARY KEY,
    "Name" text,
    "TagName" text,
    "DateAdded" timestamp,
    "DateModified" timestamp
);

CREATE TABLE IF NOT EXISTS "SlideUserComment10" (
    "CommentID" serial PRIMARY KEY,
    "UserID" integer,
    "SlideID" integer,
    "Comment" text
);

CREATE TABLE IF NOT EXISTS "SlideUserPresentation10" (
    "SlideUserPresentationID" serial PRIMARY KEY,
    "SlideID" integer,
    "UserID" integer,
    "UserPresentationID" integer
);

CREATE TABLE IF NOT EXISTS "Status10" (
    "StatusID" serial PRIMARY KEY,
    "DisplayOrder" integer,
    "Undefined" text,
    "CanModify" boolean,
    "ViewPermissions" text,
    "Name" text,
    "BannerHex" text,
    "IsActive" boolean,
    "CanModifyRoleID" integer,
    "ViewPermissionsRoleID" integer
);

CREATE TABLE IF NOT EXISTS "StudyType10" (
    "StudyTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "Topic10" (
    "TopicID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "Treatment10" (
    "TreatmentID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "UserLocalization10" (
    "UserLocalizationID" serial PRIMARY KEY,
    "LocalizationTypeID" integer
);

CREATE TABLE IF NOT EXISTS "UserPermission10" (
    "UserPermissionID" serial PRIMARY KEY,
    "PermissionID" integer,
    "UserID" integer,
    "IsActive" boolean
);

CREATE TABLE IF NOT EXISTS "UserPermissionCountry10" (
    "UserPermissionCountryID" serial PRIMARY KEY,
    "CanEdit" boolean,
    "CanView" boolean,
    "CountryID" integer,
    "UserPermissionID" integer,
    "AuthUserID" integer
);

CREATE TABLE IF NOT EXISTS "UserPermissionRole10" (
    "UserPermissionRoleID" serial PRIMARY KEY,
    "RoleID" integer,
    "UserPermissionID" integer,
    "AuthUserID" integer
);

CREATE TABLE IF NOT EXISTS "UserPresFavourites10" (
    "FavouriteID" serial PRIMARY KEY,
    "PresentationID" integer,
    "AuthUserID" integer
);

CREATE TABLE IF NOT EXISTS "UserPresentation10" (
    "UserPresentationID" serial PRIMARY KEY,
    "UserID" integer,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "UserPresentationRating10" (
    "UserPresentationRatingID" serial PRIMARY KEY,
    "Rating" double precision,
    "UserID" integer,
    "PresentationRatingID" integer,
    "AuthUserID" integer
);

CREATE TABLE IF NOT EXISTS "UserSlideVotes10" (
    "UserSlideVoteID" serial PRIMARY KEY,
    "UserID" integer,
    "SlideID" integer
);

-- Tables of p947 (Project947.Business.Entities); PostgreSQL 15

CREATE TABLE IF NOT EXISTS "AccountStatus947" (
    "AccountStatusID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "ActivityDetail947" (
    "ActivityDetailID" serial PRIMARY KEY,
    "ActivityID" integer NOT NULL DEFAULT 0 REFERENCES "Activity" ON DELETE CASCADE,
    "CountryID" integer NOT NULL DEFAULT 0,
    "AddressLine1" text,
    "AddressLine2" text,
    "City" text,
    "StateProvince" text
);

CREATE TABLE IF NOT EXISTS "ActivityType947" (
    "ActivityTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "ActivityTypeDetail947" (
    "ActivityTypeDetailID" serial PRIMARY KEY,
    "ActivityID" integer NOT NULL DEFAULT 0,
    "ActivityTypeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "Announcement947" (
    "AnnouncementID" serial PRIMARY KEY,
    "Name" text,
    "Details" text,
    "VersionID" integer,
    "UserID" integer NOT NULL DEFAULT 0,
    "ExpireDate" timestamp,
    "DateAdded" timestamp,
    "IncludeDismissed" text,
    "Steps7" text,
    "Steps7_1" text,
    "Steps7_2" text,
    "Steps7ID" integer NOT NULL DEFAULT 0,
    "ID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "AreaExpertise947" (
    "AreaExpertiseID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "CategoryBadge947" (
    "CategoryBadgeID" serial PRIMARY KEY,
    "Name" text,
    "CategoryBadgeDesc" text
);

CREATE TABLE IF NOT EXISTS "ClaimCountry947" (
    "ClaimCountryID" serial PRIMARY KEY,
    "ClaimID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "ClaimDetail947" (
    "ClaimDetailID" serial PRIMARY KEY,
    "ClaimID" integer NOT NULL DEFAULT 0,
    "IsGlobal" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "Country947" (
    "CountryID" serial PRIMARY KEY,
    "Name" text,
    "CurrencyID" integer NOT NULL DEFAULT 0,
    "IsPrimary" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "Currency947" (
    "CurrencyID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "Customer947" (
    "CustomerID" serial PRIMARY KEY,
    "Name" text,
    "CustomerNumber" text,
    "Address" text,
    "State" text,
    "IsTypeDirect" boolean NOT NULL DEFAULT false,
    "CountryID" integer NOT NULL DEFAULT 0,
    "CustomerName" text
);

CREATE TABLE IF NOT EXISTS "Department947" (
    "DepartmentID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "Department" text
);

CREATE TABLE IF NOT EXISTS "DesignType947" (
    "DesignTypeID" serial PRIMARY KEY,
    "Name" text,
    "SortOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorRationaleCountry947" (
    "EditorRationaleCountryID" serial PRIMARY KEY,
    "RationaleID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "ScenarioGroupID" integer NOT NULL DEFAULT 0,
    "SituationID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EditorResourceCountry947" (
    "EditorResourceCountryID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "EducationLevel947" (
    "EducationLevelID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "EmploymentStatus947" (
    "EmploymentStatusID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "EventDetail947" (
    "EventDetailID" serial PRIMARY KEY,
    "EventID" integer NOT NULL DEFAULT 0 REFERENCES "Event" ON DELETE CASCADE,
    "CountryID" integer NOT NULL DEFAULT 0,
    "AddressLine1" text,
    "AddressLine2" text,
    "City" text,
    "StateProvince" text
);

CREATE TABLE IF NOT EXISTS "EvidenceMilestoneProgress947" (
    "EvidenceMilestoneProgressID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "EvidenceStudyType947" (
    "EvidenceStudyTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "ExportHistory947" (
    "ExportHistoryID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "DateExport" timestamp
);

CREATE TABLE IF NOT EXISTS "ExportStats947" (
    "ExportStatsID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "LastExport" timestamp,
    "NumExports" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "GlobalSetting947" (
    "GlobalSettingID" serial PRIMARY KEY,
    "Value" text
);

CREATE TABLE IF NOT EXISTS "InfluenceLevel947" (
    "InfluenceLevelID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderAreaExpertise947" (
    "KeyOpinionLeaderAreaExpertiseID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "AreaExpertiseID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderDetail947" (
    "KeyOpinionLeaderDetailID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "TravelDistance" text,
    "RegionID" integer NOT NULL DEFAULT 0,
    "City" text,
    "StateProvince" text,
    "CountryID" integer NOT NULL DEFAULT 0,
    "Twitter" text,
    "BlogWeb" text,
    "IsWillingTravel" boolean NOT NULL DEFAULT false,
    "CompetitorAffiliations" text
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderEducationLevel947" (
    "KeyOpinionLeaderEducationLevelID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "EducationLevelID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderEmploymentStatus947" (
    "KeyOpinionLeaderEmploymentStatusID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "EmploymentStatusID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderInfluenceLevel947" (
    "KeyOpinionLeaderInfluenceLevelID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "InfluenceLevelID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderLanguage947" (
    "KeyOpinionLeaderLanguageID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "LanguageID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderPracticeSetting947" (
    "KeyOpinionLeaderPracticeSettingID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "PracticeSettingID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderRole947" (
    "KeyOpinionLeaderRoleID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderRoleDetail947" (
    "KeyOpinionLeaderRoleDetailID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "KeyOpinionLeaderRoleID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderType947" (
    "KeyOpinionLeaderTypeID" serial PRIMARY KEY,
    "Name" text,
    "Description" text,
    "IsActive" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderTypeDetail947" (
    "KeyOpinionLeaderTypeDetailID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "KeyOpinionLeaderTypeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "KeyOpinionLeaderUserRating947" (
    "KeyOpinionLeaderUserRatingID" serial PRIMARY KEY,
    "KeyOpinionLeaderID" integer NOT NULL DEFAULT 0,
    "KeyOpinionLeaderTypeID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "DateModified" timestamp,
    "RatedTimestamp" timestamp,
    "RatedValue" smallint NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "Language947" (
    "LanguageID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "LoginAccessHistory947" (
    "LoginAccessHistoryID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "DateAccess" timestamp
);

CREATE TABLE IF NOT EXISTS "MarketAccessTool947" (
    "MarketAccessToolID" serial PRIMARY KEY,
    "Name" text,
    "TypeID" integer NOT NULL DEFAULT 0,
    "AttachmentFilePath" text,
    "ThumbnailFilePath" text
);

CREATE TABLE IF NOT EXISTS "MarketAccessToolCountry947" (
    "MarketAccessToolCountryID" serial PRIMARY KEY,
    "MarketAccessToolID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "MarketAccessToolType947" (
    "TypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "Notification947" (
    "NotificationID" serial PRIMARY KEY,
    "Name" text,
    "Description" text,
    "NotificationTypeID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "ForeignItemID" integer,
    "VersionID" integer,
    "ActivityDate" timestamp,
    "IsUpdate" boolean NOT NULL DEFAULT false,
    "ParametersJSON" text,
    "CountryID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "PatientPopulationType947" (
    "PatientPopulationTypeID" serial PRIMARY KEY,
    "Name" text,
    "SortOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "PlatformRoleComponentDetail947" (
    "PlatformRoleComponentDetailID" serial PRIMARY KEY,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0,
    "RoleComponentID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "PracticeSetting947" (
    "PracticeSettingID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "Product947" (
    "ProductID" serial PRIMARY KEY,
    "Name" text,
    "Specification" text,
    "ProductCategoryID" integer NOT NULL DEFAULT 0,
    "IsCompetitor" boolean NOT NULL DEFAULT false,
    "IsTemporary" boolean NOT NULL DEFAULT false,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "ProductCatalogueNumber" text
);

CREATE TABLE IF NOT EXISTS "ProductCategory947" (
    "ProductCategoryID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "ProductClassification947" (
    "ProductClassificationID" serial PRIMARY KEY,
    "ProductID" integer NOT NULL DEFAULT 0,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "IsActive" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "ProductCountry947" (
    "ProductCountryID" serial PRIMARY KEY,
    "ProductID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "ProductType947" (
    "ProductTypeID" serial PRIMARY KEY,
    "Name" text,
    "ProductName" text
);

CREATE TABLE IF NOT EXISTS "PublicationType947" (
    "PublicationTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "Region947" (
    "RegionID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "IsPublic" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "RegionCountry947" (
    "RegionCountryID" serial PRIMARY KEY,
    "RegionID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "RepositoryResourceCountry947" (
    "RepositoryResourceCountryID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "RepositoryResourceDesignType947" (
    "RepositoryResourceDesignTypeID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "DesignTypeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "RepositoryResourceDetail947" (
    "RepositoryResourceDetailID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "PublicationDate" timestamp
);

CREATE TABLE IF NOT EXISTS "RepositoryResourcePatientPopulationType947" (
    "RepositoryResourcePatientPopulationTypeID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "PatientPopulationTypeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "RepositoryResourcePublicationType947" (
    "RepositoryResourcePublicationTypeID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "PublicationTypeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "RepositoryResourceStudyType947" (
    "RepositoryResourceStudyTypeID" serial PRIMARY KEY,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "StudyTypeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "Stakeholder947" (
    "StakeholderID" serial PRIMARY KEY,
    "CountryID" integer NOT NULL DEFAULT 0,
    "StakeholderTypeID" integer NOT NULL DEFAULT 0,
    "ClassificationID" integer,
    "RegionID" integer NOT NULL DEFAULT 0,
    "Role" text,
    "Engaging" boolean,
    "Ready" boolean,
    "StakeholderInterest" text,
    "ValueProposition" text,
    "Tools" text,
    "HasEngagementPlan" boolean NOT NULL DEFAULT false,
    "DelimitedCategoryBadgeID" text,
    "DateAdded" timestamp,
    "EngagementTypeID" integer NOT NULL DEFAULT 0,
    "EngagingID" integer NOT NULL DEFAULT 0,
    "ShouldEngageID" integer NOT NULL DEFAULT 0,
    "DemographicsRoleDescription" text,
    "DemographicsBrandImportance" text,
    "DemographicsValueMessage" text,
    "DemographicsValueMessageNeeds" text
);

CREATE TABLE IF NOT EXISTS "StakeholderCategoryBadge947" (
    "StakeholderCategoryBadgeID" serial PRIMARY KEY,
    "StakeholderID" integer NOT NULL DEFAULT 0,
    "CategoryBadgeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "StakeholderFile947" (
    "StakeholderFileID" serial PRIMARY KEY,
    "StakeholderID" integer NOT NULL DEFAULT 0,
    "StakeholderPlanID" integer NOT NULL DEFAULT 0,
    "StakeholderPlanSectionNodeID" integer NOT NULL DEFAULT 0,
    "RepositoryResourceTypeID" integer NOT NULL DEFAULT 0,
    "RepositoryResourceID" integer,
    "RepositoryResourceFileID" integer NOT NULL DEFAULT 0,
    "RepositoryResourceFileDisplayName" text,
    "RepositoryResourceFileExtension" text,
    "ReportID" text,
    "DateAdded" timestamp
);

CREATE TABLE IF NOT EXISTS "StakeholderMap947" (
    "StakeholderMapID" serial PRIMARY KEY,
    "StakeholderID" integer NOT NULL DEFAULT 0,
    "PlanID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "FilePath" text,
    "FileOriginalName" text,
    "FileExtension" text,
    "DateAdded" timestamp
);

CREATE TABLE IF NOT EXISTS "StakeholderType947" (
    "StakeholderTypeID" serial PRIMARY KEY,
    "Name" text,
    "IsPredefined" boolean NOT NULL DEFAULT false,
    "StakeholderTypeDisplayOrdinal" text
);

CREATE TABLE IF NOT EXISTS "StudyCountry947" (
    "StudyCountryID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "StudyDetail947" (
    "StudyDetailID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL DEFAULT 0,
    "AuthorInvestigatorFirstName" text,
    "AuthorInvestigatorLastName" text,
    "AlignmentBusinessStrategy" text,
    "Conclusion" text,
    "Cost" text,
    "Design" text,
    "EvidenceMilestoneProgressID" integer NOT NULL DEFAULT 0,
    "ExploratoryEndpoints" text,
    "Facility" text,
    "FullName" text,
    "HypothesisOutcomesExpected" text,
    "IsPlatformUnspecified" boolean NOT NULL DEFAULT false,
    "JournalConference" text,
    "OtherRegionalGlobalOwner" text,
    "Population" text,
    "PrimaryEndpoints" text,
    "ProductService" text,
    "Purpose" text,
    "Results" text,
    "SecondaryEndpoints" text,
    "StudySize" text,
    "UpdateProgressNotes" text,
    "ValueMessagesSupported" text
);

CREATE TABLE IF NOT EXISTS "StudyEvidenceStudyType947" (
    "StudyEvidenceStudyTypeID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL DEFAULT 0,
    "EvidenceStudyTypeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "StudyPublicationType947" (
    "StudyPublicationTypeID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL DEFAULT 0,
    "PublicationTypeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "StudySupportDocument947" (
    "StudySupportDocumentID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL DEFAULT 0,
    "SupportDocumentTypeID" integer NOT NULL DEFAULT 0,
    "ResourceID" integer NOT NULL DEFAULT 0,
    "RepositoryResourceFileID" integer NOT NULL DEFAULT 0,
    "RepositoryResourceFileDisplayName" text,
    "RepositoryResourceFileExtension" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "StudyType947" (
    "StudyTypeID" serial PRIMARY KEY,
    "Name" text,
    "SortOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "Submission947" (
    "SubmissionID" serial PRIMARY KEY,
    "SubmissionTypeID" integer NOT NULL DEFAULT 0,
    "SubmissionStatusID" integer NOT NULL DEFAULT 0,
    "TenderOwnerUserID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0,
    "CurrencyID" integer NOT NULL DEFAULT 0,
    "CustomerID" integer NOT NULL DEFAULT 0,
    "ProductTypeID" integer,
    "ClassificationID" integer NOT NULL DEFAULT 0,
    "SubmissionDate" timestamp,
    "ExpectedDecisionDate" timestamp,
    "ContractStartDate" timestamp,
    "ContractEndDate" timestamp,
    "ContractDurationDays" integer NOT NULL DEFAULT 0,
    "IsNewAccount" boolean NOT NULL DEFAULT false,
    "IsRecurringTender" boolean NOT NULL DEFAULT false,
    "StatusID" integer NOT NULL DEFAULT 0,
    "SubmissionDateOriginator" text,
    "NewCustomer" text,
    "ContractPeriodStartDate" timestamp,
    "ContractPeriodEndDate" timestamp,
    "ExpectedDecisionDateOriginator" text,
    "RecurringTender" text
);

CREATE TABLE IF NOT EXISTS "SubmissionProduct947" (
    "SubmissionProductID" serial PRIMARY KEY,
    "SubmissionID" integer NOT NULL DEFAULT 0,
    "ProductID" integer NOT NULL DEFAULT 0,
    "IsPrimary" boolean NOT NULL DEFAULT false,
    "IsActive" boolean NOT NULL DEFAULT false,
    "InitialPrice" numeric,
    "FloorPrice" numeric,
    "FinalPrice" numeric,
    "Quantity" integer NOT NULL DEFAULT 0,
    "CommittedQuantity" integer NOT NULL DEFAULT 0,
    "ActualQuantity" integer NOT NULL DEFAULT 0,
    "Probability" integer NOT NULL DEFAULT 0,
    "Decision" integer
);

CREATE TABLE IF NOT EXISTS "SubmissionStatus947" (
    "SubmissionStatusID" serial PRIMARY KEY,
    "Name" text,
    "Priority" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "SubmissionType947" (
    "SubmissionTypeID" serial PRIMARY KEY,
    "Name" text,
    "Priority" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "SubsectionStats947" (
    "SubsectionStatsID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "SubsectionID" integer NOT NULL DEFAULT 0,
    "SubsectionStatsTypeID" integer NOT NULL DEFAULT 0,
    "DateAdded" timestamp,
    "Count" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "UserAnnouncement947" (
    "UserAnnouncementID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "AnnouncementID" integer NOT NULL DEFAULT 0,
    "IsViewed" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "UserCountry947" (
    "UserCountryID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0,
    "CountryName" text
);

CREATE TABLE IF NOT EXISTS "UserCountryAccess947" (
    "UserCountryAccessID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "UserDepartment947" (
    "UserDepartmentID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "DepartmentID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "UserDetail947" (
    "UserDetailID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "CountryID" integer,
    "AccountStatusID" integer NOT NULL DEFAULT 0,
    "Title" text,
    "PhoneNumber" text,
    "IsRecieveRequests" boolean NOT NULL DEFAULT false,
    "IsApproved" boolean NOT NULL DEFAULT false,
    "VerificationCode" text,
    "LastActivated" timestamp
);

CREATE TABLE IF NOT EXISTS "UserExport947" (
    "UserExportID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "SubsectionID" integer NOT NULL DEFAULT 0,
    "IsActive" boolean NOT NULL DEFAULT false,
    "IsSelected" boolean NOT NULL DEFAULT false,
    "OrderNo" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "UserExternalPresentation947" (
    "UserExternalPresentationID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "PresentationID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0,
    "IsActive" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "UserGlobalAccess947" (
    "UserGlobalAccessID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "UserGlobalSetting947" (
    "UserGlobalSettingID" serial PRIMARY KEY,
    "GlobalSettingID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "Value" text
);

CREATE TABLE IF NOT EXISTS "UserNotification947" (
    "UserNotificationID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "NotificationID" integer NOT NULL DEFAULT 0,
    "IsViewed" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "UserPlatformAccess947" (
    "UserPlatformAccessID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0,
    "IsAdministrator" boolean NOT NULL DEFAULT false,
    "IsActive" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "UserRegistration947" (
    "UserRegistrationID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "RegistrationCode" text
);

CREATE TABLE IF NOT EXISTS "UserRegistrationPlatformRole947" (
    "UserRegistrationPlatformRoleID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0,
    "PlatformID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "ValueMessage947" (
    "ValueMessageID" serial PRIMARY KEY,
    "Name" text,
    "Description" text,
    "ValueMessageCategoryID" integer NOT NULL DEFAULT 0,
    "SubsectionID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "ValueMessageCategoryBadge947" (
    "ValueMessageCategoryBadgeID" serial PRIMARY KEY,
    "ValueMessageID" integer NOT NULL DEFAULT 0,
    "CategoryBadgeID" integer NOT NULL DEFAULT 0
);

-- Link tables read and written by CSCProject947 (LinkedIDs/SetLinks).
CREATE TABLE IF NOT EXISTS "StakeholderValueMessage947" (
    "StakeholderValueMessageID" serial PRIMARY KEY,
    "StakeholderID" integer NOT NULL DEFAULT 0,
    "ValueMessageID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "StakeholderMarketAccessTool947" (
    "StakeholderMarketAccessToolID" serial PRIMARY KEY,
    "StakeholderID" integer NOT NULL DEFAULT 0,
    "MarketAccessToolID" integer NOT NULL DEFAULT 0
);

-- Tables of projects 895, 993 (p993)

CREATE TABLE "ChartType895" (
    "ChartTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE "ComparatorType895" (
    "ComparatorTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE "ComparisonRule895" (
    "ComparisonRuleID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE "ComparisonProduct895" (
    "ComparisonID" serial PRIMARY KEY,
    "ProductID" integer NOT NULL DEFAULT 0,
    "CompareProductID" integer NOT NULL DEFAULT 0
);

CREATE TABLE "EndPoint895" (
    "EndPointID" serial PRIMARY KEY,
    "Name" text,
    "Note" text,
    "ChartTypeID" integer NOT NULL DEFAULT 0,
    "BannerHex" text,
    "DisplayOrder" integer
);

CREATE TABLE "Metadata895" (
    "MetadataID" serial PRIMARY KEY,
    "Value" text
);

CREATE TABLE "Product895" (
    "ProductID" serial PRIMARY KEY,
    "Name" text,
    "Strength" text,
    "Abbreviation" text,
    "Note" text
);

CREATE TABLE "Scenario895" (
    "ScenarioID" serial PRIMARY KEY,
    "Name" text,
    "UserID" integer NOT NULL DEFAULT 0,
    "IsDefault" boolean NOT NULL DEFAULT false,
    "IsCurrent" boolean NOT NULL DEFAULT false,
    "LinkScenarioID" integer
);

CREATE TABLE "ScenarioComparisonProduct895" (
    "ScenarioComparisonProductID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL REFERENCES "Scenario895" ON DELETE CASCADE,
    "ProductID" integer NOT NULL DEFAULT 0,
    "ComparisonSelected" boolean NOT NULL DEFAULT false
);

CREATE TABLE "ScenarioComparisonStudy895" (
    "ScenarioComparisonStudyID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL REFERENCES "Scenario895" ON DELETE CASCADE,
    "StudyID" integer NOT NULL DEFAULT 0,
    "ComparisonSelected" boolean NOT NULL DEFAULT false
);

CREATE TABLE "ScenarioComparisonStudyType895" (
    "ScenarioComparisonStudyTypeID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL REFERENCES "Scenario895" ON DELETE CASCADE,
    "StudyTypeID" integer NOT NULL DEFAULT 0,
    "ComparisonSelected" boolean NOT NULL DEFAULT false
);

CREATE TABLE "ScenarioEndPoint895" (
    "ScenarioEndPointID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL REFERENCES "Scenario895" ON DELETE CASCADE,
    "EndPointID" integer NOT NULL DEFAULT 0
);

CREATE TABLE "ScenarioProduct895" (
    "ScenarioProductID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL REFERENCES "Scenario895" ON DELETE CASCADE,
    "ProductID" integer NOT NULL DEFAULT 0
);

CREATE TABLE "ScenarioStudyType895" (
    "ScenarioStudyTypeID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL REFERENCES "Scenario895" ON DELETE CASCADE,
    "StudyTypeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE "ScenarioFilter895" (
    "ScenarioID" integer PRIMARY KEY REFERENCES "Scenario895" ON DELETE CASCADE,
    "IsEnabled" boolean NOT NULL DEFAULT false,
    "StudyTypeID" integer,
    "ComparatorTypeID" integer
);

CREATE TABLE "StudyType895" (
    "StudyTypeID" serial PRIMARY KEY,
    "Name" text,
    "Note" text
);

CREATE TABLE "StudyLabel895" (
    "StudyLabelID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "Note" text
);

CREATE TABLE "Study895" (
    "StudyID" serial PRIMARY KEY,
    "Name" text,
    "Description" text,
    "Author" text,
    "Note" text,
    "NumPatient" integer,
    "PublishedYear" integer,
    "StudyTypeID" integer NOT NULL DEFAULT 0,
    "ComparatorTypeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE "StudyEndPoint895" (
    "StudyEndPointID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL REFERENCES "Study895" ON DELETE CASCADE,
    "EndPointID" integer NOT NULL DEFAULT 0,
    "Note" text
);

CREATE TABLE "StudyProduct895" (
    "StudyProductID" serial PRIMARY KEY,
    "StudyID" integer NOT NULL REFERENCES "Study895" ON DELETE CASCADE,
    "ProductID" integer NOT NULL DEFAULT 0,
    "Note" text
);

CREATE TABLE "StudyProductResult895" (
    "StudyProductResultID" serial PRIMARY KEY,
    "StudyProductID" integer NOT NULL REFERENCES "StudyProduct895" ON DELETE CASCADE,
    "EndPointID" integer NOT NULL DEFAULT 0,
    "Result" double precision,
    "Note" text
);

CREATE TABLE "UserDetail895" (
    "UserID" integer PRIMARY KEY,
    "IsApproved" boolean NOT NULL DEFAULT false,
    "IsViewIntro" boolean NOT NULL DEFAULT false,
    "RegistrationCode" text,
    "VerificationCode" text
);

CREATE TABLE "State993" (
    "StateID" serial PRIMARY KEY,
    "Name" text,
    "ShortName" text
);

CREATE TABLE "WorkflowMode993" (
    "WorkflowModeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE "WorkflowSection993" (
    "SectionID" serial PRIMARY KEY,
    "Name" text,
    "MapImageName" text
);

CREATE TABLE "WorkflowStep993" (
    "StepID" serial PRIMARY KEY,
    "SectionID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "NameAlternative" text,
    "IsTimeBased" boolean NOT NULL DEFAULT false
);

CREATE TABLE "WorkflowTemplate993" (
    "TemplateID" serial PRIMARY KEY,
    "Name" text,
    "IsVisible" boolean NOT NULL DEFAULT false
);

CREATE TABLE "WorkflowTemplateStep993" (
    "WorkflowTemplateStepID" serial PRIMARY KEY,
    "TemplateID" integer NOT NULL DEFAULT 0,
    "StepID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE "Participant993" (
    "ParticipantID" serial PRIMARY KEY,
    "Name" text,
    "IconHexColor" text
);

CREATE TABLE "WorkflowMapRenderTemplateStep993" (
    "WorkflowMapRenderTemplateStepID" serial PRIMARY KEY,
    "RenderID" integer NOT NULL DEFAULT 0,
    "TemplateID" integer NOT NULL DEFAULT 0,
    "StepID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE "WorkflowMapRenderConfiguration993" (
    "RenderID" serial PRIMARY KEY,
    "Name" text,
    "DateModified" timestamp,
    "MaxVisible" integer,
    "ExportMaxVisibleRows" integer,
    "PointStartPctX" double precision,
    "PointStartPctY" double precision,
    "PointEndPctX" double precision,
    "PointEndPctY" double precision
);

CREATE TABLE "Product993" (
    "ProductID" serial PRIMARY KEY,
    "Name" text,
    "IsVerified" boolean NOT NULL DEFAULT false,
    "DateAdded" timestamp,
    "DateModified" timestamp
);

CREATE TABLE "Vendor993" (
    "VendorID" serial PRIMARY KEY,
    "Name" text,
    "IsVerified" boolean NOT NULL DEFAULT false,
    "DateAdded" timestamp,
    "DateModified" timestamp
);

CREATE TABLE "Department993" (
    "DepartmentID" serial PRIMARY KEY,
    "Name" text,
    "IsVerified" boolean NOT NULL DEFAULT false,
    "DateAdded" timestamp,
    "DateModified" timestamp,
    "DisplayOrder" integer,
    "UpdateToken" integer NOT NULL DEFAULT 0
);

CREATE TABLE "Hospital993" (
    "HospitalID" serial PRIMARY KEY,
    "Name" text,
    "AssociationID" text,
    "ProviderID" text,
    "StateID" integer NOT NULL DEFAULT 0,
    "IsVerified" boolean NOT NULL DEFAULT false,
    "DateAdded" timestamp,
    "DateModified" timestamp,
    "LastActivityDateTime" timestamp,
    "UpdateToken" integer NOT NULL DEFAULT 0
);

CREATE TABLE "HospitalDepartment993" (
    "HospitalDepartmentID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "DepartmentID" integer NOT NULL DEFAULT 0,
    "DateAdded" timestamp,
    "DateModified" timestamp,
    "UpdateToken" integer NOT NULL DEFAULT 0
);

CREATE TABLE "ScenarioWorkflowMode993" (
    "ScenarioID" integer PRIMARY KEY,
    "WorkflowModeID" integer NOT NULL DEFAULT 0,
    "StartedOn" timestamp,
    "FinishedOn" timestamp,
    "OverallDuration" numeric
);

CREATE TABLE "ScenarioWorkflowStepParticipant993" (
    "ScenarioStepParticipantID" serial PRIMARY KEY,
    "ScenarioStepID" integer NOT NULL DEFAULT 0,
    "ParticipantID" integer NOT NULL DEFAULT 0,
    "DurationSeconds" numeric
);

CREATE TABLE "ScenarioWorkflowStep993" (
    "ScenarioStepID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL DEFAULT 0,
    "SectionID" integer NOT NULL DEFAULT 0,
    "StepID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "DurationSeconds" numeric,
    "CompletedOn" timestamp
);

CREATE TABLE "ScenarioWorkflowParticipantBreakdown993" (
    "ScenarioWorkflowParticipantBreakdownID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL DEFAULT 0,
    "ParticipantID" integer NOT NULL DEFAULT 0,
    "NumInvolved" integer NOT NULL DEFAULT 0
);

CREATE TABLE "ScenarioWorkflowSummary993" (
    "ScenarioWorkflowSummaryID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL DEFAULT 0,
    "SectionID" integer NOT NULL DEFAULT 0,
    "NumStep" integer NOT NULL DEFAULT 0,
    "MeanStepDuration" numeric,
    "TotalSectionDuration" numeric,
    "TotalParticipantDuration" numeric
);

CREATE TABLE "ScenarioWorkflowSummaryParticipantRank993" (
    "ScenarioWorkflowSummaryParticipantRankID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL DEFAULT 0,
    "SectionID" integer NOT NULL DEFAULT 0,
    "ParticipantID" integer NOT NULL DEFAULT 0,
    "Rank" integer NOT NULL DEFAULT 0
);

CREATE TABLE "UserHospital993" (
    "UserHospitalID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "HospitalID" integer NOT NULL DEFAULT 0
);

CREATE TABLE "TempOfflineSyncHospitalDepartment993" (
    "TempOfflineSyncHospitalDepartmentID" serial PRIMARY KEY,
    "TokenID" integer NOT NULL DEFAULT 0,
    "EntityID" integer NOT NULL DEFAULT 0,
    "EntityHospitalID" integer NOT NULL DEFAULT 0,
    "EntityDepartmentID" integer,
    "MappedHospitalID" integer,
    "MappedDepartmentID" integer
);

CREATE TABLE "TempOfflineSyncEntity993" (
    "TempOfflineSyncEntityID" serial PRIMARY KEY,
    "TokenID" integer NOT NULL DEFAULT 0,
    "EntityType" text,
    "EntityID" integer NOT NULL DEFAULT 0,
    "MappedID" integer
);

CREATE TABLE "TempOfflineSyncScenario993" (
    "TempOfflineSyncScenarioID" serial PRIMARY KEY,
    "TokenID" integer NOT NULL DEFAULT 0,
    "EntityScenarioID" integer NOT NULL DEFAULT 0,
    "EntityHospitalID" integer NOT NULL DEFAULT 0,
    "EntityDepartmentID" integer,
    "MappedHospitalID" integer,
    "MappedDepartmentID" integer,
    "MappedScenarioID" integer
);

CREATE TABLE "Scenario993" (
    "ScenarioID" serial PRIMARY KEY,
    "AnalysisTypeID" integer NOT NULL DEFAULT 0,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "DepartmentID" integer,
    "UserID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "BaseTemplateID" integer,
    "ModelScenarioID" integer,
    "IsReviewed" boolean NOT NULL DEFAULT false,
    "DateAdded" timestamp,
    "DateModified" timestamp,
    "UpdateToken" integer NOT NULL DEFAULT 0
);

CREATE TABLE "UserExportOption993" (
    "ExportID" text PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "HospitalID" integer,
    "AnalysisTypeID" integer NOT NULL DEFAULT 0,
    "IsAllScenario" boolean NOT NULL DEFAULT false,
    "IsProcessed" boolean NOT NULL DEFAULT false
);

CREATE TABLE "UserExportOptionScenario993" (
    "UserExportOptionScenarioID" serial PRIMARY KEY,
    "ExportID" text NOT NULL REFERENCES "UserExportOption993" ON DELETE CASCADE,
    "ScenarioID" integer NOT NULL DEFAULT 0
);

-- Tables of project 984

CREATE TABLE "AccountStatus984" (
    "AccountStatusID" integer PRIMARY KEY,
    "Name" text
);

CREATE TABLE "Country984" (
    "CountryID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE "ExportExternalSection984" (
    "ExportExternalSectionID" integer PRIMARY KEY,
    "ExportID" integer NOT NULL DEFAULT 0,
    "SectionID" integer
);

CREATE TABLE "ExportHistory984" (
    "ExportHistoryID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "DateExport" timestamp NOT NULL DEFAULT now()
);

CREATE TABLE "ValueMessage984" (
    "ValueMessageID" integer PRIMARY KEY,
    "Name" text,
    "DisplayNameHTML" text,
    "DisplayOptionJSON" text,
    "ExportOptionJSON" text,
    "IsGenerated" boolean NOT NULL DEFAULT true
);

CREATE TABLE "Hurdle984" (
    "HurdleID" serial PRIMARY KEY,
    "Name" text,
    "PayerComment" text,
    "IsHidden" boolean NOT NULL DEFAULT false
);

CREATE TABLE "HurdleValueMessage984" (
    "HurdleValueMessageID" serial PRIMARY KEY,
    "HurdleID" integer NOT NULL REFERENCES "Hurdle984" ON DELETE CASCADE,
    "ValueMessageID" integer NOT NULL REFERENCES "ValueMessage984" ON DELETE CASCADE
);

CREATE TABLE "PayerType984" (
    "PayerTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE "PayerTypeHurdle984" (
    "PayerTypeHurdleID" serial PRIMARY KEY,
    "PayerTypeID" integer NOT NULL REFERENCES "PayerType984" ON DELETE CASCADE,
    "HurdleID" integer NOT NULL REFERENCES "Hurdle984" ON DELETE CASCADE
);

CREATE TABLE "UserDetail984" (
    "UserID" integer PRIMARY KEY,
    "CountryID" integer,
    "AccountStatusID" integer NOT NULL DEFAULT 0,
    "IsReceiveRequests" boolean NOT NULL DEFAULT false,
    "RegistrationCode" text,
    "VerificationCode" text,
    "LastActivated" timestamp
);

CREATE TABLE "UserPayerType984" (
    "PayerTypeID" serial PRIMARY KEY,
    "BasePayerTypeID" integer,
    "UserID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "DateModified" timestamp
);

CREATE TABLE "UserPayerTypeHurdle984" (
    "UserPayerTypeHurdleID" serial PRIMARY KEY,
    "PayerTypeID" integer NOT NULL REFERENCES "UserPayerType984" ON DELETE CASCADE,
    "HurdleID" integer NOT NULL REFERENCES "Hurdle984" ON DELETE CASCADE
);

CREATE TABLE "Project984" (
    "ProjectID" serial PRIMARY KEY
);

-- Tables of projects 948, 932, 865 (p948).

CREATE TABLE IF NOT EXISTS "Category948" (
    "CategoryID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "Treatment948" (
    "TreatmentID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "StudyType948" (
    "StudyTypeID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "PatientPopulation948" (
    "PatientPopulationID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "Topic948" (
    "TopicID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "Currency948" (
    "CurrencyID" serial PRIMARY KEY,
    "Name" text,
    "Code" text,
    "Symbol" text
);

CREATE TABLE IF NOT EXISTS "CustomizeView948" (
    "CustomizeViewID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "ViewSettings" text
);

CREATE TABLE IF NOT EXISTS "Section948" (
    "SectionID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "Department948" (
    "DepartmentID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "Region948" (
    "RegionID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "IsActive" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "Country948" (
    "CountryID" serial PRIMARY KEY,
    "Name" text,
    "ISOCode" text,
    "LogoFileExtension" text,
    "LogoFilePath" text
);

CREATE TABLE IF NOT EXISTS "RegionCountry948" (
    "RegionCountryID" serial PRIMARY KEY,
    "RegionID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "RegionPermission948" (
    "RegionPermissionID" serial PRIMARY KEY,
    "RegionID" integer NOT NULL DEFAULT 0,
    "PermissionID" integer NOT NULL DEFAULT 0,
    "IsActive" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "RegionPermissionRole948" (
    "RegionPermissionRoleID" serial PRIMARY KEY,
    "RegionPermissionID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "Product948" (
    "ProductID" serial PRIMARY KEY,
    "Name" text,
    "IsActive" boolean NOT NULL DEFAULT false,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "ProductPermission948" (
    "ProductPermissionID" serial PRIMARY KEY,
    "ProductID" integer NOT NULL DEFAULT 0,
    "PermissionID" integer NOT NULL DEFAULT 0,
    "IsActive" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "UserPermission948" (
    "UserPermissionID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "PermissionID" integer NOT NULL DEFAULT 0,
    "IsActive" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "UserPermissionRole948" (
    "UserPermissionRoleID" serial PRIMARY KEY,
    "UserPermissionID" integer NOT NULL DEFAULT 0,
    "RoleID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "UserPermissionCountry948" (
    "UserPermissionCountryID" serial PRIMARY KEY,
    "UserPermissionID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "UserDepartment948" (
    "UserDepartmentID" serial PRIMARY KEY,
    "DepartmentID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "UserDetail948" (
    "UserDetailID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "IsApproved" boolean NOT NULL DEFAULT false,
    "IsRecieveRequests" boolean NOT NULL DEFAULT false,
    "IsEmailRequest" boolean NOT NULL DEFAULT false,
    "UserEmail" text,
    "RegistrationCode" text,
    "VerificationCode" text,
    "LastActivated" timestamp
);

CREATE TABLE IF NOT EXISTS "Article948" (
    "ArticleID" serial PRIMARY KEY,
    "Title" text,
    "CategoryID" integer NOT NULL DEFAULT 0,
    "GroupType" integer NOT NULL DEFAULT 0,
    "ArticleYear" integer NOT NULL DEFAULT 0,
    "Filename" text,
    "SummaryFilename" text
);

CREATE TABLE IF NOT EXISTS "ArticleCountry948" (
    "ArticleCountryID" serial PRIMARY KEY,
    "ArticleID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "ArticleUserComment948" (
    "ArticleUserCommentID" serial PRIMARY KEY,
    "ArticleID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "Comment" text,
    "IsPublic" boolean NOT NULL DEFAULT false,
    "Date" timestamp DEFAULT now()
);

CREATE TABLE IF NOT EXISTS "ArticleUserFavorite948" (
    "ArticleUserFavoriteID" serial PRIMARY KEY,
    "ArticleID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "DateAdded" timestamp DEFAULT now()
);

CREATE TABLE IF NOT EXISTS "ArticleUserRating948" (
    "ArticleUserRatingID" serial PRIMARY KEY,
    "ArticleID" integer NOT NULL DEFAULT 0,
    "UserID" integer NOT NULL DEFAULT 0,
    "Rating" double precision NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "State865" (
    "StateID" serial PRIMARY KEY,
    "Value" text,
    "Abbrev" text
);

CREATE TABLE IF NOT EXISTS "City865" (
    "CityID" serial PRIMARY KEY,
    "StateID" integer NOT NULL DEFAULT 0,
    "Value" text,
    "Payer" text
);

CREATE TABLE IF NOT EXISTS "Facility865" (
    "FacilityID" serial PRIMARY KEY,
    "CityID" integer NOT NULL DEFAULT 0,
    "StateID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "CustomerID" text,
    "MedicareProviderID" text
);

CREATE TABLE IF NOT EXISTS "DRGTypeGroupEstimate865" (
    "DRGTypeGroupEstimateID" serial PRIMARY KEY,
    "DRG_TypeID" integer NOT NULL DEFAULT 0,
    "FacilityID" integer NOT NULL DEFAULT 0,
    "MedicareProviderID" text
);

CREATE TABLE IF NOT EXISTS "UserFacility865" (
    "UserFacilityID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "FacilityID" integer NOT NULL DEFAULT 0,
    "StateID" integer NOT NULL DEFAULT 0,
    "Retired" boolean NOT NULL DEFAULT false,
    "DateAdded" timestamp DEFAULT now(),
    "DateModified" timestamp,
    "TransactionID" integer
);

CREATE TABLE IF NOT EXISTS "RoleState865" (
    "RoleStateID" serial PRIMARY KEY,
    "RoleID" integer NOT NULL DEFAULT 0,
    "StateID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "RoleDetail865" (
    "RoleDetailID" serial PRIMARY KEY,
    "RoleID" integer NOT NULL DEFAULT 0,
    "IsAllStateAccess" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "State932" (
    "StateID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "City932" (
    "CityID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "HospitalType932" (
    "HospitalTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "ImportDetail932" (
    "ImportDetailID" serial PRIMARY KEY,
    "Token" text,
    "IsActive" boolean NOT NULL DEFAULT false,
    "ImportYear" smallint NOT NULL DEFAULT 0,
    "Progress" double precision,
    "Message" text,
    "OptionJSON" text
);

CREATE TABLE IF NOT EXISTS "ScoreType932" (
    "ScoreTypeID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE IF NOT EXISTS "HospitalDischarge932" (
    "HospitalDischargeID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0,
    "Medicaid" double precision
);

CREATE TABLE IF NOT EXISTS "HospitalBedDetail932" (
    "HospitalBedDetailID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0,
    "BedTypeID" integer NOT NULL DEFAULT 0,
    "NumBeds" integer,
    "IsTotal" boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS "HospitalRevenueIncome932" (
    "HospitalRevenueIncomeID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "HospitalOperatingCost932" (
    "HospitalOperatingCostID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0,
    "OperatingCostTypeID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "HospitalPatientDetail932" (
    "HospitalPatientDetailID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "HospitalPurchaseScore932" (
    "HospitalPurchaseScoreID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0,
    "OverallScore" double precision
);

CREATE TABLE IF NOT EXISTS "HospitalAcquiredCondition932" (
    "HospitalAcquiredConditionID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0,
    "RateMin" double precision
);

CREATE TABLE IF NOT EXISTS "HospitalReadmission932" (
    "HospitalReadmissionID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0,
    "ReadmissionRate" double precision
);

CREATE TABLE IF NOT EXISTS "HospitalPatientSatisfaction932" (
    "HospitalPatientSatisfactionID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0,
    "HCAHPSAboveCommunicationNurses" double precision,
    "HCAHPSAboveRecommendHospital" double precision
);

CREATE TABLE IF NOT EXISTS "HospitalAcquiredInfection932" (
    "HospitalAcquiredInfectionID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0,
    "InfectionTypeID" integer NOT NULL DEFAULT 0,
    "CentralLineRate" double precision
);

CREATE TABLE IF NOT EXISTS "HospitalDiseaseOutcome932" (
    "HospitalDiseaseOutcomeID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0,
    "DiseaseStateID" integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS "HospitalScore932" (
    "HospitalScoreID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0,
    "ScoreTypeID" integer NOT NULL DEFAULT 0,
    "ValueDifference" double precision
);

CREATE TABLE IF NOT EXISTS "HospitalPenalty932" (
    "HospitalPenaltyID" serial PRIMARY KEY,
    "HospitalID" integer NOT NULL DEFAULT 0,
    "Year" smallint NOT NULL DEFAULT 0,
    "Excluded" boolean,
    "NetFinalPayRate" double precision,
    "NetPayBonus" double precision
);

CREATE TABLE IF NOT EXISTS "Hospital932" (
    "HospitalID" serial PRIMARY KEY,
    "ProviderNo" text,
    "Name" text,
    "Address" text,
    "StateID" integer,
    "CityID" integer,
    "HospitalTypeID" integer,
    "CompanyCustomerNo" text,
    "IsTeachingHospital" boolean,
    "IsRuralLocation" boolean,
    "LastUpdatedYear" smallint
);

CREATE TABLE IF NOT EXISTS "UserDetail932" (
    "UserDetailID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "AccountStatusID" integer NOT NULL DEFAULT 0,
    "LastActivated" timestamp
);

-- Projects 893, 1010, 1024, 1047 (p1010); PostgreSQL 15. Table = entity class name without "CE"; the data layer keys
-- each table on <Stem>ID (else its first ...ID column). One-per-parent detail rows keep their own serial key.

-- 893: permission types and role permissions
CREATE TABLE "PermissionGroupType893" (
    "PermissionGroupTypeID" serial PRIMARY KEY,
    "Name" text
);
CREATE TABLE "PermissionType893" (
    "PermissionTypeID" serial PRIMARY KEY,
    "PermissionGroupTypeID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "ProjectID" integer NOT NULL DEFAULT 0,
    "ShowType" integer NOT NULL DEFAULT 0,
    "IsDisabled" boolean NOT NULL DEFAULT false
);
CREATE TABLE "PermissionLink893" (
    "PermissionLinkID" serial PRIMARY KEY,
    "PermissionTypeID" integer NOT NULL DEFAULT 0,
    "Name" text
);
CREATE TABLE "PermissionLinkPermissionType893" (
    "PermissionLink_PermissionTypeID" serial PRIMARY KEY,
    "PermissionLinkID" integer NOT NULL DEFAULT 0,
    "PermissionTypeID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "RolePermissionType893" (
    "RolePermissionTypeID" serial PRIMARY KEY,
    "RoleID" integer NOT NULL DEFAULT 0,
    "PermissionTypeID" integer NOT NULL DEFAULT 0,
    "CanView" boolean NOT NULL DEFAULT false,
    "CanEdit" boolean NOT NULL DEFAULT false,
    UNIQUE ("RoleID", "PermissionTypeID")
);
CREATE TABLE "UserDetail893" (
    "UserDetailID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0
);

-- 1010: reference data
CREATE TABLE "Currency1010" (
    "CurrencyID" serial PRIMARY KEY,
    "Name" text
);
CREATE TABLE "Country1010" (
    "CountryID" serial PRIMARY KEY,
    "Name" text,
    "CurrencyID" integer NOT NULL DEFAULT 0,
    "IsFallbackPrice" boolean NOT NULL DEFAULT false
);
CREATE TABLE "Function1010" (
    "FunctionID" serial PRIMARY KEY,
    "Name" text,
    "IsInput" boolean NOT NULL DEFAULT false,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE TABLE "InstitutionType1010" (
    "InstitutionTypeID" serial PRIMARY KEY,
    "Name" text,
    "IsInput" boolean NOT NULL DEFAULT false,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE TABLE "Algorithm1010" (
    "AlgorithmID" serial PRIMARY KEY,
    "Name" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE TABLE "AlgorithmProductType1010" (
    "AlgorithmProductTypeID" serial PRIMARY KEY,
    "AlgorithmID" integer NOT NULL DEFAULT 0,
    "ProductTypeID" integer NOT NULL DEFAULT 0,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);
CREATE TABLE "CountryProductType1010" (
    "CountryProductTypeID" serial PRIMARY KEY,
    "CountryID" integer NOT NULL DEFAULT 0,
    "ProductTypeID" integer NOT NULL DEFAULT 0,
    "IsActive" boolean NOT NULL DEFAULT true
);

-- 1010: users
CREATE TABLE "UserDetail1010" (
    "UserDetailID" serial PRIMARY KEY,
    "UserID" integer NOT NULL UNIQUE,
    "AccountStatusID" integer NOT NULL DEFAULT 0,
    "VerificationCode" text,
    "Title" text,
    "Institution" text,
    "CountryID" integer NOT NULL DEFAULT 0,
    "FunctionID" integer,
    "FunctionOther" text,
    "InstitutionTypeID" integer,
    "InstitutionTypeOther" text,
    "CompanyRepresentativeID" integer,
    "TearmsAccepted" boolean,
    "IsRecieveRequests" boolean NOT NULL DEFAULT false,
    "IsReceiveExportRequests" boolean NOT NULL DEFAULT false,
    "IsReceiveScenarioDeleteRequests" boolean NOT NULL DEFAULT false,
    "IsUserCountryRequests" boolean NOT NULL DEFAULT false
);
CREATE TABLE "UserCountry1010" (
    "UserCountryID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0
);

-- 1010: reagents, prices, scenarios
CREATE TABLE "Reagent1010" (
    "ReagentID" serial PRIMARY KEY,
    "Name" text,
    "Description" text
);
CREATE TABLE "ReagentCountry1010" (
    "ReagentCountryID" serial PRIMARY KEY,
    "ReagentID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0,
    "Price" numeric(12, 2) NOT NULL DEFAULT 0,
    "DateModified" timestamp
);
CREATE TABLE "ImportTempDetail1010" (
    "ImportTempDetailID" serial PRIMARY KEY,
    "ImportID" text,
    "UserID" integer NOT NULL DEFAULT 0,
    "CatalogNo" text
);
CREATE TABLE "ModelScenarioDetails1010" (
    "ModelScenarioDetailsID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL UNIQUE,
    "StatusID" integer NOT NULL DEFAULT 1,
    "CountryID" integer,
    "BDUserID" integer,
    "CustomerID" integer,
    "IsCountryDefault" boolean NOT NULL DEFAULT false,
    "PendingDelete" boolean NOT NULL DEFAULT false,
    "DateSubmitted" timestamp,
    "DateApproved" timestamp
);
CREATE TABLE "ModelScenarioReagent1010" (
    "ModelScenarioReagentID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL DEFAULT 0,
    "ReagentID" integer NOT NULL DEFAULT 0,
    "Name" text,
    "Price" numeric(12, 2) NOT NULL DEFAULT 0
);

-- 1024
CREATE TABLE "Language1024" (
    "LanguageID" serial PRIMARY KEY,
    "Name" text
);
CREATE TABLE "Country1024" (
    "CountryID" serial PRIMARY KEY,
    "CountryName" text,
    "CurrencyID" integer NOT NULL DEFAULT 0,
    "LanguageID" integer NOT NULL DEFAULT 0
);
CREATE TABLE "UserDetail1024" (
    "UserDetailID" serial PRIMARY KEY,
    "UserID" integer NOT NULL UNIQUE,
    "AccountStatusID" integer NOT NULL DEFAULT 0,
    "VerificationCode" text,
    "OrganizationName" text,
    "CountryID" integer NOT NULL DEFAULT 0,
    "LanguageID" integer NOT NULL DEFAULT 0,
    "IsReceiveEmailRequest" boolean NOT NULL DEFAULT false
);
CREATE TABLE "ModelScreen1024" (
    "ScreenID" integer PRIMARY KEY,
    "LanguageKey" text
);

-- 1047
CREATE TABLE "UserDetail1047" (
    "UserDetailID" serial PRIMARY KEY,
    "UserID" integer NOT NULL UNIQUE,
    "ReportToUserID" integer
);
CREATE TABLE "ProductResource1047" (
    "ProductResourceID" serial PRIMARY KEY,
    "Name" text,
    "URL" text,
    "IsEnabled" boolean NOT NULL DEFAULT true,
    "DisplayName" text,
    "FileSize" bigint
);

-- Tables of projects 922, 969, 974, 979 (prest); PostgreSQL 15.

CREATE TABLE "Section922" (
    "SectionID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE "Country969" (
    "CountryID" serial PRIMARY KEY,
    "Name" text,
    "ModelCode" text,
    "LanguageTranslationKey" text,
    "DisplayOrder" integer NOT NULL DEFAULT 0
);

CREATE TABLE "UserExport969" (
    "UserExportID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "ScenarioID" integer,
    "ModelID" text,
    "ExportTypeID" integer NOT NULL DEFAULT 0,
    "DateExported" timestamp NOT NULL DEFAULT now()
);

CREATE TABLE "ModelScenarioDetail969" (
    "ModelScenarioDetailID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL DEFAULT 0,
    "CountryID" integer NOT NULL DEFAULT 0
);

CREATE TABLE "ModelSection969" (
    "SectionID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE "ModelSectionProperty969" (
    "ModelSectionPropertyID" serial PRIMARY KEY,
    "SectionID" integer NOT NULL DEFAULT 0,
    "ModelPropertyID" integer NOT NULL DEFAULT 0,
    "ReferenceIndex" integer NOT NULL DEFAULT 0
);

CREATE TABLE "AccountStatus974" (
    "AccountStatusID" serial PRIMARY KEY,
    "Name" text
);

CREATE TABLE "UserDetail974" (
    "UserDetailID" serial PRIMARY KEY,
    "UserID" integer NOT NULL DEFAULT 0,
    "AccountStatusID" integer NOT NULL DEFAULT 0,
    "RegistrationCode" text,
    "VerificationCode" text,
    "IsReceiveRequests" boolean NOT NULL DEFAULT false
);

CREATE TABLE "ModelScenarioReference979" (
    "ModelScenarioReferenceID" serial PRIMARY KEY,
    "ScenarioID" integer NOT NULL DEFAULT 0,
    "OrderNo" integer NOT NULL DEFAULT 0,
    "Content" text
);

-- Tables of project 10: the countries and field items of a profile scenario (ProfileScenarioDetail10's child lists).

CREATE TABLE IF NOT EXISTS "ProfileScenarioDetailCountry10" (
    "ProfileScenarioDetailCountryID" serial PRIMARY KEY,
    "ScenarioID" integer,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "CountryIDName" text,
    "CountryID" integer
);

CREATE TABLE IF NOT EXISTS "ProfileScenarioDetailFieldItem10" (
    "ProfileScenarioDetailFieldItemID" serial PRIMARY KEY,
    "ScenarioID" integer,
    "DisplayOrder" integer NOT NULL DEFAULT 0,
    "ProfileFieldID" integer,
    "ForeignItemID" integer,
    "ProfileFieldIDName" text
);

-- The sections an access plan has one of (read by the plan's ID): the plan each row belongs to.
ALTER TABLE "AccessPlanAmbitionAccess10" ADD COLUMN IF NOT EXISTS "AccessPlanID" integer;
ALTER TABLE "AccessPlanAmbitionPrice10" ADD COLUMN IF NOT EXISTS "AccessPlanID" integer;
ALTER TABLE "AccessPlanAmbitionReimbursement10" ADD COLUMN IF NOT EXISTS "AccessPlanID" integer;
ALTER TABLE "AccessPlanLineExtension10" ADD COLUMN IF NOT EXISTS "AccessPlanID" integer;
ALTER TABLE "AccessPlanMarketCostCurrency10" ADD COLUMN IF NOT EXISTS "AccessPlanID" integer;
ALTER TABLE "AccessPlanPopulationDetailComment10" ADD COLUMN IF NOT EXISTS "AccessPlanID" integer;
ALTER TABLE "AccessPlanPriceRbmTimeline10" ADD COLUMN IF NOT EXISTS "AccessPlanID" integer;
ALTER TABLE "AccessPlanResourceAllocation10" ADD COLUMN IF NOT EXISTS "AccessPlanID" integer;
ALTER TABLE "AccessPlanStrategyPrice10" ADD COLUMN IF NOT EXISTS "AccessPlanID" integer;

-- A country's name, shown as the CountryIDName of its access plans and status history.
ALTER TABLE "Country10" ADD COLUMN IF NOT EXISTS "Name" text;
